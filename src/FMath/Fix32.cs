using System;

namespace FMath {

    /// <summary>
    /// Fixed-point number: a long with 32 fractional bits, so raw 1L << 32 stands for 1.0.
    /// Products and quotients go through Int128, so every machine gets the same bits.
    /// </summary>
    [Serializable]
    public struct Fix32 {

        private const double Scale = 4294967296.0;

        private long raw;

        public static readonly Fix32 Zero = new Fix32(0);
        public static readonly Fix32 One = new Fix32(1);
        private static readonly Fix32 Pi = FromRawValue(13493037705L);

        /// <summary>
        /// Takes a whole number, so new Fix32(-10) is -10, not a raw value.
        /// </summary>
        public Fix32(int value) {
            raw = (long)value << 32;
        }

        public static Fix32 FromRawValue(long raw) {
            Fix32 f;
            f.raw = raw;
            return f;
        }

        public long GetRawValue() {
            return raw;
        }

        // num/den, e.g. Create(4, 10) is 0.4.
        public static Fix32 Create(long num, long den) {
            return FromRawValue((long)(((Int128)num << 32) / den));
        }

        #region - Conversion -
        public static implicit operator Fix32(int v) {
            return new Fix32(v);
        }

        // Exact: a float times 2^32 fits a double, and the cast truncates toward zero.
        public static implicit operator Fix32(float v) {
            return FromRawValue((long)(v * Scale));
        }

        public static explicit operator float(Fix32 f) {
            return (float)(f.raw / Scale);
        }
        #endregion

        #region - Operator -
        public static Fix32 operator +(Fix32 a, Fix32 b) { return FromRawValue(a.raw + b.raw); }
        public static Fix32 operator -(Fix32 a, Fix32 b) { return FromRawValue(a.raw - b.raw); }
        public static Fix32 operator -(Fix32 a) { return FromRawValue(-a.raw); }
        public static Fix32 operator *(Fix32 a, Fix32 b) { return FromRawValue((long)(((Int128)a.raw * b.raw) >> 32)); }
        public static Fix32 operator /(Fix32 a, Fix32 b) { return FromRawValue((long)(((Int128)a.raw << 32) / b.raw)); }
        public static bool operator <(Fix32 a, Fix32 b) { return a.raw < b.raw; }
        public static bool operator >(Fix32 a, Fix32 b) { return a.raw > b.raw; }
        public static bool operator <=(Fix32 a, Fix32 b) { return a.raw <= b.raw; }
        public static bool operator >=(Fix32 a, Fix32 b) { return a.raw >= b.raw; }
        public static bool operator ==(Fix32 a, Fix32 b) { return a.raw == b.raw; }
        public static bool operator !=(Fix32 a, Fix32 b) { return a.raw != b.raw; }

        public override bool Equals(object obj) { return obj is Fix32 && ((Fix32)obj).raw == raw; }
        public override int GetHashCode() { return raw.GetHashCode(); }
        #endregion

        #region - Math -
        /// <summary>
        /// Integer square root of the raw value shifted by 32, digit by digit. f must not be negative.
        /// </summary>
        public static Fix32 Sqrt(Fix32 f) {
            UInt128 n = (UInt128)(ulong)f.raw << 32, r = 0, bit = (UInt128)1 << 94;
            while (bit > n) {
                bit >>= 2;
            }
            while (bit != 0) {
                if (n >= r + bit) {
                    n -= r + bit;
                    r = (r >> 1) + bit;
                } else {
                    r >>= 1;
                }
                bit >>= 2;
            }
            return FromRawValue((long)r);
        }

        public static Fix32 Abs(Fix32 f) {
            return f.raw < 0 ? -f : f;
        }

        public static Fix32 Clamp(Fix32 f, Fix32 min, Fix32 max) {
            return f < min ? min : f > max ? max : f;
        }

        /// <summary>
        /// Sine of an angle in degrees: folded into 0..90, then a Taylor series in radians.
        /// </summary>
        public static Fix32 Sin(Fix32 degrees) {
            long full = 360L << 32, half = 180L << 32;
            long d = degrees.raw % full;
            if (d < 0) {
                d += full;
            }
            bool negative = d >= half;
            if (negative) {
                d -= half;
            }
            if (d > half / 2) {
                d = half - d;
            }
            Fix32 x = FromRawValue(d) * Pi / 180;
            Fix32 x2 = x * x, term = x, sum = x;
            for (int i = 1; i < 8; i++) {
                term = -term * x2 / (2 * i * (2 * i + 1));
                sum += term;
            }
            return negative ? -sum : sum;
        }

        public static Fix32 Cos(Fix32 degrees) {
            return Sin(degrees + 90);
        }
        #endregion
    }
}
