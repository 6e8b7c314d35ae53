// Stand-in for the XNA Framework 3.1 GameComponent class.
using System;

namespace Microsoft.Xna.Framework
{
    public class GameComponent : IGameComponent, IUpdateable, IDisposable
    {
        bool enabled = true;
        int updateOrder;

        public GameComponent(Game game)
        {
            Game = game;
        }

        public Game Game { get; private set; }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value) return;
                enabled = value;
                OnEnabledChanged(this, EventArgs.Empty);
            }
        }

        public int UpdateOrder
        {
            get { return updateOrder; }
            set
            {
                if (updateOrder == value) return;
                updateOrder = value;
                OnUpdateOrderChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler EnabledChanged;
        public event EventHandler UpdateOrderChanged;
        public event EventHandler Disposed;

        public virtual void Initialize() { }
        public virtual void Update(GameTime gameTime) { }

        protected virtual void OnEnabledChanged(object sender, EventArgs args)
        {
            if (EnabledChanged != null) EnabledChanged(this, args);
        }

        protected virtual void OnUpdateOrderChanged(object sender, EventArgs args)
        {
            if (UpdateOrderChanged != null) UpdateOrderChanged(this, args);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Game != null) Game.Components.Remove(this);
                if (Disposed != null) Disposed(this, EventArgs.Empty);
            }
        }
    }
}
