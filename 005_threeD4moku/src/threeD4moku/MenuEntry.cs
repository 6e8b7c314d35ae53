/*
 * One image entry of a menu. It fades a selection level toward 1 or 0 each update. It draws its
 * texture centred at the given point, with an alpha that pulses in proportion to that level. It
 * raises Selected when the menu confirms it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace threeD4moku
{
    /// <summary>
    /// メニューの項目ひとつ（画像）。選ばれると Selected を呼ぶ。
    /// </summary>
    public class MenuEntry
    {
        Texture2D texture;
        float selectionFade;

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        public event EventHandler<EventArgs> Selected;

        protected internal virtual void OnSelectEntry()
        {
            if (Selected != null)
                Selected(this, EventArgs.Empty);
        }

        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // 選択中は 1/4 秒で明るくなり、外れると暗くなる
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // At 60 frames per second the step is about 0.067, so a full fade in or out takes 15
            // frames.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        public virtual void Draw(MenuScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            if (texture == null)
                return;

            // 選択中は点滅させる
            double time = gameTime.TotalGameTime.TotalSeconds;
            float pulsate = (float)Math.Sin(time * 6) + 1;
            // pulsate runs from 0 to 2. A fully selected entry swings its alpha between 155 and
            // 255, and an unselected one stays at 255.
            byte alpha = (byte)(255 - pulsate * 50 * selectionFade);
            Color color = new Color(255, 255, 255, alpha);

            Vector2 origin = new Vector2(texture.Width / 2, texture.Height / 2);
            screen.ScreenManager.SpriteBatch.Draw(texture, position, null, color, 0f, origin, 1f, SpriteEffects.None, 0f);
        }

        public virtual int GetHeight(MenuScreen screen)
        {
            // A missing texture gives height 0, so the menu places the next entry at the same
            // spot.
            return texture == null ? 0 : texture.Height;
        }
    }
}
