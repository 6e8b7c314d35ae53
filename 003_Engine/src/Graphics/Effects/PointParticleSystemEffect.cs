/*
 * Builds a per-system copy of the particle shader, uploads the system's settings once and picks a
 * rotating or non-rotating technique. Register queues the effect with
 * PointParticleSystemEffectRenderer, while ParticleHack draws immediately.
 */
using Engine.Graphics.ParticleSystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    public class PointParticleSystemEffect : IEffect {
        public PointParticleSystemEffect(PointParticleSystem ps) {
            PS = ps;
            // Cloning gives each instance its own parameter values, so the settings set here do
            // not overwrite those of other particle systems that load the same shader.
            Effect = Renderer.Singleton.Content.Load<Effect>("Shaders/ParticleEffect").Clone(Renderer.Singleton.Device);
            PointParticleSettings settings = PS.Settings;
            EffectParameterCollection Parameters = Effect.Parameters;
            // Settings are copied into the shader only here, so later changes to PS.Settings do
            // not reach the effect.
            Parameters["Duration"].SetValue((float) settings.Duration.TotalSeconds);
            Parameters["DurationRandomness"].SetValue(settings.DurationRandomness);
            Parameters["EndVelocity"].SetValue(settings.EndVelocity);
            Parameters["MinColor"].SetValue(settings.MinColor.ToVector4());
            Parameters["MaxColor"].SetValue(settings.MaxColor.ToVector4());

            Parameters["RotateSpeed"].SetValue(new Vector2(settings.MinRotateSpeed, settings.MaxRotateSpeed));
            Parameters["StartSize"].SetValue(new Vector2(settings.MinStartSize, settings.MaxStartSize));
            Parameters["EndSize"].SetValue(new Vector2(settings.MinEndSize, settings.MaxEndSize));
            Parameters["Texture"].SetValue(settings.Texture);

            string technique;
            // Rotation is skipped only when both speeds are exactly zero; for example, Min 0 and
            // Max 0.5 still selects RotatingParticles.
            if (settings.MinRotateSpeed == 0f && settings.MaxRotateSpeed == 0f) {
                technique = "NonRotatingParticles";
            } else {
                technique = "RotatingParticles";
            }
            this.Effect.CurrentTechnique = this.Effect.Techniques[technique];
        }

        public PointParticleSystem PS { get; private set; }
        internal Effect Effect { get; private set; }

        public void Register(IRenderable entity) {
            PointParticleSystemEffectRenderer.Singleton.Register(this, entity);
        }
    }

    //Registers and renders a particle effect immediately instead of batching it with the rendering system
    public static class ParticleHack {
        /// <summary>
        /// Render draws every entry queued so far, not only this one, and then empties the queue.
        /// </summary>
        public static void render(PointParticleSystemEffect effect, IRenderable renderable) {
            PointParticleSystemEffectRenderer.Singleton.Register(effect, renderable);
            PointParticleSystemEffectRenderer.Singleton.Render();
        }
    }
}
