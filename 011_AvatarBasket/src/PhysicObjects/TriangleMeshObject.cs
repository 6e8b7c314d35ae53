using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Physics;
using JigLibX.Collision;
using JigLibX.Geometry;

namespace AvatarBasket.PhysicObjects
{
    /// <summary>
    /// Objeto fisico fijo cuya colision son todos los triangulos de un modelo (la cancha, la
    /// canasta y el escenario).
    /// </summary>
    public class TriangleMeshObject : PhysicObject
    {
        private TriangleMesh triangleMesh;

        public TriangleMeshObject(Game game, Model model, Matrix orientation, Vector3 position)
            : base(game)
        {
            body = new Body();
            collision = new CollisionSkin(body);

            triangleMesh = new TriangleMesh();

            List<Vector3> vertices = new List<Vector3>();
            List<TriangleVertexIndices> indices = new List<TriangleVertexIndices>();

            // sacar los triangulos del modelo
            ExtractData(vertices, indices, model);

            triangleMesh.CreateMesh(vertices, indices, 4, 1.0f);

            collision.AddPrimitive(triangleMesh, new MaterialProperties(0.8f, 0.7f, 0.6f));

            body.CollisionSkin = collision;
            Vector3 com = SetMass(10f);
            body.MoveTo(position + com, orientation);

            // la malla no se mueve: solo su piel entra en el sistema de colisiones
            PhysicsSystem.CurrentPhysicsSystem.CollisionSystem.AddCollisionSkin(collision);
        }

        /// <summary>
        /// Saca los vertices (en espacio del modelo) y los triangulos de todas las partes del modelo
        /// </summary>
        private void ExtractData(List<Vector3> vertices, List<TriangleVertexIndices> indices, Model model)
        {
            Matrix[] boneTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(boneTransforms);

            foreach (ModelMesh mesh in model.Meshes)
            {
                Matrix boneTransform = boneTransforms[mesh.ParentBone.Index];

                foreach (ModelMeshPart meshPart in mesh.MeshParts)
                {
                    int currentIndex = vertices.Count;
                    // la posicion va al principio de cada vertice
                    Vector3[] vertexData = new Vector3[meshPart.NumVertices];
                    mesh.VertexBuffer.GetData(meshPart.StreamOffset + meshPart.BaseVertex * meshPart.VertexStride,
                        vertexData, 0, meshPart.NumVertices, meshPart.VertexStride);

                    for (int i = 0; i != vertexData.Length; ++i)
                        Vector3.Transform(ref vertexData[i], ref boneTransform, out vertexData[i]);
                    vertices.AddRange(vertexData);

                    ushort[] indexElements = new ushort[meshPart.PrimitiveCount * 3];
                    mesh.IndexBuffer.GetData(meshPart.StartIndex * 2, indexElements, 0, meshPart.PrimitiveCount * 3);

                    // los triangulos de XNA van en el sentido de las agujas del reloj: se invierten
                    TriangleVertexIndices[] hardIndices = new TriangleVertexIndices[meshPart.PrimitiveCount];
                    for (int i = 0; i != hardIndices.Length; ++i)
                    {
                        hardIndices[i].I0 = indexElements[i * 3 + 2] + currentIndex;
                        hardIndices[i].I1 = indexElements[i * 3 + 1] + currentIndex;
                        hardIndices[i].I2 = indexElements[i * 3 + 0] + currentIndex;
                    }
                    indices.AddRange(hardIndices);
                }
            }
        }
    }
}
