/*
 * Queues effect and renderable pairs and draws each one with its own BasicEffect. Two shared
 * instances exist, one created for the solid pass and one for the end pass. Both fill their list
 * through Register and empty it at the end of Render, so a registration lasts one frame.
 */
using System.Collections.Generic;
using Engine.Util;

namespace Engine.Graphics.Effects
{
  internal class SolidEffectRenderer : EffectRenderer
  {
    private SolidEffectRenderer()
      : this(RenderPass.SolidPass)
    {
    }

    public static SolidEffectRenderer _singleton = new SolidEffectRenderer();

    /// <summary>
    /// End-pass instance used by OverlayTextureEffect.
    /// </summary>
    public static SolidEffectRenderer
      _overlayeton = new SolidEffectRenderer(RenderPass.EndPass);

    readonly List<Pair<SolidEffect, IRenderable>> _entities =
      new List<Pair<SolidEffect, IRenderable>>();

    private SolidEffectRenderer(RenderPass pass)
      : base(pass)
    {
    }

    internal void Register(SolidEffect solidEffect,
                           IRenderable renderable)
    {
      Renderer.Singleton.Register(this);
      _entities.Add(
        Prelude.Pair(solidEffect, renderable)
      );
    }

    internal override void Render()
    {
      // Both instances bind, draw and unbind entities with RenderPass.SolidPass, whichever pass
      // the instance was built for.
      foreach (Pair<SolidEffect, IRenderable> pair in _entities) {
        pair.Second.Bind(RenderPass.SolidPass);
        var currEffect = pair.First._effect;

        // The matrices are read from the active camera for every entity, so they reflect the
        // camera at the moment Render runs.
        currEffect.View = Renderer.Singleton.ActiveCamera.View;
        currEffect.Projection = Renderer.Singleton.ActiveCamera.Projection;
        currEffect.World = pair.Second.WorldMatrix;

        currEffect.Begin();
        // Each pass of the current technique draws the entity again between the pass's Begin and
        // End.
        foreach (var pass in currEffect.CurrentTechnique.Passes) {
          pass.Begin();
          pair.Second.Render(RenderPass.SolidPass);
          pass.End();
        }
        currEffect.End();
        pair.Second.Unbind(RenderPass.SolidPass);
      }

      _entities.Clear();
    }

    public override void Dispose()
    {
    }

    public static SolidEffectRenderer Singleton
    {
      get { return _singleton; }
    }

    public static SolidEffectRenderer SingletonOverlay
    {
      get { return _overlayeton; }
    }
  }
}
