/*
 * A fixed-point 3D vector whose components are longs with 16 fractional bits, so raw 65536 means
 * 1.0. Values come in as raw longs, as whole ints shifted left 16, or as floats and Unity vectors
 * converted by FixedMath.Create; ToVector3 and ToString convert back. Products of two fixed values
 * are shifted right 16 to stay in scale, and quotients shift the dividend left 16 first. Magnitude
 * and SqrDistance keep intermediates in static fields shared by every vector.
 */
using System;
using UnityEngine;

namespace Locksync
{
    [Serializable]
    public struct Vector3d
    {
        public long x;
        public long y;
        public long z;

        private static long temp1;
        private static long temp2;
        private static long temp3;
        private static long tempMag;

        public Vector3d(long xFixed, long yFixed, long zFixed)
        {
            x = xFixed;
            y = yFixed;
            z = zFixed;
        }

        public Vector3d(int xInt, int yInt, int zInt)
        {
            // For example 3 becomes 196608; the shift is done on int, so inputs beyond about
            // ±32767 overflow before they reach the long field.
            x = xInt << 16;
            y = yInt << 16;
            z = zInt << 16;
        }

        public Vector3d(float xFloat, float yFloat, float zFloat)
        {
            x = FixedMath.Create(xFloat);
            y = FixedMath.Create(yFloat);
            z = FixedMath.Create(zFloat);
        }

        public Vector3d(Vector3 vec)
        {
            x = FixedMath.Create(vec.x);
            y = FixedMath.Create(vec.y);
            z = FixedMath.Create(vec.z);
        }

        /// <summary>
        /// These use the int constructor, so each unit component is raw 65536.
        /// </summary>
        public static readonly Vector3d forward = new Vector3d(0, 0, 1);
        public static readonly Vector3d up = new Vector3d(0, 1, 0);
        public static readonly Vector3d right = new Vector3d(1, 0, 0);
        public static readonly Vector3d down = new Vector3d(0, -1, 0);
        public static readonly Vector3d left = new Vector3d(-1, 0, 0);
        public static readonly Vector3d one = new Vector3d(1, 1, 1);
        public static readonly Vector3d negative = new Vector3d(-1, -1, -1);
        public static readonly Vector3d zero = new Vector3d(0, 0, 0);

        public void Subtract(ref Vector3d other)
        {
            x -= other.x;
            y -= other.y;
            z -= other.z;
        }

        public void Add(ref Vector3d other)
        {
            x += other.x;
            y += other.y;
            z += other.z;
        }

        public long SqrMagnitude()
        {
            // For (3, 4, 0) the raw squares sum to 25·2^32, and the shift gives 25·65536, i.e.
            // 25.0; vectors longer than about 46,000 units overflow the sum.
            return (x * x + y * y + z * z) >> 16;
        }

        public long Magnitude()
        {
            temp1 = (x * x + y * y + z * z) >> 16;
            if (temp1 == 0L) return 0L;
            return FixedMath.Sqrt(temp1);
        }

        public void Normalize()
        {
            tempMag = Magnitude();
            // Zero vectors and vectors already of length 1.0 are left as they are. Otherwise each
            // component is divided by the magnitude: (3, 4, 0) with magnitude 5.0 gives raw x =
            // 3·2^32 / (5·65536) = 39321, about 0.6.
            if (tempMag == 0L || tempMag == 65536L) return;
            x = (x << 16) / tempMag;
            y = (y << 16) / tempMag;
            z = (z << 16) / tempMag;
        }

        public void Normalize(out long mag)
        {
            mag = Magnitude();
            if (mag == 0L || mag == 65536L) return;
            x = (x << 16) / mag;
            y = (y << 16) / mag;
            z = (z << 16) / mag;
        }

        public void Lerp(long targetx, long targety, long targetz, long amount)
        {
            // amount is fixed point: 1.0 or more snaps to the target, and 0 or less leaves the
            // vector unchanged. For x = 0, target 2.0 (131072) and amount 0.25 (16384), rest is
            // 49152 and x becomes (131072·16384) >> 16 = 32768, i.e. 0.5.
            if (amount >= 65536L)
            {
                x = targetx;
                y = targety;
                z = targetz;
                return;
            }

            if (amount <= 0L) return;

            var rest = 65536L - amount;
            x = (targetx * amount + x * rest) >> 16;
            y = (targety * amount + y * rest) >> 16;
            z = (targetz * amount + z * rest) >> 16;
        }

        public long Dot(long otherX, long otherY, long otherZ)
        {
            return (x * otherX + y * otherY + z * otherZ) >> 16;
        }

        public Vector3d Cross(long otherX, long otherY, long otherZ)
        {
            // A cross product with each raw product shifted back by 16; the y term is negated
            // before the shift.
            return new Vector3d(
                (y * otherZ - otherY * z) >> 16,
                -(x * otherZ - otherX * z) >> 16,
                (x * otherY - otherX * y) >> 16);
        }

        public long Distance(long otherX, long otherY, long otherZ)
        {
            return FixedMath.Sqrt(SqrDistance(otherX, otherY, otherZ));
        }

