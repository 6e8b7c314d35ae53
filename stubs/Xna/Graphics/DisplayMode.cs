// Stand-in for the XNA Framework 3.1 DisplayMode.
namespace Microsoft.Xna.Framework.Graphics
{
    public class DisplayMode
    {
        internal DisplayMode(int width, int height, int refreshRate, SurfaceFormat format)
        {
            Width = width;
            Height = height;
            RefreshRate = refreshRate;
            Format = format;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public int RefreshRate { get; private set; }
        public SurfaceFormat Format { get; private set; }
        public float AspectRatio { get { return Height == 0 ? 0 : (float)Width / Height; } }

        public override string ToString()
        {
            return "{Width:" + Width + " Height:" + Height + " Format:" + Format + " RefreshRate:" + RefreshRate + "}";
        }
    }
}
