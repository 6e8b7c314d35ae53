#region File Description
/*	
	File: Item.cs

 */
#endregion

#region using statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using JigLibX.Physics;
using JigLibX.Geometry;
using JigLibX.Math;
using JigLibX.Collision;
#endregion

namespace Xbox360Game1
{
	/// <summary>
	/// Drives a single box-shaped physics body and draws it with a swappable texture taken from the
	/// first effect of the model's first mesh.
	/// </summary>
	public class Item : PhysicObject
	{
        public Item(ScreenManager smanager, Model model, Matrix orientation, Vector3 position)
			: base(smanager, model)
        {
            body = new Body();
            collision = new CollisionSkin(body);

			Vector3 boxSize = new Vector3(4f, 5f, 4f);
			// The corner is placed at minus half the size, so the 4 x 5 x 4 box is centred on the
			// body origin and spans (-2,-2.5,-2) to (2,2.5,2).
			Primitive primitive = new Box(-0.5f * boxSize, Matrix.Identity, boxSize);
            collision.AddPrimitive(primitive, new MaterialProperties(0.8f, 0.7f, 0.6f));
            body.CollisionSkin = collision;

            // The vector returned by SetMass is used below as an offset for the skin.
            Vector3 com = SetMass(1);

            body.MoveTo(position, Matrix.Identity);
            // Moving the skin by the negated returned vector puts that point at the body origin,
            // and the body itself stays at the given position with no rotation.
            collision.ApplyLocalTransform(new Transform(-com, Matrix.Identity));

            body.EnableBody();

			scale = Vector3.One * 2f; // set the scaling;
        }
		public override void ApplyEffects(BasicEffect effect)
		{
			effect.DiffuseColor = Vector3.One * 0.8f;
			effect.SpecularPower = 0.2f;
		}

		/// <summary>
		/// Only the first effect of the first mesh is changed. ContentManager caches loads by asset
		/// name, so spawning the same item type again reuses its texture.
		/// </summary>
		public void SetTexture(string texname, ContentManager cont)
		{
			((BasicEffect)(model.Meshes[0].Effects[0])).TextureEnabled = true;
			((BasicEffect)(model.Meshes[0].Effects[0])).Texture = cont.Load<Texture2D>("Images/ItemTextures/" + texname);
		}
	}
}
