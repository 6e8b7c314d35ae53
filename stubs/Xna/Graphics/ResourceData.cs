// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): the bytes kept by textures and buffers (SetData/GetData).
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    internal sealed class ResourceData
    {
        byte[] bytes = new byte[0];
        Array typed;

        internal static int SizeOf<T>()
        {
            return Marshal.SizeOf(typeof(T));
        }

        static bool Blittable<T>(T[] probe)
        {
            try
            {
                GCHandle h = GCHandle.Alloc(probe, GCHandleType.Pinned);
                h.Free();
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>Sets elements spaced vertexStride bytes apart (0 = packed).</summary>
        internal void Set<T>(int offsetInBytes, T[] data, int startIndex, int elementCount, int vertexStride)
        {
            int size = SizeOf<T>();
            if (vertexStride == 0 || vertexStride == size || !Blittable(data))
            {
                Set(offsetInBytes, data, startIndex, elementCount);
                return;
            }
            for (int i = 0; i < elementCount; i++)
                Set(offsetInBytes + i * vertexStride, data, startIndex + i, 1);
        }

        /// <summary>Gets elements spaced vertexStride bytes apart (0 = packed).</summary>
        internal void Get<T>(int offsetInBytes, T[] data, int startIndex, int elementCount, int vertexStride)
        {
            int size = SizeOf<T>();
            if (vertexStride == 0 || vertexStride == size || !Blittable(data))
            {
                Get(offsetInBytes, data, startIndex, elementCount);
                return;
            }
            for (int i = 0; i < elementCount; i++)
                Get(offsetInBytes + i * vertexStride, data, startIndex + i, 1);
        }

        internal void Set<T>(int offsetInBytes, T[] data, int startIndex, int elementCount)
        {
            if (data == null) throw new ArgumentNullException("data");
            // Arrays that cannot be pinned are kept as a typed element array rather than bytes, so
            // they read back only through Get with the same element type; an XNA buffer keeps its
            // contents as bytes whatever type is used.
            if (!Blittable(data))
            {
                T[] copy = typed as T[];
                int need = offsetInBytes / Math.Max(1, SizeOf<T>()) + elementCount;
                if (copy == null || copy.Length < need)
                {
                    T[] grown = new T[need];
                    if (copy != null) Array.Copy(copy, grown, copy.Length);
                    copy = grown;
                }
                Array.Copy(data, startIndex, copy, offsetInBytes / Math.Max(1, SizeOf<T>()), elementCount);
                typed = copy;
                return;
            }
            int size = SizeOf<T>();
            int count = elementCount * size;
            if (bytes.Length < offsetInBytes + count) Array.Resize(ref bytes, offsetInBytes + count);
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                Marshal.Copy(IntPtr.Add(handle.AddrOfPinnedObject(), startIndex * size), bytes, offsetInBytes, count);
            }
            finally
            {
                handle.Free();
            }
        }

        internal void Get<T>(int offsetInBytes, T[] data, int startIndex, int elementCount)
        {
            if (data == null) throw new ArgumentNullException("data");
            if (!Blittable(data))
            {
                T[] copy = typed as T[];
                if (copy == null) return;
                int from = offsetInBytes / Math.Max(1, SizeOf<T>());
                int n = Math.Min(elementCount, copy.Length - from);
                if (n > 0) Array.Copy(copy, from, data, startIndex, n);
                return;
            }
            int size = SizeOf<T>();
            int count = Math.Min(elementCount * size, bytes.Length - offsetInBytes);
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                IntPtr dest = IntPtr.Add(handle.AddrOfPinnedObject(), startIndex * size);
                if (count > 0) Marshal.Copy(bytes, offsetInBytes, dest, count);
                // Requested bytes past the stored end come back as zeros, since the store grows
                // only as far as Set has written rather than having a fixed size as an XNA buffer
                // does.
                int rest = elementCount * size - Math.Max(count, 0);
                if (rest > 0) Marshal.Copy(new byte[rest], 0, IntPtr.Add(dest, Math.Max(count, 0)), rest);
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
