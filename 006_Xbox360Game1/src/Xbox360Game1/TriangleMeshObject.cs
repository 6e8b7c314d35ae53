using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Physics;
using JigLibX.Collision;
using JigLibX.Geometry;

namespace Xbox360Game1
{
    /// <summary>
    /// Physics object whose collision is every triangle of a model, placed into the current physics
    /// system's collision system.
    /// </summary>
    public class TriangleMeshObject : PhysicObject
    {
        TriangleMesh triangleMesh;

        public TriangleMeshObject(ScreenManager smanager, Model model,
            Matrix orientation, Vector3 position)
            : base(smanager, model)
        {
            body = new Body();
            collision = new CollisionSkin(body);

            // Init triangle mesh stuffs
            triangleMesh = new TriangleMesh();

            // Extract collision primitives
            System.Collections.Generic.List<Vector3> vertices = new System.Collections.Generic.List<Vector3>();
            System.Collections.Generic.List<TriangleVertexIndices> indices =
                new System.Collections.Generic.List<TriangleVertexIndices>();

            // Load level mesh
            ExtractData(vertices, indices, model);

            // Must follow ExtractData; in JigLibX the last two arguments are the triangles allowed
            // per octree cell and the smallest cell size.
            triangleMesh.CreateMesh(vertices, indices, 4, 1.0f);

            // JigLibX order: elasticity, static roughness, dynamic roughness.
            collision.AddPrimitive(triangleMesh,
                new MaterialProperties(0.8f, 0.7f, 0.6f));

            body.CollisionSkin = collision;
            Vector3 com = SetMass(10f);
            body.MoveTo(position + com, orientation);


            // Add to system
            PhysicsSystem.CurrentPhysicsSystem.CollisionSystem.AddCollisionSkin(collision);
        }

        /* Extract the triangles and indices out of a model! */
        public void ExtractData(System.Collections.Generic.List<Vector3> vertices, 
            System.Collections.Generic.List<TriangleVertexIndices> indices, Model model)
        {
            // Look up the absolute bone transforms for this model.
            Matrix[] boneTransforms = new Matrix[model.Bones.Count];
            // Absolute transforms place vertices of meshes under nested bones correctly in model
            // space.
            model.CopyAbsoluteBoneTransformsTo(boneTransforms);

            // Loop over all meshes that make up the model.
            foreach (ModelMesh mesh in model.Meshes)
            {
                // The mesh's ParentBone defines the coordinate system that the mesh is in.
                // Here we retrieve the bone transform that describes the ModelMesh's coordinate system.
                // This transform is then used to transform the mesh's vertices into a world space.
                Matrix boneTransform = boneTransforms[mesh.ParentBone.Index];

                // Now that we have the transform for the mesh, we loop over all of the parts that make up the mesh.
                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    // The stride defines how large (in bytes) a vertex is in the vertex buffer.

                    // We iterate over every vertex in the buffer.
                    // NOTE: you may want to get the vertex structure so that you don't necessarily get a Vector3, 
                    // see the Skinned Model Vertex sample for a good example of how to do this.
                    // Notice that we're retrieving vertices from a stream rather than from the buffer itself.

                    // NOTE: This is a bit of a brute force way to do this.
                    // You may want to keep track of what vertices have been added by
                    // serializing them into Strings and storing them in a Dictionary
                    // See the "MeshBuilder Object Helper Class" XNA Creators Club Sample
                    // for an example of this.
                    int currentIndex = vertices.Count;
                    Vector3[] vertexData = new Vector3[meshPart.NumVertices];
                    // Reads only the first 12 bytes of each vertex, so position must lead the
                    // vertex format; e.g. BaseVertex 100 with stride 32 starts 3200 bytes past
                    // StreamOffset.
                    mesh.VertexBuffer.GetData(meshPart.StreamOffset +
                        meshPart.BaseVertex * meshPart.VertexStride,
                        vertexData, 0,
                        meshPart.NumVertices,
                        meshPart.VertexStride);

                    // Transform this vertex into WorldSpace and add to the array

                    // Don't forget, the ultimate goal here is to extract the triangles out
                    // of the model into _an unwrapped list of vertices_.


                    for (int i = 0; i != vertexData.Length; ++i)
                        Vector3.Transform(ref vertexData[i], ref boneTransform, out vertexData[i]);
                    vertices.AddRange(vertexData);

                    // Now repeat the process for indices

                    // check that we're using 16-bit indices
                    if (mesh.IndexBuffer.IndexElementSize != IndexElementSize.SixteenBits)
                    {
                        // Any 32-bit index buffer aborts the whole constructor.
                        throw new Exception(
                            "Model uses 32-bit indices, which are not supported.");
                    }

                    // Retrieve the triangle index data
                    // Indices are also stored in a stream so again we need an offset.
                    ushort[] indexElements = new ushort[meshPart.PrimitiveCount * 3];
                    // Byte offset is StartIndex * 2 because each index is two bytes; StartIndex
                    // 300 begins at byte 600.
                    mesh.IndexBuffer.GetData(meshPart.StartIndex * 2, indexElements, 0,
                        meshPart.PrimitiveCount * 3);
                    // Don't forget that since we're looking at triangles, there are three indices per primitive.

                    // Now that we have the index data, collect it into a
                    // collection of TriangleVertexIndices
                    // Don't forget to add the currentIndex offset to each index value!
                    TriangleVertexIndices[] hardIndices = new TriangleVertexIndices[meshPart.PrimitiveCount];
                    for (int i = 0; i != hardIndices.Length; ++i)
                    {
                        // likely inverted
                        hardIndices[i].I0 = indexElements[i * 3 + 2] + currentIndex;
                        // Each triangle is written in reverse, flipping its winding, and offset
                        // past earlier parts: indices (0,1,2) with 40 vertices already gathered
                        // become (42,41,40).
                        hardIndices[i].I1 = indexElements[i * 3 + 1] + currentIndex;
                        hardIndices[i].I2 = indexElements[i * 3 + 0] + currentIndex;
                    }
                    indices.AddRange(hardIndices);
                }
            }
        }

        public override void ApplyEffects(BasicEffect effect)
        {
            // Every mesh of this object gets diffuse light grey 0.8.
            effect.DiffuseColor = Vector3.One * .8f;
        }

        public void SetColor(float r, float g, float b)
        {
            color.X = r;
            color.Y = g;
            color.Z = b;
        }
    }
}
