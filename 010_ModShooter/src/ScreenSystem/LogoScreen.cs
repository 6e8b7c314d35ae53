/*
 * Splash screen that shows each loaded logo in turn, centred on a white background, for
 * TimePerScreen milliseconds apiece. Update accumulates elapsed time and lets a fresh click or
 * Space press skip to the next logo. Draw turns that time into the current logo index, the time
 * within that logo and an alpha that fades each logo in and out. Once the index runs past the last
 * logo, Update exits the screen and replaces it with the main menu. Escape quits the game.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ModShooter.ScreenSystem
{
    /// <summary>
    /// Screen that displays the splash logos
    /// </summary>
    class LogoScreen : GameScreen
    {
        /// <summary>
        /// Milliseconds each logo stays up; the first and last quarter of that span (500 ms at
        /// 2000) are spent fading.
        /// </summary>
        public static int TimePerScreen = 2000;

        private bool finished = false;
        List<Texture2D> logos = new List<Texture2D>();
        private int totalLogoTimeFromStart = 0;
        int currentTime;
        int currentLogoIndex = 0;
        MouseState previousMouseState = new MouseState();
        KeyboardState previousKeyboardState = new KeyboardState();
        /// <summary>
        /// Computed from the currentTime left by the previous Draw, because Draw updates
        /// currentTime only after working out the fade.
        /// </summary>
        private byte fade = 255;

        public LogoScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(.5f);
            TransitionOffTime = TimeSpan.FromSeconds(.25f);
        }

        private void addLogo(String logo)
        {
            logos.Add(this.ScreenManager.ContentManager.Load<Texture2D>(logo));
        }

        public override void LoadContent()
        {
            addLogo(@"Content/Images/xna_splash");
            addLogo(@"Content/Images/cse_splash");
            addLogo(@"Content/Images/osu_splash");
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (finished)
            {
                // After the last logo, ExitScreen is called once TransitionPosition is 0. Once the
                // screen is in TransitionOff and the position passes .9, the screen is removed and
                // a MainMenuScreen is added.
                if (TransitionPosition == 0)
                 ExitScreen();
                if (ScreenState == ScreenState.TransitionOff && TransitionPosition > .9)
                {
                    this.ScreenManager.RemoveScreen(this);
                    this.ScreenManager.AddScreen(new MainMenuScreen());
                }
            }

            totalLogoTimeFromStart += gameTime.ElapsedGameTime.Milliseconds;

            // Comparing with the previous states makes a held button or key count only once. A
            // skip moves the total time to the start of the next logo's slot, so currentTime
            // becomes 0 and that logo fades in from transparent.
            if ((Mouse.GetState().LeftButton == ButtonState.Pressed && previousMouseState.LeftButton == ButtonState.Released) ||
                (Keyboard.GetState().IsKeyDown(Keys.Space) && previousKeyboardState.IsKeyUp(Keys.Space)))
            {
                currentLogoIndex++;
                totalLogoTimeFromStart = currentLogoIndex * TimePerScreen;
                currentTime = totalLogoTimeFromStart - TimePerScreen * currentLogoIndex;
            }

            previousMouseState = Mouse.GetState();
            previousKeyboardState = Keyboard.GetState();

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            this.ScreenManager.GraphicsDevice.Clear(Color.White);

            // Example at 2000 ms: a currentTime of 250 gives 255*250/500, cast to 127, while
            // fading in. A currentTime of 1750 gives 255*250/500 = 127 while fading out. Anything
            // from 500 to 1500 is fully opaque.
            if (TimePerScreen - currentTime > 3 * TimePerScreen / 4)
            {
                fade = (byte) (255f * currentTime / (TimePerScreen / 4));
            }
            else if (TimePerScreen - currentTime < TimePerScreen / 4)
            {
                fade = (byte)(255f * (TimePerScreen - currentTime) / (TimePerScreen / 4));
            }
            else
            {
                fade = 255;
            }

            ScreenManager.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            Color logoColor = new Color(255, 255, 255, fade);

            // The index advances when the total passes the end of the current slot. For example, a
            // total of 4100 with index 1 exceeds 4000, so index 2 shows with currentTime 100.
            if (totalLogoTimeFromStart > TimePerScreen * (currentLogoIndex + 1)) currentLogoIndex++;
            // With three logos this is reached at 6000 ms, or sooner after skips; from then on
            // only the white background is drawn.
            if (currentLogoIndex >= logos.Count)
            {
                finished = true;

            }
            else
            {
                currentTime = totalLogoTimeFromStart - TimePerScreen * currentLogoIndex;
                // Convert to vector to get around xna bug?
                Vector2 logoOrigin = new Vector2(logos[currentLogoIndex].Width / 2f, logos[currentLogoIndex].Height / 2f);
                ScreenManager.SpriteBatch.Draw(logos[currentLogoIndex], ScreenManager.ScreenCenter, null, logoColor, 0f,
                    logoOrigin, Vector2.One, SpriteEffects.None, 0);
            }
            ScreenManager.SpriteBatch.End();
        }

        public override void HandleInput(InputState input)
        {
            if (input.CurrentKeyboardState.IsKeyDown(Keys.Escape))
                ScreenManager.Game.Exit();
            base.HandleInput(input);
        }
    }
}
