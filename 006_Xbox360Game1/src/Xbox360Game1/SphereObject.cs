#region File Description
/*	
	File: SphereObject.cs

 */
#endregion

#region using statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using JigLibX.Geometry;
using JigLibX.Math;
using JigLibX.Physics;
using JigLibX.Collision;
#endregion

namespace Xbox360Game1
{
	/// <summary>
	/// A physics ball. Its collision sphere and its drawn scale both come from the same radius.
	/// </summary>
	public class SphereObject : PhysicObject
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// -- JigLibXNA stuff -- The physic body and collision skin are constructed in the constructor
        public SphereObject(ScreenManager smanager, Model model, float radius, Matrix orientation, Vector3 position)
            : base(smanager, model)
        {
            body = new Body();
            collision = new CollisionSkin(body);

            Primitive primitive = new Sphere(Vector3.Zero, radius);
            // JigLibX takes elasticity, then static and dynamic roughness. 0.9 elasticity makes
            // the ball rebound with most of its speed.
            collision.AddPrimitive(primitive, new MaterialProperties(0.9f, 0.3f, 0.3f));
            body.CollisionSkin = collision;

            Vector3 com = SetMass(10);

            body.MoveTo(position + com, orientation);
            body.EnableBody();

            // The drawn scale equals the radius, so a radius of 2 draws the model at twice its
            // size.
            this.scale = Vector3.One * radius;
        }

		// Function that is called just before each mesh is drawn.
		// In basiceffects you can assign properties to your lights, set lights, enable lights, enable fog, assign your matrixes to render things correctly in a 3D plane.
		public override void ApplyEffects(BasicEffect effect)
		{
			// BasicEffect keeps its settings between draws, so every value is written again before
			// each mesh is drawn.
			effect.Alpha = 1;
			effect.DiffuseColor = color;
			effect.SpecularPower = 9.5f ;
		}
		/// <summary>
		/// Sets the 3D shape's drawing colour.
		/// </summary>
		/// <param name="col">The colour that the shape should be displayed in.</param>
		public void SetColor(Vector3 col)
		{
			this.color = col;
		}

		public void SetColor(float r, float g, float b)
		{
			this.color = new Vector3(r, g, b);	
		}
       
		public Vector3 GetColor()
		{
			return color;	
		}

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        protected void HandleCollision ()
        {
        }

        public void RemoveSkin()
        {
            // Only the skin leaves the collision system. The body stays enabled.
            PhysicsSystem.CurrentPhysicsSystem.CollisionSystem.RemoveCollisionSkin(collision);
        }
	}
}
