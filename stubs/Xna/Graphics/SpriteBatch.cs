// Stand-in for the XNA Framework 3.1 SpriteBatch (with the 4.0 Begin(SpriteSortMode, BlendState)): draws go to the screen record.
using System;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteBatch : GraphicsResource
    {
        bool inBegin;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            GraphicsDevice = graphicsDevice;
        }

        public void Begin()
        {
            Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Matrix.Identity);
        }

        public void Begin(SpriteBlendMode blendMode)
        {
            Begin(blendMode, SpriteSortMode.Deferred, SaveStateMode.None, Matrix.Identity);
        }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            Begin(blendMode, sortMode, stateMode, Matrix.Identity);
        }

        /// <summary>
        /// Stores the modes only. Unlike XNA, no render state is set or saved for SaveState, and
        /// Deferred draws are not held until End but are recorded at once.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode, Matrix transformMatrix)
        {
            if (inBegin) throw new InvalidOperationException("End must be called before Begin can be called again.");
            inBegin = true;
            BlendMode = blendMode;
            SortMode = sortMode;
            Transform = transformMatrix;
        }

        /// <summary>The XNA 4.0 form that SpacePC calls.</summary>
        public void Begin(SpriteSortMode sortMode, BlendState blendState)
        {
            Begin(blendState == BlendState.Additive ? SpriteBlendMode.Additive : blendState == BlendState.Opaque ? SpriteBlendMode.None : SpriteBlendMode.AlphaBlend,
                sortMode, SaveStateMode.None, Matrix.Identity);
        }

        public void End()
        {
            if (!inBegin) throw new InvalidOperationException("Begin must be called before End can be called.");
            inBegin = false;
        }

        internal SpriteBlendMode BlendMode { get; private set; }
        internal SpriteSortMode SortMode { get; private set; }
        internal Matrix Transform { get; private set; }

        /// <summary>
        /// Each Draw overload ends here with just the texture and its transformed top-left corner.
        /// XNA would draw the sprite, but here the color, source and destination size, rotation,
        /// origin, scale, effects and depth are all dropped.
        /// </summary>
        void Record(Texture2D texture, float x, float y)
        {
            if (texture == null) throw new ArgumentNullException("texture");
            if (!inBegin) throw new InvalidOperationException("Begin must be called before Draw can be called.");
            Vector2 p = Vector2.Transform(new Vector2(x, y), Transform);
            ScreenRecord.Texture(texture, p.X, p.Y);
        }

        void RecordText(SpriteFont font, string text, Vector2 position)
        {
            if (font == null) throw new ArgumentNullException("spriteFont");
            if (text == null) throw new ArgumentNullException("text");
            if (!inBegin) throw new InvalidOperationException("Begin must be called before DrawString can be called.");
            Vector2 p = Vector2.Transform(position, Transform);
            ScreenRecord.Text(text, p.X, p.Y);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Record(texture, destinationRectangle.X, destinationRectangle.Y);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            Record(texture, destinationRectangle.X, destinationRectangle.Y);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            Record(texture, destinationRectangle.X, destinationRectangle.Y);
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            Record(texture, position.X, position.Y);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
        {
            Record(texture, position.X, position.Y);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            Record(texture, position.X, position.Y);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            Record(texture, position.X, position.Y);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            RecordText(spriteFont, text, position);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            RecordText(spriteFont, text, position);
        }
    }
}
