// Stand-in for the XNA Framework 3.1 ContentManager: name.xnb (pipeline stand-in), else name.xml (a shipped data asset), else a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager : IDisposable
    {
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        readonly List<IDisposable> disposables = new List<IDisposable>();
        string rootDirectory = "";

        public ContentManager(IServiceProvider serviceProvider)
            : this(serviceProvider, "") { }

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
            ServiceProvider = serviceProvider;
            RootDirectory = rootDirectory;
        }

        public IServiceProvider ServiceProvider { get; private set; }

        public string RootDirectory
        {
            get { return rootDirectory; }
            set { rootDirectory = value ?? ""; }
        }

        internal static string Normalize(string assetName)
        {
            string name = assetName.Replace('\\', '/');
            List<string> parts = new List<string>();
            foreach (string part in name.Split('/'))
            {
                if (part == "." || part.Length == 0) continue;
                if (part == ".." && parts.Count > 0 && parts[parts.Count - 1] != "..") parts.RemoveAt(parts.Count - 1);
                else parts.Add(part);
            }
            return string.Join("/", parts.ToArray());
        }

        GraphicsDevice GraphicsDevice
        {
            get
            {
                IGraphicsDeviceService s = ServiceProvider.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
                return s == null ? null : s.GraphicsDevice;
            }
        }

        public virtual T Load<T>(string assetName)
        {
            if (string.IsNullOrEmpty(assetName)) throw new ArgumentNullException("assetName");
            string key = Normalize(assetName);
            object found;
            if (loaded.TryGetValue(key, out found))
            {
                if (found is T) return (T)found;
                throw new ContentLoadException("Asset " + key + " was loaded as " + found.GetType().Name + ", not " + typeof(T).Name + ".");
            }
            T asset = ReadAsset<T>(key, d => disposables.Add(d));
            loaded[key] = asset;
            return asset;
        }

        /// <summary>The file of the asset with the extension, under RootDirectory (beside the program, or from the working folder).</summary>
        string FindFile(string assetName, string extension)
        {
            string relative = Path.Combine(rootDirectory.Replace('\\', '/'), assetName + extension).Replace('/', Path.DirectorySeparatorChar);
            if (Path.IsPathRooted(relative)) return File.Exists(relative) ? relative : null;
            string[] bases = { AppDomain.CurrentDomain.BaseDirectory, Directory.GetCurrentDirectory() };
            foreach (string b in bases)
            {
                string path = Path.Combine(b, relative);
                if (File.Exists(path)) return path;
            }
            // The games were written on Windows: a name may differ from its file in case only.
            foreach (string b in bases)
            {
                string path = FindIgnoringCase(b, relative);
                if (path != null) return path;
            }
            return null;
        }

        static string FindIgnoringCase(string folder, string relative)
        {
            string current = folder;
            string[] parts = relative.Split(Path.DirectorySeparatorChar);
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].Length == 0 || parts[i] == ".") continue;
                if (parts[i] == "..") { current = Path.GetDirectoryName(current.TrimEnd(Path.DirectorySeparatorChar)); continue; }
                if (!Directory.Exists(current)) return null;
                string found = null;
                bool last = i == parts.Length - 1;
                foreach (string entry in last ? Directory.GetFiles(current) : Directory.GetDirectories(current))
                    if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase)) { found = entry; break; }
                if (found == null) return null;
                current = found;
            }
            return File.Exists(current) ? current : null;
        }

        protected virtual Stream OpenStream(string assetName)
        {
            string path = FindFile(Normalize(assetName), ".xnb");
            if (path == null) throw new ContentLoadException("File not found: " + assetName + ".xnb");
            return File.OpenRead(path);
        }

        protected T ReadAsset<T>(string assetName, Action<IDisposable> recordDisposableObject)
        {
            string key = Normalize(assetName);
            object asset;
            string xnb = FindFile(key, ".xnb");
            if (xnb != null)
            {
                using (Stream stream = OpenStream(key))
                using (ContentReader reader = new ContentReader(this, stream, key))
                    asset = reader.ReadAsset<T>();
            }
            else
            {
                // A name.xml found where no .xnb exists is read as data: a texture gets only its
                // size, a model gets its triangles, and anything else goes through XmlSerializer.
                // XNA's ContentManager opens only .xnb files.
                string xml = FindFile(key, ".xml");
                if (xml != null)
                {
                    if (typeof(T) == typeof(Texture2D))
                        asset = BlankTextureAsset.Read(xml, GraphicsDevice, key);
                    else
                        using (Stream stream = File.OpenRead(xml))
                            asset = typeof(T) == typeof(Model) ? ModelData.Read(stream, GraphicsDevice, key) : new XmlSerializer(typeof(T)).Deserialize(stream);
                }
                else
                {
                    // Where no file is found, this returns a blank texture, font, model, effect,
                    // sound or song. XNA's ContentManager instead throws ContentLoadException for
                    // any missing asset file.
                    asset = Placeholder(typeof(T), key);
                }
            }
            IDisposable disposable = asset as IDisposable;
            if (disposable != null && recordDisposableObject != null) recordDisposableObject(disposable);
            return (T)asset;
        }

        /// <summary>The blank placeholder of an asset that has no file.</summary>
        object Placeholder(Type type, string name)
        {
            GraphicsDevice device = GraphicsDevice;
            if (type == typeof(Texture2D) || type == typeof(Texture))
                return new Texture2D(device, 64, 64) { Name = name };
            if (type == typeof(SpriteFont))
                return new SpriteFont { Name = name };
            if (type == typeof(Model))
                return Model.CreatePlaceholder(device, name);
            if (type == typeof(BasicEffect))
                return new BasicEffect(device, null) { Name = name };
            if (type == typeof(Effect))
                return new Effect(device, "Technique1") { Name = name };
            if (type == typeof(SoundEffect))
                return new SoundEffect(name);
            if (type == typeof(Song))
                return new Song(name);
            throw new ContentLoadException("File not found: " + Path.Combine(rootDirectory, name) + ".xnb (and no placeholder for " + type.Name + ").");
        }

        public virtual void Unload()
        {
            foreach (IDisposable d in disposables) d.Dispose();
            disposables.Clear();
            loaded.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) Unload();
        }
    }
}
