// Stand-in for the XNA Game Studio 3.1 content pipeline (Microsoft.Xna.Framework.Content.Pipeline.Processors):
// ModelProcessor (NodeContent to ModelContent), MaterialProcessor and EffectProcessor, and the
// importers of effects and FBX files.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content.Pipeline.Processors
{
    /// <summary>
    /// Every node of the tree becomes a bone (in depth-first order); every mesh becomes a model
    /// mesh with one part per geometry: its vertices packed (position first, then the channels,
    /// bone weights turned into BlendIndices and BlendWeight against the mesh's skeleton), its
    /// indices, and its material converted through ConvertMaterial.
    /// </summary>
    [ContentProcessor(DisplayName = "Model - XNA Framework")]
    public class ModelProcessor : ContentProcessor<NodeContent, ModelContent>
    {
        private Dictionary<MaterialContent, MaterialContent> convertedMaterials;

        /// <summary>
        /// No processor parameters are read here, unlike XNA's ModelProcessor, which also takes
        /// Scale, rotation, tangent-frame, winding-order and texture options and applies them to
        /// the scene and materials before building.
        /// </summary>
        public override ModelContent Process(NodeContent input, ContentProcessorContext context)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            convertedMaterials = new Dictionary<MaterialContent, MaterialContent>();
            ModelContent model = new ModelContent();
            Dictionary<NodeContent, ModelBoneContent> boneOfNode = new Dictionary<NodeContent, ModelBoneContent>();
            model.Root = AddBone(model, input, null, boneOfNode);

            foreach (KeyValuePair<NodeContent, ModelBoneContent> pair in boneOfNode)
            {
                MeshContent mesh = pair.Key as MeshContent;
                if (mesh != null)
                    model.Meshes.Add(ProcessMesh(mesh, pair.Value, context));
            }
            model.Meshes.Sort((a, b) => a.ParentBone.Index.CompareTo(b.ParentBone.Index));
            return model;
        }

        private static ModelBoneContent AddBone(ModelContent model, NodeContent node, ModelBoneContent parent,
            Dictionary<NodeContent, ModelBoneContent> boneOfNode)
        {
            ModelBoneContent bone = new ModelBoneContent();
            bone.Name = node.Name;
            bone.Transform = node.Transform;
            bone.Index = model.Bones.Count;
            bone.Parent = parent;
            model.Bones.Add(bone);
            boneOfNode.Add(node, bone);
            if (parent != null)
                parent.Children.Add(bone);
            foreach (NodeContent child in node.Children)
                AddBone(model, child, bone, boneOfNode);
            return bone;
        }

        private ModelMeshContent ProcessMesh(MeshContent mesh, ModelBoneContent bone, ContentProcessorContext context)
        {
            ModelMeshContent modelMesh = new ModelMeshContent();
            modelMesh.Name = mesh.Name;
            modelMesh.ParentBone = bone;
            modelMesh.SourceMesh = mesh;

            Vector3 center = Vector3.Zero;
            foreach (Vector3 p in mesh.Positions)
                center += p;
            if (mesh.Positions.Count > 0)
                center /= mesh.Positions.Count;
            float radius = 0;
            foreach (Vector3 p in mesh.Positions)
                radius = Math.Max(radius, Vector3.Distance(center, p));
            modelMesh.BoundingSphereCenter = center;
            modelMesh.BoundingSphereRadius = radius;

            foreach (GeometryContent geometry in mesh.Geometry)
            {
                ModelMeshPartContent part = new ModelMeshPartContent();
                part.VertexBuffer = PackVertices(geometry);
                part.IndexBuffer = new IndexCollection();
                part.IndexBuffer.AddRange(geometry.Indices);
                part.NumVertices = geometry.Vertices.VertexCount;
                part.PrimitiveCount = geometry.Indices.Count / 3;

                MaterialContent material = geometry.Material;
                if (material == null)
                    material = new BasicMaterialContent();
                MaterialContent converted;
                if (!convertedMaterials.TryGetValue(material, out converted))
                {
                    converted = ConvertMaterial(material, context);
                    convertedMaterials.Add(material, converted);
                }
                part.Material = converted;
                modelMesh.MeshParts.Add(part);
            }
            return modelMesh;
        }

        private static VertexBufferContent PackVertices(GeometryContent geometry)
        {
            VertexContent vertices = geometry.Vertices;
            List<string> usages = new List<string>();
            List<int> usageIndices = new List<int>();
            List<Func<int, float[]>> sources = new List<Func<int, float[]>>();

            IList<Vector3> positions = vertices.Positions;
            usages.Add("Position");
            usageIndices.Add(0);
            sources.Add(v => new float[] { positions[v].X, positions[v].Y, positions[v].Z });

            foreach (VertexChannel channel in vertices.Channels)
            {
                VertexChannel thisChannel = channel;
                string baseName = VertexChannelNames.DecodeBaseName(channel.Name);
                int usageIndex = VertexChannelNames.DecodeUsageIndex(channel.Name);
                // Bone weights are written here exactly as stored, and a vertex with more than
                // four of them is an error; XNA's ModelProcessor instead keeps the four largest
                // weights of each vertex and normalizes them to sum to one.
                if (channel.ElementType == typeof(BoneWeightCollection))
                {
                    Vector4[] indices;
                    Vector4[] weights;
                    ConvertWeights(geometry, channel, out indices, out weights);
                    usages.Add("BlendIndices");
                    usageIndices.Add(usageIndex);
                    sources.Add(v => ToFloats(indices[v]));
                    usages.Add("BlendWeight");
                    usageIndices.Add(usageIndex);
                    sources.Add(v => ToFloats(weights[v]));
                }
                else
                {
                    // Only float, Vector2, Vector3 and Vector4 channels can be packed here, so any
                    // other element type stops the build; XNA's processor also writes other vertex
                    // element types, such as Color.
                    if (ToFloats(DefaultOf(channel.ElementType)) == null)
                        throw new InvalidContentException("Vertex channel " + channel.Name + " has the unsupported type " + channel.ElementType.Name + ".");
                    usages.Add(baseName);
                    usageIndices.Add(usageIndex);
                    sources.Add(v => ToFloats(thisChannel[v] ?? DefaultOf(thisChannel.ElementType)));
                }
            }

            VertexBufferContent buffer = new VertexBufferContent();
            int offset = 0;
            for (int i = 0; i < usages.Count; i++)
            {
                int floatCount = vertices.VertexCount > 0 ? sources[i](0).Length : ToFloats(DefaultOf(typeof(Vector3))).Length;
                buffer.Elements.Add(new VertexElementContent { Usage = usages[i], UsageIndex = usageIndices[i], Offset = offset, FloatCount = floatCount });
                offset += floatCount * 4;
            }
            buffer.VertexStride = offset;

            MemoryStream data = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(data);
            for (int v = 0; v < vertices.VertexCount; v++)
                foreach (Func<int, float[]> source in sources)
                    foreach (float f in source(v))
                        writer.Write(f);
            writer.Flush();
            buffer.VertexData = data.ToArray();
            return buffer;
        }

        /// <summary>
        /// Bone names are looked up in the flattened skeleton of the mesh (MeshHelper.FindSkeleton);
        /// at most four weights per vertex.
        /// </summary>
        private static void ConvertWeights(GeometryContent geometry, VertexChannel channel, out Vector4[] indices, out Vector4[] weights)
        {
            BoneContent skeleton = MeshHelper.FindSkeleton(geometry.Parent);
            if (skeleton == null)
                throw new InvalidContentException("Mesh " + geometry.Parent.Name + " has bone weights but no skeleton.");
            Dictionary<string, int> boneIndices = new Dictionary<string, int>();
            IList<BoneContent> bones = MeshHelper.FlattenSkeleton(skeleton);
            for (int i = 0; i < bones.Count; i++)
            {
                if (bones[i].Name != null && !boneIndices.ContainsKey(bones[i].Name))
                    boneIndices.Add(bones[i].Name, i);
            }

            indices = new Vector4[channel.Count];
            weights = new Vector4[channel.Count];
            for (int v = 0; v < channel.Count; v++)
            {
                BoneWeightCollection collection = (BoneWeightCollection)channel[v];
                float[] idx = new float[4];
                float[] w = new float[4];
                if (collection != null)
                {
                    if (collection.Count > 4)
                        throw new InvalidContentException("Vertex " + v + " of mesh " + geometry.Parent.Name + " has more than four bone weights.");
                    for (int i = 0; i < collection.Count; i++)
                    {
                        int boneIndex;
                        if (!boneIndices.TryGetValue(collection[i].BoneName, out boneIndex))
                            throw new InvalidContentException("Mesh " + geometry.Parent.Name + " has a vertex bound to bone '" +
                                collection[i].BoneName + "', which is not in the skeleton '" + skeleton.Name + "'.");
                        idx[i] = boneIndex;
                        w[i] = collection[i].Weight;
                    }
                }
                indices[v] = new Vector4(idx[0], idx[1], idx[2], idx[3]);
                weights[v] = new Vector4(w[0], w[1], w[2], w[3]);
            }
        }

        private static object DefaultOf(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        private static float[] ToFloats(object value)
        {
            if (value is float) return new float[] { (float)value };
            if (value is Vector2) { Vector2 v = (Vector2)value; return new float[] { v.X, v.Y }; }
            if (value is Vector3) { Vector3 v = (Vector3)value; return new float[] { v.X, v.Y, v.Z }; }
            if (value is Vector4) { Vector4 v = (Vector4)value; return new float[] { v.X, v.Y, v.Z, v.W }; }
            return null;
        }

        protected virtual MaterialContent ConvertMaterial(MaterialContent material, ContentProcessorContext context)
        {
            return context.Convert<MaterialContent, MaterialContent>(material, "MaterialProcessor");
        }
    }

    /// <summary>
    /// Builds the effect of an effect material (EffectProcessor) into its own .xnb and points
    /// CompiledEffect at it. Textures stay references to their files: the stand-in builds no
    /// images, and ContentManager gives a blank placeholder for each.
    /// </summary>
    [ContentProcessor(DisplayName = "Material - XNA Framework")]
    public class MaterialProcessor : ContentProcessor<MaterialContent, MaterialContent>
    {
        public override MaterialContent Process(MaterialContent input, ContentProcessorContext context)
        {
            EffectMaterialContent effectMaterial = input as EffectMaterialContent;
            if (effectMaterial != null && effectMaterial.Effect != null)
                effectMaterial.CompiledEffect = context.BuildAsset<EffectContent, CompiledEffect>(effectMaterial.Effect, "EffectProcessor");
            return input;
        }
    }

    /// <summary>
    /// Gives its input unchanged, to be written as it is.
    /// </summary>
    [ContentProcessor(DisplayName = "No Processing Required")]
    public class PassThroughProcessor : ContentProcessor<object, object>
    {
        public override object Process(object input, ContentProcessorContext context)
        {
            return input;
        }
    }

    /// <summary>
    /// XNA's own effect compiler rests on Direct3D's shader compiler, which can't be had here: the
    /// stand-in keeps the effect source as the compiled code, as the fxc stand-in does.
    /// </summary>
    [ContentProcessor(DisplayName = "Effect - XNA Framework")]
    public class EffectProcessor : ContentProcessor<EffectContent, CompiledEffect>
    {
        public override CompiledEffect Process(EffectContent input, ContentProcessorContext context)
        {
            return new CompiledEffect(System.Text.Encoding.UTF8.GetBytes(input.EffectCode ?? ""), "");
        }
    }
}

