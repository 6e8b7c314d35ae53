// Stand-in for the XNA Framework 3.1 game pad state parts: GamePadButtons, GamePadDPad, GamePadThumbSticks, GamePadTriggers.
namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// XNA also gives BigButton, LeftStick and RightStick properties, which this stub lacks, though
    /// those flags can still be held in the value.
    /// </summary>
    public struct GamePadButtons
    {
        readonly Buttons buttons;

        public GamePadButtons(Buttons buttons)
        {
            this.buttons = buttons;
        }

        internal Buttons Value { get { return buttons; } }

        ButtonState Get(Buttons b) { return (buttons & b) != 0 ? ButtonState.Pressed : ButtonState.Released; }

        public ButtonState A { get { return Get(Buttons.A); } }
        public ButtonState B { get { return Get(Buttons.B); } }
        public ButtonState X { get { return Get(Buttons.X); } }
        public ButtonState Y { get { return Get(Buttons.Y); } }
        public ButtonState Back { get { return Get(Buttons.Back); } }
        public ButtonState Start { get { return Get(Buttons.Start); } }
        public ButtonState LeftShoulder { get { return Get(Buttons.LeftShoulder); } }
        public ButtonState RightShoulder { get { return Get(Buttons.RightShoulder); } }

        public static bool operator ==(GamePadButtons a, GamePadButtons b) { return a.buttons == b.buttons; }
        public static bool operator !=(GamePadButtons a, GamePadButtons b) { return a.buttons != b.buttons; }
        public override bool Equals(object obj) { return obj is GamePadButtons && this == (GamePadButtons)obj; }
        public override int GetHashCode() { return (int)buttons; }
    }

    public struct GamePadDPad
    {
        public GamePadDPad(ButtonState upValue, ButtonState downValue, ButtonState leftValue, ButtonState rightValue)
            : this()
        {
            Up = upValue;
            Down = downValue;
            Left = leftValue;
            Right = rightValue;
        }

        public ButtonState Up { get; private set; }
        public ButtonState Down { get; private set; }
        public ButtonState Left { get; private set; }
        public ButtonState Right { get; private set; }

        public static bool operator ==(GamePadDPad a, GamePadDPad b) { return a.Up == b.Up && a.Down == b.Down && a.Left == b.Left && a.Right == b.Right; }
        public static bool operator !=(GamePadDPad a, GamePadDPad b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is GamePadDPad && this == (GamePadDPad)obj; }
        public override int GetHashCode() { return (int)Up | ((int)Down << 1) | ((int)Left << 2) | ((int)Right << 3); }
    }

    public struct GamePadThumbSticks
    {
        public GamePadThumbSticks(Vector2 leftThumbstick, Vector2 rightThumbstick)
            : this()
        {
            Left = Clamp(leftThumbstick);
            Right = Clamp(rightThumbstick);
        }

        static Vector2 Clamp(Vector2 v)
        {
            return new Vector2(v.X < -1 ? -1 : v.X > 1 ? 1 : v.X, v.Y < -1 ? -1 : v.Y > 1 ? 1 : v.Y);
        }

        public Vector2 Left { get; private set; }
        public Vector2 Right { get; private set; }

        public static bool operator ==(GamePadThumbSticks a, GamePadThumbSticks b) { return a.Left == b.Left && a.Right == b.Right; }
        public static bool operator !=(GamePadThumbSticks a, GamePadThumbSticks b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is GamePadThumbSticks && this == (GamePadThumbSticks)obj; }
        public override int GetHashCode() { return Left.GetHashCode() ^ Right.GetHashCode(); }
    }

    public struct GamePadTriggers
    {
        public GamePadTriggers(float leftTrigger, float rightTrigger)
            : this()
        {
            Left = leftTrigger < 0 ? 0 : leftTrigger > 1 ? 1 : leftTrigger;
            Right = rightTrigger < 0 ? 0 : rightTrigger > 1 ? 1 : rightTrigger;
        }

        public float Left { get; private set; }
        public float Right { get; private set; }

        public static bool operator ==(GamePadTriggers a, GamePadTriggers b) { return a.Left == b.Left && a.Right == b.Right; }
        public static bool operator !=(GamePadTriggers a, GamePadTriggers b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is GamePadTriggers && this == (GamePadTriggers)obj; }
        public override int GetHashCode() { return Left.GetHashCode() ^ Right.GetHashCode(); }
    }
}
