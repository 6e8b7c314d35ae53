using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JigLibX.Collision;
using JigLibX.Geometry;
using Microsoft.Xna.Framework.Graphics;

namespace CoreEngine
{
    public class TriangleMeshObject : PhysicsObject
    {
        private TriangleMesh triangleMesh;

        private string modelName;

        public TriangleMeshObject()
        {
            Setup(Vector3.Zero, Vector3.Zero);
        }
        public TriangleMeshObject(Vector3 Position, Vector3 Rotation)
        {
            Setup(Position, Rotation);
        }
        public TriangleMeshObject(Vector3 Position, Vector3 Rotation, GameScreen Parent)
            :base(Parent)
        {
            Setup(Position, Rotation);
        }
        private void Setup(Vector3 Position, Vector3 Rotation)
        {
            Body = new JigLibX.Physics.Body();
            CollisionSkin = new CollisionSkin(null);
            // Requires a current physics system to exist before construction.
            JigLibX.Physics.PhysicsSystem.CurrentPhysicsSystem.CollisionSystem.AddCollisionSkin(CollisionSkin);
            Body.CollisionSkin = CollisionSkin;

            this.Position = Position;
            EulerRotation = Rotation;
        }
        public void SetModel(string ModelName)
        {
            // The model loads before the old primitives are removed, so a failed load leaves the
            // previous collision shape in place.
            var model = Engine.Content.Load<Model>(ModelName);
            this.modelName = ModelName;
            // Clearing first lets repeated SetModel calls replace the shape instead of stacking
            // meshes.
            CollisionSkin.RemoveAllPrimitives();

            //Trimesh
            triangleMesh = new TriangleMesh();
            List<Vector3> vertices = new List<Vector3>();
            List<TriangleVertexIndices> indices = new List<TriangleVertexIndices>();
            ExtractData(vertices, indices, model);
            triangleMesh.CreateMesh(vertices, indices, 4, 1.0f);
            CollisionSkin.AddPrimitive(triangleMesh, (int)MaterialTable.MaterialID.NormalRough);

            //Fix Mass
            Mass = Mass;
        }
        /// <summary>
        /// Appends to the given lists; triangle indices refer to positions in the whole vertices
        /// list, so callers pass lists that start empty.
        /// </summary>
        private void ExtractData(List<Vector3> vertices, List<TriangleVertexIndices> indices, Model model)
        {
            // Look up the absolute bone transforms for this model.
            Matrix[] boneTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(boneTransforms);

            // Loop over all meshes in the model.
            foreach (ModelMesh mesh in model.Meshes)
            {
                // The mesh's BoneIndex property tells us how to transform this mesh relative to the entire model.
                // We look up that transform and use it when we extract our vertices.
                Matrix transform = boneTransforms[mesh.ParentBone.Index];

                // Loop over all parts of the mesh.
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    // We'll be adding to the vertices list, so it's length will be increasing.
                    // Store the original length here, so we know where to find our first vertex.
                    int firstVertex = vertices.Count;

                    // Pull the vertices out, transform them, and add them to the list.
                    Vector3[] meshVertices = new Vector3[part.NumVertices];
                    
                    // Offsets and stride are in bytes; each read takes the first 12 bytes of a
                    // VertexStride-sized vertex as its position.
                    mesh.VertexBuffer.GetData(part.StreamOffset + part.BaseVertex * part.VertexStride,
                        meshVertices, 0, part.NumVertices, part.VertexStride);

                    // Vertices are only stocked in mesh space and need to be moved to world space.
                    for (int i = 0; i < meshVertices.Length; ++i)
                        Vector3.Transform(ref meshVertices[i], ref transform, out meshVertices[i]);

                    vertices.AddRange(meshVertices);

                    // Pull the indices out and add them to our list. We have to remember
                    // to offset them, so they point at the correct spot in the vertices list.
                    // Only supports 16-bit indices.
                    if (mesh.IndexBuffer.IndexElementSize != IndexElementSize.SixteenBits)
                        throw new Exception(string.Format("Model uses 32-bit indices, which are not supported."));

                    // Three indices per triangle.
                    ushort[] meshIndices = new ushort[part.PrimitiveCount * 3];
                    // Offset is in bytes and each 16-bit index takes 2 bytes, so StartIndex 30
                    // starts reading at byte 60.
                    mesh.IndexBuffer.GetData(part.StartIndex * 2, meshIndices, 0, part.PrimitiveCount * 3);

                    TriangleVertexIndices[] triangles = new TriangleVertexIndices[part.PrimitiveCount];
                    for (int i = 0; i < triangles.Length; ++i)
                    {
                        // Vertices from all parts share one list, so local indices are shifted: if
                        // earlier parts added 100 vertices, index 0 here becomes 100.
                        triangles[i].I0 = meshIndices[i * 3] + firstVertex;
                        triangles[i].I1 = meshIndices[i * 3 + 1] + firstVertex;
                        triangles[i].I2 = meshIndices[i * 3 + 2] + firstVertex;
                    }

                    indices.AddRange(triangles);
                }
            }
        }
    }
}
