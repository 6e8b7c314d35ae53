/*
 * Pixelation effect whose pixel count and edge color are copied to the shader in each OnBegin;
 * both stay zero until set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects2D
{
  public class PixelateEffect : Effect2D
  {
    #region Properties
    public float NumberOfPixel { get; set; }
    public Vector3 EdgeColor { get; set; }
    #endregion

    public PixelateEffect()
    {
      LoadEffect("Effects2D/Pixelate");
    }

    #region OnBegin
    protected internal override void OnBegin()
    {
      Effect.Parameters["numberOfPixel"].SetValue(NumberOfPixel);
      Effect.Parameters["edgeColor"].SetValue(EdgeColor);
    }
    #endregion
  }
}
