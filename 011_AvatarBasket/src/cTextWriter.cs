using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBasket
{
    /// <summary>
    /// Escribe un texto en la pantalla virtual de 1024x768 (la y crece hacia arriba), con su sombra
    /// en el color C1 y el texto en el color C2.
    /// </summary>
    public class cTextWriter
    {
        /// <summary>
        /// Tamaños de letra disponibles
        /// </summary>
        public enum cSize
        {
            z_18 = 18,
            z_24 = 24,
        }

        private const float MILISEGUNDOS_FADING = 1000;

        private Game game;
        private SpriteFont fuente;
        private Vector2 position;
        private string text = "";
        private float fading = 1;
        private Color c1 = Color.Black;
        private Color c2 = Color.White;

        public cTextWriter(Game game, Vector2 position, cSize size)
        {
            this.game = game;
            this.position = position;
            this.fuente = game.Content.Load<SpriteFont>("fuente_" + (int)size);
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Color de la sombra
        /// </summary>
        public Color C1
        {
            get { return c1; }
            set { c1 = value; }
        }

        /// <summary>
        /// Color del texto
        /// </summary>
        public Color C2
        {
            get { return c2; }
            set { c2 = value; }
        }

        public float Fading
        {
            get { return fading; }
            set { fading = MathHelper.Clamp(value, 0, 1); }
        }

        public void IncrementarFading(float milisegundos)
        {
            Fading = fading + milisegundos / MILISEGUNDOS_FADING;
        }

        public void DecrementarFading(float milisegundos)
        {
            Fading = fading - milisegundos / MILISEGUNDOS_FADING;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (fading <= 0 || string.IsNullOrEmpty(text))
                return;

            Vector2 posicionReal = cObject2D.APantallaReal(game.GraphicsDevice, position);
            // la sombra solo se ve si su color es distinto del texto
            if (c1 != c2)
                spriteBatch.DrawString(fuente, text, posicionReal + new Vector2(2, 2), new Color(c1, fading));
            spriteBatch.DrawString(fuente, text, posicionReal, new Color(c2, fading));
        }
    }
}
