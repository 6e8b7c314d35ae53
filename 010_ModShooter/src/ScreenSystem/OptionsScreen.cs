/*
 * A popup options menu on top of MenuScreen. It toggles fullscreen, switches the back buffer among
 * four fixed resolutions, and returns to the menu that opened it. Initialize adds the entries, and
 * OnSelectEntry dispatches by their index, so the two must stay in step. After every selection,
 * the calling menu reruns its layout for the current viewport.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;

namespace ModShooter.ScreenSystem
{
    class OptionsScreen : MenuScreen
    {
        GraphicsDeviceManager graphics;
        MenuScreen caller;

        public OptionsScreen(MenuScreen _caller)
        {
            // The caller is re-enabled when this screen is left through Back.
            caller = _caller;
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.2f);
            TransitionOffTime = TimeSpan.FromSeconds(0.2f);
        }

        public override void Initialize()
        {
            base.Initialize();
            graphics = ((ModShooter)ScreenManager.Game).graphics;

            MenuEntries.Add("Toggle Fullscreen");
            MenuEntries.Add("Change Resolution:");
            MenuEntries.Add("    - 640 x 480");
            MenuEntries.Add("    - 800 x 600");
            MenuEntries.Add("    - 1024 x 768");
            MenuEntries.Add("    - 1280 x 720");
            MenuEntries.Add("Back");
        }

        public override void LoadContent()
        {
            // The borders are 5% across and 30% down the viewport, set before base.LoadContent so
            // the layout uses them.
            LeftBorder = ScreenManager.GraphicsDevice.Viewport.X + ScreenManager.GraphicsDevice.Viewport.Width * 0.05f;
            TopBorder = ScreenManager.GraphicsDevice.Viewport.Y + ScreenManager.GraphicsDevice.Viewport.Height * 0.3f;

            base.LoadContent();
        }

        protected override void OnSelectEntry(int entryIndex)
        {
            switch (entryIndex)
            {
                // Index 1 is a heading and does nothing. Index 6 (Back), and any index not listed,
                // falls through to default.
                case 0:
                graphics.ToggleFullScreen();
                break;
                case 2:
                SetResolution(640, 480);
                break;
                case 3:
                SetResolution(800, 600);
                break;
                case 4:
                SetResolution(1024, 768);
                break;
                case 5:
                SetResolution(1280, 720);
                break;
                case 1:
                break;
                default:
                caller.Enabled = true;
                ExitScreen();
                break;

            }
            // Runs for every choice, the heading and Back included.
            caller.Resized();
        }
        private bool SetResolution(int iWidth, int iHeight)
        {
            // In a window, any size up to the current desktop mode is accepted. In fullscreen, the
            // size must exactly match a supported display mode. Otherwise the method returns false
            // and the size stays the same; OnSelectEntry doesn't read the result.
            if (!graphics.IsFullScreen)
            {

                if ((iWidth <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width) &&
                   (iHeight <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height))
                {
                    graphics.PreferredBackBufferWidth = iWidth;
                    graphics.PreferredBackBufferHeight = iHeight;
                    graphics.ApplyChanges();
                    return true;
                }
            }
            else
            {
                DisplayModeCollection modes = GraphicsAdapter.DefaultAdapter.SupportedDisplayModes;
                foreach (DisplayMode mode in modes)
                {
                    if ((mode.Width == iWidth) && (mode.Height == iHeight))
                    {
                        graphics.PreferredBackBufferWidth = iWidth;
                        graphics.PreferredBackBufferHeight = iHeight;
                        graphics.ApplyChanges();
                        return true;
                    }
                }
            }
            return false;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (!coveredByOtherScreen)
            {
                // The mouse is shown whenever no other screen covers this one.
                ScreenManager.Game.IsMouseVisible = true;
            }
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void Draw(GameTime gameTime)
        {
            // Wraps MenuScreen.Draw, which only issues DrawString calls, in a Begin/End pair with
            // alpha blending.
            ScreenManager.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            base.Draw(gameTime);
            ScreenManager.SpriteBatch.End();
        }

        public static string GetTitle()
        {
            return "Options";
        }

    }
}
