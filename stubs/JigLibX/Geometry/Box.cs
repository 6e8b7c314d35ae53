// Part of the JigLibX stand-in (stubs/JigLibX): the oriented box collision shape, as JigLibX.Geometry.Box.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JigLibX.Math;

namespace JigLibX.Geometry
{
    /// <summary>
    /// A box placed by its corner: it spans SideLengths along the orientation's own X, Y and Z
    /// axes from Position, so a corner of minus half the side lengths centres it.
    /// </summary>
    public class Box : Primitive
    {
        private Vector3 sideLengths;

        public Box(Vector3 pos, Matrix orient, Vector3 sideLengths)
        {
            transform = new Transform(pos, orient);
            this.sideLengths = sideLengths;
        }

        /// <summary>
        /// JigLibX's Box makes SideLengths public, but this stub makes it internal, so code outside
        /// this assembly cannot read or resize the box through it.
        /// </summary>
        internal Vector3 SideLengths
        {
            get { return sideLengths; }
            set { sideLengths = value; }
        }

        internal Vector3 GetCentre()
        {
            return transform.Position + JM.Mul(sideLengths * 0.5f, transform.Orientation);
        }

        internal override Primitive Clone()
        {
            return new Box(transform.Position, transform.Orientation, sideLengths);
        }

        internal Vector3 HalfSides { get { return sideLengths * 0.5f; } }

        internal Vector3 Axis(int i) { return JM.Axis(transform.Orientation, i); }

        internal static float Comp(Vector3 v, int i) { return i == 0 ? v.X : (i == 1 ? v.Y : v.Z); }

        /// <summary>The eight corners in world (parent) space.</summary>
        internal Vector3[] GetCorners()
        {
            Vector3[] c = new Vector3[8];
            Vector3 ax = Axis(0) * sideLengths.X, ay = Axis(1) * sideLengths.Y, az = Axis(2) * sideLengths.Z;
            Vector3 p = transform.Position;
            c[0] = p; c[1] = p + ax; c[2] = p + ax + ay; c[3] = p + ay;
            c[4] = p + az; c[5] = p + ax + az; c[6] = p + ax + ay + az; c[7] = p + ay + az;
            return c;
        }

        /// <summary>The point of the box nearest to p (p itself when inside).</summary>
        internal Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 centre = GetCentre(), h = HalfSides, d = p - centre, q = centre;
            for (int i = 0; i < 3; i++)
            {
                Vector3 a = Axis(i);
                float hi = Comp(h, i);
                q += a * JM.Clamp(Vector3.Dot(d, a), -hi, hi);
            }
            return q;
        }

        /// <summary>Projection radius of the box on the unit axis n.</summary>
        internal float ProjectedRadius(Vector3 n)
        {
            Vector3 h = HalfSides;
            return System.Math.Abs(Vector3.Dot(Axis(0), n)) * h.X + System.Math.Abs(Vector3.Dot(Axis(1), n)) * h.Y
                + System.Math.Abs(Vector3.Dot(Axis(2), n)) * h.Z;
        }

        internal bool Contains(Vector3 p, float margin)
        {
            Vector3 d = p - GetCentre(), h = HalfSides;
            for (int i = 0; i < 3; i++)
                if (System.Math.Abs(Vector3.Dot(d, Axis(i))) > Comp(h, i) + margin)
                    return false;
            return true;
        }

        /// <summary>For a point inside: the face it is least deep behind, as outward normal and depth.</summary>
        internal void NearestFace(Vector3 p, out Vector3 normal, out float depth)
        {
            Vector3 d = p - GetCentre(), h = HalfSides;
            depth = float.MaxValue; normal = Vector3.Up;
            for (int i = 0; i < 3; i++)
            {
                float x = Vector3.Dot(d, Axis(i));
                float dd = Comp(h, i) - System.Math.Abs(x);
                if (dd < depth)
                {
                    depth = dd;
                    normal = x >= 0 ? Axis(i) : -Axis(i);
                }
            }
        }

