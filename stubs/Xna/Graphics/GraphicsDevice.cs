// Stand-in for the XNA Framework 3.1 GraphicsDevice: keeps its states, buffers and targets; draws nothing.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice : IDisposable
    {
        PresentationParameters presentationParameters;
        readonly RenderTarget[] renderTargets = new RenderTarget[4];

        public GraphicsDevice(GraphicsAdapter adapter, DeviceType deviceType, IntPtr renderWindowHandle, PresentationParameters presentationParameters)
        {
            // A null adapter or null presentation parameters fall back to defaults here, whereas
            // XNA's constructor throws an ArgumentNullException for either.
            Adapter = adapter ?? GraphicsAdapter.DefaultAdapter;
            DeviceType = deviceType;
            RenderState = new RenderState();
            SamplerStates = new SamplerStateCollection();
            Textures = new TextureCollection();
            VertexTextures = new TextureCollection();
            VertexSamplerStates = new SamplerStateCollection();
            Vertices = new VertexStreamCollection();
            Apply(presentationParameters ?? new PresentationParameters());
        }

        void Apply(PresentationParameters pp)
        {
            presentationParameters = pp.Clone();
            Viewport = new Viewport { X = 0, Y = 0, Width = pp.BackBufferWidth, Height = pp.BackBufferHeight, MinDepth = 0f, MaxDepth = 1f };
            ScissorRectangle = new Rectangle(0, 0, pp.BackBufferWidth, pp.BackBufferHeight);
            DepthStencilBuffer = new DepthStencilBuffer(this, pp.BackBufferWidth, pp.BackBufferHeight, pp.AutoDepthStencilFormat);
        }

        public GraphicsAdapter Adapter { get; private set; }
        public DeviceType DeviceType { get; private set; }
        public PresentationParameters PresentationParameters { get { return presentationParameters; } }
        public DisplayMode DisplayMode
        {
            get { return new DisplayMode(presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight, 60, presentationParameters.BackBufferFormat); }
        }
        public Viewport Viewport { get; set; }
        public Rectangle ScissorRectangle { get; set; }
        public RenderState RenderState { get; private set; }
        public SamplerStateCollection SamplerStates { get; private set; }
        public SamplerStateCollection VertexSamplerStates { get; private set; }
        public TextureCollection Textures { get; private set; }
        public TextureCollection VertexTextures { get; private set; }
        public VertexStreamCollection Vertices { get; private set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }
        public DepthStencilBuffer DepthStencilBuffer { get; set; }
        public bool IsDisposed { get; private set; }

        /// <summary>The color of the last Clear (stand-in only).</summary>
        public Color LastClearColor { get; private set; }

        public event EventHandler DeviceReset;
        public event EventHandler DeviceResetting;
        public event EventHandler Disposing;

        public void Clear(Color color)
        {
            LastClearColor = color;
        }

        public void Clear(ClearOptions options, Color color, float depth, int stencil)
        {
            if ((options & ClearOptions.Target) != 0) LastClearColor = color;
        }

        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) { }

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount) { }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct { }

        public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices, short[] indexData, int indexOffset, int primitiveCount) where T : struct { }

        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            renderTargets[renderTargetIndex] = renderTarget;
            int w = renderTarget != null ? renderTarget.Width : presentationParameters.BackBufferWidth;
            int h = renderTarget != null ? renderTarget.Height : presentationParameters.BackBufferHeight;
            Viewport = new Viewport { X = 0, Y = 0, Width = w, Height = h, MinDepth = 0f, MaxDepth = 1f };
        }

        /// <summary>
        /// The resolve target is left untouched here, while XNA copies the back buffer's contents
        /// into it.
        /// </summary>
        public void ResolveBackBuffer(ResolveTexture2D resolveTarget) { }

        long presentedFrames;

        /// <summary>
        /// A host without a Game (a WinForms panel) presents its frame to a window: the frame ends in the
        /// screen record, numbered by the presents of this device (stand-in only).
        /// </summary>
        public void Present(Rectangle? sourceRectangle, Rectangle? destinationRectangle, IntPtr overrideWindowHandle)
        {
            ScreenRecord.EndFrame(++presentedFrames);
        }

        public void Reset(PresentationParameters presentationParameters)
        {
            if (DeviceResetting != null) DeviceResetting(this, EventArgs.Empty);
            Apply(presentationParameters);
            if (DeviceReset != null) DeviceReset(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            if (Disposing != null) Disposing(this, EventArgs.Empty);
            IsDisposed = true;
        }
    }
}
