using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Physics;
using JigLibX.Collision;

namespace AvatarBasket.PhysicObjects
{
    /// <summary>
    /// Componente con un cuerpo fisico de JigLibX, pintado con su modelo en la posicion y
    /// orientacion del cuerpo. Las clases hijas crean el cuerpo y la piel de colision.
    /// </summary>
    public abstract class PhysicObject : DrawableGameComponent
    {
        // cuerpo para los calculos fisicos
        protected Body body;
        // informacion de colision
        protected CollisionSkin collision;
        // representacion 3D
        protected Model model;
        protected Vector3 scale = Vector3.One;
        private Matrix[] boneTransforms;

        public Body PhysicsBody { get { return body; } }
        public CollisionSkin PhysicsSkin { get { return collision; } }

        public PhysicObject(Game game, Model model)
            : base(game)
        {
            this.model = model;
        }

        /// <summary>
        /// Calcula masa e inercia de las primitivas de la piel y devuelve el centro de masas
        /// </summary>
        protected Vector3 SetMass(float mass)
        {
            JigLibX.Geometry.PrimitiveProperties primitiveProperties =
                new JigLibX.Geometry.PrimitiveProperties(
                JigLibX.Geometry.PrimitiveProperties.MassDistributionEnum.Solid,
                JigLibX.Geometry.PrimitiveProperties.MassTypeEnum.Mass,
                mass);

            float junk;
            Vector3 com;
            Matrix it, itCoM;

            collision.GetMassProperties(primitiveProperties, out junk, out com, out it, out itCoM);
            body.BodyInertia = itCoM;
            body.Mass = junk;
            return com;
        }

        public override void Draw(GameTime gameTime)
        {
            if (model != null)
            {
                if (boneTransforms == null || boneTransforms.Length != model.Bones.Count)
                    boneTransforms = new Matrix[model.Bones.Count];
                model.CopyAbsoluteBoneTransformsTo(boneTransforms);

                // la camara es la del avatar del juego
                global::AvatarBasket.AvatarBasket juego = (global::AvatarBasket.AvatarBasket)Game;
                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.World = boneTransforms[mesh.ParentBone.Index] * Matrix.CreateScale(scale) * body.Orientation * Matrix.CreateTranslation(body.Position);
                        effect.View = juego.CameraView;
                        effect.Projection = juego.CameraProjection;
                        effect.EnableDefaultLighting();
                    }
                    mesh.Draw();
                }
            }
            base.Draw(gameTime);
        }
    }
}
