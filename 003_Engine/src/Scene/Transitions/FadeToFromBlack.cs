/*
 * Transition that fades the previous scene to black during the first half and brings the next
 * scene up from black during the second half.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.Graphics;
using Engine.Util;

namespace Engine.Scene.Transitions
{
  public class FadeToFromBlack : Transition
  {
    #region Fields
    SpriteBatch _spriteBatch;
    #endregion

    #region Construction

    #region FadeToFromBlack(float duration)
    /// <summary>
    /// Creates a new FadeToFromBlack transition with a given duration.
    /// </summary>
    /// <param name="duration">Fade in/out duration in seconds.</param>
    public FadeToFromBlack(float duration)
    {
      // Both halves last the given duration, and the next scene starts at zero.
      PreviousSceneDuration = duration;
      NextSceneDuration = duration;
      NextSceneStart = 0.0f;

      _spriteBatch =
        new SpriteBatch(Renderer.Singleton.Device);
    }
    #endregion

    #endregion

    #region Render
    public override void Render(float transitionTime,
                                Texture2D previousScene, Texture2D nextScene)
    {
      float fadeInFadeOutTime = PreviousSceneDuration + NextSceneDuration;
      // alpha runs from 0 to 1 across both halves; with duration 1 and transitionTime 0.25, alpha
      // is 0.125 and the previous scene is drawn at 0.75 brightness.
      float alpha = transitionTime / fadeInFadeOutTime;

      // Additive blending with SaveState, so the device's render states are restored when End is
      // called.
      _spriteBatch.Begin(SpriteBlendMode.Additive,
                         SpriteSortMode.Deferred,
                         SaveStateMode.SaveState);

      // The previous scene wins when both textures are given. Its factor 1 - 2·alpha reaches 0 at
      // alpha 0.5, where the next scene's factor (alpha - 0.5)·2 starts at 0 and grows to 1 at
      // alpha 1.
      if (previousScene != null)
        _spriteBatch.Draw(previousScene, Vector2.Zero, null,
                          new Color(
                            1.0f - alpha * 2.0f,
                            1.0f - alpha * 2.0f,
                            1.0f - alpha * 2.0f, 1.0f));
      else if (nextScene != null)
        _spriteBatch.Draw(nextScene, Vector2.Zero, null,
                          new Color(
                            (alpha - 0.5f) * 2.0f,
                            (alpha - 0.5f) * 2.0f,
                            (alpha - 0.5f) * 2.0f, 1.0f));

      _spriteBatch.End();
    }
    #endregion

    public override void Dispose()
    {
      Prelude.Dispose(ref _spriteBatch);
    }
  }
}
