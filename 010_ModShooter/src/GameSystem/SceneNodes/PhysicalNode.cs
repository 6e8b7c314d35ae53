/*
 * Ties a drawn model to a JigLibX rigid body. Position, and Rotation for anything but FPSCamera,
 * are read from and written to the Body. LoadContent builds the collision primitive: by default a
 * box sized from the model's vertices times Scale, or a custom shape assigned beforehand. From
 * that primitive SetBoundingVolume derives mass and inertia, then enables the body, and
 * LoadContent registers the node with GameManager.Collision. Initialize creates the
 * BasicController, which forces and torque go through. ModelOffset shifts the model so the centre
 * of its vertex bounds sits at the body's origin. Static scratch buffers shared by all instances
 * hold mesh data while bounds are computed.
 */
using ModShooter.GameSystem.PhysicsHelpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Collision;
using JigLibX.Geometry;
using JigLibX.Math;
using JigLibX.Physics;
using System;
using System.Linq;

namespace ModShooter.GameSystem.SceneNodes
{
    public class PhysicalNode : ModelNode, ICollidable
    {
        /// <summary>
        /// Scratch buffers shared by every instance. When a mesh part needs more room,
        /// CalculateBoundingBox replaces them with arrays of the needed count plus 128.
        /// </summary>
        public static Vector3[] tempVecs3 = new Vector3[512];
        public static ushort[] tempUshorts = new ushort[1024 + 512];

        public Body Body { get; set; }
        /// <summary>
        /// Created in Initialize. AddForce, AddWorldPointForce and AddTorque assign to it, so
        /// calling them before Initialize throws NullReferenceException.
        /// </summary>
        public BasicController Controller;

        public float Mass { get; protected set; }

        /// <summary>
        /// The offset of the model relative to it's bounding representation.
        /// </summary>
        private Matrix ModelOffset = Matrix.CreateTranslation(Vector3.Zero);

        /// <summary>
        /// Whether or not we use a custom bounding box..
        /// </summary>
        public bool IsCustomBoundingVolume = false;

        /// <summary>
        /// Turns an axis-aligned box into a JigLibX Box at local position zero with identity
        /// orientation, and stores the scaled sides in bbwidth, bbheight and bbdepth. Corner pairs
        /// 0–1, 1–2 and 0–4 of GetCorners span X, Y and Z. For example, bounds (-1,0,-2) to (1,3,2)
        /// at Scale 2 give sides (4,6,8).
        /// </summary>
        public Box BoundingBoxToBox(BoundingBox bbox)
        {
            Vector3[] vects = bbox.GetCorners();

            bbwidth = (Vector3.Distance(vects[0], vects[1])) * Scale; ;
            bbheight = (Vector3.Distance(vects[1], vects[2])) * Scale;
            bbdepth = (Vector3.Distance(vects[0], vects[4])) * Scale;

            Vector3 sides = new Vector3(bbwidth, bbheight, bbdepth);
            return new Box(-Vector3.Zero, Matrix.Identity, sides);
        }

