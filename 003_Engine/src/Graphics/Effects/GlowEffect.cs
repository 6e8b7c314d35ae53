/*
 * Pairs an entity with the effect that draws it into the glow buffer. Constructing any GlowEffect
 * resets the shared static Mag to 0.01 and Alpha to 0.9.
 */
namespace Engine.Graphics.Effects {
    public class GlowEffect : IEffect {
        public static float Alpha { get; set; }
        public static float Mag { get; set; }
        public IRenderableEffect SolidEffect { get; set; }

        public GlowEffect(IRenderableEffect effect) {
            Mag = 0.01f;
            Alpha = 0.9f;
            SolidEffect = effect;
        }

        public void Register(IRenderable entity) {
            GlowEffectRenderer.Singleton.Register(this, entity);
        }
    }
}
