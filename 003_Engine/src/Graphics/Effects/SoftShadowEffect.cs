/*
 * Ties an entity to a shadow map for the soft shadow pass. Register queues the entity with
 * SoftShadowRenderer, clears Texture and points the renderer's ShadowMap at this effect's shadow
 * map, so the latest Register decides that value. SceneTexture reads the renderer's SceneTex.
 */
using Engine.SceneGraph;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.Util;
using Microsoft.Xna.Framework.Content;

namespace Engine.Graphics.Effects {
    public class SoftShadowEffect : IEffect {
        public ShadowMapEffect ShadowMEffect { get; set; }

        public Vector3 LightSource { get; set; }

        public Texture2D Texture { get; set; }

        public SoftShadowEffect(ShadowMapEffect shadowMapEffect) {
            ShadowMEffect = shadowMapEffect;
        }

        public void Register(IRenderable entity) {
            SoftShadowRenderer.Singleton.Register(this, entity);
            Texture = null;
            SoftShadowRenderer.Singleton.ShadowMap = ShadowMEffect;
        }

        public static Texture2D SceneTexture {
            get {
                return SoftShadowRenderer.Singleton.SceneTex;
            }
        }
    }
}
