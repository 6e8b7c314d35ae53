/*
 * Renderable wrapper around a content-loaded model. The constructor merges the bounding spheres of
 * all meshes into ModelBound. Bind and Render use only the first part of the first mesh. Bind sets
 * vertex stream 0, the vertex declaration and the index buffer, and Render draws that part as an
 * indexed triangle list.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics {
	public class GraphicsEntity : IRenderable, IDisposable {
		private readonly Model _model;

		public GraphicsEntity(string modelAssetName) {
			_model = Renderer.Singleton.Content.Load<Model>(modelAssetName);
		    // first becomes true once the first mesh's sphere has seeded ModelBound, and each
		    // later sphere is merged in. A model with no meshes leaves ModelBound at its default.
		    bool first = false;
		    foreach (ModelMesh mesh in _model.Meshes) {
		        if (first) {
                    ModelBound = BoundingSphere.CreateMerged(ModelBound, mesh.BoundingSphere);
		        } else {
		            first = true;
		            ModelBound = mesh.BoundingSphere;
		        }
		    }
		}	

		public void Dispose() { }

		public Matrix WorldMatrix { get; set; }
		public BoundingSphere ModelBound { get; protected set; }

		public virtual void Update(float totalTime) { }
		
		public virtual void Bind(RenderPass pass) {
			ModelMesh mesh = _model.Meshes[0];
            ModelMeshPart part = mesh.MeshParts[0];
            Renderer.Singleton.Device.Vertices[0]
                .SetSource(mesh.VertexBuffer, part.StreamOffset, part.VertexStride);
            Renderer.Singleton.Device.VertexDeclaration = part.VertexDeclaration;
            Renderer.Singleton.Device.Indices = mesh.IndexBuffer;
		}
		
		public virtual void Render(RenderPass pass) {
            ModelMeshPart part = _model.Meshes[0].MeshParts[0];
			Renderer.Singleton.Device.DrawIndexedPrimitives(PrimitiveType.TriangleList,
                                                      part.BaseVertex, 0, part.NumVertices,
                                                      part.StartIndex, part.PrimitiveCount);
		}
        
		public virtual void Unbind(RenderPass pass) { }
	}
}
