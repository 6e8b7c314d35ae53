// Stand-in helper (no XNA counterpart): the game time that the silent sounds, cues and songs of the
// Audio and Media stand-ins run on, and their entries in the screen record.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    internal static class AudioClock
    {
        private static TimeSpan now;

        /// <summary>Game time run so far by every game of the process (it never goes back).</summary>
        internal static TimeSpan Now
        {
            get { return now; }
        }

        /// <summary>Called by the game loop once a frame.</summary>
        internal static void Advance(TimeSpan elapsed)
        {
            now += elapsed;
        }

        /// <summary>Writes "sound NAME" or "music NAME" into the record of the frame being run.</summary>
        internal static void Record(string item)
        {
            Microsoft.Xna.Framework.Graphics.ScreenRecord.Add(item);
        }
    }
}
