using Microsoft.Xna.Framework;

namespace AvatarBasket.PhysicObjects
{
    /// <summary>
    /// Objeto fisico del mundo (un plano infinito). El juego solo lo distingue de los balones al
    /// limpiar la escena, que lo conserva.
    /// </summary>
    public class PlaneObject : PhysicObject
    {
        public PlaneObject(Game game)
            : base(game)
        {
        }
    }
}
