// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): Microsoft.Xna.Framework.BoundingSphere.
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

        /// <summary>A sphere around the points: centred on their bounds, grown to hold every point.</summary>
        public static BoundingSphere CreateFromPoints(IEnumerable<Vector3> points)
        {
            if (points == null) throw new ArgumentNullException("points");
            List<Vector3> list = new List<Vector3>(points);
            if (list.Count == 0) throw new ArgumentException("No points given.", "points");
            // Ritter's method: start from the farthest pair along the first point, then grow.
            Vector3 a = list[0], b = a;
            // The sphere grown here holds every point, but it need not be the one XNA returns for
            // the same points, since XNA chooses its starting pair another way.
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

        /// <summary>
        /// Only planes are tested here; XNA's BoundingSphere also has Contains and Intersects for
        /// boxes, frustums, spheres, points and rays, and a Transform method.
        /// </summary>
        public PlaneIntersectionType Intersects(Plane plane)
        {
            float d = plane.DotCoordinate(Center);
            if (d > Radius) return PlaneIntersectionType.Front;
            if (d < -Radius) return PlaneIntersectionType.Back;
            return PlaneIntersectionType.Intersecting;
        }

        public static bool operator ==(BoundingSphere a, BoundingSphere b) { return a.Center == b.Center && a.Radius == b.Radius; }
        public static bool operator !=(BoundingSphere a, BoundingSphere b) { return !(a == b); }
        public bool Equals(BoundingSphere other) { return this == other; }
        public override bool Equals(object obj) { return obj is BoundingSphere && this == (BoundingSphere)obj; }
        public override int GetHashCode() { return Center.GetHashCode() ^ Radius.GetHashCode(); }
        public override string ToString() { return "{Center:" + Center + " Radius:" + Radius.ToString(CultureInfo.CurrentCulture) + "}"; }
    }
}
