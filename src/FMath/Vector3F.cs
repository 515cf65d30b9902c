/*
 * Holds a three-component vector in Fix32 fixed point, so the physics and shot geometry give the
 * same bits on every machine. Unity's float Vector3 converts in implicitly, and ToVector3 converts
 * back to floats for display.
 */
using System;
using UnityEngine;

namespace FMath {

    /// <summary>
    /// Vector of three Fix32 values, used by the deterministic physics and the shot geometry.
    /// </summary>
    [Serializable]
    public struct Vector3F {

        public Fix32 x;
        public Fix32 y;
        public Fix32 z;

        public static readonly Vector3F Zero = new Vector3F(0, 0, 0);
        public static readonly Vector3F Up = new Vector3F(0, 1, 0);
        public static readonly Vector3F Down = new Vector3F(0, -1, 0);

        public Vector3F(Fix32 x, Fix32 y, Fix32 z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Each float goes through Fix32's float conversion, which truncates toward zero, so a
        /// value that has no exact 32-bit fraction lands just below it when positive.
        /// </summary>
        public Vector3F(Vector3 v) : this(v.x, v.y, v.z) {
        }

        public static implicit operator Vector3F(Vector3 v) {
            return new Vector3F(v);
        }

        public Vector3 ToVector3() {
            // The float result can differ slightly between machines, so it is for showing a
            // position, not for feeding back into the simulation.
            return new Vector3((float)x, (float)y, (float)z);
        }

        public static Fix32 Dot(Vector3F a, Vector3F b) {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3F operator +(Vector3F a, Vector3F b) { return new Vector3F(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3F operator -(Vector3F a, Vector3F b) { return new Vector3F(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3F operator -(Vector3F a) { return new Vector3F(-a.x, -a.y, -a.z); }
        public static Vector3F operator *(Vector3F a, Fix32 d) { return new Vector3F(a.x * d, a.y * d, a.z * d); }
        /// <summary>
        /// Every component is divided by the same d, so a zero d throws as Fix32 division does.
        /// </summary>
        public static Vector3F operator /(Vector3F a, Fix32 d) { return new Vector3F(a.x / d, a.y / d, a.z / d); }
    }
}
