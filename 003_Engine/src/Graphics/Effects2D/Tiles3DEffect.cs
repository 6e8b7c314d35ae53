/*
 * Loads the Tiles3D shader and sets no parameters before drawing.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects2D
{
  public class Tiles3DEffect : Effect2D
  {
    public Tiles3DEffect()
    {
      LoadEffect("Effects2D/Tiles3D");
    }

    protected internal override void OnBegin()
    {      
    }
  }
}
