/*
 * Holds a BasicEffect set up for unlit vertex colours, plus a source and destination blend factor.
 * Registration and immediate drawing are both handed to the shared AlphaEffectRenderer, which
 * reads these protected internal fields during the alpha pass. AlphaTextureEffect also binds a
 * texture to the same BasicEffect.
 */
using Microsoft.Xna.Framework.Graphics;
using Engine.Util;

namespace Engine.Graphics.Effects
{
    public class AlphaEffect : IEffect, IRenderableEffect
    {
        protected internal BasicEffect _effect;
        protected internal Blend _sourceBlend, _destinationBlend;

        public AlphaEffect(Blend sourceBlend, Blend destinationBlend)
        {
            _sourceBlend = sourceBlend;
            _destinationBlend = destinationBlend;

            // Renderer.Singleton.Device is only assigned in Renderer.SetUp, so this effect must be
            // constructed after SetUp has run.
            _effect = new BasicEffect(Renderer.Singleton.Device, null);
            _effect.VertexColorEnabled = true;
            _effect.LightingEnabled = false;
        }

        public void Register(IRenderable entity)
        {
            // Queues the entity for the end-of-frame alpha pass. Render below draws it at once
            // instead.
            AlphaEffectRenderer.Singleton.Register(this, entity);
        }

        public void Render(IRenderable entity)
        {
            AlphaEffectRenderer.Singleton.Render(this, entity);
        }
    }

    public class AlphaTextureEffect : AlphaEffect
    {
        public AlphaTextureEffect(Blend sourceBlend, Blend destinationBlend, Texture2D texture)
            : base(sourceBlend, destinationBlend)
        {
            _effect.Texture = texture;
            _effect.TextureEnabled = true;
            _effect.LightingEnabled = false;
            _effect.VertexColorEnabled = true;
        }
    }
}
