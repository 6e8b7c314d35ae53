/*
 * Shows a full-screen controls picture with seven centred rule lines and a "Back" prompt, and
 * closes on a menu cancel. The screen fades in and out over half a second each way: HandleInput
 * calls ExitScreen, and the base Update then runs the transition off before removing the screen.
 * Draw paints the picture, text and button glyph, then darkens everything by the transition
 * position.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Xbox360Game1
{
    /// <summary>
    /// How to play: a picture of the controls and a few lines on the rules, over the main menu.
    /// Back or B returns to the menu.
    /// </summary>
    class HowToPlayScreen : GameScreen
    {
        #region Fields
        ContentManager content;
        SpriteFont gameFont;
        Texture2D howtoplay;

        string[] lines;
        #endregion

        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public HowToPlayScreen()
        {
            // A nonzero off time makes ExitScreen set IsExiting instead of removing the screen at
            // once, so it fades out first.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            lines = new string[]
            {
                "Aim your cannon with the left stick",
                "and fire with your fire button.",
                "Knock the stars into the other players' goals:",
                "every star in your own goal costs 10 energy,",
                "unless it has your colour or a shield stops it.",
                "Shoot the boxes for power-ups.",
                "The last player with energy wins!"
            };
        }

        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
            // The ContentManager is created only on the first load. UnloadContent then frees just
            // the assets loaded through it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            gameFont = content.Load<SpriteFont>("Fonts/gamefont");
            howtoplay = content.Load<Texture2D>("Images/MenuTextures/howtoplay");
        }

        /// <summary>
        /// Unload graphics content used by the screen.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }
        #endregion

        #region Handle Input
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            PlayerIndex playerIndex;
            // With a null ControllingPlayer, Escape, B or Back from any player closes the screen.
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                ExitScreen();
            }
        }
        #endregion

        #region Draw
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Color textColor = new Color(255, 255, 255, TransitionAlpha);

            // Only the colour target is cleared, which hides any screen drawn beneath this one.
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);

            spriteBatch.Begin();
            // The picture is stretched to a fixed 1280x720 rectangle, whatever the viewport size.
            spriteBatch.Draw(howtoplay, new Rectangle(0, 0, 1280, 720), Color.White);

            // The lines are stacked from (640,150), centred, 50 pixels apart.
            Vector2 position = new Vector2(640, 150);
            for (int i = 0; i < lines.Length; i++)
            {
                // The origin at half the measured size puts each line's centre on the position.
                // The seven lines are centred from y=150 down to y=450.
                Vector2 origin = gameFont.MeasureString(lines[i]) / 2;
                spriteBatch.DrawString(gameFont, lines[i], position, textColor, 0, origin, 1, SpriteEffects.None, 0);
                position.Y += 50;
            }

            spriteBatch.DrawString(gameFont, "Back", new Vector2(180, 615), textColor);
            spriteBatch.End();

            // The B glyph sits just left of the "Back" label and is drawn after the sprite batch
            // ends.
            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.B, true);
            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.B, new Vector2(140, 620));
            ScreenManager.Glyphs.Draw(gameTime);

            // 255 - TransitionAlpha grows with the transition position. At position 0.5, the alpha
            // is 127 and the fade is 128.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }
        #endregion
    }
}
