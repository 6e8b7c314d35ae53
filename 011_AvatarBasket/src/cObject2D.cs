using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBasket
{
    /// <summary>
    /// Imagen 2D sobre una pantalla virtual de 1024x768. La posicion es el centro de la imagen y la
    /// y crece hacia arriba (el centro de la pantalla es (512, -384)).
    /// </summary>
    public class cObject2D
    {
        // pantalla virtual
        public const float ANCHO_VIRTUAL = 1024;
        public const float ALTO_VIRTUAL = 768;
        // milisegundos que tarda en aparecer o desaparecer del todo
        private const float MILISEGUNDOS_FADING = 1000;

        private Game game;
        private Texture2D texture;
        private Vector2 position;
        private Vector2 size;
        private float fading = 1;
        private float maxFading = 1;

        public cObject2D(Game game, string nombreTextura, Vector2 position, Vector2 size)
        {
            this.game = game;
            this.texture = game.Content.Load<Texture2D>(nombreTextura);
            this.position = position;
            this.size = size;
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        /// <summary>
        /// Transparencia: 0 invisible, MaxFading del todo visible
        /// </summary>
        public float Fading
        {
            get { return fading; }
            set { fading = MathHelper.Clamp(value, 0, maxFading); }
        }

        public float MaxFading
        {
            get { return maxFading; }
            set
            {
                maxFading = value;
                if (fading > maxFading)
                    fading = maxFading;
            }
        }

        public void IncrementarFading(float milisegundos)
        {
            Fading = fading + milisegundos / MILISEGUNDOS_FADING;
        }

        public void DecrementarFading(float milisegundos)
        {
            Fading = fading - milisegundos / MILISEGUNDOS_FADING;
        }

        /// <summary>
        /// Pasa un punto de la pantalla virtual a la pantalla real
        /// </summary>
        public static Vector2 APantallaReal(GraphicsDevice device, Vector2 puntoVirtual)
        {
            Viewport viewport = device.Viewport;
            return new Vector2(puntoVirtual.X * viewport.Width / ANCHO_VIRTUAL,
                               -puntoVirtual.Y * viewport.Height / ALTO_VIRTUAL);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // lo que es del todo transparente no se dibuja
            if (fading <= 0)
                return;

            Vector2 esquina = APantallaReal(game.GraphicsDevice, new Vector2(position.X - size.X / 2, position.Y + size.Y / 2));
            Vector2 otraEsquina = APantallaReal(game.GraphicsDevice, new Vector2(position.X + size.X / 2, position.Y - size.Y / 2));
            Rectangle destino = new Rectangle((int)esquina.X, (int)esquina.Y,
                                              (int)(otraEsquina.X - esquina.X), (int)(otraEsquina.Y - esquina.Y));
            spriteBatch.Draw(texture, destino, new Color(Color.White, fading));
        }
    }
}
