/*
 * Holds a lookup texture and light direction for anisotropic shading and hands entities to the
 * shared renderer, either queued for its render pass through Register or drawn at once through
 * Render.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    public class AnisotropicLightingEffect : IEffect, IRenderableEffect {

        public Texture2D Texture { get; set; }
        public Vector3 LightVec { get; set; }


        public AnisotropicLightingEffect(Texture2D texture) {
            Texture = texture;
            // The default light points along the diagonal of X and Z, at unit length.
            LightVec = Vector3.Normalize(new Vector3(1.0f, 0, 1.0f));
        }

        public void Register(IRenderable entity) {
            AnisotropicLightingEffectRenderer.Singleton.Register(this, entity, true);
        }

        public void Render(IRenderable entity) {
            AnisotropicLightingEffectRenderer.Singleton.Register(this, entity, false);
            AnisotropicLightingEffectRenderer.Singleton.Render();
        }
    }
}
