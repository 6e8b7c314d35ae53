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
    }
}
