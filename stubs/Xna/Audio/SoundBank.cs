// Stand-in for XNA's XACT SoundBank: no cue data is read; every cue name gives a silent cue 2 s long
// in game time.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
        }

        /// <summary>A new cue each call, ready to play.</summary>
        public Cue GetCue(string name)
        {
            return new Cue(name, TimeSpan.FromSeconds(2));
        }
    }
}
