/*
 * Runs the setup menu for a single-player match. The controlling pad browses six entries (arena,
 * difficulty, upgrade, fire button, colour, start), arms one with A, changes its value with the
 * left stick and leaves it with B. LoadContent fills four per-slot arrays. Slot 0 gets the
 * signed-in profile's saved fire button and limits when a gamer is signed in, and slots 1 to 3 get
 * random cannon types. HandleInput writes the selections and selectionmade state, and Draw reads
 * it to pick the highlight, the hint line and the detail panel. Choosing Start gives all four
 * slots distinct colours and passes the arrays to a new GameBoardScreen through the loading
 * screen, while Back returns to the title screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Threading;

namespace Xbox360Game1
{
    /// <summary>
    /// Holds the choices for four player slots in parallel arrays indexed 0 to 3. Slot 0 is the
    /// player on the controlling pad, and slots 1 to 3 are filled without input.
    /// </summary>
    class SinglePlayerSetupScreen : GameScreen
    {
        #region fields
        /// <summary>
        /// Created on first load and unloaded in UnloadContent, so every asset loaded through it
        /// lives only as long as this screen.
        /// </summary>
        ContentManager content;
        SpriteFont gameFont;

        Texture2D tab;
        Texture2D indeximage;
        Texture2D colorframe;
        /// <summary>
        /// Together with indexrotation, chosen in LoadContent from the controlling pad's index so
        /// one image can mark any of the four pads.
        /// </summary>
        SpriteEffects indexeffect;
        float indexrotation;
        /// <summary>
        /// Centre of the index image, used as its draw origin so that a rotation by Pi turns it in
        /// place rather than around a corner.
        /// </summary>
        Vector2 indexcenter;

        Vector2 tabPosition;
        #endregion
        #region variables
        /// <summary>
        /// One nullable pad index per slot; only slot 0 is ever assigned, and the other three stay
        /// null.
        /// </summary>
        PlayerIndex?[] players;
        /// <summary>
        /// Cannon type per slot. Slot 0 is what the player edits under Upgrade, and its integer
        /// value also indexes the upgrades textures in Draw.
        /// </summary>
        CannonType[] cans;
        /// <summary>
        /// Fire button per slot. Slot 0 comes from the profile save or defaults to A, and it
        /// changes when a new button is pressed on the Fire entry.
        /// </summary>
        Buttons[] fire;
        /// <summary>
        /// Final colour per slot, filled only by SetColors when the game is started.
        /// </summary>
        Color[] colors;
        /// <summary>
        /// Parallel to colorStrings: the name at an index labels the colour at the same index.
        /// </summary>
        Color[] colorChoices;
        string[] colorStrings;
        /// <summary>
        /// Arena index kept in 0 to 2 by wrapping, matching the three board textures; it is handed
        /// on as board + 1.
        /// </summary>
        int board;
        /// <summary>
        /// Index into colorChoices for slot 0, kept between 0 and maxcolor - 1 by the wrapping in
        /// HandleInput.
        /// </summary>
        int curColor;
        Texture2D[] boards;
        Texture2D[] upgrades;

        /// <summary>
        /// Highest upgrade the player can cycle to; a signed-in profile's MaxCannon replaces it.
        /// </summary>
        CannonType maxType = CannonType.Shield1;
        int maxColors = 12;
        /// <summary>
        /// How many colour choices are offered, both for cycling and for the random picks in
        /// SetColors. It starts at 8 and is replaced by a signed-in profile's MaxColors, so it must
        /// not exceed maxColors or the table lookups go out of range.
        /// </summary>
        int maxcolor = 8;
        AIDifficulty difficulty = AIDifficulty.Medium;

        SoundEffect select;
        /// <summary>
        /// False while the pad moves between entries, true while the highlighted entry is armed for
        /// editing with the left stick.
        /// </summary>
        bool selectionmade;

        /// <summary>
        /// Highlighted entry; it starts at Board, the first enum value.
        /// </summary>
        SetupSelections selections;
        /// <summary>
        /// Drawn in index order and highlighted by casting selections to int, so index i must name
        /// the SetupSelections value i.
        /// </summary>
        string[] selectionstrings;

        private string name;
        #endregion
        /// <summary>
        /// Sizes the per-slot arrays for four slots and fills the labels and colour tables; no
        /// content is touched until LoadContent.
        /// </summary>
        public SinglePlayerSetupScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            cans = new CannonType[4];
            fire = new Buttons[4];
            boards = new Texture2D[3];
            colors = new Color[4];
            upgrades = new Texture2D[6];

            selectionstrings = new string[6];
            selectionstrings[0] = "Arena Shape";
            selectionstrings[1] = "Difficulty";
            selectionstrings[2] = "Upgrade";
            selectionstrings[3] = "Fire Button";
            selectionstrings[4] = "Color";
            selectionstrings[5] = "Start";

            #region set up colors
            // Twelve named colours, of which Draw and SetColors only reach the first maxcolor.
            colorChoices = new Color[maxColors];
            colorStrings = new string[maxColors];

            colorChoices[0] = Color.Lime;
            colorStrings[0] = "Lime";
            colorChoices[1] = Color.Yellow;
            colorStrings[1] = "Yellow";
            colorChoices[2] = Color.Blue;
            colorStrings[2] = "Blue";
            colorChoices[3] = Color.Red;
            colorStrings[3] = "Red";
            colorChoices[4] = Color.Purple;
            colorStrings[4] = "Purple";
            colorChoices[5] = Color.Chocolate;
            colorStrings[5] = "Brown";
            colorChoices[6] = Color.Violet;
            colorStrings[6] = "Violet";
            colorChoices[7] = Color.DarkOrange;
            colorStrings[7] = "Orange";
            colorChoices[8] = Color.SteelBlue;
            colorStrings[8] = "Steel Blue";
            colorChoices[9] = Color.HotPink;
            colorStrings[9] = "Hot Pink";
            colorChoices[10] = Color.White;
            colorStrings[10] = "White";
            colorChoices[11] = Color.DarkGreen;
            colorStrings[11] = "Dark Green";
            #endregion
        }

        /// <summary>
        /// Loads assets, seeds slots 1 to 3, orients the pad marker and reads the signed-in gamer's
        /// save. ControllingPlayer must be set before this runs.
        /// </summary>
        public override void LoadContent()
        {
            #region load content
            // Reuses the manager if LoadContent runs again instead of creating a second one.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            gameFont = content.Load<SpriteFont>("Fonts/menufont");
            tab = content.Load<Texture2D>("Images/AwardTextures/startingframe");
            indeximage = content.Load<Texture2D>("Images/MenuTextures/playerindex");
            colorframe = content.Load<Texture2D>("Images/MenuTextures/mpframe");
            // Integer division happens before the conversion to float, so an odd size rounds down:
            // a width of 65 gives an X of 32.
            indexcenter = new Vector2(indeximage.Width / 2, indeximage.Height / 2);

            #region upgrades
            upgrades[0] = content.Load<Texture2D>("Images/MenuTextures/upnone");
            upgrades[1] = content.Load<Texture2D>("Images/MenuTextures/upshield1");
            upgrades[2] = content.Load<Texture2D>("Images/MenuTextures/uprapid");
            upgrades[3] = content.Load<Texture2D>("Images/MenuTextures/upshield2");
            upgrades[4] = content.Load<Texture2D>("Images/MenuTextures/uppower");
            upgrades[5] = content.Load<Texture2D>("Images/MenuTextures/updouble");
            #endregion

            #region boards
            string string1 = "";
            // Loads board0, board1 and board2 into boards[0] to boards[2], the same range that
            // board wraps within.
            for (int i = 0; i < 3; i++)
            {
                string1 = "Images/MenuTextures/board" + i;
                boards[i] = content.Load<Texture2D>(string1);
            }
            #endregion

            // Slots 1 to 3 get one of the first three CannonType values (Next(3) yields 0, 1 or 2)
            // and fire on A; slot 0 is set further down.
            for (int i = 1; i < 4; i++)
            {
                cans[i] = (CannonType)ScreenManager.Random.Next(3);
                fire[i] = Buttons.A;
            }

            #endregion

            // Blocks the calling thread for one second before the rest of the setup runs.
            Thread.Sleep(1000);

            players = new PlayerIndex?[4];
            // ControllingPlayer.Value here, and throughout HandleInput, throws if no controlling
            // player was given to the screen.
            players[0] = ControllingPlayer;

            // Pad Two flips the marker horizontally, Three flips it vertically and Four turns it
            // half a turn, so one texture serves every pad.
            switch (players[0].Value)
            {
                case PlayerIndex.One:
                    indexeffect = SpriteEffects.None;
                    indexrotation = 0;
                    break;
                case PlayerIndex.Two:
                    indexeffect = SpriteEffects.FlipHorizontally;
                    indexrotation = 0;
                    break;
                case PlayerIndex.Three:
                    indexeffect = SpriteEffects.FlipVertically;
                    indexrotation = 0;
                    break;
                case PlayerIndex.Four:
                    indexeffect = SpriteEffects.None;
                    indexrotation = MathHelper.Pi;
                    break;
            }

            // A signed-in gamer's save, looked up by gamertag, supplies the fire button, the
            // upgrade limit and the colour limit.
            if (SignedInGamer.SignedInGamers[ControllingPlayer.Value] != null)
            {
                name = SignedInGamer.SignedInGamers[ControllingPlayer.Value].Gamertag;
                fire[0] = (Buttons)ScreenManager.Saver.GetSave(name).FireButton;
                maxType = (CannonType)ScreenManager.Saver.GetSave(name).MaxCannon;
                maxcolor = ScreenManager.Saver.GetSave(name).MaxColors;
            }
            else
            {
                // Without a profile the defaults apply, and maxcolor keeps its starting value of
                // 8.
                name = "Player 1";
                fire[0] = Buttons.A;
                maxType = CannonType.Shield1;
            }
            // The player starts with no upgrade whatever the save allows; the limit only bounds
            // later cycling.
            cans[0] = CannonType.None;
            select = content.Load<SoundEffect>("Audio/Sounds/button-17");

            tabPosition = new Vector2((ScreenManager.GraphicsDevice.Viewport.Width / 3), ScreenManager.GraphicsDevice.Viewport.Height);
            // Resets the game clock so the time spent loading, including the one-second sleep, is
            // not fed into the next update as one long frame.
            ScreenManager.Game.ResetElapsedTime();
        }

        public override void UnloadContent()
        {
            // Releases everything loaded through this screen's own content manager.
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                if (tabPosition.Y > ScreenManager.GraphicsDevice.Viewport.Height / 5) tabPosition.Y -= 2;

                // While this screen is active and the gamer is signed in to Live, their presence
                // is set to creating a single level on every update.
                if (SignedInGamer.SignedInGamers[ControllingPlayer.Value] != null)
                {
                    if (SignedInGamer.SignedInGamers[ControllingPlayer.Value].IsSignedInToLive)
                    {
                        SignedInGamer.SignedInGamers[ControllingPlayer.Value].Presence.PresenceMode =
                                          GamerPresenceMode.CreatingASingleLevel;
                    }
                }
            }
        }

        /// <summary>
        /// Works in two modes switched by selectionmade: browsing moves the highlight and arms an
        /// entry, and editing changes the armed entry's value. Fire and Start act without being
        /// armed. Fire captures the next pressed button, and Start launches on A.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");
            int playerIndex = (int)ControllingPlayer.Value;

            KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                 input.GamePadWasConnected[playerIndex];

            if (!selectionmade)
            {
                // Down and up wrap around. From Start, down goes to Board, and from Board, up
                // falls below zero and is reset to Start.
                if (input.IsMenuDown(players[0].Value))
                {
                    selections++;
                    if (selections > SetupSelections.Start) selections = SetupSelections.Board;
                    select.Play(0.3f, 0, 0);
                }

                else if (input.IsMenuUp(players[0].Value))
                {
                    selections--;
                    if (selections < 0) selections = SetupSelections.Start;
                    select.Play(0.3f, 0, 0);
                }

                PlayerIndex playerindex;
                // A arms any entry except Fire, where A is taken as a fire button instead. On
                // Start, the same A press arms the entry and launches the game further down in
                // that frame.
                if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerindex) &&
                    selections != SetupSelections.Fire)
                    selectionmade = true;

                #region Fire button selection
                if (selections == SetupSelections.Fire)
                {
                    // GetFireButton returns Back when nothing new was pressed, which no case
                    // matches, so fire[0] keeps its value until one of the eight buttons is
                    // pressed.
                    Buttons face = GetFireButton(input, 0);
                    switch (face)
                    {
                        case Buttons.A:
                        case Buttons.B:
                        case Buttons.X:
                        case Buttons.Y:
                        case Buttons.LeftShoulder:
                        case Buttons.LeftTrigger:
                        case Buttons.RightShoulder:
                        case Buttons.RightTrigger:
                            fire[0] = face;
                            // The choice is also written into the gamer's save, but only if a save
                            // exists for their gamertag.
                            if (SignedInGamer.SignedInGamers[ControllingPlayer.Value] != null)
                            {
                                if (ScreenManager.Saver.GetSave(
                                    SignedInGamer.SignedInGamers[ControllingPlayer.Value].Gamertag)
                                    != null)
                                {
                                    ScreenManager.Saver.GetSave(
                                SignedInGamer.SignedInGamers[ControllingPlayer.Value].Gamertag)
                                        .FireButton = (int)fire[0];
                                }
                            }
                            select.Play(0.3f, 0, 0);
                            break;
                    }
                }
                #endregion
                #region Start Game
                if (selections == SetupSelections.Start)
                if (input.IsNewButtonPress(Buttons.A, ControllingPlayer, out playerindex))
                    {
                        // Stops the background music before the game loads.
                        MediaPlayer.Stop();

                        if (SignedInGamer.SignedInGamers[ControllingPlayer.Value] != null)
                        {
                            if (SignedInGamer.SignedInGamers[ControllingPlayer.Value].IsSignedInToLive)
                            {
                                // The Live presence reflects the chosen difficulty.
                                switch (difficulty)
                                {
                                    case AIDifficulty.Easy:
                                        SignedInGamer.SignedInGamers[ControllingPlayer.Value].Presence.PresenceMode = GamerPresenceMode.PlayingASingleLevelEasy;
                                        break;
                                    case AIDifficulty.Medium:
                                        SignedInGamer.SignedInGamers[ControllingPlayer.Value].Presence.PresenceMode = GamerPresenceMode.PlayingASingleLevelMedium;
                                        break;
                                    case AIDifficulty.Hard:
                                        SignedInGamer.SignedInGamers[ControllingPlayer.Value].Presence.PresenceMode = GamerPresenceMode.PlayingASingleLevelHard;
                                        break;
                                }
                            }
                        }

                        // Colours are assigned only now, so slot 0 gets the last previewed colour
                        // and the others are drawn at random.
                        SetColors();

                        // The board index is shifted from 0–2 to 1–3, so arena 0 is passed as 1.
                        LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                                 new GameBoardScreen(ScreenManager, players, board + 1, 1, cans, fire,
                                                 colors, difficulty, true, false));
                    }
                #endregion
                #region back
                // Back from browsing turns off physics, resets the ball and star managers and
                // loads the title screen behind a new background screen.
                if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out playerindex))
                {
                    ScreenManager.ActivatePhysics = false;
                    ScreenManager.BallManager.Reset();
                    ScreenManager.StarManager.Reset();
                    LoadingScreen.Load(ScreenManager, false, null,
                                             new BackgroundScreen(),
                                             new TitleScreen());
                    return;
                }
                #endregion
            }
            else
            {
                #region menu selections
                PlayerIndex playerIndex2;
                // The left stick pushed right steps the armed entry's value up with wrapping, and
                // pushed left steps it down. Entries without a case, such as Start, only play the
                // sound.
                if (input.IsNewButtonPress(Buttons.LeftThumbstickRight, ControllingPlayer, out playerIndex2))
                {
                    switch (selections)
                    {
                        case SetupSelections.Board:
                            board++;
                            if (board > 2) board = 0;
                            break;
                        case SetupSelections.Difficulty:
                            difficulty++;
                            // Difficulty wraps after the value 2 back to Easy, and stepping below
                            // 0 goes to Hard.
                            if (difficulty > (AIDifficulty)2) difficulty = AIDifficulty.Easy;
                            break;
                        case SetupSelections.UpgradeType:
                            cans[0]++;
                            // Past maxType it returns to None, and below the first value it jumps
                            // to maxType, so a profile with a higher MaxCannon unlocks more
                            // entries.
                            if (cans[0] > maxType) cans[0] = CannonType.None;
                            break;
                        case SetupSelections.Color:
                            curColor++;
                            // With maxcolor 8, curColor runs from 0 to 7: right from 7 gives 0,
                            // and left from 0 gives 7.
                            if (curColor >= maxcolor) curColor = 0;
                            break;
                    }
                    select.Play(0.3f, 0, 0);
                }
                else if (input.IsNewButtonPress(Buttons.LeftThumbstickLeft, ControllingPlayer, out playerIndex2))
                {
                    switch (selections)
                    {
                        case SetupSelections.Board:
                            board--;
                            if (board < 0) board = 2;
                            break;
                        case SetupSelections.Difficulty:
                            difficulty--;
                            if (difficulty < 0) difficulty = AIDifficulty.Hard;
                            break;
                        case SetupSelections.UpgradeType:
                            cans[0]--;
                            if (cans[0] < 0) cans[0] = maxType;
                            break;
                        case SetupSelections.Color:
                            curColor--;
                            if (curColor < 0) curColor = maxcolor - 1;
                            break;
                    }
                    select.Play(0.3f, 0, 0);
                }
                #endregion
                #region fire selections
                PlayerIndex playerIndex3;
                // B disarms the entry and returns to browsing.
                if (input.IsNewButtonPress(Buttons.B, ControllingPlayer, out playerIndex3))
                {
                    if (selections != SetupSelections.Fire)
                        selectionmade = false;
                }
                #endregion
            }
        }

        /// <summary>
        /// Draws the menu column on the left, the name and pad marker on the right, a hint line at
        /// the bottom and a panel for the highlighted entry centred at (640, 360). Button glyphs
        /// are set up during the pass and drawn after the sprite batch ends.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Vector2 position = new Vector2(600, 75);
            Vector2 position2 = new Vector2(260, 75);

            // Draw the background rectangles.
            spriteBatch.Begin();
            // Stretches a 770x360 region of the frame texture over the full 1280x720 screen.
            spriteBatch.Draw(tab, new Rectangle(0, 0, 1280, 720), new Rectangle(50, 170, 770, 360), Color.White);

            string text;
            // Each label is drawn twice at the same spot: first a black copy at 1.1 scale as a
            // shadow, then the coloured one at full size.
            for (int i = 0; i < selectionstrings.Length; i++)
            {
                Color col = Color.White;
                // The highlighted row is yellow while browsing and blue while editing, and it
                // shifts 50 pixels right. X is reset to 260 after every row.
                if (i == (int)selections)
                {
                    if (selectionmade)
                        col = Color.Blue;
                    else
                        col = Color.Yellow;

                    position2.X += 50;
                }
                // Subtracting half the width and also using the half-size as origin right-aligns
                // the label at position2.X and centres it vertically. A 200-pixel label at X 260
                // spans 60 to 260.
                Vector2 offset = gameFont.MeasureString(selectionstrings[i]) / 2;
                spriteBatch.DrawString(gameFont, selectionstrings[i], position2 - new Vector2(offset.X, 0), Color.Black, 0, offset, 1.1f, SpriteEffects.None, 0);
                spriteBatch.DrawString(gameFont, selectionstrings[i], position2 - new Vector2(offset.X, 0), col, 0, offset, 1, SpriteEffects.None, 0);
                position2.X = 260;
                // Rows are 100 pixels apart starting at Y 75, so the six labels sit at 75 through
                // 575.
                position2.Y += 100;
            }

            text = name;
            spriteBatch.DrawString(gameFont, text, position, Color.Black);
            position.Y += 72;
            // The marker is drawn around its centre at (664, 147), beside the name.
            position.X += 64;
            spriteBatch.Draw(indeximage, position, null, Color.White, indexrotation, indexcenter, 1, indexeffect, 0);

            // While browsing, the hint tells the player to arm the entry, or on Fire to press the
            // new button. While editing, it shows the B hint, except on Start.
            if (!selectionmade)
            {
                if (selections != SetupSelections.Fire)
                {
                    text = "Select entry";
                    spriteBatch.DrawString(gameFont, text, new Vector2(430, 610), Color.Yellow);
                    ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
                    ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A, new Vector2(390, 620));
                }
                else
                {
                    text = "Press your desired fire button";
                    spriteBatch.DrawString(gameFont, text, new Vector2(430, 610), Color.Yellow);
                }
            }
            else if (selections != SetupSelections.Start)
            {
                text = "Deselect entry";
                spriteBatch.DrawString(gameFont, text, new Vector2(430, 610), Color.Yellow);
                ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.B, true);
                ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.B, new Vector2(390, 620));
            }

            #region Board selections
            switch (selections)
            {
                case SetupSelections.Board:
                    // The origin (256, 256) is given in texture pixels and is the point pinned to
                    // (640, 360) inside the 420x420 destination.
                    spriteBatch.Draw(boards[board], new Rectangle(640, 360, 420, 420), null, Color.White, 0, new Vector2(256, 256), SpriteEffects.None, 0);
                    text = "Left or right to change arena shape";
                    spriteBatch.DrawString(gameFont, text, new Vector2(390, 540), Color.Yellow);
                    ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.LA, true);
                    ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.LA, new Vector2(350, 550));
                    ScreenManager.Glyphs.SetButtonScale(XBOXButtonGlyphs.LA, .5f);
                    break;
                case SetupSelections.Difficulty:
                    Vector2 offset = gameFont.MeasureString(difficulty.ToString()) / 2;
                    spriteBatch.DrawString(gameFont, difficulty.ToString(), new Vector2(640, 360), Color.Black,0,offset,1.1f,SpriteEffects.None,0);
                    spriteBatch.DrawString(gameFont, difficulty.ToString(), new Vector2(640, 360), Color.Yellow, 0, offset, 1, SpriteEffects.None, 0);
                    text = "Left or right to change difficulty";
                    spriteBatch.DrawString(gameFont, text, new Vector2(390, 540), Color.Yellow);
                    ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.LA, true);
                    ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.LA, new Vector2(350, 550));
                    ScreenManager.Glyphs.SetButtonScale(XBOXButtonGlyphs.LA, .5f);
                    break;
                case SetupSelections.UpgradeType:
                    // cans[0] cast to int indexes the six upgrade textures, so upgrade values in
                    // play must lie in 0 to 5. A missing texture falls back to the enum's name as
                    // text.
                    if (upgrades[(int)cans[0]] == null)
                    {
                        Vector2 offset2 = gameFont.MeasureString(cans[0].ToString()) / 2;
                        spriteBatch.DrawString(gameFont, cans[0].ToString(), new Vector2(640, 360), Color.Black, 0, offset2, 1.1f, SpriteEffects.None, 0);
                        spriteBatch.DrawString(gameFont, cans[0].ToString(), new Vector2(640, 360), Color.Yellow, 0, offset2, 1, SpriteEffects.None, 0);
                    }
                    else
                    {
                        // Drawn at half size around the texture's own centre.
                        spriteBatch.Draw(upgrades[(int)cans[0]], new Vector2(640, 360), null, Color.White, 0,
                            new Vector2(upgrades[(int)cans[0]].Width / 2, upgrades[(int)cans[0]].Height / 2), .5f, SpriteEffects.None, 0);
                    }
                    text = "Left or right to change upgrade";
                    spriteBatch.DrawString(gameFont, text, new Vector2(390, 540), Color.Yellow);
                    ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.LA, true);
                    ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.LA, new Vector2(350, 550));
                    ScreenManager.Glyphs.SetButtonScale(XBOXButtonGlyphs.LA, .5f);
                    break;
                case SetupSelections.Fire:
                    // Shows the glyph of the current fire button at the centre; each of the eight
                    // buttons HandleInput can store has a case.
                    switch (fire[0])
                    {
                        case Buttons.A:
                            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
                            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A, new Vector2(640, 360));
                            break;
                        case Buttons.B:
                            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.B, true);
                            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.B, new Vector2(640, 360));
                            break;
                        case Buttons.X:
                            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.X, true);
                            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.X, new Vector2(640, 360));
                            break;
                        case Buttons.Y:
                            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.Y, true);
                            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.Y, new Vector2(640, 360));
                            break;
                        case Buttons.RightShoulder:
                            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.RS, true);
                            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.RS, new Vector2(640, 360));
                            break;
                        case Buttons.LeftShoulder:
                            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.LS, true);
                            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.LS, new Vector2(640, 360));
                            break;
                        case Buttons.LeftTrigger:
                            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.LT, true);
                            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.LT, new Vector2(640, 360));
                            break;
                        case Buttons.RightTrigger:
                            ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.RT, true);
                            ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.RT, new Vector2(640, 360));
                            break;
                    }
                    break;
                case SetupSelections.Color:
                    Vector2 offset3 = gameFont.MeasureString(colorStrings[curColor]) / 2;
                    // The 256x96 frame at (512, 312) is centred on (640, 360), since 512 + 128 =
                    // 640 and 312 + 48 = 360. It is tinted with the previewed colour under its
                    // black name.
                    spriteBatch.Draw(colorframe, new Rectangle(512, 312, 256, 96),colorChoices[curColor]);
                    spriteBatch.DrawString(gameFont, colorStrings[curColor], new Vector2(640, 360), Color.Black, 0, offset3, 1.2f, SpriteEffects.None, 0);
                    text = "Left or right to change color";
                    spriteBatch.DrawString(gameFont, text, new Vector2(390, 540), Color.Yellow);
                    ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.LA, true);
                    ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.LA, new Vector2(350, 550));
                    ScreenManager.Glyphs.SetButtonScale(XBOXButtonGlyphs.LA, .5f);
                    break;
                case SetupSelections.Start:
                    Vector2 offset4 = gameFont.MeasureString("Start the game?") / 2;
                    // The shadow's origin is scaled by the same 1.05 as the text, so the larger
                    // copy stays centred on the point where the yellow text sits.
                    spriteBatch.DrawString(gameFont, "Start the game?", new Vector2(640, 360), Color.Black, 0, offset4 * 1.05f, 1.05f, SpriteEffects.None, 0);
                    spriteBatch.DrawString(gameFont, "Start the game?", new Vector2(640, 360), Color.Yellow, 0, offset4, 1, SpriteEffects.None, 0);
                    break;
            }
            #endregion

            spriteBatch.End();
            // Glyphs are drawn after End, using the states set during this pass.
            ScreenManager.Glyphs.Draw(gameTime);

            // During a transition, the back buffer is darkened by the inverse of TransitionAlpha.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        /// <summary>
        /// Slot 0 takes the previewed colour, and then slots 1 to 3 are filled in order, each
        /// avoiding the colours already given to lower slots.
        /// </summary>
        void SetColors()
        {
            colors[0] = colorChoices[curColor];
            for (int i = 1; i < 4; i++)
            {
                SetColors(i);
            }
        }

        /// <summary>
        /// Draws random indices below maxcolor until one gives a colour not used by slots 0 to
        /// index - 1. Example: slot 0 is Red (3), so for index 1 a draw of 3 matches and is
        /// redrawn, while a draw of 6 gives Violet. The loop ends only when a free colour is drawn,
        /// so it needs at least index + 1 distinct choices within maxcolor.
        /// </summary>
        void SetColors(int index)
        {
            bool search = true;
            int result = -1;
            while (search)
            {
                result = ScreenManager.Random.Next(maxcolor);
                bool repeat = false;
                for (int i = 0; i < index; i++)
                {
                    if (colorChoices[result] == colors[i])
                    {
                        repeat = true;
                        break;
                    }
                }
                if (!repeat)
                {
                    search = false;
                    break;
                }
            }
            colors[index] = colorChoices[result];
        }

        /// <summary>
        /// Sets the menu order, which must match selectionstrings. Board is 0 and Start is last,
        /// which the wrapping in HandleInput relies on.
        /// </summary>
        enum SetupSelections { Board, Difficulty, UpgradeType, Fire, Color, Start }
        /// <summary>
        /// Checks the eight allowed buttons in a fixed order for a new press by the slot's pad and
        /// returns the first one found, so if A and B are both pressed in one frame, A wins. With
        /// no new press it returns Back, which callers treat as no choice.
        /// </summary>
        Buttons GetFireButton(InputState input, int index)
        {
            Buttons face = fire[index];
            PlayerIndex playerIndex;

            if (input.IsNewButtonPress(
                Buttons.A, players[index], out playerIndex))
            {
                face = Buttons.A;
                return face;
            }
            else if (input.IsNewButtonPress(
                Buttons.B, players[index], out playerIndex))
            {
                face = Buttons.B;
                return face;
            }
            else if (input.IsNewButtonPress(
                Buttons.X, players[index], out playerIndex))
            {
                face = Buttons.X;
                return face;
            }
            else if (input.IsNewButtonPress(
                Buttons.Y, players[index], out playerIndex))
            {
                face = Buttons.Y;
                return face;
            }
            else if (input.IsNewButtonPress(
                Buttons.LeftShoulder, players[index], out playerIndex))
            {
                face = Buttons.LeftShoulder;
                return face;
            }
            else if (input.IsNewButtonPress(
                Buttons.LeftTrigger, players[index], out playerIndex))
            {
                face = Buttons.LeftTrigger;
                return face;
            }
            else if (input.IsNewButtonPress(
                Buttons.RightShoulder, players[index], out playerIndex))
            {
                face = Buttons.RightShoulder;
                return face;
            }
            else if (input.IsNewButtonPress(
                Buttons.RightTrigger, players[index], out playerIndex))
            {
                face = Buttons.RightTrigger;
                return face;
            }

            face = Buttons.Back;

            return face;
        }
    }
}
