/*
 * A thin handle onto the ShadowMapFLOATRenderer singleton. Registering queues the entity with that
 * renderer, LightSource moves the renderer's light camera, and ShadowMap returns the renderer's
 * texture. Because the light camera is shared, all instances drive the same light position, and
 * the last write wins.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.Util;

namespace Engine.Graphics.Effects
{
    public class ShadowMapFLOAT : IEffect
    {
        Vector3 _lightSource;
        public Vector3 LightSource
        {
            get
            {
                return _lightSource;
            }
            set
            {
                _lightSource = value;
                ShadowMapFLOATRenderer.Singleton.LightCam.Position = _lightSource;
            }
        }

        public void Register(IRenderable entity)
        {
            ShadowMapFLOATRenderer.Singleton.Register(this, entity);
            // Copies the shared camera's current position back into this instance, so the cached
            // _lightSource matches the camera after registration.
            LightSource = ShadowMapFLOATRenderer.Singleton.LightCam.Position;
        }

        public Texture2D ShadowMap
        {
            get
            {
                return ShadowMapFLOATRenderer.Singleton.ShadowMap;
            }
        }
    }
}
