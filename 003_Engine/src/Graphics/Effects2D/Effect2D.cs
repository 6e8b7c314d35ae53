/*
 * Base for full-screen 2D effects. A subclass loads its shader with LoadEffect in its constructor.
 * Draw stretches a texture over the whole viewport once per shader pass, calling OnBegin before
 * the passes and OnEnd after them so subclasses can set parameters.
 */
using Engine.Util;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System;
using Engine.Graphics;

namespace Engine.Graphics.Effects2D {
    public class Effect2D : IDisposable {
        private SpriteBatch _spriteBatch;
        protected Effect Effect { get; set; }

        protected Effect2D() {
            _spriteBatch = new SpriteBatch(Renderer.Singleton.Device);
        }

        protected void LoadEffect(string name) {
            Effect = Renderer.Singleton.Content.Load<Effect>(name);
        }

        /// <summary>
        /// LoadEffect must have run before the first Draw. The texture is also bound to sampler
        /// slot 0.
        /// </summary>
        public void Draw(Texture2D texture) {
            Renderer.Singleton.Device.Textures[0] = texture;
            OnBegin();
            Effect.Begin();
            foreach (EffectPass pass in Effect.CurrentTechnique.Passes) {
                // Immediate sort mode sends the sprite during Draw, inside the pass begun below,
                // and SaveState restores device state at End.
                _spriteBatch.Begin(SpriteBlendMode.None,
                    SpriteSortMode.Immediate,
                    SaveStateMode.SaveState);
                pass.Begin();
                _spriteBatch.Draw(texture,
                    new Rectangle(0, 0, 
                        Renderer.Singleton.Device.Viewport.Width, Renderer.Singleton.Device.Viewport.Height),
                    Color.White);
                _spriteBatch.End();
                pass.End();
            }
            Effect.End();
            OnEnd();
        }

        protected internal virtual void OnBegin() { }

        protected internal virtual void OnEnd() { }

        public virtual void Update(float totalTime) { }

        public virtual void Dispose() {
            Prelude.Dispose(ref _spriteBatch);
            // The effect belongs to the content manager and is only dropped here.
            Effect = null;
        }
    }
}
