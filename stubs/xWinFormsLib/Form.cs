// Stand-in for xWinFormsLib's Form (see README.md, "The stand-ins (stubs/)"): a titled window holding controls placed
// relative to its top-left corner; the "X" at the right of its title bar closes it.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace xWinFormsLib
{
    public class Form
    {
        public enum BorderStyle { Flat }

        const int TitleBarHeight = 20;

        public string Name { get; private set; }
        public string Text { get; set; }
        public Vector2 Position { get; set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public BorderStyle Style { get; set; }
        public bool Visible { get; private set; }
        public List<Control> Controls { get; private set; }
        internal SpriteFont Font { get; set; }

        public Form(string name, string text, Vector2 size, Vector2 position, BorderStyle style)
        {
            Name = name;
            Text = text;
            Width = (int)size.X;
            Height = (int)size.Y;
            Position = position;
            Style = style;
            Visible = true;
            Controls = new List<Control>();
        }

        public Control this[string name]
        {
            get { return Controls.Find(c => c.Name == name); }
        }

        public void Show()
        {
            Visible = true;
        }

        public void Close()
        {
            FormCollection.Close(this);
        }

        internal bool Contains(int x, int y)
        {
            return new Rectangle((int)Position.X, (int)Position.Y, Width, Height).Contains(x, y);
        }

        Rectangle CloseButton
        {
            get { return new Rectangle((int)Position.X + Width - TitleBarHeight, (int)Position.Y, TitleBarHeight, TitleBarHeight); }
        }

        internal void Click(int x, int y, bool pressed)
        {
            if (CloseButton.Contains(x, y))
            {
                if (!pressed)
                    Close();
                return;
            }
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                Control control = Controls[i];
                if (control.Bounds(Position, Font).Contains(x, y))
                {
                    if (pressed)
                        control.Press(Position, Font, x, y);
                    else
                        control.Release();
                    return;
                }
            }
        }

        /// <summary>
        /// Only the title, the "X" and the controls are drawn here, with no window background,
        /// border or title bar, and Style is never read; the library draws the form's frame.
        /// </summary>
        internal void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(Font, Text, Position + new Vector2(4, 0), Color.White);
            spriteBatch.DrawString(Font, "X", new Vector2(CloseButton.X + 5, CloseButton.Y), Color.White);
            foreach (Control control in Controls)
            {
                control.Draw(spriteBatch, Position, Font);
            }
        }
    }
}
