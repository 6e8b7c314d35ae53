/*
 * Collects effect/renderable pairs during a frame and draws them blended in the alpha pass.
 * Register adds a pair and enrols this renderer with Renderer, so that EndRendering calls
 * Render(). Render() turns off depth writes and turns on blending. For each pair it then binds the
 * renderable, applies that effect's blend factors and the active camera's matrices, and runs every
 * effect pass. Afterwards it restores opaque state and empties the list. The two-argument Render
 * draws a single pair immediately.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Engine.Util;

namespace Engine.Graphics.Effects
{
    class AlphaEffectRenderer : EffectRenderer
    {
        /// <summary>
        /// Created by a static field initializer, so the base constructor's pass is fixed to
        /// AlphaPass for the whole program.
        /// </summary>
        public static AlphaEffectRenderer _singleton = new AlphaEffectRenderer();

        List<Pair<AlphaEffect, IRenderable>> _entities = new List<Pair<AlphaEffect, IRenderable>>();

        AlphaEffectRenderer()
            : base(RenderPass.AlphaPass)
        {
        }

        internal void Register(AlphaEffect alphaEffect, IRenderable renderable)
        {
            Renderer.Singleton.Register(this);
            _entities.Add(Prelude.Pair(alphaEffect, renderable));
        }

        internal void Render(AlphaEffect eff, IRenderable r)
        {
            var swap = _entities;
            _entities = new List<Pair<AlphaEffect, IRenderable>>(1);

            _entities.Add(Prelude.Pair(eff, r));
            Render();
            _entities = swap;
        }

        internal override void Render()
        {
            RenderState state = Renderer.Singleton.Device.RenderState;
            // Depth writes are off during the loop, so the blended draws leave the depth buffer as
            // it was. Depth testing itself is not changed here.
            state.DepthBufferWriteEnable = false;
            state.AlphaBlendEnable = true;
            BasicEffect e;

            foreach (Pair<AlphaEffect, IRenderable> p in _entities)
            {
                p.Second.Bind(RenderPass.AlphaPass);
                e = p.First._effect;
                // Blend factors are set per pair, so effects with different Blend settings can be
                // mixed in one pass.
                state.DestinationBlend = p.First._destinationBlend;
                state.SourceBlend = p.First._sourceBlend;
                e.View = Renderer.Singleton.ActiveCamera.View;
                e.Projection = Renderer.Singleton.ActiveCamera.Projection;
                e.World = p.Second.WorldMatrix;

                e.Begin(); 
                foreach (EffectPass pass in e.CurrentTechnique.Passes)
                {
                    pass.Begin();
                    p.Second.Render(RenderPass.AlphaPass);
                    pass.End();
                }
                e.End();
                p.Second.Unbind(RenderPass.AlphaPass);
            }

            // Restores depth writes, and sets source One and destination Zero so that later draws
            // replace pixels instead of blending.
            state.DepthBufferWriteEnable = true;
            state.AlphaBlendEnable = false;
            state.DestinationBlend = Blend.Zero;
            state.SourceBlend = Blend.One;
            // Emptying the list means every renderable must Register again each frame to keep
            // being drawn.
            _entities.Clear();
        }

        public override void Dispose()
        {
        }

        public static AlphaEffectRenderer Singleton
        {
            get { return _singleton; }
        }
    }
}
