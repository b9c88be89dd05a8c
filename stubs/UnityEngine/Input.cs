// Stand-in for the Unity engine's Input, Cursor, KeyCode and Touch (UnityEngine): input is simulated by the player and tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input for the current frame. Presses made with PressMouse/PressKey/PressButton count as
    /// "down" (and held) during the next EngineLoop.Step only.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<int> pendingMouse = new HashSet<int>(), mouse = new HashSet<int>();
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static readonly HashSet<string> pendingButtons = new HashSet<string>(), buttons = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>Scroll of this frame; cleared after each Step.</summary>
        public static Vector2 mouseScrollDelta { get; set; }

        public static Vector3 acceleration { get; set; }

        public static int touchCount => touchList.Count;

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Count) throw new ArgumentException("Index out of bounds.");
            return touchList[index];
        }

        /// <summary>Touches shown from now on (none to lift them all).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            touchList.Clear();
            touchList.AddRange(touches);
        }

        public static bool GetMouseButtonDown(int button) => mouse.Contains(button);

        public static bool GetMouseButton(int button) => mouse.Contains(button);

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        /// <summary>Fire1 also answers to the left mouse button, as in the default input settings.</summary>
        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName) || (buttonName == "Fire1" && mouse.Contains(0));

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        public static void PressMouse(int button) => pendingMouse.Add(button);

        public static void PressKey(KeyCode key) => pendingKeys.Add(key);

        public static void PressButton(string buttonName) => pendingButtons.Add(buttonName);

        /// <summary>Holds the axis at this value until set again.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void BeginFrame()
        {
            Move(pendingMouse, mouse);
            Move(pendingKeys, keys);
            Move(pendingButtons, buttons);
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
            buttons.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            EndFrame();
            pendingMouse.Clear();
            pendingKeys.Clear();
            pendingButtons.Clear();
            axes.Clear();
            touchList.Clear();
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    /// <summary>One finger on the screen.</summary>
    public struct Touch
    {
        public Vector2 position;
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
