using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AvatarBasket.Tests
{
    /// <summary>
    /// Starts the game as Program does, with its storage in a fresh folder, and drives it with
    /// input scripts. Trial mode is on unless a test turns it off.
    /// </summary>
    [Collection("AvatarBasket")]
    public abstract class Harness : IDisposable
    {
        protected global::AvatarBasket.AvatarBasket Game;
        protected readonly string Storage;

        /// <summary>Enter on the press-start screen, then Enter on the menu: a FreeStyle match runs from frame 220.</summary>
        protected const string ToMatch = "90 Enter\n220 Enter\n";
        /// <summary>Raises the aim from 1 to 1.48, then charges for 12 frames and releases: the ball drops through the hoop.</summary>
        protected const string Basket = "230-241 Pad1.RightY=1\n270-281 Pad1.X\n";

        protected Harness()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Storage = Path.Combine(Path.GetTempPath(), "avatarbasket-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XNA_STORAGE", Storage);
            Guide.SimulateTrialMode = true;
            SignedInGamer.SignOutAll();
            ScriptedInput.Reset();
            ScreenRecord.Clear();
            Game = new global::AvatarBasket.AvatarBasket();
        }

        public void Dispose()
        {
            Game.Dispose();
            Guide.SimulateTrialMode = true;
            if (Directory.Exists(Storage))
                Directory.Delete(Storage, true);
        }

        /// <summary>Loads the script (frame 1 = the next frame) and runs that many frames.</summary>
        protected void Run(string script, int frames)
        {
            ScriptedInput.Load(script);
            for (int i = 0; i < frames; i++)
                Game.Tick();
        }

        /// <summary>Runs more frames of the script already loaded.</summary>
        protected void Tick(int frames)
        {
            for (int i = 0; i < frames; i++)
                Game.Tick();
        }

        /// <summary>Loads the script and runs the game as Program does, until it exits (Exiting saves the scores).</summary>
        protected void RunToExit(string script)
        {
            ScriptedInput.Load(script);
            Game.Run();
        }

        /// <summary>The save file in the game's storage container.</summary>
        protected string SaveFile
        {
            get { return Path.Combine(Storage, "AvatarBasketBallContainer", "GameData.sav"); }
        }

        protected T Field<T>(string name)
        {
            return (T)typeof(global::AvatarBasket.AvatarBasket).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
        }

        /// <summary>The name of a private enum field's value, e.g. "e_menu".</summary>
        protected string State(string name)
        {
            return typeof(global::AvatarBasket.AvatarBasket).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game).ToString();
        }

        protected bool Drawn(string item)
        {
            return ScreenRecord.Frame.Any(i => i.StartsWith(item));
        }

        protected bool Recorded(string item)
        {
            return ScreenRecord.Lines.Any(l => l.Contains(item));
        }
    }
}
