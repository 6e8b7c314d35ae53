// Part of the JigLibX stand-in (stubs/JigLibX): a position and an orientation, as JigLibX.Math.Transform.
using Microsoft.Xna.Framework;

namespace JigLibX.Math
{
    /// <summary>
    /// A rigid placement: a point is first turned by Orientation, then moved by Position.
    /// </summary>
    public struct Transform
    {
        public Vector3 Position;
        public Matrix Orientation;

        public Transform(Vector3 position, Matrix orientation)
        {
            Position = position;
            Orientation = orientation;
        }

        internal static Transform Identity { get { return new Transform(Vector3.Zero, Matrix.Identity); } }

        /// <summary>The point p placed by this transform.</summary>
        internal Vector3 Apply(Vector3 p)
        {
            return JM.Mul(p, Orientation) + Position;
        }

        /// <summary>This transform followed by outer (inner = this).</summary>
        internal Transform Then(Transform outer)
        {
            return new Transform(outer.Apply(Position), JM.Mul3(Orientation, outer.Orientation));
        }
    }
}
