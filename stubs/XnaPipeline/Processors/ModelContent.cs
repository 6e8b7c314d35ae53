// Stand-in for the XNA Game Studio 3.1 content pipeline (Microsoft.Xna.Framework.Content.Pipeline.Processors):
// the processed model (bones, meshes, parts with packed vertices) that ModelProcessor makes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace Microsoft.Xna.Framework.Content.Pipeline.Processors
{
    public sealed class ModelBoneContent
    {
        private readonly List<ModelBoneContent> children = new List<ModelBoneContent>();

        public string Name { get; set; }
        public int Index { get; set; }
        public ModelBoneContent Parent { get; set; }
        public Matrix Transform { get; set; }
        public List<ModelBoneContent> Children { get { return children; } }
    }

    /// <summary>
    /// One element of a packed vertex: a usage such as "Position" or "BlendWeight", its usage
    /// index, its offset in bytes and its size in floats.
    /// </summary>
    public sealed class VertexElementContent
    {
        public string Usage { get; set; }
        public int UsageIndex { get; set; }
        public int Offset { get; set; }
        public int FloatCount { get; set; }
    }

    /// <summary>
    /// Vertices packed as little-endian floats, VertexStride bytes each.
    /// </summary>
    public sealed class VertexBufferContent : ContentItem
    {
        private readonly List<VertexElementContent> elements = new List<VertexElementContent>();

        public List<VertexElementContent> Elements { get { return elements; } }
        public int VertexStride { get; set; }
        public byte[] VertexData { get; set; }
    }

    public sealed class ModelMeshPartContent
    {
        public VertexBufferContent VertexBuffer { get; set; }
        public IndexCollection IndexBuffer { get; set; }
        public int NumVertices { get; set; }
        public int PrimitiveCount { get; set; }
        public MaterialContent Material { get; set; }
    }

    public sealed class ModelMeshContent
    {
        private readonly List<ModelMeshPartContent> meshParts = new List<ModelMeshPartContent>();

        public string Name { get; set; }
        public ModelBoneContent ParentBone { get; set; }
        public MeshContent SourceMesh { get; set; }
        public Vector3 BoundingSphereCenter { get; set; }
        public float BoundingSphereRadius { get; set; }
        public List<ModelMeshPartContent> MeshParts { get { return meshParts; } }
    }

    public sealed class ModelContent
    {
        private readonly List<ModelBoneContent> bones = new List<ModelBoneContent>();
        private readonly List<ModelMeshContent> meshes = new List<ModelMeshContent>();

        public List<ModelBoneContent> Bones { get { return bones; } }
        public List<ModelMeshContent> Meshes { get { return meshes; } }
        public ModelBoneContent Root { get; set; }
        public object Tag { get; set; }
    }
}
