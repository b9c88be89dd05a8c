// Stand-in for the Unity engine's Light, Renderer, MeshRenderer, Collider, BoxCollider, Animator and TextMesh (UnityEngine): plain C# components holding their state.

namespace UnityEngine
{
    /// <summary>A light source: its brightness.</summary>
    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    /// <summary>Draws its object with materials; reading material gives it its own copy, as in Unity.</summary>
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool ownMaterials;

        public Material sharedMaterial => shared.Length > 0 ? shared[0] : null;

        public Material material
        {
            get
            {
                MakeOwn();
                return sharedMaterial;
            }
        }

        public Material[] materials
        {
            set
            {
                shared = value == null ? new Material[0] : (Material[])value.Clone();
                ownMaterials = false;
            }
        }

        /// <summary>Copies the shared materials the first time this renderer's own ones are asked for.</summary>
        void MakeOwn()
        {
            if (ownMaterials)
            {
                return;
            }
            if (shared.Length == 0)
            {
                shared = new[] { new Material() };
            }
            for (int i = 0; i < shared.Length; i++)
            {
                shared[i] = shared[i] == null ? null : new Material(shared[i]);
            }
            ownMaterials = true;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A physics shape; the stand-in keeps only whether it is on.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>A box shape: centre and size in local space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>Keeps the state it is told to play; no animation runs, so parameters and triggers change nothing.</summary>
    public class Animator : Behaviour
    {
        /// <summary>The state last started with Play (stand-in only).</summary>
        public string currentState { get; private set; }

        public void SetInteger(string name, int value)
        {
        }

        public void SetTrigger(string name)
        {
        }

        public void Play(string stateName)
        {
            currentState = stateName;
        }
    }

    /// <summary>3D text: its string.</summary>
    public class TextMesh : Component
    {
        public string text;
    }
}
