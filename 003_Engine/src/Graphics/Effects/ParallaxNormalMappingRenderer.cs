/*
 * Queues parallax effect and renderable pairs and draws them in the solid pass with the
 * ParallaxNormalMapping shader. Render sets the camera view, projection, camera position and fixed
 * light colours once per frame. Then, for each enabled pair, it binds the renderable, sets its
 * world matrix and its three texture maps, and draws every pass of the current technique. Disabled
 * pairs are skipped, yet they are still dropped when the queue is cleared at the end. Register
 * must therefore be called every frame an entity should appear.
 */
using System;
using System.Collections.Generic;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects
{
	internal class ParallaxNormalMappingRenderer  : EffectRenderer
	{
		protected static ParallaxNormalMappingRenderer _singleton = new ParallaxNormalMappingRenderer();
		public static ParallaxNormalMappingRenderer Singleton { get { return ParallaxNormalMappingRenderer._singleton; } }

		protected List<Pair<ParallaxNormalMappingEffect, IRenderable>> _entities;
		protected readonly List<IDisposable> _dispoables;
		protected Effect _effect;
		protected readonly GraphicsDevice _dev;
		protected readonly EffectParameter _paramWorld;
		protected readonly EffectParameter _paramView;
		protected readonly EffectParameter _paramProjection;
		protected readonly EffectParameter _paramLightPos;
		protected readonly EffectParameter _paramAmbientCol;
		protected readonly EffectParameter _paramLightCol;
		protected readonly EffectParameter _paramNormalMap;
		protected readonly EffectParameter _paramColorMap;
		private EffectParameter _paramDispMap;
		private readonly EffectParameter _paramCamPos;


		/// <summary>
		/// Protected, so the shared Singleton (or a subclass) is the only way to get an instance.
		/// </summary>
		protected ParallaxNormalMappingRenderer()
			: base(RenderPass.SolidPass)
		{
			this._dispoables = new List<IDisposable>();
			this._entities = new List<Pair<ParallaxNormalMappingEffect, IRenderable>>();
			this._effect = Renderer.Singleton.Content.Load<Effect>("Shaders/ParallaxNormalMapping");
			this._dev = Renderer.Singleton.Device;

			this._paramWorld = this._effect.Parameters["World"];
			this._paramView = this._effect.Parameters["View"];
			this._paramProjection = this._effect.Parameters["Projection"];
			this._paramLightPos = this._effect.Parameters["LightPosition"];
			this._paramCamPos = this._effect.Parameters["CameraPosition"];
			this._paramAmbientCol = this._effect.Parameters["AmbientColor"];
			this._paramLightCol = this._effect.Parameters["LightDiffuseColor"];

			this._paramColorMap = this._effect.Parameters["ColorMap"];
			this._paramNormalMap = this._effect.Parameters["NormalMap"];
			this._paramDispMap = this._effect.Parameters["DisplacementMap"];
		}

		internal override void Render()
		{
			this._paramView.SetValue(Renderer.Singleton.ActiveCamera.View);
			this._paramProjection.SetValue(Renderer.Singleton.ActiveCamera.Projection);
			// Fixed light colour of 0.9 grey and ambient of 0.2 grey, the same for every frame and
			// entity.
			this._paramLightCol.SetValue(new Vector4(0.9f, 0.9f, 0.9f, 1));
			this._paramAmbientCol.SetValue(new Vector4(0.2f, 0.2f, 0.2f, 1));
			//Eye Camera Posititin
			this._paramCamPos.SetValue(Renderer.Singleton.ActiveCamera.Position);

			
			foreach (var entity in this._entities)
			{
				if (entity.First.Enabled)
				{
					entity.Second.Bind(RenderPass.SolidPass);

					this._paramWorld.SetValue(entity.Second.WorldMatrix);
					this._paramColorMap.SetValue(entity.First.ColorMap);
					this._paramNormalMap.SetValue(entity.First.NormalMap);
					this._paramDispMap.SetValue(entity.First.DisplacementMap);
					// The light position is the active camera's position, so surfaces are lit from
					// the viewpoint.
					this._paramLightPos.SetValue(Renderer.Singleton.ActiveCamera.Position);
					this._effect.Begin();

					foreach (var pass in this._effect.CurrentTechnique.Passes)
					{
						pass.Begin();
						entity.Second.Render(RenderPass.SolidPass);
						pass.End();
					}
					
					this._effect.End();

					entity.Second.Unbind(RenderPass.SolidPass);
				}
			}

			// Clearing means each entity is drawn only in frames where it was registered.
			this._entities.Clear();
		}

		public override void Dispose()
		{
			Prelude.Dispose(this._dispoables);
		}

		/// <summary>
		/// Calls Renderer.Singleton.Register with this renderer on each call before queuing the
		/// pair, so repeated calls queue duplicates.
		/// </summary>
		internal void Register(ParallaxNormalMappingEffect normalMapEffect, IRenderable renderable) 
		{
			Renderer.Singleton.Register(this);
			this._entities.Add(Prelude.Pair(normalMapEffect, renderable));
		}

	}
}
