/*
 * Defines the render pass order and the contracts for drawable and instanced drawable objects.
 * Effect renderers call Bind, Render and Unbind on an IRenderable in that order within one pass,
 * and read WorldMatrix after Bind.
 */
using System;
using Microsoft.Xna.Framework;

namespace Engine.Graphics
{
  public enum RenderPass
  {
    PreSolidPass,
    SolidPass,
    PreAlphaPass,
    AlphaPass,
    PostProcessPass,
    EndPass
  }

  /// <summary>
  /// Interface for a IRenderable object.
  /// </summary>
  public interface IRenderable : IDisposable
  {
    Matrix WorldMatrix { get; set; }
    BoundingSphere ModelBound { get; }
    void Update(float totalTime);
    void Bind(RenderPass pass);
    void Render(RenderPass pass);
    void Unbind(RenderPass pass);
  }

  public delegate int InstanceDataUpdate(
    float totalTime, ref Matrix[] instanceData);

  public interface IInstanceRenderable : IRenderable, IDisposable
  {
    /// <summary>
    /// Adds a setter to ModelBound alongside the per-instance matrices.
    /// </summary>
    BoundingSphere ModelBound { get; set; }
    Matrix[] InstanceData { get; set; }    

    event InstanceDataUpdate InstanceDataUpdate;
  }
}
