// Stand-in for the XNA Framework 3.1 ButtonState enumeration.
namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState
    {
        Released = 0,
        Pressed = 1
    }
}
