/*
 * Perspective camera that rebuilds its matrices lazily from lens and eye settings. Lens setters
 * mark the projection dirty, and Position and LookAt mark the view dirty. The View and Projection
 * getters rebuild only when their flag is set, and the view matrix is kept in the inherited
 * WorldMatrix. ViewProjection combines both, and UpdateWorldBound derives the frustum and the
 * eye-position bound from them.
 */
using Microsoft.Xna.Framework;
using Engine.Graphics;

namespace Engine.SceneGraph
{
  public class Camera : Spatial, ActiveCamera
  {
    public delegate void CameraUpdateHandler(Camera camera, float totalTime);

    #region Fields

    float _fieldOfView;
    float _aspectRatio;
    float _nearPlane;
    float _farPlane;
    Vector3 _position;
    Vector3 _lookAt;
    Matrix _projection;

    bool _projectionDirty;
    bool _viewDirty;
    /// <summary>
    /// Set by the constructor and whenever View or Projection is rebuilt; nothing in this class
    /// clears it, so ViewProjection recomputes on every read.
    /// </summary>
    bool _dirty;

    Matrix _viewProjMatrix;

    #endregion

    #region Fields
    public BoundingFrustum Frustum { get; private set; }
    #endregion

    #region Properties

    public float FieldOfView
    {
      get { return _fieldOfView; }
      set {
        _projectionDirty = true;
        _fieldOfView = value;
      }
    }

    public float AspectRatio
    {
      get { return _aspectRatio; }
      set {
        _projectionDirty = true;
        _aspectRatio = value;
      }
    }

    public float NearPlane
    {
      get { return _nearPlane; }
      set {
        _projectionDirty = true;
        _nearPlane = value;
      }
    }

    public float FarPlane
    {
      get { return _farPlane; }
      set {
        _projectionDirty = true;
        _farPlane = value;
      }
    }

    public Vector3 Position
    {
      get { return _position; }
      set {
        _viewDirty = true;
        _position = value;
      }
    }

    public Vector3 LookAt
    {
      get { return _lookAt; }
      set {
        _viewDirty = true;
        _lookAt = value;
      }
    }

    public Vector3 Direction
    {
      // Not normalized: Position (0, 0, 10) looking at the origin gives (0, 0, -10).
      get { return LookAt - Position; }
    }

    public Matrix Projection
    {
      get {
        if (_projectionDirty) {
          _projectionDirty = false;
          _projection =
            Matrix.CreatePerspectiveFieldOfView(_fieldOfView,
                                                _aspectRatio, _nearPlane,
                                                _farPlane);
          _dirty = true;
        }
        return _projection;
      }
      set {
        // A matrix set here stays until a lens property changes; the next read then rebuilds it
        // from the lens values.
        _projectionDirty = false;
        _projection = value;
      }
    }

    public Matrix View
    {
      get {
        if (_viewDirty) {
          _viewDirty = false;
          WorldMatrix =
            Matrix.CreateLookAt(_position, _lookAt, Vector3.UnitY);
          _dirty = true;
        }
        return WorldMatrix;
      }
      set {
        _viewDirty = false;
        // A matrix set here stays until Position or LookAt changes; the next read then rebuilds it
        // with CreateLookAt.
        WorldMatrix = value;
      }
    }

    public Matrix ViewProjection
    {
      get {
        if (_dirty || _viewDirty || _projectionDirty) {
          // Reading View and Projection here rebuilds either one if it is stale before they are
          // multiplied.
          _viewProjMatrix = View * Projection;
        }
        return _viewProjMatrix;
      }
    }
    #endregion

    #region Construction
    public Camera()
    {
      // All flags start dirty so the first reads build every matrix; the lens values start at zero
      // and must be set before Projection is read.
      _worldIsCurrent = true;
      _projectionDirty = true;
      _viewDirty = true;
      _dirty = true;
    }
    #endregion

    #region UpdateHandler
    public event CameraUpdateHandler OnCameraUpdate;
    #endregion

    #region InternalUpdate
    protected override void InternalUpdate( float totalTime )
    {
      // The only per-frame hook here; handlers receive the camera and the total time.
      if (OnCameraUpdate != null)
        OnCameraUpdate(this, totalTime);
    }
    #endregion

    #region UpdateWorldBound
    protected override void UpdateWorldBound()
    {
      // The frustum is rebuilt from the current matrices every time the world bound updates.
      Frustum = new BoundingFrustum(View*Projection);
      // The bound is a zero-radius sphere at the eye position, the inverse view's translation.
      WorldBound = new BoundingSphere(Matrix.Invert(View).Translation, 0.0f);
    }
    #endregion

    #region Render
    /// <summary>
    /// Draws nothing; a camera only supplies matrices.
    /// </summary>
    protected override void Render(Renderer renderer)
    {
    }
    #endregion
  }
}
