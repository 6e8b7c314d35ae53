// Stand-in for xWinFormsLib's Label (see README.md, "The stand-ins (stubs/)"): a line of text; MessageBox shows its
// message with it.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace xWinFormsLib
{
    public class Label : Control
    {
        public string Text { get; set; }

        public Label(string name, Vector2 position, string text)
            : base(name, position)
        {
            Text = text;
        }

        internal override void Draw(SpriteBatch spriteBatch, Vector2 formPosition, SpriteFont font)
        {
            spriteBatch.DrawString(font, Text, formPosition + Position, Color.Black);
        }
    }
}
