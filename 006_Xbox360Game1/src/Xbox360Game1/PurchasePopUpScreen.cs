/*
 * Pop-up that shows a texture with a message under it, plus Purchase and Cancel labels with their
 * controller glyphs. Select raises Accepted and cancel raises Cancelled, each with the player who
 * pressed, and either one then closes the screen. LoadContent works out the texture scale and the
 * text placement once from the viewport and the font.
 */
namespace Xbox360Game1 {
    using System;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    class PurchasePopUpScreen : GameScreen {

        string message;
        string purchase;
        string cancel;
        Texture2D unlockTexture;
        /// <summary>
        /// 2 for a texture 64 pixels wide, so it is drawn at 128; 1 for any other width.
        /// </summary>
        float texScale;

        Vector2 texPosition;
        Vector2 texCenter;
        Vector2 textSize;
        Vector2 textPosition;
        Vector2 purPosition = new Vector2(200, 360);
        Vector2 canPosition = new Vector2(1080, 360);

        /// <summary>
        /// Raised before the screen exits, with the index of the player who pressed select;
        /// Cancelled is raised the same way for cancel.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        public PurchasePopUpScreen(string message, Texture2D purch) : this(message, true, purch) { }

        public PurchasePopUpScreen(string message, bool includeUsageText, Texture2D purch) {
            if (includeUsageText) {
                // By default the message gets two more lines listing the accept and cancel keys.
                this.message = message + "\nA button, Space, Enter = ok\nB button, Esc = cancel";
            } else {
                this.message = message;
            }

            purchase = "Purchase";
            cancel = "Cancel";

            unlockTexture = purch;

            // Marked as a pop-up, so the screens below it stay visible behind the fade.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void LoadContent() {
            ContentManager content = ScreenManager.Game.Content;

            if (unlockTexture.Width == 64) {
                texScale = 2.0f;
            } else {
                texScale = 1.0f;
            }

            // The texture is drawn around its centre, which is placed at the middle of the
            // viewport.
            texCenter = new Vector2(unlockTexture.Width / 2, unlockTexture.Height / 2);

            texPosition = new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2, ScreenManager.GraphicsDevice.Viewport.Height / 2);

            SpriteFont font = ScreenManager.Font;
            textSize = font.MeasureString(message);
            // Centres the text on screen, then moves it below the scaled texture; with a 1280x720
            // view, a 64x64 texture and 300x60 text, it lands at (490, 412).
            textPosition = texPosition - textSize / 2;
            textPosition.Y += (texCenter.Y * texScale) + 18;
        }

        public override void HandleInput(InputState input) {
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex)) {
                if (Accepted != null) {
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));
                }

                ExitScreen();
            } else if (input.IsMenuCancel(ControllingPlayer, out playerIndex)) {
                if (Cancelled != null) {
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));
                }

                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime) {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            // Darkens what lies below by four fifths of the transition alpha; 204 when fully
            // shown.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 4 / 5);

            Color color = new Color(255, 255, 255, TransitionAlpha);

            spriteBatch.Begin();

            // Texture and text fade in together through the alpha of the transition colour.
            spriteBatch.Draw(unlockTexture, texPosition, null, color, 0.0f, texCenter, texScale, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(font, message, textPosition, color);

            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
            // Each glyph sits 48 pixels left of and 24 pixels below its label, at (152, 384) for
            // Purchase.
            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A, purPosition - new Vector2(48, -24));
            spriteBatch.DrawString(font, purchase, purPosition, color);

            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.B, true);
            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.B, canPosition - new Vector2(48, -24));
            spriteBatch.DrawString(font, cancel, canPosition, color);

            spriteBatch.End();

            ScreenManager.Glyphs.Draw(gameTime);
        }
    }
}
