// Stand-in for XNA's Song: a silent song of a given length (2 s for the content placeholder).
using System;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class Song : IDisposable
    {
        internal Song(string name) : this(name, TimeSpan.FromSeconds(2))
        {
        }

        internal Song(string name, TimeSpan duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }

        public TimeSpan Duration { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