namespace Microsoft.Xna.Framework.Content.Pipeline
{
    [ContentImporter(".fx", DisplayName = "Effect - XNA Framework", DefaultProcessor = "EffectProcessor")]
    public class EffectImporter : ContentImporter<EffectContent>
    {
        public override EffectContent Import(string filename, ContentImporterContext context)
        {
            EffectContent effect = new EffectContent();
            effect.Identity = new ContentIdentity(filename, "EffectImporter");
            effect.Name = Path.GetFileNameWithoutExtension(filename);
            effect.EffectCode = File.ReadAllText(filename);
            return effect;
        }
    }

    /// <summary>
    /// XNA's FBX importer rests on the Autodesk FBX SDK, a native host library that can't be had
    /// here: importing says so.
    /// </summary>
    [ContentImporter(".fbx", DisplayName = "Autodesk FBX - XNA Framework", DefaultProcessor = "ModelProcessor")]
    public class FbxImporter : ContentImporter<NodeContent>
    {
        public override NodeContent Import(string filename, ContentImporterContext context)
        {
            throw new InvalidContentException("FbxImporter can't import '" + filename +
                "': it needs the Autodesk FBX SDK, a native host library that is not available here.",
                new ContentIdentity(filename, "FbxImporter"));
        }
    }
}
