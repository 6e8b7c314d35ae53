// Stand-in for the XNA Framework 3.1 readers of models, effects and materials: each reads what the
// pipeline stand-in's ModelWriter, CompiledEffectWriter, BasicMaterialWriter and
// EffectMaterialWriter write. The parts of a mesh share one vertex and one index buffer.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// The code of a compiled effect: its length, then its bytes.
    /// </summary>
    internal sealed class EffectReader : ContentTypeReader<Effect>
    {
        protected internal override Effect Read(ContentReader input, Effect existingInstance)
        {
            int length = input.ReadInt32();
            Effect effect = new Effect(input.GraphicsDevice, input.ReadBytes(length), CompilerOptions.None, null);
            effect.Name = input.AssetName;
            return effect;
        }
    }

    /// <summary>
    /// A basic material: its texture reference.
    /// </summary>
    internal sealed class BasicEffectReader : ContentTypeReader<BasicEffect>
    {
        /// <summary>
        /// Only the texture is read, so colors, alpha and specular settings keep BasicEffect's
        /// defaults. XNA's material reader reads those too.
        /// </summary>
        protected internal override BasicEffect Read(ContentReader input, BasicEffect existingInstance)
        {
            BasicEffect effect = new BasicEffect(input.GraphicsDevice, null);
            effect.Texture = input.ReadExternalReference<Texture2D>();
            effect.TextureEnabled = effect.Texture != null;
            return effect;
        }
    }

    /// <summary>
    /// An effect material: a copy of its built effect, with the textures set on the parameters
    /// of their names.
    /// </summary>
    internal sealed class EffectMaterialReader : ContentTypeReader<Effect>
    {
        protected internal override Effect Read(ContentReader input, Effect existingInstance)
        {
            Effect shared = input.ReadExternalReference<Effect>();
            Effect effect = shared == null ? null : shared.Clone(input.GraphicsDevice);
            int count = input.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string parameter = input.ReadString();
                Texture2D texture = input.ReadExternalReference<Texture2D>();
                if (effect != null)
                    effect.Parameters[parameter].SetValue(texture);
            }
            return effect;
        }
    }

    internal sealed class ModelReader : ContentTypeReader<Model>
    {
        protected internal override Model Read(ContentReader input, Model existingInstance)
        {
            GraphicsDevice device = input.GraphicsDevice;

            int boneCount = input.ReadInt32();
            List<ModelBone> bones = new List<ModelBone>(boneCount);
            for (int i = 0; i < boneCount; i++)
            {
                string name = input.ReadObject<string>();
                bones.Add(new ModelBone(name, i, input.ReadMatrix()));
            }
            for (int i = 0; i < boneCount; i++)
            {
                input.ReadInt32();
                int children = input.ReadInt32();
                for (int c = 0; c < children; c++)
                    bones[i].AddChild(bones[input.ReadInt32()]);
            }

            int meshCount = input.ReadInt32();
            List<ModelMesh> meshes = new List<ModelMesh>(meshCount);
            for (int m = 0; m < meshCount; m++)
            {
                string name = input.ReadObject<string>();
                ModelBone parentBone = bones[input.ReadInt32()];
                BoundingSphere sphere = input.ReadBoundingSphere();
                int partCount = input.ReadInt32();

                List<byte> vertexData = new List<byte>();
                List<int> indexData = new List<int>();
                List<ModelMeshPart> parts = new List<ModelMeshPart>(partCount);
                for (int p = 0; p < partCount; p++)
                {
                    int stride = input.ReadInt32();
                    int elementCount = input.ReadInt32();
                    VertexElement[] elements = new VertexElement[elementCount];
                    for (int e = 0; e < elementCount; e++)
                    {
                        VertexElementUsage usage = (VertexElementUsage)Enum.Parse(typeof(VertexElementUsage), input.ReadString());
                        byte usageIndex = (byte)input.ReadInt32();
                        short offset = (short)input.ReadInt32();
                        int floats = input.ReadInt32();
                        // Only float formats come out: 1, 2 or 3 floats give Single, Vector2 or
                        // Vector3, and any other count gives Vector4. XNA reads the element format
                        // itself, so it can also give Color or packed formats.
                        VertexElementFormat format = floats == 1 ? VertexElementFormat.Single
                            : floats == 2 ? VertexElementFormat.Vector2
                            : floats == 3 ? VertexElementFormat.Vector3 : VertexElementFormat.Vector4;
                        elements[e] = new VertexElement(0, offset, format, VertexElementMethod.Default, usage, usageIndex);
                    }
                    int numVertices = input.ReadInt32();
                    int streamOffset = vertexData.Count;
                    vertexData.AddRange(input.ReadBytes(input.ReadInt32()));
                    int startIndex = indexData.Count;
                    int indexCount = input.ReadInt32();
                    for (int i = 0; i < indexCount; i++)
                        indexData.Add(input.ReadInt32());
                    int primitiveCount = input.ReadInt32();

                    ModelMeshPart part = new ModelMeshPart(streamOffset, 0, numVertices, startIndex, primitiveCount, stride,
                        new VertexDeclaration(device, elements), null);
                    input.ReadSharedResource<Effect>(effect => part.Effect = effect);
                    parts.Add(part);
                }

                VertexBuffer vertexBuffer = new VertexBuffer(device, vertexData.Count, BufferUsage.None);
                if (vertexData.Count > 0)
                    vertexBuffer.SetData(vertexData.ToArray());
                bool sixteenBits = indexData.TrueForAll(i => i <= ushort.MaxValue);
                IndexBuffer indexBuffer;
                if (sixteenBits)
                {
                    indexBuffer = new IndexBuffer(device, indexData.Count * 2, BufferUsage.None, IndexElementSize.SixteenBits);
                    if (indexData.Count > 0)
                        indexBuffer.SetData(indexData.ConvertAll(i => (short)i).ToArray());
                }
                else
                {
                    indexBuffer = new IndexBuffer(device, indexData.Count * 4, BufferUsage.None, IndexElementSize.ThirtyTwoBits);
                    indexBuffer.SetData(indexData.ToArray());
                }
                meshes.Add(new ModelMesh(name, parentBone, sphere, vertexBuffer, indexBuffer, parts));
            }

            int root = input.ReadInt32();
            Model model = new Model(bones, meshes);
            model.Root = bones[root];
            model.Name = input.AssetName;
            model.Tag = input.ReadObject<object>();
            return model;
        }
    }
}
