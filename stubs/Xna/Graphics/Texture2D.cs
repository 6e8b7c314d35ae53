// Stand-in for the XNA Framework 3.1 Texture2D: a size, a format and the data set into it; nothing is rasterized.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Texture2D : Texture
    {
        readonly ResourceData data = new ResourceData();

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : this(graphicsDevice, width, height, 1, TextureUsage.None, SurfaceFormat.Color) { }

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, TextureUsage usage, SurfaceFormat format)
        {
            GraphicsDevice = graphicsDevice;
            Width = width;
            Height = height;
            LevelCount = Math.Max(1, numberLevels);
            TextureUsage = usage;
            Format = format;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public SurfaceFormat Format { get; private set; }

        /// <summary>Writes the pixels kept (blank when nothing was set) as a PNG file; Png only.</summary>
        public void Save(string filename, ImageFileFormat format)
        {
            if (format != ImageFileFormat.Png) throw new NotSupportedException("The stand-in saves Png only.");
            Color[] pixels = new Color[Width * Height];
            GetData(pixels);
            PngWriter.Write(filename, Width, Height, pixels);
        }

        public void GetData<T>(T[] data) where T : struct
        {
            GetData(0, null, data, 0, data.Length);
        }

        /// <summary>
        /// The level argument is ignored, unlike XNA, which reads that mipmap level. Each rectangle
        /// row starts at pixel (Y + row) * Width + X, so rect (2,1,3,2) on a 4-wide texture reads
        /// pixels 6–8 and 10–12.
        /// </summary>
        public void GetData<T>(int level, Rectangle? rect, T[] data, int startIndex, int elementCount) where T : struct
        {
            int size = ResourceData.SizeOf<T>();
            if (rect == null)
            {
                this.data.Get(0, data, startIndex, elementCount);
                return;
            }
            Rectangle r = rect.Value;
            for (int row = 0; row < r.Height && (row * r.Width) < elementCount; row++)
                this.data.Get(((r.Y + row) * Width + r.X) * size, data, startIndex + row * r.Width, Math.Min(r.Width, elementCount - row * r.Width));
        }
    }
}
