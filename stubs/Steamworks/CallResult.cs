// Stand-in for the Steamworks.NET API: a plain stand-in of a running, signed-in Steam client with its own workshop store.
// This file: call results and their delivery on a later frame.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// Waits for one API call's result and hands it to its handler when SteamManager runs the
    /// callbacks on a later frame.
    /// </summary>
    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private APIDispatchDelegate func;
        private ulong call;

        public CallResult(APIDispatchDelegate func = null)
        {
            this.func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func = null)
        {
            return new CallResult<T>(func);
        }

        /// <summary>Binds this to a call (and replaces the handler if one is given).</summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) this.func = func;
            if (call != 0) CallDispatcher.Forget(call);
            call = hAPICall.m_SteamAPICall;
            if (call != 0) CallDispatcher.Listen(call, Deliver);
        }

        private void Deliver(object result)
        {
            call = 0;
            if (func != null && result is T value) func(value, false);
        }
    }

    /// <summary>
    /// The pending results, handed out by SteamManager's Update once their answer time has come
    /// (a few frames later, as a real client answers); results nobody listens for are dropped.
    /// </summary>
    internal static class CallDispatcher
    {
        private class Pending
        {
            public ulong Call;
            public object Result;
            public float Due;
        }

        private const float AnswerSeconds = 0.3f;
        private static ulong nextCall = 1;
        private static readonly List<Pending> pending = new List<Pending>();
        private static readonly Dictionary<ulong, Action<object>> listeners = new Dictionary<ulong, Action<object>>();

        /// <summary>Queues a finished call's result and returns the call's handle.</summary>
        public static SteamAPICall_t Post(object result)
        {
            SteamManager.EnsureRunning();
            var id = nextCall++;
            pending.Add(new Pending { Call = id, Result = result, Due = UnityEngine.Time.time + AnswerSeconds });
            return new SteamAPICall_t(id);
        }

        public static void Listen(ulong call, Action<object> deliver)
        {
            listeners[call] = deliver;
        }

        public static void Forget(ulong call)
        {
            listeners.Remove(call);
        }

        /// <summary>Delivers every ready result; results posted by the handlers wait for the next round.</summary>
        public static void Run()
        {
            var ready = pending.FindAll(p => p.Due <= UnityEngine.Time.time);
            pending.RemoveAll(p => ready.Contains(p));
            foreach (var p in ready)
            {
                if (!listeners.Remove(p.Call, out var deliver)) continue;
                try
                {
                    deliver(p.Result);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }

        public static void Clear()
        {
            pending.Clear();
            listeners.Clear();
        }
    }
}
