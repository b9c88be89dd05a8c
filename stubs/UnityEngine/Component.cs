// Stand-in for the Unity engine's Component and Behaviour (UnityEngine): plain C# that lets the game's scripts run.
using System;

namespace UnityEngine
{
    /// <summary>A part attached to a GameObject; forwards lookups and messages to it.</summary>
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject constructing;

        internal GameObject go;
        internal bool awoken;
        internal bool started;
        internal bool enableCalled;

        /// <summary>
        /// When constructing is null the component has no GameObject; Unity does not support making
        /// components with new.
        /// </summary>
        public Component()
        {
            go = constructing;
        }

        public GameObject gameObject => go;

        public Transform transform => go?.transform;

        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set
            {
                if (go != null) go.name = value;
                else base.name = value;
            }
        }

        public T GetComponent<T>() => go.GetComponent<T>();

        public T[] GetComponents<T>() => go.GetComponents<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);

        public void SendMessage(string methodName) => go.SendMessage(methodName);

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            go.SendMessage(methodName, value, options);

        public void SendMessageUpwards(string methodName) => go.SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
    }

    /// <summary>A component that can be switched on and off; doing so runs OnEnable/OnDisable.</summary>
    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (destroyed || go == null || !awoken || !go.activeInHierarchy) return;
                if (value) Lifecycle.Enable(this);
                else Lifecycle.Disable(this);
            }
        }

        public bool isActiveAndEnabled => enableCalled;
    }
}
