/*
 * Pairs entities with a light position for the shared shadow-map renderer. The position lives in
 * that renderer's single light camera: setting it moves the camera, and Register copies the
 * camera's current position back, so all instances share one light.
 */
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    public class ShadowMapEffect : IEffect {
        private Vector3 _lightSource;
        public Vector3 LightSource {
            get { return _lightSource; }
            set {
                _lightSource = value;
                ShadowMapRenderer.Singleton.LightCam.Position = _lightSource;
            }
        }

        public void Register(IRenderable entity) {
            ShadowMapRenderer.Singleton.Register(this, entity);
            LightSource = ShadowMapRenderer.Singleton.LightCam.Position;
        }
        public Texture2D ShadowMap { get { return ShadowMapRenderer.Singleton.ShadowMap; } }
    }
}
