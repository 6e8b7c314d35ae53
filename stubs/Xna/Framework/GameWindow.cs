// Stand-in for the XNA Framework 3.1 GameWindow: no window, only the back buffer's bounds, a title and a zero handle.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class GameWindow
    {
        Rectangle bounds = new Rectangle(0, 0, 800, 600);

        public Rectangle ClientBounds { get { return bounds; } }
        public string Title { get; set; }
        public IntPtr Handle { get { return IntPtr.Zero; } }

        public event EventHandler ClientSizeChanged;

        internal void SetBounds(GraphicsDevice device)
        {
            if (device == null) return;
            PresentationParameters pp = device.PresentationParameters;
            Rectangle r = new Rectangle(0, 0, pp.BackBufferWidth, pp.BackBufferHeight);
            if (r.Width == bounds.Width && r.Height == bounds.Height) return;
            bounds = r;
            if (ClientSizeChanged != null) ClientSizeChanged(this, EventArgs.Empty);
        }
    }
}
