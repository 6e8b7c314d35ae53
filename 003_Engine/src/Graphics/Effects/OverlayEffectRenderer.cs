/*
 * Collects renderables queued by OverlayEffect and draws them in the end pass. Register adds the
 * pair to a list and registers this renderer with the shared Renderer. Render binds, renders and
 * unbinds each queued entity with RenderPass.EndPass, then empties the list, so an entity is drawn
 * only in frames where it was registered again.
 */
using System.Collections.Generic;
using Engine.Util;

namespace Engine.Graphics.Effects
{
  internal class OverlayEffectRenderer : EffectRenderer
  {
    private OverlayEffectRenderer() : base(RenderPass.EndPass)
    {
    }

    public static OverlayEffectRenderer _singleton = new OverlayEffectRenderer();

    readonly List<Pair<OverlayEffect, IRenderable>> _entities =
      new List<Pair<OverlayEffect, IRenderable>>();

    internal void Register(OverlayEffect overlayEffect,
                           IRenderable renderable)
    {
      Renderer.Singleton.Register(this);
      _entities.Add(
        Prelude.Pair(overlayEffect, renderable)
      );
    }

    internal override void Render()
    {
      foreach (Pair<OverlayEffect, IRenderable> pair in _entities) {
        pair.Second.Bind(RenderPass.EndPass);
        pair.Second.Render(RenderPass.EndPass);
        pair.Second.Unbind(RenderPass.EndPass);
      }

      _entities.Clear();
    }

    public override void Dispose()
    {
    }

    public static OverlayEffectRenderer Singleton
    {
      get { return _singleton; }
    }
  }
}
