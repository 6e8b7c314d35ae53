// Part of the JigLibX stand-in (stubs/JigLibX): the triangle mesh collision shape, as JigLibX.Geometry.TriangleMesh.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JigLibX.Math;

namespace JigLibX.Geometry
{
    /// <summary>
    /// Static scenery made of triangles (both faces collide). Its reference point is its own
    /// origin: the mass properties put the centre of mass there, so a mesh stays where its
    /// vertices say.
    /// </summary>
    public class TriangleMesh : Primitive
    {
        // Shared, unplaced data from CreateMesh.
        private Vector3[] vertices = new Vector3[0];
        private TriangleVertexIndices[] triangles = new TriangleVertexIndices[0];
        private int maxTrianglesPerCell;
        private float minCellSize;

        // Placed data, made on first use for the current transform.
        private Vector3[] placed;
        private Vector3[] normals;
        private BoundingBox[] triBoxes;
        private BoundingBox box;

        public TriangleMesh()
        {
        }

        /// <summary>
        /// Takes the vertices and triangles. The cell arguments (triangles per cell, smallest
        /// cell size) are kept; the stand-in tests each triangle's bounding box instead of an octree.
        /// </summary>
        public void CreateMesh(List<Vector3> vertices, List<TriangleVertexIndices> triangleVertexIndices,
            int maxTrianglesPerCell, float minCellSize)
        {
            this.vertices = vertices.ToArray();
            this.triangles = triangleVertexIndices.ToArray();
            this.maxTrianglesPerCell = maxTrianglesPerCell;
            this.minCellSize = minCellSize;
            placed = null;
        }

        public override Transform Transform
        {
            get { return transform; }
            set { transform = value; placed = null; }
        }

        internal override Primitive Clone()
        {
            TriangleMesh m = new TriangleMesh();
            m.vertices = vertices;
            m.triangles = triangles;
            m.maxTrianglesPerCell = maxTrianglesPerCell;
            m.minCellSize = minCellSize;
            m.transform = transform;
            return m;
        }

        private void Place()
        {
            if (placed != null)
                return;
            Vector3[] p = new Vector3[vertices.Length];
            for (int i = 0; i < p.Length; i++)
                p[i] = transform.Apply(vertices[i]);
            normals = new Vector3[triangles.Length];
            triBoxes = new BoundingBox[triangles.Length];
            Vector3 min = new Vector3(float.MaxValue), max = new Vector3(float.MinValue);
            for (int i = 0; i < triangles.Length; i++)
            {
                Vector3 a = p[triangles[i].I0], b = p[triangles[i].I1], c = p[triangles[i].I2];
                Vector3 n = Vector3.Cross(b - a, c - a);
                normals[i] = n.LengthSquared() > 1e-20f ? Vector3.Normalize(n) : Vector3.Zero;
                Vector3 lo = Vector3.Min(a, Vector3.Min(b, c)), hi = Vector3.Max(a, Vector3.Max(b, c));
                triBoxes[i] = new BoundingBox(lo, hi);
                min = Vector3.Min(min, lo);
                max = Vector3.Max(max, hi);
            }
            box = triangles.Length > 0 ? new BoundingBox(min, max) : new BoundingBox(transform.Position, transform.Position);
            placed = p;
        }

        internal int TriangleCount { get { return triangles.Length; } }

        /// <summary>Triangle i as placed; false for a degenerate triangle.</summary>
        internal bool GetTriangle(int i, out Vector3 a, out Vector3 b, out Vector3 c, out Vector3 normal)
        {
            Place();
            a = placed[triangles[i].I0]; b = placed[triangles[i].I1]; c = placed[triangles[i].I2];
            normal = normals[i];
            return normal != Vector3.Zero;
        }

        internal bool TriangleOverlaps(int i, BoundingBox other)
        {
            Place();
            BoundingBox t = triBoxes[i];
            return t.Min.X <= other.Max.X && t.Max.X >= other.Min.X && t.Min.Y <= other.Max.Y && t.Max.Y >= other.Min.Y
                && t.Min.Z <= other.Max.Z && t.Max.Z >= other.Min.Z;
        }

