/*
 * Holds per-entity depth-of-field settings and passes each registered entity to the shared
 * renderer; FocalDistance and FocalRange are static, so all instances share them.
 */
namespace Engine.Graphics.Effects {
    public class DepthOfFieldEffect : IEffect {
        public bool UseInstancing { get; set; }

        public DepthOfFieldEffect() {
            MaxDepth = 400f;
        }

        public float MaxDepth { get; set; }
        public static float FocalDistance { get; set; }
        public static float FocalRange { get; set; }

        public void Register(IRenderable entity) {
            DepthOfFieldEffectRenderer.Singleton.Register(this, entity);
        }
    }
}
