// Stand-in for the XNA Framework 3.1 render targets (RenderTarget, RenderTarget2D, ResolveTexture2D, DepthStencilBuffer): sizes kept, nothing drawn.
namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class RenderTarget : GraphicsResource
    {
        public int Width { get; protected set; }
        public int Height { get; protected set; }
        public SurfaceFormat Format { get; protected set; }
        public MultiSampleType MultiSampleType { get; protected set; }
        public int MultiSampleQuality { get; protected set; }
        public RenderTargetUsage RenderTargetUsage { get; protected set; }
    }

    public enum RenderTargetUsage
    {
        DiscardContents = 0,
        PreserveContents = 1
    }

    public class RenderTarget2D : RenderTarget
    {
        Texture2D texture;

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : this(graphicsDevice, width, height, numberLevels, format, MultiSampleType.None, 0) { }

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, RenderTargetUsage usage)
            : this(graphicsDevice, width, height, numberLevels, format, MultiSampleType.None, 0, usage) { }

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, MultiSampleType multiSampleType, int multiSampleQuality)
            : this(graphicsDevice, width, height, numberLevels, format, multiSampleType, multiSampleQuality, RenderTargetUsage.DiscardContents) { }

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, MultiSampleType multiSampleType, int multiSampleQuality, RenderTargetUsage usage)
        {
            RenderTargetUsage = usage;
            GraphicsDevice = graphicsDevice;
            Width = width;
            Height = height;
            Format = format;
            MultiSampleType = multiSampleType;
            MultiSampleQuality = multiSampleQuality;
        }

        /// <summary>
        /// Creates one Texture2D on the first call and returns that same one afterwards, with the
        /// target's name and a single level whatever numberLevels was; unlike XNA, no pixels are
        /// copied into it from the target.
        /// </summary>
        public Texture2D GetTexture()
        {
            if (texture == null) texture = new Texture2D(GraphicsDevice, Width, Height, 1, TextureUsage.None, Format) { Name = Name };
            return texture;
        }
    }

    public class ResolveTexture2D : Texture2D
    {
        public ResolveTexture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : base(graphicsDevice, width, height, numberLevels, TextureUsage.None, format) { }
    }

    public class DepthStencilBuffer : GraphicsResource
    {
        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format)
            : this(graphicsDevice, width, height, format, MultiSampleType.None, 0) { }

        /// <summary>
        /// Keeps the sizes and formats only; unlike XNA, no depth or stencil memory is created.
        /// </summary>
        public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format, MultiSampleType multiSampleType, int multiSampleQuality)
        {
            GraphicsDevice = graphicsDevice;
            Width = width;
            Height = height;
            Format = format;
            MultiSampleType = multiSampleType;
            MultiSampleQuality = multiSampleQuality;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public DepthFormat Format { get; private set; }
        public MultiSampleType MultiSampleType { get; private set; }
        public int MultiSampleQuality { get; private set; }
    }
}
