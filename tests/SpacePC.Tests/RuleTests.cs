/*
 * Checks planet upgrades, planet capture and ship combat against a live game, through the shared
 * static Items state and the Campaign read off the game. The constructor builds a fresh game for
 * each test: a fixed random seed, cleared input and screen records, trial mode, then a short
 * script that reaches the first level within 31 frames. Start, Run, Field and Play come in through
 * the static using of JobTests. The "SpacePC" collection keeps these tests from running in
 * parallel with the others in it, which share the same statics.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static SpacePC.Tests.JobTests;

namespace SpacePC.Tests
{
    /// <summary>Rules the jobs rest on, played in the campaign's first level.</summary>
    [Collection("SpacePC")]
    public class RuleTests : IDisposable
    {
        readonly Game1 game;
        readonly Campaign campaign;

        public RuleTests()
        {
            // Seeding the shared generator makes every run of the level play out the same way.
            Items.random = new Random(1);
            ScriptedInput.Reset();
            ScreenRecord.Clear();
            Guide.SimulateTrialMode = true;
            game = Start("1 Space\n30 Pad1.A\n");
            // Runs one frame past the Pad1.A at frame 30, so that press has been handled.
            Run(game, 31);
            campaign = Field<Campaign>(game, "Campaign");
        }

        public void Dispose()
        {
            // Clears the loaded script so it cannot feed inputs into the next test's game.
            ScriptedInput.Reset();
        }

        [Fact]
        public void IndustrializeBuildsInElevenFramesAndMilitarizeDoublesHealth()
        {
            Planet acolyte = (Planet)Items.objList[Items.Planets[1]];
            acolyte.StartUpgrade(Planet.PlanetUpgrade.creationTimer, 1000);
            Assert.Equal(500, Items.money);
            // A build cannot start while the upgrade runs.
            acolyte.StartCreatingShip("small");
            Assert.Null(acolyte.ShipCreating);
            // Bounded at 1100 frames, so an upgrade that never ends fails the asserts below
            // instead of hanging.
            for (int i = 0; i < 1100 && acolyte.upgrading; i++)
                Play(game, campaign, 1);
            Assert.False(acolyte.upgrading);
            Assert.Equal(10, acolyte.shipCreationTimer);
            Assert.False(acolyte.IncomeUpgradeAvailable || acolyte.HealthUpgradeAvailable);

            acolyte.StartCreatingShip("small");
            // With the timer at 10, the ship is still under way after 10 frames and comes out on
            // the 11th.
            Run(game, 10);
            Assert.NotNull(acolyte.ShipCreating);
            Run(game, 1);
            Assert.Null(acolyte.ShipCreating);
            Assert.True(Items.myShips[0].alive);
            // A capture takes the upgrade away, so it cannot be stacked.
            acolyte.Destroy(Items.enemy);
            // The capture also puts the timer back to 250.
            Assert.Equal(250, acolyte.shipCreationTimer);

            Planet silo = (Planet)Items.objList[Items.Planets[4]];
            silo.Upgrade(Planet.PlanetUpgrade.health);
            // The health upgrade raises the cap to 800 and fills health to it; the capture below
            // halves the cap to 400.
            Assert.Equal(800, silo.maxHealth);
            Assert.Equal(800, silo.health);
            Assert.False(silo.CreationUpgradeAvailable || silo.IncomeUpgradeAvailable);
            silo.Destroy(Items.enemy);
            Assert.Equal(400, silo.maxHealth);
            Assert.Equal(100, silo.income);
        }

        [Fact]
        public void APlanetAtZeroHealthGoesToItsLastAttackersSideAndAliensTakeItForTheEnemy()
        {
            Planet acolyte = (Planet)Items.objList[Items.Planets[1]];
            acolyte.StartCreatingShip("small");
            Assert.Equal(600, Items.money);
            Ship raider = Items.enemyShips[0];
            // The raider must be on the enemy side before it is named as the planet's last
            // attacker.
            campaign.CreateShip(Items.enemy, "small", new Vector2(0, 2000), raider);
            acolyte.lastDamagingShip = raider;
            acolyte.health = 0;
            // One frame lets the update act on the zero health.
            Run(game, 1);
            Assert.Same(Items.enemy, acolyte.controller);
            Assert.Equal(acolyte.maxHealth, acolyte.health);
            // The build under way is dropped and paid back.
            Assert.Null(acolyte.ShipCreating);
            // Money goes from 600 to 800 once the build is dropped.
            Assert.Equal(800, Items.money);
            Assert.True(acolyte.CreationUpgradeAvailable && acolyte.IncomeUpgradeAvailable && acolyte.HealthUpgradeAvailable);

            acolyte.controller = Items.player;
            // With the attacker switched to the alien side, the planet still ends under
            // Items.enemy.
            raider.controller = Items.alien;
            acolyte.health = 0;
            Run(game, 1);
            Assert.Same(Items.enemy, acolyte.controller);
        }

        [Fact]
        public void AHitShipTurnsOnItsAttackerAndDiesAtZeroHealth()
        {
            Ship mine = Items.myShips[0], theirs = Items.enemyShips[0];
            campaign.CreateShip(Items.player, "small", new Vector2(1300, 1100), mine);
            campaign.CreateShip(Items.enemy, "large", new Vector2(1350, 1100), theirs);
            // A hit of 3 from a health of 50 leaves 47 and turns the ship on its attacker.
            mine.Damage(3, theirs);
            Assert.True(mine.attackOn);
            Assert.Same(theirs, mine.target);
            Assert.Equal(47, mine.health);

            mine.Damage(theirs.damage, theirs);
            Assert.Equal(0, mine.health);
            // The alive flag is checked after a frame, where the update acts on the zero health.
            Run(game, 1);
            Assert.False(mine.alive);
        }
    }
}
