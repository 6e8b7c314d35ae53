/*
 * Queues one renderable with the shared solid instancing renderer and renders the queue at once.
 */
namespace Engine.Graphics.Effects {
    public static class SolidInstancingHack {
        public static void Render(SolidInstancingEffect effect, IRenderable renderable) {
            SolidInstancingEffectRenderer.Singleton.Register(effect, renderable);
            SolidInstancingEffectRenderer.Singleton.Render();
        }
    }
}