        /// <summary>
        /// Computes one mesh's axis-aligned bounds in model space. The transforms from the mesh's
        /// parent bone up to the root are composed, then every vertex that each part's index list
        /// references is transformed and folded into Min and Max. The bounds start at the first
        /// referenced vertex rather than at the origin. If no part has both vertices and indices,
        /// bb stays the default zero box.
        /// </summary>
        public static void CalculateBoundingBox(ModelMesh mm, out BoundingBox bb)
        {
            bb = new BoundingBox();

            bool minMaxFirstTime = true;

            Matrix transform = Matrix.Identity;
            for (ModelBone bone = mm.ParentBone; bone != null; bone = bone.Parent)
            {
                transform *= bone.Transform;
            }

            foreach (ModelMeshPart mmp in mm.MeshParts)
            {
                int vertCount = mmp.NumVertices;
                if (vertCount > tempVecs3.Length)
                {
                    tempVecs3 = new Vector3[vertCount + 128];
                }
                int indicesCount = mmp.PrimitiveCount * 3;
                if (indicesCount > tempUshorts.Length)
                {
                    tempUshorts = new ushort[indicesCount + 128];
                }
                if (vertCount > 0 && indicesCount > 0)
                {
                    // Indices are read as 16-bit values, so the byte offset is StartIndex times
                    // sizeof(ushort).
                    mm.IndexBuffer.GetData<ushort>(mmp.StartIndex * sizeof(ushort), tempUshorts, 0, indicesCount);
                    // Reads vertCount positions starting at the part's base vertex. It steps by
                    // VertexStride, so only the leading Vector3 of each vertex is copied, and the
                    // index values address this local array.
                    mm.VertexBuffer.GetData<Vector3>(mmp.StreamOffset + mmp.BaseVertex * mmp.VertexStride, tempVecs3, 0, vertCount, mmp.VertexStride);

                    if (minMaxFirstTime == true)
                    {
                        bb.Min = Vector3.Transform(tempVecs3[tempUshorts[0]], transform);
                        bb.Max = bb.Min;
                        minMaxFirstTime = false;
                    }
                    // Every index is visited, so shared vertices are transformed more than once;
                    // the resulting bounds are the same.
                    for (int i = 0; i != indicesCount; ++i)
                    {
                        ushort j = tempUshorts[i];
                        Vector3 v = Vector3.Transform(tempVecs3[j], transform);
                        Vector3.Max(ref v, ref bb.Max, out bb.Max);
                        Vector3.Min(ref v, ref bb.Min, out bb.Min);
                    }
                }
            }
        }
        /// <summary>
        /// Assigning BoundingVolumeShape marks the volume as custom. LoadBoundingVolume then keeps
        /// it and leaves ModelOffset untouched.
        /// </summary>
        private JigLibX.Geometry.Primitive bvShape;
        public JigLibX.Geometry.Primitive BoundingVolumeShape
        {
            get { return bvShape; }
            set { bvShape = value; IsCustomBoundingVolume = true; }
        }
        /// <summary>
        /// The primitive currently on the skin. Only SetBoundingVolume sets it, and the Scale
        /// setter treats a non-null value as meaning the volume has already been built.
        /// </summary>
        public JigLibX.Geometry.Primitive BoundingVolume { get; private set; }

        private float bbheight, bbwidth, bbdepth;

        protected CollisionSkin skin;
        /// <summary>
        /// Elasticity, static roughness and dynamic roughness for the skin primitive.
        /// </summary>
        public MaterialProperties MaterialProperties = new MaterialProperties(0.7f, 0.7f, 0.8f);

        public PhysicalNode(GameManager gameManager, Model model)
            : base(gameManager, model)
        {
            // The body and skin exist from construction, so Position reads and writes go to the
            // Body even before content loads.
            Body = new Body();
            skin = new CollisionSkin(Body);
            Body.CollisionSkin = skin;

            // This runs the Scale override, but BoundingVolume is still null, so no volume is
            // built yet.
            Scale = 1f;
            Mass = 1;
            BoundingVolume = null;
        }

        public override void Initialize()
        {
            Controller = new BasicController(Body);
            Controller.Initialize();
            base.Initialize();
        }

        public void AddForce(Vector3 force)
        {
            // Assigns rather than adds, so a later call overwrites the stored force.
            Controller.Force = force;
        }

        public void AddWorldPointForce(Vector3 force, Vector3 position)
        {
            Controller.Force = force;
            // Also sets the world-space point the force acts at. AddForce leaves that point as it
            // was.
            Controller.PointForcePosition = position;
        }


        public void AddTorque(Vector3 torque)
        {
            Controller.Torque = torque;
        }


        public override float Scale
        {
            get
            {
                return base.Scale;
            }
            set
            {
                base.Scale = value;

                // Before LoadContent, nothing is rebuilt here; the box is built at load time with
                // whatever Scale is current then.
                if (BoundingVolume != null)
                {
                    LoadBoundingVolume();
                }
            }
        }

        /// <summary>
        /// Load bounding box and add to bbox list
        /// </summary>

        protected override void LoadContent()
        {
            // The volume, mass and body come first, then the node joins the collision object list,
            // then ModelNode's loading runs.
            LoadBoundingVolume();
            GameManager.Collision.Objects.Add(this);
            base.LoadContent();
        }

