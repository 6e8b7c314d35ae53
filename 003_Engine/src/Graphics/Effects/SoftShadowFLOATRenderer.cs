/*
 * Draws queued entities a second time in the alpha pass with a soft-shadow shader, using the light
 * camera and shadow map held by ShadowMapFLOATRenderer.Singleton. Register adds effect and entity
 * pairs and registers this renderer with the global Renderer. Render nudges each entity's world
 * matrix for a while, sets the light and camera matrices, and draws every pass of the Scene
 * technique. It then restores the matrix and clears the queue. Depth writes are switched off
 * during these draws, and device render state is reset at the end.
 */
using System;
using System.Collections.Generic;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects
{
    internal class SoftShadowFLOATRenderer : EffectRenderer
    {
        private readonly Effect _effect;
        private readonly Effect _effectDarken;
        private readonly List<Pair<SoftShadowFLOATEffect, IRenderable>> _entities;
        private readonly EffectParameter _lightPositionParam;
        private readonly EffectParameter _worldParam;
        private readonly EffectParameter _wvpLightParam;
        private readonly Engine.SceneGraph.Camera _lightCam;
        private readonly GraphicsDevice _dev;
        private readonly EffectParameter _wvpSceneParam;
        private readonly EffectParameter _shadowMapParam;
        private readonly RenderTarget2D _renderTargetScene;
        private readonly SpriteBatch _spriteBatch;

        private static readonly SoftShadowFLOATRenderer _singleton = new SoftShadowFLOATRenderer();
        private readonly IList<IDisposable> _disposables = new List<IDisposable>();
        private DepthStencilBuffer _stencilBufferShadow;
        private Matrix _textureMatrix;
        private EffectParameter _texMatrixParam;
        private Effect _effect2;

        public static SoftShadowFLOATRenderer Singleton
        {
            get
            {
                return _singleton;
            }
        }

        /// <summary>
        /// The constructor loads both shaders and creates a colour render target and a sprite
        /// batch; the items put in _disposables are released together by Dispose.
        /// </summary>
        public SoftShadowFLOATRenderer() : base(RenderPass.AlphaPass)
        {
            _entities = new List<Pair<SoftShadowFLOATEffect, IRenderable>>();
            _effect = Renderer.Singleton.Content.Load<Effect>("Shaders/SofterShadowVSM");
            _effect2 = Renderer.Singleton.Content.Load<Effect>("Shaders/GaussianBlur2");
            _spriteBatch = new SpriteBatch(Renderer.Singleton.Device);
            _dev = Renderer.Singleton.Device;
            _lightPositionParam = _effect.Parameters["LightPosition"];
            _wvpLightParam = _effect.Parameters["WorldLightViewProjection"];
            _wvpSceneParam = _effect.Parameters["WorldCameraViewProjection"];
            _worldParam = _effect.Parameters["World"];
            _shadowMapParam = _effect.Parameters["ShadowMap"];
            _renderTargetScene = Renderer.Singleton.CreateRenderTarget(SurfaceFormat.Color);
            _disposables.Add(_effect);
            _disposables.Add(_effectDarken);
            _disposables.Add(_renderTargetScene);
            _disposables.Add(_stencilBufferShadow);
            _disposables.Add(_spriteBatch);
        }

        public Texture2D SceneTex { get; set; }
        public ShadowMapFLOAT ShadowMap { get; set; }

        internal void Register(SoftShadowFLOATEffect SoftShadowEffect, IRenderable renderable)
        {
            Renderer.Singleton.Register(this);
            _entities.Add(Prelude.Pair(SoftShadowEffect, renderable));
        }

        internal override void Render()
        {
            var state = Renderer.Singleton.Device.RenderState;
            // Depth writes are off while these draws run, so the depth buffer keeps its earlier
            // contents.
            state.DepthBufferWriteEnable = false;

            foreach (var entity in _entities)
            {
                _effect.CurrentTechnique = _effect.Techniques["Scene"];
                //Special case for DefaultBillboard because of constant billboarding
                //when we translate we lose a lot of detail on certain faces
                //when shadows are applied. So we translate to fix this issue

                Matrix originalWorld = entity.Second.WorldMatrix;
                // The check matches any type whose full name contains "Billboard"; such entities
                // are lifted 0.1 units on Y, and all others are scaled by 1.01.
                if (entity.Second.GetType().ToString().Contains("Billboard"))
                {
                    // This multiplies into the stored world matrix, which is restored after the
                    // entity is drawn.
                    entity.Second.WorldMatrix *= Matrix.CreateTranslation(0.0f, 0.1f, 0.0f);
                }
                //Otherwise we've found that a scale slightly above one was far more helpfull.
                //This is due to the fact that the billboarding was creating gaps
                //between the scaled object and the light source.
                else
                {
                    // Scaling multiplies onto the current world matrix, so it applies after the
                    // entity's own transform; for example, a vertex at world (10,0,0) moves to
                    // (10.1,0,0).
                    entity.Second.WorldMatrix *= Matrix.CreateScale(1.01f);
                }

                entity.Second.Bind(RenderPass.AlphaPass);

                //Set shader parameters
                _lightPositionParam.SetValue(ShadowMapFLOATRenderer.Singleton.LightCam.Position);
                _worldParam.SetValue(entity.Second.WorldMatrix);
                // Both matrices use the nudged world matrix, so the shadow lookup and the
                // on-screen position agree for the offset geometry.
                _wvpLightParam.SetValue(entity.Second.WorldMatrix * ShadowMapFLOATRenderer.Singleton.LightCam.ViewProjection);
                _wvpSceneParam.SetValue(entity.Second.WorldMatrix * Renderer.Singleton.ActiveCamera.ViewProjection);
                _shadowMapParam.SetValue(ShadowMapFLOATRenderer.Singleton.ShadowMap);

                _effect.Begin();
                foreach (var pass in _effect.CurrentTechnique.Passes)
                {
                    pass.Begin();
                    entity.Second.Render(RenderPass.AlphaPass);
                    pass.End();
                }
                _effect.End();

                entity.Second.Unbind(RenderPass.AlphaPass);
                // Restoring here keeps the offset from accumulating; without it the 1.01 scale
                // would compound every frame and reach about 1.82 after 60 frames.
                entity.Second.WorldMatrix = originalWorld;
            }

            // After the loop, depth test and depth writes are turned on, additive blending is
            // selected and alpha blending is turned off, whatever they were before Render.
            state.DepthBufferEnable = true;
            state.DepthBufferWriteEnable = true;
            state.BlendFunction = BlendFunction.Add;
            state.AlphaBlendEnable = false;

            // The queue is per-frame, so entities must register again before the next Render.
            _entities.Clear();
        }

        public override void Dispose()
        {
            Prelude.Dispose(_disposables);
        }
    }
}
