// Stand-in for XNA's XACT AudioCategory: a named category that keeps the volume set on it.
namespace Microsoft.Xna.Framework.Audio
{
    public class AudioCategory
    {
        internal AudioCategory(string name)
        {
            Name = name;
            Volume = 1f;
        }

        public string Name { get; private set; }

        internal float Volume { get; private set; }

        public void SetVolume(float volume)
        {
            Volume = volume;
        }
    }
}
