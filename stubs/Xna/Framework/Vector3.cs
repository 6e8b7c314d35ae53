// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): Microsoft.Xna.Framework.Vector3.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A 3D float vector carrying the XNA members the program uses: constants, Cross, Dot,
    /// Distance, Min, Max, Lerp, CatmullRom, Normalize and Transform by a matrix or a quaternion,
    /// with several ref/out overloads forwarding to the by-value ones. Results match XNA's for the
    /// members present, but many XNA members, such as Reflect, Clamp, SmoothStep, Barycentric,
    /// Hermite and TransformNormal, are absent from this stub.
    /// </summary>
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3(float value)
        {
            X = value; Y = value; Z = value;
        }

        public static Vector3 Zero { get { return new Vector3(); } }
        public static Vector3 One { get { return new Vector3(1f); } }
        public static Vector3 UnitX { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 UnitY { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 UnitZ { get { return new Vector3(0f, 0f, 1f); } }

        public static Vector3 Up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 Down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 Right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 Left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 Forward { get { return new Vector3(0f, 0f, -1f); } }
        public static Vector3 Backward { get { return new Vector3(0f, 0f, 1f); } }

        public static Vector3 Cross(Vector3 vector1, Vector3 vector2)
        {
            return new Vector3(vector1.Y * vector2.Z - vector1.Z * vector2.Y,
                               vector1.Z * vector2.X - vector1.X * vector2.Z,
                               vector1.X * vector2.Y - vector1.Y * vector2.X);
        }

        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return new Vector3(position.X * matrix.M11 + position.Y * matrix.M21 + position.Z * matrix.M31 + matrix.M41,
                               position.X * matrix.M12 + position.Y * matrix.M22 + position.Z * matrix.M32 + matrix.M42,
                               position.X * matrix.M13 + position.Y * matrix.M23 + position.Z * matrix.M33 + matrix.M43);
        }

        public static void Transform(ref Vector3 position, ref Matrix matrix, out Vector3 result) { result = Transform(position, matrix); }

        /// <summary>Rotates value by the quaternion (q * v * conjugate(q)).</summary>
        public static Vector3 Transform(Vector3 value, Quaternion rotation)
        {
            float x2 = rotation.X + rotation.X, y2 = rotation.Y + rotation.Y, z2 = rotation.Z + rotation.Z;
            float wx = rotation.W * x2, wy = rotation.W * y2, wz = rotation.W * z2;
            float xx = rotation.X * x2, xy = rotation.X * y2, xz = rotation.X * z2;
            float yy = rotation.Y * y2, yz = rotation.Y * z2, zz = rotation.Z * z2;
            return new Vector3(value.X * (1f - yy - zz) + value.Y * (xy - wz) + value.Z * (xz + wy),
                               value.X * (xy + wz) + value.Y * (1f - xx - zz) + value.Z * (yz - wx),
                               value.X * (xz - wy) + value.Y * (yz + wx) + value.Z * (1f - xx - yy));
        }


        public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }
        public float LengthSquared() { return X * X + Y * Y + Z * Z; }

        public void Normalize()
        {
            float inv = 1f / Length();
            X *= inv; Y *= inv; Z *= inv;
        }

        public static Vector3 Normalize(Vector3 value) { value.Normalize(); return value; }

        public static float Dot(Vector3 value1, Vector3 value2) { return value1.X * value2.X + value1.Y * value2.Y + value1.Z * value2.Z; }
        public static float DistanceSquared(Vector3 value1, Vector3 value2) { return (value1 - value2).LengthSquared(); }
        public static float Distance(Vector3 value1, Vector3 value2) { return (value1 - value2).Length(); }

        public static Vector3 Min(Vector3 value1, Vector3 value2)
        {
            return new Vector3(Math.Min(value1.X, value2.X), Math.Min(value1.Y, value2.Y), Math.Min(value1.Z, value2.Z));
        }
        public static void Min(ref Vector3 value1, ref Vector3 value2, out Vector3 result) { result = Min(value1, value2); }
        public static Vector3 Max(Vector3 value1, Vector3 value2)
        {
            return new Vector3(Math.Max(value1.X, value2.X), Math.Max(value1.Y, value2.Y), Math.Max(value1.Z, value2.Z));
        }
        public static void Max(ref Vector3 value1, ref Vector3 value2, out Vector3 result) { result = Max(value1, value2); }
        public static Vector3 Lerp(Vector3 value1, Vector3 value2, float amount)
        {
            return new Vector3(value1.X + (value2.X - value1.X) * amount, value1.Y + (value2.Y - value1.Y) * amount, value1.Z + (value2.Z - value1.Z) * amount);
        }
        public static void Lerp(ref Vector3 value1, ref Vector3 value2, float amount, out Vector3 result) { result = Lerp(value1, value2, amount); }
        public static Vector3 CatmullRom(Vector3 value1, Vector3 value2, Vector3 value3, Vector3 value4, float amount)
        {
            return new Vector3(MathHelper.CatmullRom(value1.X, value2.X, value3.X, value4.X, amount), MathHelper.CatmullRom(value1.Y, value2.Y, value3.Y, value4.Y, amount), MathHelper.CatmullRom(value1.Z, value2.Z, value3.Z, value4.Z, amount));
        }

        public static Vector3 operator +(Vector3 value1, Vector3 value2) { return new Vector3(value1.X + value2.X, value1.Y + value2.Y, value1.Z + value2.Z); }
        public static Vector3 operator -(Vector3 value1, Vector3 value2) { return new Vector3(value1.X - value2.X, value1.Y - value2.Y, value1.Z - value2.Z); }
        public static Vector3 operator *(Vector3 value1, Vector3 value2) { return new Vector3(value1.X * value2.X, value1.Y * value2.Y, value1.Z * value2.Z); }
        public static Vector3 operator /(Vector3 value1, Vector3 value2) { return new Vector3(value1.X / value2.X, value1.Y / value2.Y, value1.Z / value2.Z); }
        public static Vector3 operator -(Vector3 value) { return new Vector3(-value.X, -value.Y, -value.Z); }
        public static Vector3 operator *(Vector3 value, float scaleFactor) { return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor); }
        public static Vector3 operator *(float scaleFactor, Vector3 value) { return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor); }
        public static Vector3 operator /(Vector3 value, float divider) { float inv = 1f / divider; return new Vector3(value.X * inv, value.Y * inv, value.Z * inv); }
        public static bool operator ==(Vector3 value1, Vector3 value2) { return value1.X == value2.X && value1.Y == value2.Y && value1.Z == value2.Z; }
        public static bool operator !=(Vector3 value1, Vector3 value2) { return !(value1 == value2); }

        public bool Equals(Vector3 other) { return this == other; }
        public override bool Equals(object obj) { return obj is Vector3 && this == (Vector3)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode(); }

        public override string ToString()
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            return "{" + "X:" + X.ToString(ci) + " " + "Y:" + Y.ToString(ci) + " " + "Z:" + Z.ToString(ci) + "}";
        }
    }
}
