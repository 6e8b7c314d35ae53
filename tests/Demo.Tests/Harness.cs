using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Engine.Graphics;
using GUISelector;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Start;

namespace Demo.Tests
{
    /// <summary>Shared helpers: the demo started through its dialog, a bare host game, and reads of private state.</summary>
    static class Harness
    {
        public static void ResetStatics()
        {
            ScriptedInput.Reset();
            ScreenRecord.Clear();
        }

        /// <summary>Creates Game1 and runs its first frame; the dialog it opens is answered by <paramref name="choose"/> once shown.</summary>
        public static Game1 StartDemo(Action<EuphoriaForm> choose, bool tick = true)
        {
            ResetStatics();
            HookDialog(choose);
            var game = new Game1();
            if (tick) game.Tick();
            return game;
        }

        public static void HookDialog(Action<EuphoriaForm> choose)
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                var form = Application.OpenForms.OfType<EuphoriaForm>().FirstOrDefault();
                if (form == null || !form.Visible) return;
                Application.Idle -= idle;
                try { choose(form); }
                finally { if (!form.IsDisposed) form.Close(); }
            };
            Application.Idle += idle;
        }

        public static void Ok(EuphoriaForm f) { f._btnOK.PerformClick(); }

        public static object Get(object o, string field)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f.GetValue(o);
                var p = t.GetProperty(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (p != null) return p.GetValue(o, null);
            }
            throw new MissingMemberException(o.GetType().Name, field);
        }

        /// <summary>The shader effect held by one of the engine's (internal) effect renderer singletons.</summary>
        public static Effect RendererEffect(string renderer)
        {
            var t = typeof(Renderer).Assembly.GetType("Engine.Graphics.Effects." + renderer, true);
            object r = t.GetProperty("Singleton", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null, null);
            return (Effect)Get(r, "_effect");
        }

        public static float Time(Game game) { return (float)(game.FrameCount * game.TargetElapsedTime.TotalSeconds); }
    }

    /// <summary>A bare game whose Update and Draw are given by the test, with the engine's renderer set up.</summary>
    class Host : Game
    {
        public readonly GraphicsDeviceManager Graphics;
        public Func<float, bool> OnUpdate = t => true;
        public Action OnDraw = () => { };
        bool running = true;

        public Host()
        {
            Harness.ResetStatics();
            Graphics = new GraphicsDeviceManager(this);
            Tick();
        }

        protected override void LoadContent() { Renderer.Singleton.SetUp(Graphics, Content); }

        protected override void Update(GameTime gameTime)
        {
            running = running && OnUpdate((float)gameTime.TotalGameTime.TotalSeconds);
        }

        protected override void Draw(GameTime gameTime)
        {
            if (running) OnDraw();
        }
    }
}
