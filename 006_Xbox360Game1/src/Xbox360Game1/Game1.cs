#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Physics;
using JigLibX.Collision;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace Xbox360Game1
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        ScreenManager screenManager;
        PhysicsSystem physicSystem;

        // Controllers to control objects in physics system
        ConstraintWorldPoint objectController = new ConstraintWorldPoint();
        ConstraintVelocity damperController = new ConstraintVelocity();

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Screen-space positions such as the menu hint near (330, 620) are laid out for this
            // 1280x720 back buffer.
            graphics.PreferredBackBufferWidth = 1280;
            this.graphics.PreferredBackBufferHeight = 720;
            this.IsFixedTimeStep = true;
            this.graphics.SynchronizeWithVerticalRetrace = true;
            this.graphics.MinimumPixelShaderProfile = ShaderProfile.PS_2_0;
            this.graphics.SynchronizeWithVerticalRetrace = true;
            this.IsFixedTimeStep = true;

            physicSystem = new PhysicsSystem();
            this.graphics.SynchronizeWithVerticalRetrace = false;
            this.IsFixedTimeStep = false;

            // The brute-force system tests every pair of skins; sweep tests help fast bodies from
            // passing through thin objects between steps.
            physicSystem.CollisionSystem = new CollisionSystemBrute();
            // Freezing lets bodies at rest stop being simulated until something disturbs them.
            physicSystem.EnableFreezing = true;
            physicSystem.SolverType = PhysicsSystem.Solver.Normal;
            physicSystem.CollisionSystem.UseSweepTests = true;
            // More collision and contact iterations give more stable stacks at higher cost per
            // step.
            physicSystem.NumCollisionIterations = 8;
            physicSystem.NumContactIterations = 8;
            physicSystem.NumPenetrationRelaxtionTimesteps = 15;

            //Create our Screen Manager
            screenManager = new ScreenManager(this);
            
            // Physics stays off until a screen turns it on; Update skips Integrate while this is
            // false.
            screenManager.ActivatePhysics = false;
            this.Components.Add(screenManager);

            //Gamer Services initiated so we do not need to initiate them in the ScreenManager or 
            //any other screen.
            this.Components.Add(new GamerServicesComponent(this));
            screenManager.AddScreen(new SplashScreen(), null);

            // Only the last assignment counts: after the constructor, vertical sync is off and the
            // fixed time step is on.
            graphics.SynchronizeWithVerticalRetrace = false;

            //For the xbox:
            this.IsFixedTimeStep = true;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }
        
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Advance the physics simluation
            if (screenManager.ActivatePhysics)
            {
                // Allow the physics engine to process at most a 60th of a second each update
                float timestep = (float)(gameTime.ElapsedGameTime.Ticks/10000000.0f);

                // Steps are capped at 1/60 s: a 50 ms frame integrates only 1/60 s, so the
                // simulation slows down instead of taking one large, unstable step.
                if (timestep < 1 / 60.0f)
                {
                    physicSystem.Integrate(timestep);
                }
                else
                {
                    physicSystem.Integrate(1 / 60.0f);
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}
