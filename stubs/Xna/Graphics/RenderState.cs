// Stand-in for the XNA Framework 3.1 RenderState: keeps the values set.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Only stores each value; unlike XNA, setting a property changes no device state.
    /// </summary>
    public class RenderState
    {
        internal RenderState()
        {
            AlphaBlendEnable = false;
            SourceBlend = Blend.One;
            DestinationBlend = Blend.Zero;
            BlendFunction = BlendFunction.Add;
            AlphaSourceBlend = Blend.One;
            AlphaDestinationBlend = Blend.Zero;
            AlphaBlendOperation = BlendFunction.Add;
            AlphaFunction = CompareFunction.Always;
            DepthBufferEnable = true;
            DepthBufferWriteEnable = true;
            DepthBufferFunction = CompareFunction.LessEqual;
            CullMode = CullMode.CullCounterClockwiseFace;
            FillMode = FillMode.Solid;
            PointSize = 1f;
            MultiSampleAntiAlias = true;
            BlendFactor = Color.White;
        }

        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
        public BlendFunction BlendFunction { get; set; }
        public Blend AlphaSourceBlend { get; set; }
        public Blend AlphaDestinationBlend { get; set; }
        public BlendFunction AlphaBlendOperation { get; set; }
        public Color BlendFactor { get; set; }
        public bool AlphaTestEnable { get; set; }
        public CompareFunction AlphaFunction { get; set; }
        public bool DepthBufferEnable { get; set; }
        public bool DepthBufferWriteEnable { get; set; }
        public CompareFunction DepthBufferFunction { get; set; }
        public CullMode CullMode { get; set; }
        public FillMode FillMode { get; set; }
        public bool MultiSampleAntiAlias { get; set; }
        public bool PointSpriteEnable { get; set; }
        public float PointSize { get; set; }
        public float PointSizeMax { get; set; }
    }
}
