// Stand-in for the XNA Game Studio 3.1 content pipeline (Microsoft.Xna.Framework.Content.Pipeline.Graphics):
// MeshBuilder, which builds a MeshContent triangle by triangle, and MeshHelper.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Content.Pipeline.Graphics
{
    /// <summary>
    /// Positions are created first; then each triangle vertex takes the channel values set before
    /// it. Vertices are grouped into one GeometryContent per material, and identical vertices
    /// (same position and channel values) are shared when the mesh is finished.
    /// </summary>
    public sealed class MeshBuilder
    {
        private readonly MeshContent mesh;
        private readonly List<string> channelNames = new List<string>();
        private readonly List<Type> channelTypes = new List<Type>();
        private readonly List<object> channelData = new List<object>();
        private readonly Dictionary<MaterialContent, GeometryContent> geometryByMaterial = new Dictionary<MaterialContent, GeometryContent>();
        private MaterialContent material;
        private GeometryContent noMaterialGeometry;
        private bool finished;

        private MeshBuilder(string name)
        {
            mesh = new MeshContent();
            mesh.Name = name;
            MergePositionTolerance = 0.0f;
        }

        public static MeshBuilder StartMesh(string name)
        {
            return new MeshBuilder(name);
        }

        public bool MergeDuplicatePositions { get; set; }
        public float MergePositionTolerance { get; set; }
        public bool SwapWindingOrder { get; set; }

        public void SetMaterial(MaterialContent material)
        {
            this.material = material;
        }

        public int CreatePosition(float x, float y, float z)
        {
            return CreatePosition(new Vector3(x, y, z));
        }

        public int CreatePosition(Vector3 pos)
        {
            if (MergeDuplicatePositions)
            {
                for (int i = 0; i < mesh.Positions.Count; i++)
                {
                    if (Vector3.Distance(mesh.Positions[i], pos) <= MergePositionTolerance)
                        return i;
                }
            }
            mesh.Positions.Add(pos);
            return mesh.Positions.Count - 1;
        }

        public int CreateVertexChannel<T>(string usage)
        {
            // This stub refuses new channels only once the mesh is finished; XNA also refuses them
            // after the first triangle vertex is added.
            if (finished)
                throw new InvalidOperationException("The mesh is finished.");
            channelNames.Add(usage);
            channelTypes.Add(typeof(T));
            channelData.Add(default(T));
            return channelNames.Count - 1;
        }

        public void SetVertexChannelData(int vertexDataIndex, object channelData)
        {
            this.channelData[vertexDataIndex] = channelData;
        }

        public void AddTriangleVertex(int indexIntoVertexCollection)
        {
            if (indexIntoVertexCollection < 0 || indexIntoVertexCollection >= mesh.Positions.Count)
                throw new ArgumentOutOfRangeException("indexIntoVertexCollection");

            GeometryContent geometry = CurrentGeometry();
            int vertex = geometry.Vertices.Add(indexIntoVertexCollection);
            for (int i = 0; i < channelNames.Count; i++)
                geometry.Vertices.Channels[channelNames[i]][vertex] = channelData[i];
            geometry.Indices.Add(vertex);
        }

        private GeometryContent CurrentGeometry()
        {
            GeometryContent geometry;
            if (material == null)
                geometry = noMaterialGeometry;
            else
                geometryByMaterial.TryGetValue(material, out geometry);

            if (geometry == null)
            {
                geometry = new GeometryContent();
                geometry.Material = material;
                mesh.Geometry.Add(geometry);
                for (int i = 0; i < channelNames.Count; i++)
                {
                    typeof(VertexChannelCollection).GetMethod("Add").MakeGenericMethod(channelTypes[i])
                        .Invoke(geometry.Vertices.Channels, new object[] { channelNames[i], null });
                }
                if (material == null)
                    noMaterialGeometry = geometry;
                else
                    geometryByMaterial[material] = geometry;
            }
            return geometry;
        }

        /// <summary>
        /// Checks every geometry holds whole triangles and shares identical vertices.
        /// </summary>
        public MeshContent FinishMesh()
        {
            finished = true;
            foreach (GeometryContent geometry in mesh.Geometry)
            {
                if (geometry.Indices.Count % 3 != 0)
                    throw new InvalidContentException("Mesh " + mesh.Name + " has a triangle with fewer than three vertices.");
                if (SwapWindingOrder)
                {
                    for (int i = 0; i < geometry.Indices.Count; i += 3)
                    {
                        int first = geometry.Indices[i];
                        geometry.Indices[i] = geometry.Indices[i + 2];
                        geometry.Indices[i + 2] = first;
                    }
                }
                MeshHelper.MergeDuplicateVertices(geometry);
            }
            return mesh;
        }
    }

    public static class MeshHelper
    {
        /// <summary>
        /// The root bone of the skeleton that serves a node: the first bone among the node's
        /// children, else among its parent's children, and so on up the tree. Null when there is none.
        /// </summary>
        public static BoneContent FindSkeleton(NodeContent node)
        {
            for (NodeContent current = node; current != null; current = current.Parent)
            {
                BoneContent bone = current as BoneContent;
                if (bone != null)
                {
                    while (bone.Parent is BoneContent)
                        bone = (BoneContent)bone.Parent;
                    return bone;
                }
                foreach (NodeContent child in current.Children)
                {
                    if (child is BoneContent)
                        return (BoneContent)child;
                }
            }
            return null;
        }

        /// <summary>
        /// The bones of a skeleton, each before its children (depth first, in child order).
        /// </summary>
        public static IList<BoneContent> FlattenSkeleton(BoneContent skeleton)
        {
            if (skeleton == null)
                throw new ArgumentNullException("skeleton");
            List<BoneContent> bones = new List<BoneContent>();
            AddBones(skeleton, bones);
            return bones;
        }

        private static void AddBones(BoneContent bone, List<BoneContent> bones)
        {
            bones.Add(bone);
            foreach (NodeContent child in bone.Children)
            {
                BoneContent childBone = child as BoneContent;
                if (childBone != null)
                    AddBones(childBone, bones);
            }
        }

        /// <summary>
        /// Vertices with the same position index and equal channel values become one.
        /// </summary>
        public static void MergeDuplicateVertices(GeometryContent geometry)
        {
            VertexContent vertices = geometry.Vertices;
            int count = vertices.VertexCount;
            int[] remap = new int[count];
            List<int> kept = new List<int>();
            Dictionary<string, int> seen = new Dictionary<string, int>();
            for (int v = 0; v < count; v++)
            {
                System.Text.StringBuilder key = new System.Text.StringBuilder();
                key.Append(vertices.PositionIndices[v]);
                foreach (VertexChannel channel in vertices.Channels)
                {
                    object value = channel[v];
                    key.Append('|');
                    // Reference types other than strings are told apart by identity.
                    if (value == null || value is ValueType || value is string)
                        key.Append(value);
                    else
                        key.Append('#').Append(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(value));
                }
                int existing;
                if (seen.TryGetValue(key.ToString(), out existing))
                    remap[v] = existing;
                else
                {
                    remap[v] = kept.Count;
                    seen.Add(key.ToString(), kept.Count);
                    kept.Add(v);
                }
            }
            if (kept.Count == count)
                return;

            List<int> positions = new List<int>();
            foreach (int v in kept)
                positions.Add(vertices.PositionIndices[v]);
            List<List<object>> channelValues = new List<List<object>>();
            foreach (VertexChannel channel in vertices.Channels)
            {
                List<object> values = new List<object>();
                foreach (int v in kept)
                    values.Add(channel[v]);
                channelValues.Add(values);
            }
            vertices.PositionIndices.Clear();
            foreach (int p in positions)
                vertices.PositionIndices.Add(p);
            int c = 0;
            foreach (VertexChannel channel in vertices.Channels)
            {
                channel.Truncate(kept.Count);
                for (int v = 0; v < kept.Count; v++)
                    channel[v] = channelValues[c][v];
                c++;
            }
            for (int i = 0; i < geometry.Indices.Count; i++)
                geometry.Indices[i] = remap[geometry.Indices[i]];
        }
    }
}
