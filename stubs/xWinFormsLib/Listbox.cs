// Stand-in for xWinFormsLib's Listbox (see README.md, "The stand-ins (stubs/)"): a list of text lines, one per font
// line; clicking a line selects it.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace xWinFormsLib
{
    public class Listbox : Control
    {
        public List<string> Items { get; set; }

        /// <summary>-1 when nothing is selected.</summary>
        public int SelectedIndex { get; set; }

        /// <summary>Raised when a click selects another line.</summary>
        public event EventHandler OnChangeSelection;

        /// <summary>Raised on every click on a line.</summary>
        public event EventHandler OnSelect;

        public Listbox(string name, Vector2 position, int width, int height, string[] items)
            : base(name, position)
        {
            Width = width;
            Height = height;
            Items = new List<string>(items);
            SelectedIndex = -1;
        }

        internal override void Press(Vector2 formPosition, SpriteFont font, int x, int y)
        {
            int index = (int)((y - formPosition.Y - Y) / font.LineSpacing);
            if (index >= 0 && index < Items.Count)
            {
                if (index != SelectedIndex)
                {
                    SelectedIndex = index;
                    if (OnChangeSelection != null)
                        OnChangeSelection(this, EventArgs.Empty);
                }
                if (OnSelect != null)
                    OnSelect(this, EventArgs.Empty);
            }
            base.Press(formPosition, font, x, y);
        }

        /// <summary>The lines that fit in its height.</summary>
        internal override void Draw(SpriteBatch spriteBatch, Vector2 formPosition, SpriteFont font)
        {
            Vector2 position = formPosition + Position;
            for (int i = 0; i < Items.Count && (i + 1) * font.LineSpacing <= Height; i++)
            {
                spriteBatch.DrawString(font, Items[i], position, Color.Black);
                position.Y += font.LineSpacing;
            }
        }
    }
}
