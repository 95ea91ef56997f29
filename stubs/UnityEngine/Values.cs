// Stand-in for Unity's value types and maths (Vector3, Color, Mathf, Random) with Unity's rules:
// Random.Range(int, int) leaves out its maximum, Range(float, float) takes it in.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Rolls come from System.Random, so a seed passed to InitState gives a different sequence from
    /// the one Unity's own generator gives for that seed.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta || distance == 0f)
                return target;
            float k = maxDistanceDelta / distance;
            return new Vector3(current.x + (target.x - current.x) * k, current.y + (target.y - current.y) * k, current.z + (target.z - current.z) * k);
        }

        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
    }

    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white { get { return new Color(1f, 1f, 1f); } }

        public static Color black { get { return new Color(0f, 0f, 0f); } }

        public bool Equals(Color other) { return r == other.r && g == other.g && b == other.b && a == other.a; }

        public override bool Equals(object obj) { return obj is Color && Equals((Color)obj); }

        public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }

        /// <summary>
        /// Exact comparison of all four channels; Unity's Color == instead counts colours within a
        /// tiny distance of each other as equal, as its Equals does not.
        /// </summary>
        public static bool operator ==(Color x, Color y) { return x.Equals(y); }

        public static bool operator !=(Color x, Color y) { return !x.Equals(y); }

        public override string ToString() { return string.Format("RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a); }
    }

    public static class Mathf
    {
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }

        public static float Round(float f) { return (float)Math.Round(f); }

        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>Makes the rolls that follow repeatable.</summary>
        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>From min up to but not including max.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            return min < max ? generator.Next(min, max) : generator.Next(max + 1, min + 1);
        }

        /// <summary>From min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)(generator.Next() / (double)(int.MaxValue - 1)) * (max - min);
        }
    }
}
