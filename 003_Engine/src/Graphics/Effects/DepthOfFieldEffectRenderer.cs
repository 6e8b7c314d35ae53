/*
 * Depth-of-field post-process. It blurs the current image in two separable passes and draws each
 * queued entity with a depth shader into its own target. It then combines the blurred image, the
 * depth image and the static focal settings onto the back buffer. Entities are queued by Register
 * during the frame, and Render consumes them and empties the queue.
 */
using System.Collections.Generic;
using Engine.Graphics.Effects2D;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    internal class DepthOfFieldEffectRenderer : EffectRenderer {
        /// <summary>
        /// All three targets take the back buffer's size and format at construction. The two blur
        /// results are kept apart so the vertical pass can read the horizontal one.
        /// </summary>
        private RenderTarget2D blurTargetH, depthTarget, blurTargetV;
        private GaussianBlurEffect blurEffect;
        private ColorCombineEffect combineEffect;

        private Effect _effect;
        private EffectParameter _wvp, _maxDepth;
        private EffectTechnique _instancingTechnique, _defaultTechnique;

        private readonly List<Pair<DepthOfFieldEffect, IRenderable>> _entities = new List<Pair<DepthOfFieldEffect, IRenderable>>();

        /// <summary>
        /// Created during type initialization, so Renderer.Singleton must already have its device
        /// and content ready when this class is first used.
        /// </summary>
        public static DepthOfFieldEffectRenderer _singleton = new DepthOfFieldEffectRenderer();

        private DepthOfFieldEffectRenderer() : base(RenderPass.PostProcessPass) {
            var device = Renderer.Singleton.Device;
            var pres = device.PresentationParameters;
            blurTargetH = new RenderTarget2D(device, pres.BackBufferWidth, pres.BackBufferHeight, 1, pres.BackBufferFormat);
            blurTargetV = new RenderTarget2D(device, pres.BackBufferWidth, pres.BackBufferHeight, 1, pres.BackBufferFormat);
            depthTarget = new RenderTarget2D(device, pres.BackBufferWidth, pres.BackBufferHeight, 1, pres.BackBufferFormat);

            _effect = Renderer.Singleton.Content.Load<Effect>("Shaders/DepthOfField");

            _wvp = _effect.Parameters["wvp"];
            _maxDepth = _effect.Parameters["MaxDepth"];
            blurEffect = new GaussianBlurEffect();
            blurEffect.SetKernel(12, 4, 1f);
            combineEffect = new ColorCombineEffect();
            _instancingTechnique = _effect.Techniques["InstancingTechnique"];
            _defaultTechnique = _effect.Techniques["DefaultTechnique"];
        }

        /// <summary>
        /// Queues one entity for the next Render and registers this renderer with Renderer.
        /// Registering the same entity twice draws it twice into the depth target.
        /// </summary>
        internal void Register(DepthOfFieldEffect iEffect, IRenderable renderable) {
            Renderer.Singleton.Register(this);
            _entities.Add(Prelude.Pair(iEffect, renderable));
        }

        internal override void Render() {
            blurEffect.SetBlurDirection(BlurDirection.Horizontal);
            Renderer.Singleton.ApplyEffectIntoRenderTarget(blurEffect, blurTargetH);

            // Reads blurTargetH, so it must follow the horizontal pass; together the two passes
            // give a two-dimensional blur.
            Renderer.Singleton.Device.SetRenderTarget(0, blurTargetV);
            blurEffect.SetBlurDirection(BlurDirection.Vertical);
            blurEffect.Draw(blurTargetH.GetTexture());


            Renderer.Singleton.Device.SetRenderTarget(0, depthTarget);
            // Pixels that no queued entity covers keep this black clear value, and an empty queue
            // leaves the whole depth image black.
            Renderer.Singleton.Device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1, 0);
            foreach (var pair in _entities) {
                pair.Second.Bind(RenderPass.SolidPass);
                // The technique and MaxDepth come from each entity's own settings, so entities in
                // one frame can differ.
                _effect.CurrentTechnique = pair.First.UseInstancing ? _instancingTechnique : _defaultTechnique;
                _wvp.SetValue(pair.Second.WorldMatrix * Renderer.Singleton.ActiveCamera.ViewProjection);
                _maxDepth.SetValue(pair.First.MaxDepth);
                _effect.Begin();
                foreach (var pass in _effect.CurrentTechnique.Passes) {
                    pass.Begin();
                    pair.Second.Render(RenderPass.SolidPass);
                    pass.End();
                }
                _effect.End();
                pair.Second.Unbind(RenderPass.SolidPass);
            }

            Renderer.Singleton.SetBackBuffer();
            combineEffect.FocalDistance = DepthOfFieldEffect.FocalDistance;
            combineEffect.FocalRange = DepthOfFieldEffect.FocalRange;
            combineEffect.Color2 = blurTargetV.GetTexture();
            combineEffect.Combine = depthTarget.GetTexture();
            Renderer.Singleton.ApplyEffect(combineEffect);

            // Emptied every frame, so entities must register again before each Render.
            _entities.Clear();
        }

        public override void Dispose() {
            Prelude.Dispose(ref _effect);
        }

        public static DepthOfFieldEffectRenderer Singleton {
            get { return _singleton; }
        }
    }
}
