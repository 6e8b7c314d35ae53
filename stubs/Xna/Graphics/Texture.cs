// Stand-in for the XNA Framework 3.1 Texture base class.
namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class Texture : GraphicsResource
    {
        public int LevelCount { get; protected set; }
        public TextureUsage TextureUsage { get; protected set; }
        public int LevelOfDetail { get; set; }
    }
}
