// Stand-in for XNA 3.1's AvatarAnimationPreset: the built-in avatar animations the project plays.
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum AvatarAnimationPreset
    {
        Celebrate,
        Clap,
        Stand0,
    }
}
