// Stand-in for the XNA Framework 3.1 GraphicsDeviceManager: makes the (non-rendering) GraphicsDevice stand-in.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public interface IGraphicsDeviceManager
    {
        void CreateDevice();
        bool BeginDraw();
        void EndDraw();
    }

    public class GraphicsDeviceInformation
    {
        public GraphicsDeviceInformation()
        {
            Adapter = GraphicsAdapter.DefaultAdapter;
            DeviceType = DeviceType.Hardware;
            PresentationParameters = new PresentationParameters();
        }

        public GraphicsAdapter Adapter { get; set; }
        public DeviceType DeviceType { get; set; }
        public PresentationParameters PresentationParameters { get; set; }
    }

    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation graphicsDeviceInformation)
        {
            GraphicsDeviceInformation = graphicsDeviceInformation;
        }

        public GraphicsDeviceInformation GraphicsDeviceInformation { get; private set; }
    }

    public class GraphicsDeviceManager : IGraphicsDeviceService, IGraphicsDeviceManager, IDisposable
    {
        public static readonly int DefaultBackBufferWidth = 800;
        public static readonly int DefaultBackBufferHeight = 600;

        readonly Game game;
        GraphicsDevice device;

        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            PreferredBackBufferWidth = DefaultBackBufferWidth;
            PreferredBackBufferHeight = DefaultBackBufferHeight;
            PreferredBackBufferFormat = SurfaceFormat.Color;
            PreferredDepthStencilFormat = DepthFormat.Depth24;
            SynchronizeWithVerticalRetrace = true;
            // A null game is accepted here and leaves both services unregistered; XNA's
            // constructor throws ArgumentNullException.
            if (game != null)
            {
                game.Services.AddService(typeof(IGraphicsDeviceManager), this);
                game.Services.AddService(typeof(IGraphicsDeviceService), this);
            }
        }

        public GraphicsDevice GraphicsDevice { get { return device; } }
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public SurfaceFormat PreferredBackBufferFormat { get; set; }
        public DepthFormat PreferredDepthStencilFormat { get; set; }
        public bool IsFullScreen { get; set; }
        public bool PreferMultiSampling { get; set; }
        public bool SynchronizeWithVerticalRetrace { get; set; }
        /// <summary>Kept as a setting only: there is no shader hardware to check.</summary>
        public ShaderProfile MinimumPixelShaderProfile { get; set; }
        public ShaderProfile MinimumVertexShaderProfile { get; set; }

        public event EventHandler DeviceCreated;
        public event EventHandler DeviceDisposing;
        public event EventHandler DeviceReset;
        public event EventHandler DeviceResetting;
        public event EventHandler Disposed;
        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        GraphicsDeviceInformation MakeInformation()
        {
            GraphicsDeviceInformation info = new GraphicsDeviceInformation();
            PresentationParameters pp = info.PresentationParameters;
            pp.BackBufferWidth = PreferredBackBufferWidth;
            pp.BackBufferHeight = PreferredBackBufferHeight;
            pp.BackBufferFormat = PreferredBackBufferFormat;
            pp.AutoDepthStencilFormat = PreferredDepthStencilFormat;
            pp.EnableAutoDepthStencil = true;
            pp.IsFullScreen = IsFullScreen;
            pp.MultiSampleType = PreferMultiSampling ? MultiSampleType.FourSamples : MultiSampleType.None;
            pp.PresentationInterval = SynchronizeWithVerticalRetrace ? PresentInterval.One : PresentInterval.Immediate;
            OnPreparingDeviceSettings(this, new PreparingDeviceSettingsEventArgs(info));
            return info;
        }

        protected virtual void OnPreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs args)
        {
            if (PreparingDeviceSettings != null) PreparingDeviceSettings(sender, args);
        }

        void IGraphicsDeviceManager.CreateDevice()
        {
            if (device != null) return;
            GraphicsDeviceInformation info = MakeInformation();
            device = new GraphicsDevice(info.Adapter, info.DeviceType, IntPtr.Zero, info.PresentationParameters);
            if (DeviceCreated != null) DeviceCreated(this, EventArgs.Empty);
        }

        public void ApplyChanges()
        {
            if (device == null)
            {
                ((IGraphicsDeviceManager)this).CreateDevice();
                return;
            }
            GraphicsDeviceInformation info = MakeInformation();
            if (DeviceResetting != null) DeviceResetting(this, EventArgs.Empty);
            device.Reset(info.PresentationParameters);
            if (DeviceReset != null) DeviceReset(this, EventArgs.Empty);
        }

        public void ToggleFullScreen()
        {
            // Only the flag changes here, and the device is reset with it; with no window, no
            // display mode switches as it does in XNA.
            IsFullScreen = !IsFullScreen;
            ApplyChanges();
        }

        bool IGraphicsDeviceManager.BeginDraw() { return device != null; }
        /// <summary>
        /// Nothing is presented here; XNA's EndDraw shows the back buffer in the window.
        /// </summary>
        void IGraphicsDeviceManager.EndDraw() { }

        public void Dispose()
        {
            if (device != null)
            {
                if (DeviceDisposing != null) DeviceDisposing(this, EventArgs.Empty);
                device.Dispose();
                device = null;
            }
            if (Disposed != null) Disposed(this, EventArgs.Empty);
        }
    }
}
