/*
 * Checks the rules that the console and inventory jobs rest on, each test starting in a level
 * reached by running ToLevel for 90 frames. Weapon stats and names are derived from their parts.
 * Carried health and weapon apply to one level load only. Levels are saved and reloaded, also
 * under a comma-decimal culture. A level whose XML lacks its parts is rejected.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;
using ModShooter.GameSystem.Entities;
using Action = ModShooter.GameSystem.Entities.Action;

namespace ModShooter.Tests
{
    /// <summary>The rules the jobs rest on, in a level started as the program starts it.</summary>
    [Collection("ModShooter")]
    public class Rules : Harness
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own freshly started
        /// game in the level.
        /// </summary>
        public Rules()
        {
            Run(ToLevel, 90);
        }

        [Fact]
        public void WeaponStatsComeFromTheParts()
        {
            var player = Manager.SceneManager.Player;
            Action action = new Action(Manager, 3, 10, ammoTypeEnum.LargeBullet, itemQualityEnum.Excellent, true);
            Barrel barrel = new Barrel(Manager, barrelLengthEnum.Long, ammoTypeEnum.LargeBullet, itemQualityEnum.Poor);
            // The stats are whole numbers cut down from the products below, and the new weapon's
            // Ammo starts equal to its capacity.
            Weapon rifle = new Weapon(Manager, action, barrel);
            // 20 * 1.25 (the action's quality only) * 1.1 (long) = 27.5; 3 * 1.25 = 3.75; 10 * 1.25 = 12.5.
            Assert.Equal(new object[] { 27, 3, 12, 12, true, "Rifle" }, new object[] { rifle.Damage, rifle.FireRate, rifle.AmmoCapacity, rifle.Ammo, rifle.IsAuto, rifle.Name });

            Barrel pistolBarrel = new Barrel(Manager, barrelLengthEnum.Short, ammoTypeEnum.SmallBullet, itemQualityEnum.Good);
            // An action for large bullets and a barrel for small ones still make a Weapon object,
            // whose Name holds the error text.
            Assert.Equal("Incompatible types!", new Weapon(Manager, action, pistolBarrel).Name);
            player.Inventory.Add(action);
            player.Inventory.Add(pistolBarrel);
            // AssembleWeapon refuses the same pair and leaves the action in the inventory.
            Assert.False(player.AssembleWeapon(action, pistolBarrel));
            Assert.Contains(action, player.Inventory);

            // The level's weapon, read from XML: 5 * 1.0 * 1.0, 5 shots a second, 6 rounds.
            Weapon pistol = player.CurrentWeapon;
            Assert.Equal(new object[] { 5, 5, 6, 6 }, new object[] { pistol.Damage, pistol.FireRate, pistol.AmmoCapacity, pistol.Ammo });
        }

        [Fact]
        public void CarriedHealthAndWeaponAreAppliedOnce()
        {
            var levels = Manager.LevelManager;
            var player = Manager.SceneManager.Player;
            Weapon pistol = player.CurrentWeapon;
            // Health and weapon set before a load are applied to the player and then cleared:
            // health to -1 and weapon to null. The next load therefore gives 100 life and a new
            // Pistol.
            levels.ToBeLoadedHealth = 40;
            levels.ToBeLoadedWeapon = pistol;
            levels.LoadLevel("Levels/level2.xml");
            Assert.Equal(40, player.Life);
            Assert.Same(pistol, player.CurrentWeapon);
            Assert.Equal(-1, levels.ToBeLoadedHealth);
            Assert.Null(levels.ToBeLoadedWeapon);
            levels.LoadLevel("Levels/room.xml");
            Assert.Equal(100, player.Life);
            Assert.Equal("Pistol", player.CurrentWeapon.Name);
            Assert.NotSame(pistol, player.CurrentWeapon);
        }

        [Fact]
        public void SavedLevelLoadsBackWithDropsAndWithoutAWeapon()
        {
            var scene = Manager.SceneManager;
            string file = Path.Combine("Levels", "roundtrip.xml");
            // The weapon is dequipped before the write, so the saved level holds none, as the
            // assert after the reload expects.
            scene.Player.DequipWeapon();
            Manager.LevelManager.CurrentLevel.WriteLevel(file);
            // Entities are compared as sorted "Type Name" strings, so their order after the reload
            // does not matter.
            var before = scene.GetEntities().Select(e => e.GetType().Name + " " + e.Name).OrderBy(n => n).ToList();

            Manager.LevelManager.LoadLevel(file);
            File.Delete(file);
            Assert.Null(scene.Player.CurrentWeapon);
            Assert.Equal(before, scene.GetEntities().Select(e => e.GetType().Name + " " + e.Name).OrderBy(n => n).ToList());
            DropBox drop = scene.GetEntities().OfType<DropBox>().Single();
            // The single drop box must keep its barrel through the round trip, both its name and
            // its length.
            Assert.Equal("Excellent Long Rifle Barrel", drop.actionOrBarrel.Name);
            Assert.Equal(barrelLengthEnum.Long, ((Barrel)drop.actionOrBarrel).Length);
        }

        [Fact]
        public void SavedLevelLoadsBackInACommaDecimalCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, and the game is rebuilt under this culture so
            // that both writing and reading run with it.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Game.Dispose();
                Game = new ModShooter();
                Run(ToLevel, 90);
                var scene = Manager.SceneManager;
                string file = Path.Combine("Levels", "comma.xml");
                scene.Player.DequipWeapon();
                Manager.LevelManager.CurrentLevel.WriteLevel(file);
                // ToDictionary throws on a repeated name, so this test needs unique entity names;
                // each position must come back within 0.001.
                var before = scene.GetEntities().ToDictionary(e => e.Name, e => e.SceneNode.Position);
                Manager.LevelManager.LoadLevel(file);
                File.Delete(file);
                Assert.Equal(before.Count, scene.GetEntities().Count);
                foreach (Entity e in scene.GetEntities())
                    Assert.True(Microsoft.Xna.Framework.Vector3.Distance(before[e.Name], e.SceneNode.Position) < 0.001f, e.Name + " " + before[e.Name] + " " + e.SceneNode.Position);
            }
            finally
            {
                // The culture is restored in finally, so that later tests run under the original
                // culture even when this one fails.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void LevelWithoutItsParts()
        {
            XmlDocument doc = new XmlDocument();
            // The level element holds only its model, and LoadFromXml must reject it with an
            // ArgumentException.
            doc.LoadXml("<level><levelModel>Content/Models/room</levelModel></level>");
            Level level = new Level(Manager);
            Assert.Throws<System.ArgumentException>(() => level.LoadFromXml(doc.DocumentElement));
        }
    }
}
