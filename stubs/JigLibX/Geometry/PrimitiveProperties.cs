// Part of the JigLibX stand-in (stubs/JigLibX): how a primitive's mass is given, as JigLibX.Geometry.PrimitiveProperties.
namespace JigLibX.Geometry
{
    public struct PrimitiveProperties
    {
        /// <summary>Solid: the mass fills the volume; Shell: it lies on the surface.</summary>
        public enum MassDistributionEnum { Solid, Shell }

        /// <summary>Mass: the number is the mass; Density: mass per unit volume (or area for a shell).</summary>
        public enum MassTypeEnum { Mass, Density }

        public MassDistributionEnum MassDistribution;
        public MassTypeEnum MassType;
        public float MassOrDensity;

        public PrimitiveProperties(MassDistributionEnum massDistribution, MassTypeEnum massType, float massOrDensity)
        {
            MassDistribution = massDistribution;
            MassType = massType;
            MassOrDensity = massOrDensity;
        }
    }
}
