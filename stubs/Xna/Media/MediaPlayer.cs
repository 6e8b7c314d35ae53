// Stand-in for XNA's MediaPlayer: plays one silent song at a time in game time. State follows the
// song's length (IsRepeating keeps it playing); Play goes to the screen record as "music NAME".
using System;
using Microsoft.Xna.Framework.Audio;

namespace Microsoft.Xna.Framework.Media
{
    public static class MediaPlayer
    {
        private static Song song;
        // Game time at which the song would have started had it never been paused.
        private static TimeSpan startedAt;
        private static TimeSpan pausedAt;
        private static bool paused;

        public static bool IsRepeating { get; set; }

        /// <summary>Volume from 0 to 1, kept as set.</summary>
        public static float Volume { get; set; } = 1f;

        public static MediaState State
        {
            get
            {
                if (song == null)
                    return MediaState.Stopped;
                if (paused)
                    return MediaState.Paused;
                if (!IsRepeating && AudioClock.Now - startedAt >= song.Duration)
                    return MediaState.Stopped;
                return MediaState.Playing;
            }
        }

        public static void Play(Song song)
        {
            MediaPlayer.song = song;
            startedAt = AudioClock.Now;
            paused = false;
            AudioClock.Record("music " + song.Name);
        }

        public static void Stop()
        {
            song = null;
            paused = false;
        }

        public static void Pause()
        {
            if (State != MediaState.Playing)
                return;
            paused = true;
            pausedAt = AudioClock.Now;
        }

        public static void Resume()
        {
            if (!paused)
                return;
            paused = false;
            startedAt += AudioClock.Now - pausedAt;
        }
    }
}
