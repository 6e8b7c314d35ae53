/*
 * Phong material settings for one entity, used in two ways. Register queues the entity for the
 * solid pass, while Render draws it at once, which lets GlowEffect reuse it as its solid effect.
 */
using Microsoft.Xna.Framework;

namespace Engine.Graphics.Effects {
    public class PhongEffectProper : IEffect, IRenderableEffect {
        public Vector3 LightSource { get; set; }
        public float SpecularPower { get; set; }
        public float SpecularIntensity { get; set; }
        public Vector4 SpecularColor { get; set; }
        public Vector4 MaterialAmbient { get; set; }
        public Vector4 MaterialDiffuse { get; set; }
        public Vector4 MaterialSpecular { get; set; }

        /// <summary>
        /// LightSource is not set here and stays at the zero vector until assigned.
        /// </summary>
        public PhongEffectProper() {
            SpecularIntensity = 1f;
            SpecularPower = 128;
            SpecularColor = new Vector4(1f, 1f, 0.5f, 1);
            MaterialAmbient = new Vector4(0.2f, 0.2f, 0.2f, 0.2f);
            MaterialDiffuse = new Vector4(0.8f, 0.8f, 0.8f, 0.8f);
            MaterialSpecular = new Vector4(0.85490197f, 0.64705884f, 0.1254902f, 1);
        }

        public void Register(IRenderable entity) {
            PhongEffectProperRenderer.Singleton.Register(this, entity);
        }

        /// <summary>
        /// Draws into whatever render target is currently bound, bypassing the queue.
        /// </summary>
        public void Render(IRenderable entity) {
            PhongEffectProperRenderer.Singleton.Render(this, entity);
        }
    }
}
