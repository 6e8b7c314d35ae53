// Stand-in for the XNA Framework 3.1 DrawableGameComponent class.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class DrawableGameComponent : GameComponent, IDrawable
    {
        bool visible = true;
        int drawOrder;
        bool initialized;

        public DrawableGameComponent(Game game) : base(game) { }

        public GraphicsDevice GraphicsDevice { get { return Game.GraphicsDevice; } }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                OnVisibleChanged(this, EventArgs.Empty);
            }
        }

        public int DrawOrder
        {
            get { return drawOrder; }
            set
            {
                if (drawOrder == value) return;
                drawOrder = value;
                OnDrawOrderChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler VisibleChanged;
        public event EventHandler DrawOrderChanged;

        public override void Initialize()
        {
            base.Initialize();
            if (!initialized)
            {
                initialized = true;
                // LoadContent runs once here, whether or not a device exists; XNA's component
                // calls it only when the graphics service has a device, and again whenever that
                // device is recreated.
                LoadContent();
            }
        }

        public virtual void Draw(GameTime gameTime) { }
        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }

        protected virtual void OnVisibleChanged(object sender, EventArgs args)
        {
            if (VisibleChanged != null) VisibleChanged(this, args);
        }

        protected virtual void OnDrawOrderChanged(object sender, EventArgs args)
        {
            if (DrawOrderChanged != null) DrawOrderChanged(this, args);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && initialized) UnloadContent();
            base.Dispose(disposing);
        }
    }
}
