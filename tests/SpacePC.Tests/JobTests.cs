/*
 * Plays SpacePC's jobs from a fresh Game1 driven by scripted pad and keyboard input. Each test
 * builds the game with Start, advances it with Run, RunUntil, MoveCursor or Play, and reads
 * private state through the reflection helper Field and the screen record. Static state outlives
 * each Game1, so the constructor and Dispose reset it: the seeded Items.random, the script, the
 * record, trial mode and sign-in. The "SpacePC" collection keeps these tests from running in
 * parallel with others that share that state.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SpacePC;
using Xunit;

namespace SpacePC.Tests
{
    /// <summary>
    /// The game's jobs, each played from the game's start with an input script. Frames of a script
    /// count from its loading (1 = the next frame run).
    /// </summary>
    [Collection("SpacePC")]
    public class JobTests : IDisposable
    {
        /// <summary>
        /// xUnit runs this constructor before each test.
        /// </summary>
        public JobTests()
        {
            // The fleets' move and attack spreads are rolled: seeded, so every run plays the same.
            Items.random = new Random(1);
            ScriptedInput.Reset();
            ScreenRecord.Clear();
            // Tests run in trial mode by default; the full-version tests switch it off themselves,
            // and Dispose switches it back on.
            Guide.SimulateTrialMode = true;
            SignedInGamer.SignOutAll();
        }

        public void Dispose()
        {
            Guide.SimulateTrialMode = true;
            SignedInGamer.SignOutAll();
            ScriptedInput.Reset();
        }

        /// <summary>
        /// The script is loaded only after the game is built.
        /// </summary>
        internal static Game1 Start(string script)
        {
            Game1 game = new Game1();
            ScriptedInput.Load(script);
            return game;
        }

        internal static void Run(Game1 game, int frames)
        {
            for (int i = 0; i < frames; i++)
                game.Tick();
        }

        /// <summary>Runs until the condition holds, at most the given number of frames.</summary>
        internal static void RunUntil(Game1 game, Func<bool> condition, int maxFrames)
        {
            // The condition is checked before each tick, so no frame runs if it already holds. The
            // final assert makes a timeout fail with the frame budget in its message.
            for (int i = 0; i < maxFrames && !condition(); i++)
                game.Tick();
            Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
        }

        internal static T Field<T>(object owner, string name)
        {
            // Fields inherited from a base type as private are not found this way. An unknown name
            // returns null, and the GetValue call then throws.
            FieldInfo field = owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)field.GetValue(owner);
        }

        internal static string State(Game1 game)
        {
            // The state is compared by name, such as "Menu" or "Campaign", so tests need no
            // reference to its type.
            return Field<object>(game, "gamestate").ToString();
        }

        /// <summary>Asserts that the last frame drawn shows the item.</summary>
        internal static void Shown(string item)
        {
            // Shown needs a line of the last frame that starts with the item; Recorded needs any
            // line of the whole record that contains it.
            Assert.Contains(ScreenRecord.Frame, i => i.StartsWith(item));
        }

        /// <summary>Asserts that some line of the screen record holds the item.</summary>
        internal static void Recorded(string item)
        {
            Assert.Contains(ScreenRecord.Lines, l => l.Contains(item));
        }

        /// <summary>Closes with Start each dialogue box that opens in the next 60 frames.</summary>
        internal static void CloseDialogues(Game1 game, Campaign campaign)
        {
            // On each frame with a dialogue box open, the loaded Start press replaces any script
            // loaded before. After 60 frames no box may remain open.
            for (int i = 0; i < 60; i++)
            {
                if (Field<bool>(campaign, "TextBoxOn"))
                    ScriptedInput.Load("1 Pad1.Start\n");
                game.Tick();
            }
            Assert.False(Field<bool>(campaign, "TextBoxOn"));
        }

        /// <summary>Moves the cursor with the left stick (11 pixels a frame at full tilt) onto a screen point.</summary>
        internal static void MoveCursor(Game1 game, Vector2 to)
        {
            Vector2 delta = to - Cursor.cursorPosition;
            // The frame count covers the longer axis at 11 pixels a frame, and both stick values
            // are scaled so the axes finish together. For example, a move of (-40,-110) takes 10
            // frames with LeftX about -0.364 and LeftY 1. Y is negated because the stick's
            // positive Y moves the cursor up the screen.
            int frames = (int)Math.Ceiling(Math.Max(Math.Abs(delta.X), Math.Abs(delta.Y)) / 11f);
            // When the cursor is already on the point, no script is loaded and no frame runs.
            if (frames == 0)
                return;
            // InvariantCulture keeps a point as the decimal mark in the script whatever the
            // thread's culture.
            ScriptedInput.Load(string.Format(CultureInfo.InvariantCulture, "1-{0} Pad1.LeftX={1} Pad1.LeftY={2}\n",
                frames, delta.X / (11f * frames), -delta.Y / (11f * frames)));
            Run(game, frames);
        }

        /// <summary>Runs campaign frames, closing with Start every dialogue box that opens.</summary>
        internal static void Play(Game1 game, Campaign campaign, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                if (Field<bool>(campaign, "TextBoxOn"))
                    ScriptedInput.Load("1 Pad1.Start\n");
                game.Tick();
            }
        }

        /// <summary>
        /// Counts the button textures drawn in the last frame, which the menu tests use as the
        /// number of menu entries.
        /// </summary>
        static int Buttons()
        {
            return ScreenRecord.Frame.Count(i => i.StartsWith("tex buttons "));
        }

        // Title: Space at 1 opens the menu; the menu waits 25 frames before it takes input.
        const string ToMenu = "1 Space\n";

        [Fact]
        public void Job01_StartOnAPadOpensTheMenuAndThatPadControls()
        {
            // Start on pad 2 sets the controlling pad to Two, and the later A must also come from
            // pad 2 to start the campaign.
            Game1 game = Start("5 Pad2.Start\n40 Pad2.A\n");
            Run(game, 5);
            Assert.Equal("Menu", State(game));
            Assert.Equal(PlayerIndex.Two, Items.controller);
            Shown("sound introSong");

            Run(game, 35);
            Assert.Equal("Campaign", State(game));
            Shown("sound song1");
        }

        [Fact]
        public void Job02_TrialMenuShowsBuyAndSkipsTheGreyedEntries()
        {
            // LeftY=-1 pushes the stick down. In trial, one push selects entry 1, a second jumps
            // to 4 past the greyed entries, and a push up returns to 1.
            Game1 game = Start(ToMenu + "30 Pad1.LeftY=-1\n45 Pad1.LeftY=-1\n60 Pad1.LeftY=1\n");
            Run(game, 2);
            Menu menu = Field<Menu>(game, "Menu");
            Assert.True(menu.trial);
            // The trial menu draws five buttons; the full version draws four (see Job04).
            Assert.Equal(5, Buttons());

            Run(game, 29);
            Assert.Equal(1, menu.selected);
            Recorded("[frame 30] sound menu");
            Run(game, 15);
            Assert.Equal(4, menu.selected);
            Run(game, 15);
            Assert.Equal(1, menu.selected);
        }

        [Fact]
        public void Job03_CampaignStartsTypesItsDialogueAndGoesOnLevelByLevel()
        {
            Game1 game = Start(ToMenu + "30 Pad1.A\n");
            Run(game, 30);
            Campaign campaign = Field<Campaign>(game, "Campaign");
            Assert.Equal(Campaign.Level.One, campaign.level);

            Run(game, 201);
            Shown("text \"Z  :  800\"");
            Shown("text \"CREATE SHIP BY SELECTING PLANET AND\\n  PRESSING CREATE SMALL SHIP BUTTON\"");

            // The advisers' dialogue is typed out a character at a time to the textWriting sound.
            Run(game, 320);
            string early = Field<string>(campaign, "typedText");
            Run(game, 30);
            string later = Field<string>(campaign, "typedText");
            Assert.True(later.Length > early.Length && later.StartsWith(early));
            Recorded("sound textWriting");

            // Level one won: its last tip's fleet is gone. A click fades to level two.
            CloseDialogues(game, campaign);
            // Setting the tip to "next10" puts level one at its last step, so the next frame
            // judges the level won.
            campaign.tip = "next10";
            Run(game, 1);
            Shown("text \"VICTORY!\"");
            ScriptedInput.Load("1 Pad1.A\n");
            RunUntil(game, () => campaign.level == Campaign.Level.Two, 400);

            // In trial, winning level three opens the marketplace and goes back to the menu.
            campaign.LevelThreeInitialize();
            // Giving Planets[8] to the player is what wins level three here.
            Items.objList[Items.Planets[8]].controller = Items.player;
            Run(game, 2);
            ScriptedInput.Load("1 Pad1.A\n");
            RunUntil(game, () => State(game) == "Menu", 400);
            // The marketplace must open exactly once, and the game must stay in trial mode.
            Assert.Single(ScreenRecord.Lines, l => l.Contains("guide ShowMarketplace"));
            Assert.True(Guide.IsTrialMode);
        }

        [Fact]
        public void Job04_SkirmishAgainstTheAiInTheFullVersion()
        {
            Guide.SimulateTrialMode = false;
            // In the full version, one push down and A start the skirmish, state Level1, with the
            // AI on.
            Game1 game = Start(ToMenu + "30 Pad1.LeftY=-1\n45 Pad1.A\n");
            Run(game, 2);
            Assert.Equal(4, Buttons());
            Run(game, 43);
            Assert.Equal("Level1", State(game));
            Assert.True(AI.AIon);

            // The waits run in order: the AI builds a ship, gathers a small fleet of at least
            // three ships, then sends a fleet to attack a planet it does not hold.
            RunUntil(game, () => Items.enemyShips.Any(s => s.alive), 3000);
            RunUntil(game, () => AI.smallFleet.alive && AI.smallFleet.shipsInFleet >= 3, 5000);
            RunUntil(game, () => Items.enemyFleet.Any(f => f.alive && f.attacking && f.target is Planet && f.target.controller != Items.enemy), 5000);
        }

        [Fact]
        public void Job04_TheAiAttacksAPlayerPlanetItRanksSecond()
        {
            Guide.SimulateTrialMode = false;
            Game1 game = Start(ToMenu + "30 Pad1.LeftY=-1\n45 Pad1.A\n");
            Run(game, 45);
            // Three destroyers lead; the titan's fleet, worth more than the frigates', takes priority2:
            // SHROUD, after DRAKE, once it is the player's.
            Campaign spawner = new Campaign();
            // Three medium ships and one large ship are placed at (1500,1000) in the first four
            // enemy ship slots.
            for (int i = 0; i < 4; i++)
                spawner.CreateShip(Items.enemy, i < 3 ? "medium" : "large", new Vector2(1500, 1000), Items.enemyShips[i]);
            Planet shroud = (Planet)Items.objList[Items.Planets[9]];
            shroud.controller = Items.player;
            // The timers are set so that the single frame below runs the AI's next decision.
            AI.inGameTime = 300;
            AI.actionTimer = AI.actionTimerInterval - 1;
            Run(game, 1);
            Assert.True(AI.largeFleet.attacking);
            Assert.Same(shroud, AI.largeFleet.target);
        }

        [Fact]
        public void Job05_BuildAShipAndUpgradeAPlanet()
        {
            Game1 game = Start(ToMenu + "30 Pad1.A\n");
            Run(game, 30);
            Campaign campaign = Field<Campaign>(game, "Campaign");
            Planet acolyte = (Planet)Items.objList[Items.Planets[1]];

            // Cursor from (640,360) onto ACOLYTE at (600,250), A; then onto its small-ship button, A.
            ScriptedInput.Load("1-4 Pad1.LeftX=-1\n1-10 Pad1.LeftY=1\n12 Pad1.A\n14-56 Pad1.LeftX=-1\n14-22 Pad1.LeftY=1\n60 Pad1.A\n");
            Run(game, 60);
            Assert.True(acolyte.selected);
            // Money drops from 800 to 600 when the frigate is ordered.
            Assert.Equal(600, Items.money);
            Shown("text \"Z  :  600\"");
            Shown("text \"FRIGATE\"");
            Run(game, 100);
            Assert.Equal(101, acolyte.creationTimer);
            Run(game, 151);
            Assert.True(Items.myShips[0].alive);
            Assert.Equal("small", Items.myShips[0].type);
            Shown("tex ship (600,150)");
            Recorded("sound create");

            // Level three gives a planet of your own with its upgrades: DRACUS at (400,150).
            campaign.LevelThreeInitialize();
            Planet dracus = (Planet)Items.objList[Items.Planets[2]];
            ScriptedInput.Load("1-22 Pad1.LeftX=-1\n1-19 Pad1.LeftY=1\n21 Pad1.A\n23-53 Pad1.LeftX=-1\n23-24 Pad1.LeftY=-1\n56 Pad1.A\n");
            Run(game, 56);
            Shown("text \"ECONOMIZE\"");
            Assert.True(dracus.upgrading);
            Assert.Equal(700, Items.money);
            // After 1001 frames the income upgrade is done, income is 200, and the other two
            // upgrades are no longer offered.
            Run(game, 1001);
            Assert.Equal(Planet.PlanetUpgrade.income, dracus.upgrade);
            Assert.Equal(200, dracus.income);
            Assert.False(dracus.CreationUpgradeAvailable || dracus.HealthUpgradeAvailable);
        }

        [Fact]
        public void Job06_SelectMoveJoinAFleetAndAttack()
        {
            Game1 game = Start(ToMenu + "30 Pad1.A\n");
            Run(game, 30);
            Campaign campaign = Field<Campaign>(game, "Campaign");
            Ship first = Items.myShips[0], second = Items.myShips[1], enemy = Items.enemyShips[5];
            // On screen (world + camera (-900,-750)): (400,350), (500,350) and the enemy at (900,350).
            campaign.CreateShip(Items.player, "small", new Vector2(1300, 1100), first);
            campaign.CreateShip(Items.player, "small", new Vector2(1400, 1100), second);
            campaign.CreateShip(Items.enemy, "small", new Vector2(1800, 1100), enemy);

            ScriptedInput.Load("1-22 Pad1.LeftX=-1\n1 Pad1.LeftY=1\n24 Pad1.A\n26-39 Pad1.LeftY=-1\n41 Pad1.X\n");
            Run(game, 24);
            Assert.True(first.selected);
            Run(game, 17);
            Assert.True(first.MovementOn);
            // The cursor selects at (398,349), then 14 frames down move it 154 pixels to
            // (398,503). Minus the camera offset, that gives the world destination (1298,1253).
            Assert.Equal(new Vector2(1298, 1253), first.destination);

            // X on the other ship: the selected one flies to it and they form a fleet.
            ScriptedInput.Load("1-9 Pad1.LeftX=1\n1-14 Pad1.LeftY=1\n16 Pad1.X\n");
            Run(game, 16);
            Assert.True(first.AddToFleetOn);
            Fleet fleet = Items.playerFleet[0];
            RunUntil(game, () => fleet.alive && fleet.shipsInFleet == 2, 300);
            Assert.True(first.inFleetOn && second.inFleetOn);

            // Select the fleet with A, then X on the enemy ship: the fleet attacks until it is dead.
            MoveCursor(game, fleet.location);
            ScriptedInput.Load("1 Pad1.A\n");
            Run(game, 1);
            Assert.True(fleet.selected);
            MoveCursor(game, enemy.location);
            ScriptedInput.Load("1 Pad1.X\n");
            Run(game, 1);
            Assert.True(fleet.attacking);
            Assert.Same(enemy, fleet.target);
            // The advisers' dialogue opens meanwhile; Start closes it.
            for (int i = 0; i < 1500 && enemy.alive; i++)
                Play(game, campaign, 1);
            Assert.False(enemy.alive);
            Assert.True(first.alive || second.alive);
        }

        [Fact]
        public void Job07_IncomeEvery1001Frames()
        {
            Game1 game = Start(ToMenu + "30 Pad1.A\n");
            Run(game, 30);
            Campaign campaign = Field<Campaign>(game, "Campaign");
            Run(game, 470);
            CloseDialogues(game, campaign);
            // The timer counts 0 to 1000, and the frame after 1000 pays 100 and resets it to 0,
            // which makes one payment every 1001 frames.
            RunUntil(game, () => Items.incomeTimer == 1000, 1000);
            Assert.Equal(800, Items.money);
            Run(game, 1);
            Assert.Equal(900, Items.money);
            Assert.Equal(0, Items.incomeTimer);
            Shown("text \"Z  :  900\"");
        }

        [Fact]
        public void Job08_PauseWithStartAndBackToTheMenu()
        {
            Game1 game = Start(ToMenu + "30 Pad1.A\n");
            Run(game, 30);
            Campaign campaign = Field<Campaign>(game, "Campaign");
            // Start is sent only once controllerColor's alpha reaches 0.
            RunUntil(game, () => campaign.controllerColor.A == 0, 500);
            ScriptedInput.Load("1 Pad1.Start\n");
            Run(game, 1);
            Assert.True(campaign.paused);
            Shown("text \"PAUSED\"");
            int money = Items.money, timer = Items.incomeTimer;
            Run(game, 10);
            // The income timer must not move while the game is paused.
            Assert.Equal(timer, Items.incomeTimer);

            ScriptedInput.Load("1 Pad1.Back\n");
            Run(game, 1);
            Assert.Equal("Menu", State(game));
            Shown("sound introSong");
        }

        [Fact]
        public void Job09_VictoryAndDefeatThenBackToTheMenu()
        {
            Guide.SimulateTrialMode = false;
            Game1 game = Start(ToMenu + "30 Pad1.LeftY=-1\n45 Pad1.A\n");
            Run(game, 46);
            Level level = Field<Level>(game, "Level1");

            // The enemy's home planet falls to a ship of yours: victory.
            Items.myShips[0].controller = Items.player;
            level.enemyHomePlanet.lastDamagingShip = Items.myShips[0];
            level.enemyHomePlanet.health = 0;
            Run(game, 1);
            Assert.Same(Items.player, level.enemyHomePlanet.controller);
            Shown("text \"VICTORY!\"");
            Shown("sound victory");
            ScriptedInput.Load("1 Pad1.A\n");
            Run(game, 1);
            Assert.Equal("Menu", State(game));

            // Your home planet falls to an enemy ship: defeat.
            ScriptedInput.Load("30 Pad1.LeftY=-1\n45 Pad1.A\n");
            Run(game, 46);
            level = Field<Level>(game, "Level1");
            Items.enemyShips[0].controller = Items.enemy;
            level.homePlanet.lastDamagingShip = Items.enemyShips[0];
            level.homePlanet.health = 0;
            Run(game, 1);
            Shown("text \"DEFEAT!\"");
            Shown("sound defeat");
            ScriptedInput.Load("1 Pad1.A\n");
            Run(game, 1);
            Assert.Equal("Menu", State(game));
        }

        [Fact]
        public void Job10_OnlineFindsNoGamesCreatesALobbyAndLeaves()
        {
            Guide.SimulateTrialMode = false;
            // Two pushes down reach the online entry: A asks for sign-in, Y at 70 creates a lobby,
            // and B at 80 leaves it.
            Game1 game = Start(ToMenu + "30 Pad1.LeftY=-1\n45 Pad1.LeftY=-1\n60 Pad1.A\n70 Pad1.Y\n80 Pad1.B\n");
            Run(game, 60);
            Recorded("guide ShowSignIn");
            Assert.Equal("Player1", Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
            Run(game, 1);
            Assert.Equal("LobbyList", State(game));
            Shown("text \"NO GAMES FOUND\"");

            Run(game, 10);
            Assert.Equal("Lobby", State(game));
            Recorded("text \"Creating session...\"");
            Shown("text \"Player1\" (100,400)");
            Assert.NotNull(Field<object>(game, "networkSession"));

            // These 11 frames run through frame 82, past the B at frame 80.
            Run(game, 11);
            Assert.Equal("Menu", State(game));
            Assert.Null(Field<object>(game, "networkSession"));
        }

        [Fact]
        public void Job11_BuyingInTheTrialBuysNothing()
        {
            Game1 game = Start(ToMenu + "30 Pad1.LeftY=-1\n45 Pad1.A\n");
            // In trial, the entry below the campaign is Buy, and A on it opens the marketplace.
            Run(game, 45);
            Shown("guide ShowMarketplace");
            Menu menu = Field<Menu>(game, "Menu");
            Assert.False(menu.Pressed);
            Run(game, 1);
            Assert.Equal("Menu", State(game));
            Assert.True(Guide.IsTrialMode);
            Assert.True(menu.trial);
            Assert.Equal(5, Buttons());
        }

        [Fact]
        public void Job12_ExitFromTheMenu()
        {
            // The game is not exiting after 44 frames but is after the 45th, so it is the A at
            // frame 45 that exits.
            Game1 game = Start(ToMenu + "30 Pad1.LeftY=1\n45 Pad1.A\n");
            Run(game, 44);
            Assert.False(game.IsExiting);
            Run(game, 1);
            Assert.True(game.IsExiting);
        }
    }
}
