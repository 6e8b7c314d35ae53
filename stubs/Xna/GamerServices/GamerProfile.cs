// Stand-in for XNA's GamerProfile: a local profile's picture is a blank 64x64 texture.
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class GamerProfile
    {
        internal GamerProfile()
        {
            GamerPicture = new Texture2D(null, 64, 64) { Name = "GamerPicture" };
        }

        public Texture2D GamerPicture { get; private set; }
    }
}
