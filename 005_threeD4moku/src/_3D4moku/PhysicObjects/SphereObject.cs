/*
 * Builds a physics-driven sphere whose JigLibX body carries one sphere primitive at its local
 * origin, with mass 10. The body is moved to the requested position plus the vector SetMass
 * returns, then enabled. The drawn model is scaled by the radius, and the color given to the
 * second constructor becomes the diffuse color at draw time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Geometry;
using JigLibX.Collision;
using JigLibX.Math;
using JigLibX.Physics;

namespace _3D4moku.PhysicObjects
{
    public class SphereObject : PhysicObject
    {
        public SphereObject(Game game, Model model,
            float radius, Matrix orientation, Vector3 position)
            : base(game, model)
        {
            body = new JigLibX.Physics.Body();
            collision = new CollisionSkin(body);
            collision.AddPrimitive(new Sphere(
                Vector3.Zero * 5f, radius),
                new MaterialProperties(0.5f, 0.7f, 0.6f));
            body.CollisionSkin = collision;
            Vector3 com = SetMass(10f);
            body.MoveTo(position + com, orientation);
            body.EnableBody();
            // Scaling equally on all axes keeps the drawn model in proportion to the collision
            // radius; with radius 0.5 the model is halved in every direction.
            scale = Vector3.One * radius;
        }
        public SphereObject(Game game, Model model,
            float radius, Matrix orientation, Vector3 position,Vector3 col)
            : base(game, model)
        {
            body = new JigLibX.Physics.Body();
            collision = new CollisionSkin(body);
            collision.AddPrimitive(new Sphere(
                Vector3.Zero * 5f, radius),
                new MaterialProperties(0.5f, 0.7f, 0.6f));
            body.CollisionSkin = collision;
            Vector3 com = SetMass(10f);
            body.MoveTo(position + com, orientation);
            body.EnableBody();
            scale = Vector3.One * radius;
            color = col;
        }
        public override void ApplyEffects(BasicEffect effect)
        {
            // Only the diffuse color is set here, so every other setting of the effect stays as
            // the caller passed it in.
            effect.DiffuseColor = color;
        }
    }
}
