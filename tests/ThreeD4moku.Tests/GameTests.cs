/*
 * Drives the 3D four-in-a-row game frame by frame from scripted pad and key input, then checks the
 * recorded screen lines, the screen stack, the stone components and the camera. Run resets every
 * global the game reads, builds a new Game1, loads a script of "frame input" lines and ticks it.
 * Screen, Stones and Shown then read what that run left behind. The scripts compose: OnePad and
 * TwoPads reach the board by frame 40, and moves are appended from frame 50. HanteiTests checks
 * the line finder directly on a bare board, against all 76 lines that AllLines builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using _3D4moku;
using _3D4moku.PhysicObjects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using threeD4moku;
using threeD4moku.Screens;
using Xunit;

namespace ThreeD4moku.Tests
{
    [Collection("xna")]
    public class GameTests
    {
        // Start, title, choose sides with one pad (black left, its copy white), start the game.
        const string OnePad = "10 Pad1.A\n20 Pad1.A\n30 Pad1.DPadLeft\n40 Pad1.A\n";
        /// <summary>
        /// Pad 2 pushed right takes white's side, so pad 1 plays black and pad 2 white.
        /// </summary>
        const string TwoPads = "10 Pad1.A\n20 Pad1.A\n30 Pad1.DPadLeft Pad2.DPadRight\n40 Pad1.A\n";
        // Black stacks column (0,0) while white stacks (1,0): black's fourth stone wins.
        const string BlackColumn = "50 Pad1.A\n52 Pad1.DPadRight\n54 Pad1.A\n56 Pad1.DPadLeft\n58 Pad1.A\n60 Pad1.DPadRight\n" +
            "62 Pad1.A\n64 Pad1.DPadLeft\n66 Pad1.A\n68 Pad1.DPadRight\n70 Pad1.A\n72 Pad1.DPadLeft\n74 Pad1.A\n";

        /// <summary>
        /// Each call starts from a clean slate, because the scripted input, screen record,
        /// signed-in gamers, music and trial flag are static and would otherwise carry over from
        /// the last test. The loop stops early once the game exits, so FrameCount shows the exiting
        /// frame.
        /// </summary>
        static Game1 Run(string script, int frames, bool trial = true)
        {
            ScriptedInput.Reset();
            ScreenRecord.Clear();
            SignedInGamer.SignOutAll();
            MediaPlayer.Stop();
            Guide.SimulateTrialMode = trial;
            Game1 game = new Game1();
            ScriptedInput.Load(script);
            for (int i = 0; i < frames && !game.IsExiting; i++)
                game.Tick();
            return game;
        }

        static T Screen<T>(Game1 game) where T : GameScreen
        {
            // Single fails unless the game holds exactly one screen manager; SingleOrDefault gives
            // null when no screen of that type is on the stack.
            ScreenManager manager = game.Components.OfType<ScreenManager>().Single();
            return manager.GetScreens().OfType<T>().SingleOrDefault();
        }

        static List<SphereObject> Stones(Game1 game)
        {
            // Stones are game components, so dropped ones show up here and removed ones vanish.
            return game.Components.OfType<SphereObject>().ToList();
        }

        static bool Shown(string item)
        {
            return ScreenRecord.Lines.Any(l => l.Contains(item));
        }

        [Fact]
        public void Job1_PressStartLeadsToTitle_CancelQuits()
        {
            // Frame 10's A leaves press-start for the title, frame 20's Escape goes back, and
            // frame 30's Escape quits. The run stops there, so FrameCount is 30 though 40 frames
            // were allowed.
            Game1 game = Run("10 Pad1.A\n20 Escape\n30 Escape\n", 40);
            Assert.StartsWith("[frame 1] ", ScreenRecord.Lines[0]);
            Assert.Contains("tex PRESSSTART", ScreenRecord.Lines[0]);
            Assert.Contains("tex gamestart", ScreenRecord.Lines.Single(l => l.StartsWith("[frame 10]")));
            Assert.Contains("tex PRESSSTART", ScreenRecord.Lines.Single(l => l.StartsWith("[frame 20]")));
            Assert.True(game.IsExiting);
            Assert.Equal(30, game.FrameCount);
        }

        [Fact]
        public void Job2_TrialStartWithoutGamerAsksSignIn()
        {
            // Pad1.Start comes at frame 10 in trial mode with nobody signed in; after the guide
            // call, player one is signed in.
            Run("10 Pad1.Start\n", 12);
            Assert.Contains("guide ShowSignIn", ScreenRecord.Lines.Single(l => l.StartsWith("[frame 10]")));
            Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
        }

        [Fact]
        public void FullVersion_StartDoesNotAskSignIn()
        {
            try
            {
                // Trial mode is off for this run only.
                Run("2 Pad1.A\n", 3, false);
                Assert.False(Shown("guide ShowSignIn"));
                Assert.Contains("tex gamestart (640,504)", ScreenRecord.Frame);
            }
            finally
            {
                // The flag is static; putting it back keeps later runs in trial mode even if an
                // assert above fails.
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void Job3_OnePadTakesBothSides_PushStartBlinks_CancelReturnsToTitle()
        {
            // Frame 30's DPadLeft chooses sides, frame 150's DPadRight returns to the centre, and
            // frame 170's Escape goes back to the title.
            Game1 game = Run("10 Pad1.A\n20 Pad1.A\n30 Pad1.DPadLeft\n150 Pad1.DPadRight\n170 Escape\n", 171);
            // the pad at the left (black), its copy at the right (white), the prompt on even seconds only
            Assert.Contains("sound menu | tex selectpadbackground (0,0) | tex selectpad_screen (0,0) | tex 1player (173,327) | tex 1player (1032,327)",
                ScreenRecord.Lines.Single(l => l.StartsWith("[frame 30]")));
            // The prompt shows at frames 31 and 121 but not at 61.
            Assert.EndsWith("tex pushstart (0,0)", ScreenRecord.Lines.Single(l => l.StartsWith("[frame 31]")));
            Assert.EndsWith("tex 1player (1032,327)", ScreenRecord.Lines.Single(l => l.StartsWith("[frame 61]")));
            Assert.EndsWith("tex pushstart (0,0)", ScreenRecord.Lines.Single(l => l.StartsWith("[frame 121]")));
            // back to the centre: both entries centred, no prompt
            Assert.EndsWith("tex 1player (640,327) | tex 1player (640,327)", ScreenRecord.Lines.Single(l => l.StartsWith("[frame 151]")));
            Assert.Contains("tex gamestart (640,504)", ScreenRecord.Frame);

            // select starts the game with pad 1 on both sides; white's turn reads pad 1 (the copy's pad)
            game = Run(OnePad + "50 Pad1.A\n", 51);
            GameplayScreen play = Screen<GameplayScreen>(game);
            Assert.NotNull(play);
            Assert.Single(Stones(game));
            // After black's first drop it is white's turn, and with one pad that turn still reads
            // pad 1.
            Assert.Equal(PlayerIndex.One, play.NowPlayer);
        }

        [Fact]
        public void Job3_TwoPadsChooseSides()
        {
            Game1 game = Run(TwoPads + "50 Pad1.A\n", 51);
            Assert.Contains("tex 1player (173,327) | tex 2player (1032,391)", ScreenRecord.Lines.Single(l => l.StartsWith("[frame 30]")));
            // With two pads, white's turn after black's drop belongs to pad 2.
            Assert.Equal(PlayerIndex.Two, Screen<GameplayScreen>(game).NowPlayer);
        }

        [Fact]
        public void Job4_TurnsAlternate_StonesStack_WinnerRecoloured()
        {
            // pad 2 (white) can't move on black's turn; then black stacks (0,0) against white's (1,0)
            string script = TwoPads + "46 Pad2.A\n50 Pad1.A\n52 Pad2.DPadRight\n54 Pad2.A\n56 Pad1.DPadLeft\n58 Pad1.A\n" +
                "60 Pad2.DPadRight\n62 Pad2.A\n64 Pad1.DPadLeft\n66 Pad1.A\n68 Pad2.DPadRight\n70 Pad2.A\n72 Pad1.DPadLeft\n74 Pad1.A\n";
            Game1 game = Run(script, 47);
            // Pad 2's A at frame 46 came on black's turn, so no stone was dropped.
            Assert.Empty(Stones(game));
            // Continues the same game to 200 ticks in all.
            for (int i = 47; i < 200; i++) game.Tick();

            List<SphereObject> stones = Stones(game);
            Assert.Equal(7, stones.Count);
            // stones rest in their columns, one above the other (height k at y = k - 3)
            var black = stones.Where(s => Math.Abs(s.PhysicsBody.Position.X + 1.5f) < 0.05f).OrderBy(s => s.PhysicsBody.Position.Y).ToList();
            var white = stones.Where(s => Math.Abs(s.PhysicsBody.Position.X + 0.5f) < 0.05f).ToList();
            Assert.Equal(4, black.Count);
            Assert.Equal(3, white.Count);
            for (int k = 0; k < 4; k++)
            {
                Assert.InRange(black[k].PhysicsBody.Position.Y, k - 3.05f, k - 2.95f);
                // Black's four winning stones are recoloured, while white's keep Vector3.One.
                Assert.Equal(new Vector3(0.5f, 0f, 0f), black[k].color);
            }
            Assert.All(white, s => Assert.Equal(Vector3.One, s.color));
            // The game screen is still up at tick 200; the result line only comes at frame 255.
            Assert.NotNull(Screen<GameplayScreen>(game));
        }

        [Fact]
        public void Job4_FullColumnTakesNoStone()
        {
            // black, white, black, white in (0,0): no line; a fifth press there is refused
            Game1 game = Run(TwoPads + "50 Pad1.A\n52 Pad2.A\n54 Pad1.A\n56 Pad2.A\n58 Pad1.A\n", 60);
            Assert.Equal(4, Stones(game).Count);
            // It is still black's turn: the fifth press was refused, so no turn passed.
            Assert.Equal(PlayerIndex.One, Screen<GameplayScreen>(game).NowPlayer);
            game.Tick();
            // Rounded to one place, the heights read -3, -2, -1 and 0: four cells stacked, none
            // above.
            Assert.Equal(new[] { -3f, -2f, -1f, 0f }, Stones(game).Select(s => (float)Math.Round(s.PhysicsBody.Position.Y, 1)).OrderBy(y => y));
        }

        [Fact]
        public void Job5_CameraOrbitsWithArrowsStickAndTriggers()
        {
            // After 41 frames the board is up, following the A at frame 40.
            Game1 game = Run(OnePad, 41);
            Camera camera = (Camera)game.Services.GetService(typeof(Camera));
            Assert.Equal(180f, camera.Rotation);
            Matrix view = camera.ViewMatrix;

            // Frames in a script loaded mid-game count from its loading, so 1-30 covers the next
            // 30 ticks.
            ScriptedInput.Load("1-30 Right\n");
            for (int i = 0; i < 30; i++) game.Tick();
            // 0.5 degree a millisecond: 180 + 250 wraps to 70
            Assert.InRange(camera.Rotation, 69f, 71f);

            // Stick, trigger and pull together for 10 ticks take the rotation from about 70 to
            // about 20, and they change the view matrix.
            ScriptedInput.Load("1-10 Pad1.RightX=-1 Pad1.RightY=1 Pad1.RightTrigger=1\n");
            for (int i = 0; i < 10; i++) game.Tick();
            Assert.InRange(camera.Rotation, 19f, 21f);
            Assert.NotEqual(view, camera.ViewMatrix);

            // Z/X move the camera out and in: the same rotation and arc give another view
            Matrix before = camera.ViewMatrix;
            ScriptedInput.Load("1-5 Z\n");
            for (int i = 0; i < 5; i++) game.Tick();
            Assert.NotEqual(before, camera.ViewMatrix);
        }

        [Fact]
        public void Job6_BlackWins_ResultWithMusic_ThenTitle()
        {
            // BlackColumn's last drop is at frame 74, the result is drawn with its music at frame
            // 255, and the A at 300 leaves it for the title.
            Game1 game = Run(OnePad + BlackColumn + "300 Pad1.A\n", 301);
            string result = ScreenRecord.Lines.Single(l => l.Contains("blackwin") && l.Contains("music EDBGM"));
            Assert.StartsWith("[frame 255]", result);
            // Leaving the result takes away the game screen and every stone component.
            Assert.Null(Screen<GameplayScreen>(game));
            Assert.Empty(Stones(game));
            Assert.Contains("tex gamestart (640,504)", ScreenRecord.Frame);
        }

        [Fact]
        public void Job6_WhiteWinsOnTheDiagonalThroughTheCube()
        {
            // white builds (0,0,0),(1,1,1),(2,2,2),(3,3,3); black answers in other columns
            string[] moves = { "11", "00", "22", "11", "22", "33", "33", "22", "33", "33" };
            Run(OnePad + Moves(moves, 50), 300);
            Assert.Contains(ScreenRecord.Lines, l => l.Contains("tex whitewin") && l.Contains("music EDBGM"));
        }

        [Fact]
        public void Job6_FullBoardIsADraw()
        {
            // a full board where every one of the 76 lines holds both colours, filled column by column
            const string order = "00010000000101020102020211030303120312101010131021112111211123121213132013212020302031222223223022312323303033313332333232313233";
            // Each pair of digits is one column, giving 64 moves: four for each of the 16 columns.
            string[] moves = Enumerable.Range(0, 64).Select(i => order.Substring(i * 2, 2)).ToArray();
            Game1 game = Run(OnePad + Moves(moves, 50), 400);
            // all 64 stones rest on the cells of their columns (the physics keeps the stacks standing)
            List<SphereObject> stones = Stones(game);
            Assert.Equal(64, stones.Count);
            // Each position, shifted back to cell indices, must be whole to within 0.05.
            Assert.All(stones, s => Assert.True(new[] { s.PhysicsBody.Position.X + 1.5f, s.PhysicsBody.Position.Y + 3f, s.PhysicsBody.Position.Z + 1.5f }
                .All(v => Math.Abs(v - Math.Round(v)) < 0.05f)));
            // The draw result only shows after more frames, so the run goes on to 600 ticks in
            // all.
            for (int i = 400; i < 600; i++) game.Tick();
            Assert.Contains(ScreenRecord.Lines, l => l.Contains("tex drawgame") && l.Contains("music EDBGM"));
        }

        /// <summary>Cursor moves and drops for one pad, each move a column "yoko tate".</summary>
        static string Moves(string[] columns, int frame)
        {
            StringBuilder s = new StringBuilder();
            // The cursor is tracked from (0,0) and never reset, matching the game, which keeps it
            // between drops. Inputs come two frames apart: "11" from (0,0) at frame 50 gives 50
            // DPadRight, 52 DPadUp and 54 A, and the next move starts at 56.
            int x = 0, y = 0;
            foreach (string c in columns)
            {
                // The first digit is the DPadRight/Left axis and the second the DPadUp/Down axis.
                int tx = c[0] - '0', ty = c[1] - '0';
                for (; x < tx; x++, frame += 2) s.Append(frame + " Pad1.DPadRight\n");
                for (; x > tx; x--, frame += 2) s.Append(frame + " Pad1.DPadLeft\n");
                for (; y < ty; y++, frame += 2) s.Append(frame + " Pad1.DPadUp\n");
                for (; y > ty; y--, frame += 2) s.Append(frame + " Pad1.DPadDown\n");
                s.Append(frame + " Pad1.A\n");
                frame += 2;
            }
            return s.ToString();
        }
    }

    [Collection("xna")]
    public class HanteiTests
    {
        /// <summary>
        /// Yields every straight four-cell line in the 4×4×4 cube once: each cell is tried as a
        /// start in each kept direction, and only lines whose four cells all fall inside are kept.
        /// </summary>
        static IEnumerable<int[][]> AllLines()
        {
            for (int x = 0; x < 4; x++)
                for (int y = 0; y < 4; y++)
                    for (int z = 0; z < 4; z++)
                        for (int dx = -1; dx <= 1; dx++)
                            for (int dy = -1; dy <= 1; dy++)
                                for (int dz = -1; dz <= 1; dz++)
                                {
                                    // one of each pair of opposite directions: 13 directions
                                    if (dx * 9 + dy * 3 + dz <= 0) continue;
                                    int[][] line = Enumerable.Range(0, 4).Select(i => new[] { x + dx * i, y + dy * i, z + dz * i }).ToArray();
                                    // A four-cell line in a cube of side 4 fits from one start
                                    // only, so no line comes twice. There are 16 per axis (48),
                                    // two diagonals in each of 12 planes (24) and 4
                                    // corner-to-corner lines, making 76.
                                    if (line.All(p => p.All(v => v >= 0 && v < 4)))
                                        yield return line;
                                }
        }

        [Fact]
        public void Check_FindsEachOfThe76LinesInAll13Directions()
        {
            List<int[][]> lines = AllLines().ToList();
            Assert.Equal(76, lines.Count);
            foreach (int[][] line in lines)
            {
                // A fresh board for each line keeps stones from the last line out of this check.
                hantei h = new hantei(4, 4, 4);
                for (int i = 0; i < 4; i++)
                {
                    // The value 2 marks player two's stones, as check(PlayerIndex.Two) returning 2
                    // shows; junban gets 10 to 13 so the four win fields can be told apart.
                    h.goban[line[i][0], line[i][1], line[i][2]] = 2;
                    h.junban[line[i][0], line[i][1], line[i][2]] = 10 + i;
                }
                Assert.Equal(2, h.check(PlayerIndex.Two));
                Assert.Equal(-1, h.check(PlayerIndex.One));
                // win1 to win4 hand back the junban values of the winning cells in some order, so
                // they are sorted first.
                Assert.Equal(new[] { 10, 11, 12, 13 }, new[] { h.win1, h.win2, h.win3, h.win4 }.OrderBy(v => v));

                // three of the four are no line
                h.goban[line[3][0], line[3][1], line[3][2]] = 1;
                Assert.Equal(-1, h.check(PlayerIndex.Two));
            }
        }
    }
}
