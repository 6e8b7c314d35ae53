using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xbox360Game1;
using Xunit;

namespace CannoBlast.Tests
{
    /// <summary>
    /// A fresh Canno-Blast per test, driven frame by frame with scripted input. The stand-in's
    /// static state (input, screen record, trial, sign-in, storage folder) is reset around each
    /// test, so all test classes share one collection.
    /// </summary>
    [Collection("CannoBlast")]
    public abstract class GameTest : IDisposable
    {
        protected readonly Game1 Game;
        protected readonly string StorageFolder;

        /// <summary>A script line held over every Press, e.g. to keep a second pad connected.</summary>
        protected string Held = "";

        protected GameTest()
        {
            Reset();
            StorageFolder = Path.Combine(Path.GetTempPath(), "cannoblast-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XNA_STORAGE", StorageFolder);
            Game = new Game1();
            // The game's shared Random is seeded, so the CPU cannons and item drops repeat run to run.
            typeof(ScreenManager).GetField("rand", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Manager, new Random(1));
        }

        public void Dispose()
        {
            Game.Dispose();
            Reset();
            Environment.SetEnvironmentVariable("XNA_STORAGE", null);
            if (Directory.Exists(StorageFolder))
                Directory.Delete(StorageFolder, true);
        }

        static void Reset()
        {
            ScriptedInput.Reset();
            ScreenRecord.Clear();
            Guide.SimulateTrialMode = true;
            SignedInGamer.SignOutAll();
        }

        internal ScreenManager Manager { get { return Game.Components.OfType<ScreenManager>().Single(); } }

        internal T Screen<T>() where T : GameScreen { return Manager.GetScreens().OfType<T>().LastOrDefault(); }

        protected void Tick(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Game.Tick();
        }

        protected bool TickUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
                Game.Tick();
            return done();
        }

        /// <summary>Holds the tokens for one frame, then lets go for a second one.</summary>
        protected void Press(string tokens)
        {
            ScriptedInput.Load("1 " + tokens + (Held.Length > 0 ? "\n1-100000000 " + Held : ""));
            Tick(2);
        }

        protected static bool Drawn(string item) { return ScreenRecord.Frame.Any(x => x.Contains(item)); }

        protected static void AssertDrawn(string item)
        {
            Assert.True(Drawn(item), item + " not drawn in: " + string.Join(" | ", ScreenRecord.Frame));
        }

        protected static bool Recorded(string item) { return ScreenRecord.Lines.Any(x => x.Contains(item)); }

        /// <summary>Boots to the title screen, as Program.Main does.</summary>
        protected void BootToTitle()
        {
            Assert.True(TickUntil(() => Drawn("text \"Press\""), 400));
        }

        /// <summary>Title, Start, main menu.</summary>
        protected void BootToMainMenu()
        {
            BootToTitle();
            Press("Pad1.Start");
            Assert.True(TickUntil(() => Screen<MainMenuScreen>() != null && Screen<MainMenuScreen>().ScreenState == ScreenState.Active, 100));
        }

        /// <summary>
        /// Starts the game and replaces its screens with the given ones, as a loading screen
        /// would, after the menu backdrop has run a frame (so the shared managers have run).
        /// </summary>
        internal void Show(PlayerIndex? player, params GameScreen[] screens)
        {
            Tick();
            Manager.ActivatePhysics = true;
            Replace(null, new BackgroundScreen());
            Tick();
            Replace(player, screens);
        }

        internal void Replace(PlayerIndex? player, params GameScreen[] screens)
        {
            foreach (GameScreen s in Manager.GetScreens())
                Manager.RemoveScreen(s);
            foreach (GameScreen s in screens)
                Manager.AddScreen(s, player);
        }

        /// <summary>Player 1 human on the square board against three CPUs, once the countdown is over.</summary>
        internal GameBoardScreen StartBoard(int level = 1, CannonType cannon = CannonType.None, PlayerIndex? second = null, int maxItem = 2)
        {
            Guide.ShowSignIn(1, false);
            Show(PlayerIndex.One);
            Manager.Saver.gamesave.MaxItem = maxItem;
            GameBoardScreen board = new GameBoardScreen(Manager, new PlayerIndex?[] { PlayerIndex.One, second, null, null }, 1, level,
                new[] { cannon, CannonType.None, CannonType.None, CannonType.None },
                new[] { Buttons.A, Buttons.A, Buttons.A, Buttons.A },
                new[] { Color.Lime, Color.Yellow, Color.Blue, Color.Red }, AIDifficulty.Medium, true, false);
            Replace(PlayerIndex.One, board);
            Assert.True(TickUntil(() => board.GameStats.GameStarted, 400));
            return board;
        }

        /// <summary>
        /// Sends the first star at goal box i (0 +Z, 1 -Z, 2 -X, 3 +X) from just in front of it,
        /// with the balls in flight cleared, so no cannon can touch it on the way.
        /// </summary>
        internal void Shoot(int goal, Vector3? color = null)
        {
            Vector3[] dirs = { Vector3.Backward, Vector3.Forward, Vector3.Left, Vector3.Right };
            Manager.BallManager.Reset();
            Manager.BallManager.GameOn = true;
            Star star = Manager.StarManager.Stars[0];
            star.SetColor(color ?? Vector3.One * 0.75f);
            star.PhysicsBody.MoveTo(new Vector3(0, 14, 0) + dirs[goal] * 16.2f, Matrix.Identity);
            star.PhysicsBody.Velocity = dirs[goal] * 20;
            star.PhysicsBody.SetActive();
            Tick(2);                             // it strikes in the first frame
            star.PhysicsBody.MoveTo(new Vector3(0, 14, 0), Matrix.Identity);
            star.PhysicsBody.Velocity = Vector3.Zero;
        }

        /// <summary>Knocks out every player but player 1 and waits for the winner's stars.</summary>
        internal void Win(GameBoardScreen board)
        {
            for (int i = 1; i < 4; i++)
                board.Players[i].MyEnergy = 0;
            Assert.True(TickUntil(() => board.GameStats.ReadyToExit, 600));
        }
    }
}
