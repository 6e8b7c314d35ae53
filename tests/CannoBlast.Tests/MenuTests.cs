/*
 * Menu tests either boot from the title or build a screen stack with Show, then move through it
 * with Choose and Press. Held keeps extra pads connected across presses, because each Press loads
 * a new script. Guide.SimulateTrialMode decides whether upsells appear, whether a storage device
 * is asked for and whether anything is saved. The save tests read the files the game writes into
 * the per-test storage folder, and one boots a second Game1 on that folder to check the read-back.
 * The awards tests listen to AwardUnlocked and also call AwardsProgress directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xbox360Game1;
using Xunit;

namespace CannoBlast.Tests
{
    /// <summary>Menus, multiplayer, shop, stats, awards, saving and the trial.</summary>
    [Collection("CannoBlast")]
    public class MenuTests : GameTest
    {
        /// <summary>
        /// This message is recorded in the tests below whenever a Live-only entry is picked while
        /// only the local profile from ShowSignIn(1, false) is signed in.
        /// </summary>
        const string NotOnLive = "guide MessageBox \"You must be signed in to Xbox Live for this feature.\"";

        /// <summary>
        /// Signs in one local profile, stacks the background and main menu for player one, and
        /// allows 40 frames for the menu to transition in.
        /// </summary>
        void ShowMainMenu()
        {
            Guide.ShowSignIn(1, false);
            Show(PlayerIndex.One, new BackgroundScreen(), new MainMenuScreen());
            Tick(40);
        }

        /// <summary>Moves down the menu and picks the entry.</summary>
        void Choose(int downs)
        {
            // Each DPadDown is its own press-and-release pair, so downs equals the index of the
            // entry picked.
            for (int i = 0; i < downs; i++)
                Press("Pad1.DPadDown");
            Press("Pad1.A");
        }

        [Fact]
        public void MainMenu_EntriesAndHowToPlay()
        {
            ShowMainMenu();
            foreach (string entry in new[] { "Single Player", "Multi Player", "How To play", "Extras", "Purchase", "Exit" })
                AssertDrawn("text \"" + entry + "\"");

            // The third entry, How To play, is opened and given 30 frames to draw.
            Choose(2);
            Tick(30);
            AssertDrawn("text \"The last player with energy wins!\"");
            AssertDrawn("tex Images/MenuTextures/howtoplay");
            Press("Pad1.B");
            Assert.True(TickUntil(() => Screen<HowToPlayScreen>() == null, 60));
            Tick(30);
            AssertDrawn("text \"Single Player\"");
        }

        [Fact]
        public void Multiplayer_JoinReadySuddenDeathChoiceMatchResultsNextMatch()
        {
            Guide.SimulateTrialMode = false;
            Guide.ShowSignIn(1, false);
            Show(PlayerIndex.One, new PlayerSelectScreen());
            // Pad2's stick is held over every later Press, keeping the second pad connected while
            // its seat joins.
            Held = "Pad2.LeftX=0";
            Assert.True(TickUntil(() => Drawn("text \"Join\""), 300));

            Press("Pad2.A");
            AssertDrawn("text \"Player 2\"");
            Press("Pad2.DPadDown");             // the next upgrade, shown in seat 2's panel
            // The upgrade shown in seat 2's panel depends on what the save has unlocked, so the
            // test reads which one is drawn and checks the board uses that one.
            CannonType upgrade = Drawn("tex Images/MenuTextures/supshield1 (900,250)") ? CannonType.Shield1 : CannonType.None;
            AssertDrawn("tex Images/MenuTextures/sup" + upgrade.ToString().ToLower() + " (900,250)");
            Press("Pad2.Y");                    // fire button
            // Start on both pads ends player select and opens the sudden-death choice.
            Press("Pad1.Start Pad2.Start");
            Assert.NotNull(Screen<SuddenDeathSelectScreen>());
            Tick(30);
            AssertDrawn("text \"Play Sudden Death\"");

            Press("Pad1.A");                    // Normal
            Assert.True(TickUntil(() => Screen<GameBoardScreen>() != null, 120));
            GameBoardScreen board = Screen<GameBoardScreen>();
            Assert.True(board.Players[1].PlayerControlled);
            Assert.Equal(PlayerIndex.Two, board.Players[1].MyPlayerIndex);
            Assert.Equal(upgrade, board.Players[1].myCannon.myType);
            Assert.Equal(Buttons.Y, board.Players[1].myFireButton);
            Assert.True(TickUntil(() => board.GameStats.GameStarted, 300));

            Win(board);
            Press("Pad1.A");
            Assert.NotNull(Screen<MultiplayerResultsScreen>());
            Press("Pad1.A");
            Assert.True(TickUntil(() => Screen<GameBoardScreen>() != null, 120));
            Assert.True(Screen<GameBoardScreen>().Players[1].PlayerControlled);
            // After the second match starts, the multiplayer game count reads 1 and seat 2 is
            // still human.
            Assert.Equal(1, Manager.MultiPlayerGames);
        }

        [Fact]
        public void Multiplayer_TrialThirdJoinOpensUpsell()
        {
            Show(PlayerIndex.One, new PlayerSelectScreen());
            // Two extra pads are kept connected; in the trial, the third player's join opens the
            // upsell.
            Held = "Pad2.LeftX=0 Pad3.LeftX=0";
            Assert.True(TickUntil(() => Drawn("text \"Join\""), 300));
            Press("Pad2.A");
            Press("Pad3.A");
            Assert.NotNull(Screen<UpsellScreen>());
            Tick(20);
            AssertDrawn("tex Images/MenuTextures/mpupsell");
        }

        [Fact]
        public void Shop_BuysUpgradeAndSavesRefusesWithoutPoints()
        {
            Guide.SimulateTrialMode = false;
            Guide.ShowSignIn(1, false);
            Show(PlayerIndex.One);
            // The saver gets a device from the Guide selector and is marked valid, so a purchase
            // can write PlayerStats.sav into the storage folder.
            Manager.Saver.saveDevice = Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(null, null));
            Manager.Saver.validDevice = true;
            PlayerSave save = Manager.Saver.GetSave("Player1");
            save.BlastPoints = 250;
            Replace(PlayerIndex.One, new ShopScreen());
            Tick(2);

            Press("Pad1.A");                    // Upgrade: Rapid for 200
            Assert.NotNull(Screen<PurchasePopUpScreen>());
            Tick(20);
            // Confirming the purchase takes 200 of the 250 points, raises MaxCannon to 2 and
            // writes the new balance to PlayerStats.sav at once.
            Press("Pad1.A");
            Assert.Equal(50, save.BlastPoints);
            Assert.Equal(2, save.MaxCannon);
            Assert.Contains("<BlastPoints>50</BlastPoints>", File.ReadAllText(Path.Combine(StorageFolder, "Canno-Blast", "PlayerStats.sav")));

            Tick(20);
            Press("Pad1.A");                    // Shield2 costs 300
            // With 50 points the 300-point upgrade opens no popup, and the error beep is recorded.
            Tick();
            Assert.Null(Screen<PurchasePopUpScreen>());
            Assert.True(Recorded("sound Audio/Sounds/beep-5"));

            // Back leaves the shop for the Extras menu.
            Press("Pad1.Back");
            Assert.True(TickUntil(() => Screen<ExtrasMenuScreen>() != null, 120));
        }

        [Fact]
        public void Stats_FromExtrasThenMedalShelfAndBack()
        {
            Guide.ShowSignIn(1, false);
            Show(PlayerIndex.One, new BackgroundScreen(), new MainMenuScreen(), new ExtrasMenuScreen());
            // The save values are set before the stats screen loads, so it shows 3 games at
            // (270,280).
            Manager.Saver.GetSave("Player1").LocalWins = 3;
            Manager.Saver.GetSave("Player1").SquareMedals = "125";
            Tick(40);
            AssertDrawn("text \"Credits\"");

            Choose(1);
            Assert.True(TickUntil(() => Drawn("text \"Games Played\""), 120));
            AssertDrawn("text \"3\" (270,280)");

            // Start opens the medal shelf, which draws a medal at (500,160) for the square medals
            // set above.
            Press("Pad1.Start");
            Tick(30);
            AssertDrawn("tex Images/AwardTextures/shelftex");
            AssertDrawn("tex Images/AwardTextures/medal (500,160)");

            Press("Pad1.Back");
            Assert.True(TickUntil(() => Screen<MedalShelfScreen>() == null, 60));
            Tick();
            AssertDrawn("text \"Games Played\"");
        }

        [Fact]
        public void Stats_SignedOutWhileLoadingBackToTheMenus()
        {
            Guide.ShowSignIn(1, false);
            Show(PlayerIndex.One, new BackgroundScreen(), new MainMenuScreen(), new ExtrasMenuScreen());
            Tick(40);
            Choose(1);
            // The stats screen is not on the stack right after the choice. Signing out while it
            // loads still brings it up, and it then closes back to Extras.
            Assert.Null(Screen<PlayerStatsScreen>());
            SignedInGamer.SignOutAll();

            Assert.True(TickUntil(() => Screen<PlayerStatsScreen>() != null, 120));
            Assert.True(TickUntil(() => Screen<PlayerStatsScreen>() == null && Screen<ExtrasMenuScreen>() != null, 120));
        }

        [Fact]
        public void Awards_FirstAndPerfectWinUnlockAfterTheGame()
        {
            var unlocked = new List<string>();
            // Records the gamertag and award name in the order the awards unlock.
            Game.Components.OfType<AwardsComponent>().Single().AwardUnlocked += (s, e) => unlocked.Add(e.Gamertag + ": " + e.Award.Name);
            GameBoardScreen board = StartBoard();
            Win(board);
            Press("Pad1.A");

            // One perfect win with no energy lost unlocks both awards, first-win before
            // perfect-win.
            Assert.Equal(new[] { "Player1: My first win!", "Player1: Perfect win!" }, unlocked);
        }

        [Fact]
        public void Awards_RulesCountProgressToTheirThresholds()
        {
            var unlocked = new List<string>();
            Tick();
            Game.Components.OfType<AwardsComponent>().Single().AwardUnlocked += (s, e) => unlocked.Add(e.Award.Name);

            // Nineteen wins unlock only the first-win award, and the twentieth call crosses the
            // 20-win threshold.
            for (int game = 1; game <= 19; game++)
                Manager.AwardsProgress(1, 1, 0, "Player1", 100, 10, '5');
            Assert.Equal(new[] { "My first win!" }, unlocked);
            Manager.AwardsProgress(1, 1, 0, "Player1", 100, 10, '5');
            Assert.Equal("20 wins!", unlocked.Last());

            // A single call can unlock two awards, in the order Perfection then Royal Hat.
            Manager.AwardsProgress(1, 0, 0, "Player1", 400, 0, '0');
            Assert.Equal(new[] { "Perfection", "Royal Hat" }, unlocked.Skip(2));

            // With all three medal strings set to "000", a call for Player2 does not unlock True
            // Royalty but the same call for Player1 does, so progress is tracked per gamertag.
            Manager.Saver.GetSave("Player1").SquareMedals = Manager.Saver.GetSave("Player1").OctoMedals = Manager.Saver.GetSave("Player1").CircleMedals = "000";
            Manager.AwardsProgress(1, 0, 0, "Player2", 0, 0, '5');
            Assert.DoesNotContain("True Royalty", unlocked);
            Manager.AwardsProgress(1, 0, 0, "Player1", 0, 0, '5');
            Assert.Equal("True Royalty", unlocked.Last());
        }

        [Fact]
        public void Credits_ScrollThenBackToExtras()
        {
            Show(PlayerIndex.One, new CreditsScreen());
            Tick(2);
            AssertDrawn("text \"Sam Rivers:\"");
            // B is ignored while the credits scroll. It only leaves once the end screen with Exit
            // is drawn, which can take up to 3000 frames.
            Press("Pad1.B");
            Assert.NotNull(Screen<CreditsScreen>());     // not before the end

            Assert.True(TickUntil(() => Drawn("text \"Exit\""), 3000));
            AssertDrawn("text \"Thank You For Playing\"");
            Press("Pad1.B");
            Assert.True(TickUntil(() => Screen<ExtrasMenuScreen>() != null, 120));
            // Leaving the credits lands on Extras, with the main menu still under it.
            Assert.NotNull(Screen<MainMenuScreen>());
        }

        [Fact]
        public void Saving_FullVersionWritesAfterGameAndReadsBackAtNextStart()
        {
            Guide.SimulateTrialMode = false;
            BootToMainMenu();
            // In the full version the boot asks for a storage device and the saver holds a valid
            // one.
            Assert.True(Recorded("guide StorageDeviceSelector"));
            Assert.True(Manager.Saver.validDevice);

            GameBoardScreen board = StartBoard();
            Win(board);
            Press("Pad1.A");
            // After one won game, Unlocks.sav and Awards.sav exist in the Canno-Blast container.
            string container = Path.Combine(StorageFolder, "Canno-Blast");
            Assert.True(File.Exists(Path.Combine(container, "Unlocks.sav")));
            Assert.Contains("<Gamertag>Player1</Gamertag>", File.ReadAllText(Path.Combine(container, "Awards.sav")));

            // A second Game1 uses the same storage folder. After sign-out, Start at frame 320
            // within 330 Ticks loads Player1's save with the recorded win.
            using (Game1 next = new Game1())
            {
                SignedInGamer.SignOutAll();
                ScriptedInput.Load("320 Pad1.Start");
                for (int i = 0; i < 330; i++)
                    next.Tick();
                PlayerSave save = next.Components.OfType<ScreenManager>().Single().Saver.GetSave("Player1");
                Assert.Equal(1, save.LocalWins);
                Assert.Equal(1, save.LocalPerfectWins);
                Assert.Equal(12 + 2 * 5, save.BlastPoints);     // first place and five stars
            }
        }

        [Fact]
        public void Saving_TrialSavesNothing()
        {
            BootToMainMenu();
            // The trial boot never asks for a device, so after a game the saver stays invalid and
            // no container folder is made.
            Assert.False(Recorded("guide StorageDeviceSelector"));
            GameBoardScreen board = StartBoard();
            Win(board);
            Press("Pad1.A");

            Assert.False(Manager.Saver.validDevice);
            Assert.False(Directory.Exists(Path.Combine(StorageFolder, "Canno-Blast")));
        }

        [Fact]
        public void SaveDeviceRemoved_MessageBoxAndSavingStops()
        {
            Guide.SimulateTrialMode = false;
            BootToMainMenu();
            // Deleting the storage folder is treated as a removed device on the next frame: a
            // message box, a null device, and a later Save that does not make the folder again.
            Directory.Delete(StorageFolder, true);
            Tick();

            Assert.True(Recorded("guide MessageBox \"Save device was removed. Saving is now disabled.\""));
            Assert.Null(Manager.Saver.saveDevice);
            Manager.Saver.Save();
            Assert.False(Directory.Exists(StorageFolder));
        }

        [Fact]
        public void Trial_PurchaseEntryAndUpsellAfterThirdGameStayInTrial()
        {
            ShowMainMenu();
            // The fifth entry, Purchase, needs Live, so the local profile only gets the message.
            Choose(4);
            Assert.True(Recorded(NotOnLive));

            GameBoardScreen board = StartBoard();
            // Setting the count to 2 makes this win the third game, so the upsell follows the
            // results.
            Manager.SinglePlayerGames = 2;
            Win(board);
            Press("Pad1.A");
            Assert.Equal(3, Manager.SinglePlayerGames);
            Press("Pad1.A");
            Assert.True(TickUntil(() => Screen<UpsellScreen>() != null, 120));
            Tick(20);
            AssertDrawn("tex Images/MenuTextures/upsell");

            // Clearing the record leaves only what the X press on the upsell produces.
            ScreenRecord.Clear();
            Press("Pad1.X");
            Assert.True(Recorded(NotOnLive));
            Assert.False(Recorded("guide ShowMarketplace"));
            Assert.True(Guide.IsTrialMode);
        }

        [Fact]
        public void TellAFriend_FullVersionEndsInGuideWarning()
        {
            Guide.SimulateTrialMode = false;
            ShowMainMenu();
            // In the full version the fifth entry reads Tell A Friend, which also needs Live and
            // opens no compose message.
            AssertDrawn("text \"Tell A Friend\"");
            Choose(4);
            Assert.True(Recorded(NotOnLive));
            Assert.False(Recorded("guide ShowComposeMessage"));
        }

        [Fact]
        public void Exit_ConfirmThenTrialUpsellThenQuit()
        {
            ShowMainMenu();
            // The sixth entry asks to confirm. In the trial, A then shows the upsell, and only
            // Exit Game on it makes the game quit.
            Choose(5);
            Tick(15);
            AssertDrawn("text \"Are you sure you want to exit Canno-Blast?\"");
            Press("Pad1.A");
            Assert.NotNull(Screen<UpsellScreen>());
            Assert.False(Game.IsExiting);
            Tick(15);
            AssertDrawn("text \"Exit Game\"");
            Press("Pad1.A");
            Assert.True(Game.IsExiting);
        }

        [Fact]
        public void Exit_FullVersionQuitsAfterConfirmation()
        {
            Guide.SimulateTrialMode = false;
            ShowMainMenu();
            // B on the main menu opens the same exit confirmation, and in the full version A quits
            // at once with no upsell.
            Press("Pad1.B");
            Press("Pad1.A");
            Assert.Null(Screen<UpsellScreen>());
            Assert.True(Game.IsExiting);
        }
    }
}
