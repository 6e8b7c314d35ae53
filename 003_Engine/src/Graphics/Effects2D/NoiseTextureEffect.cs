/*
 * Full-screen 2D effect that samples a noise texture using a magnitude, a speed, a time and a
 * texture coordinate scale. The texture is bound once in the constructor. The four values are
 * copied to the shader in every OnBegin, so changes take effect on the next use.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects2D
{
  /// <summary>
  /// This is a simple noise texture effect that
  /// generates some kind of noice on a specific texture.
  /// </summary>
  public class NoiseTextureEffect : Effect2D
  {
    #region Properties
    public float Mag { get; set; }
    public float Speed { get; set; }
    public float Time { get; set; }
    public Vector2 TexCoordsMultiplier { get; set; }
    #endregion

    #region Construction

    #region NoiseTextureEffect(Texture2D tex)
    public NoiseTextureEffect(Texture2D tex)
    {
      // Defaults are zero magnitude, speed 10, time 0 and unscaled texture coordinates.
      Mag = 0f;
      Speed = 10f;
      Time = 0f;
      TexCoordsMultiplier = Vector2.One;

      // LoadEffect runs before Effect.Parameters is first touched.
      LoadEffect("Effects2D/NoiseTexture");

      Effect.Parameters["Tex"].SetValue(tex);
    }
    #endregion

    #endregion

    protected internal override void OnBegin()
    {
      Effect.Parameters["Mag"].SetValue(Mag);
      Effect.Parameters["Speed"].SetValue(Speed);
      // Nothing here advances Time, so the shader sees a fixed time unless the caller changes it.
      Effect.Parameters["Time"].SetValue(Time);
      Effect.Parameters["Multiplier"].SetValue(TexCoordsMultiplier);
    }

    public static NoiseTextureEffect CreateBlackWhite()
    {
      // The two factories differ only in which content texture they load.
      return new NoiseTextureEffect(
        Renderer.Singleton.Content.Load<Texture2D>("Textures/BlackWhiteNoise")
      );
    }

    public static NoiseTextureEffect CreateColor()
    {
      return new NoiseTextureEffect(
        Renderer.Singleton.Content.Load<Texture2D>("Textures/ColorNoise")
      );
    }
  }
}
