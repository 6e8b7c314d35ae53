using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Geometry;
using JigLibX.Physics;
using JigLibX.Collision;

namespace AvatarBasket.PhysicObjects
{
    /// <summary>
    /// Una esfera fisica (el balon). La esfera de colision sale del radio.
    /// </summary>
    public class SphereObject : PhysicObject
    {
        public SphereObject(Game game, Model model, float radius, Matrix orientation, Vector3 position)
            : base(game)
        {
            body = new Body();
            collision = new CollisionSkin(body);

            // elasticidad, rugosidad estatica y dinamica: el balon rebota con casi toda su velocidad
            collision.AddPrimitive(new Sphere(Vector3.Zero, radius), new MaterialProperties(0.8f, 0.5f, 0.5f));
            body.CollisionSkin = collision;

            Vector3 com = SetMass(10);

            body.MoveTo(position + com, orientation);
            body.EnableBody();
        }
    }
}
