/*
 * Plays a credits sequence: five logo textures are shown one at a time in the centre of a white
 * screen for TimePerScreen milliseconds each, fading in over the first quarter and out over the
 * last. Update adds up elapsed time and lets a new click or Space skip ahead, Draw works out the
 * fade and advances the logo index, and after the last logo the finished flag starts the exit.
 * Escape quits the whole game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ModShooter.ScreenSystem {
    class CreditsScreen : GameScreen {

        private List<Texture2D> logos = new List<Texture2D>();
        /// <summary>
        /// Milliseconds per logo; the fade math divides it by 4, so with 4000 each fade lasts 1000
        /// ms.
        /// </summary>
        public static int TimePerScreen = 4000;
        private bool finished = false;
        MouseState previousMouseState = new MouseState();
        KeyboardState previousKeyboardState = new KeyboardState();
        /// <summary>
        /// Milliseconds since the sequence began, reset to a logo boundary on a skip; currentTime
        /// is the part within the current logo.
        /// </summary>
        private int totalLogoTimeFromStart = 0;
        private int currentTime = 0;
        private int currentLogoIndex = 0;
        private byte fade = 255;
        
        public CreditsScreen() {
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.25);
        }

        private void addLogo(string logo){
            logos.Add(ScreenManager.ContentManager.Load<Texture2D>(logo));
        }

        public override void LoadContent() {
            addLogo("Content/Images/modshooteris");
            addLogo("Content/Images/sam");
            addLogo("Content/Images/robin");
            addLogo("Content/Images/casey");
            addLogo("Content/Images/morgan");
        }

        public static string GetTitle() {
            return "Credits";
        }
        
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
            
            //transition off
            if (finished) {
                // Once finished, ExitScreen is called when TransitionPosition is exactly 0, and
                // the screen is removed once it is transitioning off and past 0.9.
                if (TransitionPosition == 0.0f) {
                    ExitScreen();
                }
                if (ScreenState == ScreenState.TransitionOff && TransitionPosition > .9f ) {
                    ScreenManager.RemoveScreen(this);
                }
            }

            // Adds the millisecond component of each frame's elapsed time.
            totalLogoTimeFromStart += gameTime.ElapsedGameTime.Milliseconds;

            //check for key press to skip logo
            if (Mouse.GetState().LeftButton == ButtonState.Pressed && previousMouseState.LeftButton == ButtonState.Released
                || Keyboard.GetState().IsKeyDown(Keys.Space) && previousKeyboardState.IsKeyUp(Keys.Space)) {

                // A skip jumps the clock to the start of the next logo: going from logo 1 to 2
                // sets the total to 8000 and currentTime to 0, so the new logo fades in from zero.
                // The index may pass the last logo, and Draw then sets finished.
                currentLogoIndex++;
                totalLogoTimeFromStart = currentLogoIndex * TimePerScreen;
                currentTime = totalLogoTimeFromStart - TimePerScreen * currentLogoIndex;
            }
            previousMouseState = Mouse.GetState();
            previousKeyboardState = Keyboard.GetState();

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            
        }

        public override void Draw(GameTime gameTime) {
            ScreenManager.GraphicsDevice.Clear(Color.White);
            
            //fade in and out of the appropriate times
            if (TimePerScreen - currentTime > 3*TimePerScreen/4) {
                fade = (byte)((255f * currentTime / (TimePerScreen / 4)));
            }
            else if (TimePerScreen - currentTime < TimePerScreen / 4) {
                fade = (byte)((255f * (TimePerScreen - currentTime) / (TimePerScreen / 4)));
            }
            else {
                fade = 255;
            }

            ScreenManager.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend);

            Color logoColor = new Color(255, 255, 255, fade);

            //if we need to switch pictures
            if (totalLogoTimeFromStart > TimePerScreen * (currentLogoIndex + 1)){
                currentLogoIndex++;
            }

            //Turn screen back to game after last logo screen
            if (currentLogoIndex >= logos.Count) {
                finished = true;
            }
            else {
                //calculate elapsed time on this screen
                currentTime = totalLogoTimeFromStart - TimePerScreen * currentLogoIndex;
                // The origin is the texture's centre, so the logo is centred on ScreenCenter.
                Vector2 center = new Vector2(logos[currentLogoIndex].Width / 2f,
                    logos[currentLogoIndex].Height / 2f);
                ScreenManager.SpriteBatch.Draw(logos[currentLogoIndex], ScreenManager.ScreenCenter,
                    null, logoColor, 0, center, Vector2.One, SpriteEffects.None, 0);
            }

            ScreenManager.SpriteBatch.End();

        }

        public override void HandleInput(InputState input) {
            // Escape exits the game itself, not just this screen.
            if (input.CurrentKeyboardState.IsKeyDown(Keys.Escape)) {
                ScreenManager.Game.Exit();
            }

            base.HandleInput(input);
        }
    }
}
