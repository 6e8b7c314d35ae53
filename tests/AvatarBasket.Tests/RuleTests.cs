/*
 * Each test picks a mode by counting Down presses on the menu and then checks a rule that ends or
 * extends a match: the time limit, extra time, the shot count, extra shots and the wait after a
 * throw. Trial mode is turned off first in all but the Very Easy test, because the trial locks
 * these modes.
 */
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace AvatarBasket.Tests
{
    /// <summary>The rules the matches rest on; the other modes run in the full version.</summary>
    public class RuleTests : Harness
    {
        [Fact]
        public void TwoMinutes_FullVersionEndsInTheSummaryAfterTheTimeAndFourSeconds()
        {
            Guide.SimulateTrialMode = false;
            // Down at 200 and Enter at 230 start the two-minute match, and 290 frames land where
            // the HUD shows 119 seconds left with no purchase banner.
            Run("90 Enter\n200 Down\n230 Enter\n", 290);
            Assert.Equal("e_jugando", State("estadosJuego"));
            Assert.True(Drawn("text \"You made 0 baskets    Distance of the last basket: 0\\nGlobal HighScore: 0    Local HighScore: 0    Left Time: 119\""));
            Assert.False(Drawn("tex fondoPurchase"));
            // The run is split so the warning sound is already recorded while the match still
            // plays; the next 120 frames carry it into the summary.
            Tick(60 * 119 + 180);
            Assert.True(Recorded("sound tiempoAcabandose"));
            Assert.Equal("e_jugando", State("estadosJuego"));
            Tick(120);
            Assert.Equal("e_resumen", State("estadosJuego"));
        }

        [Fact]
        public void Survivor_BasketAddsTwentySeconds()
        {
            Guide.SimulateTrialMode = false;
            // Two Downs reach survivor. The aim is raised 260-271 and the charge runs 290-301, and
            // 455 frames stop just before the basket is counted, which the next 20 Ticks do.
            Run("90 Enter\n200 Down\n220 Down\n240 Enter\n260-271 Pad1.RightY=1\n290-301 Pad1.X\n", 455);
            Assert.Equal("t_survivor", State("tipoPartida"));
            Assert.Equal(0, Field<int>("numCanastas"));
            float before = Field<cTimer>("temporizadorPartida").ActualTime;
            Tick(20);
            Assert.Equal(1, Field<int>("numCanastas"));
            // The timer is read twice, 20 frames apart, so the gain is 20 seconds minus the bit
            // that ran down in between; the range 19.6 to 20 allows for that.
            Assert.InRange(Field<cTimer>("temporizadorPartida").ActualTime - before, 19.6f, 20f);
            Assert.True(Drawn("tex fondoTiempoExtra"));
        }

        [Fact]
        public void Master_FiveShotsThenTheSummary()
        {
            Guide.SimulateTrialMode = false;
            string script = "90 Enter\n200 Down\n220 Down\n240 Down\n260 Enter\n";
            // each shot: charge, release, then step aside (on Easy the next throw needs a move)
            for (int i = 0; i < 5; i++)
            {
                // Shot i charges from 270+60i for 12 frames and then holds the stick right at +20
                // to +23. For i=4 that is 510-521 and 530-533, all before frame 560.
                int b = 270 + 60 * i;
                script += b + "-" + (b + 11) + " Pad1.X\n" + (b + 20) + "-" + (b + 23) + " Pad1.LeftX=1\n";
            }
            Run(script, 560);
            Assert.Equal("t_master", State("tipoPartida"));
            Assert.Equal(5, Field<int>("numeroVecesLanzadaLaPelotaEnPartidaActual"));
            Assert.True(Drawn("text \"You made 0 baskets    Distance of the last basket: 0\\nGlobal HighScore: 0    Local HighScore: 0   Left shoots: 0\""));
            // the last ball has four seconds to score
            Assert.Equal("e_jugando", State("estadosJuego"));
            Tick(240);
            Assert.Equal("e_resumen", State("estadosJuego"));
        }

        [Fact]
        public void Master_BasketGivesAnExtraShot()
        {
            Guide.SimulateTrialMode = false;
            // Three Downs reach master. After one scripted basket the shot maximum reads 5 and the
            // extra-shots image is drawn.
            Run("90 Enter\n200 Down\n220 Down\n240 Down\n260 Enter\n280-291 Pad1.RightY=1\n310-321 Pad1.X\n", 495);
            Assert.Equal("t_master", State("tipoPartida"));
            Assert.Equal(1, Field<int>("numCanastas"));
            Assert.Equal(5, Field<int>("numTirosMaximoEnPartida"));
            Assert.True(Drawn("tex fondoTirosExtra"));
        }

        [Fact]
        public void VeryEasy_XDuringTheWaitAfterAThrowIsRefused()
        {
            // Left at 200 picks Very Easy while trial mode stays on. The charge runs 270-281, and
            // 282 frames include the release. X is held again 284-315, and the 30 extra Ticks
            // reach frame 312, inside that hold, where the refusal sound and wait image are
            // recorded.
            Run("90 Enter\n200 Left\n220 Enter\n270-281 Pad1.X\n284-315 Pad1.X\n", 282);
            Assert.Equal("dif_muyFacil", State("dificultad"));
            Assert.True(Drawn("sound lanzamientoBola"));
            Tick(30);
            Assert.True(Recorded("sound error") && Recorded("tex fondoEspera"));
        }
    }
}
