/*
 * Turns a level model into static collision geometry for JigLibX. LoadContent gathers the vertices
 * of every mesh part, transformed by the absolute bone transforms, together with their triangle
 * indices. It builds a TriangleMesh from them and uses it as the bounding shape of an immovable
 * body. Only models with 16-bit index buffers are accepted; any other index size throws an
 * exception.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using JigLibX.Geometry;
using JigLibX.Collision;

namespace ModShooter.GameSystem.SceneNodes
{
    public class LevelNode : PhysicalNode
    {
        public LevelNode(GameManager gameManager, Model level)
            : base(gameManager, level)
        {
            // Sitting at the origin with no parent, the mesh's model-space vertices are also its
            // world positions.
            Position = new Vector3(0f, 0f, 0f);
            Parent = null;
        }

        protected override void LoadContent()
        {
            TriangleMesh mesh = new TriangleMesh();
            List<Vector3> verticies = new List<Vector3>();
            List<TriangleVertexIndices> indices = new List<TriangleVertexIndices>();
            ExtractData(verticies, indices, Model);
            mesh.CreateMesh(verticies, indices, 4, 1.0f);
            
            BoundingVolumeShape = mesh;
            MaterialProperties = new MaterialProperties(.7f, .7f, .8f);
            // Making the body immovable keeps the level fixed when other bodies collide with it.
            this.Body.Immovable = true;
            base.LoadContent();
        }

        public void ExtractData(List<Vector3> vertices, List<TriangleVertexIndices> indices, 
            Model model)
        {
            Matrix[] transforms = new Matrix[model.Bones.Count];
            // Absolute transforms place parts attached to nested bones correctly in model space.
            model.CopyAbsoluteBoneTransformsTo(transforms);

            foreach (ModelMesh mesh in model.Meshes)
            {
                Matrix xform = transforms[mesh.ParentBone.Index];
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    // A part's indices count from its own first vertex, so they are shifted by the
                    // number of vertices already gathered. With 100 vertices collected before a
                    // part, that part's index 0 becomes 100.
                    int initialCount = vertices.Count;
                    // Vertices
                    Vector3[] partVertices = new Vector3[part.NumVertices];
                    // The byte offset skips to the part's first vertex, and the stride steps over
                    // whole vertices. Each Vector3 is read from the first 12 bytes of a vertex,
                    // which assumes the position comes first in the vertex layout.
                    mesh.VertexBuffer.GetData(part.StreamOffset + part.BaseVertex * part.VertexStride,
                                              partVertices, 0, part.NumVertices, part.VertexStride);
                    for (int i = 0; i != partVertices.Length; ++i)
                        Vector3.Transform(ref partVertices[i], ref xform, out partVertices[i]);

                    vertices.AddRange(partVertices);

                    // Indices
                    if (mesh.IndexBuffer.IndexElementSize != IndexElementSize.SixteenBits)
                        throw new Exception(string.Format(
                                                "Model uses 32-bit indices, which are not supported."))
                        ;
                    ushort[] shortIndices = new ushort[part.PrimitiveCount * 3];
                    // StartIndex is multiplied by 2 because each 16-bit index takes two bytes,
                    // which is why the size check above is needed.
                    mesh.IndexBuffer.GetData(
                        part.StartIndex * 2, shortIndices, 0, part.PrimitiveCount * 3);

                    TriangleVertexIndices[] tIndices = new TriangleVertexIndices[part.PrimitiveCount];
                    for (int i = 0; i != tIndices.Length; ++i)
                    {
                        // Each triangle is stored in reverse order, so (a, b, c) becomes (c, b, a)
                        // and the winding is flipped.
                        tIndices[i].I0 = shortIndices[i * 3 + 2] + initialCount;
                        tIndices[i].I1 = shortIndices[i * 3 + 1] + initialCount;
                        tIndices[i].I2 = shortIndices[i * 3 + 0] + initialCount;
                    }
                    indices.AddRange(tIndices);
                }
            }
        }
    }
}
