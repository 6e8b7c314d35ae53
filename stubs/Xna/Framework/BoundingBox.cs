// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): Microsoft.Xna.Framework.BoundingBox (axis-aligned).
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

        /// <summary>
        /// A null or short array fails here with NullReferenceException or
        /// IndexOutOfRangeException; XNA's overload checks first and throws ArgumentNullException
        /// or ArgumentOutOfRangeException.
        /// </summary>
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

        public static bool operator ==(BoundingBox a, BoundingBox b) { return a.Min == b.Min && a.Max == b.Max; }
        public static bool operator !=(BoundingBox a, BoundingBox b) { return !(a == b); }
        public bool Equals(BoundingBox other) { return this == other; }
        public override bool Equals(object obj) { return obj is BoundingBox && this == (BoundingBox)obj; }
        public override int GetHashCode() { return Min.GetHashCode() ^ Max.GetHashCode(); }
        public override string ToString() { return "{Min:" + Min + " Max:" + Max + "}"; }
    }
}
