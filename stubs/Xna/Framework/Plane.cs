// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): Microsoft.Xna.Framework.Plane
// (points p with Dot(Normal, p) + D = 0; Front is the side the normal points to).
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Plane : IEquatable<Plane>
    {
        public Vector3 Normal;
        public float D;

        public Plane(float a, float b, float c, float d)
        {
            Normal = new Vector3(a, b, c);
            D = d;
        }

        public float DotCoordinate(Vector3 value) { return Vector3.Dot(Normal, value) + D; }

        public void Normalize()
        {
            float len = Normal.Length();
            // A zero-length normal leaves the plane unchanged in this stub, unlike XNA, which
            // still divides by the length and gives non-finite values.
            if (len == 0f) return;
            float inv = 1f / len;
            Normal *= inv;
            D *= inv;
        }

        public static bool operator ==(Plane a, Plane b) { return a.Normal == b.Normal && a.D == b.D; }
        public static bool operator !=(Plane a, Plane b) { return !(a == b); }
        public bool Equals(Plane other) { return this == other; }
        public override bool Equals(object obj) { return obj is Plane && this == (Plane)obj; }
        public override int GetHashCode() { return Normal.GetHashCode() ^ D.GetHashCode(); }

        public override string ToString()
        {
            return "{Normal:" + Normal + " D:" + D.ToString(CultureInfo.CurrentCulture) + "}";
        }
    }
}
