using System;

namespace Locksync
{
    /// <summary>
    /// Helpers for fixed-point longs with 16 fractional bits, so 65536 stands for 1.0.
    /// </summary>
    public static class FixedMath
    {
        public const int Shift = 16;
        public const long One = 1L << Shift;

        public static long Create(long i)
        {
            return i << Shift;
        }

        public static long Create(float f)
        {
            return (long) (f * (double) One);
        }

        public static long Create(long num, long den)
        {
            return (num << Shift) / den;
        }

        public static long Mul(long a, long b)
        {
            return (a * b) >> Shift;
        }

        public static long Div(long a, long b)
        {
            return (a << Shift) / b;
        }

        /// <summary>
        /// Rounds to the nearest whole value, halves upward; the result stays fixed-point.
        /// </summary>
        public static long Round(long f)
        {
            return (f + One / 2) & ~(One - 1);
        }

        /// <summary>
        /// Integer square root of f shifted up by 16, so the result keeps 16 fractional bits.
        /// </summary>
        public static long Sqrt(long f)
        {
            ulong n = (ulong) f << Shift, r = 0, bit = 1UL << 62;
            while (bit > n) bit >>= 2;
            while (bit != 0)
            {
                if (n >= r + bit)
                {
                    n -= r + bit;
                    r = (r >> 1) + bit;
                }
                else r >>= 1;
                bit >>= 2;
            }
            return (long) r;
        }

        public static double ToDouble(long f)
        {
            return f / (double) One;
        }

        public static int ToInt(long f)
        {
            return (int) (f >> Shift);
        }

        public static class Trig
        {
            public static readonly long Rad2Deg = Create(180f / (float) Math.PI);

            // atan(2^-i) for the CORDIC steps below.
            private static readonly long[] steps = new long[20];

            static Trig()
            {
                for (int i = 0; i < steps.Length; i++) steps[i] = Create((float) Math.Atan(1.0 / (1L << i)));
            }

            /// <summary>
            /// Angle of (x, y) in radians, fixed-point, by n CORDIC rotations (at most 20 count).
            /// </summary>
            public static long Atan2(int y, int x, int n)
            {
                long px = x, py = y, a = 0;
                if (px < 0)
                {
                    px = -px;
                    py = -py;
                    a = y >= 0 ? Create((float) Math.PI) : -Create((float) Math.PI);
                }
                for (int i = 0; i < n && i < steps.Length; i++)
                {
                    long nx;
                    if (py > 0)
                    {
                        nx = px + (py >> i);
                        py -= px >> i;
                        a += steps[i];
                    }
                    else
                    {
                        nx = px - (py >> i);
                        py += px >> i;
                        a -= steps[i];
                    }
                    px = nx;
                }
                return a;
            }
        }
    }
}
