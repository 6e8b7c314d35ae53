// Stand-in for the XNA Framework 3.1 ContentReader: reads an .xnb written by the pipeline stand-in (layout in the brief).
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public sealed class ContentReader : BinaryReader
    {
        readonly ContentManager contentManager;
        readonly string assetName;
        ContentTypeReader[] readers = new ContentTypeReader[0];
        ContentTypeReaderManager manager;
        readonly List<KeyValuePair<int, Action<object>>> fixups = new List<KeyValuePair<int, Action<object>>>();

        internal ContentReader(ContentManager contentManager, Stream input, string assetName)
            : base(input)
        {
            this.contentManager = contentManager;
            this.assetName = assetName;
        }

        public ContentManager ContentManager { get { return contentManager; } }
        public string AssetName { get { return assetName; } }

        internal GraphicsDevice GraphicsDevice
        {
            get
            {
                IGraphicsDeviceService s = contentManager.ServiceProvider == null ? null
                    : contentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
                return s == null ? null : s.GraphicsDevice;
            }
        }

        /// <summary>Reads the header, the primary object and the shared resources.</summary>
        internal object ReadAsset<T>()
        {
            byte[] magic = ReadBytes(4);
            if (magic.Length != 4 || magic[0] != 'X' || magic[1] != 'N' || magic[2] != 'B')
                throw new ContentLoadException("Asset " + assetName + " is not an XNB file.");
            byte version = ReadByte();
            // The version and flags are read but not acted on, so the bytes that follow are always
            // read as they stand. XNA's ContentReader decompresses an .xnb whose flags mark it as
            // compressed.
            byte flags = ReadByte();
            int size = ReadInt32();
            int count = Read7BitEncodedInt();
            manager = new ContentTypeReaderManager();
            readers = new ContentTypeReader[count];
            for (int i = 0; i < count; i++)
            {
                string name = ReadString();
                ReadInt32();
                readers[i] = manager.Add(name);
            }
            manager.InitializeAll(readers);
            int shared = Read7BitEncodedInt();
            T result = ReadObject<T>();
            for (int i = 0; i < shared; i++)
            {
                object resource = ReadObject<object>();
                foreach (KeyValuePair<int, Action<object>> f in fixups)
                    if (f.Key == i) f.Value(resource);
            }
            return result;
        }

        public new int Read7BitEncodedInt()
        {
            return base.Read7BitEncodedInt();
        }

        public T ReadObject<T>()
        {
            return ReadObject(default(T));
        }

        public T ReadObject<T>(T existingInstance)
        {
            int index = Read7BitEncodedInt();
            if (index == 0) return default(T);
            if (index > readers.Length) throw new ContentLoadException("Bad type reader index " + index + " in asset " + assetName + ".");
            return (T)readers[index - 1].Read(this, existingInstance);
        }

        public T ReadRawObject<T>()
        {
            return ReadRawObject(default(T));
        }

        public T ReadRawObject<T>(T existingInstance)
        {
            ContentTypeReader reader;
            if (manager == null || !manager.TryGetTypeReader(typeof(T), out reader))
                throw new ContentLoadException("No ContentTypeReader for type " + typeof(T).FullName + " in asset " + assetName + ".");
            return (T)reader.Read(this, existingInstance);
        }

        public void ReadSharedResource<T>(Action<T> fixup)
        {
            int index = Read7BitEncodedInt();
            if (index == 0) return;
            fixups.Add(new KeyValuePair<int, Action<object>>(index - 1, o => fixup((T)o)));
        }

        public T ReadExternalReference<T>()
        {
            string name = ReadString();
            if (string.IsNullOrEmpty(name)) return default(T);
            string folder = Path.GetDirectoryName(assetName.Replace('\\', '/'));
            string full = string.IsNullOrEmpty(folder) ? name : folder.Replace('\\', '/') + "/" + name;
            return contentManager.Load<T>(ContentManager.Normalize(full));
        }

        public Vector2 ReadVector2()
        {
            float x = ReadSingle();
            return new Vector2(x, ReadSingle());
        }

        public Vector3 ReadVector3()
        {
            float x = ReadSingle(), y = ReadSingle();
            return new Vector3(x, y, ReadSingle());
        }

        public Vector4 ReadVector4()
        {
            float x = ReadSingle(), y = ReadSingle(), z = ReadSingle();
            return new Vector4(x, y, z, ReadSingle());
        }

        public Quaternion ReadQuaternion()
        {
            float x = ReadSingle(), y = ReadSingle(), z = ReadSingle();
            return new Quaternion(x, y, z, ReadSingle());
        }

        public Matrix ReadMatrix()
        {
            Matrix m = new Matrix();
            m.M11 = ReadSingle(); m.M12 = ReadSingle(); m.M13 = ReadSingle(); m.M14 = ReadSingle();
            m.M21 = ReadSingle(); m.M22 = ReadSingle(); m.M23 = ReadSingle(); m.M24 = ReadSingle();
            m.M31 = ReadSingle(); m.M32 = ReadSingle(); m.M33 = ReadSingle(); m.M34 = ReadSingle();
            m.M41 = ReadSingle(); m.M42 = ReadSingle(); m.M43 = ReadSingle(); m.M44 = ReadSingle();
            return m;
        }

        /// <summary>A color as its four bytes R, G, B, A.</summary>
        public Color ReadColor()
        {
            byte r = ReadByte(), g = ReadByte(), b = ReadByte();
            return new Color(r, g, b, ReadByte());
        }

        public BoundingSphere ReadBoundingSphere()
        {
            Vector3 center = ReadVector3();
            return new BoundingSphere(center, ReadSingle());
        }
    }
}
