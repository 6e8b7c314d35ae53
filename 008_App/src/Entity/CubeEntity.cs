using Engine.Graphics;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace App.Entity
{
    /// <summary>
    /// A vertex-coloured cube from -1 to 1 on each axis, drawn as 12 indexed triangles.
    /// </summary>
    public class CubeEntity : IRenderable
    {
        private VertexBuffer _vertexBuffer;
        private IndexBuffer _indexBuffer;
        private VertexDeclaration _vertexDeclaration;

        public Matrix WorldMatrix { get; set; }
        public BoundingSphere ModelBound { get; private set; }

        public CubeEntity()
        {
            var device = Renderer.Singleton.Device;
            var vertices = new VertexPositionColor[8];
            // Corner i has x from bit 0, y from bit 1 and z from bit 2.
            for (int i = 0; i < 8; i++)
            {
                var position = new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1);
                vertices[i] = new VertexPositionColor(position, new Color((position + Vector3.One) * 0.5f));
            }
            short[] indices = {
                0, 2, 1, 1, 2, 3,  4, 5, 6, 5, 7, 6,  // back, front
                0, 1, 4, 1, 5, 4,  2, 6, 3, 3, 6, 7,  // bottom, top
                0, 4, 2, 2, 4, 6,  1, 3, 5, 3, 7, 5   // left, right
            };

            _vertexDeclaration = new VertexDeclaration(device, VertexPositionColor.VertexElements);
            _vertexBuffer = new VertexBuffer(device, VertexPositionColor.SizeInBytes * vertices.Length, BufferUsage.WriteOnly);
            _vertexBuffer.SetData(vertices);
            _indexBuffer = new IndexBuffer(device, typeof(short), indices.Length, BufferUsage.WriteOnly);
            _indexBuffer.SetData(indices);

            WorldMatrix = Matrix.Identity;
            ModelBound = new BoundingSphere(Vector3.Zero, (float)System.Math.Sqrt(3));
        }

        public void Update(float totalTime) { }

        public void Bind(RenderPass pass)
        {
            var device = Renderer.Singleton.Device;
            device.VertexDeclaration = _vertexDeclaration;
            device.Vertices[0].SetSource(_vertexBuffer, 0, VertexPositionColor.SizeInBytes);
            device.Indices = _indexBuffer;
        }

        public void Render(RenderPass pass)
        {
            Renderer.Singleton.Device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, 8, 0, 12);
        }

        public void Unbind(RenderPass pass) { }

        public void Dispose()
        {
            Prelude.Dispose(ref _vertexBuffer);
            Prelude.Dispose(ref _indexBuffer);
            Prelude.Dispose(ref _vertexDeclaration);
        }
    }
}
