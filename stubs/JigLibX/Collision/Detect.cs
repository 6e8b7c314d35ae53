// Part of the JigLibX stand-in (stubs/JigLibX): the contact tests between primitives (not a JigLibX type).
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JigLibX.Geometry;
using JigLibX.Math;

namespace JigLibX.Collision
{
    /// <summary>A point where two primitives touch; Normal points from the second towards the first.</summary>
    internal struct ContactPoint
    {
        public Vector3 Point;
        public Vector3 Normal;
        public float Depth;

        public ContactPoint(Vector3 point, Vector3 normal, float depth)
        {
            Point = point;
            Normal = normal;
            Depth = depth;
        }
    }

    /// <summary>
    /// Narrow phase: contacts between world primitives (sphere, capsule, box, plane, triangle
    /// mesh), with a penetration depth that is positive when they overlap. Pairs closer than
    /// margin count as touching.
    /// </summary>
    internal static class Detect
    {
        private static int Rank(Primitive p)
        {
            if (p is Sphere) return 0;
            if (p is Capsule) return 1;
            if (p is Box) return 2;
            if (p is Geometry.Plane) return 3;
            if (p is TriangleMesh) return 4;
            return 5;
        }

        /// <summary>
        /// JigLibX's own detection functions work on each skin's old and new world primitives, but
        /// this dispatcher sees only where the primitives are now, so it finds a contact only where
        /// the shapes already overlap or lie within margin.
        /// </summary>
        public static void Collide(Primitive a, Primitive b, List<ContactPoint> result, float margin)
        {
            if (Rank(a) > Rank(b))
            {
                int start = result.Count;
                Collide(b, a, result, margin);
                for (int i = start; i < result.Count; i++)
                {
                    ContactPoint c = result[i];
                    c.Normal = -c.Normal;
                    result[i] = c;
                }
                return;
            }
            Sphere sa = a as Sphere;
            Capsule ca = a as Capsule;
            Box ba = a as Box;
            if (sa != null)
            {
                if (b is Sphere) SphereSphere(sa.Position, sa.Radius, ((Sphere)b).Position, ((Sphere)b).Radius, result, margin);
                else if (b is Capsule) SphereCapsule(sa.Position, sa.Radius, (Capsule)b, result, margin);
                else if (b is Box) SphereBox(sa.Position, sa.Radius, (Box)b, result, margin);
                else if (b is Geometry.Plane) SpherePlane(sa.Position, sa.Radius, (Geometry.Plane)b, result, margin);
                else if (b is TriangleMesh) SphereMesh(sa.Position, sa.Radius, (TriangleMesh)b, result, margin);
            }
            else if (ca != null)
            {
                if (b is Capsule) CapsuleCapsule(ca, (Capsule)b, result, margin);
                else if (b is Box) CapsuleBox(ca, (Box)b, result, margin);
                else if (b is Geometry.Plane) CapsulePlane(ca, (Geometry.Plane)b, result, margin);
                else if (b is TriangleMesh) CapsuleMesh(ca, (TriangleMesh)b, result, margin);
            }
            else if (ba != null)
            {
                if (b is Box) BoxBox(ba, (Box)b, result, margin);
                else if (b is Geometry.Plane) BoxPlane(ba, (Geometry.Plane)b, result, margin);
                else if (b is TriangleMesh) BoxMesh(ba, (TriangleMesh)b, result, margin);
            }
            // Plane and mesh against plane or mesh: both are scenery, nothing to do.
        }

        #region Spheres

        public static void SphereSphere(Vector3 c0, float r0, Vector3 c1, float r1, List<ContactPoint> result, float margin)
        {
            Vector3 d = c0 - c1;
            float dist = d.Length();
            float depth = r0 + r1 - dist;
            if (depth <= -margin)
                return;
            Vector3 n = dist > JM.Epsilon ? d / dist : Vector3.Up;
            result.Add(new ContactPoint(c1 + n * (r1 - depth * 0.5f), n, depth));
        }

        /// <summary>A sphere against the point q of a convex shape it is outside of.</summary>
        private static void SpherePoint(Vector3 c, float r, Vector3 q, Vector3 fallbackNormal, List<ContactPoint> result, float margin)
        {
            Vector3 d = c - q;
            float dist = d.Length();
            if (dist >= r + margin)
                return;
            Vector3 n = dist > JM.Epsilon ? d / dist : fallbackNormal;
            result.Add(new ContactPoint(q, n, r - dist));
        }

