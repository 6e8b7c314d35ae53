/*
 * Shows the controlling player's gamertag, picture and saved totals (games played, wins, perfect
 * wins and blast points), with Back to leave and Start for the medal shelf. LoadContent fills two
 * parallel five-entry arrays of labels and values, and Draw lays them out in rows. stats[0] keeps
 * the gamertag, and HandleInput compares it with the signed-in profile, so a sign-out or profile
 * change also returns to the menu.
 */
namespace Xbox360Game1 {
    using System;
    using System.Linq;
    using System.Threading;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    /// <summary>
    /// Full-screen stats page for one player; it reads its numbers from the screen manager's save
    /// store.
    /// </summary>
    class PlayerStatsScreen : GameScreen {

        /// <summary>
        /// Created once on first load and kept across reloads; UnloadContent releases everything it
        /// loaded.
        /// </summary>
        ContentManager content;

        SpriteFont gameFont;

        Texture2D frame;
        Texture2D picture;

        Texture2D background;

        //Strings to display for the Gamertag, games played, and wins
        string[] statStrings;
        /// <summary>
        /// Values drawn next to statStrings with the same index; entry 0 is the gamertag that
        /// HandleInput checks.
        /// </summary>
        string[] stats;

        //Position of the text for the name and Score
        Vector2 textPosition = new Vector2(120, 200);

        /// <summary>
        /// Rotation and flip for the fallback player-number picture, chosen per controlling player
        /// in LoadContent.
        /// </summary>
        float indexrotation;
        SpriteEffects indexeffect;
        /// <summary>
        /// True when the profile's gamer picture loaded, false when the fallback texture is shown.
        /// </summary>
        bool gamerPicture;

        public PlayerStatsScreen() {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
        }

        //Load the fonts and textures that we will use
        public override void LoadContent() {
            if (content == null) {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }

            gameFont = content.Load<SpriteFont>("Fonts/gamefont");

            frame = content.Load<Texture2D>("Images/AwardTextures/resultframe");

            background = content.Load<Texture2D>("Images/AwardTextures/statsbkgd");

            // Any failure while reading the profile picture, including no signed-in gamer at that
            // index, falls back to the bundled texture.
            try
            {
                picture = Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer].GetProfile().GamerPicture;
                gamerPicture = true;
            }
            catch {
                picture = content.Load<Texture2D>("Images/MenuTextures/playerindex");
                gamerPicture = false;
            }

            //Set the location and rotation depending on the player
            indexrotation = 0.0f;
            indexeffect = SpriteEffects.None;
            // Player One keeps the defaults; Two flips horizontally, Three vertically, and Four
            // turns the picture half a circle.
            switch (ControllingPlayer.Value)
            {
                case PlayerIndex.Two:
                    indexeffect = SpriteEffects.FlipHorizontally;
                    break;

                case PlayerIndex.Three:
                    indexeffect = SpriteEffects.FlipVertically;
                    break;

                case PlayerIndex.Four:
                    indexrotation = MathHelper.Pi;
                    break;
                    
            }

            //Get the gamer tag from the controlling player
            SignedInGamer gamer = Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer];
            if (gamer == null) {
                // No profile at this index: show blank stats; HandleInput returns to the menu.
                statStrings = new string[] { "Name", "Games Played", "Wins", "Perfect", "Blast Points" };
                stats = Enumerable.Repeat(string.Empty, 5).ToArray();
                ScreenManager.Game.ResetElapsedTime();
                return;
            }
            string gamertag = gamer.Gamertag;

            //create the strings to display
            stats = new string[5];
            // Labels and values are filled in step, the index advancing after each pair, so both
            // arrays end with five entries.
            statStrings = new string[5];

            int currentString = 0;

            statStrings[currentString] = "Name";
            stats[currentString++] = gamertag;

            statStrings[currentString] = "Games Played";
            // Each value comes from a separate GetSave lookup for the same gamertag.
            stats[currentString++] = this.ScreenManager.Saver.GetSave(gamertag).LocalGamesPlayed.ToString();

            statStrings[currentString] = "Wins";
            stats[currentString++] = this.ScreenManager.Saver.GetSave(gamertag).LocalWins.ToString();

