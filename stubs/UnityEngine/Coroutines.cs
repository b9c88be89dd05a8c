// Stand-in for the Unity engine's coroutines and yield instructions (UnityEngine): plain C# that lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Resumes the coroutine once this many seconds of game time have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Resumes the coroutine after LateUpdate of the frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A yield that waits while keepWaiting is true (checked once a frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => predicate();
    }

    /// <summary>
    /// A running coroutine: a stack of enumerators (nested ones run inside) and what it waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeTime;
        internal int yieldFrame;
        internal bool yieldedAtEnd;
        internal bool finished;
        List<Coroutine> waiters;

        internal bool AtEndOfFrame => wait is WaitForEndOfFrame;

        internal bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds _:
                    return Time.frameCount > yieldFrame && Time.Reached(resumeTime);
                case Coroutine c:
                    return c.finished;
                case AsyncOperation op:
                    return op.isDone;
                case WaitForEndOfFrame _:
                    return Time.frameCount > yieldFrame || !yieldedAtEnd;
                default:
                    return Time.frameCount > yieldFrame;
            }
        }

        /// <summary>Ends this routine; those waiting for it go on at once.</summary>
        void End(bool endPhase)
        {
            finished = true;
            if (waiters == null) return;
            foreach (var w in waiters)
            {
                if (!w.finished && ReferenceEquals(w.wait, this)) w.Advance(endPhase);
            }
            waiters = null;
        }

        /// <summary>Runs until the next yield that has to wait, or the end.</summary>
        internal void Advance(bool endPhase)
        {
            while (!finished)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    finished = true;
                    return;
                }
                if (finished) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) End(endPhase);
                    continue;
                }
                var y = top.Current;
                wait = y;
                yieldFrame = Time.frameCount;
                yieldedAtEnd = endPhase;
                switch (y)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case Coroutine c when c.finished:
                        continue;
                    case Coroutine c:
                        (c.waiters ?? (c.waiters = new List<Coroutine>())).Add(this);
                        return;
                    case AsyncOperation op when op.isDone:
                        continue;
                    case WaitForSeconds w:
                        resumeTime = Time.m_time + w.seconds;
                        return;
                    default:
                        return;
                }
            }
        }
    }

    /// <summary>All running coroutines, resumed by the frame loop.</summary>
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started because the routine is null.");
                return null;
            }
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            running.Add(c);
            c.Advance(false);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running)
            {
                if (ReferenceEquals(c.owner, owner)) c.finished = true;
            }
        }

        /// <summary>Resumes the coroutines that are ready; endPhase picks those waiting for the end of the frame.</summary>
        internal static void Tick(bool endPhase)
        {
            foreach (var c in running.ToArray())
            {
                if (c.finished) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.finished = true;
                    continue;
                }
                if (c.AtEndOfFrame == endPhase && c.Ready()) c.Advance(endPhase);
            }
            running.RemoveAll(c => c.finished);
        }
    }

    /// <summary>
    /// An operation that ends on a later frame (scene loads). One made with new is already done.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        readonly Action work;
        Action<AsyncOperation> m_completed;

        public AsyncOperation()
        {
            isDone = true;
        }

        internal AsyncOperation(Action work)
        {
            this.work = work;
            pending.Add(this);
        }

        public bool isDone { get; private set; }

        /// <summary>Handlers added after the end run at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value(this);
                else m_completed += value;
            }
            remove { m_completed -= value; }
        }

        /// <summary>Ends the pending operations (called at the start of a frame).</summary>
        internal static void Tick()
        {
            foreach (var op in pending.ToArray())
            {
                pending.Remove(op);
                try
                {
                    op.work?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                op.isDone = true;
                op.m_completed?.Invoke(op);
            }
        }
    }

    /// <summary>
    /// Reads a file:// URL or a plain path at once (there is no network): its bytes, empty when it fails.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            bytes = new byte[0];
            string path = null;
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                path = new Uri(url).LocalPath;
            }
            else if (!url.Contains("://"))
            {
                path = url;
            }
            if (path != null && File.Exists(path))
            {
                bytes = File.ReadAllBytes(path);
            }
        }

        public byte[] bytes { get; }

        public override bool keepWaiting => false;

        /// <summary>
        /// The stand-in holds no native request to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
