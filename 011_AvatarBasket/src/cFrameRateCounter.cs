using System;
using Microsoft.Xna.Framework;

namespace AvatarBasket
{
    /// <summary>
    /// Cuenta las imagenes por segundo del juego
    /// </summary>
    public class cFrameRateCounter
    {
        private int frameRate = 0;
        private int frameCounter = 0;
        private TimeSpan elapsedTime = TimeSpan.Zero;

        /// <summary>
        /// Cuenta una imagen mas y cada segundo guarda el total
        /// </summary>
        public void Update(GameTime gameTime)
        {
            frameCounter++;
            elapsedTime += gameTime.ElapsedGameTime;

            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
        }
    }
}