        public static void SphereCapsule(Vector3 c, float r, Capsule cap, List<ContactPoint> result, float margin)
        {
            Vector3 q = ClosestPointOnSegment(c, cap.End0, cap.End1);
            SphereSphere(c, r, q, cap.Radius, result, margin);
        }

        public static void SphereBox(Vector3 c, float r, Box box, List<ContactPoint> result, float margin)
        {
            if (box.Contains(c, 0))
            {
                Vector3 n; float faceDepth;
                box.NearestFace(c, out n, out faceDepth);
                result.Add(new ContactPoint(c + n * faceDepth, n, r + faceDepth));
                return;
            }
            Vector3 q = box.ClosestPoint(c);
            SpherePoint(c, r, q, Vector3.Up, result, margin);
        }

        public static void SpherePlane(Vector3 c, float r, Geometry.Plane plane, List<ContactPoint> result, float margin)
        {
            float dist = plane.Distance(c);
            float depth = r - dist;
            if (depth <= -margin)
                return;
            Vector3 n = plane.Normal;
            result.Add(new ContactPoint(c - n * dist, n, depth));
        }

        public static void SphereMesh(Vector3 c, float r, TriangleMesh mesh, List<ContactPoint> result, float margin)
        {
            Vector3 e = new Vector3(r + margin);
            BoundingBox sb = new BoundingBox(c - e, c + e);
            for (int i = 0; i < mesh.TriangleCount; i++)
            {
                if (!mesh.TriangleOverlaps(i, sb))
                    continue;
                Vector3 a, b, t, n;
                if (!mesh.GetTriangle(i, out a, out b, out t, out n))
                    continue;
                Vector3 q = ClosestPointOnTriangle(c, a, b, t);
                if (Vector3.Dot(c - a, n) < 0)
                    n = -n;
                SpherePoint(c, r, q, n, result, margin);
            }
        }

        #endregion

        #region Capsules

        public static void CapsuleCapsule(Capsule a, Capsule b, List<ContactPoint> result, float margin)
        {
            float s, t; Vector3 p, q;
            ClosestPointsSegmentSegment(a.End0, a.End1, b.End0, b.End1, out s, out t, out p, out q);
            SphereSphere(p, a.Radius, q, b.Radius, result, margin);
        }

        public static void CapsuleBox(Capsule cap, Box box, List<ContactPoint> result, float margin)
        {
            // The ends, then the nearest point of the axis when it lies between them.
            SphereBox(cap.End0, cap.Radius, box, result, margin);
            SphereBox(cap.End1, cap.Radius, box, result, margin);
            Vector3 p0 = cap.End0, p1 = cap.End1;
            float lo = 0, hi = 1;
            const float g = 0.618034f;
            float x1 = hi - g * (hi - lo), x2 = lo + g * (hi - lo);
            float f1 = DistToBox(box, Vector3.Lerp(p0, p1, x1)), f2 = DistToBox(box, Vector3.Lerp(p0, p1, x2));
            for (int i = 0; i < 40; i++)
            {
                if (f1 < f2) { hi = x2; x2 = x1; f2 = f1; x1 = hi - g * (hi - lo); f1 = DistToBox(box, Vector3.Lerp(p0, p1, x1)); }
                else { lo = x1; x1 = x2; f1 = f2; x2 = lo + g * (hi - lo); f2 = DistToBox(box, Vector3.Lerp(p0, p1, x2)); }
            }
            float tBest = (lo + hi) * 0.5f;
            if (tBest > 0.05f && tBest < 0.95f)
                SphereBox(Vector3.Lerp(p0, p1, tBest), cap.Radius, box, result, margin);
        }

        private static float DistToBox(Box box, Vector3 p)
        {
            return (p - box.ClosestPoint(p)).Length();
        }

        public static void CapsulePlane(Capsule cap, Geometry.Plane plane, List<ContactPoint> result, float margin)
        {
            SpherePlane(cap.End0, cap.Radius, plane, result, margin);
            SpherePlane(cap.End1, cap.Radius, plane, result, margin);
        }

