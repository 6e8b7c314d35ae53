/*
 * Shows a popup trial-mode upsell image with up to three labeled button prompts: X opens the
 * Marketplace, Back is optional and closes the popup, and A is optional and exits the game.
 * Accepted and Cancelled fire before their actions run. The popup closes itself on any update once
 * the game is no longer in trial mode.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Xbox360Game1
{
    class UpsellScreen : GameScreen
    {
        private String purchase, cancel, accept;
        private Texture2D upsellTexture;
        private string texstring;
        private Vector2 purPosition, canPosition, accPosition;
        private Rectangle safeRect;
        private bool exit, ok;

        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        /// <summary>
        /// This shortcut enables both options, labeled "Cancel" and "Exit Game", with the given
        /// texture name.
        /// </summary>
        public UpsellScreen(String texname) : this (true, "Cancel", true, "Exit Game", texname)
        {
            
        }

        public UpsellScreen(bool exitgame, String backtext, bool acceptexit, String accepttext, string texname)
        {
            exit = exitgame;
            ok = acceptexit;

            cancel = backtext;
            accept = accepttext;   
            purchase = "Purchase";

            purPosition = new Vector2(380, 615);
            canPosition = new Vector2(180, 615);
            accPosition = new Vector2(600, 615);

            texstring = texname;

            // This rectangle leaves a 96 by 54 margin on every side of a 1280 by 720 frame (96 +
            // 1088 + 96 and 54 + 612 + 54).
            safeRect = new Rectangle(96, 54, 1088, 612);

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            // texstring is appended to the MenuTextures folder path, so it must name an asset
            // there.
            upsellTexture = content.Load<Texture2D>("Images/MenuTextures/" + texstring);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Once trial mode ends the popup removes itself on the next update, with no input
            // needed.
            if (!Guide.IsTrialMode)
            {
                ExitScreen();
            }
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex player;

            if (ok)
            {
                // Accepted is raised before Game.Exit, so handlers run while the game is still up.
                if (input.IsMenuSelect(ControllingPlayer, out player))
                {
                    if (Accepted != null)
                        Accepted(this, new PlayerIndexEventArgs(player));

                    ScreenManager.Game.Exit(); ;
                }
            }
            if (exit)
            {
                if (input.IsMenuCancel(ControllingPlayer, out player))
                {
                    if (Cancelled != null)
                        Cancelled(this, new PlayerIndexEventArgs(player));

                    ExitScreen();
                }
            }

            

            // X is accepted from any player (null controlling player), but the Marketplace opens
            // only while the Guide is hidden and that player is signed in to Live and allowed to
            // buy.
            if (input.IsNewButtonPress(Buttons.X, null, out player))
            {
                if (!Guide.IsVisible)
                {
                    if (player.IsSignedInToLive() && player.CanBuyGame())
                    {
                        Guide.ShowMarketplace(player);
                    }
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // The screen behind is darkened to four fifths of TransitionAlpha, so some of it stays
            // visible when fully faded in.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 4 / 5);

            Color textcol = new Color(255, 255, 255, TransitionAlpha);

            // Draw the sprites in the safe area, inset from the edge of the TV screen.
            spriteBatch.Begin();


            // The texture is first drawn black at its natural size at the top-left. It is then
            // drawn stretched into the safe rectangle, tinted white with alpha following the
            // transition.
            spriteBatch.Draw(upsellTexture, Vector2.Zero, Color.Black);         
            spriteBatch.Draw(upsellTexture, safeRect, textcol);
            
            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.X, true);
            // Subtracting (48, -24) puts each glyph 48 pixels left of and 24 pixels below its
            // label.
            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.X, purPosition - new Vector2(48, -24));
            spriteBatch.DrawString(font, purchase, purPosition, textcol);

            if (exit)
            {
                ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.Back, true);
                ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.Back, canPosition - new Vector2(48, -24));
                spriteBatch.DrawString(font, cancel, canPosition, textcol);
            }
            if (ok)
            {
                ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
                ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A, accPosition - new Vector2(48, -24));
                spriteBatch.DrawString(font, accept, accPosition, textcol);
            }

            spriteBatch.End();
            ScreenManager.Glyphs.Draw(gameTime);
        }
    }
}
