// Stand-in for the XNA Framework 3.1 ImageFileFormat (Texture2D.Save); the stand-in writes Png.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum ImageFileFormat
    {
        Bmp = 0,
        Jpg = 1,
        Tga = 2,
        Png = 3,
        Dds = 4,
        Ppm = 5,
        Dib = 6,
        Hdr = 7,
        Pfm = 8
    }
}
