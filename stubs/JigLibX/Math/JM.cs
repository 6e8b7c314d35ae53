// Part of the JigLibX stand-in (stubs/JigLibX): small 3x3 maths used by the physics (not a JigLibX type).
using Microsoft.Xna.Framework;

namespace JigLibX.Math
{
    /// <summary>
    /// 3x3 helpers on the rotation part of XNA matrices (row vectors: v' = v * M).
    /// </summary>
    internal static class JM
    {
        public const float Epsilon = 1e-6f;

        public static Vector3 Mul(Vector3 v, Matrix m)
        {
            return new Vector3(
                v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31,
                v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32,
                v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33);
        }

        /// <summary>v * transpose(m): the inverse turn for a rotation matrix.</summary>
        public static Vector3 MulT(Vector3 v, Matrix m)
        {
            return new Vector3(
                v.X * m.M11 + v.Y * m.M12 + v.Z * m.M13,
                v.X * m.M21 + v.Y * m.M22 + v.Z * m.M23,
                v.X * m.M31 + v.Y * m.M32 + v.Z * m.M33);
        }

        public static Matrix Mul3(Matrix a, Matrix b)
        {
            Matrix r = Matrix.Identity;
            r.M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31;
            r.M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32;
            r.M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33;
            r.M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31;
            r.M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32;
            r.M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33;
            r.M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31;
            r.M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32;
            r.M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33;
            return r;
        }

        public static Matrix Transpose3(Matrix a)
        {
            Matrix r = Matrix.Identity;
            r.M11 = a.M11; r.M12 = a.M21; r.M13 = a.M31;
            r.M21 = a.M12; r.M22 = a.M22; r.M23 = a.M32;
            r.M31 = a.M13; r.M32 = a.M23; r.M33 = a.M33;
            return r;
        }

        public static Matrix Add3(Matrix a, Matrix b)
        {
            Matrix r = Matrix.Identity;
            r.M11 = a.M11 + b.M11; r.M12 = a.M12 + b.M12; r.M13 = a.M13 + b.M13;
            r.M21 = a.M21 + b.M21; r.M22 = a.M22 + b.M22; r.M23 = a.M23 + b.M23;
            r.M31 = a.M31 + b.M31; r.M32 = a.M32 + b.M32; r.M33 = a.M33 + b.M33;
            return r;
        }

        public static Matrix Scale3(Matrix a, float s)
        {
            Matrix r = Matrix.Identity;
            r.M11 = a.M11 * s; r.M12 = a.M12 * s; r.M13 = a.M13 * s;
            r.M21 = a.M21 * s; r.M22 = a.M22 * s; r.M23 = a.M23 * s;
            r.M31 = a.M31 * s; r.M32 = a.M32 * s; r.M33 = a.M33 * s;
            return r;
        }

        public static Matrix Diagonal(float xx, float yy, float zz)
        {
            Matrix r = Matrix.Identity;
            r.M11 = xx; r.M22 = yy; r.M33 = zz;
            return r;
        }

        public static Matrix Zero3()
        {
            return Diagonal(0, 0, 0);
        }

        /// <summary>Inverse of the 3x3 part; a singular matrix gives the zero matrix.</summary>
        public static Matrix Invert3(Matrix a)
        {
            float c11 = a.M22 * a.M33 - a.M23 * a.M32;
            float c12 = a.M23 * a.M31 - a.M21 * a.M33;
            float c13 = a.M21 * a.M32 - a.M22 * a.M31;
            float det = a.M11 * c11 + a.M12 * c12 + a.M13 * c13;
            if (System.Math.Abs(det) < 1e-20f)
                return Zero3();
            float inv = 1.0f / det;
            Matrix r = Matrix.Identity;
            r.M11 = c11 * inv;
            r.M12 = (a.M13 * a.M32 - a.M12 * a.M33) * inv;
            r.M13 = (a.M12 * a.M23 - a.M13 * a.M22) * inv;
            r.M21 = c12 * inv;
            r.M22 = (a.M11 * a.M33 - a.M13 * a.M31) * inv;
            r.M23 = (a.M13 * a.M21 - a.M11 * a.M23) * inv;
            r.M31 = c13 * inv;
            r.M32 = (a.M12 * a.M31 - a.M11 * a.M32) * inv;
            r.M33 = (a.M11 * a.M22 - a.M12 * a.M21) * inv;
            return r;
        }

