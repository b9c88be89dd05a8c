// Stand-in for the Unity engine's player loop (UnityEngine): the frame driver used by the player and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames: each Step advances Time by FrameTime, then runs pending loads, Start, FixedUpdate,
    /// trigger contacts, Update, due Invokes, coroutines, LateUpdate, end-of-frame coroutines and due
    /// Destroys, and finally clears the frame's input.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> behaviours = new List<Component>();
        static readonly List<(Object obj, double due)> toDestroy = new List<(Object, double)>();

        /// <summary>Time.deltaTime of every frame.</summary>
        public static float FrameTime = 0.02f;

        internal static void QueueDestroy(Object obj, double due) => toDestroy.Add((obj, due));

        static bool Live(Component c) => !c.destroyed && c.enableCalled;

        public static void Step()
        {
            Time.BeginFrame(FrameTime);
            Input.BeginFrame();
            AsyncOperation.Tick();
            var snap = behaviours.ToArray();
            foreach (var c in snap)
            {
                if (!Live(c) || c.started) continue;
                c.started = true;
                var r = Lifecycle.Call(c, Lifecycle.Of(c.GetType()).Start);
                if (r is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            Run(snap, h => h.FixedUpdate);
            TriggerContacts.Tick();
            Run(snap, h => h.Update);
            Invokes.Tick();
            Coroutines.Tick(false);
            Run(snap, h => h.LateUpdate);
            Coroutines.Tick(true);
            DestroyDue();
            behaviours.RemoveAll(c => c.destroyed);
            Input.EndFrame();
        }

        static void Run(Component[] snap, Func<Hooks, System.Reflection.MethodInfo> pick)
        {
            foreach (var c in snap)
            {
                if (Live(c) && c.started) Lifecycle.Call(c, pick(Lifecycle.Of(c.GetType())));
            }
        }

        static void DestroyDue()
        {
            for (int i = 0; i < toDestroy.Count; i++)
            {
                var (obj, due) = toDestroy[i];
                if (!Time.Reached(due)) continue;
                toDestroy.RemoveAt(i--);
                Lifecycle.DestroyNow(obj);
            }
        }

        /// <summary>Runs frames for the given span of game time (rounded to whole frames).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Steps until done() holds or maxSeconds of frames have run; returns done().</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            int frames = (int)Math.Round(maxSeconds / FrameTime);
            for (int i = 0; i < frames && !done(); i++) Step();
            return done();
        }

        /// <summary>
        /// Destroys every object, sets time to 0, clears input, pending work and scene listeners,
        /// and makes PlayerPrefs read its file again.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                if (go.transform.parent == null) Lifecycle.DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            Coroutines.running.Clear();
            Invokes.Clear();
            AsyncOperation.pending.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            SceneManager.Reset();
        }
    }
}