        public static void CapsuleMesh(Capsule cap, TriangleMesh mesh, List<ContactPoint> result, float margin)
        {
            float r = cap.Radius;
            Vector3 p0 = cap.End0, p1 = cap.End1;
            Vector3 e = new Vector3(r + margin);
            BoundingBox cb = new BoundingBox(Vector3.Min(p0, p1) - e, Vector3.Max(p0, p1) + e);
            for (int i = 0; i < mesh.TriangleCount; i++)
            {
                if (!mesh.TriangleOverlaps(i, cb))
                    continue;
                Vector3 a, b, c, n;
                if (!mesh.GetTriangle(i, out a, out b, out c, out n))
                    continue;
                float t;
                if (TriangleMesh.SegmentTriangle(new Segment(p0, p1 - p0), a, b, c, out t))
                {
                    // The axis pierces the triangle: push towards the side of the end that is
                    // further out.
                    float d0 = Vector3.Dot(p0 - a, n), d1 = Vector3.Dot(p1 - a, n);
                    Vector3 nn = System.Math.Abs(d0) >= System.Math.Abs(d1) ? (d0 >= 0 ? n : -n) : (d1 >= 0 ? n : -n);
                    float inner = System.Math.Min(Vector3.Dot(p0 - a, nn), Vector3.Dot(p1 - a, nn));
                    result.Add(new ContactPoint(Vector3.Lerp(p0, p1, t), nn, r - inner));
                    continue;
                }
                Vector3 side = Vector3.Dot((p0 + p1) * 0.5f - a, n) >= 0 ? n : -n;
                Vector3 q0 = ClosestPointOnTriangle(p0, a, b, c), q1 = ClosestPointOnTriangle(p1, a, b, c);
                SpherePoint(p0, r, q0, side, result, margin);
                SpherePoint(p1, r, q1, side, result, margin);
                // The axis against the triangle's edges, for contacts between the ends.
                float bestDist = float.MaxValue, bestS = 0; Vector3 bestP = Vector3.Zero, bestQ = Vector3.Zero;
                Vector3[] v = { a, b, c };
                for (int k = 0; k < 3; k++)
                {
                    float s, u; Vector3 ps, qs;
                    ClosestPointsSegmentSegment(p0, p1, v[k], v[(k + 1) % 3], out s, out u, out ps, out qs);
                    float dd = (ps - qs).LengthSquared();
                    if (dd < bestDist) { bestDist = dd; bestS = s; bestP = ps; bestQ = qs; }
                }
                if (bestS > 0.05f && bestS < 0.95f)
                {
                    // Only when no end is nearer the triangle than this edge point.
                    float e0 = (p0 - q0).LengthSquared(), e1 = (p1 - q1).LengthSquared();
                    if (bestDist < e0 && bestDist < e1)
                        SpherePoint(bestP, r, bestQ, side, result, margin);
                }
            }
        }

        #endregion

        #region Boxes

        public static void BoxBox(Box a, Box b, List<ContactPoint> result, float margin)
        {
            Vector3 ca = a.GetCentre(), cb = b.GetCentre(), d = ca - cb;
            Vector3 bestAxis = Vector3.Up;
            float best = float.MaxValue;
            List<Vector3> axes = new List<Vector3>(15);
            for (int i = 0; i < 3; i++) axes.Add(a.Axis(i));
            for (int i = 0; i < 3; i++) axes.Add(b.Axis(i));
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    Vector3 x = Vector3.Cross(a.Axis(i), b.Axis(j));
                    if (x.LengthSquared() > 1e-6f)
                        axes.Add(Vector3.Normalize(x));
                }
            for (int k = 0; k < axes.Count; k++)
            {
                Vector3 l = axes[k];
                float dist = Vector3.Dot(d, l);
                float overlap = a.ProjectedRadius(l) + b.ProjectedRadius(l) - System.Math.Abs(dist);
                if (overlap <= -margin)
                    return;
                // Face axes are preferred unless an edge axis is clearly shallower.
                float score = k < 6 ? overlap : overlap * 1.05f + 1e-3f;
                if (score < best)
                {
                    best = score;
                    bestAxis = dist >= 0 ? l : -l;
                }
            }
            Vector3 n = bestAxis;
            float aMin = Vector3.Dot(ca, n) - a.ProjectedRadius(n);
            float bMax = Vector3.Dot(cb, n) + b.ProjectedRadius(n);
            int start = result.Count;
            foreach (Vector3 v in a.GetCorners())
                if (b.Contains(v, margin))
                {
                    float depth = bMax - Vector3.Dot(v, n);
                    if (depth > -margin)
                        result.Add(new ContactPoint(v, n, depth));
                }
            foreach (Vector3 v in b.GetCorners())
                if (a.Contains(v, margin))
                {
                    float depth = Vector3.Dot(v, n) - aMin;
                    if (depth > -margin)
                        result.Add(new ContactPoint(v, n, depth));
                }
            if (result.Count == start)
            {
                // Edge on edge: between the two nearest features.
                Vector3 pa = Support(a.GetCorners(), -n), pb = Support(b.GetCorners(), n);
                result.Add(new ContactPoint((pa + pb) * 0.5f, n, bMax - aMin));
            }
        }

