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

        internal static int SizeOf(VertexElementFormat format)
        {
            switch (format)
            {
                case VertexElementFormat.Single: return 4;
                case VertexElementFormat.Vector2: return 8;
                case VertexElementFormat.Vector3: return 12;
                case VertexElementFormat.Vector4: return 16;
                case VertexElementFormat.Rgba64: return 8;
                case VertexElementFormat.Short4: return 8;
                case VertexElementFormat.NormalizedShort4: return 8;
                case VertexElementFormat.HalfVector4: return 8;
                case VertexElementFormat.Unused: return 0;
                default: return 4;
            }
        }
    }
}
