/*
 * Each menu line keeps its own text and a highlight level that rises and falls over time. The
 * owning menu screen calls Update and Draw on it every frame, passing whether it is the selected
 * line, and stacks lines by GetHeight. When the player chooses the line, OnSelectEntry raises
 * Selected so the menu can react.
 */
namespace Xbox360Game1
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    internal class MenuEntry
    {
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        } //Text
        string text;

        /// <summary>
        /// Highlight level, kept between 0 and 1 by Update, that scales the pulsing in Draw.
        /// </summary>
        float selectionFade;
        public event EventHandler<PlayerIndexEventArgs> Selected;
        /// <summary>
        /// Raises Selected only when a handler is attached, so an entry with no subscribers does
        /// nothing when chosen.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (this.Selected != null)
            {
                this.Selected(this, new PlayerIndexEventArgs(playerIndex));
            } //if
        } //OnSelectEntry

        public MenuEntry(string text)
        {
            this.text = text;
        }

        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // The level moves 4 units per second, so a full fade takes 0.25 s; at 60 frames per
            // second each step is about 0.067, or 15 frames.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
                this.selectionFade = Math.Min(this.selectionFade + fadeSpeed, 1);
            else
                this.selectionFade = Math.Max(this.selectionFade - fadeSpeed, 0);
        }

        public virtual void Draw(MenuScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            Color menuElementColor = isSelected ? Color.Red : Color.White;
            double time = gameTime.TotalGameTime.TotalSeconds;
            // Sine plus one keeps pulsate in [0, 2], so menuScale runs from 1 up to 1.1 at full
            // highlight and stays at 1 when unselected.
            float pulsate = (float)Math.Sin(time * 6) + 1;
            float menuScale = 1 + pulsate * 0.05f * this.selectionFade;

            // Modify the alpha to fade text out during transitions
            menuElementColor = new Color(menuElementColor.R, menuElementColor.G, menuElementColor.B, screen.TransitionAlpha);

            // Draw text, centered on the middle of each line.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            Vector2 origin1 = font.MeasureString(this.text)/2;

            // The black copy is drawn first, 0.05 larger, so it shows as an outline behind the
            // coloured text.
            spriteBatch.DrawString(font, this.text, position,
                                   new Color(Color.Black, screen.TransitionAlpha), 0f, origin1, menuScale + 0.05f, SpriteEffects.None, 0f);
            spriteBatch.DrawString(font, this.text, position,
                                      menuElementColor, 0f, origin1, menuScale, SpriteEffects.None, 0);

        } //Draw

        /// <summary>
        /// MenuScreen adds this to the Y position after each entry, so it sets the spacing between
        /// lines.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            return screen.ScreenManager.Font.LineSpacing;
        }

        public virtual int GetWidth(MenuScreen screen)
        {
            return (int)screen.ScreenManager.Font.MeasureString(this.Text).X;
        }
    }//MenuEntry
}//namespace Xbox360Game1
