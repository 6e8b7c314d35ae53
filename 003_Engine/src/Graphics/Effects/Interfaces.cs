/*
 * Contracts for effects that queue renderables and for effects that draw one renderable.
 */
namespace Engine.Graphics.Effects
{
  public interface IEffect
  {
    void Register(IRenderable entity);
  }

  public interface IRenderableEffect
  {
    void Render(IRenderable entity);
  }
}
