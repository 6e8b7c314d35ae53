using Microsoft.Xna.Framework;

namespace AvatarBasket.PhysicObjects
{
    /// <summary>
    /// Objeto fisico del mundo (un coche). El juego solo lo distingue de los balones al
    /// limpiar la escena, que lo conserva.
    /// </summary>
    public class CarObject : PhysicObject
    {
        public CarObject(Game game)
            : base(game)
        {
        }
    }
}
