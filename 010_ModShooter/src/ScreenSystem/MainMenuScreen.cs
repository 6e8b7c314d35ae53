/*
 * Title menu whose four entries start the game, open options or credits, or quit. LoadContent
 * places the menu with margins taken from the viewport and loads the background. It starts the
 * theme song only when nothing is already playing. Draw paints the background beneath the entries
 * drawn by the base menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ModShooter.GameScreens;

namespace ModShooter.ScreenSystem
{
    /// <summary>
    /// Main Menu screen, boring
    /// </summary>
    internal class MainMenuScreen : MenuScreen
    {
        private Song trickyTheme;
        protected Texture2D background;
        public MainMenuScreen()
        {
            // Entry order fixes the indices that OnSelectEntry switches on.
            MenuEntries.Add(ModShooterScreen.GetTitle());
            MenuEntries.Add(OptionsScreen.GetTitle());
            MenuEntries.Add(CreditsScreen.GetTitle());
            MenuEntries.Add("Exit");
        }

        public override void LoadContent()
        {
            // The menu starts 5% of the viewport width from the left and 30% of its height from
            // the top.
            LeftBorder = ScreenManager.GraphicsDevice.Viewport.X + ScreenManager.GraphicsDevice.Viewport.Width * .05f;
            TopBorder = ScreenManager.GraphicsDevice.Viewport.Y + ScreenManager.GraphicsDevice.Viewport.Height * .3f;

            background = ScreenManager.ContentManager.Load<Texture2D>(@"content\textures\titlescreen");

            trickyTheme = ScreenManager.ContentManager.Load<Song>(@"content\audio\trickymp3");

            // A song that is already playing is left alone so the music is not restarted, but the
            // volume is set to .3 in both branches.
            if (MediaPlayer.State != MediaState.Playing)
            {
                    MediaPlayer.Play(trickyTheme);
                    MediaPlayer.Volume= .3f;
            }
            else
            {
                MediaPlayer.Volume = .3f;
            }


            base.LoadContent();
        }

        protected override void OnSelectEntry(int entryIndex)
        {
            switch (entryIndex)
            {
                case 0:
                    // The game screen replaces the menu, while credits are stacked on top with the
                    // menu left as it is.
                    ScreenManager.AddScreen(new ModShooterScreen());
                    ExitScreen();
                    break;
                case 1:
                    // The options screen receives this menu, and the menu is disabled while
                    // options is open.
                    ScreenManager.AddScreen(new OptionsScreen(this));
                    Enabled = false;
                    break;
                case 2:
                    ScreenManager.AddScreen(new CreditsScreen());
                    break;
                // Index 3 (Exit) and any other index quit the game.
                default:
                    ScreenManager.Game.Exit();
                    break;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            // Drawn before base.Draw within the same sprite batch, so the entries appear over the
            // background.
            ScreenManager.SpriteBatch.Draw(background, ScreenManager.GraphicsDevice.Viewport.TitleSafeArea, Color.White);
            base.Draw(gameTime);
            ScreenManager.SpriteBatch.End();
        }

    }
}
