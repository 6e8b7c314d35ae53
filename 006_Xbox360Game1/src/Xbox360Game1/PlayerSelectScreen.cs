/*
 * Runs a four-slot lobby in which pads join, pick a cannon upgrade and a fire button, and mark
 * themselves ready before a match starts. The constructor fills every slot with CPU defaults and
 * sets the tab positions off-screen. LoadContent puts the controlling player in slot 0 with saved
 * settings and picks distinct tint colors. Update slides the four tabs into their quadrants, and
 * HandleInput ignores all input until they have settled. It then handles joins, per-slot choices
 * and readiness, and opens the next screen once all four slots count as ready, while Draw renders
 * tabs, text and glyphs from the same per-slot arrays indexed 0 to 3.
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
#endregion

namespace Xbox360Game1
{
    class PlayerSelectScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Created on the first LoadContent and reused after that; UnloadContent releases every
        /// asset loaded through it.
        /// </summary>
        ContentManager content;

        SpriteFont gameFont;
        Texture2D mpframe, pIndexTex, centerframe;

        /// <summary>
        /// Final top-left corner of each 640x360 tab, one per quadrant of the 1280x720 screen; the
        /// tabs are animated toward these.
        /// </summary>
        Vector2[] setPositions;
        /// <summary>
        /// Current animated tab corners; they start one full tab width and height outside the
        /// screen, and Update moves them onto setPositions.
        /// </summary>
        Vector2[] tabPositions;
        /// <summary>
        /// Anchor for each slot's name text, icons and glyphs, offset from the slot's final tab
        /// corner.
        /// </summary>
        Vector2[] textPositions;

        /// <summary>
        /// Pad assigned to each slot; null means no pad has joined that slot.
        /// </summary>
        PlayerIndex?[] players;

        /// <summary>
        /// Selected cannon type per slot, stepped between None and maxType by menu up and down.
        /// </summary>
        CannonType[] cans;
        /// <summary>
        /// Highest cannon type each slot may cycle to; read from a signed-in gamer's save,
        /// otherwise Shield1.
        /// </summary>
        CannonType[] maxType;
        /// <summary>
        /// Fire button per slot; written back to a signed-in gamer's save whenever it changes.
        /// </summary>
        Buttons[] fire;
        Color[] colors;
        Color[] colorChoices;
        string[] names;

        /// <summary>
        /// maxcolor limits SetColors to the first eight entries of colorChoices, so the last four
        /// of the twelve are never picked there.
        /// </summary>
        int maxcolor = 8, maxColors = 12;

        SoundEffect select;

        Texture2D[] upgrades;

        /// <summary>
        /// Indexed by PlayerIndex, not by slot; it marks pads that already hold a slot so the same
        /// pad cannot join twice.
        /// </summary>
        bool[] usedIndex;

        /// <summary>
        /// Per-slot readiness; the start check needs all four true, so open slots 2 and 3 stay true
        /// while slots 0 and 1 are cleared in LoadContent.
        /// </summary>
        bool[] ready;

        string readytxt, canceltxt, backtxt;

        /// <summary>
        /// Set once every tab has reached its place and never cleared; input and most drawing wait
        /// for it.
        /// </summary>
        bool tabsSet;

        /// <summary>
        /// Number of joined pads, starting at 1 for the controlling player; in trial mode a further
        /// join is refused once it reaches 2.
        /// </summary>
        int pjoined;

        #endregion

        #region Initialization


        public PlayerSelectScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            cans = new CannonType[4];
            fire = new Buttons[4];
            ready = new bool[4];

            maxType = new CannonType[4];
            names = new string[4];
            colors = new Color[4];
            upgrades = new Texture2D[6];

            // Open slots default to a CPU name, fire button A and ready, so they never block the
            // all-ready check; Next(2) gives cannon value 0 or 1.
            for (int i = 0; i < 4; i++)
            {
                cans[i] = (CannonType)new Random().Next(2);
                fire[i] = Buttons.A;
                names[i] = "CPU " + (i + 1);
                ready[i] = true;
            }
            readytxt = "Ready";
            canceltxt = "Cancel";
            backtxt = "Back";
            setPositions = new Vector2[4];
            textPositions = new Vector2[4];

            //bottom left
            setPositions[0] = new Vector2(0, 360);
            // Text anchors sit inside the tab; for the bottom-left slot, (0, 360) + (100, 40)
            // gives (100, 400).
            textPositions[0] = new Vector2(100, 40) + setPositions[0];

            //top right
            setPositions[1] = new Vector2(640, 0);
            textPositions[1] = new Vector2(180, 130) + setPositions[1];

            //top left
            setPositions[2] = new Vector2(0,0);
            textPositions[2] = new Vector2(100,130) + setPositions[2];

            //bottom right
            setPositions[3] = new Vector2(640, 360);
            textPositions[3] = new Vector2(180, 40) + setPositions[3];

            // Each start point is the final corner moved one more tab size (640, 360) outward
            // along the diagonal, so all four tabs travel the same 734.3 pixels.
            tabPositions = new Vector2[4];

            //bottom left
            tabPositions[0] = new Vector2(-640,720);
            //top right
            tabPositions[1] = new Vector2(1280, -360);
            //top left
            tabPositions[2] = new Vector2(-640, -360);
            //bottom right
            tabPositions[3] = new Vector2(1280, 720);

            tabsSet = false;

            // The controlling player counts as joined from the start.
            pjoined = 1;

            colorChoices = new Color[maxColors];

            colorChoices[0] = Color.Lime;
            colorChoices[1] = Color.Yellow;
            colorChoices[2] = Color.Blue;
            colorChoices[3] = Color.Red;
            colorChoices[4] = Color.Purple;
            colorChoices[5] = Color.Chocolate;
            colorChoices[6] = Color.Violet;
            colorChoices[7] = Color.DarkOrange;
            colorChoices[8] = Color.SteelBlue;
            colorChoices[9] = Color.HotPink;
            colorChoices[10] = Color.White;
            colorChoices[11] = Color.DarkGreen;
        }

        
        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            gameFont = content.Load<SpriteFont>("Fonts/menufont");

            mpframe = content.Load<Texture2D>("Images/MenuTextures/mpframe");
            pIndexTex = content.Load<Texture2D>("Images/MenuTextures/playerindex");

            centerframe = content.Load<Texture2D>("Images/MenuTextures/centerframe");

            upgrades[0] = content.Load<Texture2D>("Images/MenuTextures/supnone");
            upgrades[1] = content.Load<Texture2D>("Images/MenuTextures/supshield1");
            upgrades[2] = content.Load<Texture2D>("Images/MenuTextures/suprapid");
            upgrades[3] = content.Load<Texture2D>("Images/MenuTextures/supshield2");
            upgrades[4] = content.Load<Texture2D>("Images/MenuTextures/suppower");
            upgrades[5] = content.Load<Texture2D>("Images/MenuTextures/supdouble");

            // Slot 0's color is picked first, and the others are then kept distinct from it.
            SetColors();

            System.Threading.Thread.Sleep(1000);

            // Slot 0 always belongs to the controlling player, so ControllingPlayer must be set;
            // its .Value throws on null.
            players = new PlayerIndex?[4];
            players[0] = ControllingPlayer;

            // A signed-in profile gets a save entry on its first visit and then supplies its
            // stored fire button and highest cannon; the gamertag is the save key.
            if (Gamer.SignedInGamers[ControllingPlayer.Value] != null)
            {
                if (ScreenManager.Saver.GetSave(Gamer.SignedInGamers[ControllingPlayer.Value].Gamertag) == null)
                {
                    ScreenManager.Saver.AddPlayer(Gamer.SignedInGamers[ControllingPlayer.Value].Gamertag);
                }

                fire[0] = (Buttons)ScreenManager.Saver.GetSave(Gamer.SignedInGamers[ControllingPlayer.Value].Gamertag).FireButton;
                maxType[0] = (CannonType)ScreenManager.Saver.GetSave(Gamer.SignedInGamers[ControllingPlayer.Value].Gamertag).MaxCannon;
                names[0] = Gamer.SignedInGamers[ControllingPlayer.Value].Gamertag;
            }
            else
            {
                fire[0] = Buttons.A;
                maxType[0] = CannonType.Shield1;
                names[0] = "Player 1";
            }

            // Keeping slot 1 not ready means the lobby cannot start until a second pad joins it
            // and presses Start, since joins fill the lowest open slot.
            cans[0] = CannonType.None;
            ready[0] = false;
            ready[1] = false;

            // Cleared here; Update marks the pads of filled slots on each pass.
            usedIndex = new bool[4];

            for (int i = 0; i < 4; i++)
            {
                usedIndex[i] = false;
            }

            select = content.Load<SoundEffect>("Audio/Sounds/button-17");

            // Makes the game loop treat the time spent loading, including the one-second sleep, as
            // not elapsed, so the next update does not try to catch up.
            ScreenManager.Game.ResetElapsedTime();
        }

        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Frees every asset loaded through this screen's own manager.
            content.Unload();
        }
        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                Vector2 dif = Vector2.Zero;
                // Counts the tabs that are in place on this pass; a settled tab stays at distance
                // zero and is counted again on every pass.
                int ftset = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (players[i] != null)
                    {
                        // Re-marked each pass, so the join check in HandleInput also rejects slot
                        // 0's pad, which never went through a join.
                        usedIndex[(int)players[i]] = true;
                        // Presence is only set for gamers signed in to Live.
                        if (Gamer.SignedInGamers[players[i].Value] != null && Gamer.SignedInGamers[players[i].Value].IsSignedInToLive)
                        {
                            Gamer.SignedInGamers[players[i].Value].Presence.PresenceMode = GamerPresenceMode.WaitingForPlayers;
                        }
                    }

                    if (!tabsSet)
                    {
                        dif = setPositions[i] - tabPositions[i];
                        // Moves 5 pixels per update along a straight line; for 734.3 pixels, 4.3
                        // remain after 146 steps, step 147 overshoots by 0.7, and update 148 snaps
                        // the tab to its target.
                        if (dif.Length() >= 2)
                        {
                            dif.Normalize();
                            dif *= 5;
                            tabPositions[i] += dif;
                        }
                        else
                        {
                            tabPositions[i] = setPositions[i];
                            ftset++;
                        }
                    }
                }
                // The screen is marked settled only when all four tabs are in place in the same
                // pass.
                if (ftset >= 4)
                {
                    tabsSet = true;
                }
            }

        }


        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Input is ignored while the tabs are still sliding, including Back.
            if (!tabsSet)
            {
                return;
            }

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            int readyTotal = 0;
            // Captured before this frame's input, so a Back press that un-readies slot 0 does not
            // also leave the screen in the same frame.
            bool backReady = ready[0];
            // 5 lies outside 0..3 and means that no one joined this frame.
            int newPlayer = 5;

            PlayerIndex incomingPlayerIndex;
            // A press of A from any pad (null filter) tries to join, and the pad it came from is
            // reported in incomingPlayerIndex.
            if (input.IsNewButtonPress(Buttons.A, null, out incomingPlayerIndex))
            {
                // In trial mode only two pads may take part; a third A press opens the upsell
                // screen instead.
                if (Guide.IsTrialMode && pjoined >= 2)
                {
                    ScreenManager.AddScreen(new UpsellScreen(true, "Back", false, "", "mpupsell"), incomingPlayerIndex);
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        // Joins fill the lowest open slot; a pad that already holds a slot is
                        // rejected by usedIndex, so its A press is read only as a fire-button
                        // choice below.
                        if (players[i] == null && !usedIndex[(int)incomingPlayerIndex])
                        {

                            players[i] = incomingPlayerIndex;
                            usedIndex[(int)incomingPlayerIndex] = true;

                            // A signed-in joiner gets a save created if it has none, then loads
                            // its highest cannon and fire button; guests get the defaults.
                            if (Gamer.SignedInGamers[incomingPlayerIndex] != null)
                            {
                                names[i] = Gamer.SignedInGamers[incomingPlayerIndex].Gamertag;

                                if (ScreenManager.Saver.GetSave(names[i]) == null)
                                {
                                    ScreenManager.Saver.AddPlayer(names[i]);
                                }

                                maxType[i] = (CannonType)ScreenManager.Saver.GetSave(names[i]).MaxCannon;
                                fire[i] = (Buttons)ScreenManager.Saver.GetSave(names[i]).FireButton;
                            }
                            else
                            {
                                names[i] = "Player " + (i + 1);
                                maxType[i] = CannonType.Shield1;
                                fire[i] = Buttons.A;
                            }
                            // The joiner must press Start itself; setting newPlayer blocks
                            // fire-button reading for every slot this frame, so the joining A
                            // press is not taken as a fire choice.
                            ready[i] = false;
                            newPlayer = i;
                            pjoined++;
                            break;
                        }
                    }
                }
            }

            for (int i = 0; i < 4; i++)
            {
                if (players[i] != null && !ready[i])
                {
                    // Down steps to the next cannon type and wraps past maxType to None, and Up
                    // does the reverse; with maxType Shield1, Down from Shield1 gives None and Up
                    // from None gives Shield1.
                    if (input.IsMenuDown(players[i]))
                    {
                        cans[i]++;
                        if (cans[i] > maxType[i])
                        {
                            cans[i] = CannonType.None;
                        }
                        select.Play(0.3f, 0, 0);
                    }
                    else if (input.IsMenuUp(players[i]))
                    {
                        cans[i]--;
                        if (cans[i] < CannonType.None)
                        {
                            cans[i] = maxType[i];
                        }
                        select.Play(0.3f, 0, 0);
                    }

                    // Skipped for every slot on any frame in which someone joined.
                    if (newPlayer == 5)
                    {
                        // GetFireButton returns Back when no fire button was newly pressed; Back
                        // has no case below, so the stored button stays.
                        Buttons input2 = GetFireButton(input, i);

                        switch (input2)
                        {
                            case Buttons.A:
                            case Buttons.B:
                            case Buttons.X:
                            case Buttons.Y:
                            case Buttons.LeftShoulder:
                            case Buttons.LeftTrigger:
                            case Buttons.RightShoulder:
                            case Buttons.RightTrigger:
                                fire[i] = input2;

                                // Only signed-in gamers have a save keyed by names[i] to write to.
                                if (Gamer.SignedInGamers[players[i].Value] != null)
                                {
                                    ScreenManager.Saver.GetSave(names[i]).FireButton = (int)fire[i];
                                }
                                select.Play(0.3f, 0, 0);
                                break;
                        }
                    }

                    // Start locks the slot's choices; while the slot is ready, only Back is read
                    // for it.
                    if (input.IsNewButtonPress(Buttons.Start, players[i], out incomingPlayerIndex))
                    {
                        ready[i] = true;
                    }
                }
                else if (players[i] != null && ready[i])
                {
                    if (input.IsNewButtonPress(Buttons.Back, players[i], out incomingPlayerIndex))
                    {
                        ready[i] = false;
                    }
                }
                // Open slots 2 and 3 keep their true from the constructor, so they count as ready.
                if (ready[i])
                {
                    readyTotal++;
                }
            }
            // Reached only when slots 0 and 1 are filled and ready and any pad that joined slot 2
            // or 3 is ready too.
            if (readyTotal >= 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (players[i] != null && Gamer.SignedInGamers[players[i].Value] != null && Gamer.SignedInGamers[players[i].Value].IsSignedInToLive)
                    {
                        Gamer.SignedInGamers[players[i].Value].Presence.PresenceMode = GamerPresenceMode.Multiplayer;
                    }
                }

                // Trial mode goes straight to a board with random arguments in 1..3 and 1..4 and
                // medium AI; the full game first opens the sudden-death screen and hands it the
                // same per-slot arrays.
                if (Guide.IsTrialMode)
                {
                    LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new GameScreen[] {new GameBoardScreen(ScreenManager, players, 
                        ScreenManager.Random.Next(3) + 1, ScreenManager.Random.Next(4) + 1, cans, fire, colors, AIDifficulty.Medium, true, false)});
                }
                else
                {
                    ScreenManager.AddScreen(new SuddenDeathSelectScreen(players, cans, fire, colors), ControllingPlayer);
                }
            }

            // Only the controlling pad can leave, and only while slot 0 was not ready at the start
            // of the frame.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out incomingPlayerIndex) && !backReady)
            {
                // Stops and resets the shared background effects before the title screen loads.
                ScreenManager.ActivatePhysics = false;
                ScreenManager.BallManager.Reset();
                ScreenManager.StarManager.Reset();
                LoadingScreen.Load(ScreenManager, false, null, new GameScreen[] { new BackgroundScreen(),
                                                               new TitleScreen() });
            }
        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            for (int i = 0; i < 4; i++)
            {
                // Each tab is drawn at its current animated corner, tinted with its slot color, so
                // the tabs slide in already colored.
                spriteBatch.Draw(mpframe, new Rectangle((int)tabPositions[i].X, (int)tabPositions[i].Y, 640, 360), colors[i]);
            }

            // Centered on the screen: (640 - 143, 360 - 148) gives (497, 212), at 296x296.
            spriteBatch.Draw(centerframe, new Rectangle((1280 / 2) - 143, (720 / 2) - 148, 296, 296), Color.White);

            for (int i = 0; i < 4; i++)
            {
                // Slot text and icons appear only after the tabs have settled.
                if (tabsSet)
                {
                    string txt;
                    Vector2 pos;
                    if (players[i] != null)
                    {
                        // A ready slot shows its name with Ready below it; otherwise the upgrade
                        // icon is drawn later, or the cannon type name is shown if the texture
                        // slot is null. The int cast indexes upgrades, so cannon values must be 0
                        // to 5.
                        txt = names[i] +
                            (ready[i] ? "\n\n          Ready" :
                            upgrades[(int)cans[i]] == null ? "\n\n\n" + cans[i].ToString() : "");

                        Vector2 readyPos = Vector2.Zero;
                        // Screen position of the Ready/Cancel label for each slot; for slot 0 this
                        // is (540, 615).
                        switch (i)
                        {
                            //bottom left
                            case 0:
                                readyPos = new Vector2(60 + 480, 50 + 540+ 25);
                                break;
                            //top right
                            case 1:
                                readyPos = new Vector2(180 + 560, 50+540 - 495);
                                break;
                            //top left
                            case 2:
                                readyPos = new Vector2(60 + 480, 50+540 - 495);
                                break;
                            //bottom right
                            case 3:
                                readyPos = new Vector2(180 + 560, 50+540 + 25);
                                break;
                        }
                        // The label says what the Start or Back glyph drawn beside it will do:
                        // Ready before Start, Cancel once the slot is ready.
                        spriteBatch.DrawString(gameFont, ready[i] ? canceltxt : readytxt, readyPos, Color.Black);

                        if (!ready[i] && upgrades[(int)cans[i]] != null)
                        {
                            // Half-size icon centered 80, 120 from the text anchor, because the
                            // origin is the texture's center.
                            spriteBatch.Draw(upgrades[(int)cans[i]], new Vector2(80, 120) + textPositions[i], null, Color.White, 0.0f,
                                new Vector2(upgrades[(int)cans[i]].Width / 2, upgrades[(int)cans[i]].Height / 2), 0.5f,
                                SpriteEffects.None, 0.0f);
                        }
                        pos = textPositions[i];

                        SpriteEffects e = SpriteEffects.None;
                        float rot = 0.0f;
                        // One player-index texture serves all pads: Two is mirrored horizontally,
                        // Three vertically and Four turned half a turn, while One is drawn
                        // unchanged; the center origin keeps each change in place.
                        switch ((PlayerIndex)players[i])
                        {
                            case PlayerIndex.Two:
                                e = SpriteEffects.FlipHorizontally;
                                break;
                            case PlayerIndex.Three:
                                e = SpriteEffects.FlipVertically;
                                break;
                            case PlayerIndex.Four:
                                rot = (float)Math.PI;
                                break;
                        }
                        spriteBatch.Draw(pIndexTex, textPositions[i] + new Vector2(256, 16), null, Color.White, rot, new Vector2(pIndexTex.Width / 2, pIndexTex.Height / 2), 1.0f, e, 0.0f);
                    }
                    else
                    {
                        txt = "Join";
                        // An open slot shows Join near the middle of its tab, and the A glyph is
                        // drawn later at the tab center (320, 180).
                        pos = tabPositions[i] + new Vector2(290, 220);
                    }
                    spriteBatch.DrawString(gameFont, txt, pos, Color.Black);
                }
            }
            spriteBatch.DrawString(gameFont, "Press up or down\nto select upgrade", new Vector2(530, 250), Color.Black);
            spriteBatch.DrawString(gameFont, "Press your desired\nfire button", new Vector2(530, 350), Color.Black);

            // The Back hint appears only while slot 0 is not ready, which matches when HandleInput
            // allows leaving.
            if (tabsSet && !ready[0])
            {
                spriteBatch.DrawString(gameFont, backtxt, new Vector2(180, 615), Color.Black);
            }
            spriteBatch.End();


            // Glyphs are drawn after spriteBatch.End through their own Draw call.
            if (tabsSet && !ready[0])
            {
                ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.Back, true);
                ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.Back, new Vector2(140, 620));
                ScreenManager.Glyphs.Draw(gameTime);
            }

            if (tabsSet)
            {
                Vector2 playStart = Vector2.Zero;
                for (int i = 0; i < 4; i++)
                {
                    if (players[i] == null)
                    {
                        // Each glyph is moved and then drawn at once, so one glyph type can appear
                        // in several slots in the same frame.
                        ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
                        ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A, tabPositions[i] + new Vector2(320, 180));
                        ScreenManager.Glyphs.Draw(gameTime);
                    }
                    else
                    {
                        // playStart puts the Start or Back glyph beside the slot's label; for slot
                        // 1, 30 + 30 + 370 + 45 - 375 gives (700, 100), next to the label at (740,
                        // 95).
                        switch (i)
                        {
                            //bottom left
                            case 0:
                                playStart = new Vector2(20 + 480, 615 + 25 - 20);
                                break;
                            //top right
                            case 1:
                                playStart = new Vector2(220 + 480, 30 + 30 + 370 + 45 - 375);
                                break;
                            //top left
                            case 2:
                                playStart = new Vector2(20 + 480, 30 + 30 + 370 + 45 - 375);
                                break;
                            //bottom right
                            case 3:
                                playStart = new Vector2(220 + 480, 615 + 25 - 20);
                                break;
                        }
                        // A slot that is not ready shows Start plus its chosen fire button, and a
                        // ready slot shows Back to cancel.
                        if (!ready[i])
                        {
                            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.Start, true);
                            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.Start, playStart);
                            DrawPlayerButton(i, gameTime);
                        }
                        else
                        {
                            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.Back, true);
                            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.Back, playStart);
                            ScreenManager.Glyphs.Draw(gameTime);
                        }
                    }
                }
            }

            // If the game is transitioning on or off, fade it out to black.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        #endregion

        #region Helper Functions
        /// <summary>
        /// Slot 0 takes any of the first maxcolor choices, and each later slot keeps drawing until
        /// its color differs from every earlier slot, so the four tints are distinct.
        /// </summary>
        private void SetColors()
        {
            colors[0] = colorChoices[ScreenManager.Random.Next(maxcolor)];
            for (int i = 1; i < 4; i++)
            {
                SetColors(i);
            }
        }

        private void SetColors(int index)
        {
            bool search = true;
            int newColor = -1;
            while (search)
            {
                // Retries random draws among eight colors; at most three are already taken, so
                // each draw succeeds with a chance of at least 5/8.
                newColor = ScreenManager.Random.Next(maxcolor);
                bool foundSimilar = false;
                for (int j = 0; j < index; j++)
                {
                    if (colorChoices[newColor] == colors[j])
                    {
                        foundSimilar = true;
                        break;
                    }
                }
                if (!foundSimilar)
                {
                    search = false;
                    break;
                }
            }
            colors[index] = colorChoices[newColor];
        }


        /// <summary>
        /// Shows the slot's fire button as a glyph below the player-index icon; shoulder and
        /// trigger glyphs use 0.8 scale, and A is used for any button not listed.
        /// </summary>
        private void DrawPlayerButton(int index, GameTime gameTime)
        {
            XBOXButtonGlyphs buttonType = XBOXButtonGlyphs.A;
            float buttonScale = 1.0f;
            switch (fire[index])
            {
                case Buttons.B:
                    buttonType = XBOXButtonGlyphs.B;
                    break;
                case Buttons.X:
                    buttonType = XBOXButtonGlyphs.X;
                    break;
                case Buttons.Y:
                    buttonType = XBOXButtonGlyphs.Y;
                    break;
                case Buttons.RightShoulder:
                    buttonType = XBOXButtonGlyphs.RS;
                    buttonScale = 0.8f;
                    break;
                case Buttons.RightTrigger:
                    buttonType = XBOXButtonGlyphs.RT;
                    buttonScale = 0.8f;
                    break;
                case Buttons.LeftShoulder:
                    buttonType = XBOXButtonGlyphs.LS;
                    buttonScale = 0.8f;
                    break;
                case Buttons.LeftTrigger:
                    buttonType = XBOXButtonGlyphs.LT;
                    buttonScale = 0.8f;
                    break;
            }

            ScreenManager.Glyphs.SetButtonState(buttonType, true);
            ScreenManager.Glyphs.MoveButtonTo(buttonType, textPositions[index] + new Vector2(256, 140));
            ScreenManager.Glyphs.SetButtonScale(buttonType, buttonScale);
            ScreenManager.Glyphs.Draw(gameTime);
        }

        /// <summary>
        /// Checks only the slot's own pad, whose slot must be filled, for a new press in the fixed
        /// order A, B, X, Y, LS, LT, RS, RT and returns the first one found. With none, it returns
        /// Back as a no-choice marker, never the stored fire[index].
        /// </summary>
        private Buttons GetFireButton(InputState input, int index)
        {
            Buttons result = fire[index];
            PlayerIndex incomingPlayer;
            
            if (input.IsNewButtonPress(Buttons.A, players[index].Value,out incomingPlayer))
            {
                result = Buttons.A;
                return result;
            }
            if (input.IsNewButtonPress(Buttons.B, players[index].Value, out incomingPlayer))
            {
                result = Buttons.B;
                return result;
            }
            if (input.IsNewButtonPress(Buttons.X, players[index].Value, out incomingPlayer))
            {
                result = Buttons.X;
                return result;
            }
            if (input.IsNewButtonPress(Buttons.Y, players[index].Value, out incomingPlayer))
            {
                result = Buttons.Y;
                return result;
            }
            if (input.IsNewButtonPress(Buttons.LeftShoulder, players[index].Value, out incomingPlayer))
            {
                result = Buttons.LeftShoulder;
                return result;
            }
            if (input.IsNewButtonPress(Buttons.LeftTrigger, players[index].Value, out incomingPlayer))
            {
                result = Buttons.LeftTrigger;
                return result;
            }
            if (input.IsNewButtonPress(Buttons.RightShoulder, players[index].Value, out incomingPlayer))
            {
                result = Buttons.RightShoulder;
                return result;
            }
            if (input.IsNewButtonPress(Buttons.RightTrigger, players[index].Value, out incomingPlayer))
            {
                result = Buttons.RightTrigger;
                return result;
            }
            return Buttons.Back;
        }
        #endregion
    }
}
