// Stand-in for the XNA Framework 3.1 GraphicsResource base class.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class GraphicsResource : IDisposable
    {
        public GraphicsDevice GraphicsDevice { get; internal set; }
        public string Name { get; set; }
        public bool IsDisposed { get; private set; }

        public event EventHandler Disposing;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only raises Disposing and sets IsDisposed; unlike XNA, there is no device memory to
        /// release here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed) return;
            if (disposing && Disposing != null) Disposing(this, EventArgs.Empty);
            IsDisposed = true;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? base.ToString() : Name;
        }
    }
}
