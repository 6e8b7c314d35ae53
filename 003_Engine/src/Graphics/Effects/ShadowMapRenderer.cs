/*
 * Renders registered entities into a 1024×1024 render target as seen from a light camera, using
 * the "DepthTechnique" of the "Shaders/HardShadow" effect, and exposes the result as ShadowMap. It
 * runs in the pass before solid geometry, so the map is ready when shadowed objects are drawn.
 * Drawing happens only on every second Render call, and registrations made for a skipped call are
 * dropped.
 */
using System.Collections.Generic;
using Engine.SceneGraph;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    internal class ShadowMapRenderer : EffectRenderer {
        private Effect _effect;
        private readonly List<Pair<ShadowMapEffect, IRenderable>> _entities;

        private readonly EffectParameter _lightPositionParam;
        private readonly EffectParameter _worldParam;
        private readonly EffectParameter _wvpLightParam;
        private readonly RenderTarget2D _renderTargetShadow;
        private readonly DepthStencilBuffer _stencilBufferShadow;
        private readonly GraphicsDevice _dev;
        public Texture2D ShadowMap { get; private set; }
        /// <summary>
        /// Shared light camera whose position ShadowMapEffect reads and writes.
        /// </summary>
        public Camera LightCam { get; private set; }

        private readonly EffectParameter _wvpSceneParam;
        private readonly EffectParameter _shadowMapParam;
        private RenderTarget2D _renderTargetScene;

        public ShadowMapRenderer()
            : base(RenderPass.PreSolidPass) {
            ShadowMap = null;
            _entities = new List<Pair<ShadowMapEffect, IRenderable>>();
            _effect = Renderer.Singleton.Content.Load<Effect>("Shaders/HardShadow");

            _dev = Renderer.Singleton.Device;

            _lightPositionParam = _effect.Parameters["LightPosition"];
            _wvpLightParam = _effect.Parameters["WvpLight"];
            _wvpSceneParam = _effect.Parameters["WvpScene"];
            _worldParam = _effect.Parameters["World"];
            _shadowMapParam = _effect.Parameters["ShadowMap"];

            // The square 90-degree frustum matches the square render target.
            LightCam = new Camera {
                FieldOfView = MathHelper.ToRadians(90),
                AspectRatio = 1.0f,
                NearPlane = 1.0f,
                FarPlane = 2000,
                LookAt = Vector3.Zero,
                Position = new Vector3(100, 100, 100)
            };


            int renderTargetWidth = 1024;
            int renderTargetHeight = 1024;


            _renderTargetShadow = new RenderTarget2D(_dev,
                renderTargetWidth,
                renderTargetHeight,
                1, SurfaceFormat.Color);
            
            // Depth buffer with the shadow target's size and the device's current depth format,
            // swapped in during Render so the depth buffer matches the bound target's size.
            _stencilBufferShadow = new DepthStencilBuffer(_dev,
                renderTargetWidth, renderTargetHeight,
                _dev.DepthStencilBuffer.Format
                );
        }

        public static ShadowMapRenderer _singleton = new ShadowMapRenderer();
        /// <summary>
        /// Counts Render calls between shadow updates; static, so shared by every instance.
        /// </summary>
        private static int _frameCount;

        public static ShadowMapRenderer Singleton { get { return _singleton; } }

        internal void Register(ShadowMapEffect shadowMapEffect, IRenderable renderable) {
            Renderer.Singleton.Register(this);
            _entities.Add(Prelude.Pair(shadowMapEffect, renderable));
        }

        internal override void Render() {
            // The first call raises the count to 1 and skips; the second reaches 2, draws and
            // resets it to 0. The map is therefore redrawn every other frame, and ShadowMap keeps
            // the previous texture in between.
            if (++_frameCount < 2) {
                _entities.Clear();
                return;
            }
            _frameCount = 0;

            _effect.CurrentTechnique = _effect.Techniques["DepthTechnique"];


            _dev.SetRenderTarget(0, _renderTargetShadow);

            // The device's own depth buffer is put back after the loop.
            var oldStencilBuffer = _dev.DepthStencilBuffer; // Save old DSB
            _dev.DepthStencilBuffer = _stencilBufferShadow; // Bind large DSB

            _dev.Clear(Color.White);
            foreach (Pair<ShadowMapEffect, IRenderable> entity in _entities) {
                entity.Second.Bind(RenderPass.PreSolidPass);
                _lightPositionParam.SetValue(entity.First.LightSource);
                _worldParam.SetValue(entity.Second.WorldMatrix);
                // The view is rebuilt per entity from that entity's light source, looking at the
                // origin with Y up.
                LightCam.View = Matrix.CreateLookAt(entity.First.LightSource,
                                                Vector3.Zero,
                                                Vector3.Up);
                _wvpLightParam.SetValue(entity.Second.WorldMatrix * LightCam.ViewProjection);

                _effect.Begin();
                foreach (EffectPass pass in _effect.CurrentTechnique.Passes) {
                    pass.Begin();
                    entity.Second.Render(RenderPass.PreSolidPass);
                    pass.End();
                }
                _effect.End();
                entity.Second.Unbind(RenderPass.PreSolidPass);
            }
            _dev.DepthStencilBuffer = oldStencilBuffer;

            // The back buffer is set again before GetTexture, since a render target's texture is
            // read only after the target is unbound.
            Renderer.Singleton.SetBackBuffer();
            ShadowMap = _renderTargetShadow.GetTexture();
            // Registrations are consumed; entities must register again for the next map.
            _entities.Clear();
        }

        public override void Dispose() {
            Prelude.Dispose(ref _effect);
        }
    }
}
