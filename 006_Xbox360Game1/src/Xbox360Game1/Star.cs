/*
 * A physics star: a solid sphere of radius 3 and mass 1, placed at the given position with an
 * identity orientation and drawn at three times model size. Its colour starts random from
 * PhysicObject and can be replaced or read through the colour methods, which feed ApplyEffects.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Physics;
using JigLibX.Collision;
using JigLibX.Geometry;
using JigLibX.Math;
namespace Xbox360Game1
{
    public class Star : PhysicObject
    {
        public Star(ScreenManager smanager, Model model, Matrix orientation, Vector3 position)
            : base(smanager, model)
        {
            body = new Body();
            collision = new CollisionSkin(body);
            // Vector3.Zero times 5 is still zero, so the sphere is centred on the body. The
            // material's first value, 0.9, is set high and the other two are 0.1.
            collision.AddPrimitive(new Sphere(Vector3.Zero * 5f, 3f),
                new MaterialProperties(.9f, .1f, .1f));

            body.CollisionSkin = collision;

            Vector3 res = SetMass(1);
            body.MoveTo(position, Matrix.Identity);
            // Shifts the skin by the negative centre of mass returned from SetMass. For this
            // sphere centred at the origin, that offset is zero.
            collision.ApplyLocalTransform(new Transform(
                -res, Matrix.Identity));


            body.EnableBody();
            // This replaces the default scale of one rather than multiplying it, so later SetScale
            // calls multiply from 3.
            scale = Vector3.One * 3;
        }
        public override void ApplyEffects(BasicEffect effect)
        {
            effect.DiffuseColor = color;
            effect.SpecularPower = 11.5f;
        }
        public void SetColor(Vector3 col)
        {
            color = col;
        }
        public void SetColor(float r, float g, float b)
        {
            color = new Vector3(r, g, b);
        }
        public Vector3 GetColor()
        {
            return color;
        }
    }
}
