// Stand-in for the XNA Framework 3.1 IndexBuffer: keeps the data set into it (GetData returns it).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class IndexBuffer : GraphicsResource
    {
        readonly ResourceData data = new ResourceData();

        public IndexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage, IndexElementSize elementSize)
        {
            GraphicsDevice = graphicsDevice;
            SizeInBytes = sizeInBytes;
            BufferUsage = usage;
            IndexElementSize = elementSize;
        }

        public IndexBuffer(GraphicsDevice graphicsDevice, Type indexType, int elementCount, BufferUsage usage)
            : this(graphicsDevice, System.Runtime.InteropServices.Marshal.SizeOf(indexType) * elementCount, usage,
                System.Runtime.InteropServices.Marshal.SizeOf(indexType) == 4 ? IndexElementSize.ThirtyTwoBits : IndexElementSize.SixteenBits) { }

        public int SizeInBytes { get; private set; }
        public BufferUsage BufferUsage { get; private set; }
        public IndexElementSize IndexElementSize { get; private set; }

        /// <summary>
        /// Keeps the values in memory, where GetData reads them back; XNA copies them into a device
        /// index buffer instead.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct
        {
            this.data.Set(0, data, 0, data.Length);
        }

        public void GetData<T>(T[] data, int startIndex, int elementCount) where T : struct
        {
            this.data.Get(0, data, startIndex, elementCount);
        }

        public void GetData<T>(int offsetInBytes, T[] data, int startIndex, int elementCount) where T : struct
        {
            this.data.Get(offsetInBytes, data, startIndex, elementCount);
        }
    }
}
