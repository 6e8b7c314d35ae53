/*
 * Instanced effect that leaves render state untouched, since OnBegin and OnEnd do nothing. Render
 * queues the entity with the shared solid instancing renderer and draws the queue right away.
 */
using Engine.SceneGraph;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    public class SolidInstancingEffect : InstancingEffect, IRenderableEffect {
        public SolidInstancingEffect(Texture2D texture)
            : base(texture) {}

        protected internal override void OnBegin() {
           
        }

        protected internal override void OnEnd() {
            
        }

        public void Render(IRenderable entity) {
            SolidInstancingEffectRenderer.Singleton.Register(this, entity);
            SolidInstancingEffectRenderer.Singleton.Render();
        }
    }
}
