using Microsoft.Xna.Framework;

namespace Engine.SceneGraph
{
    /// <summary>
    /// Storage class for the translation, rotation and scale values of an object.
    /// </summary>
    public class Transformation
    {
        #region Fields
        private Vector3 _rotation;    // Used to describe parent->this object rotations. (In radians)
        private Vector3 _translation; // Used to describe parent->this object translations.
        private Vector3 _scale;      // Used to describe parent->this object scaling.
        /// <summary>
        /// Cached result; it is valid only while _dirty is false.
        /// </summary>
        private Matrix _mat;    // Matrix that is the transformation matrix for this transformation.
        private bool _dirty;    // Dirty flag that gets set to true when the transformation is Updated.
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the scale of this matrix.
        /// </summary>
        public Vector3 Scale
        {
            get
            {
                return _scale;
            }
            set
            {
                _dirty = true;
                _scale = value;
            }
        }

        /// <summary>
        /// Gets or sets the translation of this matrix.
        /// </summary>
        public Vector3 Translation
        {
            get
            {
                return _translation;
            }
            set
            {
                _dirty = true;
                _translation = value;
            }
        }

        /// <summary>
        /// Gets or sets the rotaion of this matrix.
        /// </summary>
        public Vector3 Rotation
        {
            get
            {
                return _rotation;
            }
            set
            {
                _dirty = true;
                _rotation = value;
            }
        }

        /// <summary>
        /// Returns this matrix's final product transformation matrix. If it is not up to date, then Update() is called.
        /// </summary>
        public Matrix TransformationMatrix
        {
            get
            {
                // Clearing the flag before Update is harmless because Update cannot fail partway
                // and set a property again.
                if (_dirty)
                {
                    //This may bew slightly different from usual.
                    //Rather than updating immediately, we only update upon request for the matrix
                    //This way, if we specify multiple transformation values before requesting
                    //the matrix, we only have to calculate it once.
                    _dirty = false;
                    Update();
                }
                return _mat;
            }
            // Setting the matrix directly replaces the cached result until the next change to
            // scale, rotation or translation; those components are not updated from it.
            set
            {
                _dirty = false;
                _mat = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Updates this Matrix
        /// </summary>
        private void Update()
        {
            // XNA multiplies row vectors, so this applies scale first, then rotation, then
            // translation; changing the order moves the pivot.
            _mat = Matrix.CreateScale(_scale);
            // The vector is kept as pitch X, yaw Y, roll Z, so the components are passed in
            // reordered.
            _mat *= Matrix.CreateFromYawPitchRoll(_rotation.Y, _rotation.X,_rotation.Z);
            _mat *= Matrix.CreateTranslation(_translation);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initialize a new Transformation instance setting (ref) this matrix equal to it.
        /// The instance will have a scale of 1.
        /// </summary>
        /// <param name="translation">Spatial positional translation.</param>
        /// <param name="rotation">Spatial rotational translation.</param>
        public Transformation(Vector3 translation, Vector3 rotation)
            : this(translation, rotation, new Vector3(1, 1, 1))
        {
        }

        /// <summary>
        /// Initialize a new Transformation instance setting (ref) this matrix equal to it.
        /// </summary>
        /// <param name="translation">Spatial positional translation.</param>
        /// <param name="rotation">Spatial rotational translation.</param>
        /// <param name="scale">Spatial scale.</param>
        public Transformation(Vector3 translation, Vector3 rotation, Vector3 scale)
        {
            _translation = translation;
            _rotation = rotation;
            _scale = scale;
            // Forces the first TransformationMatrix read to build the matrix.
            _dirty = true; // Set this flag to force an update to mat.
        }
        #endregion

        #region Static Members
        /// <summary>
        /// Creates an instance of Transformation with default values.
        /// Equal to: Transformation(new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(1, 1, 1));
        /// </summary>
        /// <returns>An instance of Transformation with default values.</returns>
        public static Transformation CreateIdentity()
        {
            return new Transformation(Vector3.Zero, Vector3.Zero, Vector3.One);
        }
        #endregion
    }
}
