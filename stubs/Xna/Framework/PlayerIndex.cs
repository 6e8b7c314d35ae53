// Stand-in for the XNA Framework 3.1 PlayerIndex enumeration.
namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3
    }
}