        /// <summary>The mean of the points furthest along dir.</summary>
        private static Vector3 Support(Vector3[] points, Vector3 dir)
        {
            float max = float.MinValue;
            foreach (Vector3 p in points) max = System.Math.Max(max, Vector3.Dot(p, dir));
            Vector3 sum = Vector3.Zero; int count = 0;
            foreach (Vector3 p in points)
                if (Vector3.Dot(p, dir) >= max - 1e-3f) { sum += p; count++; }
            return sum / count;
        }

        public static void BoxPlane(Box box, Geometry.Plane plane, List<ContactPoint> result, float margin)
        {
            Vector3 n = plane.Normal;
            foreach (Vector3 v in box.GetCorners())
            {
                float depth = -plane.Distance(v);
                if (depth > -margin)
                    result.Add(new ContactPoint(v, n, depth));
            }
        }

        public static void BoxMesh(Box box, TriangleMesh mesh, List<ContactPoint> result, float margin)
        {
            BoundingBox bb = box.GetBoundingBox();
            Vector3 e = new Vector3(margin);
            bb = new BoundingBox(bb.Min - e, bb.Max + e);
            Vector3 centre = box.GetCentre();
            Vector3[] corners = box.GetCorners();
            for (int i = 0; i < mesh.TriangleCount; i++)
            {
                if (!mesh.TriangleOverlaps(i, bb))
                    continue;
                Vector3 a, b, c, rawNormal;
                if (!mesh.GetTriangle(i, out a, out b, out c, out rawNormal))
                    continue;
                Vector3 tn = Vector3.Dot(centre - a, rawNormal) >= 0 ? rawNormal : -rawNormal;
                Vector3[] tri = { a, b, c };
                // Separating axes: the face, the box axes and the edge crossings.
                List<Vector3> axes = new List<Vector3>(13);
                axes.Add(tn);
                for (int k = 0; k < 3; k++) axes.Add(box.Axis(k));
                for (int k = 0; k < 3; k++)
                    for (int j = 0; j < 3; j++)
                    {
                        Vector3 x = Vector3.Cross(box.Axis(k), tri[(j + 1) % 3] - tri[j]);
                        if (x.LengthSquared() > 1e-8f)
                            axes.Add(Vector3.Normalize(x));
                    }
                bool separated = false;
                float best = float.MaxValue;
                Vector3 n = tn;
                for (int k = 0; k < axes.Count && !separated; k++)
                {
                    Vector3 l = axes[k];
                    float bc = Vector3.Dot(centre, l), br = box.ProjectedRadius(l);
                    float t0 = Vector3.Dot(a, l), t1 = Vector3.Dot(b, l), t2 = Vector3.Dot(c, l);
                    float tMin = System.Math.Min(t0, System.Math.Min(t1, t2)), tMax = System.Math.Max(t0, System.Math.Max(t1, t2));
                    float up = tMax - (bc - br);   // moving the box along +l by this clears it
                    float down = (bc + br) - tMin; // moving it along -l by this clears it
                    float overlap = System.Math.Min(up, down);
                    if (overlap <= -margin) { separated = true; break; }
                    if (k == 0)
                    {
                        // The face normal points to the box's side: only "up" counts.
                        overlap = up;
                    }
                    float score = k == 0 ? overlap : overlap * 1.05f + 1e-3f;
                    if (score < best)
                    {
                        best = score;
                        n = (k == 0 || up <= down) ? l : -l;
                    }
                }
                if (separated)
                    continue;
                float triTop = System.Math.Max(Vector3.Dot(a, n), System.Math.Max(Vector3.Dot(b, n), Vector3.Dot(c, n)));
                float boxBottom = Vector3.Dot(centre, n) - box.ProjectedRadius(n);
                int start = result.Count;
                foreach (Vector3 v in corners)
                {
                    float depth = triTop - Vector3.Dot(v, n);
                    if (depth > -margin && InsideTriangle(v, a, b, c, rawNormal))
                        result.Add(new ContactPoint(v, n, depth));
                }
                foreach (Vector3 v in tri)
                    if (box.Contains(v, margin))
                    {
                        float depth = Vector3.Dot(v, n) - boxBottom;
                        if (depth > -margin)
                            result.Add(new ContactPoint(v, n, depth));
                    }
                if (result.Count == start)
                {
                    Vector3 pa = Support(corners, -n), pb = Support(tri, n);
                    result.Add(new ContactPoint((pa + pb) * 0.5f, n, triTop - boxBottom));
                }
            }
        }