        public long SqrDistance(long otherX, long otherY, long otherZ)
        {
            temp1 = x - otherX;
            temp1 *= temp1;
            temp2 = y - otherY;
            temp2 *= temp2;
            temp3 = z - otherZ;
            temp3 *= temp3;
            // The squared differences are summed raw and rescaled once, so Distance passes a
            // fixed-point squared length to Sqrt.
            return (temp1 + temp2 + temp3) >> 16;
        }

        public override string ToString()
        {
            return "(" + Math.Round(FixedMath.ToDouble(x), 2, MidpointRounding.AwayFromZero) + ", "
                   + Math.Round(FixedMath.ToDouble(y), 2, MidpointRounding.AwayFromZero) + ", "
                   + Math.Round(FixedMath.ToDouble(z), 2, MidpointRounding.AwayFromZero) + ")";
        }

        public Vector3 ToVector3()
        {
            return new Vector3((float) FixedMath.ToDouble(x), (float) FixedMath.ToDouble(y),
                (float) FixedMath.ToDouble(z));
        }

        public Vector3d FromFraction(long Denominator)
        {
            return new Vector3d(FixedMath.Create(x, Denominator), FixedMath.Create(y, Denominator),
                FixedMath.Create(z, Denominator));
        }

        public long GetLongHashCode()
        {
            // A weighted sum of raw components; distinct vectors can share a value, e.g. (0, 3, 0)
            // and (0, 0, 7) both give 21.
            return x * 31L + y * 7L + z * 3L;
        }

        public static Vector3d Cross(Vector3d v1, Vector3d v2)
        {
            return v1.Cross(v2.x, v2.y, v2.z);
        }

        public static long Dot(Vector3d v1, Vector3d v2)
        {
            return v1.Dot(v2.x, v2.y, v2.z);
        }

        public static long Angle(Vector3d va, Vector3d vb)
        {
            // sin is |a×b| / (|a||b|) and cos is a·b / (|a||b|), both in fixed point; the result
            // is in fixed-point degrees.
            var sin = FixedMath.Div(Cross(va, vb).Magnitude(), FixedMath.Mul(va.Magnitude(), vb.Magnitude()));
            var cos = FixedMath.Div(Dot(va, vb), FixedMath.Mul(va.Magnitude(), vb.Magnitude()));

            // Atan2 already resolves the quadrant from the signs of cos and sin.
            if (cos > 0L)
                return AtanDegrees(sin, cos);
            if (cos < 0L && sin >= 0L)
                return AtanDegrees(sin, cos);
            if (cos < 0L && sin < 0L)
                return AtanDegrees(sin, cos);
            if (cos == 0L && sin > 0L)
                return FixedMath.Create(90L);
            if (cos == 0L && sin < 0L)
                return FixedMath.Create(-90L);
            // Reached only when cos and sin are both 0.
            return 0L;
        }

        private static long AtanDegrees(long sin, long cos)
        {
            // Both ratios are scaled by the same 10000 before conversion to integers, which keeps
            // their ratio and signs for Atan2; the radian result is then converted to degrees.
            return FixedMath.Mul(
                FixedMath.Trig.Atan2(FixedMath.ToInt(sin * 10000L), FixedMath.ToInt(cos * 10000L), 50),
                FixedMath.Trig.Rad2Deg);
        }

        public static Vector3d operator +(Vector3d v1, Vector3d v2)
        {
            return new Vector3d(v1.x + v2.x, v1.y + v2.y, v1.z + v2.z);
        }

        public static Vector3d operator -(Vector3d v1, Vector3d v2)
        {
            return new Vector3d(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z);
        }

        public static Vector3d operator *(Vector3d v1, long mag)
        {
            // The long overload treats mag as fixed point, so multiplying by 131072L doubles the
            // vector; the int overload scales by a plain integer, so v * 2 also doubles it without
            // a shift.
            return new Vector3d((v1.x * mag) >> 16, (v1.y * mag) >> 16, (v1.z * mag) >> 16);
        }

        public static Vector3d operator *(Vector3d v1, int mag)
        {
            return new Vector3d(v1.x * mag, v1.y * mag, v1.z * mag);
        }

        public static Vector3d operator /(Vector3d v1, long div)
        {
            // Likewise the long divisor is fixed point and the int divisor a plain integer; a zero
            // divisor throws DivideByZeroException.
            return new Vector3d((v1.x << 16) / div, (v1.y << 16) / div, (v1.z << 16) / div);
        }

        public static Vector3d operator /(Vector3d v1, int div)
        {
            return new Vector3d(v1.x / div, v1.y / div, v1.z / div);
        }

        public static Vector3d operator >>(Vector3d v1, int shift)
        {
            return new Vector3d(v1.x >> shift, v1.y >> shift, v1.z >> shift);
        }

        public static bool operator ==(Vector3d v1, Vector3d v2)
        {
            return v1.x == v2.x && v1.y == v2.y && v1.z == v2.z;
        }

        public static bool operator !=(Vector3d v1, Vector3d v2)
        {
            return v1.x != v2.x || v1.y != v2.y || v1.z != v2.z;
        }
    }
}
