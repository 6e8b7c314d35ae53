// Stand-in for the XNA Framework 3.1 VertexBuffer and DynamicVertexBuffer: keep the data set into them (GetData returns it).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class VertexBuffer : GraphicsResource
    {
        readonly ResourceData data = new ResourceData();

        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage)
        {
            GraphicsDevice = graphicsDevice;
            SizeInBytes = sizeInBytes;
            BufferUsage = usage;
        }

        public int SizeInBytes { get; private set; }
        public BufferUsage BufferUsage { get; private set; }

        public void SetData<T>(T[] data) where T : struct
        {
            this.data.Set(0, data, 0, data.Length);
        }

        public void SetData<T>(int offsetInBytes, T[] data, int startIndex, int elementCount, int vertexStride) where T : struct
        {
            this.data.Set(offsetInBytes, data, startIndex, elementCount, vertexStride);
        }

        public void GetData<T>(T[] data) where T : struct
        {
            this.data.Get(0, data, 0, data.Length);
        }

        public void GetData<T>(int offsetInBytes, T[] data, int startIndex, int elementCount, int vertexStride) where T : struct
        {
            this.data.Get(offsetInBytes, data, startIndex, elementCount, vertexStride);
        }
    }

    public class DynamicVertexBuffer : VertexBuffer
    {
        public DynamicVertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage)
            : base(graphicsDevice, sizeInBytes, usage) { }

        /// <summary>
        /// The options argument is dropped. With Discard, XNA treats the old contents as gone,
        /// while here every byte outside the written range stays as it was.
        /// </summary>
        public void SetData<T>(int offsetInBytes, T[] data, int startIndex, int elementCount, int vertexStride, SetDataOptions options) where T : struct
        {
            SetData(offsetInBytes, data, startIndex, elementCount, vertexStride);
        }
    }
}
