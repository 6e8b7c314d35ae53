// Stand-in for XNA's SoundEffect: a silent sound that lasts its length in game time; each Play
// goes to the screen record as "sound NAME".
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public sealed class SoundEffect : IDisposable
    {
        /// <summary>Makes a silent sound, 2 s long unless told otherwise (the content placeholder).</summary>
        internal SoundEffect(string name) : this(name, TimeSpan.FromSeconds(2))
        {
        }

        internal SoundEffect(string name, TimeSpan duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; set; }

        public TimeSpan Duration { get; private set; }

        public bool IsDisposed { get; private set; }

        public bool Play()
        {
            return Play(1f, 0f, 0f);
        }

        public bool Play(float volume)
        {
            return Play(volume, 0f, 0f);
        }

        public bool Play(float volume, float pitch, float pan)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            AudioClock.Record("sound " + Name);
            return true;
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
