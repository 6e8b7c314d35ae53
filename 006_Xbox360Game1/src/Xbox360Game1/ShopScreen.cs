/*
 * Runs the shop, where the player spends blast points to raise three progress counters kept in the
 * save data: cannon upgrade level, number of arena skins and number of powerups. LoadContent reads
 * those counters and the points, builds the price tables and loads the current and next texture
 * for each category; the texture loaders also write the price text that Draw shows. HandleInput
 * cycles through the three categories, and pressing A sets a flag so that the next HandleInput
 * call checks the price and opens a confirmation popup. When the popup is accepted, its handler
 * deducts the points, raises the counter, reloads textures and saves. Back, or a change of
 * signed-in gamertag, resets the ball and star managers and returns to the menus.
 */
#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Xbox360Game1
{
    /// <summary>
    /// The shop screen lets the player spend blast points on upgrades, arena skins and powerups.
    /// </summary>
    class ShopScreen : GameScreen
    {
        #region Fields

        ContentManager content;
        SpriteFont gameFont;
        Texture2D tab;
        Vector2 tabPosition;
        enum ShopSelections { Upgrade, BoardTexture, Powerup  }
        /// <summary>
        /// Number of arena skins and length of texprices; LoadNextTex treats any skin index at or
        /// above this as sold out.
        /// </summary>
        int maxavailtex = 15;
        //selection types for upgrading your cannon
        int maxType;
        /// <summary>
        /// Powerup count; the next purchase is itemprices[maxItem + 1], so purchases stop once it
        /// reaches 6.
        /// </summary>
        int maxItem;
        /// <summary>
        /// Number of skins owned; the skin offered next is index board, priced at texprices[board].
        /// </summary>
        int board;
        //board tex
        Texture2D boardtex;
        /// <summary>
        /// Each category keeps the texture of the item on offer now and a faded preview of the one
        /// after it.
        /// </summary>
        Texture2D nextboardtex;
        Texture2D itemtex;
        Texture2D nexitemtex;
        Texture2D upgdtex;
        Texture2D nextupgdtex;

        SoundEffect select;
        SoundEffect purchase;
        SoundEffect insufficientPts;

        /// <summary>
        /// Set by an A press in one HandleInput call and cleared in the next call after the
        /// purchase check; while set, Draw shows the chosen label in blue and hides the Purchase
        /// prompt.
        /// </summary>
        bool selectionmade;
        /// <summary>
        /// Highlighted category; ConfirmPurchaseAccepted also reads it to decide which counter to
        /// raise.
        /// </summary>
        ShopSelections selections;
        string[] selectionstrings;
        string name;
        int points;
        string spoints;
        /// <summary>
        /// Price text for the item on offer, or "Sold Out"; these three strings are written only as
        /// a side effect of the Load*Tex helpers.
        /// </summary>
        string tprice;
        string uprice;
        string iprice;
        /// <summary>
        /// Price tables indexed by skin number, cannon type value and item type value respectively.
        /// </summary>
        int[] texprices;
        int[] upgdprices;
        int[] itemprices;
        #endregion
        #region Initialization

        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public ShopScreen()
        {
            // Slow fade in and quicker fade out, used by the TransitionPosition check at the end
            // of Draw.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            // Label order matches the ShopSelections values, so Draw highlights entry i when
            // (int)selections equals i.
            selectionstrings = new string[3];
            selectionstrings[0] = "Upgrade";
            selectionstrings[1] = "Arena Skin";
            selectionstrings[2] = "Powerup";
        }


        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
            // The content manager is created once and reused if LoadContent runs again;
            // UnloadContent releases everything loaded through it.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            

            gameFont = content.Load<SpriteFont>("Fonts/menufont");
            tab = content.Load<Texture2D>("Images/AwardTextures/startingframe");

            // Music is lowered while in the shop; the exit path in HandleInput sets it back to
            // 1.0.
            MediaPlayer.Volume = .5f;

            // The gamertag, or "Player 1" when nobody is signed in on this controller, keys the
            // save record and is compared each HandleInput call to detect a profile change.
            if (Gamer.SignedInGamers[ControllingPlayer.Value] != null)
            {
                name = Gamer.SignedInGamers[ControllingPlayer.Value].Gamertag;

            }
            else
                name = "Player 1";
            // maxType and points come from the record for this name, while board and maxItem come
            // from the saver's gamesave object.
            maxType = ScreenManager.Saver.GetSave(name).MaxCannon;
            board = ScreenManager.Saver.gamesave.MaxTexture;
            maxItem = ScreenManager.Saver.gamesave.MaxItem;
            points = ScreenManager.Saver.GetSave(name).BlastPoints;
            spoints = points.ToString();

            // Skins 0 to 3 cost nothing, then prices rise in steps of three: 75, 100, 125, and 150
            // for the last two.
            texprices = new int[maxavailtex];
            texprices[0]=0;
            texprices[1]=0;
            texprices[2]=0;
            texprices[3]=0;
            texprices[4]=75;
            texprices[5]=75;
            texprices[6]=75;
            texprices[7]=100;
            texprices[8]=100;
            texprices[9]=100;
            texprices[10]=125;
            texprices[11]=125;
            texprices[12]=125;
            texprices[13]=150;
            texprices[14]=150;

            // Indexed by CannonType value; the first two entries are zero, so purchases that cost
            // points start at index 2.
            upgdprices = new int[6];
            upgdprices[0]=0;
            upgdprices[1]=0;
            upgdprices[2]=200;
            upgdprices[3]=300;
            upgdprices[4]=400;
            upgdprices[5]=600;

            // Indexed by ItemType value; entries 0 to 2 cost nothing, and 3 to 6 cost 150 to 250.
            itemprices = new int[7];
            itemprices[0] = 0;
            itemprices[1] = 0;
            itemprices[2] = 0;
            itemprices[3] = 150;
            itemprices[4] = 200;
            itemprices[5] = 250;
            itemprices[6] = 250;
            // The next texture is loaded before the current one because each call overwrites
            // tprice, so the current item's price is the one left behind; with board = 4,
            // LoadNextTex(5) sets "75" and LoadNextTex(4) then sets "75" for skin 4. The item and
            // upgrade pairs below rely on the same order.
            nextboardtex = LoadNextTex(board+1);
            boardtex = LoadNextTex(board);

            nexitemtex = LoadItemTex(maxItem + 2);
            itemtex = LoadItemTex(maxItem +1);
            nextupgdtex = LoadUpgradeTex(maxType + 2);
            upgdtex = LoadUpgradeTex(maxType + 1);

            // Blocks the calling thread for one second before the sounds are loaded.
            System.Threading.Thread.Sleep(1000);

            select = content.Load<SoundEffect>("Audio/Sounds/button-17");
            purchase = content.Load<SoundEffect>("Audio/Sounds/coin_2");
            insufficientPts = content.Load<SoundEffect>("Audio/Sounds/beep-5");

            // The tab starts at the bottom edge of the viewport, a third of the way across, and
            // Update slides it upward.
            tabPosition = new Vector2(
                ScreenManager.GraphicsDevice.Viewport.Width / 3, ScreenManager.GraphicsDevice.Viewport.Height);
            // Tells the game that the long load was intended, so the time spent here is not
            // treated as elapsed time on the next update.
            ScreenManager.Game.ResetElapsedTime();

        }
        #endregion

        public override void UnloadContent()
        {
            content.Unload();
        }

        #region Update and Handle Input

        /// <summary>
        /// Updates the shop screen, 
        /// </summary>
        public override void Update(GameTime gameTime,
                                              bool otherScreenHasFocus,
                                              bool coveredByOtherScreen)
        {
            // The base update advances the screen transition and sets IsActive, which the slide
            // below depends on.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // set rich presence
            if (Gamer.SignedInGamers[ControllingPlayer.Value] != null)
                Gamer.SignedInGamers[ControllingPlayer.Value].Presence.PresenceMode = GamerPresenceMode.InGameStore;

            // Moves the tab up 2 pixels per update until it is at or above one fifth of the
            // height; for a 720-pixel viewport it goes from 720 to 144 in 288 updates.
            if (IsActive)
            {
                if (tabPosition.Y > ScreenManager.GraphicsDevice.Viewport.Height / 5)
                    tabPosition.Y -= 2.0f;
            }
            

        }


        /// <summary>
        /// Handles input for the shop screen.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            // Input works in two phases: while browsing, up and down move the highlight and A
            // confirms; on the next call the confirmed choice is checked and the flag is cleared.
            if(!selectionmade)
            {
                if (input.IsMenuDown(ControllingPlayer))
                {
                    // Moving down from Powerup wraps to Upgrade, and moving up from Upgrade wraps
                    // to Powerup.
                    selections += 1;
                    if ((int)selections > (int)ShopSelections.Powerup)
                        selections = ShopSelections.Upgrade;
                    select.Play(.3f, 0, 0);
                }
                else if (input.IsMenuUp(ControllingPlayer))
                {
                    selections -= 1;
                    if ((int)selections < 0)
                        selections = ShopSelections.Powerup;
                    select.Play(.3f, 0, 0);
                }

                PlayerIndex activeplayer;
                if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out activeplayer))
                {
                    selectionmade = true;
                }
                

                // Leaving turns physics back on, resets the balls and stars, restores full music
                // volume and loads the background, main menu and extras menu screens.
                if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out activeplayer) ||
                    ((Gamer.SignedInGamers[ControllingPlayer.Value]!=null)&&(Gamer.SignedInGamers[ControllingPlayer.Value].Gamertag!=name)))
                {
                    ScreenManager.ActivatePhysics = true;
                    ScreenManager.BallManager.Reset();
                    ScreenManager.StarManager.Reset();
                    MediaPlayer.Volume=1.0f;
                    LoadingScreen.Load(ScreenManager, false, ControllingPlayer, 
                                   new BackgroundScreen(),
                                   new MainMenuScreen(), new ExtrasMenuScreen());
                }
            }
            else
            {
                switch (selections)
                {
                    case ShopSelections.Upgrade:
                        {
                            // The maxType < 5 check keeps maxType + 1 within the six-entry table;
                            // with maxType 2 and 350 points, upgdprices[3] = 300 is affordable and
                            // the popup opens.
                            if ((maxType<5)&&(points >= upgdprices[maxType + 1]))
                            {
                                select.Play(.3f, 0, 0);
                                PurchasePopUpScreen confirmPurchaseMenu = new PurchasePopUpScreen(
                                    UpgradeDescription(maxType+1), false, upgdtex);

                                confirmPurchaseMenu.Accepted +=
                                    new EventHandler<PlayerIndexEventArgs>(ConfirmPurchaseAccepted);
                                ScreenManager.AddScreen(confirmPurchaseMenu, ControllingPlayer);
                            }
                            else
                            {
                                insufficientPts.Play(.65f, 0, 0);
                            }
                            break;
                        }
                    case ShopSelections.BoardTexture:
                        {
                            // board < 15 keeps the index inside texprices; the price checked is
                            // for skin index board, the same skin that boardtex shows.
                            if( board <maxavailtex && points>=texprices[board])
                            {
                                select.Play(.3f, 0, 0);
                            PurchasePopUpScreen confirmPurchaseMenu = new PurchasePopUpScreen(
                                "Purchase new arena skin?", false,boardtex);

                        confirmPurchaseMenu.Accepted +=
                            new EventHandler<PlayerIndexEventArgs>(ConfirmPurchaseAccepted);
                        ScreenManager.AddScreen(confirmPurchaseMenu, ControllingPlayer);
                            }
                            else
                            {
                                insufficientPts.Play(.65f, 0, 0);
                            }
                            break;
                        }
                    case ShopSelections.Powerup:
                        {
                            // maxItem < 6 keeps maxItem + 1 within the seven-entry table.
                            if ((maxItem < 6)&&(points >= itemprices[maxItem+1]))
                            {
                                select.Play(.3f, 0, 0);
                                PurchasePopUpScreen confirmPurchaseMenu = new PurchasePopUpScreen(
                                    ItemDescription(maxItem + 1), false, itemtex);

                                confirmPurchaseMenu.Accepted +=
                                    new EventHandler<PlayerIndexEventArgs>(ConfirmPurchaseAccepted);
                                ScreenManager.AddScreen(confirmPurchaseMenu, ControllingPlayer);
                            }
                            else
                            {
                                insufficientPts.Play(.65f, 0, 0);
                            }
                            break;
                        }
                }

                // Cleared whether or not a popup opened, so a failed purchase only plays the beep
                // and the player keeps browsing.
                selectionmade = false;

            }
        }

        /// <summary>
        /// Event handler for when a purchase is confirmed.
        /// </summary>
        void ConfirmPurchaseAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Runs when the popup is accepted, and applies the purchase for whichever category is
            // highlighted at that moment.
            switch (selections)
            {
                case ShopSelections.Upgrade:
                    {
                        // The chained assignment subtracts the price from the save's BlastPoints
                        // and copies the result into points; the price is read before the level is
                        // raised, so it matches the one checked in HandleInput.
                        points = ScreenManager.Saver.GetSave(name).BlastPoints -= upgdprices[maxType + 1];
                        maxType = ScreenManager.Saver.GetSave(name).MaxCannon += 1;
                        // Reloaded next-then-current so that uprice ends on the price of the newly
                        // offered upgrade.
                        nextupgdtex = LoadUpgradeTex(maxType+2);
                        upgdtex = LoadUpgradeTex(maxType+1);
                        break;
                    }
                case ShopSelections.BoardTexture:
                    {
                        // With board 7 and 300 points, 100 is taken, leaving 200, and board
                        // becomes 8.
                        points = ScreenManager.Saver.GetSave(name).BlastPoints -= texprices[board];
                        board = ScreenManager.Saver.gamesave.MaxTexture += 1;
                        nextboardtex = LoadNextTex(board + 1);
                        boardtex = LoadNextTex(board);
                        break;
                    }
                case ShopSelections.Powerup:
                    {

                        points = ScreenManager.Saver.GetSave(name).BlastPoints -= itemprices[maxItem + 1];
                        maxItem = ScreenManager.Saver.gamesave.MaxItem += 1;

                        nexitemtex = LoadItemTex(maxItem + 2);
                        itemtex = LoadItemTex(maxItem + 1);
                        break;
                    }
            }

            // Refreshes the displayed points, plays the coin sound and writes the save so the
            // purchase persists.
            spoints = points.ToString();
            purchase.Play(.7f, 0, 0);

            ScreenManager.Saver.Save();
        }
        #endregion

        #region Draw


        /// <summary>
        /// Draws the shop screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target,
                                               Color.CornflowerBlue, 0, 0);
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Vector2 menuPosition = new Vector2(600, 75);
            Vector2 menuIcon = new Vector2(260, 75);
            spriteBatch.Begin();

            // A fixed region of the tab texture is stretched over the whole 1280x720 screen.
            spriteBatch.Draw(tab, new Rectangle(0, 0, 1280, 720), new Rectangle(50, 170,770,360), Color.White);

            // Labels are stacked 100 pixels apart starting at y 75; the highlighted one moves 50
            // pixels right and is yellow while browsing or blue once chosen.
            for (int i = 0; i < selectionstrings.Length; i++)
            {
                Color color = Color.White;
                if ((int)selections == i)
                {
                    if (selectionmade)
                    {
                        color = Color.Blue;
                    }
                    else
                    {
                        color = Color.Yellow;
                    }
                    menuIcon.X += 50;
                }

                Vector2 origin = gameFont.MeasureString(selectionstrings[i]) / 2;

                // Each label is drawn twice, first in black at scale 1.1 and then in its colour at
                // scale 1, so a dark rim shows around the text.
                spriteBatch.DrawString(gameFont, selectionstrings[i], menuIcon-new Vector2(origin.X,0),
                    Color.Black, 0, origin, 1.1f, SpriteEffects.None, 0);

                spriteBatch.DrawString(gameFont, selectionstrings[i], menuIcon - new Vector2(origin.X, 0),
                    color, 0, origin, 1f, SpriteEffects.None, 0);

                // X is reset after every label so that only the highlighted entry is shifted.
                menuIcon.X = 260;
                menuIcon.Y += 100;
            }
            // After three labels menuIcon.Y is 375, so "Price" is drawn there and the price value
            // 75 pixels lower, at 450.
            spriteBatch.DrawString(gameFont, "Price", menuIcon, Color.Black);
            menuIcon.Y += 75;

            //draw the player name and blast points
            String text = name;
            spriteBatch.DrawString(gameFont, text, menuPosition, Color.Black);
            menuPosition.Y +=72;
            menuPosition.X += 64;
            spriteBatch.DrawString(gameFont, spoints, menuPosition, Color.Black);
            // The Purchase prompt and the A button glyph appear only while the screen is active
            // and nothing has been chosen yet.
            if (IsActive)
            {
                if (!selectionmade)
                {
                    text = "Purchase";
                    Vector2 textSize = gameFont.MeasureString(text);
                    spriteBatch.DrawString(gameFont, text, new Vector2(640 - textSize.X / 2, 580), Color.Red);
                    ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
                    ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A,
                        new Vector2(600 - textSize.X / 2,600));

                }
                // The preview of the following item is drawn first at 40% opacity so the current
                // item is drawn over it.
                switch (selections)
                {
                    case ShopSelections.Upgrade:
                        {
                            spriteBatch.Draw(nextupgdtex, new Vector2(820,360),null, 
                                new Color(Color.White, 0.4f), 0, new Vector2(256, 256), .4f, SpriteEffects.None, 0);

                            spriteBatch.Draw(upgdtex, new Rectangle(640, 360, 256, 256),
                                null, Color.White, 0, new Vector2(256, 256), SpriteEffects.None, 0);
                            spriteBatch.DrawString(gameFont, uprice, menuIcon, Color.Black);

                            break;
                        }
                    case ShopSelections.BoardTexture:
                        {
                            spriteBatch.Draw(nextboardtex, new Vector2(896, 360), null,
                                new Color(Color.White, 0.4f), 0, new Vector2(256, 256), .5f, SpriteEffects.None, 0);

                            spriteBatch.Draw(boardtex, new Rectangle(640, 360, 360, 360),
                                null, Color.White, 0, new Vector2(256, 256), SpriteEffects.None, 0);
                            spriteBatch.DrawString(gameFont, tprice, menuIcon, Color.Black);

                            break;
                        }
                    case ShopSelections.Powerup:
                        {
                            spriteBatch.Draw(nexitemtex, new Vector2(700, 360), null,
                                new Color(Color.White, 0.4f), 0, new Vector2(32, 32), .8f, SpriteEffects.None, 0);

                            spriteBatch.Draw(itemtex, new Rectangle(640, 360, 64, 64),
                                null, Color.White, 0, new Vector2(32, 32), SpriteEffects.None, 0);
                            spriteBatch.DrawString(gameFont, iprice, menuIcon, Color.Black);
                            break;
                        }
                }
            }
            spriteBatch.End();

            // Button glyphs are drawn only while this screen is active, after the sprite batch has
            // ended.
            if (IsActive)
                ScreenManager.Glyphs.Draw(gameTime);

            // If the game is transitioning on or off, fade it out to black.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        /// <summary>
        /// Returns the skin texture for index cur, whose asset name is the number itself, such as
        /// "Images/BoardTextures/7", and sets tprice; at 15 or more it returns the sold-out texture
        /// instead.
        /// </summary>
        Texture2D LoadNextTex(int cur)
        {
            if (cur >= maxavailtex)
            {
                tprice = "Sold Out";

                return content.Load<Texture2D>("Images/BoardTextures/soldout");
            }
            else
            {
                tprice = texprices[cur].ToString();

                return content.Load<Texture2D>("Images/BoardTextures/" + cur);
            }
        }
        /// <summary>
        /// Above 6 returns the sold-out texture and sets iprice to "Sold Out"; otherwise it maps
        /// the ItemType value to a file name, with health as the fallback, and sets iprice from the
        /// table.
        /// </summary>
        Texture2D LoadItemTex(int cur)
        {
            if (cur > 6)
            {
                iprice = "Sold Out";
                return content.Load<Texture2D>("Images/ItemTextures/soldout");
            }
            else
            {
                string itemfile;
                switch((ItemType)cur)
                {
                    case ItemType.Explosion:
                        {
                            itemfile = "explosion";
                            break;
                        }
                    case ItemType.Health:
                        {
                            itemfile = "health";
                            break;
                        }
                    case  ItemType.SuperBall:
                        {
                            itemfile = "superball";
                            break;
                        }
                    case ItemType.ColorChange:
                        {
                            itemfile = "colorchange";
                            break;
                        }
                    case ItemType.TripleShot:
                        {
                            itemfile = "triple";
                            break;
                        }
                    case ItemType.Repel:
                        {
                            itemfile = "repel";
                            break;
                        }
                    default:
                        {
                            itemfile = "health";
                            break;
                        }
                }

                iprice = itemprices[cur].ToString();
                return content.Load<Texture2D>("Images/ItemTextures/" + itemfile);
            }
        }

        /// <summary>
        /// Above 5 returns the sold-out texture from the board textures folder; otherwise it maps
        /// the CannonType value to an upgrade image, with upshield2 as the fallback, and sets
        /// uprice from the table.
        /// </summary>
        Texture2D LoadUpgradeTex(int cur)
        {
            if (cur > 5)
            {
                uprice = "Sold Out";
                return content.Load<Texture2D>("Images/BoardTextures/soldout");
            }
            else
            {
                string texfile;
                switch ((CannonType)cur)
                {
                    case CannonType.Rapid:
                        {
                            texfile = "uprapid";
                            break;
                        }
                    case CannonType.Shield2:
                        {
                            texfile = "upshield2";
                            break;
                        }
                    case CannonType.Power:
                        {
                            texfile = "uppower";
                            break;
                        }
                    case CannonType.Double:
                        {
                            texfile = "updouble";
                            break;
                        }
                    default:
                        {
                            texfile = "upshield2";
                            break;
                        }
                }

                uprice = upgdprices[cur].ToString();
                return content.Load<Texture2D>("Images/MenuTextures/" + texfile);
            }
        }

        /// <summary>
        /// Text for the purchase popup, chosen by ItemType value, with "No description" for any
        /// other value.
        /// </summary>
        string ItemDescription(int cur)
        {
            string retstr;
            switch((ItemType)cur)
            {
                case ItemType.Explosion:
                    {
                        retstr = "Shoots 8 balls of your color in outward direction";
                        break;
                    }
                case ItemType.Health:
                    {
                        retstr = "Restores 20 to your energy";
                        break;
                    }
                case  ItemType.SuperBall:
                    {
                        retstr = "Shoot a giant ball on your next shot";
                        break;
                    }
                case ItemType.ColorChange:
                    {
                        retstr = "Opponents next 5 shots will be of your color";
                        break;
                    }
                case ItemType.TripleShot:
                    {
                        retstr = "Next 7 shots will have 3 balls each";
                        break;
                    }
                case ItemType.Repel:
                    {
                        retstr = "Keeps spike ball away for 3 seconds";
                        break;
                    }
                default:
                    {
                        retstr = "No description";
                        break;
                    }
            }

            return retstr;
        }

        /// <summary>
        /// Popup text for an upgrade by CannonType value; the Rapid text has an embedded line break
        /// so it fits on two lines.
        /// </summary>
        string UpgradeDescription(int cur)
        {
            string retstr;
            switch ((CannonType)cur)
            {
                case CannonType.Rapid:
                    {
                        retstr = "Just hold the button to\nfire 5 shots per second";
                        break;
                    }
                case CannonType.Shield2:
                    {
                        retstr = "Protects you for 2 hits";
                        break;
                    }
                case CannonType.Power:
                    {
                        retstr = "Shoot with 1.5 times regular force";
                        break;
                    }
                case CannonType.Double:
                    {
                        retstr = "Fire 2 shots at once";
                        break;
                    }
                default:
                    {
                        retstr = "No description";
                        break;
                    }
            }

            return retstr;
        }
        #endregion
    }
}