        /// <summary>Whether p, projected along the normal, falls inside the triangle.</summary>
        private static bool InsideTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c, Vector3 normal)
        {
            return Vector3.Dot(Vector3.Cross(b - a, p - a), normal) >= 0
                && Vector3.Dot(Vector3.Cross(c - b, p - b), normal) >= 0
                && Vector3.Dot(Vector3.Cross(a - c, p - c), normal) >= 0;
        }

        #endregion

        #region Closest points

        public static Vector3 ClosestPointOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len2 = ab.LengthSquared();
            if (len2 < 1e-12f)
                return a;
            float t = JM.Clamp(Vector3.Dot(p - a, ab) / len2, 0, 1);
            return a + ab * t;
        }

        public static void ClosestPointsSegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2,
            out float s, out float t, out Vector3 c1, out Vector3 c2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = d1.LengthSquared(), e = d2.LengthSquared(), f = Vector3.Dot(d2, r);
            const float eps = 1e-12f;
            if (a <= eps && e <= eps)
            {
                s = t = 0;
            }
            else if (a <= eps)
            {
                s = 0;
                t = JM.Clamp(f / e, 0, 1);
            }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e <= eps)
                {
                    t = 0;
                    s = JM.Clamp(-c / a, 0, 1);
                }
                else
                {
                    float b = Vector3.Dot(d1, d2);
                    float denom = a * e - b * b;
                    s = denom > eps ? JM.Clamp((b * f - c * e) / denom, 0, 1) : 0.5f;
                    t = (b * s + f) / e;
                    if (t < 0) { t = 0; s = JM.Clamp(-c / a, 0, 1); }
                    else if (t > 1) { t = 1; s = JM.Clamp((b - c) / a, 0, 1); }
                }
            }
            c1 = p1 + d1 * s;
            c2 = p2 + d2 * t;
        }

        public static Vector3 ClosestPointOnTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 ab = b - a, ac = c - a, ap = p - a;
            float d1 = Vector3.Dot(ab, ap), d2 = Vector3.Dot(ac, ap);
            if (d1 <= 0 && d2 <= 0) return a;
            Vector3 bp = p - b;
            float d3 = Vector3.Dot(ab, bp), d4 = Vector3.Dot(ac, bp);
            if (d3 >= 0 && d4 <= d3) return b;
            float vc = d1 * d4 - d3 * d2;
            if (vc <= 0 && d1 >= 0 && d3 <= 0)
                return a + ab * (d1 / (d1 - d3));
            Vector3 cp = p - c;
            float d5 = Vector3.Dot(ab, cp), d6 = Vector3.Dot(ac, cp);
            if (d6 >= 0 && d5 <= d6) return c;
            float vb = d5 * d2 - d1 * d6;
            if (vb <= 0 && d2 >= 0 && d6 <= 0)
                return a + ac * (d2 / (d2 - d6));
            float va = d3 * d6 - d5 * d4;
            if (va <= 0 && (d4 - d3) >= 0 && (d5 - d6) >= 0)
                return b + (c - b) * ((d4 - d3) / ((d4 - d3) + (d5 - d6)));
            float denom = 1.0f / (va + vb + vc);
            return a + ab * (vb * denom) + ac * (vc * denom);
        }

        #endregion
    }
}
