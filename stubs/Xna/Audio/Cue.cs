// Stand-in for XNA's XACT Cue: a silent cue that plays for its length in game time; Play goes to the
// screen record as "sound NAME".
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public class Cue
    {
        private TimeSpan startedAt;
        private bool started;
        private bool stopped;

        internal Cue(string name, TimeSpan duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }

        internal TimeSpan Duration { get; private set; }

        /// <summary>True from Play until the cue's length has run in game time or it is stopped.</summary>
        public bool IsPlaying
        {
            get { return started && !stopped && AudioClock.Now - startedAt < Duration; }
        }

        public void Play()
        {
            started = true;
            stopped = false;
            startedAt = AudioClock.Now;
            AudioClock.Record("sound " + Name);
        }

        public void Stop(AudioStopOptions options)
        {
            stopped = true;
        }
    }
}
