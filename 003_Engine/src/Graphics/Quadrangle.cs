using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics
{
    //- Class exposes funcitonaliy for rendering a 2D quadrilateral -//
    public class Quadrangle
    {
        #region Fields
        private VertexDeclaration _vertexDeclaration;
        private VertexBuffer _vertexBuffer;
        private VertexPositionTexture[] _vertices = new VertexPositionTexture[4];
        #endregion

        #region Constructor
        //- No-complex constructor. -//
        private Quadrangle()
        {
            _vertexDeclaration = new VertexDeclaration(
                       Renderer.Singleton.Device,
                       VertexPositionTexture.VertexElements);
            //- Create the Vertex buffer and buffer description -//
            _vertexBuffer = new VertexBuffer(
                Renderer.Singleton.Device,
                VertexPositionTexture.SizeInBytes * 4,
                BufferUsage.WriteOnly);

            //- Set the individual vertices  "upper left" -//
            _vertices[0].Position = new Vector3(-1, 1, 0);
            // The vertices are ordered for a triangle strip: upper left, upper right, lower left,
            // lower right give two triangles.
            _vertices[1].Position = new Vector3(1, 1, 0);

            //- Lower left corner -//
            _vertices[2].Position = new Vector3(-1, -1, 0);

            //- Lower right corner -//
            _vertices[3].Position = new Vector3(1, -1, 0);

            //- Set the texture corrdinates for the vertices -//
            _vertices[0].TextureCoordinate = new Vector2(0.0f, 0.0f);
            // Texture V grows downward while clip-space Y grows upward, so the top vertices get
            // V=0 and the texture appears upright.
            _vertices[1].TextureCoordinate = new Vector2(1.0f, 0.0f);
            _vertices[2].TextureCoordinate = new Vector2(0.0f, 1.0f);
            _vertices[3].TextureCoordinate = new Vector2(1.0f, 1.0f);

            //- Load the vertex buffer itself -//
            _vertexBuffer.SetData(_vertices);
        }
        #endregion

        #region Methods
        //- Method binds the quadrangle to the bound effect. -//
        public void Bind()
        {
            // The vertex declaration and stream must be set before Render; the caller is expected
            // to begin its own effect.
            var device = Renderer.Singleton.Device;
            device.VertexDeclaration = this._vertexDeclaration;
            device.Vertices[0].SetSource(_vertexBuffer, 0, VertexPositionTexture.SizeInBytes);
        }

        //- Method renders the instance of quadrangle. -//
        public void Render()
        {
            // A strip of 4 vertices draws 2 triangles.
            Renderer.Singleton.Device.DrawPrimitives(
                    PrimitiveType.TriangleStrip, 0, 2);
        }

        //- Method unbinds the quadrangle from the bound effect. -//
        public void Unbind()
        {
        }
        #endregion

        #region Properties
        //- Retrieves an instance of Quadrangle. -//
        public static Quadrangle Singleton
        {
            get
            {
                return _singleton;
            }
        }
        #endregion

        #region Fields
        //- Instance of quadranlge. -//
        private static readonly Quadrangle _singleton = new Quadrangle();
        #endregion
    }
}
