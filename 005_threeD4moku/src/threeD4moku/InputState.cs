/*
 * Keeps the current and previous frame's state of the keyboard and four gamepads, so that a new
 * press can be told from a held one. Update must run once per frame before any query, since it
 * shifts current into last and reads fresh state. The menu queries accept any pad. The play
 * queries look at one player's pad and treat a left-stick crossing of 0.5 like a D-pad press.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace threeD4moku
{
    /// <summary>
    /// キーボードと４つのパッドの状態を毎フレーム読み、前のフレームと比べて「押した瞬間」を判定する。
    /// </summary>
    public class InputState
    {
        /// <summary>
        /// Both pad arrays are indexed by PlayerIndex cast to int, so slots 0 to 3 match
        /// PlayerIndex.One to Four.
        /// </summary>
        public const int MaxInputs = 4;

        public KeyboardState CurrentKeyboardState;
        public KeyboardState LastKeyboardState;
        public readonly GamePadState[] CurrentGamePadStates;
        public readonly GamePadState[] LastGamePadStates;

        public InputState()
        {
            CurrentGamePadStates = new GamePadState[MaxInputs];
            LastGamePadStates = new GamePadState[MaxInputs];
        }

        /// <summary>
        /// 最新の入力を読む
        /// </summary>
        public void Update()
        {
            // The copy must come before the read. Reversed, last and current would hold the same
            // state and no new press would ever be seen.
            LastKeyboardState = CurrentKeyboardState;
            CurrentKeyboardState = Keyboard.GetState();

            for (int i = 0; i < MaxInputs; i++)
            {
                LastGamePadStates[i] = CurrentGamePadStates[i];
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        /// <summary>
        /// 決定：Enter かスペース、どれかのパッドの A かスタート
        /// </summary>
        public bool MenuSelect
        {
            get
            {
                if (IsNewKeyPress(Keys.Enter) || IsNewKeyPress(Keys.Space))
                    return true;
                for (int i = 0; i < MaxInputs; i++)
                {
                    if (IsNewButtonPress(Buttons.A, (PlayerIndex)i) ||
                        IsNewButtonPress(Buttons.Start, (PlayerIndex)i))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// キャンセル：Esc、どれかのパッドの B かバック
        /// </summary>
        public bool MenuCancel
        {
            get
            {
                if (IsNewKeyPress(Keys.Escape))
                    return true;
                for (int i = 0; i < MaxInputs; i++)
                {
                    if (IsNewButtonPress(Buttons.B, (PlayerIndex)i) ||
                        IsNewButtonPress(Buttons.Back, (PlayerIndex)i))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// キーが押されている間ずっと true（カメラ操作用）
        /// </summary>
        public bool IsKeyPress(Keys key)
        {
            return CurrentKeyboardState.IsKeyDown(key);
        }

        public bool IsNewKeyPress(Keys key)
        {
            // True only on the frame the key goes down. On the first Update the last state is the
            // default, with no key down, so a key already held then counts once as new.
            return CurrentKeyboardState.IsKeyDown(key) && LastKeyboardState.IsKeyUp(key);
        }

        public bool IsNewButtonPress(Buttons button, PlayerIndex playerIndex)
        {
            int i = (int)playerIndex;
            return CurrentGamePadStates[i].IsButtonDown(button) && LastGamePadStates[i].IsButtonUp(button);
        }

        /// <summary>
        /// そのパッドがつながっているか
        /// </summary>
        public bool ActiveState(PlayerIndex playerIndex)
        {
            return CurrentGamePadStates[(int)playerIndex].IsConnected;
        }

        /// <summary>
        /// 右を押した瞬間（十字キーか左スティック）
        /// </summary>
        public bool IsPlayRight(PlayerIndex playerIndex)
        {
            int i = (int)playerIndex;
            // The stick counts only when it crosses the threshold. Last 0.3 and now 0.8 gives
            // true; the next frame at 0.9, with last 0.8, gives false. Holding the stick therefore
            // moves the cursor one step.
            return IsNewButtonPress(Buttons.DPadRight, playerIndex) ||
                (CurrentGamePadStates[i].ThumbSticks.Left.X > 0.5f && LastGamePadStates[i].ThumbSticks.Left.X <= 0.5f);
        }

        /// <summary>
        /// 左を押した瞬間
        /// </summary>
        public bool IsPlayLeft(PlayerIndex playerIndex)
        {
            int i = (int)playerIndex;
            // This mirrors the right test with the negative threshold. A value of exactly -0.5
            // does not yet count as pushed.
            return IsNewButtonPress(Buttons.DPadLeft, playerIndex) ||
                (CurrentGamePadStates[i].ThumbSticks.Left.X < -0.5f && LastGamePadStates[i].ThumbSticks.Left.X >= -0.5f);
        }

        /// <summary>
        /// 上（奥）を押した瞬間
        /// </summary>
        public bool IsPlayUp(PlayerIndex playerIndex)
        {
            int i = (int)playerIndex;
            return IsNewButtonPress(Buttons.DPadUp, playerIndex) ||
                (CurrentGamePadStates[i].ThumbSticks.Left.Y > 0.5f && LastGamePadStates[i].ThumbSticks.Left.Y <= 0.5f);
        }

        /// <summary>
        /// 下（手前）を押した瞬間
        /// </summary>
        public bool IsPlayDown(PlayerIndex playerIndex)
        {
            int i = (int)playerIndex;
            return IsNewButtonPress(Buttons.DPadDown, playerIndex) ||
                (CurrentGamePadStates[i].ThumbSticks.Left.Y < -0.5f && LastGamePadStates[i].ThumbSticks.Left.Y >= -0.5f);
        }
    }
}
