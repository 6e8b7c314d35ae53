using Microsoft.Xna.Framework;
using JigLibX.Physics;
using JigLibX.Collision;

namespace AvatarBasket.PhysicObjects
{
    /// <summary>
    /// Componente con un cuerpo fisico de JigLibX. Las clases hijas crean el cuerpo y la piel de
    /// colision.
    /// </summary>
    public abstract class PhysicObject : DrawableGameComponent
    {
        // cuerpo para los calculos fisicos
        protected Body body;
        // informacion de colision
        protected CollisionSkin collision;

        public Body PhysicsBody { get { return body; } }

        public PhysicObject(Game game)
            : base(game)
        {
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

            float computedMass;
            Vector3 com;
            Matrix it, itCoM;

            collision.GetMassProperties(primitiveProperties, out computedMass, out com, out it, out itCoM);
            body.BodyInertia = itCoM;
            body.Mass = computedMass;
            return com;
        }
    }
}
