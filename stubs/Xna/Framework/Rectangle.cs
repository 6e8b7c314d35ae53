// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): Microsoft.Xna.Framework.Rectangle.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A plain Rectangle value with Contains, Intersects, equality, hashing and text, matching
    /// XNA's results for these; the members XNA also offers, such as Left, Right, Top, Bottom,
    /// Location, Center, Offset and Inflate, are absent from this stub.
    /// </summary>
    [Serializable]
    public struct Rectangle : IEquatable<Rectangle>
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }

        public bool Contains(int x, int y) { return X <= x && x < X + Width && Y <= y && y < Y + Height; }

        public bool Intersects(Rectangle value)
        {
            return value.X < X + Width && X < value.X + value.Width
                && value.Y < Y + Height && Y < value.Y + value.Height;
        }

        public static bool operator ==(Rectangle a, Rectangle b)
        {
            return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        }

        public static bool operator !=(Rectangle a, Rectangle b) { return !(a == b); }
        public bool Equals(Rectangle other) { return this == other; }
        public override bool Equals(object obj) { return obj is Rectangle && this == (Rectangle)obj; }
        public override int GetHashCode() { return X ^ (Y << 8) ^ (Width << 16) ^ (Height << 24); }
        public override string ToString() { return "{X:" + X + " Y:" + Y + " Width:" + Width + " Height:" + Height + "}"; }
    }
}
