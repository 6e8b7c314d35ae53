// Stand-in for the XNA Framework 3.1 Game class (see shared/STANDIN.md): runs frames with no window.
namespace Microsoft.Xna.Framework
{
    public class Game
    {
    }
}
