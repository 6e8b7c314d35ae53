/*
 * Shows a shelf of medals for the gamer signed in on the controlling pad. LoadContent reads three
 * medal strings from that gamer's save, one each for square, octo and circle. Draw lays them out
 * as a three-by-three grid, one row per string. The first three characters of each string choose
 * the texture and tint for each slot. HandleInput returns to the menus if a different gamertag
 * signs in on that pad, and exits on Back.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using MultipleLoopingSong;
using System.Threading;
#endregion

namespace Xbox360Game1
{
    class MedalShelfScreen : GameScreen
    {
        #region Fields
        ContentManager content;
        SpriteFont gameFont;
        Texture2D shelf, medal, crown;
        /// <summary>
        /// Per-shape medal codes read from the save, one character per slot. Each must hold at
        /// least three characters, because Draw indexes 0 to 2.
        /// </summary>
        string sqMedals, ocMedals, ciMedals;
        /// <summary>
        /// Gamertag captured at load time. HandleInput compares against it to notice a profile
        /// change.
        /// </summary>
        string name;
        Rectangle viewport;
        Color gold, silver, bronze, fourth;
        Color drawcolor;
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public MedalShelfScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

        }


        /// <summary>
        /// Load graphics content for the level.
        /// </summary>
        public override void LoadContent()
        {
            // Create a new content manager to load content used just by this level.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            gameFont = content.Load<SpriteFont>("Fonts/gamefont");
            shelf = content.Load<Texture2D>("Images/AwardTextures/shelftex");
            medal = content.Load<Texture2D>("Images/AwardTextures/medal");
            crown = content.Load<Texture2D>("Images/AwardTextures/crown");
            
            // Requires ControllingPlayer to be set and a gamer signed in at that index; otherwise
            // Value or Gamertag fails here.
            name = Gamer.SignedInGamers[ControllingPlayer.Value].Gamertag;
            sqMedals = ScreenManager.Saver.GetSave(name).SquareMedals;
            ocMedals = ScreenManager.Saver.GetSave(name).OctoMedals;
            ciMedals = ScreenManager.Saver.GetSave(name).CircleMedals;

            viewport = new Rectangle(0, 0, ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height);

            gold = Color.Gold;
            silver = Color.Silver;
            bronze = ColorExtensions.AvgColor(Color.Brown, Color.Gold);
            fourth = Color.Black;
            // Starts as black, the same colour as a fourth place or an unknown code.
            drawcolor = fourth;
            Thread.Sleep(1000);
            // Resetting the game's elapsed time after the one-second blocking sleep keeps that
            // second from reaching the next Update as elapsed game time.
            ScreenManager.Game.ResetElapsedTime();
        }


        /// <summary>
        /// Unload graphics content used by the level.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }

        #endregion
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        #region Handle Input

        public override void HandleInput(InputState input) {
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];
            // A different gamertag on the same pad means the loaded medals belong to someone else.
            // The screen resets physics, balls and stars and reloads the menus instead of showing
            // them.
            if (Gamer.SignedInGamers[ControllingPlayer.Value] != null && Gamer.SignedInGamers[ControllingPlayer.Value].Gamertag!=name) {
                ScreenManager.ActivatePhysics = true;
                ScreenManager.BallManager.Reset();
                ScreenManager.StarManager.Reset();
                LoadingScreen.Load(ScreenManager,false, ControllingPlayer,new GameScreen[]{new BackgroundScreen(),new MainMenuScreen(),new ExtrasMenuScreen()});
                return;
            }
            PlayerIndex playerIndex2;
            // Back only closes this screen. Unlike the gamertag change above, it does not rebuild
            // the menu stack.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out playerIndex2))
            {
                ExitScreen();
            }
        }
        #endregion

        #region Draw

        public override void Draw(GameTime gameTime) {
            // This game has a blue background. Why? Because!
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target,
                                               Color.CornflowerBlue, 0, 0);
            SpriteBatch sbatch = ScreenManager.SpriteBatch;
            sbatch.Begin();
            // The shelf texture is stretched to fill the whole viewport.
            sbatch.Draw(shelf,viewport,Color.White);
            // Slot centres sit 180 pixels apart across the row. Rows start at Y 160, 360 and 560,
            // so slot (2, circle) lands at (860, 560).
            Vector2 pos =  new Vector2(500,160);
            Vector2 diff =  new Vector2(180, 0);
            for(int i =0;i <3;i++){
            // Each medal is drawn at half size and rotated around the centre of the medal texture,
            // so pos marks the middle of the slot.
            sbatch.Draw(Medal(i,sqMedals),pos+(diff*i),null,MedalColor(i,sqMedals),0,new Vector2(medal.Width/2,medal.Height/2),0.5f,SpriteEffects.None,0);
            sbatch.Draw(Medal(i,ocMedals),pos+new Vector2(0,200)+(diff*i),null,MedalColor(i,ocMedals),0,new Vector2(medal.Width/2,medal.Height/2),0.5f,SpriteEffects.None,0);
            sbatch.Draw(Medal(i,ciMedals),pos+new Vector2(0,400)+(diff*i),null,MedalColor(i,ciMedals),0,new Vector2(medal.Width/2,medal.Height/2),0.5f,SpriteEffects.None,0);
            
            }
            sbatch.DrawString(gameFont, "Exit", new Vector2(180, 615), Color.Black);
            sbatch.End();
            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.Back, true);
            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.Back, new Vector2(140, 620));
            ScreenManager.Glyphs.Draw(gameTime);
            // While the screen is still transitioning, the back buffer is darkened by the inverse
            // of the transition alpha.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        private Texture2D Medal(int i, string medalstring) {
            
            // Code '0' shows the crown; every other code shows the plain medal.
            switch(medalstring.ToCharArray()[i]){
                case '0':
                return crown;
                default:
                    return medal;
            }
        }
        /// <summary>
        /// Maps a slot code to a tint. Codes 0 and 1 are gold, 2 silver, 3 bronze, and 4 or
        /// anything unknown black. Code 5 is fully transparent, so that slot looks empty. For
        /// example, "025" draws a gold crown, a silver medal and a hidden medal.
        /// </summary>
        private Color MedalColor(int i, string medalstring){
            switch (medalstring.ToCharArray()[i]) {
                case '0':
                    return gold;
                case '1':
                    return gold;
                case '2':
                    return silver;
                case '3':
                    return bronze;
                case '4':
                    return fourth;
                case '5':
                    return Color.TransparentBlack;
                default:
                    return fourth;
            }
        }
        #endregion
    }
}