        /// <summary>Row i of the rotation: where the local axis i points.</summary>
        public static Vector3 Axis(Matrix m, int i)
        {
            if (i == 0) return new Vector3(m.M11, m.M12, m.M13);
            if (i == 1) return new Vector3(m.M21, m.M22, m.M23);
            return new Vector3(m.M31, m.M32, m.M33);
        }

        public static Matrix FromAxes(Vector3 x, Vector3 y, Vector3 z)
        {
            Matrix r = Matrix.Identity;
            r.M11 = x.X; r.M12 = x.Y; r.M13 = x.Z;
            r.M21 = y.X; r.M22 = y.Y; r.M23 = y.Z;
            r.M31 = z.X; r.M32 = z.Y; r.M33 = z.Z;
            return r;
        }

        /// <summary>Right-handed turn of v about the unit axis k by angle (radians).</summary>
        public static Vector3 Rotate(Vector3 v, Vector3 k, float angle)
        {
            float c = (float)System.Math.Cos(angle), s = (float)System.Math.Sin(angle);
            return v * c + Vector3.Cross(k, v) * s + k * (Vector3.Dot(k, v) * (1 - c));
        }

        /// <summary>The orientation m turned further by the world rotation vector w*dt.</summary>
        public static Matrix Integrate(Matrix m, Vector3 w, float dt)
        {
            float speed = w.Length();
            if (speed * dt < 1e-9f)
                return m;
            Vector3 k = w / speed;
            float angle = speed * dt;
            return Orthonormalize(FromAxes(Rotate(Axis(m, 0), k, angle), Rotate(Axis(m, 1), k, angle), Rotate(Axis(m, 2), k, angle)));
        }

        public static Matrix Orthonormalize(Matrix m)
        {
            Vector3 x = Axis(m, 0), y = Axis(m, 1);
            if (x.LengthSquared() < Epsilon || y.LengthSquared() < Epsilon)
                return Matrix.Identity;
            x.Normalize();
            y = y - x * Vector3.Dot(x, y);
            if (y.LengthSquared() < Epsilon)
                return Matrix.Identity;
            y.Normalize();
            Vector3 z = Vector3.Cross(x, y);
            return FromAxes(x, y, z);
        }

        /// <summary>Any unit vector at right angles to the unit vector n.</summary>
        public static Vector3 Perpendicular(Vector3 n)
        {
            Vector3 t = System.Math.Abs(n.X) < 0.57f ? Vector3.Cross(n, Vector3.UnitX) : Vector3.Cross(n, Vector3.UnitY);
            t.Normalize();
            return t;
        }

        public static float Clamp(float v, float lo, float hi)
        {
            return v < lo ? lo : (v > hi ? hi : v);
        }

        /// <summary>The inertia about the origin of a mass m at offset c (parallel axis term).</summary>
        public static Matrix PointInertia(float m, Vector3 c)
        {
            Matrix r = Matrix.Identity;
            r.M11 = m * (c.Y * c.Y + c.Z * c.Z);
            r.M22 = m * (c.X * c.X + c.Z * c.Z);
            r.M33 = m * (c.X * c.X + c.Y * c.Y);
            r.M12 = r.M21 = -m * c.X * c.Y;
            r.M13 = r.M31 = -m * c.X * c.Z;
            r.M23 = r.M32 = -m * c.Y * c.Z;
            return r;
        }

        /// <summary>A body-frame inertia turned into the frame given by orientation.</summary>
        public static Matrix RotateInertia(Matrix inertia, Matrix orientation)
        {
            return Mul3(Mul3(Transpose3(orientation), inertia), orientation);
        }
    }
}
