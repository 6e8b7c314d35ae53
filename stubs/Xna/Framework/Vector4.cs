// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): Microsoft.Xna.Framework.Vector4.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A 4D float vector limited to construction, Lerp, CatmullRom, arithmetic, equality, hashing
    /// and text; unlike XNA's Vector4, it has no Length, Normalize, Dot, Transform or Zero, One and
    /// unit constants.
    /// </summary>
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


        public static Vector4 Lerp(Vector4 value1, Vector4 value2, float amount)
        {
            return new Vector4(value1.X + (value2.X - value1.X) * amount, value1.Y + (value2.Y - value1.Y) * amount, value1.Z + (value2.Z - value1.Z) * amount, value1.W + (value2.W - value1.W) * amount);
        }
        public static Vector4 CatmullRom(Vector4 value1, Vector4 value2, Vector4 value3, Vector4 value4, float amount)
        {
            return new Vector4(MathHelper.CatmullRom(value1.X, value2.X, value3.X, value4.X, amount), MathHelper.CatmullRom(value1.Y, value2.Y, value3.Y, value4.Y, amount), MathHelper.CatmullRom(value1.Z, value2.Z, value3.Z, value4.Z, amount), MathHelper.CatmullRom(value1.W, value2.W, value3.W, value4.W, amount));
        }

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
