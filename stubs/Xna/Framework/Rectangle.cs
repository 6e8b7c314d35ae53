// Part of the XNA Framework stand-in (see shared/STANDIN.md): Microsoft.Xna.Framework.Rectangle.
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Rectangle : IEquatable<Rectangle>
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }

        public static Rectangle Empty { get { return new Rectangle(); } }

        public int Left { get { return X; } }
        public int Right { get { return X + Width; } }
        public int Top { get { return Y; } }
        public int Bottom { get { return Y + Height; } }
        public bool IsEmpty { get { return X == 0 && Y == 0 && Width == 0 && Height == 0; } }

        public Point Location
        {
            get { return new Point(X, Y); }
            set { X = value.X; Y = value.Y; }
        }

        public Point Center { get { return new Point(X + Width / 2, Y + Height / 2); } }

        public bool Contains(int x, int y) { return X <= x && x < X + Width && Y <= y && y < Y + Height; }
        public bool Contains(Point value) { return Contains(value.X, value.Y); }
        public void Contains(ref Point value, out bool result) { result = Contains(value.X, value.Y); }

        public bool Contains(Rectangle value)
        {
            return X <= value.X && value.X + value.Width <= X + Width
                && Y <= value.Y && value.Y + value.Height <= Y + Height;
        }

        public void Contains(ref Rectangle value, out bool result) { result = Contains(value); }

        public bool Intersects(Rectangle value)
        {
            return value.X < X + Width && X < value.X + value.Width
                && value.Y < Y + Height && Y < value.Y + value.Height;
        }

        public void Intersects(ref Rectangle value, out bool result) { result = Intersects(value); }

        public void Offset(int offsetX, int offsetY) { X += offsetX; Y += offsetY; }
        public void Offset(Point amount) { X += amount.X; Y += amount.Y; }

        public void Inflate(int horizontalAmount, int verticalAmount)
        {
            X -= horizontalAmount;
            Y -= verticalAmount;
            Width += horizontalAmount * 2;
            Height += verticalAmount * 2;
        }

        public static Rectangle Intersect(Rectangle value1, Rectangle value2)
        {
            int left = Math.Max(value1.X, value2.X);
            int top = Math.Max(value1.Y, value2.Y);
            int right = Math.Min(value1.X + value1.Width, value2.X + value2.Width);
            int bottom = Math.Min(value1.Y + value1.Height, value2.Y + value2.Height);
            if (right > left && bottom > top)
                return new Rectangle(left, top, right - left, bottom - top);
            return Empty;
        }

        public static void Intersect(ref Rectangle value1, ref Rectangle value2, out Rectangle result) { result = Intersect(value1, value2); }

        public static Rectangle Union(Rectangle value1, Rectangle value2)
        {
            int left = Math.Min(value1.X, value2.X);
            int top = Math.Min(value1.Y, value2.Y);
            int right = Math.Max(value1.X + value1.Width, value2.X + value2.Width);
            int bottom = Math.Max(value1.Y + value1.Height, value2.Y + value2.Height);
            return new Rectangle(left, top, right - left, bottom - top);
        }

        public static void Union(ref Rectangle value1, ref Rectangle value2, out Rectangle result) { result = Union(value1, value2); }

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
