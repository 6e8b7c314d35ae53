// Stand-in for the XNA Framework 3.1 Game class (see README.md, "The stand-ins (stubs/)"): runs frames with no window.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        readonly GameServiceContainer services = new GameServiceContainer();
        readonly GameComponentCollection components = new GameComponentCollection();
        readonly GameWindow window = new GameWindow();
        ContentManager content;
        bool initialized;
        bool exitRequested;
        bool disposed;
        int frames;
        TimeSpan totalTime = TimeSpan.Zero;
        readonly List<IUpdateable> updateables = new List<IUpdateable>();
        readonly List<IDrawable> drawables = new List<IDrawable>();

        public Game()
        {
            content = new ContentManager(services);
            IsFixedTimeStep = true;
            TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
            // IsActive stays true here because there is no window focus to track; XNA clears it
            // when the window loses focus.
            IsActive = true;
            window.Title = GetType().Assembly.GetName().Name;
        }

        public GameComponentCollection Components { get { return components; } }
        public GameServiceContainer Services { get { return services; } }
        public ContentManager Content
        {
            get { return content; }
            set { content = value; }
        }
        public GameWindow Window { get { return window; } }

        public GraphicsDevice GraphicsDevice
        {
            get
            {
                IGraphicsDeviceService service = services.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
                return service == null ? null : service.GraphicsDevice;
            }
        }

        public bool IsMouseVisible { get; set; }
        public bool IsFixedTimeStep { get; set; }
        public TimeSpan TargetElapsedTime { get; set; }
        public bool IsActive { get; internal set; }

        /// <summary>Frames this game has run (stand-in only).</summary>
        public int FrameCount { get { return frames; } }

        /// <summary>True once Exit() has been called (stand-in only).</summary>
        public bool IsExiting { get { return exitRequested; } }

        public event EventHandler Exiting;
        public event EventHandler Disposed;

        /// <summary>Runs Initialize, then frames until Exit() or XNA_FRAMES frames; then Exiting and UnloadContent.</summary>
        public void Run()
        {
            EnsureInitialized();
            BeginRun();
            // XNA has no frame cap, but here XNA_FRAMES sets one: a value of 120 runs at most 120
            // frames and 0 runs none, while a missing, unparsable or negative value lets the loop
            // run until Exit.
            long cap = -1;
            string env = Environment.GetEnvironmentVariable("XNA_FRAMES");
            if (!string.IsNullOrEmpty(env))
            {
                long n;
                if (long.TryParse(env.Trim(), out n)) cap = n;
            }
            long run = 0;
            while (!exitRequested && (cap < 0 || run < cap))
            {
                RunFrame();
                run++;
            }
            EndRun();
            OnExiting(this, EventArgs.Empty);
            UnloadContent();
        }

        /// <summary>Runs one frame, initializing the game first when needed.</summary>
        public void Tick()
        {
            EnsureInitialized();
            RunFrame();
        }

        public void Exit()
        {
            exitRequested = true;
        }

        /// <summary>
        /// The body is empty here; XNA's ResetElapsedTime makes the next frame's elapsed time start
        /// over.
        /// </summary>
        public void ResetElapsedTime() { }
        bool suppressDraw;

        void EnsureInitialized()
        {
            if (initialized) return;
            initialized = true;
            ScriptedInput.LoadEnvironmentScript();
            IGraphicsDeviceManager manager = services.GetService(typeof(IGraphicsDeviceManager)) as IGraphicsDeviceManager;
            if (manager != null) manager.CreateDevice();
            window.SetBounds(GraphicsDevice);
            components.ComponentAdded += OnComponentAdded;
            components.ComponentRemoved += OnComponentRemoved;
            foreach (IGameComponent c in components) Track(c);
            Initialize();
        }

        void RunFrame()
        {
            ScriptedInput.Advance();
            frames++;
            totalTime += TargetElapsedTime;
            Audio.AudioClock.Advance(TargetElapsedTime);
            // Time never comes from a clock here: each frame adds exactly TargetElapsedTime to
            // both real and game time, whatever IsFixedTimeStep says, and IsRunningSlowly is
            // false; XNA measures the real time that has passed.
            GameTime time = new GameTime(totalTime, TargetElapsedTime, totalTime, TargetElapsedTime, false);
            Update(time);
            if (!exitRequested && !suppressDraw)
            {
                if (BeginDraw())
                {
                    Draw(time);
                    EndDraw();
                }
            }
            suppressDraw = false;
            window.SetBounds(GraphicsDevice);
            // The frame that exits shows nothing new: its record (sounds) joins no line.
            if (!exitRequested) ScreenRecord.EndFrame(ScriptedInput.Frame);
        }

        void OnComponentAdded(object sender, GameComponentCollectionEventArgs e)
        {
            Track(e.GameComponent);
            if (initializedComponents) e.GameComponent.Initialize();
        }

        void OnComponentRemoved(object sender, GameComponentCollectionEventArgs e)
        {
            IUpdateable u = e.GameComponent as IUpdateable;
            if (u != null) updateables.Remove(u);
            IDrawable d = e.GameComponent as IDrawable;
            if (d != null) drawables.Remove(d);
        }

        void Track(IGameComponent c)
        {
            IUpdateable u = c as IUpdateable;
            if (u != null && !updateables.Contains(u)) updateables.Add(u);
            IDrawable d = c as IDrawable;
            if (d != null && !drawables.Contains(d)) drawables.Add(d);
        }

        bool initializedComponents;

        protected virtual void Initialize()
        {
            // Components added while initializing are initialized when they are added.
            List<IGameComponent> list = new List<IGameComponent>(components);
            initializedComponents = true;
            foreach (IGameComponent c in list) c.Initialize();
            if (GraphicsDevice != null || services.GetService(typeof(IGraphicsDeviceService)) == null) LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void BeginRun() { }
        protected virtual void EndRun() { }

        protected virtual void Update(GameTime gameTime)
        {
            // A stable sort: components of the same UpdateOrder run in the order they were added.
            List<IUpdateable> list = new List<IUpdateable>(updateables.OrderBy(u => u.UpdateOrder));
            foreach (IUpdateable u in list)
                if (u.Enabled) u.Update(gameTime);
        }

        protected virtual void Draw(GameTime gameTime)
        {
            List<IDrawable> list = new List<IDrawable>(drawables.OrderBy(d => d.DrawOrder));
            foreach (IDrawable d in list)
                if (d.Visible) d.Draw(gameTime);
        }

        protected virtual bool BeginDraw()
        {
            IGraphicsDeviceManager manager = services.GetService(typeof(IGraphicsDeviceManager)) as IGraphicsDeviceManager;
            return manager == null || manager.BeginDraw();
        }

        protected virtual void EndDraw()
        {
            IGraphicsDeviceManager manager = services.GetService(typeof(IGraphicsDeviceManager)) as IGraphicsDeviceManager;
            if (manager != null) manager.EndDraw();
        }

        protected virtual void OnExiting(object sender, EventArgs args)
        {
            if (Exiting != null) Exiting(this, args);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            disposed = true;
            if (disposing)
            {
                foreach (IGameComponent c in new List<IGameComponent>(components))
                {
                    IDisposable d = c as IDisposable;
                    if (d != null) d.Dispose();
                }
                IDisposable m = services.GetService(typeof(IGraphicsDeviceManager)) as IDisposable;
                if (m != null) m.Dispose();
                if (content != null) content.Dispose();
            }
            if (Disposed != null) Disposed(this, EventArgs.Empty);
        }
    }
}
