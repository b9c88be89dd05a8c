// Stand-in for the Unity engine's Input, Cursor, KeyCode and Touch (UnityEngine): input is simulated by the player and tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input for the current frame. Presses made with PressMouse/PressKey count as
    /// "down" (and held) during the next EngineLoop.Step only.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<int> pendingMouse = new HashSet<int>(), mouse = new HashSet<int>();
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>The wheel's turn in this frame: set before a frame, it lasts that frame only.</summary>
        public static Vector2 mouseScrollDelta { get; set; }

        /// <summary>No tilting or touches are simulated.</summary>
        public static Vector3 acceleration { get; }

        public static int touchCount => 0;

        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");

        public static bool GetMouseButtonDown(int button) => mouse.Contains(button);

        public static bool GetMouseButton(int button) => mouse.Contains(button);

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        /// <summary>Fire1 also answers to the left mouse button, as in the default input settings.</summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && mouse.Contains(0);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        public static void PressMouse(int button) => pendingMouse.Add(button);

        public static void PressKey(KeyCode key) => pendingKeys.Add(key);

        /// <summary>Holds the axis at this value until set again.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void BeginFrame()
        {
            Move(pendingMouse, mouse);
            Move(pendingKeys, keys);
        }

        static void Move<T>(HashSet<T> from, HashSet<T> to)
        {
            to.UnionWith(from);
            from.Clear();
        }

        internal static void EndFrame()
        {
            mouse.Clear();
            keys.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            EndFrame();
            pendingMouse.Clear();
            pendingKeys.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; } = true;
    }

    /// <summary>One finger on the screen.</summary>
    public struct Touch
    {
        public Vector2 position;
    }

    public enum KeyCode
    {
        None = 0,
        E = 101
    }
}
