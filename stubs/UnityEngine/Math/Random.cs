// Part of the headless stand-in for the Unity engine: the seeded random number generator the scripts draw from.
namespace UnityEngine
{
    public static class Random
    {
        // One xorshift128 generator; InitState fills its four words from the seed, so a seed always
        // gives the same sequence.
        static uint s0, s1, s2, s3;

        static Random()
        {   // like the engine, a run that never calls InitState starts from a seed of its own
            InitState(System.Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        // The first word of the generator's state: equal to the seed just after InitState, and
        // different once a number has been drawn, as in the engine.
        public static int seed { get { return (int)s0; } }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = (s3 ^ (s3 >> 19)) ^ (t ^ (t >> 8));
            return s3;
        }

        // In [0, 1], both ends included.
        public static float value { get { return (Next() & 0x007FFFFFu) / 8388607f; } }

        // In [min, max], both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // In [min, max): max is excluded, and min is returned when the two are equal.
        public static int Range(int min, int max)
        {
            if (min < max) return min + (int)(Next() % (uint)(max - min));
            if (min > max) return min - (int)(Next() % (uint)(min - max));
            return min;
        }
    }
}
