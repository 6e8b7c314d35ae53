using Microsoft.Xna.Framework;

namespace Engine.Graphics
{
  /// <summary>
  /// Active camera that the Renderer uses (see Renderer class)
  /// </summary>
  public interface ActiveCamera
  {
    /// <summary>
    /// View and ViewProjection are read-only here; the Camera implementation recomputes them
    /// lazily.
    /// </summary>
    Matrix View { get; }
    Matrix Projection { get; }
    Matrix ViewProjection { get; }
    BoundingFrustum Frustum { get; }
    Vector3 Position { get; }
  }
}
