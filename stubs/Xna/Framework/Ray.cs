// Part of the XNA Framework stand-in (see shared/STANDIN.md): Microsoft.Xna.Framework.Ray
// (Intersects gives the distance along Direction, in units of its length; 0 when Position is inside).
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Ray : IEquatable<Ray>
    {
        public Vector3 Position;
        public Vector3 Direction;

        public Ray(Vector3 position, Vector3 direction)
        {
            Position = position;
            Direction = direction;
        }

        public float? Intersects(BoundingBox box)
        {
            float tMin = 0f, tMax = float.MaxValue;
            if (!Slab(Position.X, Direction.X, box.Min.X, box.Max.X, ref tMin, ref tMax)) return null;
            if (!Slab(Position.Y, Direction.Y, box.Min.Y, box.Max.Y, ref tMin, ref tMax)) return null;
            if (!Slab(Position.Z, Direction.Z, box.Min.Z, box.Max.Z, ref tMin, ref tMax)) return null;
            return tMin;
        }

        private static bool Slab(float origin, float dir, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(dir) < 1e-10f)
                return origin >= min && origin <= max;
            float inv = 1f / dir;
            float t1 = (min - origin) * inv, t2 = (max - origin) * inv;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            if (t1 > tMin) tMin = t1;
            if (t2 < tMax) tMax = t2;
            return tMin <= tMax;
        }

        public void Intersects(ref BoundingBox box, out float? result) { result = Intersects(box); }

        public float? Intersects(BoundingSphere sphere)
        {
            Vector3 m = sphere.Center - Position;
            float r2 = sphere.Radius * sphere.Radius;
            float mm = m.LengthSquared();
            if (mm <= r2) return 0f;
            float dd = Direction.LengthSquared();
            float b = Vector3.Dot(m, Direction);
            if (b < 0f || dd == 0f) return null;
            float disc = b * b - dd * (mm - r2);
            if (disc < 0f) return null;
            return (b - (float)Math.Sqrt(disc)) / dd;
        }

        public void Intersects(ref BoundingSphere sphere, out float? result) { result = Intersects(sphere); }

        public float? Intersects(Plane plane)
        {
            float den = Vector3.Dot(plane.Normal, Direction);
            float num = -(Vector3.Dot(plane.Normal, Position) + plane.D);
            if (Math.Abs(den) < 1e-10f)
                return null;
            float t = num / den;
            if (t < 0f)
                return null;
            return t;
        }

        public void Intersects(ref Plane plane, out float? result) { result = Intersects(plane); }

        public float? Intersects(BoundingFrustum frustum) { return frustum.Intersects(this); }
        public void Intersects(ref BoundingFrustum frustum, out float? result) { result = frustum.Intersects(this); }

        public static bool operator ==(Ray a, Ray b) { return a.Position == b.Position && a.Direction == b.Direction; }
        public static bool operator !=(Ray a, Ray b) { return !(a == b); }
        public bool Equals(Ray other) { return this == other; }
        public override bool Equals(object obj) { return obj is Ray && this == (Ray)obj; }
        public override int GetHashCode() { return Position.GetHashCode() ^ Direction.GetHashCode(); }
        public override string ToString() { return "{Position:" + Position + " Direction:" + Direction + "}"; }
    }
}
