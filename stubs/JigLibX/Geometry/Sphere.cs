// Part of the JigLibX stand-in (stubs/JigLibX): the sphere collision shape, as JigLibX.Geometry.Sphere.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JigLibX.Math;

namespace JigLibX.Geometry
{
    public class Sphere : Primitive
    {
        private float radius;

        public Sphere(Vector3 pos, float radius)
        {
            transform.Position = pos;
            this.radius = radius;
        }

        /// <summary>
        /// JigLibX's Sphere makes Position public, but this stub makes it internal.
        /// </summary>
        internal Vector3 Position
        {
            get { return transform.Position; }
            set { transform.Position = value; }
        }

        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        internal override Primitive Clone()
        {
            Sphere s = new Sphere(transform.Position, radius);
            s.transform = transform;
            return s;
        }

        internal override float GetVolume(PrimitiveProperties.MassDistributionEnum distribution)
        {
            if (distribution == PrimitiveProperties.MassDistributionEnum.Shell)
                return 4.0f * MathHelper.Pi * radius * radius;
            return (4.0f / 3.0f) * MathHelper.Pi * radius * radius * radius;
        }

        internal override void GetMassProperties(PrimitiveProperties.MassDistributionEnum distribution, float mass,
            out Vector3 centreOfMass, out Matrix inertiaAboutCentre)
        {
            float k = distribution == PrimitiveProperties.MassDistributionEnum.Shell ? 2.0f / 3.0f : 2.0f / 5.0f;
            float i = k * mass * radius * radius;
            centreOfMass = transform.Position;
            inertiaAboutCentre = JM.Diagonal(i, i, i);
        }

        internal override BoundingBox GetBoundingBox()
        {
            Vector3 r = new Vector3(radius);
            return new BoundingBox(transform.Position - r, transform.Position + r);
        }

        internal override bool SegmentIntersect(out float frac, out Vector3 pos, out Vector3 normal, Segment seg)
        {
            return SegmentSphere(out frac, out pos, out normal, seg, transform.Position, radius);
        }

        internal static bool SegmentSphere(out float frac, out Vector3 pos, out Vector3 normal, Segment seg, Vector3 centre, float radius)
        {
            frac = 0; pos = Vector3.Zero; normal = Vector3.Zero;
            Vector3 m = seg.Origin - centre;
            float c = m.LengthSquared() - radius * radius;
            if (c <= 0)
            {
                // The segment starts inside.
                frac = 0;
                pos = seg.Origin;
                normal = m.LengthSquared() > JM.Epsilon ? Vector3.Normalize(m) : -SafeNormal(seg.Delta);
                return true;
            }
            float a = seg.Delta.LengthSquared();
            if (a < JM.Epsilon * JM.Epsilon)
                return false;
            float b = Vector3.Dot(m, seg.Delta);
            if (b > 0)
                return false;
            float disc = b * b - a * c;
            if (disc < 0)
                return false;
            float t = (-b - (float)System.Math.Sqrt(disc)) / a;
            if (t < 0 || t > 1)
                return false;
            frac = t;
            pos = seg.GetPoint(t);
            normal = Vector3.Normalize(pos - centre);
            return true;
        }

        internal static Vector3 SafeNormal(Vector3 v)
        {
            return v.LengthSquared() > JM.Epsilon * JM.Epsilon ? Vector3.Normalize(v) : Vector3.Up;
        }

        internal override void AddWireframe(List<Vector3> points)
        {
            AddCircle(points, transform.Position, Vector3.UnitX, Vector3.UnitY, radius);
            AddCircle(points, transform.Position, Vector3.UnitY, Vector3.UnitZ, radius);
            AddCircle(points, transform.Position, Vector3.UnitZ, Vector3.UnitX, radius);
        }

        internal static void AddCircle(List<Vector3> points, Vector3 centre, Vector3 u, Vector3 v, float radius)
        {
            for (int i = 0; i <= 16; i++)
            {
                float a = MathHelper.TwoPi * i / 16;
                points.Add(centre + (u * (float)System.Math.Cos(a) + v * (float)System.Math.Sin(a)) * radius);
            }
        }
    }
}
