namespace Particle3DSample
{
    /// <summary>
    /// Settings of one particle system, read from a data asset such as
    /// Content/Effects/SmallExplosionSettings.xml.
    /// </summary>
    public class ParticleSettings
    {
        // Name of the texture used by this particle system.
        public string TextureName = null;

        // Maximum number of particles that can be displayed at one time.
        public int MaxParticles = 100;

        // How long these particles will last, in seconds.
        public float Duration = 1;

        // Controls how much particles are influenced by the velocity of the object which created
        // them.
        public float EmitterVelocitySensitivity = 1;

        // Range of values controlling how much X and Z axis velocity to give each particle.
        public float MinHorizontalVelocity = 0;
        public float MaxHorizontalVelocity = 0;

        // Range of values controlling how much Y axis velocity to give each particle.
        public float MinVerticalVelocity = 0;
        public float MaxVerticalVelocity = 0;
    }
}
