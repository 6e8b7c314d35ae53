using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using ModShooter.GameSystem.Entities;
using ModShooter.GameSystem.PhysicsHelpers;

namespace ModShooter.Tests
{
    /// <summary>The jobs of issue 7, each from the program's start.</summary>
    [Collection("ModShooter")]
    public class GameJobs : Harness
    {
        [Fact]
        public void SplashLogosSkipToMenuWithMusicAndEscapeQuits()
        {
            Run("10 Space\n20 Mouse=5,5 Mouse.Left\n", 25);
            Assert.True(Seen("tex Content/Images/xna_splash") && Seen("tex Content/Images/cse_splash") && Seen("tex Content/Images/osu_splash"), Record);
            Assert.False(Seen("Modular Shooter"));
            Run("", 120);
            Assert.True(Seen("music content/audio/trickymp3"), Record);
            Assert.True(OnScreen("text \"Modular Shooter\" (40,180)") && OnScreen("text \"Exit\" (40,240)"), Record);

            Game.Dispose();
            Game = new ModShooter();
            Run("3 Escape", 5);
            Assert.True(Game.IsExiting, Record);
        }

        [Fact]
        public void MenuByKeysAndMouse()
        {
            Run("2 Space\n4 Space\n6 Space\n60 Down\n62 Enter", 70);
            Assert.True(OnScreen("text \"Toggle Fullscreen\""), Record);
            // Back is the seventh options entry; then Exit, the fourth menu entry, by the mouse.
            Run("1 Mouse=50,304\n2 Mouse.Left\n40 Mouse=50,244\n41 Mouse.Left", 45);
            Assert.False(OnScreen("Toggle Fullscreen"));
            Assert.True(Game.IsExiting, Record);
        }

        [Fact]
        public void OptionsFullScreenAndWindowSizes()
        {
            Run("2 Space\n4 Space\n6 Space\n60 Down\n62 Enter", 80);
            GraphicsDeviceManager graphics = Game.graphics;
            Run("1 Mouse=50,184\n2 Mouse.Left", 3);
            Assert.True(graphics.IsFullScreen, Record);
            Run("2 Mouse.Left", 3);
            Assert.False(graphics.IsFullScreen);
            int[] rows = { 224, 244, 264, 284 };
            int[] widths = { 640, 800, 1024, 1280 };
            for (int i = 0; i < 4; i++)
            {
                Run("1 Mouse=50," + rows[i] + "\n2 Mouse.Left", 3);
                Assert.Equal(widths[i], Game.GraphicsDevice.Viewport.Width);
            }
            Run("1 Mouse=50,304\n2 Mouse.Left", 40);
            // The menu is laid out again for 1280 x 720.
            Assert.True(OnScreen("text \"Modular Shooter\" (64,216)"), Record);
        }

        [Fact]
        public void CreditsThenBack()
        {
            Run("2 Space\n4 Space\n6 Space\n60 Down\n62 Down\n64 Enter\n100 Space\n110 Space\n120 Space\n130 Space\n140 Space", 200);
            foreach (string name in new[] { "modshooteris", "sam", "robin", "casey", "morgan" })
                Assert.True(Seen("tex Content/Images/" + name), Record);
            Assert.True(OnScreen("text \"Credits\" (40,220)"), Record);
        }

        [Fact]
        public void PlayMoveLookSprintJumpCrouchFootsteps()
        {
            Run(ToLevel, 100);
            Assert.True(OnScreen("model Content/Models/room") && OnScreen("text \"Health: 100\""), Record);
            var camera = Manager.SceneManager.Camera;
            Vector3 start = camera.Position;
            Run("1-30 W", 30);
            float walked = camera.Position.Z - start.Z;
            Assert.True(walked > 5, Record);
            Assert.True(Seen("sound Content/Audio/concreteFootstep2"), Record);
            start = camera.Position;
            Run("1-30 W LeftShift", 30);
            Assert.True(camera.Position.Z - start.Z > walked * 1.5f, Record);
            start = camera.Position;
            Run("1-20 A", 20);
            Assert.True(camera.Position.X > start.X + 3, Record);
            Run("1 Mouse=460,300", 2);
            Assert.True(camera.Rotation.Y < -0.1f, Record);
            Run("1-15 Space", 15);
            Assert.True(camera.Position.Y > start.Y + 2, Record);
            Run("", 60);
            Run("1-10 LeftControl", 10);
            Assert.True(camera.IsCrouching, Record);
            Run("", 5);
            Assert.False(camera.IsCrouching);
        }

        [Fact]
        public void FireHitsPushesKillsEnemyClicksEmptyAndReloads()
        {
            Run(ToLevel, 100);
            Enemy guard = Manager.SceneManager.GetEntities().OfType<Enemy>().First(e => e.Name == "guard");
            Vector3 at = guard.SceneNode.Position;
            Run("1 Mouse.Left", 2);
            Assert.Contains(Game.Components, c => c is HitscanBullet && ((HitscanBullet)c).Fired);
            Assert.Equal(15, guard.Life);
            Assert.True(guard.SceneNode.Position.Z > at.Z, Record);
            Assert.True(OnScreen("text \"Pistol 5/6\""), Record);
            Run("1-60 Mouse.Left", 60);
            Assert.True(guard.Life <= 0, Record);
            Assert.DoesNotContain(guard, Manager.SceneManager.GetEntities());
            Assert.Contains(Manager.SceneManager.GetEntities(), e => e is DropBox || e is HealthBox);
            Run("1 Mouse.Left\n3 Mouse.Left", 4);
            Assert.True(OnScreen("text \"Pistol 0/6\""), Record);
            Assert.True(Seen("sound Content/Audio/gunClick"), Record);
            Run("1 R", 2);
            Assert.True(Seen("sound content/audio/reload") && OnScreen("text \"Pistol 6/6\""), Record);
        }
    }
}
