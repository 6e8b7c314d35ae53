// Stand-in for XNA's XACT AudioEngine: no settings file is read and nothing is heard; it hands out
// the categories the game asks for.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine
    {
        private readonly Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();

        public AudioEngine(string settingsFile)
        {
        }

        public AudioCategory GetCategory(string name)
        {
            AudioCategory category;
            if (!categories.TryGetValue(name, out category))
            {
                category = new AudioCategory(name);
                categories[name] = category;
            }
            return category;
        }

        /// <summary>XACT's per-frame work; the silent cues follow game time by themselves.</summary>
        public void Update()
        {
        }
    }
}
