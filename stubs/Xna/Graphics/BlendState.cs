// Stand-in for the XNA Framework 4.0 BlendState, for the 4.0 form SpriteBatch.Begin(SpriteSortMode, BlendState) that SpacePC calls.
namespace Microsoft.Xna.Framework.Graphics
{
    public class BlendState
    {
        public static readonly BlendState Additive = new BlendState("BlendState.Additive");
        public static readonly BlendState Opaque = new BlendState("BlendState.Opaque");

        public BlendState() { }

        BlendState(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
