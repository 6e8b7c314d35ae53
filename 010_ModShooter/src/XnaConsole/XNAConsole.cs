#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using IronPython.Hosting;
#endregion

namespace XnaConsole
{
    /// <summary>
    /// Called when text is entered into console
    /// </summary>
    /// <param name="str">Entered text</param>
    public delegate void InputHandler(String str);

    /// <summary>
    /// Whether the console is showing and taking the keyboard
    /// </summary>
    public enum ConsoleState
    {
        Closed,
        Open
    }

    /// <summary>
    /// A text console drawn over the game. The tilde key opens and closes it; while open, typed keys
    /// go into the input line, Back deletes, and Enter hands the line to the prompt's handler, which
    /// is then dropped until the next Prompt.
    /// </summary>
    public class XnaConsoleComponent : DrawableGameComponent
    {
        const int VisibleLines = 15;
        const string ShiftedDigits = ")!@#$%^&*(";

        SpriteFont font;
        SpriteBatch spriteBatch;
        List<String> lines = new List<String>();
        String prompt = "";
        String input = "";
        InputHandler handler;
        KeyboardState lastKeyState;

        public ConsoleState State { get; private set; }

        public XnaConsoleComponent(Game game, SpriteFont font)
            : base(game)
        {
            this.font = font;
            State = ConsoleState.Closed;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            base.LoadContent();
        }

        /// <summary>
        /// Shows the prompt and gives the next entered line to the handler
        /// </summary>
        public void Prompt(String str, InputHandler callback)
        {
            prompt = str;
            handler = callback;
        }

        /// <summary>
        /// Adds text to the console, one console line per line of text
        /// </summary>
        public void WriteLine(String str)
        {
            lines.AddRange(str.Replace("\r", "").Split('\n'));
        }

        /// <summary>
        /// Takes the line breaks off the end of the text
        /// </summary>
        public String Chomp(String str)
        {
            return str.TrimEnd('\r', '\n');
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState keyState = Keyboard.GetState();
            bool shift = keyState.IsKeyDown(Keys.LeftShift) || keyState.IsKeyDown(Keys.RightShift);
            foreach (Keys key in keyState.GetPressedKeys())
            {
                if (!lastKeyState.IsKeyUp(key))
                    continue;
                if (key == Keys.OemTilde)
                {
                    State = State == ConsoleState.Closed ? ConsoleState.Open : ConsoleState.Closed;
                }
                else if (State == ConsoleState.Open)
                {
                    if (key == Keys.Enter)
                    {
                        String line = input;
                        lines.Add(prompt + line);
                        input = "";
                        InputHandler callback = handler;
                        handler = null;
                        if (callback != null)
                            callback(line);
                    }
                    else if (key == Keys.Back)
                    {
                        if (input.Length > 0)
                            input = input.Substring(0, input.Length - 1);
                    }
                    else
                    {
                        char c = KeyToChar(key, shift);
                        if (c != '\0')
                            input += c;
                    }
                }
            }
            lastKeyState = keyState;
            base.Update(gameTime);
        }

        /// <summary>
        /// The character a key types on a US keyboard, or '\0' for a key that types none
        /// </summary>
        static char KeyToChar(Keys key, bool shift)
        {
            if (key >= Keys.A && key <= Keys.Z)
                return (char)((shift ? 'A' : 'a') + (key - Keys.A));
            if (key >= Keys.D0 && key <= Keys.D9)
                return shift ? ShiftedDigits[key - Keys.D0] : (char)('0' + (key - Keys.D0));
            switch (key)
            {
                case Keys.Space: return ' ';
                case Keys.OemPeriod: return shift ? '>' : '.';
                case Keys.OemComma: return shift ? '<' : ',';
                case Keys.OemMinus: return shift ? '_' : '-';
                case Keys.OemPlus: return shift ? '+' : '=';
                case Keys.OemSemicolon: return shift ? ':' : ';';
                case Keys.OemQuestion: return shift ? '?' : '/';
                case Keys.OemQuotes: return shift ? '"' : '\'';
                case Keys.OemOpenBrackets: return shift ? '{' : '[';
                case Keys.OemCloseBrackets: return shift ? '}' : ']';
                case Keys.OemPipe: return shift ? '|' : '\\';
            }
            return '\0';
        }

        /// <summary>
        /// While open: the last lines, then the prompt with the line being typed
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (State == ConsoleState.Open)
            {
                Vector2 position = new Vector2(10, 10);
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
                for (int i = Math.Max(0, lines.Count - VisibleLines); i < lines.Count; i++)
                {
                    spriteBatch.DrawString(font, lines[i], position, Color.White);
                    position.Y += font.LineSpacing;
                }
                spriteBatch.DrawString(font, prompt + input, position, Color.White);
                spriteBatch.End();
            }
            base.Draw(gameTime);
        }
    }
}
