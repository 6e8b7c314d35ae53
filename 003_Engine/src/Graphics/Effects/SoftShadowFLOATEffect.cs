/*
 * Queues an entity for SoftShadowFLOATRenderer and exposes that renderer's scene texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    public class SoftShadowFLOATEffect : IEffect {
        public ShadowMapFLOAT ShadowMEffect { get; set; }
        public Vector3 LightSource { get; set; }

        public SoftShadowFLOATEffect(ShadowMapFLOAT shadowMapEffect) {
            ShadowMEffect = shadowMapEffect;
        }

        /// <summary>
        /// Registering also clears Texture and points the renderer's single shared ShadowMap at
        /// this effect's shadow map, so the last effect registered wins.
        /// </summary>
        public void Register(IRenderable entity) {
            SoftShadowFLOATRenderer.Singleton.Register(this, entity);
            Texture = null;
            SoftShadowFLOATRenderer.Singleton.ShadowMap = ShadowMEffect;
        }

        public Texture2D Texture { get; set; }

        public static Texture2D SceneTexture {
            get { return SoftShadowFLOATRenderer.Singleton.SceneTex; }
        }
    }
}
