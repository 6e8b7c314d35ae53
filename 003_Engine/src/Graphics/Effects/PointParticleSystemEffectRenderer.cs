/*
 * Draws queued particle systems as point sprites in the alpha pass. Render sets up point-sprite,
 * alpha-blended, alpha-tested state with no depth writes. It draws each system with live particles
 * using its own cloned effect and blend factors, then restores the state and empties the queue.
 */
using System.Collections.Generic;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    internal class PointParticleSystemEffectRenderer : EffectRenderer {
        /// <summary>
        /// Holds the viewport height and the projection's M11, rebuilt on each Render and sent to
        /// every effect as vpInfo.
        /// </summary>
        private Vector2 viewProjInfo;

        private PointParticleSystemEffectRenderer() : base(RenderPass.AlphaPass) {
        }

        internal void Register(PointParticleSystemEffect iEffect, IRenderable renderable) {
            Renderer.Singleton.Register(this);
            _entities.Add(Prelude.Pair(iEffect, renderable));
        }

        internal override void Render() {
            var device = Renderer.Singleton.Device;
            ActiveCamera activeCamera = Renderer.Singleton.ActiveCamera;
            viewProjInfo = new Vector2(device.Viewport.Height, activeCamera.Projection.M11);
            SetRenderStates(device);
            foreach (var pair in _entities) {
                // Systems without particles are neither bound nor drawn.
                if (pair.First.PS.HasParticles) {
                    Matrix worldViewProj = pair.Second.WorldMatrix * activeCamera.ViewProjection;
                    // Blend factors come from each system's settings and replace whatever the
                    // previous system set.
                    device.RenderState.SourceBlend = pair.First.PS.Settings.SourceBlend;
                    device.RenderState.DestinationBlend = pair.First.PS.Settings.DestinationBlend;
                    Effect effect = pair.First.Effect;
                    effect.Parameters["wvp"].SetValue(worldViewProj);
                    effect.Parameters["vpInfo"].SetValue(this.viewProjInfo);
                    effect.Parameters["CurrentTime"].SetValue(pair.First.PS.CurrentTime);
                    pair.Second.Bind(RenderPass.AlphaPass);
                    effect.Begin();
                    foreach (EffectPass pass in effect.CurrentTechnique.Passes) {
                        pass.Begin();
                        pair.Second.Render(RenderPass.AlphaPass);
                        pass.End();
                    }
                    effect.End();
                    pair.Second.Unbind(RenderPass.AlphaPass);
                }
            }
            // Without this, later passes would keep point sprites and blending on and depth writes
            // off.
            ResetRenderStates(device);
            _entities.Clear();
        }

        #region Rendermethods

        private void ResetRenderStates(GraphicsDevice device) {
            RenderState renderState = device.RenderState;
            renderState.PointSpriteEnable = false;
            renderState.PointSizeMax = 256f;
            renderState.AlphaBlendEnable = false;
            // One and Zero make blending a plain overwrite if it is turned on again.
            renderState.SourceBlend = Blend.One;
            renderState.DestinationBlend = Blend.Zero;
            renderState.AlphaTestEnable = false;
            renderState.AlphaFunction = CompareFunction.Always;
            renderState.DepthBufferWriteEnable = true;
        }

        private void SetRenderStates(GraphicsDevice device) {
            RenderState renderState = device.RenderState;
            renderState.PointSpriteEnable = true;
            renderState.PointSizeMax = 1024f;
            renderState.AlphaBlendEnable = true;
            renderState.AlphaTestEnable = true;
            // Pixels whose alpha is not above the device's reference are discarded. With depth
            // writes off, particles do not hide each other through the depth buffer.
            renderState.AlphaFunction = CompareFunction.Greater;
            renderState.DepthBufferWriteEnable = false;
        }

        #endregion

        /// <summary>
        /// Holds no GPU resources of its own; each cloned effect lives on its
        /// PointParticleSystemEffect.
        /// </summary>
        public override void Dispose() {
        }

        public static PointParticleSystemEffectRenderer _singleton = new PointParticleSystemEffectRenderer();
        private readonly List<Pair<PointParticleSystemEffect, IRenderable>> _entities = new List<Pair<PointParticleSystemEffect, IRenderable>>();

        public static PointParticleSystemEffectRenderer Singleton {
            get { return _singleton; }
        }
    }
}
