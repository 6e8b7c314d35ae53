/*
 * Draws instanced geometry additively. OnBegin turns off depth writes and culling and blends
 * source and destination with factor One. OnEnd turns depth writes back on, turns blending off and
 * culls counterclockwise faces, but leaves the blend factors as set. Render queues the entity with
 * the shared solid instancing renderer and renders that queue at once.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    public class AlphaInstancingEffect : InstancingEffect, IRenderableEffect {
        public AlphaInstancingEffect(Texture2D texture) : base(texture) { }

        protected internal override void OnBegin() {
            Renderer.Singleton.Device.RenderState.DepthBufferWriteEnable = false;
            Renderer.Singleton.Device.RenderState.AlphaBlendEnable = true;
            Renderer.Singleton.Device.RenderState.SourceBlend = Blend.One;
            Renderer.Singleton.Device.RenderState.DestinationBlend = Blend.One;
            Renderer.Singleton.Device.RenderState.CullMode = CullMode.None;
        }

        protected internal override void OnEnd() {
            Renderer.Singleton.Device.RenderState.DepthBufferWriteEnable = true;
            Renderer.Singleton.Device.RenderState.AlphaBlendEnable = false;
            Renderer.Singleton.Device.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
        }

        public void Render(IRenderable entity) {
            SolidInstancingEffectRenderer.Singleton.Register(this, entity);
            SolidInstancingEffectRenderer.Singleton.Render();
        }
    }
}
