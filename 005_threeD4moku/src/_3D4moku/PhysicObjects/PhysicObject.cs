/*
 * Draws a model at the position and orientation of a JigLibX rigid body. A derived class creates
 * body and collision, then calls SetMass so that mass and inertia follow from the skin's shape.
 * Draw reads the body's current state every frame and fetches the Camera from the game's services.
 * A Camera must therefore be registered before the component first draws. Per-effect settings such
 * as colour are left to the derived ApplyEffects.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Physics;
using JigLibX.Collision;
using threeD4moku;

namespace _3D4moku.PhysicObjects
{
    /// <summary>
    /// 物理（JigLibX）の体を持ち、その位置と向きにモデルを描く部品の元。
    /// 派生クラスで body と collision を作ってから SetMass を呼ぶこと。
    /// </summary>
    public abstract class PhysicObject : DrawableGameComponent
    {
        protected Body body;
        protected CollisionSkin collision;
        protected Model model;
        protected Vector3 scale = Vector3.One;
        /// <summary>
        /// モデルの色（RGB 各 0～1）
        /// </summary>
        public Vector3 color;

        Matrix[] boneTransforms;

        public Body PhysicsBody
        {
            get { return body; }
        }

        public PhysicObject(Game game, Model model)
            : base(game)
        {
            this.model = model;
        }

        /// <summary>
        /// 形から質量と慣性を決める。重心を返す
        /// </summary>
        protected Vector3 SetMass(float mass)
        {
            // With a solid distribution and MassType Mass, the given number is the total mass, and
            // the skin's volume decides how it spreads.
            JigLibX.Geometry.PrimitiveProperties primitiveProperties =
                new JigLibX.Geometry.PrimitiveProperties(
                JigLibX.Geometry.PrimitiveProperties.MassDistributionEnum.Solid,
                JigLibX.Geometry.PrimitiveProperties.MassTypeEnum.Mass,
                mass);

            float computedMass;
            Vector3 com;
            Matrix it, itCoM;

            collision.GetMassProperties(primitiveProperties, out computedMass, out com, out it, out itCoM);
            // The inertia about the centre of mass is stored, and the centre of mass itself is
            // returned to the caller.
            body.BodyInertia = itCoM;
            body.Mass = computedMass;

            return com;
        }

        /// <summary>
        /// 描く前に色などを効果に入れる
        /// </summary>
        public abstract void ApplyEffects(BasicEffect effect);

        /// <summary>
        /// ゲームのカメラから見て描く
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Camera camera = (Camera)Game.Services.GetService(typeof(Camera));

            // The array is kept between frames and reallocated only when the model's bone count
            // differs from its length.
            if (boneTransforms == null || boneTransforms.Length != model.Bones.Count)
                boneTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(boneTransforms);

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // 当たり判定の形の向き、体の向き、位置の順にかける
                    effect.World = boneTransforms[mesh.ParentBone.Index] * Matrix.CreateScale(scale) *
                        body.CollisionSkin.GetPrimitiveLocal(0).Transform.Orientation *
                        body.Orientation * Matrix.CreateTranslation(body.Position);
                    effect.View = camera.ViewMatrix;
                    effect.Projection = camera.ProjectionMatrix;
                    // This runs after World, View and Projection are set and before default
                    // lighting is switched on. The derived class therefore sees the final
                    // matrices.
                    ApplyEffects(effect);
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;
                }
                mesh.Draw();
            }

            base.Draw(gameTime);
        }
    }
}
