// Stand-in for xWinFormsLib's Control (see README.md, "The stand-ins (stubs/)"): a named control at a place in its form,
// raising OnPress and OnRelease when clicked.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace xWinFormsLib
{
    public abstract class Control
    {
        public string Name { get; private set; }
        public Vector2 Position { get; set; }
        public float X { get { return Position.X; } }
        public float Y { get { return Position.Y; } }
        public virtual int Width { get; protected set; }
        public virtual int Height { get; protected set; }

        public event EventHandler OnPress;
        public event EventHandler OnRelease;

        protected Control(string name, Vector2 position)
        {
            Name = name;
            Position = position;
        }

        /// <summary>Where the control is on the screen, its form's corner being at formPosition.</summary>
        internal virtual Rectangle Bounds(Vector2 formPosition, SpriteFont font)
        {
            return new Rectangle((int)(formPosition.X + X), (int)(formPosition.Y + Y), Width, Height);
        }

        internal virtual void Press(Vector2 formPosition, SpriteFont font, int x, int y)
        {
            if (OnPress != null)
                OnPress(this, EventArgs.Empty);
        }

        internal void Release()
        {
            if (OnRelease != null)
                OnRelease(this, EventArgs.Empty);
        }

        internal abstract void Draw(SpriteBatch spriteBatch, Vector2 formPosition, SpriteFont font);
    }
}
