// Stand-in for the Unity engine's script messaging (UnityEngine): finds Awake/Start/Update... and messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The lifecycle methods a component type declares, found once per type.</summary>
    internal sealed class Hooks
    {
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;

        public bool InLoop => Start != null || Update != null || LateUpdate != null || FixedUpdate != null;
    }

    /// <summary>Runs lifecycle methods and messages, as the engine does, through reflection.</summary>
    internal static class Lifecycle
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, Hooks> hooks = new Dictionary<Type, Hooks>();
        static readonly Dictionary<(Type, string), MethodInfo[]> messages = new Dictionary<(Type, string), MethodInfo[]>();

        static bool IsEngineBase(Type t) =>
            t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) ||
            t == typeof(ScriptableObject) || t == typeof(object);

        /// <summary>The most derived parameterless method of that name, at any access level.</summary>
        internal static MethodInfo Find(Type type, string name)
        {
            foreach (var m in Declared(type, name))
            {
                if (m.GetParameters().Length == 0) return m;
            }
            return null;
        }

        /// <summary>All overloads of the name declared at the most derived level that has any.</summary>
        static MethodInfo[] Declared(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && !IsEngineBase(t) && list.Count == 0; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(All))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
                }
            }
            found = list.ToArray();
            messages[(type, name)] = found;
            return found;
        }

        internal static Hooks Of(Type t)
        {
            if (!hooks.TryGetValue(t, out var h))
            {
                h = new Hooks
                {
                    Awake = Find(t, "Awake"),
                    OnEnable = Find(t, "OnEnable"),
                    Start = Find(t, "Start"),
                    Update = Find(t, "Update"),
                    LateUpdate = Find(t, "LateUpdate"),
                    FixedUpdate = Find(t, "FixedUpdate"),
                    OnDisable = Find(t, "OnDisable"),
                    OnDestroy = Find(t, "OnDestroy")
                };
                hooks[t] = h;
            }
            return h;
        }

        /// <summary>Calls the method; an exception is logged, as the engine does, and gives null.</summary>
        internal static object Call(object target, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static object Call(Object target, string name) => Call(target, Find(target.GetType(), name));

        internal static void Register(Component c)
        {
            if (Of(c.GetType()).InLoop) EngineLoop.behaviours.Add(c);
        }

        static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabled;

        /// <summary>Awake once, then OnEnable if enabled, while the object is active in the hierarchy.</summary>
        internal static void Activate(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, Of(c.GetType()).Awake);
                if (c.destroyed || !c.go.activeInHierarchy) return;
            }
            if (IsEnabled(c)) Enable(c);
        }

        internal static void Enable(Component c)
        {
            if (c.enableCalled) return;
            c.enableCalled = true;
            Call(c, Of(c.GetType()).OnEnable);
        }

        internal static void Disable(Component c)
        {
            if (!c.enableCalled) return;
            c.enableCalled = false;
            Call(c, Of(c.GetType()).OnDisable);
        }

        /// <summary>Runs activation or deactivation over a subtree whose active state changed.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var c in go.components.ToArray())
            {
                if (nowActive) Activate(c);
                else
                {
                    Disable(c);
                    if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed || o.dying) return;
            switch (o)
            {
                case GameObject go:
                    var parent = go.transform.parent;
                    DestroyTree(go);
                    if (parent != null) parent.children.Remove(go.transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    Disable(c);
                    Kill(c);
                    c.go.components.Remove(c);
                    break;
                default:
                    o.dying = true;
                    if (o is ScriptableObject)
                    {
                        Call(o, "OnDisable");
                        Call(o, "OnDestroy");
                    }
                    o.destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            if (go.dying) return;
            go.dying = true;
            foreach (var child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            var comps = go.components.ToArray();
            foreach (var c in comps)
            {
                Disable(c);
            }
            foreach (var c in comps)
            {
                Kill(c);
            }
            go.destroyed = true;
            EngineLoop.objects.Remove(go);
        }

        static void Kill(Component c)
        {
            if (c.dying) return;
            c.dying = true;
            if (c.awoken) Call(c, Of(c.GetType()).OnDestroy);
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb);
            }
            c.destroyed = true;
        }

        /// <summary>Calls the named method on every script of an active object; true if any had it.</summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            if (go.destroyed || !go.activeInHierarchy) return false;
            bool got = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = Pick(Declared(c.GetType(), name), value);
                if (m == null) continue;
                got = true;
                Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return got;
        }

        /// <summary>A one-parameter overload that takes the value, else a parameterless one.</summary>
        static MethodInfo Pick(MethodInfo[] candidates, object value)
        {
            MethodInfo none = null, one = null;
            foreach (var m in candidates)
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) none = none ?? m;
                else if (ps.Length == 1)
                {
                    var pt = ps[0].ParameterType;
                    if (value != null ? pt.IsInstanceOfType(value) : !pt.IsValueType) one = one ?? m;
                }
            }
            return value != null ? one ?? none : none ?? one;
        }

        internal static void CheckReceiver(bool got, string name, SendMessageOptions options)
        {
            if (!got && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }
    }

    /// <summary>Methods called by name after a delay (MonoBehaviour.Invoke).</summary>
    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour target;
            public string name;
            public double due;
            public int frame;
            public bool done;
        }

        static readonly List<Entry> list = new List<Entry>();

        internal static void Add(MonoBehaviour target, string name, float delay)
        {
            if (Lifecycle.Find(target.GetType(), name) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            list.Add(new Entry { target = target, name = name, due = Time.m_time + delay, frame = Time.frameCount });
        }

        internal static void Cancel(MonoBehaviour target)
        {
            foreach (var e in list)
            {
                if (ReferenceEquals(e.target, target)) e.done = true;
            }
        }

        /// <summary>Runs every call that is due, in the order they were made.</summary>
        internal static void Tick()
        {
            foreach (var e in list.ToArray())
            {
                if (e.done || e.frame >= Time.frameCount || !Time.Reached(e.due)) continue;
                e.done = true;
                Lifecycle.Call(e.target, Lifecycle.Find(e.target.GetType(), e.name));
            }
            list.RemoveAll(e => e.done);
        }

        internal static void Clear() => list.Clear();
    }
}
