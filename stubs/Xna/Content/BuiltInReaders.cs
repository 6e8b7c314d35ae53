// Stand-in for the XNA Framework 3.1 built-in content type readers of primitives, maths types and
// collections: each reads what the pipeline stand-in's matching writer writes (lists, arrays and
// dictionaries: an int32 count, then every element, key and value as an object).
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Content
{
    internal sealed class Int32Reader : ContentTypeReader<int>
    {
        protected internal override int Read(ContentReader input, int existingInstance) { return input.ReadInt32(); }
    }

    internal sealed class SingleReader : ContentTypeReader<float>
    {
        protected internal override float Read(ContentReader input, float existingInstance) { return input.ReadSingle(); }
    }

    internal sealed class BooleanReader : ContentTypeReader<bool>
    {
        protected internal override bool Read(ContentReader input, bool existingInstance) { return input.ReadBoolean(); }
    }

    internal sealed class StringReader : ContentTypeReader<string>
    {
        protected internal override string Read(ContentReader input, string existingInstance) { return input.ReadString(); }
    }

    internal sealed class Vector2Reader : ContentTypeReader<Vector2>
    {
        protected internal override Vector2 Read(ContentReader input, Vector2 existingInstance) { return input.ReadVector2(); }
    }

    internal sealed class Vector3Reader : ContentTypeReader<Vector3>
    {
        protected internal override Vector3 Read(ContentReader input, Vector3 existingInstance) { return input.ReadVector3(); }
    }

    internal sealed class Vector4Reader : ContentTypeReader<Vector4>
    {
        protected internal override Vector4 Read(ContentReader input, Vector4 existingInstance) { return input.ReadVector4(); }
    }

    internal sealed class QuaternionReader : ContentTypeReader<Quaternion>
    {
        protected internal override Quaternion Read(ContentReader input, Quaternion existingInstance) { return input.ReadQuaternion(); }
    }

    internal sealed class MatrixReader : ContentTypeReader<Matrix>
    {
        protected internal override Matrix Read(ContentReader input, Matrix existingInstance) { return input.ReadMatrix(); }
    }

    internal sealed class ColorReader : ContentTypeReader<Microsoft.Xna.Framework.Graphics.Color>
    {
        protected internal override Microsoft.Xna.Framework.Graphics.Color Read(ContentReader input, Microsoft.Xna.Framework.Graphics.Color existingInstance) { return input.ReadColor(); }
    }

    internal sealed class ListReader<T> : ContentTypeReader<List<T>>
    {
        protected internal override List<T> Read(ContentReader input, List<T> existingInstance)
        {
            int count = input.ReadInt32();
            List<T> list = existingInstance ?? new List<T>(count);
            for (int i = 0; i < count; i++)
                list.Add(input.ReadObject<T>());
            return list;
        }
    }

    internal sealed class ArrayReader<T> : ContentTypeReader<T[]>
    {
        protected internal override T[] Read(ContentReader input, T[] existingInstance)
        {
            int count = input.ReadInt32();
            T[] array = new T[count];
            for (int i = 0; i < count; i++)
                array[i] = input.ReadObject<T>();
            return array;
        }
    }

    internal sealed class DictionaryReader<TKey, TValue> : ContentTypeReader<Dictionary<TKey, TValue>>
    {
        protected internal override Dictionary<TKey, TValue> Read(ContentReader input, Dictionary<TKey, TValue> existingInstance)
        {
            int count = input.ReadInt32();
            Dictionary<TKey, TValue> dictionary = existingInstance ?? new Dictionary<TKey, TValue>(count);
            for (int i = 0; i < count; i++)
            {
                TKey key = input.ReadObject<TKey>();
                dictionary.Add(key, input.ReadObject<TValue>());
            }
            return dictionary;
        }
    }
}
