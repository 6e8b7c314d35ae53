// Stand-in for the XNA Framework 3.1 MouseState.
namespace Microsoft.Xna.Framework.Input
{
    public struct MouseState
    {
        public MouseState(int x, int y, int scrollWheel, ButtonState leftButton, ButtonState middleButton, ButtonState rightButton, ButtonState xButton1, ButtonState xButton2)
            : this()
        {
            X = x;
            Y = y;
            ScrollWheelValue = scrollWheel;
            LeftButton = leftButton;
            MiddleButton = middleButton;
            RightButton = rightButton;
            XButton1 = xButton1;
            XButton2 = xButton2;
        }

        public int X { get; internal set; }
        public int Y { get; internal set; }
        public int ScrollWheelValue { get; internal set; }
        public ButtonState LeftButton { get; internal set; }
        public ButtonState MiddleButton { get; internal set; }
        public ButtonState RightButton { get; internal set; }
        public ButtonState XButton1 { get; internal set; }
        public ButtonState XButton2 { get; internal set; }

        public static bool operator ==(MouseState a, MouseState b)
        {
            return a.X == b.X && a.Y == b.Y && a.ScrollWheelValue == b.ScrollWheelValue && a.LeftButton == b.LeftButton
                && a.MiddleButton == b.MiddleButton && a.RightButton == b.RightButton && a.XButton1 == b.XButton1 && a.XButton2 == b.XButton2;
        }

        public static bool operator !=(MouseState a, MouseState b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is MouseState && this == (MouseState)obj;
        }

        public override int GetHashCode()
        {
            return X ^ (Y << 12) ^ (ScrollWheelValue << 4) ^ ((int)LeftButton << 1) ^ ((int)RightButton << 2) ^ ((int)MiddleButton << 3);
        }

        public override string ToString()
        {
            return "{X:" + X + " Y:" + Y + "}";
        }
    }
}
