// Stand-in for the Unity engine's Camera (UnityEngine): plain C# that keeps camera settings and maps screen and world points with a simple projection.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    /// <summary>A camera: settings held as state, projection from its transform and the screen size.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var cam in FindObjectsOfType<Camera>())
                {
                    if (!cam.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (cam.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                    if (first == null)
                    {
                        first = cam;
                    }
                }
                return first;
            }
        }

        /// <summary>The camera drawing the frame; the stand-in draws with the main one.</summary>
        public static Camera current => main;

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        /// <summary>Half the view's height at a distance in front of the camera.</summary>
        float HalfHeight(float distance)
        {
            return orthographic ? orthographicSize : distance * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        /// <summary>Screen pixels (z = distance in front) to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = pixelHeight / 2f;
            float hh = HalfHeight(position.z);
            var local = new Vector3((position.x - pixelWidth / 2f) / half * hh, (position.y - half) / half * hh, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>A world point to screen pixels, z = distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = pixelHeight / 2f;
            float hh = HalfHeight(local.z);
            if (hh == 0f)
            {
                return new Vector3(pixelWidth / 2f, half, local.z);
            }
            return new Vector3(pixelWidth / 2f + local.x / hh * half, half + local.y / hh * half, local.z);
        }

        /// <summary>Drawing is not simulated.</summary>
        public void Render()
        {
        }
    }
}
