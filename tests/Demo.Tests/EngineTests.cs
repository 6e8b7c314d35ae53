/*
 * Exercises the engine's parts one at a time inside a bare Host game and checks several rules the
 * demo relies on. The parts covered are 2D filters and scene post effects, 3D effect registration
 * and pass order, transitions, point particles, keyframe tracks and paths, input controllers,
 * screenshots, scene manager timing, parsing under a comma culture, and the device dialog. Each
 * test either drives frames through Frame, which installs a draw callback and ticks once, or calls
 * Renderer.Singleton directly between BeginRendering and EndRendering. Results are read from
 * ScreenRecord's per-frame draw log, from shader parameters fetched through the content manager,
 * or from private members through Harness. Both classes share the "Demo" xUnit collection, so
 * their tests never run in parallel with each other over the shared singletons.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Engine.Anim;
using Engine.Graphics;
using Engine.Graphics.Effects;
using Engine.Graphics.Effects2D;
using Engine.Graphics.ParticleSystem;
using Engine.Scene;
using Engine.Scene.Transitions;
using Engine.SceneGraph;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Demo.Tests
{
    /// <summary>
    /// Scene double that records the last time given to OnUpdate and exposes the count of queued
    /// post effects. LastUpdate starts at -1, so a scene that was never updated can be told apart
    /// from one updated at time 0.
    /// </summary>
    class TestScene : Scene
    {
        public float LastUpdate = -1;
        /// <summary>
        /// The given effects are queued as post effects, and the tests take Pending dropping to 0
        /// as the sign that they were applied.
        /// </summary>
        public TestScene(float duration, params Effect2D[] effects) : base(duration) { PostEffects.AddRange(effects); }
        public int Pending { get { return PostEffects.Count; } }
        public Node Root { get { return RootNode; } }
        protected override void OnUpdate(float totalTime) { LastUpdate = totalTime; }
        public override void Dispose() { }
    }

    /// <summary>An entity that logs the passes it is bound for.</summary>
    class Probe : IRenderable
    {
        /// <summary>
        /// Filled by every Bind call, so its order is the order the renderer bound this entity in;
        /// the tests clear it before each frame.
        /// </summary>
        public readonly List<RenderPass> Passes = new List<RenderPass>();
        public Matrix WorldMatrix { get; set; }
        public BoundingSphere ModelBound { get { return new BoundingSphere(Vector3.Zero, 1); } }
        public void Update(float totalTime) { }
        public void Bind(RenderPass pass) { Passes.Add(pass); }
        public void Render(RenderPass pass) { }
        public void Unbind(RenderPass pass) { }
        public void Dispose() { }
    }

    /// <summary>Job 5: the engine used as a library, each part through its own code.</summary>
    [Collection("Demo")]
    public class EngineTests
    {
        /// <summary>
        /// Replaces the host's draw callback, runs one update and draw cycle, and returns what
        /// ScreenRecord logged for that frame. ToList takes a snapshot, so later ticks cannot
        /// change the returned list, but the callback stays installed afterwards.
        /// </summary>
        static List<string> Frame(Host host, Action draw)
        {
            host.OnDraw = draw;
            host.Tick();
            return ScreenRecord.Frame.ToList();
        }

        /// <summary>
        /// Camera 10 units out on +Z looking at the origin, used where a ViewProjection is needed
        /// to check world-view-projection values.
        /// </summary>
        static Camera NewCamera()
        {
            return new Camera { FieldOfView = MathHelper.PiOver4, AspectRatio = 4 / 3f, NearPlane = 1, FarPlane = 1000, Position = new Vector3(0, 0, 10), LookAt = Vector3.Zero };
        }

        [Fact]
        public void Filters2D_PassTheirParameters_AndScenePostEffectsApplyInOrderForOneFrame()
        {
            using (var host = new Host())
            {
                // Each call loads the shared effect by asset name; XNA's ContentManager returns
                // the cached instance, so these are the same parameters the filters wrote into.
                Func<string, EffectParameterCollection> p = n => host.Content.Load<Effect>("Effects2D/" + n).Parameters;
                // Five post effects on a one-second scene; ApplyEffects is expected to draw one
                // full-screen 800x600 image per effect and to empty the queue.
                var scene = new TestScene(1, new ChalkEffect { Mag = 0.5f }, new GaussianBlurEffect(),
                    new PixelateEffect { NumberOfPixel = 40, EdgeColor = Vector3.One },
                    new ShockwaveEffect { Center = new Vector2(0.25f, 0.75f), Width = 0.1f, Mag = 2 }, new GodRayEffect());
                // Unnamed textures are logged by size in angle brackets, while named ones are
                // logged by name (compare prev and next below).
                Assert.Equal(Enumerable.Repeat("tex <800x600> (0,0)", 5), Frame(host, scene.ApplyEffects));
                Assert.Equal(0, scene.Pending);

                // A Mag of 0.5 reaches the shader as 50, a factor of 100.
                Assert.Equal(50f, p("Chalk")["mag"].GetValueSingle());
                // SetKernel(16, 40, 1.2): 16 is raised to 17 and clamped back to 16; the weights sum to the multiplier.
                Assert.Equal(16, p("GaussianBlur")["upper"].GetValueInt32());
                // The 16 uploaded weights are compared to four decimals, because float rounding
                // keeps their sum from hitting 1.2 exactly.
                Assert.Equal(1.2f, p("GaussianBlur")["gauss"].GetValueSingleArray(16).Sum(), 4);
                // The technique left selected on the shared blur effect after the frame is the
                // vertical one.
                Assert.Equal("GaussianVertical", host.Content.Load<Effect>("Effects2D/GaussianBlur").CurrentTechnique.Name);
                Assert.Equal(40f, p("Pixelate")["numberOfPixel"].GetValueSingle());
                Assert.Equal(Vector3.One, p("Pixelate")["edgeColor"].GetValueVector3());
                Assert.Equal(new[] { 0.25f, 0.75f, 2f }, new[] { p("Shockwave")["xcenter"].GetValueSingle(), p("Shockwave")["ycenter"].GetValueSingle(), p("Shockwave")["mag"].GetValueSingle() });
                // The test sets neither the technique nor the intensity, so both values come from
                // GodRayEffect itself.
                Assert.Equal("GodRaysNoCompositing", host.Content.Load<Effect>("Effects2D/GodRays").CurrentTechnique.Name);
                Assert.Equal(6f, p("GodRays")["Intensity"].GetValueSingle());
            }
        }

        [Fact]
        public void Effects3D_RenderersRunInPassOrder_TheShadowMapEveryOtherFrame_AndGetTheirParameters()
        {
            using (var host = new Host())
            {
                var camera = NewCamera();
                // The renderer is a process-wide singleton, so every test sets the active camera
                // again.
                Renderer.Singleton.ActiveCamera = camera;
                var probe = new Probe { WorldMatrix = Matrix.CreateTranslation(1, 2, 3) };
                var shadowMap = new ShadowMapEffect { LightSource = new Vector3(0, 50, 50) };
                var phong = new PhongEffectProper { LightSource = new Vector3(5, 6, 7) };
                // The registration order is unrelated to pass order, so the sorted check below
                // shows that binding follows the passes, not the order of registration.
                IEffect[] effects = { new OverlayEffect(), new SoftShadowEffect(shadowMap), phong, new SolidVertexColorEffect(), shadowMap };
                var frames = new List<RenderPass[]>();
                // Two frames are needed because the shadow map renders only every other frame;
                // exactly one of the two starts with PreSolidPass.
                for (int i = 0; i < 2; i++)
                {
                    probe.Passes.Clear();
                    probe.WorldMatrix = Matrix.CreateTranslation(1, 2, 3);   // as its node sets it each frame
                    Renderer.Singleton.BeginRendering();
                    foreach (var e in effects) e.Register(probe);
                    Renderer.Singleton.EndRendering();
                    frames.Add(probe.Passes.ToArray());
                }
                // In each frame the bind sequence is already in ascending RenderPass order.
                foreach (var f in frames) Assert.Equal(f.OrderBy(x => x).ToArray(), f);
                Assert.Equal(1, frames.Count(f => f[0] == RenderPass.PreSolidPass));
                // The frame without the shadow map binds the other four effects: two in the solid
                // pass, one in the alpha pass and one in the end pass.
                Assert.Equal(new[] { RenderPass.SolidPass, RenderPass.SolidPass, RenderPass.AlphaPass, RenderPass.EndPass },
                             frames.First(f => f[0] != RenderPass.PreSolidPass));

                var phongParams = Harness.RendererEffect("PhongEffectProperRenderer").Parameters;
                // Under XNA's row-vector convention the world matrix comes first, so the expected
                // Wvp is the translation times ViewProjection.
                Assert.Equal(Matrix.CreateTranslation(1, 2, 3) * camera.ViewProjection, phongParams["Wvp"].GetValueMatrix());
                Assert.Equal(new Vector3(5, 6, 7), phongParams["LightPosition"].GetValueVector3());
                Assert.Equal(camera.Position, phongParams["CameraPosition"].GetValueVector3());
                // The soft shadow takes its light from the shadow map it wraps, (0, 50, 50), not
                // from the Phong light.
                Assert.Equal(new Vector3(0, 50, 50), Harness.RendererEffect("SoftShadowRenderer").Parameters["LightPosition"].GetValueVector3());

                // the shadows' offset copies leave the entity's own matrix as it was
                Renderer.Singleton.BeginRendering();
                // A separate frame registers only the hard shadow, so the matrix check afterwards
                // concerns it alone.
                new HardShadowEffect(shadowMap).Register(probe);
                Renderer.Singleton.EndRendering();
                Assert.Equal(Matrix.CreateTranslation(1, 2, 3), probe.WorldMatrix);
            }
        }

        [Fact]
        public void Transitions_CrossfadeDrawsBoth_FadeDrawsOneSide_PixelateCoarsensThenRefines()
        {
            using (var host = new Host())
            {
                var prev = new Texture2D(host.GraphicsDevice, 800, 600) { Name = "prev" };
                var next = new Texture2D(host.GraphicsDevice, 800, 600) { Name = "next" };
                var cross = new CrossfadeTransition(2);
                // A two-second crossfade at t = 1 draws both images, the previous one before the
                // next.
                Assert.Equal(new[] { "tex prev (0,0)", "tex next (0,0)" }, Frame(host, () => cross.Render(1, prev, next)));
                var fade = new FadeToFromBlack(1);
                // With one second per half, the fade draws only the previous image at 0.5 s and
                // only the next at 1.5 s, so the unused side can be null.
                Assert.Equal(new[] { "tex prev (0,0)" }, Frame(host, () => fade.Render(0.5f, prev, null)));
                Assert.Equal(new[] { "tex next (0,0)" }, Frame(host, () => fade.Render(1.5f, null, next)));

                var pixelate = new PixelateTransition(2);
                var pixels = host.Content.Load<Effect>("Effects2D/Pixelate").Parameters["numberOfPixel"];
                // The pixelate transition starts at 800 pixels at t = 0 and is down to 2 at the
                // midpoint t = 1.
                Assert.Equal(new[] { "tex prev (0,0)" }, Frame(host, () => pixelate.Render(0, prev, null)));
                Assert.Equal(800f, pixels.GetValueSingle());
                Frame(host, () => pixelate.Render(1, prev, null));
                Assert.Equal(2f, pixels.GetValueSingle());
                Assert.Equal(new[] { "tex next (0,0)" }, Frame(host, () => pixelate.Render(1.5f, null, next)));
                // In the second half the count climbs back, to Lerp(2, 800, 0.07) at 1.5 s; both
                // sides are truncated to int so small float differences pass.
                Assert.Equal((int)MathHelper.Lerp(2, 800, 0.07f), (int)pixels.GetValueSingle());
            }
        }

        [Fact]
        public void PointParticles_UploadDrawWithTheirTechniqueAndRetireAfterTheirDuration()
        {
            using (var host = new Host())
            {
                Renderer.Singleton.ActiveCamera = NewCamera();
                var fire = PointParticles.Fire();
                var effect = new PointParticleSystemEffect(fire);
                // The expected CurrentTime of 1 after Update(11) shows that time is counted from
                // this first update at 10.
                fire.Update(10);
                for (int i = 0; i < 3; i++) fire.AddParticle(Vector3.One, Vector3.UnitY, Vector3.Zero);
                fire.Update(11);
                Assert.True(fire.HasParticles);
                effect.Register(fire);
                // Closes the frame so that the shader parameters and the vertex buffer have been
                // written before they are read back.
                Renderer.Singleton.EndRendering();

                var shader = (Effect)Harness.Get(effect, "Effect");
                Assert.Equal("NonRotatingParticles", shader.CurrentTechnique.Name);
                Assert.Equal(1f, shader.Parameters["CurrentTime"].GetValueSingle());
                Assert.Equal(2f, shader.Parameters["Duration"].GetValueSingle());
                var uploaded = new ParticleVertex[3];
                ((VertexBuffer)Harness.Get(fire, "vertexBuffer")).GetData(uploaded);
                // The allowed Y range is centred on the given velocity of 1 with 10 on either
                // side.
                Assert.All(uploaded, v => { Assert.Equal(Vector3.One, v.Position); Assert.InRange(v.Velocity.Y, -9f, 11f); });
                Assert.False(Renderer.Singleton.Device.RenderState.PointSpriteEnable);

                // The particles were added at 10 with a duration of 2, so at 12.5 their age is 2.5
                // and none are left.
                fire.Update(12.5f);
                Assert.False(fire.HasParticles);
                // The smoke plume's settings select the rotating technique, where fire gets the
                // non-rotating one.
                Assert.Equal("RotatingParticles", ((Effect)Harness.Get(new PointParticleSystemEffect(PointParticles.SmokePlume()), "Effect")).CurrentTechnique.Name);
            }
        }

        [Fact]
        public void Interpolation_AndPaths_ReadFromFiles()
        {
            // Each run gets its own temporary directory, which the finally block deletes even when
            // an assertion fails.
            string dir = Path.Combine(Path.GetTempPath(), "demo-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // The ';' line is read as a comment. Time 2.5 maps to (10, 20, 30), so linear
                // interpolation at 1.25, half way, gives (5, 10, 15).
                File.WriteAllText(Path.Combine(dir, "track.txt"), "; a track\ninterpolation linear\n0 0 0 0\n2.5 10 20 30\n");
                // 'newpath' starts a second path. The first runs from (0,0,0) to (10,0,0) over 0
                // to 1 s, so 0.5 gives (5,0,0). The second starts where the first ends and runs 2
                // s, so total time 2 is its half way point, (10,10,0).
                File.WriteAllText(Path.Combine(dir, "path.txt"), "0 0 0 0\n1 10 0 0\nnewpath\n0 10 0 0\n2 10 20 0\n");
                var track = Interpolators.CreateVector3Interpolator().load(Path.Combine(dir, "track.txt"));
                Assert.Equal(new Vector3(5, 10, 15), track.Update(1.25f));
                var path = Paths.LoadVector3(Path.Combine(dir, "path.txt"));
                Assert.Equal(new Vector3(5, 0, 0), path.Update(0.5f));
                Assert.Equal(new Vector3(10, 10, 0), path.Update(2));

                // LucyScene's turns: PowerIn eases in (a quarter of the way at half time), Cycle starts over.
                var turn = Interpolators.CreateVector3Interpolator(Interpolation.PowerIn, Behaviour.Cycle, Behaviour.Cycle)
                    .Add(0, Vector3.Zero).Add(10, new Vector3(0, 8, 0));
                // 0.25 × 8 gives 2 at t = 5, and at 15 Cycle wraps back to 5 and gives 2 again.
                Assert.Equal(2f, turn.Update(5).Y, 4);
                Assert.Equal(2f, turn.Update(15).Y, 4);
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void Controllers_KeysMoveAndTurn_MouseDragTurns_PropertiesSetByName()
        {
            using (var host = new Host())
            {
                Func<Node> node = () => { var n = new Node(); n.AddChild(new GeometryNode(new Probe())); return n; };
                Node moved = node(), turned = node(), dragged = node();
                // The controller instances are not kept; the nodes still change on Update, so each
                // constructor attaches itself to its node.
                new TranslationController(moved, new Vector3(1, 2, 3));
                new RotationController(turned);
                new MouseController(dragged);
                host.OnUpdate = t => { moved.Update(t); turned.Update(t); dragged.Update(t); return true; };
                // Each script line gives a frame range and then keys: Left, PageUp and D are held
                // on frames 1 to 9; the mouse is at (100,100) on frame 1, then at (150,120) with
                // the left button down on frames 2 and 3.
                ScriptedInput.Load("1-9 Left PageUp D\n1 Mouse=100,100\n2-3 Mouse=150,120 Mouse.Left");
                for (int i = 0; i < 12; i++) host.Tick();
                // Keys step every 0.05 s: 3 steps in 9 frames.
                Assert.Equal(new Vector3(-5, 8, 3), moved.Local.Translation);
                // D turns Y by 0.1 per step, so three steps give 0.3.
                Assert.True(Vector3.Distance(new Vector3(0, 0.3f, 0), turned.Local.Rotation) < 1e-5f);
                // The drag moves 50 pixels right and 20 down, which gives rotation (0.2, 0.5, 0):
                // 0.01 per pixel, with horizontal motion turning about Y and vertical motion about
                // X.
                Assert.True(Vector3.Distance(new Vector3(0.2f, 0.5f, 0), dragged.Local.Rotation) < 1e-5f);
                ScriptedInput.Load("1-3 S");
                for (int i = 0; i < 3; i++) host.Tick();
                // S sets the turned node's rotation back to zero.
                Assert.Equal(Vector3.Zero, turned.Local.Rotation);

                var chalk = new ChalkEffect();
                var properties = new PropertyController(chalk);
                Assert.True(properties.SetPropertyToValue("Mag", 2f));
                // The name alone is not enough: the float 2f is accepted, while the int 3 is
                // refused and leaves Mag at 2.
                Assert.False(properties.SetPropertyToValue("Mag", 3));
                Assert.Equal(2f, chalk.Mag);
            }
        }

        [Fact]
        public void Screenshot_WritesTheBackBufferAsAPng()
        {
            using (var host = new Host())
            {
                // The folder is deleted first, so the first png found there comes from this
                // screenshot.
                string dir = Path.Combine(Path.GetDirectoryName(typeof(Screenshot).Assembly.Location), "screenshots");
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
                new Screenshot().TakeScreenshot(host.GraphicsDevice);
                string file = null;
                // The file is written off the test thread, so the test polls for up to 100 × 50
                // ms.
                for (int i = 0; i < 100 && file == null; i++)
                {
                    Thread.Sleep(50);
                    file = Directory.GetFiles(dir, "*.png").FirstOrDefault();
                }
                Assert.NotNull(file);
                byte[] png = null;
                // The save thread may still hold the file open.
                for (int i = 0; i < 100 && png == null; i++)
                {
                    Thread.Sleep(50);
                    try { png = File.ReadAllBytes(file); } catch (IOException) { }
                }
                // The eight-byte PNG signature.
                Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
                Assert.Equal(new byte[] { 0, 0, 3, 32, 0, 0, 2, 88 }, png.Skip(16).Take(8));   // IHDR 800 x 600
                Directory.Delete(dir, true);
            }
        }
    }

    /// <summary>Rules the jobs rest on.</summary>
    [Collection("Demo")]
    public class RuleTests
    {
        [Fact]
        public void SceneManager_StartsTheNextSceneEarlyByACrossfadesOverlap_AndEndsAfterTheLast()
        {
            using (var host = new Host())
            {
                TestScene first = new TestScene(10), second = new TestScene(5, new ChalkEffect());
                // The first scene lasts 10 s and the crossfade 2 s, so the second scene starts at
                // 8: at 9 its local time is 1 and at 10.5 it is 2.5.
                var manager = new SceneManager().AddScene(first).AddTransition(new CrossfadeTransition(2)).AddScene(second);
                Assert.True(manager.Update(9));
                Assert.Equal(9f, first.LastUpdate);
                Assert.Equal(1f, second.LastUpdate);
                // drawn in the overlap, the incoming scene's post effects apply to its image
                var camera = new Camera { FieldOfView = 1, AspectRatio = 1, NearPlane = 1, FarPlane = 100, Position = Vector3.UnitZ };
                // Render needs an active camera whose matrices have been computed.
                camera.Update(0);
                Renderer.Singleton.ActiveCamera = camera;
                manager.Render();
                Assert.Equal(0, second.Pending);
                Assert.True(manager.Update(10.5f));
                Assert.Equal(2.5f, second.LastUpdate);
                Assert.True(manager.Update(13));
                // The second scene lasts 5 s from 8, so it ends at 13: Update still returns true
                // at 13 and false just after.
                Assert.False(manager.Update(13.1f));
            }
        }

        [Fact]
        public void KeyframeFiles_ReadTheSameUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                foreach (var name in new[] { "de-DE" })
                {
                    // de-DE writes decimals with a comma, but the file uses points and must read
                    // the same.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
                    var track = Interpolators.CreateFloatInterpolator().load(new StringReader("multiplier 2\n0 0.5\n1.5 3.5\n"));
                    // The multiplier scales the times, so 1.5 × 2 gives 3.
                    Assert.Equal(new[] { 0f, 3f }, track.Times);
                    // At 1.5, half way between times 0 and 3, the value is half way between 0.5
                    // and 3.5, which is 2.
                    Assert.Equal(2f, track.Update(1.5f), 4);
                }
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void DeviceSelector_ClosedWithoutAButton_EndsTheProgramLikeCancel()
        {
            // The chooser does nothing, so Harness closes the dialog without a button, and Run
            // ends before any frame is counted.
            using (var game = Harness.StartDemo(f => { }, tick: false))
            {
                game.Run();
                Assert.Equal(0, game.FrameCount);
            }
        }
    }
}
