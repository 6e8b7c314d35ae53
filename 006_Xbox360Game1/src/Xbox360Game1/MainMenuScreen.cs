/*
 * Top-level menu with six entries, whose fifth entry depends on whether the game was in trial mode
 * when the screen was built. The play handlers clear the shared ball and star managers and switch
 * physics off before loading a setup screen. Exit goes through a confirmation box and, in trial
 * mode, an upsell screen. Each Update watches for a trial-to-full upgrade, which reloads the title
 * screens, and sets the player's Live presence. Draw adds an A-button "Accept" hint.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Xbox360Game1
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        public MainMenuScreen()
            : base("")
        {
            // Captured once; Update compares it with the live trial flag to detect a purchase made
            // while this menu is open.
            wasTrial = Guide.IsTrialMode;

            // Create our menu entries.
            MenuEntry playGameMenuEntry = new MenuEntry("Single Player");
            MenuEntry multiGameMenuEntry = new MenuEntry("Multi Player");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");
            MenuEntry extrasMenuEntry = new MenuEntry("Extras");
            MenuEntry howMenuEntry = new MenuEntry("How To play");
            MenuEntry purchaseEntry;
            // Trial players get a Marketplace link here; full-version players get a message
            // composer for inviting friends.
            if (wasTrial)
                purchaseEntry = new MenuEntry("Purchase");
            else
                purchaseEntry = new MenuEntry("Tell A Friend");

            // Hook up menu event handlers.
            playGameMenuEntry.Selected += PlayGameMenuEntrySelected;
            multiGameMenuEntry.Selected += MultiGameMenuEntrySelected;
            extrasMenuEntry.Selected += ExtrasMenuEntrySelected;
            howMenuEntry.Selected += HowMenuEntrySelected;
            if (wasTrial)
                purchaseEntry.Selected += PurchaseEntrySelected;
            else
                purchaseEntry.Selected += TellFriendEntrySelected;
            // The Exit entry and the back action both run OnCancel, so both go through the same
            // confirmation box.
            exitMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(playGameMenuEntry);
            // Order of Add calls is the on-screen order of the entries.
            MenuEntries.Add(multiGameMenuEntry);
            MenuEntries.Add(howMenuEntry);
            MenuEntries.Add(extrasMenuEntry);
            MenuEntries.Add(purchaseEntry);
            MenuEntries.Add(exitMenuEntry);
        }

        bool wasTrial;

        public override void LoadContent()
        {
            base.LoadContent();
        }

        /// <summary>
        /// Event handler for when the Play Game menu entry is selected.
        /// </summary>
        void PlayGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Old balls and stars are cleared, and physics is switched off so Game1 does not step
            // the simulation while the next screens load.
            ScreenManager.BallManager.Reset();
            ScreenManager.StarManager.Reset();
            ScreenManager.ActivatePhysics = false;
            LoadingScreen.Load(ScreenManager, false, e.PlayerIndex,
                                   new SinglePlayerSetupScreen());
        }

        void MultiGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.BallManager.Reset();
            ScreenManager.StarManager.Reset();
            ScreenManager.ActivatePhysics = false;
            LoadingScreen.Load(ScreenManager, false, e.PlayerIndex,
                                   new PlayerSelectScreen());
        }

        void HowMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new HowToPlayScreen(), e.PlayerIndex);
        }

        void ExtrasMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ExtrasMenuScreen(), e.PlayerIndex);
        }

        void TellFriendEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Guide calls made while the guide is already visible raise an exception, so every
            // guide action here first checks it.
            if (!Guide.IsVisible)
            {
                // Each check shows its own warning when it fails, so this handler does nothing
                // more on failure.
                if (ControllingPlayer.Value.IsSignedInToLive())
                {
                    if (ControllingPlayer.Value.AllowedMessages())
                    {
                        Guide.ShowComposeMessage(ControllingPlayer.Value, "Check out Canno-Blast! It's a great game on Xbox Live Indie Games!", null);
                    }
                }
            }
        }

        void PurchaseEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (!Guide.IsVisible)
            {
                if (ControllingPlayer.Value.IsSignedInToLive())
                {
                    if (ControllingPlayer.Value.CanBuyGame())
                    {
                        Guide.ShowMarketplace(e.PlayerIndex);
                    }
                }
            }
        }

        /// <summary>
        /// When the user cancels the main menu
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            const string message = "Are you sure you want to exit Canno-Blast?";

            // The message box only wires Accepted; cancelling it leaves the menu as it was.
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(message, false);

            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmExitMessageBox, playerIndex);
        }

        void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Trial mode, show upsell
            if (Guide.IsTrialMode)
            {
                ScreenManager.AddScreen(new UpsellScreen(true, "Cancel", true, "Exit Game", "upsell"), ControllingPlayer);
            }
            else // Otherwise, just exit the game
            {
                // Music is stopped explicitly before the game exits.
                MediaPlayer.Stop();
                ScreenManager.Game.Exit();
            }
        }

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Upgrade to full version
            if (wasTrial && !Guide.IsTrialMode)
            {
                ScreenManager.BallManager.Reset();
                ScreenManager.StarManager.Reset();
                LoadingScreen.Load(ScreenManager, false, null, new BackgroundScreen(),
                new TitleScreen());
            }

            // Presence can only be set for a signed-in Live profile, so both checks guard the
            // lookup.
            if (Gamer.SignedInGamers[ControllingPlayer.Value] != null)
            {
                if (Gamer.SignedInGamers[ControllingPlayer.Value].IsSignedInToLive)
                {
                    Gamer.SignedInGamers[ControllingPlayer.Value].Presence.PresenceMode = GamerPresenceMode.AtMenu;
                }
            }
        }

        /// <summary>
        /// Draws the Menu
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // The hint is drawn only while this screen is active, so it hides under message boxes
            // and other overlays.
            if (this.IsActive)
            {
                //Controller
                String myString = "Accept";
                SpriteBatch b = ScreenManager.SpriteBatch;
                Vector2 stringLocation = new Vector2(320, 615);
                Vector2 stringSize2 = ScreenManager.Font.MeasureString(myString);
                ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
                ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A, new Vector2(330, 620)); ;
                b.Begin();
                // Black text at 1.1 scale under yellow text at 1.0, both with origin at the
                // string's center, gives the yellow label an outline. Centering at 370 + width/2
                // puts the left edge at 370, just right of the A glyph placed at 330; for a width
                // of 80 the center is 410.
                b.DrawString(ScreenManager.Font, myString, new Vector2(370 + stringSize2.X / 2, 620), Color.Black,
               0, stringSize2 / 2, 1.1f, SpriteEffects.None, 0);
                b.DrawString(ScreenManager.Font, myString, new Vector2(370 + stringSize2.X / 2, 620), Color.Yellow,
                0, stringSize2 / 2, 1.0f, SpriteEffects.None, 0);
                b.End();
            }
        }
    }
}
