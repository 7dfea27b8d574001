// Stands in for the Unity engine: vectors, rotations about z, rectangles, Mathf and Random.
using System;

namespace UnityEngine {
    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero {
            get { return new Vector2(0, 0); }
        }

        public float magnitude {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        public Vector2 normalized {
            get { return magnitude > 1e-5f ? this / magnitude : zero; }
        }

        public static float Dot(Vector2 a, Vector2 b) {
            return a.x * b.x + a.y * b.y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator *(Vector2 a, float d) {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator *(float d, Vector2 a) {
            return a * d;
        }

        public static Vector2 operator /(Vector2 a, float d) {
            return new Vector2(a.x / d, a.y / d);
        }

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0) {
        }

        public static Vector3 forward {
            get { return new Vector3(0, 0, 1); }
        }

        public float sqrMagnitude {
            get { return x * x + y * y + z * z; }
        }

        public Vector3 normalized {
            get {
                var magnitude = (float)Math.Sqrt(sqrMagnitude);
                return magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();
            }
        }

        public static Vector3 Scale(Vector3 a, Vector3 b) {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Quaternion {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            var n = axis.normalized;
            var half = angle * Mathf.Deg2Rad / 2;
            var s = Mathf.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // The angles of a rotation about z, in degrees from 0 to 360.
        public Vector3 eulerAngles {
            // Only the z angle is worked out, from z and w, so x and y always read 0; Unity's
            // eulerAngles returns all three axes.
            get { return new Vector3(0, 0, (2 * Mathf.Atan2(z, w) * Mathf.Rad2Deg + 360) % 360); }
        }
    }

    public struct Rect {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Bounds {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) {
            this.center = center;
            this.size = size;
        }
    }

    public static class Mathf {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public const float Rad2Deg = (float)(180 / Math.PI);
        public const float Infinity = float.PositiveInfinity;
        public static readonly float Epsilon = float.Epsilon;

        public static float Sin(float f) {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f) {
            return (float)Math.Cos(f);
        }

        public static float Atan2(float y, float x) {
            return (float)Math.Atan2(y, x);
        }

        public static bool Approximately(float a, float b) {
            return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8);
        }

        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }
    }

    public static class Random {
        static System.Random generator = new System.Random();

        /// <summary>
        /// Seeding gives a System.Random sequence, so a seed here does not produce the numbers
        /// Unity's generator gives for it.
        /// </summary>
        public static void InitState(int seed) {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// NextDouble lies in [0, 1), so value never reaches 1 and Range never returns max; in
        /// Unity both ends are inclusive.
        /// </summary>
        public static float value {
            get { return (float)generator.NextDouble(); }
        }

        public static float Range(float min, float max) {
            return min + value * (max - min);
        }

        public static Vector2 insideUnitCircle {
            get {
                var angle = value * 2 * (float)Math.PI;
                return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * (float)Math.Sqrt(value);
            }
        }
    }
}
