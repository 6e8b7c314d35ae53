/*
 * Fades from the previous scene texture to the next over a fixed duration, drawing both additively
 * with one scaled down and the other scaled up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Scene.Transitions {
    public class CrossfadeTransition : Transition {
        private SpriteBatch _spriteBatch;
        private float _totalTime;

        public CrossfadeTransition(float totalTime) {
            _totalTime = totalTime;
            // All three scene timings are set to the fade length.
            PreviousSceneDuration = NextSceneDuration = NextSceneStart = totalTime;
            _spriteBatch = new SpriteBatch(Graphics.Renderer.Singleton.Device);
        }

        public override void Render(float transitionTime, Texture2D previousScene, Texture2D nextScene) {
            // Fraction of the fade elapsed: 0.25 s into a 1 s fade draws the old scene at 0.75
            // brightness and the new one at 0.25.
            float progress = transitionTime / _totalTime;
            // Additive blending sums the two weighted images, and since the weights add to 1 the
            // combined brightness holds steady through the fade.
            _spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            _spriteBatch.Draw(previousScene, Vector2.Zero, null, new Color(1f - progress, 1f - progress, 1f - progress, 1f));
            _spriteBatch.Draw(nextScene, Vector2.Zero, null, new Color(progress, progress, progress, 1f));
            _spriteBatch.End();
        }

        public override void Dispose() {
        }
    }
}
