// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): the scripted input device behind Keyboard, GamePad and Mouse.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// The input device of the stand-in. A script (XNA_INPUT syntax) holds keys, buttons, sticks and the mouse over
    /// ranges of frames: one line per input, <c>FIRST[-LAST] TOKEN...</c>, <c>#</c> starts a comment.
    /// </summary>
    public static class ScriptedInput
    {
        enum Kind { Key, PadButton, PadAxis, MouseButton, MousePosition, MouseWheel }

        class Entry
        {
            public long First, Last;
            public Kind Kind;
            public Keys Key;
            public int Pad;
            public Buttons Button;
            public string Axis;
            public float Value;
            public int X, Y;
        }

        static readonly List<Entry> entries = new List<Entry>();
        static readonly bool[] connected = { true, false, false, false };
        static int frame;
        static bool environmentLoaded;
        static KeyboardState keyboard;
        static readonly GamePadState[] pads = new GamePadState[4];
        static MouseState mouse;
        static int mouseX, mouseY, wheel;
        static KeyboardState? nextKeyboard;
        static readonly GamePadState?[] nextPads = new GamePadState?[4];
        static MouseState? nextMouse;

        static ScriptedInput()
        {
            Compute();
        }

        /// <summary>Frames run so far.</summary>
        public static int Frame { get { return frame; } }

        /// <summary>
        /// Replaces the input script. Frame numbers count from now: 1 is the next frame to run. Pad1 is always
        /// connected; another pad is connected when the script names it.
        /// </summary>
        public static void Load(string scriptText)
        {
            entries.Clear();
            connected[1] = connected[2] = connected[3] = false;
            long baseFrame = frame;
            string[] lines = (scriptText ?? "").Replace("\r", "").Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                int hash = line.IndexOf('#');
                if (hash >= 0) line = line.Substring(0, hash);
                line = line.Trim();
                if (line.Length == 0) continue;
                int space = IndexOfSpace(line);
                string range = space < 0 ? line : line.Substring(0, space);
                string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
                long first, last;
                int dash = range.IndexOf('-', 1);
                try
                {
                    if (dash > 0)
                    {
                        first = long.Parse(range.Substring(0, dash), CultureInfo.InvariantCulture);
                        last = long.Parse(range.Substring(dash + 1), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        first = last = long.Parse(range, CultureInfo.InvariantCulture);
                    }
                }
                catch (FormatException)
                {
                    throw new FormatException("Input script line " + (n + 1) + ": bad frame range '" + range + "'");
                }
                first += baseFrame;
                last += baseFrame;
                while (rest.Length > 0)
                {
                    if (rest.StartsWith("Text=", StringComparison.Ordinal))
                    {
                        AddText(rest.Substring(5), first);
                        break;
                    }
                    space = IndexOfSpace(rest);
                    string token = space < 0 ? rest : rest.Substring(0, space);
                    rest = space < 0 ? "" : rest.Substring(space + 1).Trim();
                    AddToken(token, first, last, n + 1);
                }
            }
            Compute();
        }

        /// <summary>Clears the script and all input: no key, button or stick held, mouse at (0,0), only Pad1 connected.</summary>
        public static void Reset()
        {
            entries.Clear();
            connected[1] = connected[2] = connected[3] = false;
            mouseX = mouseY = wheel = 0;
            nextKeyboard = null;
            nextMouse = null;
            for (int i = 0; i < 4; i++) nextPads[i] = null;
            frame = 0;
            Compute();
        }

        /// <summary>Sets the keyboard directly, now and for the next frame run (then the script rules again).</summary>
        public static void SetKeyboard(KeyboardState state)
        {
            keyboard = state;
            nextKeyboard = state;
        }

        /// <summary>Sets a pad directly, now and for the next frame run (then the script rules again).</summary>
        public static void SetGamePad(PlayerIndex playerIndex, GamePadState state)
        {
            pads[(int)playerIndex] = state;
            nextPads[(int)playerIndex] = state;
        }

        /// <summary>Sets the mouse directly, now and for the next frame run; its position and wheel stay.</summary>
        public static void SetMouse(MouseState state)
        {
            mouseX = state.X;
            mouseY = state.Y;
            wheel = state.ScrollWheelValue;
            mouse = state;
            nextMouse = state;
        }

        internal static KeyboardState KeyboardState { get { return keyboard; } }
        internal static MouseState MouseState { get { return mouse; } }

        internal static GamePadState GetGamePad(PlayerIndex index)
        {
            return pads[(int)index];
        }

        internal static void SetMousePosition(int x, int y)
        {
            mouseX = x;
            mouseY = y;
            mouse.X = x;
            mouse.Y = y;
        }

        /// <summary>Loads the XNA_INPUT file once, at the first frame of the process.</summary>
        internal static void LoadEnvironmentScript()
        {
            if (environmentLoaded) return;
            environmentLoaded = true;
            string path = Environment.GetEnvironmentVariable("XNA_INPUT");
            if (string.IsNullOrEmpty(path)) return;
            Load(File.ReadAllText(path));
        }

        /// <summary>Moves the device to the next frame.</summary>
        internal static void Advance()
        {
            frame++;
            Compute();
            if (nextKeyboard.HasValue) keyboard = nextKeyboard.Value;
            nextKeyboard = null;
            for (int i = 0; i < 4; i++)
            {
                if (nextPads[i].HasValue) pads[i] = nextPads[i].Value;
                nextPads[i] = null;
            }
            if (nextMouse.HasValue) mouse = nextMouse.Value;
            nextMouse = null;
        }

        static int IndexOfSpace(string s)
        {
            for (int i = 0; i < s.Length; i++)
                if (char.IsWhiteSpace(s[i])) return i;
            return -1;
        }

        static void AddToken(string token, long first, long last, int lineNumber)
        {
            Entry e = new Entry { First = first, Last = last };
            string value = null;
            int eq = token.IndexOf('=');
            string name = token;
            if (eq >= 0)
            {
                name = token.Substring(0, eq);
                value = token.Substring(eq + 1);
            }
            try
            {
                if (name == "Mouse" && value != null)
                {
                    string[] xy = value.Split(',');
                    e.Kind = Kind.MousePosition;
                    e.X = int.Parse(xy[0], CultureInfo.InvariantCulture);
                    e.Y = int.Parse(xy[1], CultureInfo.InvariantCulture);
                }
                else if (name == "Mouse.Wheel")
                {
                    e.Kind = Kind.MouseWheel;
                    e.X = int.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (name == "Mouse.Left" || name == "Mouse.Right" || name == "Mouse.Middle")
                {
                    e.Kind = Kind.MouseButton;
                    e.Axis = name.Substring(6);
                }
                else if (name.Length > 5 && name.StartsWith("Pad", StringComparison.Ordinal) && name[4] == '.')
                {
                    int pad = name[3] - '1';
                    if (pad < 0 || pad > 3) throw new FormatException();
                    e.Pad = pad;
                    connected[pad] = true;
                    string part = name.Substring(5);
                    if (value != null)
                    {
                        if (Array.IndexOf(new[] { "LeftX", "LeftY", "RightX", "RightY", "LeftTrigger", "RightTrigger" }, part) < 0)
                            throw new FormatException();
                        e.Kind = Kind.PadAxis;
                        e.Axis = part;
                        e.Value = float.Parse(value, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        e.Kind = Kind.PadButton;
                        e.Button = (Buttons)Enum.Parse(typeof(Buttons), part, false);
                    }
                }
                else if (value == null)
                {
                    e.Kind = Kind.Key;
                    e.Key = (Keys)Enum.Parse(typeof(Keys), name, false);
                    if (!Enum.IsDefined(typeof(Keys), e.Key)) throw new FormatException();
                }
                else
                {
                    throw new FormatException();
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is IndexOutOfRangeException || ex is OverflowException)
            {
                throw new FormatException("Input script line " + lineNumber + ": unknown input '" + token + "'");
            }
            entries.Add(e);
        }

        /// <summary>Types the characters as key presses, one a frame; a repeated key is released for a frame between.</summary>
        static void AddText(string text, long first)
        {
            long f = first;
            Keys previous = Keys.None;
            foreach (char c in text)
            {
                bool shift;
                Keys key = KeyOf(c, out shift);
                if (key == Keys.None) continue;
                if (key == previous) f++;
                entries.Add(new Entry { First = f, Last = f, Kind = Kind.Key, Key = key });
                if (shift) entries.Add(new Entry { First = f, Last = f, Kind = Kind.Key, Key = Keys.LeftShift });
                previous = key;
                f++;
            }
        }

        static Keys KeyOf(char c, out bool shift)
        {
            shift = false;
            if (c >= 'a' && c <= 'z') return Keys.A + (c - 'a');
            if (c >= 'A' && c <= 'Z') { shift = true; return Keys.A + (c - 'A'); }
            if (c >= '0' && c <= '9') return Keys.D0 + (c - '0');
            const string plain = " .,-=;/'[]\\`";
            Keys[] plainKeys = { Keys.Space, Keys.OemPeriod, Keys.OemComma, Keys.OemMinus, Keys.OemPlus, Keys.OemSemicolon, Keys.OemQuestion, Keys.OemQuotes, Keys.OemOpenBrackets, Keys.OemCloseBrackets, Keys.OemPipe, Keys.OemTilde };
            int i = plain.IndexOf(c);
            if (i >= 0) return plainKeys[i];
            const string shifted = ")!@#$%^&*(><_+:?\"{}|~";
            Keys[] shiftedKeys = { Keys.D0, Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5, Keys.D6, Keys.D7, Keys.D8, Keys.D9, Keys.OemPeriod, Keys.OemComma, Keys.OemMinus, Keys.OemPlus, Keys.OemSemicolon, Keys.OemQuestion, Keys.OemQuotes, Keys.OemOpenBrackets, Keys.OemCloseBrackets, Keys.OemPipe, Keys.OemTilde };
            i = shifted.IndexOf(c);
            if (i >= 0) { shift = true; return shiftedKeys[i]; }
            return Keys.None;
        }

        static void Compute()
        {
            List<Keys> keys = new List<Keys>();
            Buttons[] buttons = new Buttons[4];
            float[,] axes = new float[4, 6];
            bool left = false, right = false, middle = false;
            foreach (Entry e in entries)
            {
                if (e.Kind == Kind.MousePosition || e.Kind == Kind.MouseWheel)
                {
                    if (e.First != frame) continue;
                    if (e.Kind == Kind.MousePosition) { mouseX = e.X; mouseY = e.Y; }
                    else wheel = e.X;
                    continue;
                }
                if (frame < e.First || frame > e.Last) continue;
                switch (e.Kind)
                {
                    case Kind.Key: keys.Add(e.Key); break;
                    case Kind.PadButton: buttons[e.Pad] |= e.Button; break;
                    case Kind.PadAxis:
                        axes[e.Pad, Array.IndexOf(new[] { "LeftX", "LeftY", "RightX", "RightY", "LeftTrigger", "RightTrigger" }, e.Axis)] = e.Value;
                        break;
                    case Kind.MouseButton:
                        if (e.Axis == "Left") left = true;
                        else if (e.Axis == "Right") right = true;
                        else middle = true;
                        break;
                }
            }
            keyboard = new KeyboardState(keys.ToArray());
            for (int p = 0; p < 4; p++)
            {
                if (!connected[p])
                {
                    pads[p] = new GamePadState();
                    continue;
                }
                Buttons b = buttons[p];
                float lx = axes[p, 0], ly = axes[p, 1], rx = axes[p, 2], ry = axes[p, 3], lt = axes[p, 4], rt = axes[p, 5];
                if ((b & Buttons.LeftThumbstickLeft) != 0) lx = -1;
                if ((b & Buttons.LeftThumbstickRight) != 0) lx = 1;
                if ((b & Buttons.LeftThumbstickUp) != 0) ly = 1;
                if ((b & Buttons.LeftThumbstickDown) != 0) ly = -1;
                if ((b & Buttons.RightThumbstickLeft) != 0) rx = -1;
                if ((b & Buttons.RightThumbstickRight) != 0) rx = 1;
                if ((b & Buttons.RightThumbstickUp) != 0) ry = 1;
                if ((b & Buttons.RightThumbstickDown) != 0) ry = -1;
                if ((b & Buttons.LeftTrigger) != 0) lt = 1;
                if ((b & Buttons.RightTrigger) != 0) rt = 1;
                const Buttons derived = Buttons.LeftThumbstickLeft | Buttons.LeftThumbstickRight | Buttons.LeftThumbstickUp | Buttons.LeftThumbstickDown
                    | Buttons.RightThumbstickLeft | Buttons.RightThumbstickRight | Buttons.RightThumbstickUp | Buttons.RightThumbstickDown
                    | Buttons.LeftTrigger | Buttons.RightTrigger;
                GamePadState state = new GamePadState(new Vector2(lx, ly), new Vector2(rx, ry), lt, rt, b & ~derived);
                // PacketNumber takes the frame count here, so it changes on every frame run even
                // when nothing on the pad moved, unlike XNA, where it changes only when the pad's
                // state changes.
                state.PacketNumber = frame;
                pads[p] = state;
            }
            // XButton1 and XButton2 are always released in this stub, unlike XNA, which reports
            // the mouse's extra side buttons.
            mouse = new MouseState(mouseX, mouseY, wheel,
                left ? ButtonState.Pressed : ButtonState.Released,
                middle ? ButtonState.Pressed : ButtonState.Released,
                right ? ButtonState.Pressed : ButtonState.Released,
                ButtonState.Released, ButtonState.Released);
        }
    }
}
