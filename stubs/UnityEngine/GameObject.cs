// Stand-in for the Unity engine's GameObject (UnityEngine): plain C# that lets the game's scripts run.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    /// <summary>
    /// A node of the object tree: holds components, the first one being its Transform.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal int sceneHandle;
        bool m_active = true;
        readonly Transform m_transform;

        public GameObject(string name)
        {
            this.name = name;
            sceneHandle = SceneManager.NewObjectHandle;
            m_transform = (Transform)Attach(typeof(Transform));
            EngineLoop.objects.Add(this);
        }

        public Transform transform => m_transform;

        public GameObject gameObject => this;

        public bool activeSelf => m_active;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.m_active) return false;
                }
                return true;
            }
        }

        /// <summary>Runs OnEnable/OnDisable over the subtree when its active state in the hierarchy changes.</summary>
        public void SetActive(bool value)
        {
            // A destroyed object is silently left as it is here, whereas in Unity calling
            // SetActive on a destroyed GameObject throws MissingReferenceException.
            if (m_active == value || destroyed) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy)
            {
                Lifecycle.ActiveChanged(this, !was);
            }
        }

        Component Attach(Type type)
        {
            var before = Component.constructing;
            Component.constructing = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                Component.constructing = before;
            }
            c.go = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component (and any it requires); Awake and OnEnable run at once if the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            var c = Attach(componentType);
            Lifecycle.Register(c);
            if (activeInHierarchy)
            {
                Lifecycle.Activate(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>Depth first over this object and its descendants; inactive objects are skipped unless asked for.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components)
            {
                if (c is T t) list.Add(t);
            }
            foreach (var child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = m_transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>An active object by name, or by a path from a root ("a/b").</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var path = name.TrimStart('/');
                int i = path.IndexOf('/');
                string first = path.Substring(0, i);
                foreach (var go in EngineLoop.objects.ToArray())
                {
                    if (go.destroyed || go.transform.parent != null || go.name != first) continue;
                    var t = go.transform.Find(path.Substring(i + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var go in EngineLoop.objects.ToArray())
            {
                if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        /// <summary>Calls the named method (any access) on every script of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool got = Lifecycle.Send(this, methodName, value);
            Lifecycle.CheckReceiver(got, methodName, options);
        }

        /// <summary>Sends the message to this object and each of its ancestors.</summary>
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool got = false;
            for (var t = m_transform; t != null; t = t.parent)
            {
                got |= Lifecycle.Send(t.gameObject, methodName, value);
            }
            Lifecycle.CheckReceiver(got, methodName, options);
        }
    }
}