        protected void LoadBoundingVolume()
        {
            if (!IsCustomBoundingVolume)
            {
                /// Load bounding box
                BoundingBox bbox = GetBoundingBoxFromModel(Model);
                bvShape = BoundingBoxToBox(bbox);

                var width = Math.Abs(bbox.Min.X - bbox.Max.X);
                var height = Math.Abs(bbox.Min.Y - bbox.Max.Y);
                var depth = Math.Abs(bbox.Min.Z - bbox.Max.Z);

                Vector3 offsetvect = new Vector3();
                // The offset is the centre of the vertex bounds. For example, bounds (0,0,0) to
                // (2,4,6) give (1,2,3), so the model is moved by (-1,-2,-3).
                offsetvect.X = Math.Min(bbox.Min.X, bbox.Max.X) + (width / 2);
                offsetvect.Y = Math.Min(bbox.Min.Y, bbox.Max.Y) + (height / 2);
                offsetvect.Z = Math.Min(bbox.Min.Z, bbox.Max.Z) + (depth / 2);

                ModelOffset = Matrix.CreateTranslation(offsetvect * -1);
            }

            /// Set bounding volume for physics
            SetBoundingVolume(BoundingVolumeShape, MaterialProperties);
        }


        public override Vector3 Position
        {
            get
            {
                // Position lives on the physics body, so it returns whatever the simulation last
                // set.
                return Body.Position;
            }
            set
            {
                Body.Position = value;
            }
        }

        public override Vector3 Rotation
        {
            get
            {
                // FPSCamera keeps its rotation in SceneNode's property instead of on the body.
                if (this is FPSCamera)
                {
                    return base.Rotation;
                }

                Quaternion q = Quaternion.CreateFromRotationMatrix(Body.Orientation);
                var v = QuaternionToEuler(q);

                // QuaternionToEuler returns pitch in X and yaw in Y. They are swapped here so the
                // result in degrees is (yaw, pitch, roll), matching the setter's
                // CreateFromYawPitchRoll(X, Y, Z).
                return new Vector3(MathHelper.ToDegrees(v.Y), MathHelper.ToDegrees(v.X), MathHelper.ToDegrees(v.Z));
            }
            set
            {
                if (this is FPSCamera)
                {
                    base.Rotation = value;
                    return;
                }

                Body.Orientation = Matrix.CreateFromYawPitchRoll(
                    MathHelper.ToRadians(value.X), MathHelper.ToRadians(value.Y),
                    MathHelper.ToRadians(value.Z));
            }
        }

        /// <summary>
        /// Pitch in X is the arcsine of the direction's Y; yaw in Y is atan2(-x, -z).
        /// Vector3.Forward (0,0,-1) gives yaw atan2(0,1) = 0 and pitch 0. Z stays 0.
        /// </summary>
        private Vector3 AngleTo(Vector3 from, Vector3 location)
        {
            Vector3 angle = new Vector3();

            Vector3 v3 = Vector3.Normalize(location - from);
            angle.X = (float)Math.Asin(v3.Y);
            angle.Y = (float)Math.Atan2(-v3.X, -v3.Z);

            return angle;
        }

        /// <summary>
        /// Finds pitch and yaw from the rotated forward vector, then finds roll from the rotated up
        /// vector. When pitch is exactly ±90°, yaw is taken from the up vector instead and roll is
        /// 0.
        /// </summary>
        private Vector3 QuaternionToEuler(Quaternion rotation)
        {
            Vector3 v = new Vector3();

            Vector3 f = Vector3.Transform(Vector3.Forward, rotation);
            Vector3 u = Vector3.Transform(Vector3.Up, rotation);

            v = AngleTo(new Vector3(), f);

            if (v.X == MathHelper.PiOver2)
            {
                v.Y = (float)Math.Atan2(u.X, u.Z);
                v.Z = 0;
            }
            else if (v.X == -MathHelper.PiOver2)
            {
                v.Y = (float)Math.Atan2(-u.X, -u.Z);
                v.Z = 0;
            }
            else
            {
                u = Vector3.Transform(u, Matrix.CreateRotationY(-v.Y));
                u = Vector3.Transform(u, Matrix.CreateRotationX(-v.X));
                // Once yaw and pitch are undone, only roll remains. For an unrolled up vector
                // (0,1,0), atan2(-x, y) gives 0.
                v.Z = (float)Math.Atan2(-u.X, u.Y);
            }

            return v;
        }

