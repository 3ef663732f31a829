// Stand-in for UnityEngine's Random (engine not available here).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        // EngineLoop.Reset starts the numbers again from a fixed seed, so a test sees the same level each run.
        internal static void Seed(int seed)
        {
            rng = new System.Random(seed);
        }

        // max is exclusive; with min > max the result lies in (max, min]
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return min + rng.Next(max - min);
            }
            return min > max ? min - rng.Next(min - max) : min;
        }

        // both ends inclusive
        public static float Range(float min, float max)
        {
            return min + (max - min) * (rng.Next(0x1000001) / (float)0x1000000);
        }
    }
}
