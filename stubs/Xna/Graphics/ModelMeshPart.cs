// Stand-in for the XNA Framework 3.1 ModelMeshPart and ModelMeshPartCollection.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class ModelMeshPart
    {
        Effect effect;

        /// <summary>
        /// Public here; in XNA, mesh parts come only from loaded models.
        /// </summary>
        public ModelMeshPart(int streamOffset, int baseVertex, int numVertices, int startIndex, int primitiveCount, int vertexStride, VertexDeclaration vertexDeclaration, Effect effect)
        {
            StreamOffset = streamOffset;
            BaseVertex = baseVertex;
            NumVertices = numVertices;
            StartIndex = startIndex;
            PrimitiveCount = primitiveCount;
            VertexStride = vertexStride;
            VertexDeclaration = vertexDeclaration;
            this.effect = effect;
        }

        internal ModelMesh Mesh { get; set; }

        public int StreamOffset { get; private set; }
        public int BaseVertex { get; private set; }
        public int NumVertices { get; private set; }
        public int StartIndex { get; private set; }
        public int PrimitiveCount { get; private set; }
        public int VertexStride { get; private set; }
        public VertexDeclaration VertexDeclaration { get; private set; }

        public Effect Effect
        {
            get { return effect; }
            set
            {
                effect = value;
                if (Mesh != null) Mesh.RefreshEffects();
            }
        }
    }

    public sealed class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
    {
        public ModelMeshPartCollection(IList<ModelMeshPart> list) : base(list) { }
    }
}