            statStrings[currentString] = "Perfect";
            stats[currentString++] = this.ScreenManager.Saver.GetSave(gamertag).LocalPerfectWins.ToString();

            statStrings[currentString] = "Blast Points";
            stats[currentString] = this.ScreenManager.Saver.GetSave(gamertag).BlastPoints.ToString();

            // Blocks the game thread for one second before the screen appears.
            Thread.Sleep(1000);

            // Tells the game to drop the time spent loading, so the next Update does not receive
            // one long elapsed step.
            ScreenManager.Game.ResetElapsedTime();
        }

        //Unload the assets we loaded
        public override void UnloadContent() {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            bool isActive = IsActive;
        }

        //Back or a profile change returns to the menu, Start shows the medals
        public override void HandleInput(InputState input) {

            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];
            // Set when the pad is disconnected now but was connected before.
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            PlayerIndex fakePlayer;

            //Check if we want to leave or the signed in profile changed
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out fakePlayer) ||
                Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer] == null || Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer].Gamertag != stats[0])
            {
                // Before the menu reloads, physics is switched back on and the ball and star
                // managers are reset.
                ScreenManager.ActivatePhysics = true;
                ScreenManager.BallManager.Reset();
                ScreenManager.StarManager.Reset();
                LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new BackgroundScreen(),
                                                                              new MainMenuScreen(), new ExtrasMenuScreen());
            }
            else if (input.IsNewButtonPress(Buttons.Start, ControllingPlayer, out fakePlayer)) {
                // The medal shelf is added above this screen, which stays loaded underneath.
                this.ScreenManager.AddScreen(new MedalShelfScreen(), ControllingPlayer);
            }

            
        }
        public override void Draw(GameTime gameTime) {

            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);
             SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
             //Start up the sprite batch
             spriteBatch.Begin();
            
            //Draw the background
            spriteBatch.Draw(this.background, Vector2.Zero, Color.White);

            //Draw the image
            spriteBatch.Draw(frame, new Rectangle(900, 100, 200, 300), Color.White);

            // The profile picture fills the inside of the frame; the fallback is drawn elsewhere
            // at 150 by 150, turned and flipped around its own centre.
            if (gamerPicture)
            {
                spriteBatch.Draw(picture, new Rectangle(910, 184, 180, 198), Color.White);
            }
            else {
                spriteBatch.Draw(picture, new Rectangle(1000, 300, 150, 150), null, Color.White, indexrotation,
                                    new Vector2(picture.Width / 2, picture.Height / 2), indexeffect, 0.0f);
            }

            // Values are drawn 150 pixels to the right of their labels.
            Vector2 offset = new Vector2(150, 0);

            //Draw the text
            for(int i = 0; i < 5; i++) {
                spriteBatch.DrawString(gameFont, statStrings[i], textPosition, Color.Black);
                spriteBatch.DrawString(gameFont, stats[i], textPosition + offset, Color.Black);

                // Rows are 40 pixels apart: at y = 200, 240, 280, 320 and 360.
                textPosition.Y += 40;
            }

            // textPosition is a field moved during the loop, so it goes back to 200 for the next
            // frame.
            textPosition.Y = 200;

            spriteBatch.DrawString(gameFont, "Exit", new Vector2(180, 615), Color.Black);
            // Right-aligns "Next" so its text ends at x = 1100, whatever the font's width.
            spriteBatch.DrawString(gameFont, "Next", new Vector2(1100 - gameFont.MeasureString("Next").X, 615), Color.Black);

            spriteBatch.End();

            //Draw the Hints at the bottom
            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.Back, true);
            // The Back and Start glyphs sit next to the "Exit" and "Next" labels, and are drawn
            // after the sprite batch has ended.
            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.Back, new Vector2(140, 620));
            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.Start, true);
            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.Start, new Vector2(1140, 620));
            // While the screen is moving on or off, the back buffer is faded by 255 minus the
            // transition alpha.
            ScreenManager.Glyphs.Draw(gameTime);
            //check if there is a transition
            if (TransitionPosition > 0)
                this.ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);

        }
    }
}
