// Stand-in for Unity's Random: a xorshift128 generator. It starts as InitState(0) would leave it,
// so runs repeat; the host (or a test) may call InitState(seed) for another sequence.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint _s0;
        private static uint _s1;
        private static uint _s2;
        private static uint _s3;

        static Random()
        {
            InitState(0);
        }

        /// <summary>Seeds the generator: the same seed gives the same numbers.</summary>
        public static void InitState(int seed)
        {
            _s0 = (uint)seed;
            _s1 = _s0 * 1812433253u + 1u;
            _s2 = _s1 * 1812433253u + 1u;
            _s3 = _s2 * 1812433253u + 1u;
        }

        private static uint NextUInt()
        {
            uint t = _s0 ^ (_s0 << 11);
            _s0 = _s1;
            _s1 = _s2;
            _s2 = _s3;
            _s3 = _s3 ^ (_s3 >> 19) ^ t ^ (t >> 8);
            return _s3;
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            float t = (NextUInt() & 0x7FFFFFu) / 8388607f;
            return min + (max - min) * t;
        }

        /// <summary>
        /// An int from min (included) to max (excluded); min when they are equal; when max is below
        /// min, from max (excluded) to min (included).
        /// </summary>
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return (int)(min + (long)(NextUInt() % (uint)((long)max - min)));
            }
            if (min > max)
            {
                return (int)(min - (long)(NextUInt() % (uint)((long)min - max)));
            }
            return min;
        }
    }
}
