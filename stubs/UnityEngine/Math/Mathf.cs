// Stand-in for Unity's Mathf: the float helpers and constants the scripts call, computed for real.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Mathf, this stub lacks Sin, Cos, Pow, Round, RoundToInt, Approximately and
    /// the Epsilon and Infinity constants, among other members.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }

        public static float Ceil(float f)
        {
            return (float)Math.Ceiling(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        /// <summary>The signed shortest turn from current to target, in -180..180 degrees.</summary>
        public static float DeltaAngle(float current, float target)
        {
            float delta = (target - current) % 360f;
            if (delta < 0f)
            {
                delta += 360f;
            }
            return delta > 180f ? delta - 360f : delta;
        }

        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        /// <summary>Interpolates from a to b; t is clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        /// <summary>
        /// Unity also has float overloads of Max and Min, and ones taking several values; this stub
        /// has int ones only, so Mathf.Max(1f, 2f) does not compile here.
        /// </summary>
        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta)
            {
                return target;
            }
            return current + Sign(target - current) * maxDelta;
        }

        /// <summary>1 for zero and positive values, -1 for negative ones (as Unity).</summary>
        public static float Sign(float f)
        {
            return f >= 0f ? 1f : -1f;
        }

        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        /// <summary>
        /// 2D gradient noise (Perlin's improved noise: quintic fade, gradients picked by a hashed
        /// lattice), mapped to 0..1. The lattice permutation is shuffled once from a fixed
        /// seed, so values are repeatable but not Unity's own numbers.
        /// </summary>
        public static float PerlinNoise(float x, float y)
        {
            int[] perm = Permutation();
            int xi = (int)Math.Floor(x);
            int yi = (int)Math.Floor(y);
            double xf = x - xi;
            double yf = y - yi;
            int X = xi & 255;
            int Y = yi & 255;
            double u = Fade(xf);
            double v = Fade(yf);
            int aa = perm[perm[X] + Y];
            int ab = perm[perm[X] + Y + 1];
            int ba = perm[perm[X + 1] + Y];
            int bb = perm[perm[X + 1] + Y + 1];
            double x1 = Lerp(Gradient(aa, xf, yf), Gradient(ba, xf - 1, yf), u);
            double x2 = Lerp(Gradient(ab, xf, yf - 1), Gradient(bb, xf - 1, yf - 1), u);
            double n = Lerp(x1, x2, v);
            return (float)((n + 1.0) * 0.5);
        }

        private static int[] _permutation;

        private static int[] Permutation()
        {
            if (_permutation == null)
            {
                int[] p = new int[256];
                for (int i = 0; i < 256; i++)
                {
                    p[i] = i;
                }
                System.Random shuffle = new System.Random(1);
                for (int i = 255; i > 0; i--)
                {
                    int j = shuffle.Next(i + 1);
                    int t = p[i];
                    p[i] = p[j];
                    p[j] = t;
                }
                int[] doubled = new int[512];
                for (int i = 0; i < 512; i++)
                {
                    doubled[i] = p[i & 255];
                }
                _permutation = doubled;
            }
            return _permutation;
        }

        private static double Fade(double t)
        {
            return t * t * t * (t * (t * 6 - 15) + 10);
        }

        private static double Lerp(double a, double b, double t)
        {
            return a + (b - a) * t;
        }

        private static double Gradient(int hash, double x, double y)
        {
            // Gradients (1,1), (1,-1), (-1,1), (-1,-1): the noise then stays within -1..1.
            switch (hash & 3)
            {
                case 0: return x + y;
                case 1: return x - y;
                case 2: return -x + y;
                default: return -x - y;
            }
        }
    }
}
