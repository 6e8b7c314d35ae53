/*
 * Builds a textured box-shaped board as a JigLibX physics body and sets how it is lit and tinted
 * when drawn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using JigLibX.Collision;
using JigLibX.Physics;

using JigLibX.Geometry;

namespace Xbox360Game1
{
    public class Board : PhysicObject
    {
        public Board(ScreenManager smanager, Model model, Matrix orientation, Vector3 position, string texName) : base(smanager, model)
        {
            //default settings
            ((BasicEffect)model.Meshes[0].Effects[0]).TextureEnabled = true;
            ((BasicEffect)model.Meshes[0].Effects[0]).Texture = smanager.Game.Content.Load<Texture2D>("Images/BoardTextures/" + texName);
            body = new Body();
            collision = new CollisionSkin(body);
            // The box's corner sits at minus half its size, so it spans -25 to 25 in X and Z and
            // -1 to 1 in Y around the body origin.
            Box boxPrim = new Box(-0.5f * new Vector3(50, 2, 50), Matrix.Identity, new Vector3(50, 2, 50));
            collision.AddPrimitive(boxPrim, new MaterialProperties(0.8f, 0.7f, 0.6f));
            body.CollisionSkin = collision;

            Vector3 com = SetMass(1);

            body.MoveTo(position, Matrix.Identity);
            // Shifts the collision skin by the negated point that SetMass returned, so this step
            // must come after SetMass.
            collision.ApplyLocalTransform(new JigLibX.Math.Transform(-com, Matrix.Identity));
            body.EnableBody();
            scale = Vector3.One;
        }

        public override void ApplyEffects(BasicEffect effect)
        {
            // Lights the board as 0.8 grey with a very low specular power.
            effect.DiffuseColor = Vector3.One * 0.8f;
            effect.SpecularPower = 0.2f;
        }

        public  void SetColor(Vector3 col)
        {
            color = col;
        }
        public void SetColor(float r, float g, float b)
        {
            color = new Vector3(r, g, b);
        }

    }
}
