// Stand-in for the XNA Framework 3.1 Model (bones and meshes; the content placeholder is a unit cube).
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class Model
    {
        /// <summary>
        /// Public here, while XNA's Model has no public constructor and its models come from the
        /// content pipeline.
        /// </summary>
        public Model(IList<ModelBone> bones, IList<ModelMesh> meshes)
        {
            Bones = new ModelBoneCollection(bones);
            Meshes = new ModelMeshCollection(meshes);
            Root = bones.Count > 0 ? bones[0] : null;
            foreach (ModelMesh m in meshes) m.Model = this;
        }

        /// <summary>The asset name the model was loaded under (stand-in only); Draw records it.</summary>
        public string Name { get; set; }
        public ModelBoneCollection Bones { get; private set; }
        public ModelMeshCollection Meshes { get; private set; }
        public ModelBone Root { get; set; }
        public object Tag { get; set; }

        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            for (int i = 0; i < Bones.Count; i++)
            {
                ModelBone bone = Bones[i];
                destinationBoneTransforms[i] = bone.Parent == null
                    ? bone.Transform
                    : Matrix.Multiply(bone.Transform, destinationBoneTransforms[bone.Parent.Index]);
            }
        }

        /// <summary>The content placeholder: one bone, one mesh with one part holding a unit cube (16-bit indices) and a BasicEffect.</summary>
        internal static Model CreatePlaceholder(GraphicsDevice device, string name)
        {
            ModelBone root = new ModelBone("Root", 0, Matrix.Identity);
            Vector3[] normals = { Vector3.UnitX, -Vector3.UnitX, Vector3.UnitY, -Vector3.UnitY, Vector3.UnitZ, -Vector3.UnitZ };
            VertexPositionNormalTexture[] vertices = new VertexPositionNormalTexture[24];
            short[] indices = new short[36];
            for (int f = 0; f < 6; f++)
            {
                Vector3 n = normals[f];
                Vector3 side1 = new Vector3(n.Y, n.Z, n.X);
                Vector3 side2 = Vector3.Cross(n, side1);
                Vector3[] corners = { n - side1 - side2, n - side1 + side2, n + side1 + side2, n + side1 - side2 };
                Vector2[] uv = { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
                for (int c = 0; c < 4; c++)
                    vertices[f * 4 + c] = new VertexPositionNormalTexture(corners[c] * 0.5f, n, uv[c]);
                short b = (short)(f * 4);
                short[] face = { b, (short)(b + 1), (short)(b + 2), b, (short)(b + 2), (short)(b + 3) };
                face.CopyTo(indices, f * 6);
            }
            VertexBuffer vb = new VertexBuffer(device, VertexPositionNormalTexture.SizeInBytes * vertices.Length, BufferUsage.None);
            vb.SetData(vertices);
            IndexBuffer ib = new IndexBuffer(device, sizeof(short) * indices.Length, BufferUsage.None, IndexElementSize.SixteenBits);
            ib.SetData(indices);
            VertexDeclaration decl = new VertexDeclaration(device, VertexPositionNormalTexture.VertexElements);
            BasicEffect effect = new BasicEffect(device, null);
            // Twelve primitives cover the six faces of two triangles each, drawn from the 24
            // vertices starting at index 0.
            ModelMeshPart part = new ModelMeshPart(0, 0, vertices.Length, 0, 12, VertexPositionNormalTexture.SizeInBytes, decl, effect);
            // The radius 0.8660254 is the distance from the centre to a corner such as (0.5, 0.5,
            // 0.5), so the sphere just encloses the cube.
            ModelMesh mesh = new ModelMesh(name, root, new BoundingSphere(Vector3.Zero, 0.8660254f), vb, ib, new List<ModelMeshPart> { part });
            Model model = new Model(new List<ModelBone> { root }, new List<ModelMesh> { mesh });
            model.Name = name;
            return model;
        }
    }
}
