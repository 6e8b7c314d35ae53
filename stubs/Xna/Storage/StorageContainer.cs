// Stand-in for XNA 3.1's StorageContainer: a folder under the storage device's folder.
using System;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        /// <summary>The container's folder, where the game reads and writes its files.</summary>
        public string Path { get; private set; }

        /// <summary>Nothing to release: the files are written when the game closes them.</summary>
        public void Dispose()
        {
        }
    }
}
