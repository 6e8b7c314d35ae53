/*
 * End-to-end tests that start the game through Harness and play it from the splash logos on, using
 * scripted keys, mouse and text, then check the live game objects and the render record. Each test
 * builds its state by ticking frames. Most run ToLevel for 100 frames to reach a level, then read
 * the GameManager's scene (camera, entities, player) between further Run calls. Seen searches
 * every record line so far, while OnScreen searches only ScreenRecord.Frame. Run ticks a fixed
 * number of frames, whereas RunUntil ticks against a wall-clock limit for the enemies' clock-timed
 * shots.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using ModShooter.GameSystem;
using ModShooter.GameSystem.Entities;
using ModShooter.GameSystem.PhysicsHelpers;

namespace ModShooter.Tests
{
    /// <summary>The game's jobs, each from the program's start.</summary>
    [Collection("ModShooter")]
    public class GameJobs : Harness
    {
        [Fact]
        public void SplashLogosSkipToMenuWithMusicAndEscapeQuits()
        {
            // Within these 25 frames the Space and the click only pass the logos: all three logo
            // textures are drawn, but the menu title not yet.
            Run("10 Space\n20 Mouse=5,5 Mouse.Left\n", 25);
            Assert.True(Seen("tex Content/Images/xna_splash") && Seen("tex Content/Images/cse_splash") && Seen("tex Content/Images/osu_splash"), Record);
            Assert.False(Seen("Modular Shooter"));
            // 140 more frames with no input let the menu come up with its music playing.
            Run("", 140);
            Assert.True(Seen("music content/audio/trickymp3"), Record);
            Assert.True(OnScreen("text \"Modular Shooter\" (40,180)") && OnScreen("text \"Exit\" (40,240)"), Record);

            // The first game is disposed here because Harness.Dispose only disposes whatever Game
            // holds at the end.
            Game.Dispose();
            Game = new ModShooter();
            // Escape at frame 3, while the logos still show, is enough to make the game exit.
            Run("3 Escape", 5);
            Assert.True(Game.IsExiting, Record);
        }

        [Fact]
        public void MenuByKeysAndMouse()
        {
            // Three Spaces pass the logos as in ToLevel, and Down then Enter picks the second menu
            // entry, which opens the options.
            Run("2 Space\n4 Space\n6 Space\n60 Down\n62 Enter", 70);
            Assert.True(OnScreen("text \"Toggle Fullscreen\""), Record);
            // Back is the seventh options entry; then Exit, the fourth menu entry, by the mouse.
            Run("1 Mouse=50,304\n2 Mouse.Left\n40 Mouse=50,244\n41 Mouse.Left", 45);
            // Menu entries sit 20 pixels apart from the first at y 180, so Exit, the fourth, is at
            // 240 and y 244 lands on it. The 40 frames between the two clicks let the options give
            // way to the menu.
            Assert.False(OnScreen("Toggle Fullscreen"));
            Assert.True(Game.IsExiting, Record);
        }

        [Fact]
        public void OptionsFullScreenAndWindowSizes()
        {
            // Same route into the options as MenuByKeysAndMouse, but with 80 frames before any
            // click.
            Run("2 Space\n4 Space\n6 Space\n60 Down\n62 Enter", 80);
            // The device manager is fetched once, and that same object is checked after each
            // toggle.
            GraphicsDeviceManager graphics = Game.graphics;
            Run("1 Mouse=50,184\n2 Mouse.Left", 3);
            Assert.True(graphics.IsFullScreen, Record);
            // There is no Mouse= line, so this click counts on the pointer still being at y 184
            // from the previous script, and it toggles back to windowed.
            Run("2 Mouse.Left", 3);
            Assert.False(graphics.IsFullScreen);
            // The arrays pair by index: options rows 224 to 284 (the third to sixth, 20 pixels
            // apart) set widths 640 to 1280. Each pick is checked on the viewport after 3 frames.
            int[] rows = { 224, 244, 264, 284 };
            int[] widths = { 640, 800, 1024, 1280 };
            for (int i = 0; i < 4; i++)
            {
                Run("1 Mouse=50," + rows[i] + "\n2 Mouse.Left", 3);
                Assert.Equal(widths[i], Game.GraphicsDevice.Viewport.Width);
            }
            // The last pick leaves the window 1280 wide. Back at y 304 returns to the menu, whose
            // first entry moves from (40,180) to (64,216), a scale of 1.6 across and 1.2 down.
            Run("1 Mouse=50,304\n2 Mouse.Left", 40);
            // The menu is laid out again for 1280 x 720.
            Assert.True(OnScreen("text \"Modular Shooter\" (64,216)"), Record);
        }

        [Fact]
        public void CreditsThenBack()
        {
            // Two Downs pick the third entry, the credits, and Spaces every 10 frames from frame
            // 100 step through the credit screens. The final check finds the menu again, with
            // Credits at y 220, two 20-pixel rows below the first entry.
            Run("2 Space\n4 Space\n6 Space\n60 Down\n62 Down\n64 Enter\n100 Space\n110 Space\n120 Space\n130 Space\n140 Space", 200);
            // Seen searches the whole record, so each of the five credit images only needs to have
            // been drawn at some point.
            foreach (string name in new[] { "modshooteris", "sam", "robin", "casey", "morgan" })
                Assert.True(Seen("tex Content/Images/" + name), Record);
            Assert.True(OnScreen("text \"Credits\" (40,220)"), Record);
        }

        [Fact]
        public void PlayMoveLookSprintJumpCrouchFootsteps()
        {
            Run(ToLevel, 100);
            Assert.True(OnScreen("model Content/Models/room") && OnScreen("text \"Health: 100\""), Record);
            // The camera object is kept and read again after each Run, and each move is measured
            // from a fresh start position.
            var camera = Manager.SceneManager.Camera;
            Vector3 start = camera.Position;
            // Holding W for 60 frames moves the camera along +Z, and that distance becomes the
            // yardstick for the sprint.
            Run("1-60 W", 60);
            float walked = camera.Position.Z - start.Z;
            Assert.True(walked > 5, "walk " + walked);
            Assert.True(Seen("sound Content/Audio/concreteFootstep2"), Record);
            start = camera.Position;
            Run("1-60 W LeftShift", 60);
            // With LeftShift held, the same 60 frames must cover more than 1.5 times the walking
            // distance.
            Assert.True(camera.Position.Z - start.Z > walked * 1.5f, "sprint " + walked + " " + (camera.Position.Z - start.Z));
            start = camera.Position;
            Run("1-20 A", 20);
            Assert.True(camera.Position.X > start.X + 3, "A " + camera.Position + start);
            Run("1 Mouse=460,300", 2);
            Assert.True(camera.Rotation.Y < -0.1f, "look " + camera.Rotation);
            Run("1-30 Space", 30);
            Assert.True(camera.Position.Y > start.Y + 2, "jump " + camera.Position);
            // 60 idle frames let the jump land before the standing height is taken.
            Run("", 60);
            float standing = camera.Position.Y;
            Run("1-10 LeftControl", 10);
            Assert.True(camera.IsCrouching, Record);
            Assert.True(camera.Position.Y < standing - 0.5f, "crouch " + standing + " " + camera.Position.Y);
            // Five frames without LeftControl and the camera is no longer crouching.
            Run("", 5);
            Assert.False(camera.IsCrouching);
        }

        [Fact]
        public void FireHitsPushesKillsEnemyClicksEmptyAndReloads()
        {
            Run(ToLevel, 100);
            // The guard's position is saved so the knockback from the first shot can be measured.
            Enemy guard = Manager.SceneManager.GetEntities().OfType<Enemy>().First(e => e.Name == "guard");
            Vector3 at = guard.SceneNode.Position;
            // One click makes one HitscanBullet that has fired, leaves the guard at 15 life and
            // spends one of six rounds.
            Run("1 Mouse.Left", 2);
            Assert.Contains(Game.Components, c => c is HitscanBullet && ((HitscanBullet)c).Fired);
            Assert.Equal(15, guard.Life);
            Assert.True(OnScreen("text \"Pistol 5/6\""), Record);
            // Fifteen frames give the push time to show: the guard must move more than 0.5 along
            // +Z.
            Run("", 15);
            Assert.True(guard.SceneNode.Position.Z > at.Z + 0.5f, "push " + guard.SceneNode.Position);
            // Five more shots 15 frames apart spend the remaining rounds and kill the guard. The
            // guard then leaves the scene and a DropBox or HealthBox appears.
            Run("1 Mouse.Left\n15 Mouse.Left\n30 Mouse.Left\n45 Mouse.Left\n60 Mouse.Left", 65);
            Assert.True(guard.Life <= 0, "life " + guard.Life);
            Assert.DoesNotContain(guard, Manager.SceneManager.GetEntities());
            Assert.Contains(Manager.SceneManager.GetEntities(), e => e is DropBox || e is HealthBox);
            Assert.True(OnScreen("text \"Pistol 0/6\""), Record);
            // With 0 rounds, a click only plays the empty click sound.
            Run("15 Mouse.Left", 16);
            Assert.True(Seen("sound Content/Audio/gunClick"), Record);
            Run("1 R", 2);
            Assert.True(Seen("sound content/audio/reload") && OnScreen("text \"Pistol 6/6\""), Record);
            // A shot at the open sky misses, and its bullet leaves the game.
            Run("1 Mouse=400,0\n3 Mouse=400,300\n5 Mouse.Left", 6);
            // Even a shot that misses spends a round, and no HitscanBullet component is left
            // afterwards.
            Assert.True(OnScreen("text \"Pistol 5/6\""), Record);
            Assert.DoesNotContain(Game.Components, c => c is HitscanBullet);
        }

        [Fact]
        public void EditorModeThrowsACatThenACarAndEIsTextInTheConsole()
        {
            Run(ToLevel, 100);
            var scene = Manager.SceneManager;
            // E enters editor mode and a click places the current object, Cat. A wheel step of
            // -120 moves the choice to Car, and a second click places it.
            Run("1 E\n3 Mouse.Left\n5 Mouse.Wheel=-120\n7 Mouse.Left", 8);
            // Entities are kept in the order they were added, so the last two are the ones just
            // placed.
            Assert.Equal(new[] { "Cat", "Car" }, scene.GetEntities().Skip(scene.GetEntities().Count - 2).Select(e => e.Name));
            Assert.True(OnScreen("text \"Level Editor Mode\"") && OnScreen("text \"Now Placing: Car\""), Record);
            // Pressing E again leaves editor mode and brings back the pistol display.
            Run("1 E", 2);
            Assert.True(OnScreen("text \"Pistol 6/6\""), Record);
            // The tilde key opens the console, E goes in as typed text, and tilde closes it.
            // Because that E did not toggle editor mode, the later click fires and drops the ammo
            // to 5/6.
            Run("1 OemTilde\n3 Text=E\n5 OemTilde\n7 Mouse.Left", 8);
            Assert.True(OnScreen("text \"Pistol 5/6\""), Record);
        }
    
        /// <summary>Ticks until the condition holds; the enemies time their shots by the clock.</summary>
        bool RunUntil(System.Func<bool> condition, double seconds)
        {
            // An empty script is loaded first, so no keys or clicks are pressed while waiting.
            ScriptedInput.Load("");
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds)
                Game.Tick();
            // Returns the condition's last value, so false means the time ran out.
            return condition();
        }

        [Fact]
        public void EnemiesPatrolChaseFireHurtAndKill()
        {
            Run(ToLevel, 100);
            var scene = Manager.SceneManager;
            // ToDictionary throws if two enemies share a name, and the lookups below need
            // patroller, hunter and gunner to exist.
            var enemies = scene.GetEntities().OfType<Enemy>().ToDictionary(e => e.Name);
            Vector3 patroller = enemies["patroller"].SceneNode.Position, hunter = enemies["hunter"].SceneNode.Position;
            // The gunner is measured relative to the camera, so only its approach to the player
            // counts.
            Vector3 gunner = enemies["gunner"].SceneNode.Position - scene.Camera.Position;
            // All the movement checks after this wait for up to 6 seconds until the hit texture
            // shows, which marks the player being hurt.
            Assert.True(RunUntil(() => Seen("tex content/textures/hit"), 6), Record);
            Assert.True(enemies["patroller"].SceneNode.Position.X > patroller.X + 1);
            Assert.True(Vector3.Distance(enemies["hunter"].SceneNode.Position, hunter) > 1);
            // the gunner, aiming, walks towards the player
            Vector3 gunnerNow = enemies["gunner"].SceneNode.Position - scene.Camera.Position;
            // Only X and Z are compared, so a change in height does not count, and the gunner must
            // be more than 1 unit closer.
            Assert.True(new Vector2(gunnerNow.X, gunnerNow.Z).Length() < new Vector2(gunner.X, gunner.Z).Length() - 1, gunner + " " + gunnerNow);
            Assert.True(scene.Player.Life < 100 && Seen("sound content/audio/bulletHit"), Record);
            // Dropping life to 1 means the next enemy hit kills the player.
            scene.Player.Life = 1;
            Assert.True(RunUntil(() => scene.Player.Dead, 6), Record);
            Assert.True(Seen("sound content/audio/flatline") && OnScreen("text \"Health: 0\""), Record);
        }

        [Fact]
        public void PickUpsDropBoxHealthBoxDamageBox()
        {
            Run(ToLevel, 100);
            var scene = Manager.SceneManager;
            // The inventory count is taken before the pickups, so the new item is found at that
            // index.
            int life = scene.Player.Life, items = scene.Player.Inventory.Count;
            // Each 20-frame walk backwards must use up one box, in order: first the DamageBox,
            // costing at least 10 life, then the HealthBox, then the DropBox.
            Run("1-20 S", 20);
            Assert.DoesNotContain(scene.GetEntities(), e => e is DamageBox);
            Assert.True(scene.Player.Life <= life - 10 && Seen("tex content/textures/hit"), Record);
            Run("1-20 S", 20);
            Assert.DoesNotContain(scene.GetEntities(), e => e is HealthBox);
            Assert.True(Seen("sound content/audio/health1") && Seen("tex content/textures/heal"), Record);
            Run("1-20 S", 20);
            Assert.DoesNotContain(scene.GetEntities(), e => e is DropBox);
            Assert.True(Seen("sound content/audio/itempickup"), Record);
            Assert.Equal("Excellent Long Rifle Barrel", scene.Player.Inventory[items].Name);
        }

        [Fact]
        public void WarpKeepsHealthAndWeaponThenWinThenMenu()
        {
            Run(ToLevel, 100);
            var scene = Manager.SceneManager;
            Weapon pistol = scene.Player.CurrentWeapon;
            // The shot at frame 1 leaves the pistol at 5/6, while 70 frames of S walk toward the
            // warp.
            Run("1 Mouse.Left\n1-70 S", 70);
            // Setting life to 70 before the warp shows whether health is carried into level 2.
            scene.Player.Life = 70;
            Run("1-40 S", 40);
            // After the warp, the new level's only WarpBox leads to WIN.
            Assert.Equal("WIN", scene.GetEntities().OfType<WarpBox>().Single().NextLevelPath);
            // Level 2 starts the player at 100; an enemy's shot may land on the way.
            Assert.InRange(scene.Player.Life, 1, 70);
            // The very same weapon object is kept, so its 5/6 ammo count carries over too.
            Assert.Same(pistol, scene.Player.CurrentWeapon);
            Assert.True(OnScreen("text \"Pistol 5/6\""), Record);
            Run("1-80 S", 80);
            // The next 80 frames back reach the WIN warp, which plays applause and shows the win
            // screen.
            Assert.True(Seen("sound content/audio/applause") && OnScreen("tex content/textures/winscreen"), Record);
            // Enter returns to the menu, and both the GameManager and the console components are
            // removed from the game.
            Run("1-2 Enter", 40);
            Assert.True(OnScreen("text \"Modular Shooter\" (40,180)") && !OnScreen("winscreen"), Record);
            Assert.DoesNotContain(Game.Components, c => c is GameManager || c is XnaConsole.XnaConsoleComponent);
        }

        [Fact]
        public void PauseAndHelpOnFirstPassAndOnPauseGame()
        {
            // Without ToLevel's second Enter the help screen stays open and the game stays paused.
            Run(ToLevel.Replace("80 Enter\n", ""), 90);
            Assert.True(OnScreen("The goal is to reach the exit zones") && Manager.Paused, Record);
            Run("1 Enter", 30);
            Assert.False(Manager.Paused);
            // Escape pauses the game and brings the help back, and a second Escape below closes it
            // and resumes.
            Run("1 Escape", 30);
            Assert.True(OnScreen("The goal is to reach the exit zones") && Manager.Paused, Record);
            Run("1 Escape", 30);
            Assert.False(OnScreen("The goal is"));
            Assert.False(Manager.Paused);
        }
    }
}
