/*
 * Wraps one BasicEffect per instance and configures it for textured, vertex-colored or lit
 * drawing. Register queues the instance with a SolidEffectRenderer: the solid-pass one by default,
 * or the end-pass one for overlay textures. That renderer later sets the camera and world matrices
 * on this BasicEffect and draws.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects
{
  public class SolidEffect : IEffect
  {
    /// <summary>
    /// Protected internal so SolidEffectRenderer can set its matrices and run its passes.
    /// </summary>
    protected internal BasicEffect _effect;

    public SolidEffect()
    {
      // Needs the device of Renderer.Singleton to exist already; no effect pool is passed.
      _effect = new BasicEffect(Renderer.Singleton.Device, null);
    }

    public virtual void Register(IRenderable entity)
    {
      SolidEffectRenderer.Singleton.Register(this, entity);
    }
  }

  public class SolidTextureEffect : SolidEffect
  {
    public SolidTextureEffect(Texture2D texture)
    {
      // Lighting and vertex colors are turned off, so the texture alone colors the surface.
      _effect.Texture = texture;
      _effect.TextureEnabled = true;
      _effect.LightingEnabled = false;
      _effect.VertexColorEnabled = false;
    }
    public Texture2D Texture
    {
      get
      {
        return _effect.Texture;
      }

      // Swapping the texture leaves TextureEnabled as the constructor set it.
      set
      {
        _effect.Texture = value;
      }
    }

    public override string ToString()
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      // Produces three lines: the texture name, the mip level count and the level of detail.
      sb.AppendLine(_effect.Texture.Name);
      sb.AppendLine("LevelCount: " + _effect.Texture.LevelCount);
      sb.Append("LevelOfDetail: " + _effect.Texture.LevelOfDetail);
      return sb.ToString();
    }
  }

  public class OverlayTextureEffect : SolidTextureEffect
  {
    public OverlayTextureEffect(Texture2D texture)
      : base(texture)
    {
    }
    
    /// <summary>
    /// Same texture setup as the base class, but queued on the end-pass renderer instead of the
    /// solid-pass one.
    /// </summary>
    public override void Register(IRenderable entity)
    {
      SolidEffectRenderer.SingletonOverlay.Register(this, entity);
    }
  }

  public class SolidVertexColorEffect : SolidEffect
  {
    public SolidVertexColorEffect()
    {
      _effect.VertexColorEnabled = true;
      _effect.LightingEnabled = false;
    }
  }

  public class SolidVertexColorLightEffect : SolidEffect
  {
    public SolidVertexColorLightEffect()
    {
      _effect.VertexColorEnabled = true;
      _effect.LightingEnabled = true;
      // Sets up BasicEffect's standard three-light rig on top of vertex colors.
      _effect.EnableDefaultLighting();
    }
  }

  public static class SolidHack
  {
    /// <summary>
    /// Draws at once instead of waiting for the solid pass; this also draws and clears every entity
    /// queued on the solid renderer so far.
    /// </summary>
    public static void Render(SolidEffect effect, IRenderable renderable)
    {
      SolidEffectRenderer.Singleton.Register(effect, renderable);
      SolidEffectRenderer.Singleton.Render();
    }
  }
}
