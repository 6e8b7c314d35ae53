// Part of the JigLibX stand-in (stubs/JigLibX): the capsule collision shape, as JigLibX.Geometry.Capsule.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JigLibX.Math;

namespace JigLibX.Geometry
{
    /// <summary>
    /// A capsule: every point within Radius of the segment that starts at Position and runs
    /// Length along the orientation's own Z axis (so a quarter turn about X makes it upright).
    /// </summary>
    public class Capsule : Primitive
    {
        private float radius;
        private float length;

        public Capsule(Vector3 pos, Matrix orient, float radius, float length)
        {
            transform = new Transform(pos, orient);
            this.radius = radius;
            this.length = length;
        }

        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        public float Length
        {
            get { return length; }
            set { length = value; }
        }

        /// <summary>
        /// Clone is public in JigLibX but internal in this stub.
        /// </summary>
        internal override Primitive Clone()
        {
            return new Capsule(transform.Position, transform.Orientation, radius, length);
        }

        internal Vector3 AxisDir { get { return JM.Axis(transform.Orientation, 2); } }
        internal Vector3 End0 { get { return transform.Position; } }
        internal Vector3 End1 { get { return transform.Position + AxisDir * length; } }

        /// <summary>
        /// JigLibX has a parameterless GetVolume and a separate GetSurfaceArea. This stub uses one
        /// method for both and returns the surface area for Shell.
        /// </summary>
        internal override float GetVolume(PrimitiveProperties.MassDistributionEnum distribution)
        {
            if (distribution == PrimitiveProperties.MassDistributionEnum.Shell)
                return MathHelper.TwoPi * radius * length + 4.0f * MathHelper.Pi * radius * radius;
            return MathHelper.Pi * radius * radius * length + (4.0f / 3.0f) * MathHelper.Pi * radius * radius * radius;
        }

        internal override void GetMassProperties(PrimitiveProperties.MassDistributionEnum distribution, float mass,
            out Vector3 centreOfMass, out Matrix inertiaAboutCentre)
        {
            // A cylinder and two half spheres, sharing the mass by volume.
            float r = radius, l = length;
            float vc = MathHelper.Pi * r * r * l, vs = (4.0f / 3.0f) * MathHelper.Pi * r * r * r;
            float mc = (vc + vs) > 0 ? mass * vc / (vc + vs) : 0, ms = mass - mc;
            float along = mc * r * r / 2 + ms * 0.4f * r * r;
            float off = l / 2 + 3 * r / 8;
            float across = mc * (3 * r * r + l * l) / 12 + ms * (0.4f * r * r - (3 * r / 8) * (3 * r / 8) + off * off);
            centreOfMass = transform.Position + AxisDir * (l / 2);
            inertiaAboutCentre = JM.RotateInertia(JM.Diagonal(across, across, along), transform.Orientation);
        }

        internal override BoundingBox GetBoundingBox()
        {
            Vector3 r = new Vector3(radius);
            Vector3 a = End0, b = End1;
            return new BoundingBox(Vector3.Min(a, b) - r, Vector3.Max(a, b) + r);
        }

        internal override bool SegmentIntersect(out float frac, out Vector3 pos, out Vector3 normal, Segment seg)
        {
            frac = float.MaxValue; pos = Vector3.Zero; normal = Vector3.Zero;
            bool hit = false;
            float f; Vector3 p, n;
            Vector3 axis = AxisDir;
            float s0 = JM.Clamp(Vector3.Dot(seg.Origin - End0, axis), 0, length);
            Vector3 inside = seg.Origin - (End0 + axis * s0);
            if (inside.LengthSquared() <= radius * radius)
            {
                // The segment starts inside.
                frac = 0; pos = seg.Origin;
                normal = inside.LengthSquared() > JM.Epsilon ? Vector3.Normalize(inside) : -Sphere.SafeNormal(seg.Delta);
                return true;
            }
            if (Sphere.SegmentSphere(out f, out p, out n, seg, End0, radius) && f < frac) { frac = f; pos = p; normal = n; hit = true; }
            if (Sphere.SegmentSphere(out f, out p, out n, seg, End1, radius) && f < frac) { frac = f; pos = p; normal = n; hit = true; }
            // The side: the infinite cylinder, kept where the foot lies between the two ends.
            Vector3 m = seg.Origin - End0;
            Vector3 dPerp = seg.Delta - axis * Vector3.Dot(seg.Delta, axis);
            Vector3 mPerp = m - axis * Vector3.Dot(m, axis);
            float a = dPerp.LengthSquared(), b = Vector3.Dot(mPerp, dPerp), c = mPerp.LengthSquared() - radius * radius;
            if (a > 1e-12f)
            {
                float disc = b * b - a * c;
                if (disc >= 0)
                {
                    float t = (-b - (float)System.Math.Sqrt(disc)) / a;
                    if (t >= 0 && t <= 1 && t < frac)
                    {
                        Vector3 q = seg.GetPoint(t);
                        float s = Vector3.Dot(q - End0, axis);
                        if (s >= 0 && s <= length)
                        {
                            frac = t; pos = q; hit = true;
                            normal = Sphere.SafeNormal(q - (End0 + axis * s));
                        }
                    }
                }
            }
            if (!hit)
                frac = 0;
            return hit;
        }

        internal override void AddWireframe(List<Vector3> points)
        {
            Vector3 u = JM.Axis(transform.Orientation, 0), v = JM.Axis(transform.Orientation, 1);
            Sphere.AddCircle(points, End0, u, v, radius);
            points.Add(End1 + u * radius);
            Sphere.AddCircle(points, End1, u, v, radius);
            points.Add(End0 + u * radius);
        }
    }
}
