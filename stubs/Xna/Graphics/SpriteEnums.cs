// Stand-in for the XNA Framework 3.1 sprite enumerations: SpriteBlendMode, SpriteSortMode, SaveStateMode, SpriteEffects.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        None = 0,
        AlphaBlend = 1,
        Additive = 2
    }

    /// <summary>
    /// XNA also has Texture and BackToFront, and this stub omits them.
    /// </summary>
    public enum SpriteSortMode
    {
        Deferred = 0,
        Immediate = 1,
        FrontToBack = 4
    }

    public enum SaveStateMode
    {
        None = 0,
        SaveState = 1
    }

    [Flags]
    public enum SpriteEffects
    {
        None = 0,
        FlipHorizontally = 1,
        FlipVertically = 256
    }
}
