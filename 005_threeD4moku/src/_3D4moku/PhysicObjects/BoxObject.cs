/*
 * Builds a JigLibX rigid body whose collision skin is a single box, and tints it when it is drawn.
 * Each constructor creates the Body and CollisionSkin and adds the box primitive. It then gives
 * the body mass through the base class's SetMass, moves the body to the requested position and
 * offsets the skin by the vector SetMass returns. The side lengths are kept in scale, and
 * ApplyEffects passes the stored colour to the BasicEffect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using JigLibX.Geometry;
using JigLibX.Collision;
using JigLibX.Physics;
using JigLibX.Math;

namespace _3D4moku.PhysicObjects
{
    public class BoxObject : PhysicObject
    {
        /// <summary>
        /// 箱の位置だよー
        /// </summary>
        /// <param name="game"></param>
        /// <param name="model"></param>
        /// <param name="sideLengths"></param>
        /// <param name="orientation"></param>
        /// <param name="position"></param>
        public BoxObject(Game game,Model model, Vector3 sideLengths, Matrix orientation, Vector3 position)
            :base(game,model)
        {
            body = new Body();
            collision = new CollisionSkin(body);
            // The box's corner is placed at minus half the side lengths, so an unrotated box is
            // centred on the body's origin; for sides (2,4,2) the corner sits at (-1,-2,-1).
            collision.AddPrimitive(new Box(-0.5f * sideLengths, orientation, sideLengths),
                new MaterialProperties(0.8f, 0.8f, 0.7f));
            body.CollisionSkin = collision;


            // Mass is fixed at 1 in this overload; the vector SetMass returns is negated below and
            // applied to the skin, shifting the geometry against it.
            Vector3 com = SetMass(1.0f);
            body.MoveTo(position, Matrix.Identity);
            collision.ApplyLocalTransform(new Transform(-com, Matrix.Identity));
            body.EnableBody();

            // The side lengths are also kept as the object's scale.
            scale = sideLengths;
        }

        public BoxObject(Game game, Model model, Vector3 sideLengths, Matrix orientation, Vector3 position,float mass)
            : base(game, model)
        {
            body = new Body();
            collision = new CollisionSkin(body);
            collision.AddPrimitive(new Box(-0.5f * sideLengths, orientation, sideLengths),
                new MaterialProperties(0.8f, 0.8f, 0.7f));
            body.CollisionSkin = collision;

            Vector3 com = SetMass(mass);
            body.MoveTo(position, Matrix.Identity);
            collision.ApplyLocalTransform(new Transform(-com, Matrix.Identity));
            body.EnableBody();

            scale = sideLengths;
            color = Vector3.One;
        }

        /// <summary>
        /// 　箱の色を変える
        /// </summary>
        /// <param name="game"></param>
        /// <param name="model"></param>
        /// <param name="sideLengths"></param>
        /// <param name="orientation"></param>
        /// <param name="position"></param>
        /// <param name="mass"></param>
        /// <param name="iro"></param>
        public BoxObject(Game game, Model model, Vector3 sideLengths, Matrix orientation, Vector3 position, float mass,Vector3 iro)
            : base(game, model)
        {
            body = new Body();
            collision = new CollisionSkin(body);
            collision.AddPrimitive(new Box(-0.5f * sideLengths, orientation, sideLengths),
                new MaterialProperties(0.8f, 0.8f, 0.7f));
            body.CollisionSkin = collision;

            Vector3 com = SetMass(mass);
            body.MoveTo(position, Matrix.Identity);
            collision.ApplyLocalTransform(new Transform(-com, Matrix.Identity));
           
            scale = sideLengths;
            // The caller's colour replaces the white that the overload taking only a mass assigns.
            color = iro;
            
        }
        public override void ApplyEffects(BasicEffect effect)
        {

            // Only the diffuse colour is changed; other BasicEffect settings are left as they come
            // in.
            effect.DiffuseColor = color;
   

            
        }




    }
}
