// Part of the JigLibX stand-in (stubs/JigLibX): a surface's bounce and roughness, as JigLibX.Collision.MaterialProperties.
namespace JigLibX.Collision
{
    /// <summary>
    /// Elasticity 0 (no bounce) to 1 (full bounce); static and dynamic roughness are the friction
    /// coefficients at rest and sliding. Two touching surfaces multiply their values.
    /// </summary>
    public struct MaterialProperties
    {
        public float Elasticity;
        public float StaticRoughness;
        public float DynamicRoughness;

        public MaterialProperties(float elasticity, float staticRoughness, float dynamicRoughness)
        {
            Elasticity = elasticity;
            StaticRoughness = staticRoughness;
            DynamicRoughness = dynamicRoughness;
        }
    }
}
