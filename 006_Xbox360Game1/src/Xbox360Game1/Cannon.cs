/*
 * Builds a physics cannon from a JigLibX body with a single sphere collision primitive of radius
 * 1. The body gets one unit of mass and is moved to the given position with identity orientation.
 * When the cannon is rendered, its color is passed into the effect's diffuse color.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using JigLibX.Geometry;
using JigLibX.Math;
using JigLibX.Collision;
using JigLibX.Physics;

namespace Xbox360Game1
{
    public class Cannon : PhysicObject
    {
        public Cannon(ScreenManager smanager, Model model, Matrix orientation, Vector3 position)
            : base(smanager, model)
        {
            this.body = new Body();
            this.collision = new CollisionSkin(body);

            // Vector3.Zero * 5 is still the zero vector, so the sphere is centered on the skin's
            // local origin.
            collision.AddPrimitive(new Sphere(Vector3.Zero * 5, 1f), new MaterialProperties(0.8f, 0.2f, 0.2f));

            this.body.CollisionSkin = collision;

            Vector3 mcom = this.SetMass(1.0f);

            this.body.MoveTo(position, Matrix.Identity);

            // The skin is shifted by the negated vector that SetMass returned, so the sphere moves
            // against that offset.
            this.collision.ApplyLocalTransform(new Transform(-mcom, Matrix.Identity));

            this.scale = Vector3.One;

        }

        public override void ApplyEffects(BasicEffect effect)
        {
            effect.DiffuseColor = color;
        }

        public void SetColor(Vector3 col)
        {
            color = col;
        }

        public void SetColor(float r, float g, float b)
        {
            color = new Vector3(r, g, b);
        }
    }

} 
