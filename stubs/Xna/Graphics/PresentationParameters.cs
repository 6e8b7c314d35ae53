// Stand-in for the XNA Framework 3.1 PresentationParameters (kept values only).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class PresentationParameters : IDisposable
    {
        public PresentationParameters()
        {
            BackBufferWidth = 800;
            BackBufferHeight = 600;
            BackBufferFormat = SurfaceFormat.Color;
            BackBufferCount = 1;
            AutoDepthStencilFormat = DepthFormat.Depth24;
            EnableAutoDepthStencil = true;
            SwapEffect = SwapEffect.Discard;
        }

        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public SurfaceFormat BackBufferFormat { get; set; }
        public int BackBufferCount { get; set; }
        public DepthFormat AutoDepthStencilFormat { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public IntPtr DeviceWindowHandle { get; set; }
        public bool IsFullScreen { get; set; }
        public MultiSampleType MultiSampleType { get; set; }
        public int MultiSampleQuality { get; set; }
        public PresentInterval PresentationInterval { get; set; }
        public SwapEffect SwapEffect { get; set; }

        public PresentationParameters Clone()
        {
            return (PresentationParameters)MemberwiseClone();
        }

        public void Dispose() { }
    }
}
