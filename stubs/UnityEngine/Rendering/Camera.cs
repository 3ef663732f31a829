// Stand-in for UnityEngine's Camera (engine not available here).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        public int cullingMask = -1;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Perspective onto the Screen: x and y in pixels from the bottom left, z the distance in front of the
        // camera along its forward; fieldOfView is the vertical angle.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float pixels = Screen.height * 0.5f / (p.z * System.MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad));
            return new Vector3(Screen.width * 0.5f + p.x * pixels, Screen.height * 0.5f + p.y * pixels, p.z);
        }
    }
}
