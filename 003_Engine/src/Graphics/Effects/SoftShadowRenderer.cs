/*
 * Draws each queued entity with the SoftShadow shader in the alpha pass. Each entity samples the
 * shadow map of the effect it was queued with. One static instance exists. Register queues
 * entities and also registers the renderer with Renderer.Singleton. Render draws the queue and
 * then empties it, so entities must be registered again for every frame. Light data comes from
 * ShadowMapRenderer's light camera and the scene view from the renderer's active camera.
 */
using System;
using System.Collections.Generic;
using Engine.SceneGraph;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    internal class SoftShadowRenderer : EffectRenderer {
        /// <summary>
        /// Built when the class is first used. The constructor reads Renderer.Singleton's content
        /// manager and device, so the renderer must be set up by then.
        /// </summary>
        private static readonly SoftShadowRenderer _singleton = new SoftShadowRenderer();

        public static SoftShadowRenderer Singleton {
            get {
                return _singleton;
            }
        }

        /// <summary>
        /// Each entry pairs the effect with the entity it was registered with.
        /// </summary>
        private readonly List<Pair<SoftShadowEffect, IRenderable>> _entities;

        private readonly Effect _effect;
        private readonly Effect _effectDarken;
        private readonly EffectParameter _lightPositionParam;
        private readonly EffectParameter _worldParam;
        private readonly EffectParameter _wvpLightParam;
        private readonly Engine.SceneGraph.Camera _lightCam; // light's view and projetion matrices
        
        private readonly GraphicsDevice _dev;
        private readonly EffectParameter _wvpSceneParam;
        private readonly EffectParameter _shadowMapParam;

        private readonly RenderTarget2D _renderTargetScene;
        private DepthStencilBuffer _stencilBufferShadow;

        private readonly SpriteBatch _spriteBatch;

        public Texture2D SceneTex { get; set;}
        
        public ShadowMapEffect ShadowMap { get; set; }

        private Matrix _textureMatrix;
        private EffectParameter _texMatrixParam;

        public SoftShadowRenderer() : base(RenderPass.AlphaPass) {
            _entities = new List<Pair<SoftShadowEffect, IRenderable>>();
            _effect = Renderer.Singleton.Content.Load<Effect>("Shaders/SoftShadow");
            _effectDarken = Renderer.Singleton.Content.Load<Effect>("Shaders/DarkenColor");

            _spriteBatch = new SpriteBatch(Renderer.Singleton.Device);

            _dev = Renderer.Singleton.Device;

            _lightPositionParam = _effect.Parameters["LightPosition"];
            _wvpLightParam = _effect.Parameters["WvpLight"];
            _wvpSceneParam = _effect.Parameters["WvpScene"];
            _worldParam = _effect.Parameters["World"];
            _shadowMapParam = _effect.Parameters["ShadowMap"];
            
            _renderTargetScene = Renderer.Singleton.CreateRenderTarget(SurfaceFormat.Color);
            
            // _disposables is already set at this point because field initializers run before the
            // constructor body.
            _disposables.Add(_effect);
            _disposables.Add(_effectDarken);
            _disposables.Add(_renderTargetScene);
            _disposables.Add(_stencilBufferShadow);
            _disposables.Add(_spriteBatch);
        }

        private readonly IList<IDisposable> _disposables = new List<IDisposable>();

        /// <summary>
        /// Registers this renderer with the main renderer on every call, then queues the pair.
        /// </summary>
        internal void Register(SoftShadowEffect SoftShadowEffect, IRenderable renderable) {
            Renderer.Singleton.Register(this);
            _entities.Add(
                Prelude.Pair(SoftShadowEffect, renderable));
        }

        internal override void Render() {
            foreach (Pair<SoftShadowEffect, IRenderable> pair in _entities) {
                _effect.CurrentTechnique = _effect.Techniques["SoftShadowPCF3x3"];

                // Shifts the entity's world matrix in place before drawing; the original is
                // restored after the entity is drawn.
                Matrix originalWorld = pair.Second.WorldMatrix;
                pair.Second.WorldMatrix *= Matrix.CreateTranslation(0, 0.1f, 0.1f);
                pair.Second.Bind(RenderPass.AlphaPass);
                // Light position and light view-projection are read from ShadowMapRenderer's light
                // camera again for each entity.
                _lightPositionParam.SetValue(
                    ShadowMapRenderer.Singleton.LightCam.Position);
                _worldParam.SetValue(pair.Second.WorldMatrix);

                // XNA matrices multiply row vectors, so world times view-projection applies the
                // model transform first. Both products use the shifted world matrix.
                _wvpLightParam.SetValue(
                    pair.Second.WorldMatrix * ShadowMapRenderer.Singleton.LightCam.ViewProjection);
                _wvpSceneParam.SetValue(
                    pair.Second.WorldMatrix * Renderer.Singleton.ActiveCamera.ViewProjection);
                // Each entity samples the shadow map of its own effect, not the renderer's
                // ShadowMap property.
                _shadowMapParam.SetValue(pair.First.ShadowMEffect.ShadowMap);

                _effect.Begin();
                foreach (EffectPass pass in _effect.CurrentTechnique.Passes) {
                    pass.Begin();
                    pair.Second.Render(RenderPass.AlphaPass);
                    pass.End();
                }
                _effect.End();
                // Unbind and the world matrix restore come after all passes, so the shift lasts
                // only for this entity's draw.
                pair.Second.Unbind(RenderPass.AlphaPass);
                pair.Second.WorldMatrix = originalWorld;

            }

            // Blending is switched off after the loop, and the queue is cleared so the next frame
            // starts empty.
            _dev.RenderState.AlphaBlendEnable = false;
            _entities.Clear();
        }

        public override void Dispose() {
            Prelude.Dispose<IDisposable>(_disposables);
        }
    }
}
