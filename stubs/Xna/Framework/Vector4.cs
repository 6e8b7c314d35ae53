// Part of the XNA Framework stand-in (see shared/STANDIN.md): Microsoft.Xna.Framework.Vector4.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Vector4 : IEquatable<Vector4>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public Vector4(float value)
        {
            X = value; Y = value; Z = value; W = value;
        }

        public static Vector4 Zero { get { return new Vector4(); } }
        public static Vector4 One { get { return new Vector4(1f); } }
        public static Vector4 UnitX { get { return new Vector4(1f, 0f, 0f, 0f); } }
        public static Vector4 UnitY { get { return new Vector4(0f, 1f, 0f, 0f); } }
        public static Vector4 UnitZ { get { return new Vector4(0f, 0f, 1f, 0f); } }
        public static Vector4 UnitW { get { return new Vector4(0f, 0f, 0f, 1f); } }

        public Vector4(Vector2 value, float z, float w)
        {
            X = value.X;
            Y = value.Y;
            Z = z;
            W = w;
        }

        public Vector4(Vector3 value, float w)
        {
            X = value.X;
            Y = value.Y;
            Z = value.Z;
            W = w;
        }

        public static Vector4 Transform(Vector4 vector, Matrix matrix)
        {
            return new Vector4(vector.X * matrix.M11 + vector.Y * matrix.M21 + vector.Z * matrix.M31 + vector.W * matrix.M41,
                               vector.X * matrix.M12 + vector.Y * matrix.M22 + vector.Z * matrix.M32 + vector.W * matrix.M42,
                               vector.X * matrix.M13 + vector.Y * matrix.M23 + vector.Z * matrix.M33 + vector.W * matrix.M43,
                               vector.X * matrix.M14 + vector.Y * matrix.M24 + vector.Z * matrix.M34 + vector.W * matrix.M44);
        }

        public static void Transform(ref Vector4 vector, ref Matrix matrix, out Vector4 result) { result = Transform(vector, matrix); }
        public static Vector4 Transform(Vector3 position, Matrix matrix) { return Transform(new Vector4(position, 1f), matrix); }
        public static void Transform(ref Vector3 position, ref Matrix matrix, out Vector4 result) { result = Transform(new Vector4(position, 1f), matrix); }
        public static Vector4 Transform(Vector2 position, Matrix matrix) { return Transform(new Vector4(position, 0f, 1f), matrix); }
        public static void Transform(ref Vector2 position, ref Matrix matrix, out Vector4 result) { result = Transform(new Vector4(position, 0f, 1f), matrix); }

        public static Vector4 Transform(Vector4 value, Quaternion rotation)
        {
            Vector3 v = Vector3.Transform(new Vector3(value.X, value.Y, value.Z), rotation);
            return new Vector4(v, value.W);
        }

        public static void Transform(ref Vector4 value, ref Quaternion rotation, out Vector4 result) { result = Transform(value, rotation); }
        public static Vector4 Transform(Vector3 value, Quaternion rotation) { return new Vector4(Vector3.Transform(value, rotation), 1f); }
        public static Vector4 Transform(Vector2 value, Quaternion rotation) { return new Vector4(Vector3.Transform(new Vector3(value, 0f), rotation), 1f); }

        public static void Transform(Vector4[] sourceArray, ref Matrix matrix, Vector4[] destinationArray)
        {
            for (int i = 0; i < sourceArray.Length; i++) destinationArray[i] = Transform(sourceArray[i], matrix);
        }


        public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z + W * W); }
        public float LengthSquared() { return X * X + Y * Y + Z * Z + W * W; }

        public void Normalize()
        {
            float inv = 1f / Length();
            X *= inv; Y *= inv; Z *= inv; W *= inv;
        }

        public static Vector4 Normalize(Vector4 value) { value.Normalize(); return value; }
        public static void Normalize(ref Vector4 value, out Vector4 result) { result = value; result.Normalize(); }

        public static float Dot(Vector4 value1, Vector4 value2) { return value1.X * value2.X + value1.Y * value2.Y + value1.Z * value2.Z + value1.W * value2.W; }
        public static void Dot(ref Vector4 value1, ref Vector4 value2, out float result) { result = Dot(value1, value2); }
        public static float DistanceSquared(Vector4 value1, Vector4 value2) { return (value1 - value2).LengthSquared(); }
        public static void DistanceSquared(ref Vector4 value1, ref Vector4 value2, out float result) { result = (value1 - value2).LengthSquared(); }
        public static float Distance(Vector4 value1, Vector4 value2) { return (value1 - value2).Length(); }
        public static void Distance(ref Vector4 value1, ref Vector4 value2, out float result) { result = (value1 - value2).Length(); }

        public static Vector4 Add(Vector4 value1, Vector4 value2) { return value1 + value2; }
        public static void Add(ref Vector4 value1, ref Vector4 value2, out Vector4 result) { result = value1 + value2; }
        public static Vector4 Subtract(Vector4 value1, Vector4 value2) { return value1 - value2; }
        public static void Subtract(ref Vector4 value1, ref Vector4 value2, out Vector4 result) { result = value1 - value2; }
        public static Vector4 Multiply(Vector4 value1, Vector4 value2) { return value1 * value2; }
        public static void Multiply(ref Vector4 value1, ref Vector4 value2, out Vector4 result) { result = value1 * value2; }
        public static Vector4 Divide(Vector4 value1, Vector4 value2) { return value1 / value2; }
        public static void Divide(ref Vector4 value1, ref Vector4 value2, out Vector4 result) { result = value1 / value2; }
        public static Vector4 Multiply(Vector4 value1, float scaleFactor) { return value1 * scaleFactor; }
        public static void Multiply(ref Vector4 value1, float scaleFactor, out Vector4 result) { result = value1 * scaleFactor; }
        public static Vector4 Divide(Vector4 value1, float divider) { return value1 / divider; }
        public static void Divide(ref Vector4 value1, float divider, out Vector4 result) { result = value1 / divider; }
        public static Vector4 Negate(Vector4 value) { return -value; }
        public static void Negate(ref Vector4 value, out Vector4 result) { result = -value; }

        public static Vector4 Min(Vector4 value1, Vector4 value2)
        {
            return new Vector4(Math.Min(value1.X, value2.X), Math.Min(value1.Y, value2.Y), Math.Min(value1.Z, value2.Z), Math.Min(value1.W, value2.W));
        }
        public static void Min(ref Vector4 value1, ref Vector4 value2, out Vector4 result) { result = Min(value1, value2); }
        public static Vector4 Max(Vector4 value1, Vector4 value2)
        {
            return new Vector4(Math.Max(value1.X, value2.X), Math.Max(value1.Y, value2.Y), Math.Max(value1.Z, value2.Z), Math.Max(value1.W, value2.W));
        }
        public static void Max(ref Vector4 value1, ref Vector4 value2, out Vector4 result) { result = Max(value1, value2); }
        public static Vector4 Clamp(Vector4 value1, Vector4 min, Vector4 max)
        {
            return new Vector4(MathHelper.Clamp(value1.X, min.X, max.X), MathHelper.Clamp(value1.Y, min.Y, max.Y), MathHelper.Clamp(value1.Z, min.Z, max.Z), MathHelper.Clamp(value1.W, min.W, max.W));
        }
        public static void Clamp(ref Vector4 value1, ref Vector4 min, ref Vector4 max, out Vector4 result) { result = Clamp(value1, min, max); }
        public static Vector4 Lerp(Vector4 value1, Vector4 value2, float amount)
        {
            return new Vector4(value1.X + (value2.X - value1.X) * amount, value1.Y + (value2.Y - value1.Y) * amount, value1.Z + (value2.Z - value1.Z) * amount, value1.W + (value2.W - value1.W) * amount);
        }
        public static void Lerp(ref Vector4 value1, ref Vector4 value2, float amount, out Vector4 result) { result = Lerp(value1, value2, amount); }
        public static Vector4 SmoothStep(Vector4 value1, Vector4 value2, float amount)
        {
            return new Vector4(MathHelper.SmoothStep(value1.X, value2.X, amount), MathHelper.SmoothStep(value1.Y, value2.Y, amount), MathHelper.SmoothStep(value1.Z, value2.Z, amount), MathHelper.SmoothStep(value1.W, value2.W, amount));
        }
        public static void SmoothStep(ref Vector4 value1, ref Vector4 value2, float amount, out Vector4 result) { result = SmoothStep(value1, value2, amount); }
        public static Vector4 Barycentric(Vector4 value1, Vector4 value2, Vector4 value3, float amount1, float amount2)
        {
            return new Vector4(MathHelper.Barycentric(value1.X, value2.X, value3.X, amount1, amount2), MathHelper.Barycentric(value1.Y, value2.Y, value3.Y, amount1, amount2), MathHelper.Barycentric(value1.Z, value2.Z, value3.Z, amount1, amount2), MathHelper.Barycentric(value1.W, value2.W, value3.W, amount1, amount2));
        }
        public static void Barycentric(ref Vector4 value1, ref Vector4 value2, ref Vector4 value3, float amount1, float amount2, out Vector4 result) { result = Barycentric(value1, value2, value3, amount1, amount2); }
        public static Vector4 CatmullRom(Vector4 value1, Vector4 value2, Vector4 value3, Vector4 value4, float amount)
        {
            return new Vector4(MathHelper.CatmullRom(value1.X, value2.X, value3.X, value4.X, amount), MathHelper.CatmullRom(value1.Y, value2.Y, value3.Y, value4.Y, amount), MathHelper.CatmullRom(value1.Z, value2.Z, value3.Z, value4.Z, amount), MathHelper.CatmullRom(value1.W, value2.W, value3.W, value4.W, amount));
        }
        public static void CatmullRom(ref Vector4 value1, ref Vector4 value2, ref Vector4 value3, ref Vector4 value4, float amount, out Vector4 result) { result = CatmullRom(value1, value2, value3, value4, amount); }
        public static Vector4 Hermite(Vector4 value1, Vector4 tangent1, Vector4 value2, Vector4 tangent2, float amount)
        {
            return new Vector4(MathHelper.Hermite(value1.X, tangent1.X, value2.X, tangent2.X, amount), MathHelper.Hermite(value1.Y, tangent1.Y, value2.Y, tangent2.Y, amount), MathHelper.Hermite(value1.Z, tangent1.Z, value2.Z, tangent2.Z, amount), MathHelper.Hermite(value1.W, tangent1.W, value2.W, tangent2.W, amount));
        }
        public static void Hermite(ref Vector4 value1, ref Vector4 tangent1, ref Vector4 value2, ref Vector4 tangent2, float amount, out Vector4 result) { result = Hermite(value1, tangent1, value2, tangent2, amount); }

        public static Vector4 operator +(Vector4 value1, Vector4 value2) { return new Vector4(value1.X + value2.X, value1.Y + value2.Y, value1.Z + value2.Z, value1.W + value2.W); }
        public static Vector4 operator -(Vector4 value1, Vector4 value2) { return new Vector4(value1.X - value2.X, value1.Y - value2.Y, value1.Z - value2.Z, value1.W - value2.W); }
        public static Vector4 operator *(Vector4 value1, Vector4 value2) { return new Vector4(value1.X * value2.X, value1.Y * value2.Y, value1.Z * value2.Z, value1.W * value2.W); }
        public static Vector4 operator /(Vector4 value1, Vector4 value2) { return new Vector4(value1.X / value2.X, value1.Y / value2.Y, value1.Z / value2.Z, value1.W / value2.W); }
        public static Vector4 operator -(Vector4 value) { return new Vector4(-value.X, -value.Y, -value.Z, -value.W); }
        public static Vector4 operator *(Vector4 value, float scaleFactor) { return new Vector4(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor, value.W * scaleFactor); }
        public static Vector4 operator *(float scaleFactor, Vector4 value) { return new Vector4(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor, value.W * scaleFactor); }
        public static Vector4 operator /(Vector4 value, float divider) { float inv = 1f / divider; return new Vector4(value.X * inv, value.Y * inv, value.Z * inv, value.W * inv); }
        public static bool operator ==(Vector4 value1, Vector4 value2) { return value1.X == value2.X && value1.Y == value2.Y && value1.Z == value2.Z && value1.W == value2.W; }
        public static bool operator !=(Vector4 value1, Vector4 value2) { return !(value1 == value2); }

        public bool Equals(Vector4 other) { return this == other; }
        public override bool Equals(object obj) { return obj is Vector4 && this == (Vector4)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode() ^ W.GetHashCode(); }

        public override string ToString()
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            return "{" + "X:" + X.ToString(ci) + " " + "Y:" + Y.ToString(ci) + " " + "Z:" + Z.ToString(ci) + " " + "W:" + W.ToString(ci) + "}";
        }
    }
}
