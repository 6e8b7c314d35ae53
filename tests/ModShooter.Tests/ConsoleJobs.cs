using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using ModShooter.GameSystem.Entities;
using XnaConsole;
using Microsoft.Xna.Framework.Graphics;

namespace ModShooter.Tests
{
    /// <summary>The jobs of issue 8: the Python console and the inventory, in a level.</summary>
    [Collection("ModShooter")]
    public class ConsoleJobs : Harness
    {
        /// <summary>Opens the console in the level, types the lines (each ended by Enter) and closes it.</summary>
        void Console(params string[] lines)
        {
            string script = "1 OemTilde\n";
            int frame = 3;
            foreach (string line in lines)
            {
                if (line.Length > 0)
                    script += frame + " Text=" + line + "\n";
                frame += line.Length * 2 + 2;
                script += frame + " Enter\n";
                frame += 2;
            }
            Run(script, frame);
        }

        [Fact]
        public void PythonLinesBlocksErrorsAndClose()
        {
            Run(ToLevel, 100);
            var camera = Manager.SceneManager.Camera;
            Vector3 at = camera.Position;
            Console("1+2", "for i in range(3):", "  print(i)", "", "game.SceneManager.Player", "print 1", "wwww");
            Assert.Equal(ConsoleState.Open, Manager.Console.Console.State);
            Assert.True(OnScreen("text \">>> 1+2\" (10,10) | text \"3\""), Record);
            Assert.True(OnScreen("text \"0\"") && OnScreen("text \"1\"") && OnScreen("text \"2\""), Record);
            Assert.True(OnScreen("text \"<ModShooter.GameSystem.Entities.Player object"), Record);
            Assert.True(OnScreen("text \"ERROR: invalid syntax\""), Record);
            Assert.True(OnScreen("ERROR: name 'wwww' is not defined"), Record);
            Assert.True(Vector3.Distance(at, camera.Position) < 0.5f);
            Run("1 OemTilde", 2);
            Assert.False(OnScreen(">>>"));
            Assert.Equal(ConsoleState.Closed, Manager.Console.Console.State);
        }

        [Fact]
        public void SaveAndLoadLevels()
        {
            Run(ToLevel, 100);
            string file = Path.Combine("Levels", "saved.xml");
            File.Delete(file);
            var levels = Manager.LevelManager;
            Level first = levels.CurrentLevel;
            Console("save saved.xml", "load saved.xml", "load missing.xml");
            Assert.True(File.ReadAllText(file).Contains("<enemytype>PATROL_AND_CHASE</enemytype>"));
            Assert.NotSame(first, levels.CurrentLevel);
            Assert.Equal(4, Manager.SceneManager.GetEntities().OfType<Enemy>().Count());
            Assert.True(OnScreen("text \"Error loading missing.xml\""), Record);
            File.Delete(file);
        }

        [Fact]
        public void SpawnEveryKindAndRejectBadLines()
        {
            Run(ToLevel, 100);
            var scene = Manager.SceneManager;
            int count = scene.GetEntities().Count;
            Console("spawn item model Cats scale 1", "spawn enemy model enemy scale 3 enemytype PATROL",
                "spawn warpbox scale 1 level WIN", "spawn damagebox scale 1 damage 5",
                "spawn healthbox model cross scale 1 health 10", "spawn dropbox model Cats scale 1");
            var spawned = scene.GetEntities().Skip(count).ToList();
            Assert.Equal(new[] { "Item", "Enemy", "WarpBox", "DamageBox", "HealthBox", "DropBox" }, spawned.Select(e => e.GetType().Name));
            Assert.False(OnScreen("Unable to interpret spawn command"));
            Console("spawn thing", "spawn item scale 1");
            Assert.Equal(2, ScreenRecord.Frame.Count(l => l == "text \"Unable to interpret spawn command\" (10,10)" || l.StartsWith("text \"Unable to interpret spawn command\"")));
        }
    }
}
