// Part of the JigLibX stand-in (stubs/JigLibX): a line segment (origin and delta), as JigLibX.Geometry.Segment.
using Microsoft.Xna.Framework;

namespace JigLibX.Geometry
{
    /// <summary>
    /// The points Origin + t * Delta for t from 0 to 1.
    /// </summary>
    public struct Segment
    {
        public Vector3 Origin;
        public Vector3 Delta;

        public Segment(Vector3 origin, Vector3 delta)
        {
            Origin = origin;
            Delta = delta;
        }

        internal Vector3 GetPoint(float t)
        {
            return Origin + Delta * t;
        }

        internal Vector3 GetEnd()
        {
            return Origin + Delta;
        }
    }
}
