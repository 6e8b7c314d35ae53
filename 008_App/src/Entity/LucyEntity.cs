using Engine.Graphics;

namespace App.Entity
{
    /// <summary>
    /// The statue of LucyScene: the "lucy" model, drawn by whichever effects its node carries
    /// (shadow map, Phong and soft shadow).
    /// </summary>
    public class LucyEntity : GraphicsEntity
    {
        public LucyEntity()
            : base("lucy")
        {
        }
    }
}
