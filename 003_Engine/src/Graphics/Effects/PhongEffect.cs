/*
 * Holds per-object Phong lighting settings; Register queues the entity with these settings on the
 * shared Phong renderer for the next solid pass.
 */
using Microsoft.Xna.Framework;
using Engine.SceneGraph;

namespace Engine.Graphics.Effects
{
    public class PhongEffect : IEffect
    {
        public Vector3 LightSource { get; set; }
        public float SpecularPower { get; set; }
        public float Intensity { get; set; }

        public void Register(IRenderable entity)
        {
            PhongEffectRenderer.Singleton.Register(this, entity);
        }
    }
}
