// Stand-in for Unity's UnityEngine.Camera: not the engine, a plain replacement so the scripts run on .NET.
namespace UnityEngine
{
    /// <summary>
    /// A perspective camera at its transform (looking along +z, left-handed), projecting onto a screen of
    /// Screen.width × Screen.height pixels with the origin at the bottom left. Nothing is drawn.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera"; null if none.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera != null && camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }

                return null;
            }
        }

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; } = 0.3f;

        public Color backgroundColor { get; set; }

        /// <summary>Width over height of the screen.</summary>
        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>The ray from the near plane through a screen pixel (z ignored).</summary>
        public Ray ScreenPointToRay(Vector3 i_Position)
        {
            Vector3 local = viewDirection(i_Position);
            Vector3 direction = (transform.rotation * local).normalized;
            return new Ray(transform.position + transform.rotation * (local * nearClipPlane), direction);
        }

        /// <summary>Pixel position of a world point; z is its distance in front of the camera in world units.</summary>
        public Vector3 WorldToScreenPoint(Vector3 i_Position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (i_Position - transform.position);
            float tanHalf = System.MathF.Tan(fieldOfView * 0.5f * System.MathF.PI / 180f);
            float depth = System.MathF.Abs(local.z) < 1e-7f ? 1e-7f : local.z;
            float x = (local.x / (depth * tanHalf * aspect) + 1f) * 0.5f * Screen.width;
            float y = (local.y / (depth * tanHalf) + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, local.z);
        }

        /// <summary>Camera-space direction (z = 1) through a screen pixel.</summary>
        private Vector3 viewDirection(Vector3 i_Position)
        {
            float tanHalf = System.MathF.Tan(fieldOfView * 0.5f * System.MathF.PI / 180f);
            float x = (2f * i_Position.x / Screen.width - 1f) * tanHalf * aspect;
            float y = (2f * i_Position.y / Screen.height - 1f) * tanHalf;
            return new Vector3(x, y, 1f);
        }
    }
}
