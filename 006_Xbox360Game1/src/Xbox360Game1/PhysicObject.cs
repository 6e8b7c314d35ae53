/*
 * Gives game objects a physics body and a model that is drawn where that body is. Derived types
 * build the body and collision skin, then call SetMass, which reads the mass properties back from
 * the skin. Draw uses the body's position and orientation, along with the scale and the skin's
 * local primitive transform, to place every mesh. It then lets the derived type adjust each effect
 * through ApplyEffects. A random colour is picked at construction from a single Random shared by
 * all instances.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Physics;
using JigLibX.Collision;
using Microsoft.Xna.Framework.Audio;

namespace Xbox360Game1
{
    public abstract class PhysicObject : DrawableGameComponent
    {
        // Shared random number generator.
        protected static System.Random random = new System.Random();
        // The body used by JigLib for physics calculations.
        protected Body body;
        /// <summary>
        /// Read-only access to the physics body that derived types create.
        /// </summary>
        public Body PhysicsBody { get { return body; } }
        // The collision information for the phsyics engine.
        protected CollisionSkin collision;
        public CollisionSkin PhysicsSkin { get { return collision; } }
        // The 3D representation of this projectile.
        protected Model model;

        protected Vector3 color;
        protected Vector3 scale=Vector3.One;
        /// <summary>
        /// ScreenManager that this item belongs to, used for primitive drawing
        /// </summary>
        private ScreenManager screenManager;
        //used for drawing the model
        private Matrix[] boneTransforms;
        /// <summary>
        /// Bone count the transform array was sized for. The array is only reallocated when the
        /// model's bone count changes.
        /// </summary>
        private int boneCount;
        /// <summary>
        /// Apply additional effects on the BasicEffect before drawing.
        /// Used for applying shader effects on derived types.
        /// </summary>
        public abstract void ApplyEffects(BasicEffect effect);
        public PhysicObject(ScreenManager smanager, Model model): base(smanager.Game)
        {
            this.model = model;
            // Random.Next(255) yields 0 to 254, so after dividing by 255 each channel lies in 0 to
            // about 0.996.
            color = new Vector3(random.Next(255), random.Next(255), random.Next(255));
            color /= 255;
            this.screenManager = smanager;
        }
        public PhysicObject(ScreenManager smanager): base(smanager.Game)
        {
            this.model = null;
            color = new Vector3(random.Next(255), random.Next(255), random.Next(255));
            color /= 255;
            this.screenManager = smanager;
        }
        /// <summary>
        /// Needs body and collision to be set first. It computes solid-body mass and inertia for
        /// the given mass from the skin's primitives and writes them into the body. It returns the
        /// centre of mass so the caller can offset the skin by its negative.
        /// </summary>
        protected Vector3 SetMass(float mass)
        {

            JigLibX.Geometry.PrimitiveProperties primitiveProperties =
                new JigLibX.Geometry.PrimitiveProperties(
                JigLibX.Geometry.PrimitiveProperties.MassDistributionEnum.Solid,
                JigLibX.Geometry.PrimitiveProperties.MassTypeEnum.Mass,
                mass);

            float computedMass;
            Vector3 com;
            Matrix it, itCoM;

            collision.GetMassProperties(primitiveProperties, out computedMass, out com, out it, out itCoM);
            body.BodyInertia = itCoM;
            body.Mass = computedMass;
            return com;

        }
        /// <summary>
        /// Scaling multiplies into the current value, so repeated calls compound: SetScale(2) twice
        /// on a scale of 3 gives 12.
        /// </summary>
        public void SetScale(float val)
        {
            scale*=val;
        }
        public void SetScale(Vector3 val)
        {
            scale*=val;
        }
        public override void Draw(GameTime gameTime) {
            if (model != null) {
                if (boneTransforms == null || boneCount != model.Bones.Count) {
                    boneTransforms = new Matrix[model.Bones.Count];
                    boneCount = model.Bones.Count;
                }

                // Absolute transforms are recopied every frame, so animated or changed bone
                // transforms show up.
                model.CopyAbsoluteBoneTransformsTo(boneTransforms);
                Matrix view = screenManager.viewMatrix;
                Matrix projection = screenManager.projectionMatrix;
                foreach (ModelMesh mesh in model.Meshes) {
                    foreach (BasicEffect effect in mesh.Effects) {
                        // When a skin exists, its first primitive's local orientation is applied
                        // between the model scale and the body orientation. Draw needs body to be
                        // non-null whenever a model is set.
                        if (body.CollisionSkin != null)
                            effect.World = boneTransforms[mesh.ParentBone.Index] * Matrix.CreateScale(scale) * body.CollisionSkin.GetPrimitiveLocal(0).Transform.Orientation * body.Orientation * Matrix.CreateTranslation(body.Position);
                        else
                            effect.World = boneTransforms[mesh.ParentBone.Index] * Matrix.CreateScale(scale) * body.Orientation * Matrix.CreateTranslation(body.Position);

                        effect.View = view;
                        effect.Projection = projection;
                        // Derived effects run after the view and projection are set but before
                        // default lighting is enabled.
                        ApplyEffects(effect);
                        effect.EnableDefaultLighting();
                        effect.PreferPerPixelLighting = true;

                    }
                    mesh.Draw();
                }
            }
            base.Draw(gameTime);
        }

    }
}
