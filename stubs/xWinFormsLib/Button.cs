// Stand-in for xWinFormsLib's Button (see README.md, "The stand-ins (stubs/)"): its text, sized to fit, clickable.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace xWinFormsLib
{
    public class Button : Control
    {
        public string Text { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }

        public Button(string name, Vector2 position, string text, Color backColor, Color foreColor)
            : base(name, position)
        {
            Text = text;
            BackColor = backColor;
            ForeColor = foreColor;
        }

        internal override Rectangle Bounds(Vector2 formPosition, SpriteFont font)
        {
            Vector2 size = font.MeasureString(Text);
            return new Rectangle((int)(formPosition.X + X), (int)(formPosition.Y + Y), (int)size.X + 10, (int)size.Y + 4);
        }

        /// <summary>
        /// Only the text is drawn, in ForeColor: BackColor is kept but never drawn, whereas the
        /// library's button draws its own background.
        /// </summary>
        internal override void Draw(SpriteBatch spriteBatch, Vector2 formPosition, SpriteFont font)
        {
            spriteBatch.DrawString(font, Text, formPosition + Position + new Vector2(5, 2), ForeColor);
        }
    }
}
