// Part of the JigLibX stand-in (stubs/JigLibX): the base of the collision shapes, as JigLibX.Geometry.Primitive.
using Microsoft.Xna.Framework;
using JigLibX.Math;

namespace JigLibX.Geometry
{
    /// <summary>
    /// A collision shape placed by a Transform. A skin keeps its own copy of each shape in body
    /// space and makes world copies from it as the body moves.
    /// </summary>
    public abstract class Primitive
    {
        protected Transform transform = Transform.Identity;

        public virtual Transform Transform
        {
            get { return transform; }
            set { transform = value; }
        }

        internal abstract Primitive Clone();

        /// <summary>The volume (Solid) or surface area (Shell) the mass is spread over.</summary>
        internal abstract float GetVolume(PrimitiveProperties.MassDistributionEnum distribution);

        /// <summary>
        /// Mass, centre of mass and the inertia about the centre of mass, in the primitive's
        /// parent space, for the given mass (already resolved from a density).
        /// </summary>
        internal abstract void GetMassProperties(PrimitiveProperties.MassDistributionEnum distribution, float mass,
            out Vector3 centreOfMass, out Matrix inertiaAboutCentre);

        /// <summary>This shape carried by an outer placement (e.g. a body's): a new primitive.</summary>
        internal Primitive Placed(Transform outer)
        {
            Primitive p = Clone();
            p.Transform = transform.Then(outer);
            return p;
        }

        internal abstract BoundingBox GetBoundingBox();

        /// <summary>The first point of the segment inside this shape, if any.</summary>
        internal abstract bool SegmentIntersect(out float frac, out Vector3 pos, out Vector3 normal, Segment seg);

        /// <summary>Outline as line-strip points, in parent space.</summary>
        internal abstract void AddWireframe(System.Collections.Generic.List<Vector3> points);
    }
}
