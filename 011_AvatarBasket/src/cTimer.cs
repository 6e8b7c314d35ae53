using Microsoft.Xna.Framework;

namespace AvatarBasket
{
    /// <summary>
    /// Temporizador que cuenta hacia atras en segundos hasta llegar a cero.
    /// </summary>
    public class cTimer
    {
        // tiempo que le queda al temporizador (segundos)
        private float actualTime = 0;

        public float ActualTime
        {
            get { return actualTime; }
            set { actualTime = value; }
        }

        /// <summary>
        /// Indica si el temporizador ya ha llegado a cero
        /// </summary>
        public bool GetZero()
        {
            return actualTime <= 0;
        }

        /// <summary>
        /// Descuenta el tiempo transcurrido; nunca baja de cero
        /// </summary>
        public void Update(GameTime gameTime)
        {
            actualTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (actualTime < 0)
                actualTime = 0;
        }
    }
}
