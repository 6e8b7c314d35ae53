// Stand-in for the XNA Framework 3.1 VertexStream and VertexStreamCollection (GraphicsDevice.Vertices): keep the source set.
namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class VertexStream
    {
        internal VertexStream() { }

        public VertexBuffer VertexBuffer { get; private set; }
        public int OffsetInBytes { get; private set; }
        public int VertexStride { get; private set; }

        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride)
        {
            VertexBuffer = vb;
            OffsetInBytes = offsetInBytes;
            VertexStride = vertexStride;
        }
    }

    public sealed class VertexStreamCollection
    {
        readonly VertexStream[] streams = new VertexStream[16];

        internal VertexStreamCollection()
        {
            for (int i = 0; i < streams.Length; i++) streams[i] = new VertexStream();
        }

        public VertexStream this[int index] { get { return streams[index]; } }
    }
}
