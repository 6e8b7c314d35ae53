/*
 * Shows a pulsing "Press" prompt with a Start glyph and waits for Start or Enter. The controller
 * that presses becomes the controlling player, and the sign-in panel opens if that player is not
 * signed in. Outside trial mode, with no storage device chosen yet, Update opens the device
 * selector once. When the selection completes, it marks the device valid and loads awards and save
 * data. Once this device step is ready, physics is switched on, the main menu is added for the
 * controlling player and the title exits.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

//Also handles opening of game data
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Media;

namespace Xbox360Game1
{
    /// <summary>
    /// The main title screen.
    /// </summary>
    class TitleScreen : GameScreen
    {
        /// <summary>
        /// Green channel of the title colour; Update moves it by 5 between 25 and 220, and red
        /// tells which way it is moving.
        /// </summary>
        byte gcolor = 220;
        ContentManager content;
        int ctr;
        bool red;
        SpriteFont font;
        PlayerIndex cplay;
        string press = "Press";

        private PlayerIndex CPlay
        {
            get { return cplay; }
            set { cplay = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TitleScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            ctr = 0;
            Guide.NotificationPosition = NotificationPosition.BottomCenter;
        }

        /// <summary>
        /// Constructor with song
        /// </summary>
        /// <param name="titlesong">The song to play at the title</param>
        public TitleScreen(Song titlesong)
        {
            MediaPlayer.Play(titlesong);
            MediaPlayer.IsRepeating = true;
        }


        /// <summary>
        /// Loads graphics content for this screen.
        /// </summary>
        public override void LoadContent()
        {
            // The manager is created on the first load only; UnloadContent unloads its assets but
            // keeps the instance.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            font = content.Load<SpriteFont>("Fonts/gamefont");

            // Physics stays off while the title shows and is switched on just before the main menu
            // is added.
            ScreenManager.ActivatePhysics = false;

        }


        /// <summary>
        /// Unloads graphics content for this screen.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }

        public System.IAsyncResult result;
        public bool GameLoadRequested;
        bool indexed;
        bool ready;

        /// <summary>
        /// Updates the state of the screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            ctr++;

            if (!red)
            {
                // From 220 it falls 5 per update and reaches 25 after 39 updates, then climbs back
                // to 220 in another 39, so the byte never wraps.
                gcolor -= 5;
                if (gcolor <= 25)
                {
                    red = true;
                }
            }
            else
            {
                gcolor += 5;
                if (gcolor >= 220)
                {
                    red = false;
                }
            }

            // Only HandleInput sets indexed, so no device work starts before Start or Enter is
            // pressed.
            if (indexed)
            {
                // attemting to pick a device
                if (!Guide.IsTrialMode && ScreenManager.Saver.saveDevice == null)
                {
                    if ((IsActive) && (!Guide.IsVisible))
                    {
                        // result and ready stop the selector from opening again while one is
                        // pending or after a choice has been made.
                        if (result == null && ready == false)
                        {
                            result = Guide.BeginShowStorageDeviceSelector(null, null);
                        }
                        GameLoadRequested = true;
                    }
                    //save device has been selected
                    if (result != null)
                    {
                        if (result.IsCompleted)
                        {
                            // A cancelled selection gives null, which leaves validDevice false, so
                            // Saving.Save and Saving.Load return at once.
                            ScreenManager.Saver.saveDevice = Guide.EndShowStorageDeviceSelector(result);
                            if (ScreenManager.Saver.saveDevice != null)
                                ScreenManager.Saver.validDevice = true;
                            ScreenManager.LoadAwards();

                            //try to load from it
                            ScreenManager.Saver.Load();

                            result = null;
                            // ready is set even when no device was chosen, so the game goes on
                            // without saving.
                            ready = true;

                            if (ScreenManager.Saver.saveDevice == null || !ScreenManager.Saver.saveDevice.IsConnected)
                                GameLoadRequested = false;
                        }
                    }
                }
                else
                {
                    ready = true;
                }
            }

            // This needs both a press and a finished device step; the title removes itself after
            // adding the menu.
            if (IsActive && ready == true && indexed == true)
            {
                ScreenManager.ActivatePhysics = true;
                ScreenManager.AddScreen(new MainMenuScreen(), CPlay);
                ExitScreen();
            }

            // false is passed for coveredByOtherScreen, whatever the manager reported.
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        /// <summary>
        /// Handle input.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            PlayerIndex player;
            // The matched controller comes back through player and is used for the sign-in check
            // and the main menu.
            if (input.IsNewButtonPress(Buttons.Start, null, out player) ||
                input.IsNewKeyPress(Keys.Enter, null, out player))
            {
                CPlay = player;
                indexed = true;
                if (!Guide.IsVisible && Gamer.SignedInGamers[cplay] == null)
                {
                    // Opens the sign-in panel with one pane and no online-profile requirement.
                    Guide.ShowSignIn(1, false);
                }
            }
        }


        /// <summary>
        /// Draws the screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            Color titleColor = new Color(220, gcolor, 25);

            // The prompt is drawn only until Start is pressed; after that the screen draws
            // nothing.
            if (!indexed)
            {
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend);

                Vector2 size = font.MeasureString(press);
                // Drawing black text at 2.25 scale first, then tinted text at 2.0 on the same
                // centre, leaves a dark outline.
                spriteBatch.DrawString(font, press,
                    new Vector2(640, 360 - size.Y), Color.Black,
                    0,
                    size / 2,
                    2.25f,
                    SpriteEffects.None, 0);
                spriteBatch.DrawString(font, press,
                    new Vector2(640, 360 - size.Y), titleColor,
                    0,
                    size / 2,
                    2.0f,
                    SpriteEffects.None, 0);

                ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.Start, true);
                // Places the Start glyph just right of centre, one text height below the screen
                // midpoint.
                ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.Start, new Vector2(640 + 10, 360 + size.Y));
                ScreenManager.Glyphs.Draw(gameTime);

                spriteBatch.End();
            }
        }
    }
}
