// Stand-in for the XNA Game Studio 3.1 content pipeline
// (Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler): the built-in writers of
// primitive, maths, collection, model, material and effect content. Each names its runtime reader
// in stubs/Xna (Microsoft.Xna.Framework.Content), which reads exactly what it writes.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler
{
    /// <summary>
    /// The built-in runtime readers are internal to stubs/Xna, as in XNA: they are named, and
    /// ContentManager resolves the names.
    /// </summary>
    internal static class RuntimeReaders
    {
        public static string Name(string reader, params Type[] arguments)
        {
            string name = "Microsoft.Xna.Framework.Content." + reader;
            if (arguments.Length > 0)
            {
                string[] names = Array.ConvertAll(arguments, a => "[" + a.AssemblyQualifiedName + "]");
                name += "[" + string.Join(",", names) + "]";
            }
            return name + ", Microsoft.Xna.Framework";
        }
    }

    [ContentTypeWriter]
    internal class ColorWriter : ContentTypeWriter<Color>
    {
        protected internal override void Write(ContentWriter output, Color value) { output.Write(value); }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("ColorReader"); }
    }

    [ContentTypeWriter]
    internal class Int32Writer : ContentTypeWriter<int>
    {
        protected internal override void Write(ContentWriter output, int value) { output.Write(value); }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("Int32Reader"); }
    }

    [ContentTypeWriter]
    internal class SingleWriter : ContentTypeWriter<float>
    {
        protected internal override void Write(ContentWriter output, float value) { output.Write(value); }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("SingleReader"); }
    }

    [ContentTypeWriter]
    internal class BooleanWriter : ContentTypeWriter<bool>
    {
        protected internal override void Write(ContentWriter output, bool value) { output.Write(value); }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("BooleanReader"); }
    }

    [ContentTypeWriter]
    internal class StringWriter : ContentTypeWriter<string>
    {
        protected internal override void Write(ContentWriter output, string value) { output.Write(value); }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("StringReader"); }
    }

    [ContentTypeWriter]
    internal class Vector2Writer : ContentTypeWriter<Vector2>
    {
        protected internal override void Write(ContentWriter output, Vector2 value) { output.Write(value); }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("Vector2Reader"); }
    }

    [ContentTypeWriter]
    internal class Vector3Writer : ContentTypeWriter<Vector3>
    {
        protected internal override void Write(ContentWriter output, Vector3 value) { output.Write(value); }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("Vector3Reader"); }
    }

    [ContentTypeWriter]
    internal class Vector4Writer : ContentTypeWriter<Vector4>
    {
        protected internal override void Write(ContentWriter output, Vector4 value) { output.Write(value); }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("Vector4Reader"); }
    }

    [ContentTypeWriter]
    internal class QuaternionWriter : ContentTypeWriter<Quaternion>
    {
        protected internal override void Write(ContentWriter output, Quaternion value) { output.Write(value); }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("QuaternionReader"); }
    }

    [ContentTypeWriter]
    internal class MatrixWriter : ContentTypeWriter<Matrix>
    {
        protected internal override void Write(ContentWriter output, Matrix value) { output.Write(value); }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("MatrixReader"); }
    }

    /// <summary>
    /// Count, then every element as an object.
    /// </summary>
    internal class ListWriter<T> : ContentTypeWriter<List<T>>
    {
        protected internal override void Write(ContentWriter output, List<T> value)
        {
            output.Write(value.Count);
            foreach (T item in value)
                output.WriteObject(item);
        }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("ListReader`1", typeof(T)); }
    }

    internal class ArrayWriter<T> : ContentTypeWriter<T[]>
    {
        protected internal override void Write(ContentWriter output, T[] value)
        {
            output.Write(value.Length);
            foreach (T item in value)
                output.WriteObject(item);
        }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("ArrayReader`1", typeof(T)); }
    }

    /// <summary>
    /// Count, then every key and value as objects.
    /// </summary>
    internal class DictionaryWriter<TKey, TValue> : ContentTypeWriter<Dictionary<TKey, TValue>>
    {
        protected internal override void Write(ContentWriter output, Dictionary<TKey, TValue> value)
        {
            output.Write(value.Count);
            foreach (KeyValuePair<TKey, TValue> pair in value)
            {
                output.WriteObject(pair.Key);
                output.WriteObject(pair.Value);
            }
        }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("DictionaryReader`2", typeof(TKey), typeof(TValue)); }
    }

    /// <summary>
    /// The code of a compiled effect: its length, then its bytes.
    /// </summary>
    [ContentTypeWriter]
    internal class CompiledEffectWriter : ContentTypeWriter<CompiledEffect>
    {
        protected internal override void Write(ContentWriter output, CompiledEffect value)
        {
            byte[] code = value.GetEffectCode() ?? new byte[0];
            output.Write(code.Length);
            output.Write(code);
        }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("EffectReader"); }
    }

    /// <summary>
    /// A basic material becomes a BasicEffect: its texture reference.
    /// </summary>
    [ContentTypeWriter]
    internal class BasicMaterialWriter : ContentTypeWriter<BasicMaterialContent>
    {
        protected internal override void Write(ContentWriter output, BasicMaterialContent value)
        {
            output.WriteExternalReference(value.Texture);
        }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("BasicEffectReader"); }
    }

    /// <summary>
    /// An effect material becomes its effect: the built effect's reference, then the textures by
    /// parameter name.
    /// </summary>
    [ContentTypeWriter]
    internal class EffectMaterialWriter : ContentTypeWriter<EffectMaterialContent>
    {
        protected internal override void Write(ContentWriter output, EffectMaterialContent value)
        {
            output.WriteExternalReference(value.CompiledEffect);
            output.Write(value.Textures.Count);
            foreach (KeyValuePair<string, ExternalReference<TextureContent>> texture in value.Textures)
            {
                output.Write(texture.Key);
                output.WriteExternalReference(texture.Value);
            }
        }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("EffectMaterialReader"); }
    }

    /// <summary>
    /// Bones (name, transform, parent, children), meshes (name, parent bone, bounding sphere,
    /// parts: vertex elements, vertex data, indices, primitive count, material as a shared
    /// resource), the root bone and the tag.
    /// </summary>
    [ContentTypeWriter]
    internal class ModelWriter : ContentTypeWriter<ModelContent>
    {
        protected internal override void Write(ContentWriter output, ModelContent value)
        {
            output.Write(value.Bones.Count);
            foreach (ModelBoneContent bone in value.Bones)
            {
                output.WriteObject(bone.Name);
                output.Write(bone.Transform);
            }
            foreach (ModelBoneContent bone in value.Bones)
            {
                // The parent is written as a plain int, with -1 for no parent, and child indices
                // as ints. XNA's model writer instead writes each bone reference as a byte or an
                // int, depending on the bone count, with 0 for no bone.
                output.Write(bone.Parent == null ? -1 : bone.Parent.Index);
                output.Write(bone.Children.Count);
                foreach (ModelBoneContent child in bone.Children)
                    output.Write(child.Index);
            }

            output.Write(value.Meshes.Count);
            foreach (ModelMeshContent mesh in value.Meshes)
            {
                output.WriteObject(mesh.Name);
                output.Write(mesh.ParentBone.Index);
                output.Write(mesh.BoundingSphereCenter);
                output.Write(mesh.BoundingSphereRadius);
                output.Write(mesh.MeshParts.Count);
                foreach (ModelMeshPartContent part in mesh.MeshParts)
                {
                    // Each part's vertex layout, vertex bytes and indices are written inline here.
                    // XNA's model writer writes a mesh's vertex and index buffers as separate
                    // objects and gives each part offsets into them.
                    output.Write(part.VertexBuffer.VertexStride);
                    output.Write(part.VertexBuffer.Elements.Count);
                    foreach (VertexElementContent element in part.VertexBuffer.Elements)
                    {
                        output.Write(element.Usage);
                        output.Write(element.UsageIndex);
                        output.Write(element.Offset);
                        output.Write(element.FloatCount);
                    }
                    output.Write(part.NumVertices);
                    output.Write(part.VertexBuffer.VertexData.Length);
                    output.Write(part.VertexBuffer.VertexData);
                    output.Write(part.IndexBuffer.Count);
                    foreach (int index in part.IndexBuffer)
                        output.Write(index);
                    output.Write(part.PrimitiveCount);
                    output.WriteSharedResource(part.Material);
                }
            }
            output.Write(value.Root.Index);
            output.WriteObject(value.Tag);
        }
        public override string GetRuntimeReader(TargetPlatform targetPlatform) { return RuntimeReaders.Name("ModelReader"); }
    }
}
