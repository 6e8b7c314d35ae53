using Engine.Graphics;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace App.Entity
{
    /// <summary>
    /// A textured quad of the given size that turns toward the active camera when bound, keeping
    /// the position of its world matrix. The shadow renderers lift it instead of scaling it.
    /// </summary>
    public class Billboard : IRenderable
    {
        private VertexBuffer _vertexBuffer;
        private VertexDeclaration _vertexDeclaration;
        private readonly float _width, _height;

        public Matrix WorldMatrix { get; set; }
        public BoundingSphere ModelBound { get; private set; }

        public Billboard(float width, float height)
        {
            _width = width;
            _height = height;
            var device = Renderer.Singleton.Device;
            // A strip of 4 corners in the XY plane, facing +Z: upper left, upper right, lower
            // left, lower right.
            var vertices = new[] {
                new VertexPositionNormalTexture(new Vector3(-0.5f, 0.5f, 0), Vector3.Backward, new Vector2(0, 0)),
                new VertexPositionNormalTexture(new Vector3(0.5f, 0.5f, 0), Vector3.Backward, new Vector2(1, 0)),
                new VertexPositionNormalTexture(new Vector3(-0.5f, -0.5f, 0), Vector3.Backward, new Vector2(0, 1)),
                new VertexPositionNormalTexture(new Vector3(0.5f, -0.5f, 0), Vector3.Backward, new Vector2(1, 1))
            };
            _vertexDeclaration = new VertexDeclaration(device, VertexPositionNormalTexture.VertexElements);
            _vertexBuffer = new VertexBuffer(device, VertexPositionNormalTexture.SizeInBytes * 4, BufferUsage.WriteOnly);
            _vertexBuffer.SetData(vertices);

            WorldMatrix = Matrix.Identity;
            ModelBound = new BoundingSphere(Vector3.Zero, new Vector2(width, height).Length() * 0.5f);
        }

        public void Update(float totalTime) { }

        public void Bind(RenderPass pass)
        {
            // Bind runs before the renderers read WorldMatrix, so the quad faces the camera
            // whichever effect draws it.
            WorldMatrix = Matrix.CreateScale(_width, _height, 1) *
                          Matrix.CreateBillboard(WorldMatrix.Translation, Renderer.Singleton.ActiveCamera.Position, Vector3.Up, null);
            var device = Renderer.Singleton.Device;
            device.VertexDeclaration = _vertexDeclaration;
            device.Vertices[0].SetSource(_vertexBuffer, 0, VertexPositionNormalTexture.SizeInBytes);
        }

        public void Render(RenderPass pass)
        {
            Renderer.Singleton.Device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
        }

        public void Unbind(RenderPass pass) { }

        public void Dispose()
        {
            Prelude.Dispose(ref _vertexBuffer);
            Prelude.Dispose(ref _vertexDeclaration);
        }
    }
}
