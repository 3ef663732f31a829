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

        // Nothing is drawn: the screen point is the world point.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }
}
