// Stand-in for UnityEngine's Input, KeyCode and Touch (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        J = 106,
        K = 107,
        L = 108,
        U = 117
    }

    public struct Touch
    {
        public Vector2 position;
    }

    // There is no device: the host sets the keys (SetKey) between frames.
    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        private static Dictionary<KeyCode, int> upFrame = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static Vector2 mouseScrollDelta
        {
            get { return Vector2.zero; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new System.ArgumentException("Index out of bounds.");
        }

        // For the host: a key goes down or up; GetKeyDown/GetKeyUp see it during the next frame.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down == held.Contains(key))
            {
                return;
            }
            if (down)
            {
                held.Add(key);
                downFrame[key] = Time.frameCount + 1;
            }
            else
            {
                held.Remove(key);
                upFrame[key] = Time.frameCount + 1;
            }
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int f;
            return downFrame.TryGetValue(key, out f) && f == Time.frameCount;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            int f;
            return upFrame.TryGetValue(key, out f) && f == Time.frameCount;
        }
    }
}
