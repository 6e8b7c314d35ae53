/*
 * Queues shadow-effect and renderable pairs during a frame, then in the alpha pass draws each
 * renderable a second time with the HardShadow shader, lit from the shadow-map light camera and
 * sampling the shadow map held by each pair's effect. Render first presents the scene render
 * target and returns to the back buffer. It then draws every queued pair, turns alpha blending off
 * and empties the queue, so entities must be registered again each frame to keep their shadow. The
 * singleton loads its shaders, sprite batch and colour render target once, and Dispose releases
 * those four objects.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects
{
	internal class HardShadowRenderer : EffectRenderer
	{
		//Instance
		private static readonly HardShadowRenderer _singleton = new HardShadowRenderer();
		public static HardShadowRenderer Singleton { get { return HardShadowRenderer._singleton; } }

		//Fields
		private readonly Effect _effect;
		private readonly Effect _effectDarken;

		/// <summary>
		/// Pairs queued for the current frame only; Render clears the list after drawing them.
		/// </summary>
		private readonly List<Util.Pair<HardShadowEffect, IRenderable>> _entities;
		private readonly EffectParameter _lightPositionParam;
		private readonly EffectParameter _worldParam;
		private readonly EffectParameter _wvpLightParam;

		/// <summary>
		/// Everything Dispose releases; the device and the effect parameters are not in it.
		/// </summary>
		private readonly IList<IDisposable> _disposables = new List<IDisposable>();

		private GraphicsDevice _dev;
		private EffectParameter _wvpSceneParam;
		private EffectParameter _shadowMapParam;
		private readonly RenderTarget2D _renderTargetScene;
		private readonly SpriteBatch _spriteBatch;
		public Texture2D SceneTex { set; get; }
		public ShadowMapEffect ShadowMap { set; get; }

		public 

		HardShadowRenderer() : base(RenderPass.AlphaPass)
		{
			this._entities = new List<Util.Pair<HardShadowEffect, IRenderable>>();
			this._effect = Engine.Graphics.Renderer.Singleton.Content.Load<Effect>("Shaders/HardShadow");
			this._effectDarken = Engine.Graphics.Renderer.Singleton.Content.Load<Effect>("Shaders/DarkenColor");

			this._spriteBatch = new SpriteBatch(Engine.Graphics.Renderer.Singleton.Device);
			this._dev = Engine.Graphics.Renderer.Singleton.Device;

			this._lightPositionParam = this._effect.Parameters["LightPosition"];
			this._wvpLightParam = this._effect.Parameters["WvpLight"];
			this._wvpSceneParam = this._effect.Parameters["WvpScene"];
			this._worldParam = this._effect.Parameters["World"];
			this._shadowMapParam = this._effect.Parameters["ShadowMap"];

            this._renderTargetScene = Renderer.Singleton.CreateRenderTarget(SurfaceFormat.Color);

			this._disposables.Add(this._effect);
			this._disposables.Add(this._effectDarken);
			this._disposables.Add(this._renderTargetScene);
			this._disposables.Add(this._spriteBatch);
		}
		/// <summary>
		/// Calls Renderer.Singleton.Register with this renderer on every call, then appends the
		/// pair, so an entity registered twice in a frame is drawn twice.
		/// </summary>
		internal void Register(HardShadowEffect hardShadowEffect, IRenderable renderable) 
		{
			Renderer.Singleton.Register(this);
			this._entities.Add(Engine.Util.Prelude.Pair(hardShadowEffect, renderable));
			
		}
		internal override void Render()
		{
            // SceneTex is read from the scene target only after SetBackBuffer has moved rendering
            // away from that target.
            Renderer.Singleton.Present(this._renderTargetScene);
            Renderer.Singleton.SetBackBuffer();

            this.SceneTex = this._renderTargetScene.GetTexture();

			foreach (var entity in this._entities)
			{
				// The technique is reselected for every entity, so whatever technique the effect
				// holds on entry is overridden.
				this._effect.CurrentTechnique = this._effect.Techniques["HardShadowTechnique"];
				
				// Billboards are lifted by 0.1 on Y and other types are scaled by 1.01, so the
				// shadow copy sits slightly off the original surface and does not fight it in the
				// depth test. The original WorldMatrix is restored after the entity is drawn.
				Matrix originalWorld = entity.Second.WorldMatrix;
				// GetType().ToString() gives the full type name including its namespace, so any
				// type whose namespace or name contains "Billboard" takes the lift branch.
				if (entity.Second.GetType().ToString().Contains("Billboard"))
				{
					entity.Second.WorldMatrix = entity.Second.WorldMatrix * Matrix.CreateTranslation(0, 0.1f, 0);
				}
				else
				{
					entity.Second.WorldMatrix = entity.Second.WorldMatrix * Matrix.CreateScale(1.01f);
				}
				
				entity.Second.Bind(RenderPass.AlphaPass);
				// Parameters are set after Bind and before Begin, so the shader receives this
				// entity's values for every pass.
				this._lightPositionParam.SetValue(ShadowMapRenderer.Singleton.LightCam.Position);
				this._worldParam.SetValue(entity.Second.WorldMatrix);
				// Both view-projection products use the nudged world matrix. A mesh scaled by 1.01
				// is therefore projected into light space with the same offset used for the scene.
				this._wvpLightParam.SetValue(entity.Second.WorldMatrix *ShadowMapRenderer.Singleton.LightCam.ViewProjection);
				this._wvpSceneParam.SetValue(entity.Second.WorldMatrix *Renderer.Singleton.ActiveCamera.ViewProjection);
				// The shadow map comes from each pair's own effect, not from this renderer's
				// ShadowMap property.
				this._shadowMapParam.SetValue(entity.First.ShadowMEffect.ShadowMap);
				this._effect.Begin();

				foreach (var pass in this._effect.CurrentTechnique.Passes)
				{
					pass.Begin();
					entity.Second.Render(RenderPass.AlphaPass);
					pass.End();
				}
				
				this._effect.End();
				
				entity.Second.Unbind(RenderPass.AlphaPass);
				// Restoring here keeps the 0.1 lift or 1.01 scale from compounding over frames;
				// without it a mesh would grow by 1.01 each frame.
				entity.Second.WorldMatrix = originalWorld;
			}
			

			// Alpha blending is switched off after all entities, so later drawing starts with
			// blending disabled.
			this._dev.RenderState.AlphaBlendEnable = false;

			this._entities.Clear();
			
		}


		public override void Dispose()
		{
			Engine.Util.Prelude.Dispose(this._disposables);
		}
	}
}
