// Stand-in for the Unity engine's Camera (UnityEngine): plain C# that keeps camera settings and maps screen and world points with a simple projection.
namespace UnityEngine
{
    /// <summary>A camera: settings held as state, projection from its transform and the screen size.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        /// <summary>The first enabled camera (objects carry no "MainCamera" tag here).</summary>
        public static Camera main
        {
            get
            {
                foreach (var cam in FindObjectsOfType<Camera>())
                {
                    if (cam.isActiveAndEnabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>The camera drawing the frame; the stand-in draws with the main one.</summary>
        public static Camera current => main;

        /// <summary>Half the view's height at a distance in front of the camera.</summary>
        float HalfHeight(float distance)
        {
            return orthographic ? orthographicSize : distance * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        /// <summary>Screen pixels (z = distance in front) to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = Screen.height / 2f;
            float hh = HalfHeight(position.z);
            var local = new Vector3((position.x - Screen.width / 2f) / half * hh, (position.y - half) / half * hh, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
