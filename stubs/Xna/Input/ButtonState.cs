// Stand-in for the XNA Framework 3.1 ButtonState and KeyState enumerations.
namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState
    {
        Released = 0,
        Pressed = 1
    }

    public enum KeyState
    {
        Up = 0,
        Down = 1
    }
}
