// Part of the XNA Framework stand-in (see shared/STANDIN.md): Microsoft.Xna.Framework.Vector3.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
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

        public Vector3(Vector2 value, float z)
        {
            X = value.X;
            Y = value.Y;
            Z = z;
        }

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

        public static void Cross(ref Vector3 vector1, ref Vector3 vector2, out Vector3 result) { result = Cross(vector1, vector2); }

        public static Vector3 Reflect(Vector3 vector, Vector3 normal)
        {
            float d = 2f * (vector.X * normal.X + vector.Y * normal.Y + vector.Z * normal.Z);
            return new Vector3(vector.X - d * normal.X, vector.Y - d * normal.Y, vector.Z - d * normal.Z);
        }

        public static void Reflect(ref Vector3 vector, ref Vector3 normal, out Vector3 result) { result = Reflect(vector, normal); }

        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return new Vector3(position.X * matrix.M11 + position.Y * matrix.M21 + position.Z * matrix.M31 + matrix.M41,
                               position.X * matrix.M12 + position.Y * matrix.M22 + position.Z * matrix.M32 + matrix.M42,
                               position.X * matrix.M13 + position.Y * matrix.M23 + position.Z * matrix.M33 + matrix.M43);
        }

        public static void Transform(ref Vector3 position, ref Matrix matrix, out Vector3 result) { result = Transform(position, matrix); }

        public static Vector3 TransformNormal(Vector3 normal, Matrix matrix)
        {
            return new Vector3(normal.X * matrix.M11 + normal.Y * matrix.M21 + normal.Z * matrix.M31,
                               normal.X * matrix.M12 + normal.Y * matrix.M22 + normal.Z * matrix.M32,
                               normal.X * matrix.M13 + normal.Y * matrix.M23 + normal.Z * matrix.M33);
        }

        public static void TransformNormal(ref Vector3 normal, ref Matrix matrix, out Vector3 result) { result = TransformNormal(normal, matrix); }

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

        public static void Transform(ref Vector3 value, ref Quaternion rotation, out Vector3 result) { result = Transform(value, rotation); }

        public static void Transform(Vector3[] sourceArray, ref Matrix matrix, Vector3[] destinationArray)
        {
            for (int i = 0; i < sourceArray.Length; i++) destinationArray[i] = Transform(sourceArray[i], matrix);
        }

        public static void Transform(Vector3[] sourceArray, ref Quaternion rotation, Vector3[] destinationArray)
        {
            for (int i = 0; i < sourceArray.Length; i++) destinationArray[i] = Transform(sourceArray[i], rotation);
        }

        public static void TransformNormal(Vector3[] sourceArray, ref Matrix matrix, Vector3[] destinationArray)
        {
            for (int i = 0; i < sourceArray.Length; i++) destinationArray[i] = TransformNormal(sourceArray[i], matrix);
        }


        public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }
        public float LengthSquared() { return X * X + Y * Y + Z * Z; }

        public void Normalize()
        {
            float inv = 1f / Length();
            X *= inv; Y *= inv; Z *= inv;
        }

        public static Vector3 Normalize(Vector3 value) { value.Normalize(); return value; }
        public static void Normalize(ref Vector3 value, out Vector3 result) { result = value; result.Normalize(); }

        public static float Dot(Vector3 value1, Vector3 value2) { return value1.X * value2.X + value1.Y * value2.Y + value1.Z * value2.Z; }
        public static void Dot(ref Vector3 value1, ref Vector3 value2, out float result) { result = Dot(value1, value2); }
        public static float DistanceSquared(Vector3 value1, Vector3 value2) { return (value1 - value2).LengthSquared(); }
        public static void DistanceSquared(ref Vector3 value1, ref Vector3 value2, out float result) { result = (value1 - value2).LengthSquared(); }
        public static float Distance(Vector3 value1, Vector3 value2) { return (value1 - value2).Length(); }
        public static void Distance(ref Vector3 value1, ref Vector3 value2, out float result) { result = (value1 - value2).Length(); }

        public static Vector3 Add(Vector3 value1, Vector3 value2) { return value1 + value2; }
        public static void Add(ref Vector3 value1, ref Vector3 value2, out Vector3 result) { result = value1 + value2; }
        public static Vector3 Subtract(Vector3 value1, Vector3 value2) { return value1 - value2; }
        public static void Subtract(ref Vector3 value1, ref Vector3 value2, out Vector3 result) { result = value1 - value2; }
        public static Vector3 Multiply(Vector3 value1, Vector3 value2) { return value1 * value2; }
        public static void Multiply(ref Vector3 value1, ref Vector3 value2, out Vector3 result) { result = value1 * value2; }
        public static Vector3 Divide(Vector3 value1, Vector3 value2) { return value1 / value2; }
        public static void Divide(ref Vector3 value1, ref Vector3 value2, out Vector3 result) { result = value1 / value2; }
        public static Vector3 Multiply(Vector3 value1, float scaleFactor) { return value1 * scaleFactor; }
        public static void Multiply(ref Vector3 value1, float scaleFactor, out Vector3 result) { result = value1 * scaleFactor; }
        public static Vector3 Divide(Vector3 value1, float divider) { return value1 / divider; }
        public static void Divide(ref Vector3 value1, float divider, out Vector3 result) { result = value1 / divider; }
        public static Vector3 Negate(Vector3 value) { return -value; }
        public static void Negate(ref Vector3 value, out Vector3 result) { result = -value; }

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
        public static Vector3 Clamp(Vector3 value1, Vector3 min, Vector3 max)
        {
            return new Vector3(MathHelper.Clamp(value1.X, min.X, max.X), MathHelper.Clamp(value1.Y, min.Y, max.Y), MathHelper.Clamp(value1.Z, min.Z, max.Z));
        }
        public static void Clamp(ref Vector3 value1, ref Vector3 min, ref Vector3 max, out Vector3 result) { result = Clamp(value1, min, max); }
        public static Vector3 Lerp(Vector3 value1, Vector3 value2, float amount)
        {
            return new Vector3(value1.X + (value2.X - value1.X) * amount, value1.Y + (value2.Y - value1.Y) * amount, value1.Z + (value2.Z - value1.Z) * amount);
        }
        public static void Lerp(ref Vector3 value1, ref Vector3 value2, float amount, out Vector3 result) { result = Lerp(value1, value2, amount); }
        public static Vector3 SmoothStep(Vector3 value1, Vector3 value2, float amount)
        {
            return new Vector3(MathHelper.SmoothStep(value1.X, value2.X, amount), MathHelper.SmoothStep(value1.Y, value2.Y, amount), MathHelper.SmoothStep(value1.Z, value2.Z, amount));
        }
        public static void SmoothStep(ref Vector3 value1, ref Vector3 value2, float amount, out Vector3 result) { result = SmoothStep(value1, value2, amount); }
        public static Vector3 Barycentric(Vector3 value1, Vector3 value2, Vector3 value3, float amount1, float amount2)
        {
            return new Vector3(MathHelper.Barycentric(value1.X, value2.X, value3.X, amount1, amount2), MathHelper.Barycentric(value1.Y, value2.Y, value3.Y, amount1, amount2), MathHelper.Barycentric(value1.Z, value2.Z, value3.Z, amount1, amount2));
        }
        public static void Barycentric(ref Vector3 value1, ref Vector3 value2, ref Vector3 value3, float amount1, float amount2, out Vector3 result) { result = Barycentric(value1, value2, value3, amount1, amount2); }
        public static Vector3 CatmullRom(Vector3 value1, Vector3 value2, Vector3 value3, Vector3 value4, float amount)
        {
            return new Vector3(MathHelper.CatmullRom(value1.X, value2.X, value3.X, value4.X, amount), MathHelper.CatmullRom(value1.Y, value2.Y, value3.Y, value4.Y, amount), MathHelper.CatmullRom(value1.Z, value2.Z, value3.Z, value4.Z, amount));
        }
        public static void CatmullRom(ref Vector3 value1, ref Vector3 value2, ref Vector3 value3, ref Vector3 value4, float amount, out Vector3 result) { result = CatmullRom(value1, value2, value3, value4, amount); }
        public static Vector3 Hermite(Vector3 value1, Vector3 tangent1, Vector3 value2, Vector3 tangent2, float amount)
        {
            return new Vector3(MathHelper.Hermite(value1.X, tangent1.X, value2.X, tangent2.X, amount), MathHelper.Hermite(value1.Y, tangent1.Y, value2.Y, tangent2.Y, amount), MathHelper.Hermite(value1.Z, tangent1.Z, value2.Z, tangent2.Z, amount));
        }
        public static void Hermite(ref Vector3 value1, ref Vector3 tangent1, ref Vector3 value2, ref Vector3 tangent2, float amount, out Vector3 result) { result = Hermite(value1, tangent1, value2, tangent2, amount); }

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
