// Stand-in for the XNA Framework 3.1 VertexElement.
namespace Microsoft.Xna.Framework.Graphics
{
    public struct VertexElement
    {
        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex)
            : this()
        {
            Stream = stream;
            Offset = offset;
            VertexElementFormat = elementFormat;
            VertexElementMethod = elementMethod;
            VertexElementUsage = elementUsage;
            UsageIndex = usageIndex;
        }

        public short Stream { get; set; }
        public short Offset { get; set; }
        public VertexElementFormat VertexElementFormat { get; set; }
        public VertexElementMethod VertexElementMethod { get; set; }
        public VertexElementUsage VertexElementUsage { get; set; }
        public byte UsageIndex { get; set; }
    }
}
