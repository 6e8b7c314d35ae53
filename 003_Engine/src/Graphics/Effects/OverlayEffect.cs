/*
 * Queues each registered renderable on the shared overlay renderer, which draws it in the end
 * pass.
 */
namespace Engine.Graphics.Effects
{
  public class OverlayEffect : IEffect
  {
    public void Register(IRenderable entity)
    {
      OverlayEffectRenderer.Singleton.Register(this, entity);
    }
  }
}
