/*
 * Draws queued tunnel entities in the solid pass, but with alpha blending on and depth writes off.
 * Each draw uses its SimpleTunnelEffect's texture, coordinate value and source and destination
 * blend factors. After the loop, the state goes back to opaque One/Zero blending with depth
 * writes, and the queue is emptied.
 */
using System.Collections.Generic;
using Engine.Util;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    internal class SimpleTunnelEffectRenderer : EffectRenderer {
        /// <summary>
        /// Built during type initialization, so the Renderer content must be loaded before this
        /// class is first used.
        /// </summary>
        public static SimpleTunnelEffectRenderer _singleton = new SimpleTunnelEffectRenderer();
        private readonly List<Pair<SimpleTunnelEffect, IRenderable>> _entities = new List<Pair<SimpleTunnelEffect, IRenderable>>();
        private Effect _effect;
        private EffectParameter _wvpParameter, _texCoordsMultiplierParameter, _textureParameter;

        private SimpleTunnelEffectRenderer() : base(RenderPass.SolidPass) {
            _effect = Renderer.Singleton.Content.Load<Effect>("Shaders/SimpleTunnel");
            _wvpParameter = _effect.Parameters["wvp"];
            _texCoordsMultiplierParameter = _effect.Parameters["multiplier"];
            _textureParameter = _effect.Parameters["tex0"];
        }

        internal void Register(SimpleTunnelEffect tunnelEffect, IRenderable renderable) {
            Renderer.Singleton.Register(this);
            _entities.Add(Prelude.Pair(tunnelEffect, renderable));
        }


        internal override void Render() {
            var vp = Renderer.Singleton.ActiveCamera.ViewProjection;
            var renderState = Renderer.Singleton.Device.RenderState;

            renderState.AlphaBlendEnable = true;
            // With depth writes off, blended tunnel layers do not occlude geometry drawn after
            // them.
            renderState.DepthBufferWriteEnable = false;
            foreach (var p in _entities) {
                p.Second.Bind(RenderPass.SolidPass);
                _wvpParameter.SetValue(p.Second.WorldMatrix * vp);
                // TexCoordsAdder is sent to the shader parameter named multiplier.
                _texCoordsMultiplierParameter.SetValue(p.First.TexCoordsAdder);
                _textureParameter.SetValue(p.First.Texture);
                // Blend factors are set per entity, so each entity's own _source and _destination
                // apply to its draw.
                renderState.DestinationBlend = p.First._destination;
                renderState.SourceBlend = p.First._source;
                _effect.Begin();
                foreach (var pass in _effect.CurrentTechnique.Passes) {
                    pass.Begin();
                    p.Second.Render(RenderPass.SolidPass);
                    pass.End();
                }
                _effect.End();
                p.Second.Unbind(RenderPass.SolidPass);
            }
            // Restores opaque defaults so later solid-pass renderers are not drawn blended or
            // without depth writes.
            renderState.AlphaBlendEnable = false;
            renderState.DepthBufferWriteEnable = true;
            renderState.DestinationBlend = Blend.Zero;
            renderState.SourceBlend = Blend.One;
            _entities.Clear();
        }

        public override void Dispose() {
            Prelude.Dispose(ref _effect);
        }

        public static SimpleTunnelEffectRenderer Singleton {
            get { return _singleton; }
        }
    }
}
