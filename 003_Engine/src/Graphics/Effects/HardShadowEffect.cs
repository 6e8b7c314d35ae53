/*
 * Forwards entities to the shared hard-shadow renderer, points that renderer at this effect's
 * shadow-map source and exposes the renderer's scene texture. Every instance shares that one
 * renderer, so each registration overwrites its shadow-map source.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    public class HardShadowEffect : IEffect {
        public ShadowMapEffect ShadowMEffect { get; set; }
        public Texture2D Texture { get; set; }

        public HardShadowEffect(ShadowMapEffect shadowMapEffect) {
            ShadowMEffect = shadowMapEffect;
            Texture = null;
        }

        public void Register(IRenderable entity) {
            HardShadowRenderer.Singleton.Register(this, entity);
            HardShadowRenderer.Singleton.ShadowMap = ShadowMEffect;
        }
        public static Texture2D SceneTexture { get { return HardShadowRenderer.Singleton.SceneTex; } }
    }
}