        /// <summary>
        /// JigLibX gives each primitive a parameterless GetVolume and a separate GetSurfaceArea.
        /// This stub folds both into one method that returns the surface area when the distribution
        /// is Shell.
        /// </summary>
        internal override float GetVolume(PrimitiveProperties.MassDistributionEnum distribution)
        {
            Vector3 l = sideLengths;
            if (distribution == PrimitiveProperties.MassDistributionEnum.Shell)
                return 2 * (l.X * l.Y + l.Y * l.Z + l.Z * l.X);
            return l.X * l.Y * l.Z;
        }

        /// <summary>
        /// JigLibX's GetMassProperties takes the PrimitiveProperties, turns a density into a mass
        /// itself and hands the mass back as an out value. This stub instead expects the caller to
        /// pass a mass that is already resolved.
        /// </summary>
        internal override void GetMassProperties(PrimitiveProperties.MassDistributionEnum distribution, float mass,
            out Vector3 centreOfMass, out Matrix inertiaAboutCentre)
        {
            float x = sideLengths.X, y = sideLengths.Y, z = sideLengths.Z;
            Matrix local;
            if (distribution == PrimitiveProperties.MassDistributionEnum.Shell)
            {
                // Six plates, each pair carrying mass in proportion to its area.
                float area = GetVolume(distribution);
                float mx = area > 0 ? mass * 2 * y * z / area : 0; // the two faces across X
                float my = area > 0 ? mass * 2 * x * z / area : 0;
                float mz = area > 0 ? mass * 2 * x * y / area : 0;
                float ixx = mx * (y * y + z * z) / 12 + my * (z * z / 12 + y * y / 4) + mz * (y * y / 12 + z * z / 4);
                float iyy = my * (x * x + z * z) / 12 + mx * (z * z / 12 + x * x / 4) + mz * (x * x / 12 + z * z / 4);
                float izz = mz * (x * x + y * y) / 12 + mx * (y * y / 12 + x * x / 4) + my * (x * x / 12 + y * y / 4);
                local = JM.Diagonal(ixx, iyy, izz);
            }
            else
            {
                local = JM.Diagonal(mass * (y * y + z * z) / 12, mass * (x * x + z * z) / 12, mass * (x * x + y * y) / 12);
            }
            centreOfMass = GetCentre();
            inertiaAboutCentre = JM.RotateInertia(local, transform.Orientation);
        }

        internal override BoundingBox GetBoundingBox()
        {
            Vector3 c = GetCentre();
            Vector3 r = new Vector3(ProjectedRadius(Vector3.UnitX), ProjectedRadius(Vector3.UnitY), ProjectedRadius(Vector3.UnitZ));
            return new BoundingBox(c - r, c + r);
        }

        internal override bool SegmentIntersect(out float frac, out Vector3 pos, out Vector3 normal, Segment seg)
        {
            frac = 0; pos = Vector3.Zero; normal = Vector3.Zero;
            Matrix o = transform.Orientation;
            Vector3 lo = JM.MulT(seg.Origin - transform.Position, o);
            Vector3 ld = JM.MulT(seg.Delta, o);
            float tmin = 0, tmax = 1;
            int axis = -1;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = Comp(lo, i), di = Comp(ld, i), li = Comp(sideLengths, i);
                if (System.Math.Abs(di) < 1e-12f)
                {
                    if (oi < 0 || oi > li)
                        return false;
                    continue;
                }
                float t1 = (0 - oi) / di, t2 = (li - oi) / di;
                float s = -1;
                if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax)
                    return false;
            }
            frac = tmin;
            pos = seg.GetPoint(tmin);
            if (axis < 0)
                normal = -Sphere.SafeNormal(seg.Delta); // starts inside
            else
                normal = Axis(axis) * sign;
            return true;
        }

        internal override void AddWireframe(List<Vector3> points)
        {
            Vector3[] c = GetCorners();
            int[] strip = { 0, 1, 2, 3, 0, 4, 5, 6, 7, 4, 5, 1, 2, 6, 7, 3 };
            foreach (int i in strip)
                points.Add(c[i]);
        }
    }
}
