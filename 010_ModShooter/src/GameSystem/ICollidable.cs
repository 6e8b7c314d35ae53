using JigLibX.Geometry;
using JigLibX.Physics;
using JigLibX.Math;

namespace ModShooter.GameSystem
{
    /// <summary>
    /// Interface defining the properties and methods of a physics object controlled by JigLibX
    /// </summary>
    public interface ICollidable
    {
        /// <summary>
        /// the mass of the physics object
        /// </summary>
        float Mass { get; }

        /// <summary>
        /// for CollisionManager to check collisions
        /// </summary>
        Primitive BoundingVolume { get; }

        /// <summary>
        /// the JigLibX body attached to the object
        /// </summary>
        Body Body { get; set; }

        /// <summary>
        /// Toggle whether or not Physics is enabled for the object
        /// </summary>
        bool PhysicsEnabled { get; set; }

    }
}
