// Stand-in for UnityEngine.Random: Range for ints (max excluded) and floats (both ends included).
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + rng.NextInt64((long)max - min));
            if (min > max) return (int)(min - rng.NextInt64((long)min - max));
            return min;
        }

        public static float Range(float min, float max)
        {
            float t = rng.Next(0x1000001) / (float)0x1000000; // 0..1, both included
            return min + (max - min) * t;
        }
    }
}
