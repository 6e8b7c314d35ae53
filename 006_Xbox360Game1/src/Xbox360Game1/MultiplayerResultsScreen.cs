/*
 * Shows the results between multiplayer rounds: four framed panels with each player's name, points
 * and a place medal. When it is built from the finished GameBoardScreen, it copies cannon types,
 * fire buttons, colors, places and trimmed names, then advances the shared GameStats. Pressing A
 * builds the next GameBoardScreen from the copied settings and hands it the same GameStats object,
 * so the scores carry over. In trial mode the next load also brings an upsell popup.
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

namespace Xbox360Game1
{
    /// <summary>
    /// Every per-player array here has four slots, indexed by player slot, and framePos puts those
    /// slots in the four quadrants of the screen.
    /// </summary>
    class MultiplayerResultsScreen : GameScreen
    {
        ContentManager content;

        SpriteFont gameFont;

        Texture2D background, frame, medal, crown;

        GameBoardScreen newGame;

        int[] places;

        GameStats gameStats;

        Random random = new Random();

        CannonType[] cans;

        Buttons[] fire;

        Vector2[] framePos;

        Color[] colors;
        
        string[] names;

        AIDifficulty difficulty = AIDifficulty.Hard;

        bool sdallow, sdstart;

        /// <summary>
        /// Reads everything from currentGame before calling gameStats.NextGame(), so places holds
        /// the values from before that call. Draw, by contrast, reads Scores from the shared
        /// gameStats as it is when drawn.
        /// </summary>
        public MultiplayerResultsScreen(GameBoardScreen currentGame)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            gameStats = currentGame.GameStats;

            sdallow = currentGame.allowSD;
            sdstart = currentGame.startinSD;

            colors = currentGame.Colors;

            names = new string[4];
            cans = new CannonType[4];

            places = new int[4];
            fire = new Buttons[4];
            framePos = new Vector2[4];

            framePos[0] = new Vector2(120, 72);
            framePos[1] = new Vector2(734, 72);
            framePos[2] = new Vector2(120, 368);
            framePos[3] = new Vector2(734, 368);

            for (int i = 0; i < 4; i++)
            {
                cans[i] = currentGame.Players[i].myCannon.myType;
                places[i] = gameStats.Places[i];
                fire[i] = currentGame.Players[i].myFireButton;

                // Names of 12 characters or fewer are kept whole; longer ones become their first
                // 10 characters plus "..", e.g. a 15-character name shows as 12 characters.
                if (gameStats.Players[i].name.Length <= 12)
                    names[i] = gameStats.Players[i].name;
                else
                    names[i] = gameStats.Players[i].name.Substring(0, 10) + "..";
            }

            gameStats.NextGame();

        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            gameFont = content.Load<SpriteFont>("Fonts/menufont");

            background = content.Load<Texture2D>("Images/AwardTextures/resultbackground");
            frame = content.Load<Texture2D>("Images/AwardTextures/resultframe");
            medal = content.Load<Texture2D>("Images/AwardTextures/medal");
            crown = content.Load<Texture2D>("Images/AwardTextures/crown");
            

            // Blocks the loading thread for one second; ResetElapsedTime then keeps the game from
            // counting that pause as elapsed frame time.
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

            int player = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[player];
            GamePadState gamePadState = input.CurrentGamePadStates[player];
            bool gamePadDisconnected = !gamePadState.IsConnected && input.GamePadWasConnected[player];

            // A pause request, or a controller that was connected and is now gone, opens the pause
            // menu and skips the rest of the input for this frame.
            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
                return;
            }

            PlayerIndex p;

            if (input.IsNewButtonPress(Buttons.A, (ControllingPlayer), out p))
            {
                // Human-controlled slots pass their PlayerIndex and computer slots pass null, so
                // the new board can tell which players need a controller.
                PlayerIndex?[] pi = new PlayerIndex?[4];

                for (int i = 0; i < 4; i++)
                {
                    if (gameStats.Players[i].PlayerControlled)
                    {
                        pi[i] = gameStats.Players[i].MyPlayerIndex;
                    }
                    else
                    {
                        pi[i] = null;
                    }
                }

                // The two random arguments are Next(3) + 1 and Next(4) + 1, giving 1 to 3 and 1 to
                // 4 respectively.
                newGame = new GameBoardScreen(ScreenManager, pi, ScreenManager.Random.Next(3) + 1, ScreenManager.Random.Next(4) + 1, cans, fire, colors, difficulty, sdallow, sdstart);
                // The stats swap both ways: this GameStats takes the new board's player list, and
                // the new board then uses this GameStats object instead of its own.
                gameStats.Players = newGame.GameStats.Players;
                newGame.GameStats = gameStats;

                // After three multiplayer games in trial mode, the upsell screen (no cancel
                // option, accept exits the game) loads together with the new board.
                if (Guide.IsTrialMode && ScreenManager.MultiPlayerGames >= 3)
                {
                    LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                       newGame, new UpsellScreen(false, "", true, "ExitGame", "upsell"));
                }
                else
                {
                    LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                       newGame);
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            int width = ScreenManager.GraphicsDevice.Viewport.Width;
            int height = ScreenManager.GraphicsDevice.Viewport.Height;

            spriteBatch.Begin();
            spriteBatch.Draw(background, new Rectangle(0, 0, width, height), Color.White);

            spriteBatch.Draw(frame, framePos[0], Color.White);
            spriteBatch.Draw(frame, framePos[1], Color.White);
            spriteBatch.Draw(frame, framePos[2], Color.White);
            spriteBatch.Draw(frame, framePos[3], Color.White);

            spriteBatch.DrawString(gameFont, names[0] + "\n\nPoints: " + gameStats.Scores[0].ToString(), framePos[0] + new Vector2(50, 100), Color.Black);
            spriteBatch.DrawString(gameFont, names[1] + "\n\nPoints: " + gameStats.Scores[1].ToString(), framePos[1] + new Vector2(50, 100), Color.Black);
            spriteBatch.DrawString(gameFont, names[2] + "\n\nPoints: " + gameStats.Scores[2].ToString(), framePos[2] + new Vector2(50, 100), Color.Black);
            spriteBatch.DrawString(gameFont, names[3] + "\n\nPoints: " + gameStats.Scores[3].ToString(), framePos[3] + new Vector2(50, 100), Color.Black);

            for (int i = 0; i < 4; i++)
            {
                Color col = Color.Black;
                // Places 0 and 1 are both tinted gold, 2 silver, and 3 a mix of brown and gold;
                // any other value stays black.
                switch(places[i])
                {
                    case 0:
                        col = Color.Gold;
                        break;
                    case 1:
                        col = Color.Gold;
                        break;
                    case 2:
                        col = Color.Silver;
                        break;
                    case 3:
                        col = Color.Brown.AvgColor(Color.Gold);
                        break;
                }
                // The texture is drawn with origin (256, 256) at half scale, so that texture point
                // lands at the frame position plus (320, 170).
                spriteBatch.Draw(Medal(places[i]), framePos[i] + new Vector2(320, 170), new Rectangle?(), col, 0.0f, new Vector2(256, 256), 0.5f, SpriteEffects.None, 0.0f);                
            }

            spriteBatch.DrawString(gameFont, "Continue", new Vector2(620, 615), Color.White);

            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A, new Vector2(580, 630));
            ScreenManager.Glyphs.SetButtonScale(XBOXButtonGlyphs.A, .758f);
            spriteBatch.End();
            ScreenManager.Glyphs.Draw(gameTime);

            // While the screen is moving on or off, the back buffer is darkened by the inverse of
            // TransitionAlpha.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);

        }

        /// <summary>
        /// Only place 0 gets the crown texture; every other place, including unexpected values,
        /// gets the medal.
        /// </summary>
        private Texture2D Medal(int i)
        {
            switch (i)
            {
                case 0:
                    return crown;
                default:
                    return medal;
            }
        }
    }
}
