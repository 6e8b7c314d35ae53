#region Using Statements
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Geometry;
#endregion Using Statements

#region Using Head Statements
using JigLibX.Physics;
using JigLibX.Collision;
using JigLibX.Math;
#endregion Using Head Statements

namespace Xbox360Game1
{
    public class BoxObject : PhysicObject
    {
        public BoxObject(ScreenManager smanager, Model model, Vector3 sideLengths,
            Matrix orientation, Vector3 position)
            : base(smanager, model)
        {
            body = new Body();
            collision = new CollisionSkin(body);
            // Offsetting by minus half the side lengths centres the box on the body origin.
            // Elasticity 0.8 gives bouncy blocks; both roughness values are 0.5.
            collision.AddPrimitive(new Box(-0.5f * sideLengths, orientation, sideLengths),
                new MaterialProperties(0.8f, 0.5f, 0.5f));
            body.CollisionSkin = collision;

            Vector3 com = SetMass(1);
            body.MoveTo(position, Matrix.Identity);
            // The skin is shifted by minus the centre of mass from SetMass so the body rotates
            // about it.
            collision.ApplyLocalTransform(new Transform(-com, Matrix.Identity));
            // The body is enabled only after mass, position and skin offset are set.
            body.EnableBody();
            // The side lengths double as the draw scale of the model.
            scale = sideLengths;
        }

        /// <summary>
        /// Move drawing code into box class
        /// </summary>
        public override void ApplyEffects(BasicEffect effect)
        {
            effect.DiffuseColor = color;

        }

        /// <summary>
        /// Set the color of a cannon block
        /// </summary>
        public void SetColor(Vector3 col)
        {
            color = col;
        }

        public void SetColor(float r, float g, float b)
        {
            color = new Vector3(r, g, b);
        }

        /// <summary>
        /// Retrieve color of a block
        /// </summary>
        public Vector3 GetColor()
        {
            return color;
        }

        /// <summary>
        /// Should be used when a cannon block is removed from the world
        /// </summary>
        public void RemoveSkin()
        {
            // Removes the skin from whichever physics system is current, not from a stored
            // reference.
            PhysicsSystem.CurrentPhysicsSystem.CollisionSystem.RemoveCollisionSkin(this.collision);
        }
    }
}
