// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): a model shipped as data, name.xml, for a
// level whose floor a blank placeholder can't give. Its plainest form is a few triangles:
// <Model><Vertices>x y z  x y z ...</Vertices><Indices>0 1 2 ...</Indices></Model>, the triangles
// wound clockwise seen from their front, as XNA models are.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    [XmlRoot("Model")]
    public class ModelData
    {
        public string Vertices;
        public string Indices;

        /// <summary>One bone and one mesh with one part holding the triangles (16-bit indices) and a BasicEffect.</summary>
        internal static Model Read(Stream stream, GraphicsDevice device, string name)
        {
            ModelData data = (ModelData)new XmlSerializer(typeof(ModelData)).Deserialize(stream);
            char[] separators = { ' ', '\t', '\r', '\n', ',' };
            string[] numbers = data.Vertices.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            VertexPositionNormalTexture[] vertices = new VertexPositionNormalTexture[numbers.Length / 3];
            for (int i = 0; i < vertices.Length; i++)
            {
                Vector3 position = new Vector3(float.Parse(numbers[i * 3], CultureInfo.InvariantCulture),
                    float.Parse(numbers[i * 3 + 1], CultureInfo.InvariantCulture), float.Parse(numbers[i * 3 + 2], CultureInfo.InvariantCulture));
                vertices[i] = new VertexPositionNormalTexture(position, Vector3.Up, Vector2.Zero);
            }
            string[] indexText = data.Indices.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            short[] indices = Array.ConvertAll(indexText, s => short.Parse(s, CultureInfo.InvariantCulture));

            ModelBone root = new ModelBone("Root", 0, Matrix.Identity);
            VertexBuffer vb = new VertexBuffer(device, VertexPositionNormalTexture.SizeInBytes * vertices.Length, BufferUsage.None);
            vb.SetData(vertices);
            IndexBuffer ib = new IndexBuffer(device, sizeof(short) * indices.Length, BufferUsage.None, IndexElementSize.SixteenBits);
            ib.SetData(indices);
            VertexDeclaration decl = new VertexDeclaration(device, VertexPositionNormalTexture.VertexElements);
            ModelMeshPart part = new ModelMeshPart(0, 0, vertices.Length, 0, indices.Length / 3, VertexPositionNormalTexture.SizeInBytes, decl, new BasicEffect(device, null));
            BoundingSphere sphere = BoundingSphere.CreateFromPoints(Array.ConvertAll(vertices, v => v.Position));
            ModelMesh mesh = new ModelMesh(name, root, sphere, vb, ib, new List<ModelMeshPart> { part });
            Model model = new Model(new List<ModelBone> { root }, new List<ModelMesh> { mesh });
            model.Name = name;
            return model;
        }
    }
}
