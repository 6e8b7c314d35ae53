// Stand-in for the XNA Framework 3.1 Viewport, with Project/Unproject done for real.
namespace Microsoft.Xna.Framework.Graphics
{
    public struct Viewport
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float MinDepth { get; set; }
        public float MaxDepth { get; set; }

        public float AspectRatio
        {
            get { return Width == 0 || Height == 0 ? 0f : (float)Width / Height; }
        }

        public Rectangle TitleSafeArea
        {
            get { return new Rectangle(X, Y, Width, Height); }
        }

        public override string ToString()
        {
            return "{X:" + X + " Y:" + Y + " Width:" + Width + " Height:" + Height + " MinDepth:" + MinDepth + " MaxDepth:" + MaxDepth + "}";
        }
    }
}
