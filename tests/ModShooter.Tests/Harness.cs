using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ModShooter.GameSystem;
using xWinFormsLib;

namespace ModShooter.Tests
{
    /// <summary>
    /// Starts the game as the program does and drives it with input scripts. The level files are
    /// read from the working folder, as the program reads them.
    /// </summary>
    public abstract class Harness : IDisposable
    {
        protected ModShooter Game;

        /// <summary>Skips the three logos, picks Modular Shooter and closes the help.</summary>
        protected const string ToLevel = "2 Space\n4 Space\n6 Space\n60 Enter\n80 Enter\n";

        protected Harness()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // The record is read from ScreenRecord; the camera's own trace line is not wanted.
            Console.SetOut(new StreamWriter(Stream.Null));
            ScriptedInput.Reset();
            ScreenRecord.Clear();
            MediaPlayer.Stop();
            Game = new ModShooter();
        }

        public void Dispose()
        {
            Game.Dispose();
        }

        /// <summary>Loads the script and runs that many frames.</summary>
        protected void Run(string script, int frames)
        {
            ScriptedInput.Load(script);
            for (int i = 0; i < frames; i++)
                Game.Tick();
        }

        protected GameManager Manager
        {
            get { return Game.Components.OfType<GameManager>().Single(); }
        }

        /// <summary>The last lines of the record, for failure messages.</summary>
        protected string Record
        {
            get { return string.Join("\n", ScreenRecord.Lines.Skip(ScreenRecord.Lines.Count - 6).Select(l => l.Length > 600 ? l.Substring(0, 600) : l)); }
        }

        protected bool Seen(string text)
        {
            return ScreenRecord.Lines.Any(l => l.Contains(text));
        }

        protected bool OnScreen(string text)
        {
            return ScreenRecord.Frame.Any(l => l.Contains(text));
        }
    }
}
