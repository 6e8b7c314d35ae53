using Microsoft.Xna.Framework;

namespace AvatarBasket.PhysicObjects
{
    /// <summary>
    /// Objeto fisico del mundo (un terreno de mapa de alturas). El juego solo lo distingue de los balones al
    /// limpiar la escena, que lo conserva.
    /// </summary>
    public class HeightmapObject : PhysicObject
    {
        public HeightmapObject(Game game)
            : base(game)
        {
        }
    }
}
