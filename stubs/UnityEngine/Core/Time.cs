// Stand-in for UnityEngine's Time (engine not available here): one frame is one fixed step of 0.02 s scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        // Kept in double so that waits of many frames do not drift.
        internal static double now;
        internal static double levelStart;

        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        public static float timeScale { get; set; } = 1;

        public static int frameCount { get; private set; }

        public static float time
        {
            get { return (float)now; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(now - levelStart); }
        }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = 0.02f * timeScale;
            now += 0.02 * timeScale;
        }

        internal static void Forget()
        {
            now = levelStart = 0;
            deltaTime = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }
}
