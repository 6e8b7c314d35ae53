/*
 * Runs the whole demo through Game1 and its start dialog, which Harness answers from the test, and
 * checks its jobs end to end. It covers the listed display modes and the chosen size, the scene
 * timeline frame by frame, LucyScene's light and turns under scripted keys, and EndScene's picture
 * timing. Frames advance one Tick at a time, and times are derived from FrameCount through
 * Harness.Time. Private state, such as the current scene and each renderer's shader, is read by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Scenes;
using Engine.Graphics;
using Engine.Scene;
using GUISelector;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Demo.Tests
{
    [Collection("Demo")]
    public class JobTests
    {
        [Fact]
        public void Start_DialogListsTheModes_OkStartsAtTheChosenSize_CancelEndsTheProgram()
        {
            List<string> listed = null;
            using (var game = Harness.StartDemo(f =>
            {
                listed = f._cbResolution.Items.Cast<object>().Select(o => o.ToString()).ToList();
                // Index 3 is 1280 x 720 in the listed order, so the checks below expect that size
                // in fullscreen.
                f._cbResolution.SelectedIndex = 3;
                f._rbFullscreen.Checked = true;
                f._btnOK.PerformClick();
            }))
            {
                Assert.Equal(new[] { "640 x 480 @ (60 Hz) AR: 1.3", "800 x 600 @ (60 Hz) AR: 1.3", "1024 x 768 @ (60 Hz) AR: 1.3",
                                     "1280 x 720 @ (60 Hz) AR: 1.8", "1280 x 1024 @ (60 Hz) AR: 1.3" }, listed);
                var pp = game.GraphicsDevice.PresentationParameters;
                Assert.Equal(new[] { 1280, 720 }, new[] { pp.BackBufferWidth, pp.BackBufferHeight });
                Assert.True(pp.IsFullScreen);
                // The first frame draws one full-screen image at the chosen size.
                Assert.Equal(new[] { "tex <1280x720> (0,0)" }, ScreenRecord.Frame);
            }

            using (var game = Harness.StartDemo(f => f._btnCancel.PerformClick(), tick: false))
            {
                game.Run();
                // Cancel ends the program before any frame runs.
                Assert.Equal(0, game.FrameCount);
            }
        }

        [Fact]
        public void Timeline_LucySceneFifteenSeconds_Fade_EndSceneFourSeconds_ThenTheProgramEnds()
        {
            using (var game = Harness.StartDemo(Harness.Ok, tick: false))
            {
                var scenes = new List<string>();
                // 1300 frames caps the loop in case the program never exits.
                while (!game.IsExiting && game.FrameCount < 1300)
                {
                    game.Tick();
                    var current = Harness.Get(Harness.Get(game, "sceneManager"), "_currentScene");
                    if (current != null) scenes.Add(current.GetType().Name);
                }
                Assert.True(game.IsExiting);
                // The 900 LucyScene frames and 240 EndScene frames are 15 s and 4 s at 60 frames
                // per second; one more frame is counted than the 1140 recorded with a current
                // scene.
                Assert.Equal(1141, game.FrameCount);
                Assert.Equal(900, scenes.Count(s => s == "LucyScene"));
                Assert.Equal(240, scenes.Skip(900).Count(s => s == "EndScene"));
                // 14-15 s: Lucy fades out; 15-16 s: EndScene fades in; its test picture until 17 s, then black.
                Assert.Equal(new[]
                {
                    "[frame 1] tex <640x480> (0,0)",
                    "[frame 841] tex <640x480> (0,0) | tex <640x480> (0,0) | tex <640x480> (0,0)",
                    "[frame 901] tex Textures/testbild (0,0) | tex <640x480> (0,0) | tex <640x480> (0,0) | tex <640x480> (0,0)",
                    "[frame 961] tex Textures/testbild (0,0) | tex <640x480> (0,0)",
                    "[frame 1021] tex <640x480> (0,0)"
                }, ScreenRecord.Lines);
            }
        }

        static Vector3 Light(string renderer) { return Harness.RendererEffect(renderer).Parameters["LightPosition"].GetValueVector3(); }

        /// <summary>
        /// Yaw about Y from a world matrix: for an XNA Y rotation M31 is its sine and M33 its
        /// cosine.
        /// </summary>
        static float Yaw(Matrix world) { return (float)Math.Atan2(world.M31, world.M33); }

        /// <summary>
        /// IEEERemainder maps an angle into [-π, π], so turns that differ by whole revolutions
        /// compare equal.
        /// </summary>
        static float Wrap(float a) { return (float)Math.IEEERemainder(a, MathHelper.TwoPi); }

        [Fact]
        public void LucyScene_LightOrbitsBobsAndFeedsTheEffects_KeysMoveTheLightAndTurnFloorAndStatue()
        {
            using (var game = Harness.StartDemo(Harness.Ok))
            {
                // The key ranges are set after the light's start position is read at frame 59, and
                // they follow one another with a gap before S.
                ScriptedInput.Load("60-89 PageUp\n90-119 Left\n120-149 D\n160-165 S");
                Func<Vector3> step = () =>
                {
                    Vector3 p = Light("PhongEffectProperRenderer");
                    // The soft shadow's light is four times the Phong light, and the normal
                    // mapping light is twice it.
                    Assert.Equal(p * 4, Light("SoftShadowRenderer"));
                    Assert.Equal(p * 2, Light("NormalMappingRenderer"));
                    // The light is taken from the sphere's matrix of the frame before.
                    float t = Harness.Time(game) - 1 / 60f;
                    // The sphere's own offset: p = RotY(orbit) * offset + (0, bob, 0), bob = 200 (t/15)^2.
                    return new Vector3(new Vector2(p.X, p.Z).Length(), p.Y - 200 * (t / 15) * (t / 15), (float)Math.Atan2(p.X, p.Z));
                };
                Func<string, string, float, float> turn = (renderer, param, angle) =>
                    Wrap(Yaw(Harness.RendererEffect(renderer).Parameters[param].GetValueMatrix()) - angle);

                // With StartDemo's own tick, 59 frames have run, just before PageUp starts at
                // frame 60.
                for (int i = 0; i < 58; i++) game.Tick();
                Vector3 start = step();
                // The starting radius is √(100² + 30²), about 104.4, and the height is 100 once
                // the bob is taken off.
                Assert.Equal(Math.Sqrt(100 * 100 + 30 * 30), start.X, 2);
                Assert.Equal(100f, start.Y, 2);

                for (int i = 0; i < 30; i++) game.Tick();  // PageUp
                Vector3 raised = step();
                Assert.InRange(raised.Y - 100, 12f, 18f);   // 2 per 0.05 s step
                Assert.NotEqual(start.Z, raised.Z, 2);     // orbiting

                for (int i = 0; i < 30; i++) game.Tick();  // Left
                Assert.InRange(step().X, start.X - 22, start.X - 12);

                for (int i = 0; i < 30; i++) game.Tick();  // D
                float t1 = Harness.Time(game);
                // The expected spins are 2π(t/10)² for the statue and −2π(t/20)² for the floor.
                // Subtracting them leaves only the turn added by D, which is the same for both.
                float statue = turn("PhongEffectProperRenderer", "World", MathHelper.TwoPi * (t1 / 10) * (t1 / 10));
                float floor = turn("NormalMappingRenderer", "World", -MathHelper.TwoPi * (t1 / 20) * (t1 / 20));
                Assert.InRange(statue, 0.6f, 0.9f);         // 0.1 per step
                Assert.Equal(statue, floor, 3);

                for (int i = 0; i < 20; i++) game.Tick();  // S
                float t2 = Harness.Time(game);
                // S takes the statue's extra turn back to zero, leaving only its timed spin.
                Assert.Equal(0f, turn("PhongEffectProperRenderer", "World", MathHelper.TwoPi * (t2 / 10) * (t2 / 10)), 3);
            }
        }

        [Fact]
        public void EndScene_ShowsTheTestPictureForTwoSeconds_ThenBlack()
        {
            using (var host = new Host())
            {
                var manager = new SceneManager().AddScene(new EndScene());
                host.OnUpdate = manager.Update;
                host.OnDraw = manager.Render;
                var shown = new List<KeyValuePair<float, bool>>();
                for (int i = 0; i < 230; i++)
                {
                    host.Tick();
                    shown.Add(new KeyValuePair<float, bool>(Harness.Time(host), ScreenRecord.Frame.Contains("tex Textures/testbild (0,0)")));
                }
                // A margin of 0.01 s on either side of 2 s skips the frame where the picture
                // switches.
                Assert.All(shown.Where(s => s.Key < 1.99f), s => Assert.True(s.Value));
                Assert.All(shown.Where(s => s.Key > 2.01f), s => Assert.False(s.Value));
                // The last frame draws only the full-screen image, on a device cleared to black.
                Assert.Equal(new[] { "tex <800x600> (0,0)" }, ScreenRecord.Frame);
                Assert.Equal(Color.Black, host.GraphicsDevice.LastClearColor);
            }
        }
    }
}
