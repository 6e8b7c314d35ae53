/*
 * A start screen built on the menu screen base with a single entry drawn as the press-start image.
 * Choosing that entry closes this screen and pushes a new TitleScreen, and cancelling exits the
 * game. Each Update also polls gamepads One to Four for Start or A; in trial mode, if the first
 * pad found pressing has no signed-in gamer, the sign-in guide opens, and polling stops at that
 * pad either way. That polling does not change screens itself.
 */
using System;
using Microsoft.Xna.Framework;

namespace threeD4moku
{
    class PressStartScreen: MenuScreen
    {
        /// <summary>
        /// The only menu entry; its Texture is set in LoadContent, after the constructor has
        /// already added it.
        /// </summary>
        MenuEntry PressStartEntry;

        public PressStartScreen()
        {
            PressStartEntry = new MenuEntry();
            // The handler is subscribed before the entry is added as the screen's only item.
            PressStartEntry.Selected += new EventHandler<EventArgs>(
                PressStartEntrySelected);

            MenuEntries.Add(PressStartEntry);
        }

        public override void LoadContent()
        {
            // Loads the background, logo and entry image through the game's content manager before
            // base.LoadContent runs.
            var content = ScreenManager.Game.Content;

            BackgroundTexture = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("background");
            TitlelogoTexture = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("title_screen");

            {
                PressStartEntry.Texture = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("PRESSSTART");
            }
            base.LoadContent();
        }

        void PressStartEntrySelected(object sender, EventArgs e)
        {
            // Closes this screen and pushes a fresh TitleScreen in its place.
            ExitScreen();
            TitleScreen titleScreen = new TitleScreen();
            ScreenManager.AddScreen(titleScreen);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Checks the pads in order One to Four; GetState is read separately for Start and A,
            // so the two buttons come from two separate snapshots.
            for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; playerIndex++)
            {
                if (Microsoft.Xna.Framework.Input.GamePad.GetState(playerIndex).Buttons.Start == Microsoft.Xna.Framework.Input.ButtonState.Pressed ||
                    Microsoft.Xna.Framework.Input.GamePad.GetState(playerIndex).Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
                {
                    var gamerPlayer = playerIndex;

                    // Sign-in is only requested in trial mode; outside it, a press reaches the
                    // return with no other action.
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                    {
                        // see if we have a signed-in gamer
                        var gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[gamerPlayer];
                        if (gamer == null)
                        {
                            // Opens the sign-in guide with one pane, not restricted to online
                            // profiles.
                            Microsoft.Xna.Framework.GamerServices.Guide.ShowSignIn(1, false);
                        }
                    }
                    // Stops after the first pad found pressing, so later pads are not examined in
                    // this update.
                    return;
                }
            }
        }

        protected override void OnCancel()
        {
            // Cancelling on this screen ends the game rather than returning to another screen.
            ScreenManager.Game.Exit();
        }
    }
}
