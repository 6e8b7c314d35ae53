// Part of the XNA Framework stand-in (see shared/STANDIN.md): Microsoft.Xna.Framework.BoundingSphere.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct BoundingSphere : IEquatable<BoundingSphere>
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius)
        {
            if (radius < 0f) throw new ArgumentException("The radius may not be negative.", "radius");
            Center = center;
            Radius = radius;
        }

        /// <summary>The smallest sphere holding both spheres.</summary>
        public static BoundingSphere CreateMerged(BoundingSphere original, BoundingSphere additional)
        {
            Vector3 d = additional.Center - original.Center;
            float dist = d.Length();
            if (dist + additional.Radius <= original.Radius) return original;
            if (dist + original.Radius <= additional.Radius) return additional;
            float radius = (dist + original.Radius + additional.Radius) * 0.5f;
            Vector3 center = original.Center + d * ((radius - original.Radius) / dist);
            BoundingSphere s;
            s.Center = center;
            s.Radius = radius;
            return s;
        }

        public static void CreateMerged(ref BoundingSphere original, ref BoundingSphere additional, out BoundingSphere result) { result = CreateMerged(original, additional); }

        public static BoundingSphere CreateFromBoundingBox(BoundingBox box)
        {
            Vector3 center = (box.Min + box.Max) * 0.5f;
            return new BoundingSphere(center, Vector3.Distance(center, box.Max));
        }

        public static void CreateFromBoundingBox(ref BoundingBox box, out BoundingSphere result) { result = CreateFromBoundingBox(box); }

        /// <summary>A sphere around the points: centred on their bounds, grown to hold every point.</summary>
        public static BoundingSphere CreateFromPoints(IEnumerable<Vector3> points)
        {
            if (points == null) throw new ArgumentNullException("points");
            List<Vector3> list = new List<Vector3>(points);
            if (list.Count == 0) throw new ArgumentException("No points given.", "points");
            // Ritter's method: start from the farthest pair along the first point, then grow.
            Vector3 a = list[0], b = a;
            float best = -1f;
            foreach (Vector3 p in list)
            {
                float d = Vector3.DistanceSquared(a, p);
                if (d > best) { best = d; b = p; }
            }
            Vector3 c = b;
            best = -1f;
            foreach (Vector3 p in list)
            {
                float d = Vector3.DistanceSquared(b, p);
                if (d > best) { best = d; c = p; }
            }
            Vector3 center = (b + c) * 0.5f;
            float radius = (float)Math.Sqrt(best) * 0.5f;
            foreach (Vector3 p in list)
            {
                float d = Vector3.Distance(center, p);
                if (d > radius)
                {
                    float newRadius = (radius + d) * 0.5f;
                    center += (p - center) * ((newRadius - radius) / d);
                    radius = newRadius;
                }
            }
            BoundingSphere s;
            s.Center = center;
            s.Radius = radius;
            return s;
        }

        public static BoundingSphere CreateFromFrustum(BoundingFrustum frustum) { return CreateFromPoints(frustum.GetCorners()); }

        /// <summary>Moves the centre by the matrix and scales the radius by its largest axis scale.</summary>
        public BoundingSphere Transform(Matrix matrix)
        {
            float sx = matrix.M11 * matrix.M11 + matrix.M12 * matrix.M12 + matrix.M13 * matrix.M13;
            float sy = matrix.M21 * matrix.M21 + matrix.M22 * matrix.M22 + matrix.M23 * matrix.M23;
            float sz = matrix.M31 * matrix.M31 + matrix.M32 * matrix.M32 + matrix.M33 * matrix.M33;
            BoundingSphere s;
            s.Center = Vector3.Transform(Center, matrix);
            s.Radius = Radius * (float)Math.Sqrt(Math.Max(sx, Math.Max(sy, sz)));
            return s;
        }

        public void Transform(ref Matrix matrix, out BoundingSphere result) { result = Transform(matrix); }

        public bool Intersects(BoundingSphere sphere)
        {
            float r = Radius + sphere.Radius;
            return Vector3.DistanceSquared(Center, sphere.Center) <= r * r;
        }

        public void Intersects(ref BoundingSphere sphere, out bool result) { result = Intersects(sphere); }
        public bool Intersects(BoundingBox box) { return box.Intersects(this); }
        public void Intersects(ref BoundingBox box, out bool result) { result = box.Intersects(this); }
        public float? Intersects(Ray ray) { return ray.Intersects(this); }
        public void Intersects(ref Ray ray, out float? result) { result = ray.Intersects(this); }
        public bool Intersects(BoundingFrustum frustum) { return frustum.Intersects(this); }

        public PlaneIntersectionType Intersects(Plane plane)
        {
            float d = plane.DotCoordinate(Center);
            if (d > Radius) return PlaneIntersectionType.Front;
            if (d < -Radius) return PlaneIntersectionType.Back;
            return PlaneIntersectionType.Intersecting;
        }

        public void Intersects(ref Plane plane, out PlaneIntersectionType result) { result = Intersects(plane); }

        public ContainmentType Contains(Vector3 point)
        {
            return Vector3.DistanceSquared(Center, point) <= Radius * Radius ? ContainmentType.Contains : ContainmentType.Disjoint;
        }

        public void Contains(ref Vector3 point, out ContainmentType result) { result = Contains(point); }

        public ContainmentType Contains(BoundingSphere sphere)
        {
            float dist = Vector3.Distance(Center, sphere.Center);
            if (dist > Radius + sphere.Radius) return ContainmentType.Disjoint;
            if (dist + sphere.Radius <= Radius) return ContainmentType.Contains;
            return ContainmentType.Intersects;
        }

        public void Contains(ref BoundingSphere sphere, out ContainmentType result) { result = Contains(sphere); }

        public ContainmentType Contains(BoundingBox box)
        {
            if (!box.Intersects(this)) return ContainmentType.Disjoint;
            foreach (Vector3 corner in box.GetCorners())
                if (Contains(corner) == ContainmentType.Disjoint) return ContainmentType.Intersects;
            return ContainmentType.Contains;
        }

        public void Contains(ref BoundingBox box, out ContainmentType result) { result = Contains(box); }

        public ContainmentType Contains(BoundingFrustum frustum)
        {
            if (!frustum.Intersects(this)) return ContainmentType.Disjoint;
            foreach (Vector3 corner in frustum.GetCorners())
                if (Contains(corner) == ContainmentType.Disjoint) return ContainmentType.Intersects;
            return ContainmentType.Contains;
        }

        public static bool operator ==(BoundingSphere a, BoundingSphere b) { return a.Center == b.Center && a.Radius == b.Radius; }
        public static bool operator !=(BoundingSphere a, BoundingSphere b) { return !(a == b); }
        public bool Equals(BoundingSphere other) { return this == other; }
        public override bool Equals(object obj) { return obj is BoundingSphere && this == (BoundingSphere)obj; }
        public override int GetHashCode() { return Center.GetHashCode() ^ Radius.GetHashCode(); }
        public override string ToString() { return "{Center:" + Center + " Radius:" + Radius.ToString(CultureInfo.CurrentCulture) + "}"; }
    }
}