        internal override float GetVolume(PrimitiveProperties.MassDistributionEnum distribution)
        {
            Place();
            Vector3 s = box.Max - box.Min;
            return distribution == PrimitiveProperties.MassDistributionEnum.Shell
                ? 2 * (s.X * s.Y + s.Y * s.Z + s.Z * s.X) : s.X * s.Y * s.Z;
        }

        internal override void GetMassProperties(PrimitiveProperties.MassDistributionEnum distribution, float mass,
            out Vector3 centreOfMass, out Matrix inertiaAboutCentre)
        {
            // The inertia of its bounding box, taken about the mesh's own origin.
            Place();
            Vector3 s = box.Max - box.Min;
            centreOfMass = transform.Position;
            Matrix aboutBoxCentre = JM.Diagonal(mass * (s.Y * s.Y + s.Z * s.Z) / 12, mass * (s.X * s.X + s.Z * s.Z) / 12,
                mass * (s.X * s.X + s.Y * s.Y) / 12);
            inertiaAboutCentre = JM.Add3(aboutBoxCentre, JM.PointInertia(mass, (box.Min + box.Max) * 0.5f - transform.Position));
        }

        internal override BoundingBox GetBoundingBox()
        {
            Place();
            return box;
        }

        /// <summary>
        /// JigLibX narrows the candidate triangles with its octree. Here every triangle's bounding
        /// box is tested against the segment's box, so each call costs time in proportion to the
        /// triangle count.
        /// </summary>
        internal override bool SegmentIntersect(out float frac, out Vector3 pos, out Vector3 normal, Segment seg)
        {
            Place();
            frac = float.MaxValue; pos = Vector3.Zero; normal = Vector3.Zero;
            BoundingBox sb = new BoundingBox(Vector3.Min(seg.Origin, seg.GetEnd()), Vector3.Max(seg.Origin, seg.GetEnd()));
            bool hit = false;
            for (int i = 0; i < triangles.Length; i++)
            {
                if (!TriangleOverlaps(i, sb))
                    continue;
                Vector3 a, b, c, n;
                if (!GetTriangle(i, out a, out b, out c, out n))
                    continue;
                float t;
                if (SegmentTriangle(seg, a, b, c, out t) && t < frac)
                {
                    frac = t;
                    pos = seg.GetPoint(t);
                    normal = Vector3.Dot(n, seg.Delta) > 0 ? -n : n;
                    hit = true;
                }
            }
            if (!hit)
                frac = 0;
            return hit;
        }

        /// <summary>Where the segment crosses the triangle (either face), as a fraction.</summary>
        internal static bool SegmentTriangle(Segment seg, Vector3 a, Vector3 b, Vector3 c, out float t)
        {
            t = 0;
            Vector3 e1 = b - a, e2 = c - a;
            Vector3 p = Vector3.Cross(seg.Delta, e2);
            float det = Vector3.Dot(e1, p);
            if (System.Math.Abs(det) < 1e-12f)
                return false;
            float inv = 1.0f / det;
            Vector3 s = seg.Origin - a;
            float u = Vector3.Dot(s, p) * inv;
            if (u < 0 || u > 1)
                return false;
            Vector3 q = Vector3.Cross(s, e1);
            float v = Vector3.Dot(seg.Delta, q) * inv;
            if (v < 0 || u + v > 1)
                return false;
            t = Vector3.Dot(e2, q) * inv;
            return t >= 0 && t <= 1;
        }

        internal override void AddWireframe(List<Vector3> points)
        {
            for (int i = 0; i < triangles.Length; i++)
            {
                Vector3 a, b, c, n;
                GetTriangle(i, out a, out b, out c, out n);
                points.Add(a); points.Add(b); points.Add(c); points.Add(a);
            }
        }
    }
}
