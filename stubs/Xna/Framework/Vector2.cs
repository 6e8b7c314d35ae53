// Part of the XNA Framework stand-in (see shared/STANDIN.md): Microsoft.Xna.Framework.Vector2.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public Vector2(float value)
        {
            X = value; Y = value;
        }

        public static Vector2 Zero { get { return new Vector2(); } }
        public static Vector2 One { get { return new Vector2(1f); } }
        public static Vector2 UnitX { get { return new Vector2(1f, 0f); } }
        public static Vector2 UnitY { get { return new Vector2(0f, 1f); } }

        public static Vector2 Reflect(Vector2 vector, Vector2 normal)
        {
            float d = 2f * (vector.X * normal.X + vector.Y * normal.Y);
            return new Vector2(vector.X - d * normal.X, vector.Y - d * normal.Y);
        }

        public static void Reflect(ref Vector2 vector, ref Vector2 normal, out Vector2 result) { result = Reflect(vector, normal); }

        public static Vector2 Transform(Vector2 position, Matrix matrix)
        {
            return new Vector2(position.X * matrix.M11 + position.Y * matrix.M21 + matrix.M41,
                               position.X * matrix.M12 + position.Y * matrix.M22 + matrix.M42);
        }

        public static void Transform(ref Vector2 position, ref Matrix matrix, out Vector2 result) { result = Transform(position, matrix); }

        public static Vector2 TransformNormal(Vector2 normal, Matrix matrix)
        {
            return new Vector2(normal.X * matrix.M11 + normal.Y * matrix.M21,
                               normal.X * matrix.M12 + normal.Y * matrix.M22);
        }

        public static void TransformNormal(ref Vector2 normal, ref Matrix matrix, out Vector2 result) { result = TransformNormal(normal, matrix); }

        public static Vector2 Transform(Vector2 value, Quaternion rotation)
        {
            Vector3 v = Vector3.Transform(new Vector3(value.X, value.Y, 0f), rotation);
            return new Vector2(v.X, v.Y);
        }

        public static void Transform(ref Vector2 value, ref Quaternion rotation, out Vector2 result) { result = Transform(value, rotation); }

        public static void Transform(Vector2[] sourceArray, ref Matrix matrix, Vector2[] destinationArray)
        {
            for (int i = 0; i < sourceArray.Length; i++) destinationArray[i] = Transform(sourceArray[i], matrix);
        }

        public static void TransformNormal(Vector2[] sourceArray, ref Matrix matrix, Vector2[] destinationArray)
        {
            for (int i = 0; i < sourceArray.Length; i++) destinationArray[i] = TransformNormal(sourceArray[i], matrix);
        }


        public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
        public float LengthSquared() { return X * X + Y * Y; }

        public void Normalize()
        {
            float inv = 1f / Length();
            X *= inv; Y *= inv;
        }

        public static Vector2 Normalize(Vector2 value) { value.Normalize(); return value; }
        public static void Normalize(ref Vector2 value, out Vector2 result) { result = value; result.Normalize(); }

        public static float Dot(Vector2 value1, Vector2 value2) { return value1.X * value2.X + value1.Y * value2.Y; }
        public static void Dot(ref Vector2 value1, ref Vector2 value2, out float result) { result = Dot(value1, value2); }
        public static float DistanceSquared(Vector2 value1, Vector2 value2) { return (value1 - value2).LengthSquared(); }
        public static void DistanceSquared(ref Vector2 value1, ref Vector2 value2, out float result) { result = (value1 - value2).LengthSquared(); }
        public static float Distance(Vector2 value1, Vector2 value2) { return (value1 - value2).Length(); }
        public static void Distance(ref Vector2 value1, ref Vector2 value2, out float result) { result = (value1 - value2).Length(); }

        public static Vector2 Add(Vector2 value1, Vector2 value2) { return value1 + value2; }
        public static void Add(ref Vector2 value1, ref Vector2 value2, out Vector2 result) { result = value1 + value2; }
        public static Vector2 Subtract(Vector2 value1, Vector2 value2) { return value1 - value2; }
        public static void Subtract(ref Vector2 value1, ref Vector2 value2, out Vector2 result) { result = value1 - value2; }
        public static Vector2 Multiply(Vector2 value1, Vector2 value2) { return value1 * value2; }
        public static void Multiply(ref Vector2 value1, ref Vector2 value2, out Vector2 result) { result = value1 * value2; }
        public static Vector2 Divide(Vector2 value1, Vector2 value2) { return value1 / value2; }
        public static void Divide(ref Vector2 value1, ref Vector2 value2, out Vector2 result) { result = value1 / value2; }
        public static Vector2 Multiply(Vector2 value1, float scaleFactor) { return value1 * scaleFactor; }
        public static void Multiply(ref Vector2 value1, float scaleFactor, out Vector2 result) { result = value1 * scaleFactor; }
        public static Vector2 Divide(Vector2 value1, float divider) { return value1 / divider; }
        public static void Divide(ref Vector2 value1, float divider, out Vector2 result) { result = value1 / divider; }
        public static Vector2 Negate(Vector2 value) { return -value; }
        public static void Negate(ref Vector2 value, out Vector2 result) { result = -value; }

        public static Vector2 Min(Vector2 value1, Vector2 value2)
        {
            return new Vector2(Math.Min(value1.X, value2.X), Math.Min(value1.Y, value2.Y));
        }
        public static void Min(ref Vector2 value1, ref Vector2 value2, out Vector2 result) { result = Min(value1, value2); }
        public static Vector2 Max(Vector2 value1, Vector2 value2)
        {
            return new Vector2(Math.Max(value1.X, value2.X), Math.Max(value1.Y, value2.Y));
        }
        public static void Max(ref Vector2 value1, ref Vector2 value2, out Vector2 result) { result = Max(value1, value2); }
        public static Vector2 Clamp(Vector2 value1, Vector2 min, Vector2 max)
        {
            return new Vector2(MathHelper.Clamp(value1.X, min.X, max.X), MathHelper.Clamp(value1.Y, min.Y, max.Y));
        }
        public static void Clamp(ref Vector2 value1, ref Vector2 min, ref Vector2 max, out Vector2 result) { result = Clamp(value1, min, max); }
        public static Vector2 Lerp(Vector2 value1, Vector2 value2, float amount)
        {
            return new Vector2(value1.X + (value2.X - value1.X) * amount, value1.Y + (value2.Y - value1.Y) * amount);
        }
        public static void Lerp(ref Vector2 value1, ref Vector2 value2, float amount, out Vector2 result) { result = Lerp(value1, value2, amount); }
        public static Vector2 SmoothStep(Vector2 value1, Vector2 value2, float amount)
        {
            return new Vector2(MathHelper.SmoothStep(value1.X, value2.X, amount), MathHelper.SmoothStep(value1.Y, value2.Y, amount));
        }
        public static void SmoothStep(ref Vector2 value1, ref Vector2 value2, float amount, out Vector2 result) { result = SmoothStep(value1, value2, amount); }
        public static Vector2 Barycentric(Vector2 value1, Vector2 value2, Vector2 value3, float amount1, float amount2)
        {
            return new Vector2(MathHelper.Barycentric(value1.X, value2.X, value3.X, amount1, amount2), MathHelper.Barycentric(value1.Y, value2.Y, value3.Y, amount1, amount2));
        }
        public static void Barycentric(ref Vector2 value1, ref Vector2 value2, ref Vector2 value3, float amount1, float amount2, out Vector2 result) { result = Barycentric(value1, value2, value3, amount1, amount2); }
        public static Vector2 CatmullRom(Vector2 value1, Vector2 value2, Vector2 value3, Vector2 value4, float amount)
        {
            return new Vector2(MathHelper.CatmullRom(value1.X, value2.X, value3.X, value4.X, amount), MathHelper.CatmullRom(value1.Y, value2.Y, value3.Y, value4.Y, amount));
        }
        public static void CatmullRom(ref Vector2 value1, ref Vector2 value2, ref Vector2 value3, ref Vector2 value4, float amount, out Vector2 result) { result = CatmullRom(value1, value2, value3, value4, amount); }
        public static Vector2 Hermite(Vector2 value1, Vector2 tangent1, Vector2 value2, Vector2 tangent2, float amount)
        {
            return new Vector2(MathHelper.Hermite(value1.X, tangent1.X, value2.X, tangent2.X, amount), MathHelper.Hermite(value1.Y, tangent1.Y, value2.Y, tangent2.Y, amount));
        }
        public static void Hermite(ref Vector2 value1, ref Vector2 tangent1, ref Vector2 value2, ref Vector2 tangent2, float amount, out Vector2 result) { result = Hermite(value1, tangent1, value2, tangent2, amount); }

        public static Vector2 operator +(Vector2 value1, Vector2 value2) { return new Vector2(value1.X + value2.X, value1.Y + value2.Y); }
        public static Vector2 operator -(Vector2 value1, Vector2 value2) { return new Vector2(value1.X - value2.X, value1.Y - value2.Y); }
        public static Vector2 operator *(Vector2 value1, Vector2 value2) { return new Vector2(value1.X * value2.X, value1.Y * value2.Y); }
        public static Vector2 operator /(Vector2 value1, Vector2 value2) { return new Vector2(value1.X / value2.X, value1.Y / value2.Y); }
        public static Vector2 operator -(Vector2 value) { return new Vector2(-value.X, -value.Y); }
        public static Vector2 operator *(Vector2 value, float scaleFactor) { return new Vector2(value.X * scaleFactor, value.Y * scaleFactor); }
        public static Vector2 operator *(float scaleFactor, Vector2 value) { return new Vector2(value.X * scaleFactor, value.Y * scaleFactor); }
        public static Vector2 operator /(Vector2 value, float divider) { float inv = 1f / divider; return new Vector2(value.X * inv, value.Y * inv); }
        public static bool operator ==(Vector2 value1, Vector2 value2) { return value1.X == value2.X && value1.Y == value2.Y; }
        public static bool operator !=(Vector2 value1, Vector2 value2) { return !(value1 == value2); }

        public bool Equals(Vector2 other) { return this == other; }
        public override bool Equals(object obj) { return obj is Vector2 && this == (Vector2)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode(); }

        public override string ToString()
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            return "{" + "X:" + X.ToString(ci) + " " + "Y:" + Y.ToString(ci) + "}";
        }
    }
}
