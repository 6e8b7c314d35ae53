// Stand-in for the XNA Framework 3.1 ImageFileFormat (Texture2D.Save); the stand-in writes Png.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum ImageFileFormat
    {
        Png = 3
    }
}
