/*
 * Shows the end-of-round results for four players and moves on when A is pressed. The constructor
 * copies cannons, fire buttons, places and shortened names from the finished board, then calls
 * NextGame on the shared GameStats. HandleInput then either builds the next GameBoardScreen with
 * the same settings and the same GameStats, or ends the series with a TrophyAwardScreen.
 * AwardProgress is a separate small holder that tracks an award's progress for one gamertag.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using JigLibX.Geometry;
using JigLibX.Collision;
using JigLibX.Physics;
using Xbox360Game1;
using ParticleSystem;

namespace Xbox360Game1
{
    class SingleplayerResultsScreen : GameScreen
    {
        ContentManager content;
        Random random = new Random();
        SpriteFont gameFont;
        Texture2D background;
        Texture2D frame;
        Texture2D medal;
        Texture2D crown;
        GameBoardScreen newGame;
        int level;
        int type;
        int[] places;
        GameStats gameStats;
        CannonType[] cans;
        Buttons[] fire;
        /// <summary>
        /// Top-left corners of the four result frames in a 2x2 grid, 614 pixels apart across and
        /// 296 pixels apart down.
        /// </summary>
        Vector2[] framePos;
        Color[] colors;
        String[] names;
        AIDifficulty difficulty;
        bool sdallow;
        bool sdstart;
        public SingleplayerResultsScreen(GameBoardScreen currentGame, AIDifficulty dif)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            // The number of the round to start next, one past the round just played.
            level = currentGame.Level + 1;
            type = currentGame.Type;
            difficulty = dif;
            names = new String[4];
            gameStats = currentGame.GameStats;
            sdallow = currentGame.allowSD;
            sdstart = currentGame.startinSD;
            colors = currentGame.Colors;
            cans = new CannonType[4];
            places = new int[4];
            fire = new Buttons[4];
            framePos = new Vector2[4];
            framePos[0] = new Vector2(120, 72);
            framePos[1] = new Vector2(734, 72);
            framePos[2] = new Vector2(120, 368);
            framePos[3] = new Vector2(734, 368);
            // Places and names are copied before NextGame runs, so Draw uses the values taken
            // here, while scores are read from gameStats each frame.
            for (int i = 0; i < 4; i++)
            {
                cans[i] = currentGame.Players[i].myCannon.myType;
                places[i] = gameStats.Places[i];
                fire[i] = currentGame.Players[i].myFireButton;
                // Names longer than 12 characters become their first 10 plus "..", so a
                // 15-character name is shown as 12 characters; a name of exactly 12 stays whole.
                if (gameStats.Players[i].name.Length > 12)
                    names[i] = gameStats.Players[i].name.Substring(0, 10) + "..";
                else
                    names[i] = gameStats.Players[i].name;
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
            // Blocks for a second after loading, then resets elapsed time so the game loop does
            // not try to catch up on the pause.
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
        }
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");
            // Reading Value throws if ControllingPlayer is null, so this screen needs a
            // controlling player.
            int controllingIndex = (int)ControllingPlayer.Value;
            KeyboardState keyboardState = input.CurrentKeyboardStates[controllingIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[controllingIndex];
            // True only when the pad was connected on the previous read and is not now, which
            // pauses the game instead of leaving the screen waiting.
            bool gamePadDisconnected = !gamePadState.IsConnected && input.GamePadWasConnected[controllingIndex];
            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
                return;
            }
            PlayerIndex player;
            if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out player))
            {
                // Player-controlled slots get their PlayerIndex and AI slots get null, which is
                // passed on to the next board.
                PlayerIndex?[] fileIndex = new PlayerIndex?[4];
                for (int i = 0; i < 4; i++)
                {
                    if (gameStats.Players[i].PlayerControlled)
                        fileIndex[i] = gameStats.Players[i].MyPlayerIndex;
                    else
                        fileIndex[i] = null;
                }
                // Example: after round 3 level is 4, so another board is built; after round 4
                // level is 5 and the series ends with the trophy screen.
                if (level < 5)
                {
                    newGame = new GameBoardScreen(ScreenManager, fileIndex, type, level, cans, fire, colors, difficulty, true, false);
                    // The new board's player list is moved onto the running stats, and the running
                    // stats then replace the new board's, so totals carry over into the next
                    // round.
                    gameStats.Players = newGame.GameStats.Players;
                    newGame.GameStats = this.gameStats;
                    // In trial mode, once three or more single-player games have been played, an
                    // upsell screen is loaded along with the next board.
                    if (Guide.IsTrialMode && ScreenManager.SinglePlayerGames >= 3)
                        LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new GameScreen[]{newGame, new UpsellScreen(false, "", true, "ExitGame", "upsell")});
                    else
                        LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new GameScreen[] { newGame });
                }
                else
                {
                    // Physics is turned off and the ball and star managers are reset before the
                    // trophy screen, which receives the final scores and ranks.
                    ScreenManager.ActivatePhysics = false;
                    ScreenManager.BallManager.Reset();
                    ScreenManager.StarManager.Reset();
                    LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new GameScreen[] { new TrophyAwardScreen(gameStats.Scores, gameStats.Ranks) });
                }
            }
        }
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            int width = viewport.Width; int height = ScreenManager.GraphicsDevice.Viewport.Height;
            spriteBatch.Begin();
            spriteBatch.Draw(background, new Microsoft.Xna.Framework.Rectangle(0, 0, width, height), Color.White);
            spriteBatch.Draw(frame, framePos[0], Color.White);
            spriteBatch.Draw(frame, framePos[1], Color.White);
            spriteBatch.Draw(frame, framePos[2], Color.White);
            spriteBatch.Draw(frame, framePos[3], Color.White);
            spriteBatch.DrawString(gameFont, names[0] + "\n\nPoints: " + gameStats.Scores[0].ToString(), framePos[0] + new Vector2(50, 100), Color.Black);
            spriteBatch.DrawString(gameFont, names[1] + "\n\nPoints: " + gameStats.Scores[1].ToString(), framePos[1] + new Vector2(50, 100), Color.Black);
            spriteBatch.DrawString(gameFont, names[2] + "\n\nPoints: " + gameStats.Scores[2].ToString(), framePos[2] + new Vector2(50, 100), Color.Black);
            spriteBatch.DrawString(gameFont, names[3] + "\n\nPoints: " + gameStats.Scores[3].ToString(), framePos[3] + new Vector2(50, 100), Color.Black);
            // Each frame gets a place marker tinted by place; any place outside 0 to 3 keeps the
            // black tint.
            for (int i = 0; i < 4; i++)
            {
                Color temp = Color.Black;
                switch (places[i])
                {
                    case 0:
                        temp = Color.Gold;
                        break;
                    case 1:
                        temp = Color.Gold;
                        break;
                    case 2:
                        temp = Color.Silver;
                        break;
                    case 3:
                        temp = ColorExtensions.AvgColor(Color.Brown, Color.Gold);
                        break;
                }
                // The origin at (256, 256) in texture pixels together with the 0.5 scale centres
                // the marker near (320, 170) inside its frame.
                spriteBatch.Draw(Medal(places[i]), framePos[i] + new Vector2(320, 170), null, temp, 0, new Vector2(256, 256), .5f, SpriteEffects.None, 0);
            }
            spriteBatch.DrawString(gameFont, "Continue", new Vector2(620, 615), Color.White);
            // The A glyph is put to the left of the "Continue" text and drawn after End, outside
            // this sprite batch.
            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A, new Vector2(580f, 630f));
            ScreenManager.Glyphs.SetButtonScale(XBOXButtonGlyphs.A, .758f);
            spriteBatch.End();
            ScreenManager.Glyphs.Draw(gameTime);
            // If the game is transitioning on or off, fade it out to black.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }
        /// <summary>
        /// Place 0 gets the crown texture; every other place uses the medal texture.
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
    /// <summary>
    /// Holds how far one gamertag has progressed toward one award.
    /// </summary>
    public class AwardProgress {
        public Award Award { get; set; }
        public string Gamertag { get; set; }

        public int Progress { get; set; }

        /// <summary>
        /// Tells whether or not this award is unlocked for
        /// our current profile.
        /// </summary>
        public bool IsUnlocked {
            // Unlocked once progress reaches the award's needed amount, e.g. Progress 5 with
            // ProgressNeeded 5 is unlocked and 4 is not; Award must be set before this is read.
            get { return Progress >= this.Award.ProgressNeeded; }
        }
    }
}
