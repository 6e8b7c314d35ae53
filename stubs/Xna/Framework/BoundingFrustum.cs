// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): Microsoft.Xna.Framework.BoundingFrustum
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
        /// <summary>
        /// The corners are worked out on every Matrix set, but nothing here returns them; XNA's
        /// BoundingFrustum hands them out through GetCorners.
        /// </summary>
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

        /// <summary>
        /// Spheres are the only shape tested here; XNA's BoundingFrustum also has Contains and
        /// Intersects overloads for boxes, frustums and points, which this stub lacks.
        /// </summary>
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
