/*
 * Draws centred text in a popup that fades in and out over 0.2 seconds. Because IsPopup is set,
 * ScreenManager does not mark the screens below as covered, so they keep drawing underneath.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ModShooter.ScreenSystem
{
    /// <summary>
    /// Popup over a paused screen showing its title and help text. Select, pause or a click
    /// returns to the screen below.
    /// </summary>
    public class PauseScreen : GameScreen
    {
        private string title;
        private string details;

        public PauseScreen(string title, string details, GameScreen screen)
        {
            this.title = title;
            this.details = details;
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void HandleInput(InputState input)
        {
            // The mouse test counts a click only on the frame the left button goes down; holding
            // the button does not exit again.
            if (input.MenuSelect || input.PauseGame ||
                (input.CurrentMouseState.LeftButton == ButtonState.Pressed && input.LastMouseState.LeftButton == ButtonState.Released))
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteFont titleFont = ScreenManager.SpriteFonts.MenuSpriteFont;
            SpriteFont detailsFont = ScreenManager.SpriteFonts.DiagnosticSpriteFont;
            // Alpha follows the transition, so the text fades in and out with the screen.
            Color color = new Color(255, 255, 255, TransitionAlpha);

            Vector2 detailsSize = detailsFont.MeasureString(details);
            Vector2 detailsPosition = ScreenManager.ScreenCenter - detailsSize / 2;
            Vector2 titleSize = titleFont.MeasureString(title);
            // The details are centred on the screen and the title is centred 10 pixels above them:
            // with 200x40 details and a 120x30 title on 800x600, the details start at (300, 280)
            // and the title at (340, 240).
            Vector2 titlePosition = new Vector2(ScreenManager.ScreenCenter.X - titleSize.X / 2, detailsPosition.Y - titleSize.Y - 10);

            ScreenManager.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            ScreenManager.SpriteBatch.DrawString(titleFont, title, titlePosition, color);
            ScreenManager.SpriteBatch.DrawString(detailsFont, details, detailsPosition, color);
            ScreenManager.SpriteBatch.End();
        }
    }
}
