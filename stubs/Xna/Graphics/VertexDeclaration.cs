// Stand-in for the XNA Framework 3.1 VertexDeclaration: keeps its elements.
namespace Microsoft.Xna.Framework.Graphics
{
    public class VertexDeclaration : GraphicsResource
    {
        readonly VertexElement[] elements;

        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        {
            GraphicsDevice = graphicsDevice;
            this.elements = (VertexElement[])elements.Clone();
        }

        public VertexElement[] GetVertexElements()
        {
            return (VertexElement[])elements.Clone();
        }

        public static int GetVertexStrideSize(VertexElement[] elements, int stream)
        {
            int size = 0;
            foreach (VertexElement e in elements)
                if (e.Stream == stream)
                    size = System.Math.Max(size, e.Offset + VertexElement.SizeOf(e.VertexElementFormat));
            return size;
        }
    }
}
