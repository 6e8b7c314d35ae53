/*
 * Keeps two snapshots of each input device so callers can tell a press that began this frame from
 * a key or button that is held. Update shifts the current snapshots into the last ones and polls
 * fresh states, so it must run once per frame before any query; ScreenManager calls it at the
 * start of its own Update. The menu properties combine keyboard keys and pad buttons into single
 * actions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ModShooter.ScreenSystem
{
    /// <summary>
    /// Keyboard, mouse and first game pad, this frame and the last, with the menu actions read from
    /// them. A "new" press is down now and was up the frame before.
    /// </summary>
    public class InputState
    {
        public KeyboardState CurrentKeyboardState { get; private set; }
        public KeyboardState LastKeyboardState { get; private set; }
        public MouseState CurrentMouseState { get; private set; }
        public MouseState LastMouseState { get; private set; }
        public GamePadState CurrentGamePadState { get; private set; }
        public GamePadState LastGamePadState { get; private set; }

        public void Update()
        {
            // Copied before polling; swapping the order would make current and last equal, and no
            // press would ever count as new.
            LastKeyboardState = CurrentKeyboardState;
            LastMouseState = CurrentMouseState;
            LastGamePadState = CurrentGamePadState;

            CurrentKeyboardState = Keyboard.GetState();
            CurrentMouseState = Mouse.GetState();
            CurrentGamePadState = GamePad.GetState(PlayerIndex.One);
        }

        public bool IsNewKeyPress(Keys key)
        {
            return CurrentKeyboardState.IsKeyDown(key) && LastKeyboardState.IsKeyUp(key);
        }

        public bool IsNewButtonPress(Buttons button)
        {
            return CurrentGamePadState.IsButtonDown(button) && LastGamePadState.IsButtonUp(button);
        }

        public bool MenuUp
        {
            get { return IsNewKeyPress(Keys.Up) || IsNewButtonPress(Buttons.DPadUp) || IsNewButtonPress(Buttons.LeftThumbstickUp); }
        }

        public bool MenuDown
        {
            get { return IsNewKeyPress(Keys.Down) || IsNewButtonPress(Buttons.DPadDown) || IsNewButtonPress(Buttons.LeftThumbstickDown); }
        }

        public bool MenuSelect
        {
            // Start appears here and in PauseGame, so one Start press reports both in the same
            // frame.
            get { return IsNewKeyPress(Keys.Space) || IsNewKeyPress(Keys.Enter) || IsNewButtonPress(Buttons.A) || IsNewButtonPress(Buttons.Start); }
        }

        public bool PauseGame
        {
            get { return IsNewKeyPress(Keys.Escape) || IsNewButtonPress(Buttons.Back) || IsNewButtonPress(Buttons.Start); }
        }
    }
}
