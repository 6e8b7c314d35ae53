/*
 * Each test builds a fresh game through Harness, loads a frame-numbered input script and runs a
 * chosen number of frames. It then checks private fields by reflection and the drawing through the
 * screen record. Frame counts are picked so that an assertion lands just before or just after a
 * scripted input takes effect. The high-score test writes a 20-int save file before the run and
 * reads it back after the game exits.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace AvatarBasket.Tests
{
    /// <summary>One test per job of the game, driven from the program's start with input scripts.</summary>
    public class JobTests : Harness
    {
        [Fact]
        public void StartUp_LogoLoadingThenStartClaimsThePadAndAsksForStorage()
        {
            // Running 89 frames stops one frame short of the Start press at frame 90, so all the
            // loading screens are recorded but the storage selector must not be shown yet.
            Run("90 Pad2.Start\n", 89);
            Assert.True(Recorded("tex logoGarvovik (0,0) | text \"LOADING... SCENE\""));
            Assert.True(Recorded("text \"LOADING... AVATARS\""));
            Assert.True(Recorded("text \"LOADING FINISHED\""));
            Assert.True(Recorded("tex fondoPressStart (0,0)") && Recorded("tex fondoPressStart_parpadeo (0,0)"));
            Assert.False(Recorded("guide StorageDeviceSelector"));

            // The 90th frame handles the press: the pad that pressed Start (Pad2) becomes the
            // active player index, and the storage selector is drawn in that same frame.
            Tick(1);
            Assert.True(Drawn("guide StorageDeviceSelector"));
            Assert.Equal(PlayerIndex.Two, Field<PlayerIndex>("indiceJugadorActivo"));
            Assert.True(Field<StorageDeviceManager>("deviceManager").Device.IsConnected);
        }

        [Fact]
        public void Menu_TrialLocksOtherModes_DifficultyAndScenarioChange()
        {
            // Down at 200 moves the menu to the two-minute mode and Enter at 230 is refused in the
            // trial, so the state stays e_menu and the lock notice is recorded. The later Right
            // and D1 presses are the inputs after which difficulty reads dif_normal and the
            // scenario index reads 3; 331 frames includes the D1 frame.
            Run("90 Enter\n200 Down\n230 Enter\n300 Right\n330 D1\n", 331);
            Assert.Equal("t_2Minutes", State("tipoPartida"));
            Assert.Equal("e_menu", State("estadosJuego"));
            Assert.True(Recorded("tex fondoLockedInDemo"));
            Assert.Equal("dif_normal", State("dificultad"));
            Assert.True(Drawn("tex fondoDificultad_3"));
            // the trial has only the first and the fourth scenario (the one with water)
            Assert.Equal(3, Field<int>("indiceEscenarioActual"));
            Assert.True(Drawn("model escenario_d") && Drawn("model agua") && Drawn("tex fondoPurchase"));
        }

        [Fact]
        public void Match_FreeStyleBasketScoresTenPerTwoUnitsOfDistance()
        {
            // Running 281 frames ends on the last charge frame of Basket (270-281), so no throw
            // has been counted yet; the next Tick is the release frame, which plays the throw
            // sound.
            Run(ToMatch + Basket, 281);
            Assert.Equal("e_jugando", State("estadosJuego"));
            Assert.Equal(0, Field<int>("numeroVecesLanzadaLaPelotaEnPartidaActual"));
            Tick(1);
            Assert.True(Drawn("sound lanzamientoBola"));
            // Two hundred frames give the released ball time to fly and drop through the hoop
            // before the score and HUD are read.
            Tick(200);
            // thrown from 33.3 units away: distance 16, 160 points
            Assert.True(Recorded("sound canasta"));
            Assert.Equal(1, Field<int>("numCanastas"));
            Assert.True(Drawn("text \"You made 1 baskets    Distance of the last basket: 16\\nGlobal HighScore: 160    Local HighScore: 160\""));
        }

        [Fact]
        public void Pause_BackPausesAResumesXAbandonsToTheSummary()
        {
            // Back at 300 pauses, A at 340 resumes, Back at 400 pauses again and X at 440
            // abandons. The Ticks of 40, 100, 60 and 40 reach frames 340, 440, 500 and 540, so
            // each check falls just after the input it tests; A at 520 leaves the summary.
            Run(ToMatch + "300 Pad1.Back\n340 Pad1.A\n400 Pad1.Back\n440 Pad1.X\n520 Pad1.A\n", 300);
            Assert.Equal("e_pausado", State("estadosJuego"));
            Tick(40);
            Assert.Equal("e_jugando", State("estadosJuego"));
            Tick(100);
            Assert.Equal("e_resumen", State("estadosJuego"));
            Tick(60);
            Assert.True(Drawn("tex fondoResumen") && Drawn("text \"You shoot 0 times.\\nYou made 0 baskets."));
            Tick(40);
            Assert.Equal("e_menu", State("estadosJuego"));
        }

        [Fact]
        public void HelpWhileYHeld_RankingWhileBHeldTurnsPages()
        {
            // After 230 frames Y is still held, so help is drawn. The next 100 frames reach 330,
            // after Y is released and inside the B hold (300-340), with Left at 320 turning the
            // ranking page once.
            Run("90 Enter\n200-230 Y\n300-340 B\n320 Left\n", 230);
            Assert.True(Drawn("tex fondoAyuda"));
            Tick(100);
            Assert.False(Drawn("tex fondoAyuda"));
            // Left from the first page wraps to the last, Master
            Assert.True(Drawn("tex fondoRanking") && Drawn("text \"Master\\n\\n     Very Easy->  Local: 0 // Global: 0"));
        }

        [Fact]
        public void HighScores_LoadedFromTheDeviceShownAndSavedOnExit()
        {
            // File.Create does not create folders, so the container directory must exist before
            // WriteScores.
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            int[] saved = new int[20];
            saved[1] = 100;   // FreeStyle, Easy
            saved[18] = 999;  // Master, Hard
            WriteScores(saved);

            // Runs the whole loop: a one-basket match, Back at 600 and X at 640 to abandon, B held
            // 700-730 to show the ranking, and Escape at 800 to end Run, whose exit writes the
            // save file read below.
            RunToExit(ToMatch + Basket + "600 Pad1.Back\n640 Pad1.X\n700-730 B\n800 Escape\n");
            // Before the basket the HUD shows the global 100 loaded from the file and a local 0.
            // Afterwards 160 replaces both for FreeStyle Easy.
            Assert.True(Recorded("Global HighScore: 100    Local HighScore: 0"));
            Assert.True(Recorded("Global HighScore: 160    Local HighScore: 160"));
            Assert.True(Recorded("and Easy mode is 160\\n\\nYour global highscore is 160"));
            Assert.True(Recorded("Easy->  Local: 160 // Global: 160"));
            // Index 1 now holds the new 160 while index 18 keeps its loaded 999, so saving keeps
            // entries the run did not beat.
            int[] now = ReadScores();
            Assert.Equal(160, now[1]);
            Assert.Equal(999, now[18]);
        }

        [Fact]
        public void BuyInTrial_GuestNoticeAndNoPurchase()
        {
            // One local profile is signed in before the run, so X on the menu at frame 200 meets
            // the guest case.
            Guide.ShowSignIn(1, false);
            Run("90 Enter\n200 Pad1.X\n", 201);
            Assert.True(Drawn("tex fondoEresUnGuest") && Drawn("tex fondoPurchase"));
            // a local profile may not buy: the marketplace is not opened and the game stays a trial
            Assert.False(Recorded("guide ShowMarketplace"));
            Assert.True(Guide.IsTrialMode);
            Assert.Equal("e_menu", State("estadosJuego"));
        }

        [Fact]
        public void Exit_FromTheMenuEntryAndWithEscape()
        {
            // Up from the first entry at 200 selects exit, and 229 frames stop one frame before
            // the Enter at 230, so exit is chosen but not yet acted on.
            Run("90 Enter\n200 Up\n230 Enter\n", 229);
            Assert.Equal("t_exit", State("tipoPartida"));
            Assert.False(Game.IsExiting);
            Tick(1);
            Assert.True(Game.IsExiting);

            // A second game replaces the disposed one; with Escape at frame 300, Run returns after
            // exactly 300 frames.
            Game.Dispose();
            Game = new global::AvatarBasket.AvatarBasket();
            RunToExit(ToMatch + "300 Escape\n");
            Assert.Equal(300, Game.FrameCount);
        }

        /// <summary>
        /// Writes each value as a 4-byte little-endian int in order, the layout ReadScores reads
        /// back.
        /// </summary>
        private void WriteScores(int[] values)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(SaveFile)))
                foreach (int v in values)
                    w.Write(v);
        }

        /// <summary>
        /// Reads exactly 20 ints; a shorter file makes ReadInt32 throw EndOfStreamException.
        /// </summary>
        private int[] ReadScores()
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(SaveFile)))
                return Enumerable.Range(0, 20).Select(i => r.ReadInt32()).ToArray();
        }
    }
}
