// Stand-in for Unity's UnityEngine.Random: the engine's random numbers, reseeded by InitState. It starts from a
// fixed seed, so that a run can be repeated.

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random m_random = new System.Random(0);

        public static void InitState(int seed)
        {
            m_random = new System.Random(seed);
        }

        // max is exclusive; returns min when the range is empty.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return m_random.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)m_random.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
