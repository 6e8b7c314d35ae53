/*
 * Awards a single medal to the controlling player based on how scores[0] compares with the other
 * three scores. The constructor picks the medal index; LoadContent turns it into a tint, texture,
 * label and text line. It looks up the gamertag and picture, falling back to a placeholder when
 * that fails, and sets the Live presence for the top two medals. Pressing A resets the ball and
 * star managers, restarts the title music and returns to the title screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using System.Threading;
using Microsoft.Xna.Framework.Media;

namespace Xbox360Game1
{
    class TrophyAwardScreen : GameScreen
    {
        ContentManager content;

	    SpriteFont gameFont;
	
	    Vector2 medalcenter;

	    Texture2D bar, background, medal, picture;
	
	    Color medalColor, textColor;

        string text;

        int medalindex;

        bool signedin;

        Vector2 textPosition = new Vector2(435, 300);

        public TrophyAwardScreen(int[] scores, int[] ranks)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            // count starts at 4 and drops for each other score that scores[0] meets or beats, so
            // it equals 1 plus the number of scores strictly above scores[0]. Example: scores {10,
            // 8, 12, 10} drop it at 8 and at 10 but not at 12, giving 2 (Silver).
            int best = scores[0];
            int count = 4;
            for (int i = 1; i < 4; i++)
            {
                if (best >= scores[i])
                    count--;
            }
            // A count of 1 means scores[0] is at least every other score; SelectMedal then chooses
            // between crown and gold, while counts 2 to 4 map straight to Silver, Bronze and
            // Black.
            if (count == 1)
                medalindex = SelectMedal(ranks);
            else
                medalindex = count;
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            gameFont = content.Load<SpriteFont>("Fonts/gamefont");

            bar = content.Load<Texture2D>("Images/AwardTextures/goldbar");
            background = content.Load<Texture2D>("Images/AwardTextures/awardtex");

            string name;

            // If the controlling player is null or no gamer is signed in on that index, the lookup
            // throws. The catch then uses "Player 1" and a placeholder picture and turns off
            // signedin, which also stops the presence updates and changes the picture size in
            // Draw.
            try
            {
                name = Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer].Gamertag;
                picture = Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer].GetProfile().GamerPicture;
                signedin = true;
            }
            catch
            {
                name = "Player 1";
                picture = content.Load<Texture2D>("Images/MenuTextures/playerindex");
                signedin = false;
            }

            string medalName = ""; ;

            medal = content.Load<Texture2D>("Images/AwardTextures/medal");
            // medalcenter is taken from the medal texture here and is kept when case 0 swaps in
            // the crown texture.
            medalcenter = new Vector2(medal.Width / 2, medal.Height / 2);

            textColor = Color.Black;

            switch (medalindex)
            {
                case 0:
                    medalColor = Color.Gold;
                    medalName = "Crown";
                    medal = content.Load<Texture2D>("Images/AwardTextures/crown");
                    // For the crown, the medal and the player picture, whose Y follows
                    // textPosition, are drawn 20 pixels lower.
                    textPosition.Y += 20;
                    if (signedin)
                    {
                        // Presence is only written when the gamer is present and signed in to
                        // Live.
                        if (Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer] != null)
                        {
                            if (Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer].IsSignedInToLive)
                            {
                                Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer].Presence.PresenceMode = GamerPresenceMode.WonMatch;
                            }
                        }
                    }
                    break;
                case 1:
                    medalColor = Color.Gold;
                    medalName = "Gold";
                    if (signedin)
                    {
                        if (Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer] != null)
                        {
                            if (Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer].IsSignedInToLive)
                            {
                                Gamer.SignedInGamers[(PlayerIndex)ControllingPlayer].Presence.PresenceMode = GamerPresenceMode.WonMatch;

                            }
                        }
                    }
                    break;
                case 2:
                    medalColor = Color.Silver;
                    medalName = "Silver";
                    break;
                case 3:
                    medalColor = Color.Brown.AvgColor(Color.Gold);
                    medalName = "Bronze";
                    break;
                case 4:
                    // The black medal pairs with white text so the label stays readable on the
                    // black-tinted bar.
                    medalColor = Color.Black;
                    medalName = "Black";
                    textColor = Color.White;
                    break;
            }

            // Names over 18 characters are cut to 16 plus "..", so a 20-character name shows as
            // 18.
            if (name.Length > 18)
                name = name.Substring(0, 16) + "..";
            
            text = medalName + " Medal Awarded To " + name;

            Thread.Sleep(1000);

            ScreenManager.Game.ResetElapsedTime();
        }
        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                
            }
        }

        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int player = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[player];
            GamePadState gamePadState = input.CurrentGamePadStates[player];

            
                PlayerIndex p;

                // A press on the controlling player's pad leaves this screen. Resetting the
                // managers and starting the looping song come before LoadingScreen.Load, which
                // passes no controlling player.
                if (input.IsNewButtonPress(Buttons.A, (ControllingPlayer), out p))
                {
                    ScreenManager.BallManager.Reset();
                    ScreenManager.StarManager.Reset();
                    MediaPlayer.Play(ScreenManager.Game.Content.Load<Song>("Audio/Music/cannoblast"));
                    MediaPlayer.IsRepeating = true;
                    LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(), new TitleScreen());
                }
            
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            spriteBatch.Draw(background, new Rectangle(0,0,1280,720), Color.White);
            // The bar is drawn at twice its texture size, minus 20 pixels of width, and is tinted
            // with the medal color.
            spriteBatch.Draw(bar, new Rectangle(252, 550, bar.Width * 2 - 20, bar.Height * 2), medalColor);
            // With the origin at half the measured text size, the text at scale 1.75 is centered
            // on (250 + bar width, 550 + bar height).
            spriteBatch.DrawString(gameFont, text, new Vector2(250 + bar.Width,550 + bar.Height) , textColor, 0f, gameFont.MeasureString(text) / 2f, 1.75f, SpriteEffects.None, 0f);
            // A signed-in gamer picture is drawn into a 250 by 300 rectangle, the placeholder into
            // 200 by 200. Both use the picture's center as origin and sit at x 965, just above
            // textPosition.Y.
            if (signedin)
                spriteBatch.Draw(picture, new Rectangle(965, (int)textPosition.Y - 3, 250, 300), new Rectangle?(), Color.White, 0.0f, new Vector2(picture.Width / 2, picture.Height / 2), SpriteEffects.None, 0.0f);
            else
                spriteBatch.Draw(picture, new Rectangle(965, (int)textPosition.Y - 2, 200, 200), new Rectangle?(), Color.White, 0.0f, new Vector2(picture.Width / 2, picture.Height / 2), SpriteEffects.None, 0.0f);
            spriteBatch.Draw(medal, textPosition, new Rectangle?(), medalColor, 0.0f, medalcenter, 1f, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(gameFont, "Done", new Vector2(180, 615), Color.White);
            spriteBatch.End();
            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A, new Vector2(140, 620));
            ScreenManager.Glyphs.Draw(gameTime);

            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        /// <summary>
        /// Returns 0 (Crown) only when all four entries of ranks are below 2; otherwise 1 (Gold).
        /// The array must hold at least four entries.
        /// </summary>
        private int SelectMedal(int[] ranks)
        {
            int medal = 1;

            int count = 0;

            for (int i = 0; i < 4; i++)
            {
                if (ranks[i] < 2)
                    count++;
            }
            if (count == 4)
                medal = 0;

            return medal;
        }
    }
}
