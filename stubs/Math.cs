// Stand-in for the game engine's math types (Vector3, Quaternion, Mathf): only what src/ and the
// host call. Y is up, Z forward, X right; rotations follow the engine's Z-X-Y Euler order.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        /// <summary>
        /// Any index other than 0 or 1 gives z in this stub, and there is no setter; Unity throws
        /// for an index outside 0 to 2 and lets a component be set through the indexer.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public void Normalize()
        {
            this = normalized;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

        internal N.Vector3 N => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        internal N.Quaternion q;

        Quaternion(N.Quaternion q)
        {
            this.q = q;
        }

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        static Quaternion Axis(Vector3 axis, float degrees) =>
            new Quaternion(N.Quaternion.CreateFromAxisAngle(axis.N, degrees * Mathf.Deg2Rad));

        /// <summary>Rotates z degrees about Z, then x about X, then y about Y.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            Axis(Vector3.up, y) * Axis(Vector3.right, x) * Axis(Vector3.forward, z);

        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
        public static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
                if (MathF.Abs(f.y) > 0.99999f)
                {
                    return Wrap(MathF.Asin(-Math.Clamp(f.y, -1f, 1f)), MathF.Atan2(-r.z, r.x), 0);
                }
                return Wrap(MathF.Asin(-f.y), MathF.Atan2(f.x, f.z), MathF.Atan2(r.y, u.y));
            }
        }

        static Vector3 Wrap(float x, float y, float z)
        {
            static float W(float radians)
            {
                float a = radians * Mathf.Rad2Deg % 360f;
                a = a < 0 ? a + 360f : a;
                return a >= 360f ? a - 360f : a;
            }
            return new Vector3(W(x), W(y), W(z));
        }

        /// <summary>The shortest turn from one direction to the other; identity when either is zero.</summary>
        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 a = from.normalized, b = to.normalized;
            if (a == Vector3.zero || b == Vector3.zero)
            {
                return identity;
            }
            float dot = Vector3.Dot(a, b);
            if (dot < -0.99999f)
            {
                Vector3 side = Vector3.Cross(a, Vector3.right);
                return Axis(side.sqrMagnitude > 1e-6f ? side.normalized : Vector3.Cross(a, Vector3.up).normalized, 180);
            }
            Vector3 c = Vector3.Cross(a, b);
            return new Quaternion(N.Quaternion.Normalize(new N.Quaternion(c.x, c.y, c.z, 1 + dot)));
        }

        /// <summary>Turns forward onto the given direction with up kept as near world up as it can be.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 z = forward.normalized, x = Vector3.Cross(upwards, z).normalized;
            if (z == Vector3.zero)
            {
                return identity;
            }
            if (x == Vector3.zero)
            {
                return FromToRotation(Vector3.forward, z);
            }
            Vector3 y = Vector3.Cross(z, x);
            var m = new N.Matrix4x4(x.x, x.y, x.z, 0, y.x, y.y, y.z, 0, z.x, z.y, z.z, 0, 0, 0, 0, 1);
            return new Quaternion(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(m)));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion r, Vector3 v) => Vector3.From(N.Vector3.Transform(v.N, r.q));
        /// <summary>
        /// Prints the Euler angles in this stub; Unity's Quaternion prints its four components x,
        /// y, z and w.
        /// </summary>
        public override string ToString() => eulerAngles.ToString();
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        /// <summary>Lerp that goes the short way round 360 degrees.</summary>
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = ((b - a) % 360f + 540f) % 360f - 180f;
            return a + delta * Math.Clamp(t, 0f, 1f);
        }

        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    }
}
