/*
 * Lists the two blur axes plus an option for no blur.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects2D
{
  public enum BlurDirection
  {
    Vertical, Horizontal, NoBlur
  }
}
