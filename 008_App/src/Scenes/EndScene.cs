/*
 * A scene that draws its scene graph through its own camera and, while at least two time units
 * remain before Duration, also passes a texture through a no-op post-process effect. OnUpdate
 * stores the time that Render compares, so each Render uses the time from the most recent update.
 */
using Engine.Graphics;
using Engine.Graphics.Effects2D;
using Engine.Input;
using Engine.Scene;
using Engine.Util;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace App.Scenes
{
	public class EndScene :Scene{

		public EndScene() : base(4)
		{
			// The camera is added to RootNode and also set as the renderer's active camera on
			// every Render.
			_cam = new Engine.SceneGraph.Camera();
			_cam.FieldOfView = MathHelper.ToRadians(45.0f);
			_cam.AspectRatio = 1.3333334f;
			_cam.NearPlane = 1.0f;
			_cam.FarPlane = 2000.0f;
			_cam.LookAt = new Vector3(0, 0, 0);
			_cam.Position = new Vector3(0, 0, 10);
			_cam.View =
				Matrix.CreateLookAt(new Vector3(0, 0, 3), Vector3.Zero, Vector3.Up);
			eff = new NoPostProcessEffect();

			backTexture = Renderer.Singleton.Content.Load<Texture2D>("Textures/testbild");

			RootNode.AddChild(_cam);
		}

		private Engine.SceneGraph.Camera _cam;
		private NoPostProcessEffect eff;
		private Texture2D backTexture;
		/// <summary>
		/// Holds the totalTime from the latest OnUpdate; it stays 0 until the first update.
		/// </summary>
		float lastTime = 0;

		protected override void OnUpdate(float totalTime)
		{
			lastTime = totalTime;
		}

		public override void Render()
		{
			Renderer.Singleton.ActiveCamera = _cam;
			base.Render();


			// For example, with a Duration of 10, the texture is drawn while lastTime is 8 or
			// less, and it stops for the final two units.
			if (this.Duration - lastTime >= 2){
				Renderer.Singleton.ApplyEffect(eff, backTexture);
			}
		}

		public override void Dispose(){

			// Only the loaded texture is released here; the camera and effect are left as they
			// are.
			Prelude.Dispose(ref backTexture);
		}

	}
}
