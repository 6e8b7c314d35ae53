/*
 * Boot and menu tests drive Canno-Blast only with scripted presses. Match tests call StartBoard
 * for a four-seat square board with player 1 human and then work on the star, balls and energies
 * directly through the managers. Shoot sends the star into one goal with nothing else in flight,
 * so each energy change can be read exactly. Win zeroes the other three players. The expected
 * numbers that follow are 10 energy per goal, 20 in sudden death, one hit taken by a shield and
 * 100 points per round won.
 */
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
    /// <summary>From the splash screen through single-player rounds to the trophy.</summary>
    [Collection("CannoBlast")]
    public class MatchTests : GameTest
    {
        [Fact]
        public void Boot_ShowsSplashWithSongThenTitle()
        {
            // The very first frame already draws the splash logo and starts the song.
            Tick();
            AssertDrawn("tex Images/MenuTextures/RHLogo");
            Assert.True(Recorded("music Audio/Music/cannoblast"));

            BootToTitle();
            AssertDrawn("tex Images/XBOXGlyphs/xboxControllerStart");
            Assert.NotNull(Screen<BackgroundScreen>());
        }

        [Fact]
        public void Title_EnterClaimsPadSignsInAndOpensMainMenu()
        {
            BootToTitle();
            // Keyboard Enter on the title is enough: the game signs in a profile and gives the
            // main menu to pad one, and the 40 frames cover the menu's transition in.
            Press("Enter");
            Tick(40);

            Assert.True(Recorded("guide ShowSignIn"));
            Assert.Equal("Player1", Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
            Assert.Equal(PlayerIndex.One, Screen<MainMenuScreen>().ControllingPlayer);
            AssertDrawn("text \"Single Player\"");
            Assert.Null(Screen<TitleScreen>());
        }

        [Fact]
        public void SinglePlayerSetup_ChoicesGoToTheBoard()
        {
            BootToMainMenu();
            Press("Pad1.A");
            // The setup screen needs time to transition in before its first row is drawn.
            Assert.True(TickUntil(() => Drawn("text \"Arena Shape\""), 200));

            // Each row: A locks it, the stick changes it, B unlocks it, down moves on.
            foreach (string row in new[] { "arena shape", "difficulty", "upgrade" })
            {
                // A on a row locks it and shows the change hint, LeftX=1 steps it once to the
                // right, B unlocks it and DPadDown moves to the next row.
                Press("Pad1.A");
                AssertDrawn("Left or right to change " + row);
                Press("Pad1.LeftX=1");
                Press("Pad1.B");
                Press("Pad1.DPadDown");
            }
            Press("Pad1.X");                // the fire button row takes the next button pressed
            Press("Pad1.DPadDown");
            Press("Pad1.A");
            Press("Pad1.LeftX=1");          // Lime -> Yellow
            Press("Pad1.B");
            Press("Pad1.DPadDown");
            AssertDrawn("text \"Start the game?\"");
            Press("Pad1.A");

            Assert.True(TickUntil(() => Drawn("text \"Starting in"), 200));
            GameBoardScreen board = Screen<GameBoardScreen>();
            // These asserts fix what one step right on each row leads to: arena type 2, level 1,
            // cannon Shield1, fire button X and colour Yellow, with seat 2 left to the CPU.
            Assert.Equal(2, board.Type);
            Assert.Equal(1, board.Level);
            Assert.Equal(CannonType.Shield1, board.Players[0].myCannon.myType);
            Assert.Equal(Buttons.X, board.Players[0].myFireButton);
            Assert.Equal(Color.Yellow, board.Players[0].myColor);
            Assert.False(board.Players[1].PlayerControlled);
        }

        [Fact]
        public void Match_HumanFiresStarChangesColourGoalCostsEnergyLastOneWins()
        {
            GameBoardScreen board = StartBoard();
            // Waits until a red CPU ball is in flight, showing the CPUs fire, before clearing all
            // balls for player 1's shot.
            Assert.True(TickUntil(() => Manager.BallManager.Balls.balls.Any(b => b.PhysicsBody.IsActive && b.GetColor() == Color.Red.ToVector3()), 120));
            Manager.BallManager.Reset();         // no CPU ball in flight while player 1 shoots
            Manager.BallManager.GameOn = true;
            Star star = Manager.StarManager.Stars[0];
            // The star rests at z=10 in front of the +Z seat, so a straight shot from player 1
            // hits it and turns it lime.
            star.PhysicsBody.MoveTo(new Vector3(0, 14, 10), Matrix.Identity);
            star.PhysicsBody.Velocity = Vector3.Zero;

            // Straight ahead from the +Z seat, fired with A.
            Press("Pad1.A Pad1.LeftY=1");
            Assert.True(TickUntil(() => star.GetColor() == Color.Lime.ToVector3(), 60));

            // Goal 1 is the -Z box of seat 2, so player 2 drops from 100 to 90, and the next frame
            // draws the new value in the HUD.
            Shoot(1);
            Assert.Equal(90, board.Players[1].MyEnergy);
            Tick();
            AssertDrawn("text \"90\"");

            Win(board);
            Assert.Same(board.Players[0], board.GameStats.WinningPlayer);
            AssertDrawn("text \"W    I    N    N    E    R\"");
            AssertDrawn("text \"Player1\" (640,340)");
            // The winner's award frame draws the large blast texture five times.
            Assert.Equal(5, ScreenRecord.Frame.Count(x => x.StartsWith("tex Images/AwardTextures/largeblast")));
        }

        [Fact]
        public void Match_StickPulledTowardsOwnWallFiresAtTheCentre()
        {
            StartBoard();
            Manager.BallManager.Reset();
            Manager.BallManager.GameOn = true;

            // Pulling the stick back toward player 1's own +Z wall still fires toward the centre:
            // the ball's Z velocity comes out below -50.
            Press("Pad1.A Pad1.LeftY=-1");
            SphereObject ball = Manager.BallManager.Balls.balls.Single(b => b.PhysicsBody.IsActive && b.GetColor() == Color.Lime.ToVector3());
            Assert.True(ball.PhysicsBody.Velocity.Z < -50, "velocity " + ball.PhysicsBody.Velocity);
        }

        [Fact]
        public void Goals_OwnColourIsFreeShieldAbsorbsOneHit()
        {
            GameBoardScreen board = StartBoard(1, CannonType.Shield1);

            // A lime star into player 1's own goal costs nothing. The grey star's first hit uses
            // up the shield (Shield falls to 0, energy stays 100), and only the third shot costs
            // 10.
            Shoot(0, Color.Lime.ToVector3());
            Assert.Equal(100, board.Players[0].MyEnergy);
            Shoot(0);
            Assert.Equal(100, board.Players[0].MyEnergy);
            Assert.Equal(0, board.Players[0].Shield);
            Shoot(0);
            Assert.Equal(90, board.Players[0].MyEnergy);
        }

        [Fact]
        public void PowerUps_ShootingABoxGivesEachItemItsEffect()
        {
            // MaxItem 6 lets every item type drop. The loop allows up to 80 spawns, each waited
            // for up to 700 frames, until six distinct types are seen.
            GameBoardScreen board = StartBoard(1, CannonType.None, null, 6);
            Manager.StarManager.Reset();         // no star in play: energy changes only by items
            SpecialItems items = Manager.BallManager.specialItems;
            Player me = board.Players[0];
            var seen = new System.Collections.Generic.HashSet<ItemType>();
            for (int spawn = 0; spawn < 80 && seen.Count < 6; spawn++)
            {
                Assert.True(TickUntil(() => items.GetItemType() != ItemType.None, 700));
                ItemType type = items.GetItemType();
                // Each spawn starts from the same state (50 energy, no held item, teal debuff on
                // seat 2), so each effect can be told apart.
                me.MyEnergy = 50;
                me.myItem = ItemType.None;
                me.dispTime = 0;
                board.Players[1].debuffColor = Color.Teal;

                // A lime ball fired 4 units on the +Z side of the item at speed 60 reaches it
                // within the two Ticks.
                Manager.BallManager.FireBall(items.LiveItem.PhysicsBody.Position + new Vector3(0, 0, 4), Vector3.Forward * 60, Color.Lime.ToVector3());
                Tick(2);
                // Spawns are skipped when player 1's item display did not start or shows a
                // different item index.
                if (me.dispTime <= 0 || me.itemindex != (int)type)
                    continue;                    // a CPU's ball got there first
                seen.Add(type);
                AssertDrawn("tex Images/ItemTextures/");
                // Only Health changes energy (50 to 70), and only ColorChange sets seat 2's debuff
                // to lime. SuperBall, TripleShot and Repel are held as player 1's item.
                Assert.Equal(type == ItemType.Health ? 70 : 50, me.MyEnergy);
                Assert.Equal(type == ItemType.ColorChange ? Color.Lime : Color.Teal, board.Players[1].debuffColor);
                if (type == ItemType.SuperBall || type == ItemType.TripleShot || type == ItemType.Repel)
                    Assert.Equal(type, me.myItem);
            }
            Assert.Equal(6, seen.Count);
        }

        [Fact]
        public void SuddenDeath_HumanOutCallsItWithA()
        {
            GameBoardScreen board = StartBoard();
            // With player 1 out and three others alive, sudden death is only offered; it starts
            // when player 1 presses A, which also hands player 1 the Repel item.
            board.Players[0].MyEnergy = 0;
            Tick(2);
            AssertDrawn("text \"Sudden Death\"");
            Assert.False(board.GameStats.SuddenDeath);

            Press("Pad1.A");
            Assert.True(board.GameStats.SuddenDeath);
            Assert.Equal(ItemType.Repel, board.Players[0].myItem);
            AssertDrawn("tex Images/HUDTextures/suddendeath");
        }

        [Fact]
        public void SuddenDeath_StartsBelowThreePlayersAndDoublesHits()
        {
            GameBoardScreen board = StartBoard();
            // With two players out, fewer than three remain, so sudden death starts by itself
            // within two frames and a goal then costs 20 instead of 10.
            board.Players[2].MyEnergy = 0;
            board.Players[3].MyEnergy = 0;
            Tick(2);
            Assert.True(board.GameStats.SuddenDeath);

            Shoot(1);
            Assert.Equal(80, board.Players[1].MyEnergy);
        }

        [Fact]
        public void Pause_StartOpensMenuResumeOrQuitToMainMenu()
        {
            StartBoard();
            // Start opens the pause menu and stops physics at once; 30 frames let the menu draw
            // its entries.
            Press("Pad1.Start");
            Assert.NotNull(Screen<PauseMenuScreen>());
            Assert.False(Manager.ActivatePhysics);
            Tick(30);
            AssertDrawn("text \"Resume Game\"");

            // A resumes. Physics is back one frame after the pause screen has gone.
            Press("Pad1.A");
            Assert.True(TickUntil(() => Screen<PauseMenuScreen>() == null, 60));
            Tick();
            Assert.True(Manager.ActivatePhysics);

            Press("Pad1.Start");
            // The second pause entry quits to the main menu, keeping the background screen and
            // removing the board.
            Press("Pad1.DPadDown");
            Press("Pad1.A");
            Assert.True(TickUntil(() => Screen<MainMenuScreen>() != null, 120));
            Assert.Null(Screen<GameBoardScreen>());
            Assert.NotNull(Screen<BackgroundScreen>());
        }

        [Fact]
        public void Results_AfterEachRoundNextBoardHasOneMoreStarTrophyAfterFourthInFullVersion()
        {
            Guide.SimulateTrialMode = false;
            GameBoardScreen board = StartBoard();
            // Each round is won, then the first A opens the results showing 100 points per round
            // so far, and the second A leads to the next board or, after round four, to the
            // trophy.
            for (int round = 1; round <= 4; round++)
            {
                Assert.Equal(round, board.Level);
                // Round n has n movable stars, counted as those whose physics body is not
                // immovable.
                Assert.Equal(round, Manager.StarManager.Stars.Count(s => !s.PhysicsBody.Immovable));
                Win(board);
                Press("Pad1.A");
                AssertDrawn("text \"Continue\"");
                AssertDrawn("text \"Player1\\n\\nPoints: " + 100 * round + "\"");
                Press("Pad1.A");
                // && binds tighter than ||, so this waits for either a board other than the one
                // just won or the trophy screen.
                Assert.True(TickUntil(() => Screen<GameBoardScreen>() != null && Screen<GameBoardScreen>() != board || Screen<TrophyAwardScreen>() != null, 200));
                board = Screen<GameBoardScreen>();
                if (board != null)
                    Assert.True(TickUntil(() => board.GameStats.GameStarted, 300));
            }
            // In the full version no upsell comes between round four and the trophy.
            Assert.Null(Screen<UpsellScreen>());
            Tick(2);
            AssertDrawn("text \"Crown Medal Awarded To Player1\"");
            Assert.Equal("505", Manager.Saver.GetSave("Player1").SquareMedals);

            Press("Pad1.A");
            // A on the trophy screen returns to the title.
            Assert.True(TickUntil(() => Screen<TitleScreen>() != null, 120));
        }
    }
}
