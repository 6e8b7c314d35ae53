// Part of the JigLibX stand-in (stubs/JigLibX): the infinite plane collision shape, as JigLibX.Geometry.Plane.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JigLibX.Math;

namespace JigLibX.Geometry
{
    /// <summary>
    /// The points p with Dot(Normal, p) + D = 0; everything on the side the normal points away
    /// from is solid.
    /// </summary>
    public class Plane : Primitive
    {
        private Vector3 normal;
        private float d;

        public Plane(Vector3 n, float d)
        {
            normal = Sphere.SafeNormal(n);
            this.d = d;
        }

        /// <summary>The normal in the plane's parent space (its transform applied).</summary>
        internal Vector3 Normal
        {
            get { return JM.Mul(normal, transform.Orientation); }
        }

        /// <summary>The offset in the plane's parent space (its transform applied).</summary>
        internal float D
        {
            get { return -Vector3.Dot(Normal, transform.Apply(-normal * d)); }
        }

        internal override Primitive Clone()
        {
            Plane p = new Plane(normal, d);
            p.transform = transform;
            return p;
        }

        internal float Distance(Vector3 p) { return Vector3.Dot(Normal, p) + D; }

        internal override float GetVolume(PrimitiveProperties.MassDistributionEnum distribution)
        {
            return 0;
        }

        internal override void GetMassProperties(PrimitiveProperties.MassDistributionEnum distribution, float mass,
            out Vector3 centreOfMass, out Matrix inertiaAboutCentre)
        {
            // An endless plane has no finite inertia: it can only be scenery.
            centreOfMass = Vector3.Zero;
            inertiaAboutCentre = JM.Zero3();
        }

        internal override BoundingBox GetBoundingBox()
        {
            Vector3 big = new Vector3(1e9f);
            return new BoundingBox(-big, big);
        }

        internal override bool SegmentIntersect(out float frac, out Vector3 pos, out Vector3 normal, Segment seg)
        {
            frac = 0; pos = Vector3.Zero; normal = Normal;
            float d0 = Distance(seg.Origin);
            if (d0 <= 0)
            {
                pos = seg.Origin;
                return true;
            }
            float dn = Vector3.Dot(Normal, seg.Delta);
            if (dn >= 0)
                return false;
            float t = -d0 / dn;
            if (t > 1)
                return false;
            frac = t;
            pos = seg.GetPoint(t);
            return true;
        }

        internal override void AddWireframe(List<Vector3> points)
        {
            Vector3 n = Normal, u = JM.Perpendicular(n), v = Vector3.Cross(n, u), c = -n * D;
            float s = 10;
            points.Add(c + (u + v) * s); points.Add(c + (u - v) * s); points.Add(c + (-u - v) * s);
            points.Add(c + (-u + v) * s); points.Add(c + (u + v) * s);
        }
    }
}
