// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): Microsoft.Xna.Framework.Quaternion.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only part of XNA's Quaternion is present: Conjugate, Concatenate and the static Add,
    /// Subtract, Multiply and Divide methods are absent, and Lerp is the only method given a
    /// ref/out overload, unlike XNA, which offers one for most operations.
    /// </summary>
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public static Quaternion Identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public float LengthSquared() { return X * X + Y * Y + Z * Z + W * W; }
        public float Length() { return (float)Math.Sqrt(LengthSquared()); }

        public void Normalize()
        {
            float inv = 1f / Length();
            X *= inv; Y *= inv; Z *= inv; W *= inv;
        }

        public static Quaternion Normalize(Quaternion quaternion) { quaternion.Normalize(); return quaternion; }

        public static Quaternion Inverse(Quaternion quaternion)
        {
            float inv = 1f / quaternion.LengthSquared();
            return new Quaternion(-quaternion.X * inv, -quaternion.Y * inv, -quaternion.Z * inv, quaternion.W * inv);
        }

        public static float Dot(Quaternion quaternion1, Quaternion quaternion2)
        {
            return quaternion1.X * quaternion2.X + quaternion1.Y * quaternion2.Y + quaternion1.Z * quaternion2.Z + quaternion1.W * quaternion2.W;
        }

        public static Quaternion CreateFromAxisAngle(Vector3 axis, float angle)
        {
            float half = angle * 0.5f;
            float s = (float)Math.Sin(half);
            return new Quaternion(axis.X * s, axis.Y * s, axis.Z * s, (float)Math.Cos(half));
        }

        /// <summary>Roll (about Z) first, then pitch (about X), then yaw (about Y).</summary>
        public static Quaternion CreateFromYawPitchRoll(float yaw, float pitch, float roll)
        {
            float sr = (float)Math.Sin(roll * 0.5f), cr = (float)Math.Cos(roll * 0.5f);
            float sp = (float)Math.Sin(pitch * 0.5f), cp = (float)Math.Cos(pitch * 0.5f);
            float sy = (float)Math.Sin(yaw * 0.5f), cy = (float)Math.Cos(yaw * 0.5f);
            // qYaw * qPitch * qRoll
            return new Quaternion(cy * sp * cr + sy * cp * sr,
                                  sy * cp * cr - cy * sp * sr,
                                  cy * cp * sr - sy * sp * cr,
                                  cy * cp * cr + sy * sp * sr);
        }

        public static Quaternion CreateFromRotationMatrix(Matrix matrix)
        {
            float trace = matrix.M11 + matrix.M22 + matrix.M33;
            Quaternion q;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f);
                q.W = s * 0.5f;
                s = 0.5f / s;
                q.X = (matrix.M23 - matrix.M32) * s;
                q.Y = (matrix.M31 - matrix.M13) * s;
                q.Z = (matrix.M12 - matrix.M21) * s;
            }
            else if (matrix.M11 >= matrix.M22 && matrix.M11 >= matrix.M33)
            {
                float s = (float)Math.Sqrt(1f + matrix.M11 - matrix.M22 - matrix.M33);
                q.X = s * 0.5f;
                s = 0.5f / s;
                q.Y = (matrix.M12 + matrix.M21) * s;
                q.Z = (matrix.M13 + matrix.M31) * s;
                q.W = (matrix.M23 - matrix.M32) * s;
            }
            else if (matrix.M22 > matrix.M33)
            {
                float s = (float)Math.Sqrt(1f + matrix.M22 - matrix.M11 - matrix.M33);
                q.Y = s * 0.5f;
                s = 0.5f / s;
                q.X = (matrix.M21 + matrix.M12) * s;
                q.Z = (matrix.M32 + matrix.M23) * s;
                q.W = (matrix.M31 - matrix.M13) * s;
            }
            else
            {
                float s = (float)Math.Sqrt(1f + matrix.M33 - matrix.M11 - matrix.M22);
                q.Z = s * 0.5f;
                s = 0.5f / s;
                q.X = (matrix.M31 + matrix.M13) * s;
                q.Y = (matrix.M32 + matrix.M23) * s;
                q.W = (matrix.M12 - matrix.M21) * s;
            }
            return q;
        }

        public static Quaternion Slerp(Quaternion quaternion1, Quaternion quaternion2, float amount)
        {
            float cos = Dot(quaternion1, quaternion2);
            bool flip = false;
            if (cos < 0f)
            {
                flip = true;
                cos = -cos;
            }
            float s1, s2;
            if (cos > 0.999999f)
            {
                s1 = 1f - amount;
                s2 = flip ? -amount : amount;
            }
            else
            {
                float omega = (float)Math.Acos(cos);
                float invSin = (float)(1.0 / Math.Sin(omega));
                s1 = (float)Math.Sin((1f - amount) * omega) * invSin;
                s2 = flip ? (float)-Math.Sin(amount * omega) * invSin : (float)Math.Sin(amount * omega) * invSin;
            }
            return new Quaternion(s1 * quaternion1.X + s2 * quaternion2.X, s1 * quaternion1.Y + s2 * quaternion2.Y,
                                  s1 * quaternion1.Z + s2 * quaternion2.Z, s1 * quaternion1.W + s2 * quaternion2.W);
        }

        /// <summary>Blends along the shorter way and normalizes the result.</summary>
        public static Quaternion Lerp(Quaternion quaternion1, Quaternion quaternion2, float amount)
        {
            float a = 1f - amount;
            float b = Dot(quaternion1, quaternion2) >= 0f ? amount : -amount;
            Quaternion q = new Quaternion(a * quaternion1.X + b * quaternion2.X, a * quaternion1.Y + b * quaternion2.Y,
                                          a * quaternion1.Z + b * quaternion2.Z, a * quaternion1.W + b * quaternion2.W);
            q.Normalize();
            return q;
        }

        public static void Lerp(ref Quaternion quaternion1, ref Quaternion quaternion2, float amount, out Quaternion result) { result = Lerp(quaternion1, quaternion2, amount); }

        public static Quaternion Negate(Quaternion quaternion) { return -quaternion; }

        public static Quaternion operator +(Quaternion a, Quaternion b) { return new Quaternion(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W); }
        public static Quaternion operator -(Quaternion a, Quaternion b) { return new Quaternion(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W); }
        public static Quaternion operator -(Quaternion a) { return new Quaternion(-a.X, -a.Y, -a.Z, -a.W); }
        public static Quaternion operator *(Quaternion a, float s) { return new Quaternion(a.X * s, a.Y * s, a.Z * s, a.W * s); }

        /// <summary>Hamilton product: the rotation b followed by the rotation a.</summary>
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.W * b.X + a.X * b.W + a.Y * b.Z - a.Z * b.Y,
                                  a.W * b.Y - a.X * b.Z + a.Y * b.W + a.Z * b.X,
                                  a.W * b.Z + a.X * b.Y - a.Y * b.X + a.Z * b.W,
                                  a.W * b.W - a.X * b.X - a.Y * b.Y - a.Z * b.Z);
        }

        public static Quaternion operator /(Quaternion a, Quaternion b) { return a * Inverse(b); }

        public static bool operator ==(Quaternion a, Quaternion b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
        public bool Equals(Quaternion other) { return this == other; }
        public override bool Equals(object obj) { return obj is Quaternion && this == (Quaternion)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode() ^ W.GetHashCode(); }

        public override string ToString()
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            return "{X:" + X.ToString(ci) + " Y:" + Y.ToString(ci) + " Z:" + Z.ToString(ci) + " W:" + W.ToString(ci) + "}";
        }
    }
}
