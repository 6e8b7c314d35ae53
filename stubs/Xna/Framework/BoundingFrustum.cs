// Part of the XNA Framework stand-in (see shared/STANDIN.md): Microsoft.Xna.Framework.BoundingFrustum
// (the volume a View * Projection matrix sees; its planes' normals point outward).
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public class BoundingFrustum : IEquatable<BoundingFrustum>
    {
        public const int CornerCount = 8;

        private Matrix matrix;
        private readonly Plane[] planes = new Plane[6];
        private readonly Vector3[] corners = new Vector3[CornerCount];

        public BoundingFrustum(Matrix value)
        {
            Matrix = value;
        }

        public Matrix Matrix
        {
            get { return matrix; }
            set
            {
                matrix = value;
                Matrix m = value;
                planes[0] = new Plane(-m.M13, -m.M23, -m.M33, -m.M43);                                              // near: z >= 0
                planes[1] = new Plane(m.M13 - m.M14, m.M23 - m.M24, m.M33 - m.M34, m.M43 - m.M44);                // far: z <= w
                planes[2] = new Plane(-m.M14 - m.M11, -m.M24 - m.M21, -m.M34 - m.M31, -m.M44 - m.M41);            // left: x >= -w
                planes[3] = new Plane(m.M11 - m.M14, m.M21 - m.M24, m.M31 - m.M34, m.M41 - m.M44);                // right: x <= w
                planes[4] = new Plane(m.M12 - m.M14, m.M22 - m.M24, m.M32 - m.M34, m.M42 - m.M44);                // top: y <= w
                planes[5] = new Plane(-m.M14 - m.M12, -m.M24 - m.M22, -m.M34 - m.M32, -m.M44 - m.M42);            // bottom: y >= -w
                for (int i = 0; i < 6; i++)
                    planes[i].Normalize();
                corners[0] = Meet(planes[0], planes[2], planes[4]);
                corners[1] = Meet(planes[0], planes[3], planes[4]);
                corners[2] = Meet(planes[0], planes[3], planes[5]);
                corners[3] = Meet(planes[0], planes[2], planes[5]);
                corners[4] = Meet(planes[1], planes[2], planes[4]);
                corners[5] = Meet(planes[1], planes[3], planes[4]);
                corners[6] = Meet(planes[1], planes[3], planes[5]);
                corners[7] = Meet(planes[1], planes[2], planes[5]);
            }
        }

        private static Vector3 Meet(Plane a, Plane b, Plane c)
        {
            Vector3 bc = Vector3.Cross(b.Normal, c.Normal);
            float den = Vector3.Dot(a.Normal, bc);
            Vector3 p = -a.D * bc - b.D * Vector3.Cross(c.Normal, a.Normal) - c.D * Vector3.Cross(a.Normal, b.Normal);
            return p / den;
        }

        public Plane Near { get { return planes[0]; } }
        public Plane Far { get { return planes[1]; } }
        public Plane Left { get { return planes[2]; } }
        public Plane Right { get { return planes[3]; } }
        public Plane Top { get { return planes[4]; } }
        public Plane Bottom { get { return planes[5]; } }

        /// <summary>Near face top-left, top-right, bottom-right, bottom-left, then the far face the same way.</summary>
        public Vector3[] GetCorners() { return (Vector3[])corners.Clone(); }
        public void GetCorners(Vector3[] corners) { this.corners.CopyTo(corners, 0); }

        public ContainmentType Contains(Vector3 point)
        {
            foreach (Plane p in planes)
                if (p.DotCoordinate(point) > 1e-5f) return ContainmentType.Disjoint;
            return ContainmentType.Contains;
        }

        public void Contains(ref Vector3 point, out ContainmentType result) { result = Contains(point); }

        public ContainmentType Contains(BoundingBox box)
        {
            bool inside = true;
            foreach (Plane p in planes)
            {
                PlaneIntersectionType t = box.Intersects(p);
                if (t == PlaneIntersectionType.Front) return ContainmentType.Disjoint;
                if (t == PlaneIntersectionType.Intersecting) inside = false;
            }
            return inside ? ContainmentType.Contains : ContainmentType.Intersects;
        }

        public void Contains(ref BoundingBox box, out ContainmentType result) { result = Contains(box); }

        public ContainmentType Contains(BoundingSphere sphere)
        {
            bool inside = true;
            foreach (Plane p in planes)
            {
                PlaneIntersectionType t = sphere.Intersects(p);
                if (t == PlaneIntersectionType.Front) return ContainmentType.Disjoint;
                if (t == PlaneIntersectionType.Intersecting) inside = false;
            }
            return inside ? ContainmentType.Contains : ContainmentType.Intersects;
        }

        public void Contains(ref BoundingSphere sphere, out ContainmentType result) { result = Contains(sphere); }

        public ContainmentType Contains(BoundingFrustum frustum)
        {
            if (!Intersects(frustum)) return ContainmentType.Disjoint;
            foreach (Vector3 c in frustum.corners)
                if (Contains(c) == ContainmentType.Disjoint) return ContainmentType.Intersects;
            return ContainmentType.Contains;
        }

        public bool Intersects(BoundingBox box) { return Contains(box) != ContainmentType.Disjoint; }
        public void Intersects(ref BoundingBox box, out bool result) { result = Intersects(box); }
        public bool Intersects(BoundingSphere sphere) { return Contains(sphere) != ContainmentType.Disjoint; }
        public void Intersects(ref BoundingSphere sphere, out bool result) { result = Intersects(sphere); }

        /// <summary>False when a plane of either frustum has all the other's corners outside it.</summary>
        public bool Intersects(BoundingFrustum frustum)
        {
            return !Separated(planes, frustum.corners) && !Separated(frustum.planes, corners);
        }

        private static bool Separated(Plane[] planes, Vector3[] points)
        {
            foreach (Plane p in planes)
            {
                bool allOut = true;
                foreach (Vector3 v in points)
                    if (p.DotCoordinate(v) <= 0f) { allOut = false; break; }
                if (allOut) return true;
            }
            return false;
        }

        public PlaneIntersectionType Intersects(Plane plane)
        {
            bool front = false, back = false;
            foreach (Vector3 c in corners)
            {
                float d = plane.DotCoordinate(c);
                if (d > 0f) front = true; else back = true;
            }
            if (front && back) return PlaneIntersectionType.Intersecting;
            return front ? PlaneIntersectionType.Front : PlaneIntersectionType.Back;
        }

        public void Intersects(ref Plane plane, out PlaneIntersectionType result) { result = Intersects(plane); }

        public float? Intersects(Ray ray)
        {
            float tNear = 0f, tFar = float.MaxValue;
            foreach (Plane p in planes)
            {
                float den = Vector3.Dot(p.Normal, ray.Direction);
                float dist = p.DotCoordinate(ray.Position);
                if (Math.Abs(den) < 1e-10f)
                {
                    if (dist > 0f) return null;
                    continue;
                }
                float t = -dist / den;
                if (den < 0f) { if (t > tNear) tNear = t; }
                else { if (t < tFar) tFar = t; }
                if (tNear > tFar) return null;
            }
            return tNear;
        }

        public void Intersects(ref Ray ray, out float? result) { result = Intersects(ray); }

        public static bool operator ==(BoundingFrustum a, BoundingFrustum b)
        {
            if (ReferenceEquals(a, b)) return true;
            if ((object)a == null || (object)b == null) return false;
            return a.matrix == b.matrix;
        }

        public static bool operator !=(BoundingFrustum a, BoundingFrustum b) { return !(a == b); }
        public bool Equals(BoundingFrustum other) { return this == other; }
        public override bool Equals(object obj) { return Equals(obj as BoundingFrustum); }
        public override int GetHashCode() { return matrix.GetHashCode(); }

        public override string ToString()
        {
            return "{Near:" + Near + " Far:" + Far + " Left:" + Left + " Right:" + Right + " Top:" + Top + " Bottom:" + Bottom + "}";
        }
    }
}
