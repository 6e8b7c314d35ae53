// Stand-in for XNA 3.1's StorageDevice: a folder on disk, $XNA_STORAGE or Storage/ under the working
// directory. It is connected while that folder exists: deleting the folder pulls the device out.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        internal StorageDevice()
        {
            string folder = Environment.GetEnvironmentVariable("XNA_STORAGE");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Directory.GetCurrentDirectory(), "Storage");
            Folder = folder;
            Directory.CreateDirectory(folder);
        }

        /// <summary>The folder holding this device's containers.</summary>
        internal string Folder { get; private set; }

        public bool IsConnected
        {
            get { return Directory.Exists(Folder); }
        }

        /// <summary>Opens the container &lt;folder&gt;/&lt;titleName&gt;, creating it when missing.</summary>
        public StorageContainer OpenContainer(string titleName)
        {
            string path = Path.Combine(Folder, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }
}