        public override void Draw(GameTime gameTime)
        {
            #region Draw bounding volume
            if (GameManager.Screen.DebugViewEnabled)
            {
                // In debug view, the skin's local wireframe is moved into world space by the body
                // and then drawn.
                VertexPositionColor[] shape = skin.GetLocalSkinWireframe();
                if (Body.CollisionSkin != null) Body.TransformWireframe(shape);
                GameManager.DebugDrawer.DrawShape(shape);
            }
            #endregion

            base.Draw(gameTime);
        }

        public BoundingBox GetBoundingBoxFromModel(Model model)
        {
            // totalBB starts as a zero box at the origin and is merged with each mesh's bounds, so
            // the result always contains the origin. For example, one mesh spanning (1,1,1) to
            // (2,2,2) yields (0,0,0) to (2,2,2).
            BoundingBox totalBB = new BoundingBox(Vector3.Zero, Vector3.Zero);
            foreach (ModelMesh mesh in model.Meshes)
            {
                BoundingBox bb = new BoundingBox();
                PhysicalNode.CalculateBoundingBox(mesh, out bb);
                totalBB = BoundingBox.CreateMerged(bb, totalBB);
            }

            return totalBB;
        }

        public void SetBoundingVolume(JigLibX.Geometry.Primitive boundingVolume, MaterialProperties materialProperties)
        {
            // Clears earlier primitives, so the skin carries only the one given here.
            skin.RemoveAllPrimitives();
            BoundingVolume = boundingVolume;
            skin.AddPrimitive(boundingVolume, materialProperties);

            var physicsProperties = new PrimitiveProperties(
            PrimitiveProperties.MassDistributionEnum.Solid, PrimitiveProperties.MassTypeEnum.Mass, Mass);

            float computedMass;
            Vector3 CoM;
            Matrix it, itCoM;
            // Mass and inertia are computed for a solid primitive whose total mass is Mass. The
            // body gets the inertia about the centre of mass.
            skin.GetMassProperties(physicsProperties, out computedMass, out CoM, out it, out itCoM);
            Body.BodyInertia = itCoM; Body.Mass = computedMass;
            // Resets the orientation to identity, so rebuilding the volume through Scale also
            // clears any rotation.
            Body.MoveTo(Position, Matrix.Identity);
            // Shifts the skin by -CoM so the centre of mass sits at the body's origin.
            skin.ApplyLocalTransform(new Transform(-CoM, Matrix.Identity));

            Body.EnableBody();
        }

        public bool PhysicsEnabled
        {
            get { return Body.IsBodyEnabled; }
            set
            {
                if (value == true)
                {
                    Body.EnableBody();
                }
                else
                {
                    Body.DisableBody();
                }
            }
        }

        public override Matrix TranslationMatrix
        {
            get
            {
                return Parent == null
                    ? Matrix.CreateTranslation(Position)
                    : Parent.TranslationMatrix * Matrix.CreateTranslation(Position);
            }
        }

        public override Matrix ScaleMatrix
        {
            get
            {
                return Parent == null
                    ? Matrix.CreateScale(Scale)
                    : Parent.ScaleMatrix * Matrix.CreateScale(Scale);
            }
        }

        public override Matrix RotationMatrix
        {
            get
            {
                // Body.Orientation takes the place of SceneNode's Euler-built matrix, and a
                // parent's rotation is applied after it.
                return Parent == null ? Body.Orientation :
                                    Body.Orientation * Parent.RotationMatrix;
            }
        }

        public override Matrix WorldMatrix
        {
            get
            {
                // ModelOffset comes first, so the model is shifted in its own space before this
                // class's scale, rotation and translation are applied.
                return ModelOffset * base.WorldMatrix;
            }
        }

        public override void RemoveFromScene()
        {
            // The body is disabled before the node and its entity leave the scene manager.
            Body.DisableBody();
            base.RemoveFromScene();
        }

    }
}
