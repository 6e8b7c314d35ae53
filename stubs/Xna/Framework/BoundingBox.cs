// Part of the XNA Framework stand-in (see shared/STANDIN.md): Microsoft.Xna.Framework.BoundingBox (axis-aligned).
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct BoundingBox : IEquatable<BoundingBox>
    {
        public const int CornerCount = 8;

        public Vector3 Min;
        public Vector3 Max;

        public BoundingBox(Vector3 min, Vector3 max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>Near face (Z = Max.Z) first, clockwise from top left, then the far face the same way.</summary>
        public Vector3[] GetCorners()
        {
            Vector3[] corners = new Vector3[CornerCount];
            GetCorners(corners);
            return corners;
        }

        public void GetCorners(Vector3[] corners)
        {
            corners[0] = new Vector3(Min.X, Max.Y, Max.Z);
            corners[1] = new Vector3(Max.X, Max.Y, Max.Z);
            corners[2] = new Vector3(Max.X, Min.Y, Max.Z);
            corners[3] = new Vector3(Min.X, Min.Y, Max.Z);
            corners[4] = new Vector3(Min.X, Max.Y, Min.Z);
            corners[5] = new Vector3(Max.X, Max.Y, Min.Z);
            corners[6] = new Vector3(Max.X, Min.Y, Min.Z);
            corners[7] = new Vector3(Min.X, Min.Y, Min.Z);
        }

        public static BoundingBox CreateMerged(BoundingBox original, BoundingBox additional)
        {
            return new BoundingBox(Vector3.Min(original.Min, additional.Min), Vector3.Max(original.Max, additional.Max));
        }

        public static void CreateMerged(ref BoundingBox original, ref BoundingBox additional, out BoundingBox result) { result = CreateMerged(original, additional); }

        public static BoundingBox CreateFromSphere(BoundingSphere sphere)
        {
            Vector3 r = new Vector3(sphere.Radius);
            return new BoundingBox(sphere.Center - r, sphere.Center + r);
        }

        public static void CreateFromSphere(ref BoundingSphere sphere, out BoundingBox result) { result = CreateFromSphere(sphere); }

        public static BoundingBox CreateFromPoints(IEnumerable<Vector3> points)
        {
            if (points == null) throw new ArgumentNullException("points");
            bool any = false;
            Vector3 min = new Vector3(float.MaxValue), max = new Vector3(float.MinValue);
            foreach (Vector3 p in points)
            {
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
                any = true;
            }
            if (!any) throw new ArgumentException("No points given.", "points");
            return new BoundingBox(min, max);
        }

        public bool Intersects(BoundingBox box)
        {
            return Max.X >= box.Min.X && Min.X <= box.Max.X
                && Max.Y >= box.Min.Y && Min.Y <= box.Max.Y
                && Max.Z >= box.Min.Z && Min.Z <= box.Max.Z;
        }

        public void Intersects(ref BoundingBox box, out bool result) { result = Intersects(box); }

        public bool Intersects(BoundingSphere sphere)
        {
            Vector3 closest = Vector3.Clamp(sphere.Center, Min, Max);
            return Vector3.DistanceSquared(sphere.Center, closest) <= sphere.Radius * sphere.Radius;
        }

        public void Intersects(ref BoundingSphere sphere, out bool result) { result = Intersects(sphere); }

        public PlaneIntersectionType Intersects(Plane plane)
        {
            // the box's corners nearest to and farthest along the plane normal
            Vector3 pos = new Vector3(plane.Normal.X >= 0f ? Max.X : Min.X, plane.Normal.Y >= 0f ? Max.Y : Min.Y, plane.Normal.Z >= 0f ? Max.Z : Min.Z);
            Vector3 neg = new Vector3(plane.Normal.X >= 0f ? Min.X : Max.X, plane.Normal.Y >= 0f ? Min.Y : Max.Y, plane.Normal.Z >= 0f ? Min.Z : Max.Z);
            if (plane.DotCoordinate(neg) > 0f) return PlaneIntersectionType.Front;
            if (plane.DotCoordinate(pos) < 0f) return PlaneIntersectionType.Back;
            return PlaneIntersectionType.Intersecting;
        }

        public void Intersects(ref Plane plane, out PlaneIntersectionType result) { result = Intersects(plane); }

        public float? Intersects(Ray ray) { return ray.Intersects(this); }
        public void Intersects(ref Ray ray, out float? result) { result = ray.Intersects(this); }
        public bool Intersects(BoundingFrustum frustum) { return frustum.Intersects(this); }

        public ContainmentType Contains(Vector3 point)
        {
            return point.X >= Min.X && point.X <= Max.X && point.Y >= Min.Y && point.Y <= Max.Y && point.Z >= Min.Z && point.Z <= Max.Z
                ? ContainmentType.Contains : ContainmentType.Disjoint;
        }

        public void Contains(ref Vector3 point, out ContainmentType result) { result = Contains(point); }

        public ContainmentType Contains(BoundingBox box)
        {
            if (!Intersects(box)) return ContainmentType.Disjoint;
            if (box.Min.X >= Min.X && box.Max.X <= Max.X && box.Min.Y >= Min.Y && box.Max.Y <= Max.Y && box.Min.Z >= Min.Z && box.Max.Z <= Max.Z)
                return ContainmentType.Contains;
            return ContainmentType.Intersects;
        }

        public void Contains(ref BoundingBox box, out ContainmentType result) { result = Contains(box); }

        public ContainmentType Contains(BoundingSphere sphere)
        {
            if (!Intersects(sphere)) return ContainmentType.Disjoint;
            Vector3 c = sphere.Center;
            float r = sphere.Radius;
            if (c.X - r >= Min.X && c.X + r <= Max.X && c.Y - r >= Min.Y && c.Y + r <= Max.Y && c.Z - r >= Min.Z && c.Z + r <= Max.Z)
                return ContainmentType.Contains;
            return ContainmentType.Intersects;
        }

        public void Contains(ref BoundingSphere sphere, out ContainmentType result) { result = Contains(sphere); }

        public ContainmentType Contains(BoundingFrustum frustum)
        {
            if (!frustum.Intersects(this)) return ContainmentType.Disjoint;
            foreach (Vector3 corner in frustum.GetCorners())
                if (Contains(corner) == ContainmentType.Disjoint) return ContainmentType.Intersects;
            return ContainmentType.Contains;
        }

        public static bool operator ==(BoundingBox a, BoundingBox b) { return a.Min == b.Min && a.Max == b.Max; }
        public static bool operator !=(BoundingBox a, BoundingBox b) { return !(a == b); }
        public bool Equals(BoundingBox other) { return this == other; }
        public override bool Equals(object obj) { return obj is BoundingBox && this == (BoundingBox)obj; }
        public override int GetHashCode() { return Min.GetHashCode() ^ Max.GetHashCode(); }
        public override string ToString() { return "{Min:" + Min + " Max:" + Max + "}"; }
    }
}
