// Part of the XNA Framework stand-in (see shared/STANDIN.md): Microsoft.Xna.Framework.Plane
// (points p with Dot(Normal, p) + D = 0; Front is the side the normal points to).
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Plane : IEquatable<Plane>
    {
        public Vector3 Normal;
        public float D;

        public Plane(float a, float b, float c, float d)
        {
            Normal = new Vector3(a, b, c);
            D = d;
        }

        public Plane(Vector3 normal, float d)
        {
            Normal = normal;
            D = d;
        }

        public Plane(Vector4 value)
        {
            Normal = new Vector3(value.X, value.Y, value.Z);
            D = value.W;
        }

        /// <summary>The plane through three points, its normal along (point2 - point1) x (point3 - point1).</summary>
        public Plane(Vector3 point1, Vector3 point2, Vector3 point3)
        {
            Normal = Vector3.Normalize(Vector3.Cross(point2 - point1, point3 - point1));
            D = -Vector3.Dot(Normal, point1);
        }

        public float Dot(Vector4 value) { return Normal.X * value.X + Normal.Y * value.Y + Normal.Z * value.Z + D * value.W; }
        public void Dot(ref Vector4 value, out float result) { result = Dot(value); }
        public float DotCoordinate(Vector3 value) { return Vector3.Dot(Normal, value) + D; }
        public void DotCoordinate(ref Vector3 value, out float result) { result = DotCoordinate(value); }
        public float DotNormal(Vector3 value) { return Vector3.Dot(Normal, value); }
        public void DotNormal(ref Vector3 value, out float result) { result = DotNormal(value); }

        public void Normalize()
        {
            float len = Normal.Length();
            if (len == 0f) return;
            float inv = 1f / len;
            Normal *= inv;
            D *= inv;
        }

        public static Plane Normalize(Plane value) { value.Normalize(); return value; }
        public static void Normalize(ref Plane value, out Plane result) { result = value; result.Normalize(); }

        /// <summary>Transforms the plane by a matrix (the plane moves as the points on it do).</summary>
        public static Plane Transform(Plane plane, Matrix matrix)
        {
            Matrix m = Matrix.Transpose(Matrix.Invert(matrix));
            Vector4 v = Vector4.Transform(new Vector4(plane.Normal, plane.D), m);
            return new Plane(v);
        }

        public static void Transform(ref Plane plane, ref Matrix matrix, out Plane result) { result = Transform(plane, matrix); }

        public static Plane Transform(Plane plane, Quaternion rotation)
        {
            return new Plane(Vector3.Transform(plane.Normal, rotation), plane.D);
        }

        public static void Transform(ref Plane plane, ref Quaternion rotation, out Plane result) { result = Transform(plane, rotation); }

        public PlaneIntersectionType Intersects(BoundingBox box) { return box.Intersects(this); }
        public void Intersects(ref BoundingBox box, out PlaneIntersectionType result) { result = box.Intersects(this); }
        public PlaneIntersectionType Intersects(BoundingSphere sphere) { return sphere.Intersects(this); }
        public void Intersects(ref BoundingSphere sphere, out PlaneIntersectionType result) { result = sphere.Intersects(this); }
        public bool Intersects(BoundingFrustum frustum) { return frustum.Intersects(this) == PlaneIntersectionType.Intersecting; }

        public static bool operator ==(Plane a, Plane b) { return a.Normal == b.Normal && a.D == b.D; }
        public static bool operator !=(Plane a, Plane b) { return !(a == b); }
        public bool Equals(Plane other) { return this == other; }
        public override bool Equals(object obj) { return obj is Plane && this == (Plane)obj; }
        public override int GetHashCode() { return Normal.GetHashCode() ^ D.GetHashCode(); }

        public override string ToString()
        {
            return "{Normal:" + Normal + " D:" + D.ToString(CultureInfo.CurrentCulture) + "}";
        }
    }
}
