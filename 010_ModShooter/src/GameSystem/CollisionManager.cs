#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

using JigLibX.Collision;
using JigLibX.Physics;
using JigLibX.Math;
using JigLibX.Geometry;
using ModShooter.GameSystem.Entities;
#endregion

namespace ModShooter.GameSystem
{
    /// <summary>
    /// Manager that contains the physics engine
    /// </summary>
    public class CollisionManager : DrawableGameComponent
    {
        #region Fields and Properties

        /// <summary>
        /// the JigLibX physics system for the game object
        /// </summary>
        public PhysicsSystem PhysicsSystem { get; protected set; }

        /// <summary>
        /// Reference to the GameManager that owns this gameobject
        /// </summary>
        public GameManager GameManager { get; private set; }

        /// <summary>
        /// a list of collidable objects to loop through
        /// </summary>
        public List<ICollidable> Objects = new List<ICollidable>();

        #endregion

        #region Constructor and Initialization

        /// <summary>
        /// Constructor must have a Game as parameter to the base constructor
        /// </summary>
        /// <param name="gameManager"></param>
        public CollisionManager(GameManager gameManager)
            : base(gameManager.Game)
        {
            GameManager = gameManager;
        }

        /// <summary>
        /// Called once when initializing the component
        /// </summary>
        public override void Initialize()
        {
            PhysicsSystem = new PhysicsSystem();
            // Gravity is 40 units/s² downward, about four times Earth's 9.8, scaled to this
            // world's units.
            PhysicsSystem.Gravity = Vector3.Down * 40.0f;
            // Sweep-and-prune broadphase replaces the default collision system; it must be set
            // before bodies are added so they register with it.
            PhysicsSystem.CollisionSystem = new CollisionSystemSAP();

            base.Initialize();
        }

        #endregion

        /// <summary>
        /// Called each frame before drawing
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // integrate time we passed in to check erverything has moved forward
            float t = gameTime.ElapsedGameTime.Ticks / 10000000.0f;
            // The step follows frame time with no clamp, so a long frame produces one large
            // integration step.
            PhysicsSystem.CurrentPhysicsSystem.Integrate(t);

            base.Update(gameTime);
        }
    }
}
