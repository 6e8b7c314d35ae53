// Stand-in for the XNA Game Studio 3.1 content pipeline (Microsoft.Xna.Framework.Content.Pipeline.Graphics):
// the node tree an importer gives a processor: nodes, bones, meshes and their geometry.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Content.Pipeline.Graphics
{
    public class NodeContent : ContentItem
    {
        private readonly NodeContentCollection children;
        private readonly AnimationContentDictionary animations = new AnimationContentDictionary();

        public NodeContent()
        {
            children = new NodeContentCollection(this);
            Transform = Matrix.Identity;
        }

        public NodeContent Parent { get; set; }
        public NodeContentCollection Children { get { return children; } }
        public AnimationContentDictionary Animations { get { return animations; } }
        public Matrix Transform { get; set; }

        /// <summary>
        /// The transform to the root: this node's own, then its parents'.
        /// </summary>
        public Matrix AbsoluteTransform
        {
            get
            {
                if (Parent == null)
                    return Transform;
                return Transform * Parent.AbsoluteTransform;
            }
        }
    }

    /// <summary>
    /// Children of a node; adding a child sets its Parent, removing clears it.
    /// </summary>
    public sealed class NodeContentCollection : Collection<NodeContent>
    {
        private readonly NodeContent parent;

        internal NodeContentCollection(NodeContent parent)
        {
            this.parent = parent;
        }

        protected override void InsertItem(int index, NodeContent item)
        {
            item.Parent = parent;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, NodeContent item)
        {
            this[index].Parent = null;
            item.Parent = parent;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (NodeContent child in this)
                child.Parent = null;
            base.ClearItems();
        }
    }

    public class BoneContent : NodeContent
    {
    }

    public class MeshContent : NodeContent
    {
        private readonly PositionCollection positions = new PositionCollection();
        private readonly GeometryContentCollection geometry;

        public MeshContent()
        {
            geometry = new GeometryContentCollection(this);
        }

        public PositionCollection Positions { get { return positions; } }
        public GeometryContentCollection Geometry { get { return geometry; } }
    }

    public sealed class PositionCollection : Collection<Vector3>
    {
    }

    public sealed class IndexCollection : Collection<int>
    {
        public void AddRange(IEnumerable<int> indices)
        {
            foreach (int index in indices)
                Add(index);
        }
    }

    public sealed class GeometryContentCollection : Collection<GeometryContent>
    {
        private readonly MeshContent parent;

        internal GeometryContentCollection(MeshContent parent)
        {
            this.parent = parent;
        }

        protected override void InsertItem(int index, GeometryContent item)
        {
            item.Parent = parent;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }
    }

    /// <summary>
    /// One batch of triangles of a mesh sharing a material: vertices (position indices into the
    /// mesh's positions, plus channels) and a triangle list of vertex indices.
    /// </summary>
    public class GeometryContent : ContentItem
    {
        private readonly VertexContent vertices;
        private readonly IndexCollection indices = new IndexCollection();

        public GeometryContent()
        {
            vertices = new VertexContent(this);
        }

        public MeshContent Parent { get; set; }
        public MaterialContent Material { get; set; }
        public VertexContent Vertices { get { return vertices; } }
        public IndexCollection Indices { get { return indices; } }
    }

    public sealed class VertexContent
    {
        private readonly GeometryContent geometry;
        private readonly IndexCollection positionIndices = new IndexCollection();
        private readonly VertexChannelCollection channels;

        internal VertexContent(GeometryContent geometry)
        {
            this.geometry = geometry;
            channels = new VertexChannelCollection(this);
        }

        public IndexCollection PositionIndices { get { return positionIndices; } }
        public VertexChannelCollection Channels { get { return channels; } }
        public int VertexCount { get { return positionIndices.Count; } }

        /// <summary>
        /// The position of every vertex, looked up in the mesh's positions.
        /// </summary>
        public IList<Vector3> Positions
        {
            get
            {
                List<Vector3> result = new List<Vector3>();
                foreach (int index in positionIndices)
                    result.Add(geometry.Parent.Positions[index]);
                return result;
            }
        }

        /// <summary>
        /// Adds a vertex at a mesh position; every channel gets a default value for it.
        /// </summary>
        public int Add(int positionIndex)
        {
            positionIndices.Add(positionIndex);
            foreach (VertexChannel channel in channels)
                channel.AddDefault();
            return positionIndices.Count - 1;
        }
    }
}
