// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): Microsoft.Xna.Framework.Matrix
// (row vectors, v * M; right-handed; translation in M41..M43).
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only part of XNA's Matrix is present: the direction properties such as Up, Forward and
    /// Right, the ref/out overloads, Lerp, CreateWorld and CreateOrthographic are absent, so code
    /// using them will not build against this stub.
    /// </summary>
    [Serializable]
    public struct Matrix : IEquatable<Matrix>
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public Matrix(float m11, float m12, float m13, float m14,
                      float m21, float m22, float m23, float m24,
                      float m31, float m32, float m33, float m34,
                      float m41, float m42, float m43, float m44)
        {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14;
            M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34;
            M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }

        public static Matrix Identity
        {
            get { return new Matrix(1f, 0f, 0f, 0f, 0f, 1f, 0f, 0f, 0f, 0f, 1f, 0f, 0f, 0f, 0f, 1f); }
        }

        public Vector3 Translation
        {
            get { return new Vector3(M41, M42, M43); }
            set { M41 = value.X; M42 = value.Y; M43 = value.Z; }
        }

        // ---- creation ----

        public static Matrix CreateTranslation(Vector3 position) { return CreateTranslation(position.X, position.Y, position.Z); }

        public static Matrix CreateTranslation(float xPosition, float yPosition, float zPosition)
        {
            Matrix m = Identity;
            m.M41 = xPosition; m.M42 = yPosition; m.M43 = zPosition;
            return m;
        }

        public static Matrix CreateScale(float scale) { return CreateScale(scale, scale, scale); }
        public static Matrix CreateScale(Vector3 scales) { return CreateScale(scales.X, scales.Y, scales.Z); }

        public static Matrix CreateScale(float xScale, float yScale, float zScale)
        {
            Matrix m = Identity;
            m.M11 = xScale; m.M22 = yScale; m.M33 = zScale;
            return m;
        }

        public static Matrix CreateRotationX(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            Matrix m = Identity;
            m.M22 = c; m.M23 = s;
            m.M32 = -s; m.M33 = c;
            return m;
        }

        public static Matrix CreateRotationY(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            Matrix m = Identity;
            m.M11 = c; m.M13 = -s;
            m.M31 = s; m.M33 = c;
            return m;
        }

        public static Matrix CreateRotationZ(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            Matrix m = Identity;
            m.M11 = c; m.M12 = s;
            m.M21 = -s; m.M22 = c;
            return m;
        }

        public static Matrix CreateFromQuaternion(Quaternion quaternion)
        {
            float x = quaternion.X, y = quaternion.Y, z = quaternion.Z, w = quaternion.W;
            float xx = x * x, yy = y * y, zz = z * z, xy = x * y, xz = x * z, yz = y * z, xw = x * w, yw = y * w, zw = z * w;
            return new Matrix(1f - 2f * (yy + zz), 2f * (xy + zw), 2f * (xz - yw), 0f,
                              2f * (xy - zw), 1f - 2f * (xx + zz), 2f * (yz + xw), 0f,
                              2f * (xz + yw), 2f * (yz - xw), 1f - 2f * (xx + yy), 0f,
                              0f, 0f, 0f, 1f);
        }

        /// <summary>Roll (about Z) first, then pitch (about X), then yaw (about Y).</summary>
        public static Matrix CreateFromYawPitchRoll(float yaw, float pitch, float roll)
        {
            return CreateFromQuaternion(Quaternion.CreateFromYawPitchRoll(yaw, pitch, roll));
        }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 z = Vector3.Normalize(cameraPosition - cameraTarget);
            Vector3 x = Vector3.Normalize(Vector3.Cross(cameraUpVector, z));
            Vector3 y = Vector3.Cross(z, x);
            return new Matrix(x.X, y.X, z.X, 0f,
                              x.Y, y.Y, z.Y, 0f,
                              x.Z, y.Z, z.Z, 0f,
                              -Vector3.Dot(x, cameraPosition), -Vector3.Dot(y, cameraPosition), -Vector3.Dot(z, cameraPosition), 1f);
        }

        public static Matrix CreateBillboard(Vector3 objectPosition, Vector3 cameraPosition, Vector3 cameraUpVector, Vector3? cameraForwardVector)
        {
            Vector3 z = objectPosition - cameraPosition;
            float len = z.LengthSquared();
            if (len < 0.0001f)
                z = cameraForwardVector.HasValue ? -cameraForwardVector.Value : Vector3.Forward;
            else
                z *= 1f / (float)Math.Sqrt(len);
            Vector3 x = Vector3.Normalize(Vector3.Cross(cameraUpVector, z));
            Vector3 y = Vector3.Cross(z, x);
            return new Matrix(x.X, x.Y, x.Z, 0f,
                              y.X, y.Y, y.Z, 0f,
                              z.X, z.Y, z.Z, 0f,
                              objectPosition.X, objectPosition.Y, objectPosition.Z, 1f);
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            if (fieldOfView <= 0f || fieldOfView >= MathHelper.Pi) throw new ArgumentOutOfRangeException("fieldOfView");
            if (nearPlaneDistance <= 0f) throw new ArgumentOutOfRangeException("nearPlaneDistance");
            if (farPlaneDistance <= 0f) throw new ArgumentOutOfRangeException("farPlaneDistance");
            if (nearPlaneDistance >= farPlaneDistance) throw new ArgumentOutOfRangeException("nearPlaneDistance");
            float yScale = 1f / (float)Math.Tan(fieldOfView * 0.5f);
            float xScale = yScale / aspectRatio;
            Matrix m = new Matrix();
            m.M11 = xScale;
            m.M22 = yScale;
            m.M33 = farPlaneDistance / (nearPlaneDistance - farPlaneDistance);
            m.M34 = -1f;
            m.M43 = nearPlaneDistance * farPlaneDistance / (nearPlaneDistance - farPlaneDistance);
            return m;
        }

        // ---- operations ----

        public static Matrix Transpose(Matrix matrix)
        {
            return new Matrix(matrix.M11, matrix.M21, matrix.M31, matrix.M41,
                              matrix.M12, matrix.M22, matrix.M32, matrix.M42,
                              matrix.M13, matrix.M23, matrix.M33, matrix.M43,
                              matrix.M14, matrix.M24, matrix.M34, matrix.M44);
        }

        public static Matrix Invert(Matrix matrix)
        {
            float a0 = matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21;
            float a1 = matrix.M11 * matrix.M23 - matrix.M13 * matrix.M21;
            float a2 = matrix.M11 * matrix.M24 - matrix.M14 * matrix.M21;
            float a3 = matrix.M12 * matrix.M23 - matrix.M13 * matrix.M22;
            float a4 = matrix.M12 * matrix.M24 - matrix.M14 * matrix.M22;
            float a5 = matrix.M13 * matrix.M24 - matrix.M14 * matrix.M23;
            float b0 = matrix.M31 * matrix.M42 - matrix.M32 * matrix.M41;
            float b1 = matrix.M31 * matrix.M43 - matrix.M33 * matrix.M41;
            float b2 = matrix.M31 * matrix.M44 - matrix.M34 * matrix.M41;
            float b3 = matrix.M32 * matrix.M43 - matrix.M33 * matrix.M42;
            float b4 = matrix.M32 * matrix.M44 - matrix.M34 * matrix.M42;
            float b5 = matrix.M33 * matrix.M44 - matrix.M34 * matrix.M43;
            float det = a0 * b5 - a1 * b4 + a2 * b3 + a3 * b2 - a4 * b1 + a5 * b0;
            float inv = 1f / det;
            Matrix r;
            r.M11 = (matrix.M22 * b5 - matrix.M23 * b4 + matrix.M24 * b3) * inv;
            r.M12 = (-matrix.M12 * b5 + matrix.M13 * b4 - matrix.M14 * b3) * inv;
            r.M13 = (matrix.M42 * a5 - matrix.M43 * a4 + matrix.M44 * a3) * inv;
            r.M14 = (-matrix.M32 * a5 + matrix.M33 * a4 - matrix.M34 * a3) * inv;
            r.M21 = (-matrix.M21 * b5 + matrix.M23 * b2 - matrix.M24 * b1) * inv;
            r.M22 = (matrix.M11 * b5 - matrix.M13 * b2 + matrix.M14 * b1) * inv;
            r.M23 = (-matrix.M41 * a5 + matrix.M43 * a2 - matrix.M44 * a1) * inv;
            r.M24 = (matrix.M31 * a5 - matrix.M33 * a2 + matrix.M34 * a1) * inv;
            r.M31 = (matrix.M21 * b4 - matrix.M22 * b2 + matrix.M24 * b0) * inv;
            r.M32 = (-matrix.M11 * b4 + matrix.M12 * b2 - matrix.M14 * b0) * inv;
            r.M33 = (matrix.M41 * a4 - matrix.M42 * a2 + matrix.M44 * a0) * inv;
            r.M34 = (-matrix.M31 * a4 + matrix.M32 * a2 - matrix.M34 * a0) * inv;
            r.M41 = (-matrix.M21 * b3 + matrix.M22 * b1 - matrix.M23 * b0) * inv;
            r.M42 = (matrix.M11 * b3 - matrix.M12 * b1 + matrix.M13 * b0) * inv;
            r.M43 = (-matrix.M41 * a3 + matrix.M42 * a1 - matrix.M43 * a0) * inv;
            r.M44 = (matrix.M31 * a3 - matrix.M32 * a1 + matrix.M33 * a0) * inv;
            return r;
        }

        /// <summary>Splits into scale, rotation and translation; false when a scale is zero.</summary>
        public bool Decompose(out Vector3 scale, out Quaternion rotation, out Vector3 translation)
        {
            translation = new Vector3(M41, M42, M43);
            float sx = (float)Math.Sqrt(M11 * M11 + M12 * M12 + M13 * M13);
            float sy = (float)Math.Sqrt(M21 * M21 + M22 * M22 + M23 * M23);
            float sz = (float)Math.Sqrt(M31 * M31 + M32 * M32 + M33 * M33);
            float det3 = M11 * (M22 * M33 - M23 * M32) - M12 * (M21 * M33 - M23 * M31) + M13 * (M21 * M32 - M22 * M31);
            if (det3 < 0f) sx = -sx;
            scale = new Vector3(sx, sy, sz);
            if (Math.Abs(sx) < 1e-7f || Math.Abs(sy) < 1e-7f || Math.Abs(sz) < 1e-7f)
            {
                rotation = Quaternion.Identity;
                return false;
            }
            Matrix r = Identity;
            r.M11 = M11 / sx; r.M12 = M12 / sx; r.M13 = M13 / sx;
            r.M21 = M21 / sy; r.M22 = M22 / sy; r.M23 = M23 / sy;
            r.M31 = M31 / sz; r.M32 = M32 / sz; r.M33 = M33 / sz;
            rotation = Quaternion.CreateFromRotationMatrix(r);
            rotation.Normalize();
            return true;
        }

        public static Matrix Multiply(Matrix matrix1, Matrix matrix2) { return matrix1 * matrix2; }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            Matrix r;
            r.M11 = a.M11 * b.M11 + a.M12 * b.M21 + a.M13 * b.M31 + a.M14 * b.M41;
            r.M12 = a.M11 * b.M12 + a.M12 * b.M22 + a.M13 * b.M32 + a.M14 * b.M42;
            r.M13 = a.M11 * b.M13 + a.M12 * b.M23 + a.M13 * b.M33 + a.M14 * b.M43;
            r.M14 = a.M11 * b.M14 + a.M12 * b.M24 + a.M13 * b.M34 + a.M14 * b.M44;
            r.M21 = a.M21 * b.M11 + a.M22 * b.M21 + a.M23 * b.M31 + a.M24 * b.M41;
            r.M22 = a.M21 * b.M12 + a.M22 * b.M22 + a.M23 * b.M32 + a.M24 * b.M42;
            r.M23 = a.M21 * b.M13 + a.M22 * b.M23 + a.M23 * b.M33 + a.M24 * b.M43;
            r.M24 = a.M21 * b.M14 + a.M22 * b.M24 + a.M23 * b.M34 + a.M24 * b.M44;
            r.M31 = a.M31 * b.M11 + a.M32 * b.M21 + a.M33 * b.M31 + a.M34 * b.M41;
            r.M32 = a.M31 * b.M12 + a.M32 * b.M22 + a.M33 * b.M32 + a.M34 * b.M42;
            r.M33 = a.M31 * b.M13 + a.M32 * b.M23 + a.M33 * b.M33 + a.M34 * b.M43;
            r.M34 = a.M31 * b.M14 + a.M32 * b.M24 + a.M33 * b.M34 + a.M34 * b.M44;
            r.M41 = a.M41 * b.M11 + a.M42 * b.M21 + a.M43 * b.M31 + a.M44 * b.M41;
            r.M42 = a.M41 * b.M12 + a.M42 * b.M22 + a.M43 * b.M32 + a.M44 * b.M42;
            r.M43 = a.M41 * b.M13 + a.M42 * b.M23 + a.M43 * b.M33 + a.M44 * b.M43;
            r.M44 = a.M41 * b.M14 + a.M42 * b.M24 + a.M43 * b.M34 + a.M44 * b.M44;
            return r;
        }

        public static Matrix operator +(Matrix a, Matrix b)
        {
            return new Matrix(a.M11 + b.M11, a.M12 + b.M12, a.M13 + b.M13, a.M14 + b.M14,
                              a.M21 + b.M21, a.M22 + b.M22, a.M23 + b.M23, a.M24 + b.M24,
                              a.M31 + b.M31, a.M32 + b.M32, a.M33 + b.M33, a.M34 + b.M34,
                              a.M41 + b.M41, a.M42 + b.M42, a.M43 + b.M43, a.M44 + b.M44);
        }

        public static Matrix operator -(Matrix a, Matrix b)
        {
            return new Matrix(a.M11 - b.M11, a.M12 - b.M12, a.M13 - b.M13, a.M14 - b.M14,
                              a.M21 - b.M21, a.M22 - b.M22, a.M23 - b.M23, a.M24 - b.M24,
                              a.M31 - b.M31, a.M32 - b.M32, a.M33 - b.M33, a.M34 - b.M34,
                              a.M41 - b.M41, a.M42 - b.M42, a.M43 - b.M43, a.M44 - b.M44);
        }

        /// <summary>Element by element, as XNA's Matrix.Divide(Matrix, Matrix).</summary>
        public static Matrix operator /(Matrix a, Matrix b)
        {
            return new Matrix(a.M11 / b.M11, a.M12 / b.M12, a.M13 / b.M13, a.M14 / b.M14,
                              a.M21 / b.M21, a.M22 / b.M22, a.M23 / b.M23, a.M24 / b.M24,
                              a.M31 / b.M31, a.M32 / b.M32, a.M33 / b.M33, a.M34 / b.M34,
                              a.M41 / b.M41, a.M42 / b.M42, a.M43 / b.M43, a.M44 / b.M44);
        }

        public static Matrix operator *(Matrix a, float s)
        {
            return new Matrix(a.M11 * s, a.M12 * s, a.M13 * s, a.M14 * s,
                              a.M21 * s, a.M22 * s, a.M23 * s, a.M24 * s,
                              a.M31 * s, a.M32 * s, a.M33 * s, a.M34 * s,
                              a.M41 * s, a.M42 * s, a.M43 * s, a.M44 * s);
        }

        public static Matrix operator *(float s, Matrix a) { return a * s; }
        public static Matrix operator /(Matrix a, float divider) { return a * (1f / divider); }
        public static Matrix operator -(Matrix a) { return a * -1f; }

        public static bool operator ==(Matrix a, Matrix b)
        {
            return a.M11 == b.M11 && a.M12 == b.M12 && a.M13 == b.M13 && a.M14 == b.M14
                && a.M21 == b.M21 && a.M22 == b.M22 && a.M23 == b.M23 && a.M24 == b.M24
                && a.M31 == b.M31 && a.M32 == b.M32 && a.M33 == b.M33 && a.M34 == b.M34
                && a.M41 == b.M41 && a.M42 == b.M42 && a.M43 == b.M43 && a.M44 == b.M44;
        }

        public static bool operator !=(Matrix a, Matrix b) { return !(a == b); }
        public bool Equals(Matrix other) { return this == other; }
        public override bool Equals(object obj) { return obj is Matrix && this == (Matrix)obj; }

        public override int GetHashCode()
        {
            return M11.GetHashCode() ^ M12.GetHashCode() ^ M13.GetHashCode() ^ M14.GetHashCode()
                 ^ M21.GetHashCode() ^ M22.GetHashCode() ^ M23.GetHashCode() ^ M24.GetHashCode()
                 ^ M31.GetHashCode() ^ M32.GetHashCode() ^ M33.GetHashCode() ^ M34.GetHashCode()
                 ^ M41.GetHashCode() ^ M42.GetHashCode() ^ M43.GetHashCode() ^ M44.GetHashCode();
        }

        public override string ToString()
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            return "{ {M11:" + M11.ToString(ci) + " M12:" + M12.ToString(ci) + " M13:" + M13.ToString(ci) + " M14:" + M14.ToString(ci) + "}"
                + " {M21:" + M21.ToString(ci) + " M22:" + M22.ToString(ci) + " M23:" + M23.ToString(ci) + " M24:" + M24.ToString(ci) + "}"
                + " {M31:" + M31.ToString(ci) + " M32:" + M32.ToString(ci) + " M33:" + M33.ToString(ci) + " M34:" + M34.ToString(ci) + "}"
                + " {M41:" + M41.ToString(ci) + " M42:" + M42.ToString(ci) + " M43:" + M43.ToString(ci) + " M44:" + M44.ToString(ci) + "} }";
        }
    }
}
