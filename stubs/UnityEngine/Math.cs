// A plain stand-in for the Unity engine, which is not rebuilt: the vector, rotation and number
// math that the scripts call, handing on to System.Numerics where it does the same.
using System;
using Numerics = System.Numerics;

// Equality here is approximate, as the engine's is, so no hash code can match it
#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        float sqrMagnitude => x * x + y * y + z * z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(d * a.x, d * a.y, d * a.z);
        public static Vector3 operator *(Vector3 a, float d) => d * a;

        //equal when the difference's squared length is under 1e-10
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + Math.Clamp(t, 0, 1) * (b - a);

        //steps at most maxDistanceDelta toward target, and gives target itself once within reach
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 gap = target - current;
            float distance = MathF.Sqrt(gap.sqrMagnitude);
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            return current + maxDistanceDelta / distance * gap;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        Numerics.Quaternion numerics => new Numerics.Quaternion(x, y, z, w);

        static Quaternion From(Numerics.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

        //degrees about z, then x, then y: the roll, pitch and yaw of System.Numerics
        public static Quaternion Euler(Vector3 euler) => From(Numerics.Quaternion.CreateFromYawPitchRoll(euler.y * Mathf.Deg2Rad, euler.x * Mathf.Deg2Rad, euler.z * Mathf.Deg2Rad));

        //turns by b, then by a
        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.numerics * b.numerics);

        //equal when the dot product is over 1 - 1e-6
        public static bool operator ==(Quaternion a, Quaternion b) => Numerics.Quaternion.Dot(a.numerics, b.numerics) > 1 - 1e-6f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

        //turns along the shortest arc by at most maxDegreesDelta, and gives to itself once it is within reach
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float dot = MathF.Min(MathF.Abs(Numerics.Quaternion.Dot(from.numerics, to.numerics)), 1);
            float angle = MathF.Acos(dot) * 2 / Mathf.Deg2Rad;
            if (angle == 0 || angle <= maxDegreesDelta)
            {
                return to;
            }
            return From(Numerics.Quaternion.Slerp(from.numerics, to.numerics, maxDegreesDelta / angle));
        }
    }

    public static class Mathf
    {
        internal const float Deg2Rad = MathF.PI / 180;

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (MathF.Abs(target - current) <= maxDelta)
            {
                return target;
            }
            return current + MathF.Sign(target - current) * maxDelta;
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        //a value from min to max
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }
}
