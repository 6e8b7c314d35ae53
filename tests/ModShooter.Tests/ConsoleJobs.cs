/*
 * Drives the ModShooter Python console and inventory form through the Harness. Each test first
 * runs ToLevel for 100 frames to reach the level, then loads input scripts and checks the screen
 * record and the game objects. Console turns typed lines into one frame-timed script, and Click
 * sends a mouse press at a point. The "ModShooter" collection keeps these tests from running
 * alongside the other game tests, which share static input and record state.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using ModShooter.GameSystem.Entities;
using XnaConsole;
using Microsoft.Xna.Framework.Graphics;

namespace ModShooter.Tests
{
    /// <summary>The jobs of the Python console and the inventory, in a level.</summary>
    [Collection("ModShooter")]
    public class ConsoleJobs : Harness
    {
        /// <summary>Opens the console in the level unless it is open, and types the lines, each ended by Enter.</summary>
        void Console(params string[] lines)
        {
            // The OemTilde on frame 1 is added only when the console is closed, because it opens
            // the console; typing starts at frame 3 either way.
            string script = Manager.Console.Console.State == ConsoleState.Closed ? "1 OemTilde\n" : "";
            int frame = 3;
            foreach (string line in lines)
            {
                // An empty line sends only Enter, which still lands two frames later: "" at frame
                // 3 puts Enter at 5 and the next line at 7.
                if (line.Length > 0)
                    script += frame + " Text=" + line + "\n";
                // Each line gets two frames per character plus two before its Enter and two after:
                // "1+2" typed at frame 3 puts Enter at 11 and the next line at 13.
                frame += line.Length * 2 + 2;
                script += frame + " Enter\n";
                frame += 2;
            }
            // The final frame value is two past the last Enter, so the run ticks beyond it before
            // the asserts read the record.
            Run(script, frame);
        }

        [Fact]
        public void PythonLinesBlocksErrorsAndClose()
        {
            Run(ToLevel, 100);
            var camera = Manager.SceneManager.Camera;
            // The lines cover a plain expression, a for block closed by the empty line, an
            // expression whose value is the player object, and two lines expected to give the two
            // ERROR texts checked below.
            Console("1+2", "for i in range(3):", "  print(i)", "", "game.SceneManager.Player", "print 1", "wwww");
            Assert.Equal(ConsoleState.Open, Manager.Console.Console.State);
            // Seen searches every recorded line, and the pattern spans two draw items in one line,
            // so the echo at (10,10) and its result at (10,30) must appear in the same frame.
            Assert.True(Seen("text \">>> 1+2\" (10,10) | text \"3\" (10,30)"), Record);
            Assert.True(OnScreen("text \"0\"") && OnScreen("text \"1\"") && OnScreen("text \"2\""), Record);
            Assert.True(OnScreen("text \"<ModShooter.GameSystem.Entities.Player object"), Record);
            Assert.True(OnScreen("text \"ERROR: invalid syntax\""), Record);
            Assert.True(OnScreen("ERROR: name 'wwww' is not defined"), Record);
            // The player takes no input while the console is open.
            Vector3 at = camera.Position;
            // W is held for frames 1 to 60, yet the camera must move less than 3 units while the
            // console is open.
            Run("1-60 W", 60);
            Assert.True(Vector3.Distance(at, camera.Position) < 3, "moved " + at + camera.Position);
            // OemTilde at frame 1 closes the console, and W held from frame 3 must then carry the
            // camera more than 10 units along Z.
            Run("1 OemTilde\n3-62 W", 62);
            Assert.False(OnScreen(">>>"));
            Assert.Equal(ConsoleState.Closed, Manager.Console.Console.State);
            Assert.True(camera.Position.Z > at.Z + 10);
        }

        [Fact]
        public void EmptyLineJustPromptsAgain()
        {
            Run(ToLevel, 100);
            Console("", "1+2");
            // The empty line echoes a bare prompt, and each later item is drawn 20 pixels lower.
            Assert.True(Seen("text \">>> \" (10,10) | text \">>> 1+2\" (10,30) | text \"3\" (10,50)"), Record);
        }

        [Fact]
        public void SaveAndLoadLevels()
        {
            Run(ToLevel, 100);
            string file = Path.Combine("Levels", "saved.xml");
            // The file is removed first so that the content check reads only what this run saved.
            File.Delete(file);
            var levels = Manager.LevelManager;
            Level first = levels.CurrentLevel;
            // The save writes into the Levels folder (see file above), the first load must replace
            // CurrentLevel, the missing file must report an error, and the save into a folder that
            // does not exist must fail.
            Console("save saved.xml", "load saved.xml", "load missing.xml", "save nodir/saved.xml");
            Assert.Contains("<enemytype>PATROL_AND_CHASE</enemytype>", File.ReadAllText(file));
            Assert.NotSame(first, levels.CurrentLevel);
            // The file that is missing leaves the loaded level in place.
            Assert.Equal(4, Manager.SceneManager.GetEntities().OfType<Enemy>().Count());
            Assert.True(OnScreen("text \"Error loading missing.xml\""), Record);
            Assert.True(OnScreen("text \"Error saving nodir/saved.xml\""), Record);
            File.Delete(file);
        }

        [Fact]
        public void EachLoadLeavesTheLoadedWeaponOnceInTheInventory()
        {
            Run(ToLevel, 100);
            // Loading the same level twice must leave exactly one weapon in the inventory, the one
            // in the player's hand.
            Console("load room.xml", "load room.xml");
            var player = Manager.SceneManager.Player;
            Assert.Equal(new[] { player.CurrentWeapon }, player.Inventory.OfType<Weapon>());
        }

        [Fact]
        public void SpawnEveryKindAndRejectBadLines()
        {
            Run(ToLevel, 100);
            var scene = Manager.SceneManager;
            // The spawned bodies may push the player into the level's damage box, which is used up.
            var before = scene.GetEntities().ToList();
            Console("spawn item model Cats scale 1", "spawn enemy model enemy scale 3 enemytype PATROL",
                "spawn warpbox scale 1 level WIN", "spawn damagebox scale 1 damage 5",
                "spawn healthbox model cross scale 1 health 10", "spawn dropbox model Cats scale 1");
            // Bullets are left out, so only the six spawned kinds remain, in the order the
            // commands ran.
            var spawned = scene.GetEntities().Except(before).Where(e => !(e is Bullet)).ToList();
            Assert.Equal(new[] { "Item", "Enemy", "WarpBox", "DamageBox", "HealthBox", "DropBox" }, spawned.Select(e => e.GetType().Name));
            Assert.False(OnScreen("Unable to interpret spawn command"));
            // These three lines are malformed, and each must add its own error line: the last
            // frame must show all three at once.
            Console("spawn thing", "spawn", "spawn enemy model enemy");
            Assert.True(3 == ScreenRecord.Frame.Count(l => l.StartsWith("text \"Unable to interpret spawn command\"")), string.Join(" | ", ScreenRecord.Frame.Where(l => l.StartsWith("text"))));
        }
    
        /// <summary>A click at the point: pressed on the first frame, released on the second.</summary>
        void Click(int x, int y)
        {
            Run("1 Mouse=" + x + "," + y + " Mouse.Left", 3);
        }

        [Fact]
        public void InventoryCreateEquipUnequipDisassembleDiscard()
        {
            Run(ToLevel + "101 I", 102);
            var player = Manager.SceneManager.Player;
            Assert.True(OnScreen("text \"Inventory\" (34,30)") && OnScreen("text \"Broken Rifle Action\" (60,100)") && OnScreen("text \"Pistol\" (340,60)"), Record);
            // The click points are screen positions on the form, and each step is checked by the
            // text it brings up: the first selection shows its ammo type, and the next pair of
            // clicks fails with mismatched parts.
            Click(70, 105);
            Assert.True(OnScreen("text \"LargeBullet\" (60,230)"), Record);
            Click(210, 65);
            Click(170, 205);
            Assert.True(OnScreen("text \"Incompatible types!\""), Record);
            Click(390, 325);
            // With the entry at (70,65) chosen instead, the same two clicks build a weapon from
            // the good pistol action and the poor short barrel.
            Click(70, 65);
            Click(210, 65);
            Click(170, 205);
            Assert.True(OnScreen("text \"Weapon Created!\"") && OnScreen("text \"Good Pistol Action and Poor Short Pistol Barrel combined!\""), Record);
            Click(390, 325);
            Click(350, 85);
            Assert.True(OnScreen("text \"Damage: 4\" (340,230)") && OnScreen("text \"Shots/second: 2\""), Record);
            Click(485, 65);
            Assert.True(OnScreen("text \"Weapon Equipped\""), Record);
            Weapon created = player.CurrentWeapon;
            Click(390, 325);
            // Closing the form; the mouse goes back to the middle before the view takes it again.
            Run("1 Mouse=615,35 Mouse.Left\n3 Mouse=400,300", 4);
            // Closing the form must also lift the pause.
            Assert.False(Manager.Paused);
            Enemy guard = Manager.SceneManager.GetEntities().OfType<Enemy>().First(e => e.Name == "guard");
            Run("1 Mouse.Left", 2);
            // One left click fires once: the guard's life reads 16, and the counter shows 11 of 12
            // rounds.
            Assert.True(guard.Life == 16 && OnScreen("text \"Pistol 11/12\""), Record);

            Run("1 I", 2);
            // The inventory is reopened, and the unequip click leaves the player without a weapon.
            Click(485, 95);
            Assert.Null(player.CurrentWeapon);
            Click(350, 85);
            Click(485, 125);
            Assert.True(OnScreen("text \"Weapon Disassembled!\""), Record);
            Assert.DoesNotContain(created, player.Inventory);
            Click(390, 325);
            int count = player.Inventory.Count;
            // Discarding goes through a confirmation form; confirming removes exactly one item.
            Click(485, 385);
            Assert.True(OnScreen("text \"Discard Item\" (64,60)"), Record);
            Click(100, 95);
            Click(265, 515);
            Assert.Equal(count - 1, player.Inventory.Count);
            Click(445, 65);
            Click(615, 35);
            // An empty script ticks two frames with no input, so the closed form drops out of the
            // frame record.
            Run("", 2);
            Assert.False(OnScreen("Inventory"));
            Assert.False(Manager.Paused);
        }
    }
}
