/*
 * An abstract vertical text menu. Subclasses fill MenuEntries and handle OnSelectEntry. This class
 * keeps the selected index and moves it with up/down input or mouse hover. It draws the entries
 * one line apart from (LeftBorder, TopBorder) and pulses the selected one. LoadContent loads the
 * font and fixes the top-left position, so borders must be set before it runs; Resized reruns it.
 * While Enabled is false, navigation, mouse handling and drawing are skipped, but MenuSelect still
 * fires.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ModShooter.ScreenSystem
{
    public abstract class MenuScreen : GameScreen
    {
        private SpriteFont _menuSpriteFont = null;
        private int _selectedEntry = 0;
        List<String> _menuEntries = new List<string>();
        protected IList<String> MenuEntries { get { return _menuEntries; } }
        protected abstract void OnSelectEntry(int entryIndex);

        public float LeftBorder { get; set; }
        public float TopBorder { get; set; }
        private Vector2 _position = Vector2.Zero;
        public bool Enabled { get; set; }

        protected MenuScreen()
        {
            Enabled = true;
            LeftBorder = 100;
            TopBorder = 200;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void HandleInput(InputState input)
        {
            if (Enabled)
            {
                if (input.MenuUp)
                {
                    // Moving up wraps from the first entry to the last. For example, index 0 with
                    // three entries becomes 2.
                    _selectedEntry--;
                    if (_selectedEntry < 0)
                        _selectedEntry = _menuEntries.Count - 1;
                }

                if (input.MenuDown)
                {
                    _selectedEntry++;
                    // Moving down wraps from the last entry back to 0.
                    if (_selectedEntry >= _menuEntries.Count)
                        _selectedEntry = 0;
                }

                // Hit rectangles follow Draw's layout: one row per entry from _position,
                // LineSpacing apart. Each is the measured text size, less half a line spacing in
                // height.
                Vector2 pos = _position;
                for (int i = 0; i < _menuEntries.Count; i++)
                {
                    Vector2 menuStringSize = _menuSpriteFont.MeasureString(_menuEntries[i]);

                    var menuEntry = new Rectangle(
                        (int)pos.X, (int)pos.Y,
                        (int)menuStringSize.X, (int)(menuStringSize.Y - _menuSpriteFont.LineSpacing / 2f)
                        );
                    pos.Y += _menuSpriteFont.LineSpacing;

                    if (menuEntry.Contains(input.CurrentMouseState.X, input.CurrentMouseState.Y))
                    {
                        if (_selectedEntry != i)
                        {
                            _selectedEntry = i;
                        }
                        // Fires only on the press edge, when the button is pressed now and was
                        // released in the last state, so holding it selects once.
                        if (input.CurrentMouseState.LeftButton == ButtonState.Pressed && input.LastMouseState.LeftButton == ButtonState.Released)
                        {
                            OnSelectEntry(_selectedEntry);
                        }
                    }
                }
            }

            // This runs even while Enabled is false and uses the current selection.
            if (input.MenuSelect)
                OnSelectEntry(_selectedEntry);
        }

        public override void LoadContent()
        {
            _menuSpriteFont = ScreenManager.ContentManager.Load<SpriteFont>("Content/Fonts/menuFont");
            CalculatePosition();
        }

        /// <summary>
        /// Lays the entries out again for a new viewport size; the subclasses' LoadContent reads
        /// the borders from the viewport.
        /// </summary>
        public void Resized()
        {
            LoadContent();
        }
        /// <summary>
        /// The first entry's top-left is the border values. Anything that changes them must run
        /// before this, via LoadContent.
        /// </summary>
        private void CalculatePosition()
        {
            // Work out where the center of the Pause Menu should be.
            float yOffset = _menuSpriteFont.MeasureString("T").Y;
            yOffset *= _menuEntries.Count;
            
            _position.Y = this.TopBorder;

            _position.X = this.LeftBorder;
        }

        public override void Draw(GameTime gameTime)
        {
            if (Enabled)
            {
                Vector2 pos = _position;

                for (int i = 0; i < _menuEntries.Count; i++)
                {
                    Color menuEntryColor;
                    float scale;

                    // Only an active screen highlights its selection. sin(3t)+1 ranges from 0 to
                    // 2, so the scale pulses between 1 and 1.1.
                    if (IsActive && (i == _selectedEntry))
                    {
                        var time = gameTime.TotalGameTime.TotalSeconds;
                        var pulsate = (float)Math.Sin(time * 3) + 1;
                        scale = 1 + pulsate * 0.05f;
                        menuEntryColor = Color.Black;
                    }
                    else
                    {
                        menuEntryColor = new Color(64, 62, 67);
                        scale = 1;
                    }

                    // Alpha comes from TransitionAlpha, so the entries fade in and out with the
                    // screen's transition.
                    menuEntryColor = new Color(menuEntryColor.R, 
                        menuEntryColor.G, menuEntryColor.B, TransitionAlpha);

                    // The origin is half a line of ScreenManager's menu font. It lifts each string
                    // by that amount, and the pulse scales about that point.
                    var origin = new Vector2(0, ScreenManager.SpriteFonts.MenuSpriteFont.LineSpacing / 2f);

                    ScreenManager.SpriteBatch.DrawString(_menuSpriteFont, _menuEntries[i], pos,
                        menuEntryColor,
                        0, origin, scale, SpriteEffects.None, 0);

                    // Move the next line down
                    pos.Y += _menuSpriteFont.LineSpacing;
                }
            }
        }

    }
}
