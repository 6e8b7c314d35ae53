using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Xbox360Game1
{
    /// <summary>
    /// A particle emitter wraps together a ParticleSystem with a couple of extra pieces
    /// of information specifying how the particles are emitted over time.
    /// </summary>
    public class ParticleEmitter
    {
        ParticleSystem particleSystem;
        float timeBetweenParticles;
        Vector3 previousPosition;
        float timeLeftOver;


        /// <summary>
        /// Constructs a new particle emitter object, for firing particles from the console.
        /// </summary>
        public ParticleEmitter(ParticleSystem particleSystem,
                               float particlesPerSecond, Vector3 initialPosition)
        {
            this.particleSystem = particleSystem;

            // At 50 particles per second the interval is 0.02 seconds. A rate of zero would give
            // an infinite interval, so no particles are emitted.
            this.timeBetweenParticles = 1 / particlesPerSecond;

            this.previousPosition = initialPosition;
        }


        /// <summary>
        /// Updates the emitter, creating appropriate numbers of particles.
        /// </summary>
        public void Update(GameTime gameTime, Vector3 newPosition)
        {
            if (gameTime == null)
                throw new ArgumentNullException("gameTime");

            // Work out how much time has passed since the previous update.
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A zero elapsed time is skipped to avoid dividing by zero when computing the
            // velocity.
            if (elapsedTime > 0)
            {
                // Work out how fast we are moving.
                Vector3 velocity = (newPosition - previousPosition) / elapsedTime;

                // If we had any time left over that we didn't use during the
                // previous update, add that to the current elapsed time.
                float timeToSpend = timeLeftOver + elapsedTime;

                // Counter for looping over the time interval.
                float currentTime = -timeLeftOver;

                // Create particles as long as we have a big enough time interval.
                while (timeToSpend > timeBetweenParticles)
                {
                    currentTime += timeBetweenParticles;
                    timeToSpend -= timeBetweenParticles;

                    // Compute the exact position of this particle (along the
                    // path it moved since the last update), and add it to the system.
                    float mu = currentTime / elapsedTime;

                    Vector3 position = Vector3.Lerp(previousPosition,
                                                      newPosition, mu);

                    particleSystem.AddParticle(position, velocity);
                }

                // Store any time we didn't use, so it can be part of the next update.
                timeLeftOver = timeToSpend;
            }

            // Updated even when no time passed, so the next velocity is measured from the latest
            // position.
            previousPosition = newPosition;
        }
    }
}
