// Stand-in for the XNA Framework 3.1 GamePadState.
namespace Microsoft.Xna.Framework.Input
{
    public struct GamePadState
    {
        const float Threshold = 0.5f;

        public GamePadState(Vector2 leftThumbStick, Vector2 rightThumbStick, float leftTrigger, float rightTrigger, params Buttons[] buttons)
            : this()
        {
            Buttons all = 0;
            if (buttons != null)
                foreach (Buttons b in buttons) all |= b;
            ThumbSticks = new GamePadThumbSticks(leftThumbStick, rightThumbStick);
            Triggers = new GamePadTriggers(leftTrigger, rightTrigger);
            Buttons = new GamePadButtons(all);
            DPad = new GamePadDPad(
                (all & Input.Buttons.DPadUp) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (all & Input.Buttons.DPadDown) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (all & Input.Buttons.DPadLeft) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (all & Input.Buttons.DPadRight) != 0 ? ButtonState.Pressed : ButtonState.Released);
            IsConnected = true;
        }

        public GamePadButtons Buttons { get; private set; }
        public GamePadDPad DPad { get; private set; }
        public GamePadThumbSticks ThumbSticks { get; private set; }
        public GamePadTriggers Triggers { get; private set; }
        public bool IsConnected { get; internal set; }
        public int PacketNumber { get; internal set; }

        public bool IsButtonDown(Buttons button)
        {
            Buttons down = Buttons.Value;
            if (DPad.Up == ButtonState.Pressed) down |= Input.Buttons.DPadUp;
            if (DPad.Down == ButtonState.Pressed) down |= Input.Buttons.DPadDown;
            if (DPad.Left == ButtonState.Pressed) down |= Input.Buttons.DPadLeft;
            if (DPad.Right == ButtonState.Pressed) down |= Input.Buttons.DPadRight;
            if (Triggers.Left > Threshold) down |= Input.Buttons.LeftTrigger;
            if (Triggers.Right > Threshold) down |= Input.Buttons.RightTrigger;
            Vector2 l = ThumbSticks.Left, r = ThumbSticks.Right;
            if (l.Y > Threshold) down |= Input.Buttons.LeftThumbstickUp;
            if (l.Y < -Threshold) down |= Input.Buttons.LeftThumbstickDown;
            if (l.X > Threshold) down |= Input.Buttons.LeftThumbstickRight;
            if (l.X < -Threshold) down |= Input.Buttons.LeftThumbstickLeft;
            if (r.Y > Threshold) down |= Input.Buttons.RightThumbstickUp;
            if (r.Y < -Threshold) down |= Input.Buttons.RightThumbstickDown;
            if (r.X > Threshold) down |= Input.Buttons.RightThumbstickRight;
            if (r.X < -Threshold) down |= Input.Buttons.RightThumbstickLeft;
            return (down & button) == button;
        }

        public bool IsButtonUp(Buttons button)
        {
            return !IsButtonDown(button);
        }

        public static bool operator ==(GamePadState a, GamePadState b)
        {
            return a.IsConnected == b.IsConnected && a.Buttons == b.Buttons && a.DPad == b.DPad && a.ThumbSticks == b.ThumbSticks && a.Triggers == b.Triggers;
        }

        public static bool operator !=(GamePadState a, GamePadState b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is GamePadState && this == (GamePadState)obj;
        }

        public override int GetHashCode()
        {
            return Buttons.GetHashCode() ^ DPad.GetHashCode() ^ ThumbSticks.GetHashCode() ^ Triggers.GetHashCode();
        }
    }
}
