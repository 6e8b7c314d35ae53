/*
 * Radial blur effect that turns alpha blending on for its draw and off afterwards. OnEnd sets
 * AlphaBlendEnable to false whatever its state was before OnBegin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects2D
{
  public class RadialNeHeEffect : Effect2D
  {
    readonly EffectParameter
      _paramCenter, _paramSamples, _paramWidth, _paramStart;

    public Vector2 Center { get; set; }
    public int Samples { get; set; }
    public float BlurWidth { get; set; }
    public float BlurStart { get; set; }

    #region Construction

    #region RadialNeHeEffect()
    public RadialNeHeEffect()
    {
      LoadEffect("Effects2D/RadialNeHe");
    }
    #endregion

    #endregion


    protected internal override void OnBegin()
    {
      // Set on the shared device, so it affects everything drawn until OnEnd runs.
      Renderer.Singleton.Device.RenderState.AlphaBlendEnable = true;
    }

    protected internal override void OnEnd()
    {
      Renderer.Singleton.Device.RenderState.AlphaBlendEnable = false;
    }
  }
}
