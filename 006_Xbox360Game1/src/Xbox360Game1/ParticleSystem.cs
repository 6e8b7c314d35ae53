#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Particle3DSample;
#endregion

namespace Xbox360Game1
{
    /// <summary>
    /// A particle system whose look is read from a settings asset, e.g.
    /// "Effects/SmallExplosionSettings". Particles are kept in a circular queue of ParticleVertex:
    /// AddParticle appends at the free end, Update retires the oldest once they outlive the
    /// settings' Duration, and Draw hands the camera and the clock to the particle effect.
    /// </summary>
    public class ParticleSystem : DrawableGameComponent
    {
        #region Fields

        ContentManager content;
        string settingsName;
        ParticleSettings settings;

        Effect particleEffect;
        Texture2D texture;

        /// <summary>
        /// Active particles run from firstActiveParticle up to, not including, firstFreeParticle,
        /// wrapping round the end of the array. One slot always stays empty so that a full queue
        /// can be told from an empty one.
        /// </summary>
        ParticleVertex[] particles;
        int firstActiveParticle;
        int firstFreeParticle;

        /// <summary>
        /// Seconds since the system was created, stamped on each particle as it is added.
        /// </summary>
        float currentTime;

        Matrix view = Matrix.Identity;
        Matrix projection = Matrix.Identity;

        static Random random = new Random();

        #endregion

        #region Initialization

        public ParticleSystem(Game game, ContentManager content, string settingsName)
            : base(game)
        {
            this.content = content;
            this.settingsName = settingsName;
        }

        /// <summary>
        /// Loads the settings, then sizes the queue from them.
        /// </summary>
        protected override void LoadContent()
        {
            settings = content.Load<ParticleSettings>(settingsName);

            particles = new ParticleVertex[settings.MaxParticles];

            texture = content.Load<Texture2D>(settings.TextureName);
            particleEffect = content.Load<Effect>("Shaders/ParticleEffect");

            base.LoadContent();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Advances the clock and retires particles that have lived longer than Duration.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            float particleDuration = settings.Duration;

            while (firstActiveParticle != firstFreeParticle)
            {
                // Particles are added in time order, so the first one still alive ends the search.
                if (currentTime - particles[firstActiveParticle].Time < particleDuration)
                    break;

                firstActiveParticle++;

                if (firstActiveParticle >= particles.Length)
                    firstActiveParticle = 0;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Sets the effect's camera, clock and texture while any particle is alive.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (firstActiveParticle != firstFreeParticle)
            {
                particleEffect.Parameters["View"].SetValue(view);
                particleEffect.Parameters["Projection"].SetValue(projection);
                particleEffect.Parameters["CurrentTime"].SetValue(currentTime);
                particleEffect.Parameters["Duration"].SetValue(settings.Duration);
                particleEffect.Parameters["Texture"].SetValue(texture);
            }

            base.Draw(gameTime);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the camera view and projection matrices that will be used to draw this particle
        /// system.
        /// </summary>
        public void SetCamera(Matrix view, Matrix projection)
        {
            this.view = view;
            this.projection = projection;
        }

        /// <summary>
        /// Adds a new particle to the system. When the queue is full the particle is dropped.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            // Figure out where in the circular queue to allocate the new particle.
            int nextFreeParticle = firstFreeParticle + 1;

            if (nextFreeParticle >= particles.Length)
                nextFreeParticle = 0;

            // If there are no free particles, we just have to give up.
            if (nextFreeParticle == firstActiveParticle)
                return;

            // Adjust the input velocity based on how much this particle system wants to be
            // affected by it.
            velocity *= settings.EmitterVelocitySensitivity;

            // Add in some random amount of horizontal velocity.
            float horizontalVelocity = MathHelper.Lerp(settings.MinHorizontalVelocity,
                                                       settings.MaxHorizontalVelocity,
                                                       (float)random.NextDouble());

            double horizontalAngle = random.NextDouble() * MathHelper.TwoPi;

            velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
            velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);

            // Add in some random amount of vertical velocity.
            velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity,
                                          settings.MaxVerticalVelocity,
                                          (float)random.NextDouble());

            // Fill in the particle vertex structure.
            particles[firstFreeParticle].Position = position;
            particles[firstFreeParticle].Velocity = velocity;
            particles[firstFreeParticle].Random = new Color((byte)random.Next(255),
                                                            (byte)random.Next(255),
                                                            (byte)random.Next(255),
                                                            (byte)random.Next(255));
            particles[firstFreeParticle].Time = currentTime;

            firstFreeParticle = nextFreeParticle;
        }

        #endregion
    }
}
