/*
 * Holds a texture and lighting settings for instanced drawing. Register queues entities with the
 * shared SolidInstancingEffectRenderer, and subclasses set render state in OnBegin and OnEnd.
 */
using Engine.SceneGraph;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    public abstract class InstancingEffect : IEffect {
        protected internal Texture2D _texture;

        protected internal abstract void OnBegin();
        protected internal abstract void OnEnd();

        public Vector3 LightDirection { get; set; }
        public Vector3 DiffuseLight { get; set; }
        public Vector3 AmbientLight { get; set; }
        public bool DoLighting { get; set; }
        /// <summary>
        /// Defaults are all ones for light direction and diffuse light and 0.2 per channel for
        /// ambient light. DoLighting stays false until set.
        /// </summary>
        public InstancingEffect(Texture2D texture) {
            _texture = texture;
            LightDirection = Vector3.One;
            DiffuseLight = Vector3.One;
            AmbientLight = new Vector3(0.2f);
        }

        public void Register(IRenderable entity) {
            SolidInstancingEffectRenderer.Singleton.Register(this, entity);
        }
    }
}
