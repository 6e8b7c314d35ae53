/*
 * Runs a screen state machine (title, menu, vs match, campaign, online lobby list and lobby) and
 * sends each Update and Draw to the current screen. Online play goes lobby list, then create or
 * join a two-player PlayerMatch session, then a lobby where each side toggles ready, then the
 * shared Level. During play, UpdateNetworkSession sends local commands (dirty flags on planets,
 * ships and fleets) and a rotating state snapshot, pumps the session, and then applies the peer's
 * packets to the enemy-side objects in the static Items lists. Each packet begins with a
 * MessageType written as an int, and the reader must consume fields in the order the sender wrote
 * them. The joining side swaps player and enemy ownership so that each peer sees its own units as
 * Items.player.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
#endregion

namespace SpacePC
{
    /// <summary>
    /// Keeps both screen state and network state in one object. The public flags start, changeReady
    /// and leaveGame are raised by screen code and consumed by UpdateLocalGamer, which sends one
    /// packet for each raised flag and then lowers it.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Caps the session at two gamers and sizes gamertag and rdyColor, where slot 0 is the
        /// local gamer and slot 1 the remote one.
        /// </summary>
        private const int maxGamers = 2;
        /// <summary>
        /// Passed to NetworkSession.Find, NetworkSession.Create and Guide.ShowSignIn, so one local
        /// profile takes part.
        /// </summary>
        private const int maxLocalGamers = 1;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        bool shownPurchase = false;

        Texture2D BG;
        Rectangle BGrectangle;

        /// <summary>
        /// Title and Menu are built once in Initialize. Level1 and Campaign are replaced by a new
        /// instance each time they start.
        /// </summary>
        Title Title;
        Menu Menu;
        Level Level1;
        Campaign Campaign;

        /// <summary>
        /// Null whenever no online game is running. Update, UpdateNetworkSession and the session
        /// handlers test it before use because several paths dispose it and set it to null.
        /// </summary>
        NetworkSession networkSession;
        /// <summary>
        /// Result of the last NetworkSession.Find. Its order matches gameSession, so selected
        /// indexes both when joining.
        /// </summary>
        AvailableNetworkSessionCollection availableSessions;

        /// <summary>
        /// Holds the text of the last failed create, join or the session end reason.
        /// </summary>
        string errorMessage;
        /// <summary>
        /// Labels for the lobby list: the host gamertags, or a single placeholder string when
        /// nothing was found or the search threw.
        /// </summary>
        string[] gameSession;

        int selected = 0;

        /// <summary>
        /// Cursors for the rotating ObjUpdate snapshot in UpdateLocalGamer, one each over ships,
        /// planets and fleets. UpdateTimer counts Update calls up to 15 between snapshots.
        /// </summary>
        int UpdatePlanet;
        int UpdateShip;
        int UpdateFleet;
        int UpdateTimer;


        /// <summary>
        /// An empty string in slot 1 means no remote gamer has been seen yet.
        /// GamerJoinedEventHandler fills the slot only in that case.
        /// </summary>
        string[] gamertag = new string[maxGamers];
        /// <summary>
        /// Also serves as the ready state. Green means ready and Black means not ready, and
        /// LobbyUpdate starts the match when both slots are Green.
        /// </summary>
        Color[] rdyColor = new Color[maxGamers];

        /// <summary>
        /// Chooses between StartLevel1 (host keeps its own planet layout) and JoinLevel1 (mirrored
        /// layout) once both gamers are ready.
        /// </summary>
        bool isHost = false;

        public int updating;

        Vector2[] gameSessionPosition;

        /// <summary>
        /// Previous input states used for edge detection, so that a held key or button counts once.
        /// </summary>
        KeyboardState prevKeyboard;
        GamePadState prevGamepad;

        SpriteFont font;
        SpriteFont largeFont;

        Texture2D logo;
        /// <summary>
        /// Computed in LoadContent to centre the logo on the 1280-wide screen. For example, a
        /// 400-pixel logo sits at x = 640 - 200 = 440.
        /// </summary>
        Vector2 logoPosition;
        Rectangle logoRectangle;

        /// <summary>
        /// Raised in StartLevel1. UpdateLocalGamer sends StartGame for it only while in the Lobby
        /// state, and LobbyStart and LobbyJoin clear it on entry to the lobby.
        /// </summary>
        public bool start = false;
        /// <summary>
        /// Raised when the local ready state toggles. The next UpdateLocalGamer sends a ReadyUp
        /// packet and clears it.
        /// </summary>
        public bool changeReady = false;
        /// <summary>
        /// Raised by B in the lobby. The next UpdateLocalGamer sends LeaveGame, disposes the
        /// session and returns to the menu.
        /// </summary>
        public bool leaveGame = false;

        enum gameState
        {
            Title,
            Menu,
            Level1,
            Campaign,
            Lobby,
            LobbyList
        }

        /// <summary>
        /// Current screen. Update and Draw both branch on it, so changing it switches the screen
        /// for the next frame.
        /// </summary>
        gameState gamestate = gameState.Title;

        /// <summary>
        /// Written as the first Int32 of every packet and cast back on receipt. Both peers map it
        /// by declaration order, so inserting or reordering members changes the wire meaning.
        /// </summary>
        public enum MessageType
        {
            CreateShip,
            ShipMoveCommand,
            FleetMoveCommand,
            AddShipToFleet,
            ShipAttackComand,
            FleetAttackCommand,
            MoveToTarget,
            ShipDamageDealt,
            ObjUpdate,
            ReadyUp,
            StartGame,
            LeaveGame
        }



        /// <summary>
        /// One writer and one reader are reused for every packet. Gamer.SendData transmits the
        /// writer's contents and empties it, so each packet starts fresh.
        /// </summary>
        PacketWriter packetWriter = new PacketWriter();
        PacketReader packetReader = new PacketReader();

        /// <summary>
        /// Cooldown in Update calls between thumbstick steps in the lobby list.
        /// </summary>
        int selectedTimer;

        AvailableNetworkSession availableSession;

        /// <summary>
        /// The 1280x720 back buffer matches BGrectangle and the 640 centre line used for the logos.
        /// The GamerServicesComponent is what makes Guide and Gamer.SignedInGamers usable.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferMultiSampling = true;
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1280;
            Content.RootDirectory = "Content";

            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Only the title and menu exist from the start. Level1 and Campaign stay null until
            // StartLevel1, JoinLevel1 or StartCampaign creates them.
            Title = new Title();
            Menu = new Menu();

            // XACT audio setup: the engine comes from the project file, and the wave bank and
            // sound bank hang off it. The Effects and Music categories get their volume set each
            // frame in Update.
            Items.audioEngine = new AudioEngine("Content\\GameAudio.xgs");
            Items.waveBank = new WaveBank(Items.audioEngine, "Content\\Wave Bank.xwb");
            Items.soundBank = new SoundBank(Items.audioEngine, "Content\\Sound Bank.xsb");
            Items.Effects = Items.audioEngine.GetCategory("Effects");
            Items.Music = Items.audioEngine.GetCategory("Music");

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Screens load their own assets first. The fonts, background and logo below belong to
            // the lobby screens drawn here.
            Title.LoadContent(this.Content);
            Menu.LoadContent(this.Content);

            font = Content.Load<SpriteFont>("font");
            largeFont = Content.Load<SpriteFont>("largeFont");

            BG = Content.Load<Texture2D>("BG");
            BGrectangle = new Rectangle(0, 0, 1280, 720);

            logo = Content.Load<Texture2D>("SpaceName");
            // Centres the logo horizontally at 50 pixels from the top. The source rectangle covers
            // the whole texture.
            logoPosition = new Vector2(640 - logo.Width / 2, 50);
            logoRectangle = new Rectangle(0, 0, logo.Width, logo.Height);

            spriteBatch = new SpriteBatch(GraphicsDevice);

        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            // Unloads only the screen that is current at shutdown, either the title or a running
            // level.
            if (gamestate == gameState.Title)
            {
                Title.UnloadContent();
            }

            if (gamestate == gameState.Level1)
            {
                Level1.UnloadContent();
            }
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Pumps gamer services so that Guide.IsVisible, trial mode and sign-in state are
            // current before the screen logic reads them.
            Microsoft.Xna.Framework.GamerServices.GamerServicesDispatcher.Update();




            if (gamestate == gameState.Title)
            {
                Title.Update(gameTime);

                // Leaving the title goes through GoToMenu, which also starts the menu music and
                // syncs the trial flag.
                if (Title.StartPressed)
                {
                    GoToMenu();
                }
            }
            else if (gamestate == gameState.Menu)
            {

                // Menu input is frozen while the Guide overlay is open.
                if (!Guide.IsVisible)
                {
                    // When the game is no longer in trial mode but the menu still shows trial
                    // options, calling GoToMenu sets Menu.trial to false and rebuilds the menu, so
                    // this happens once after a purchase.
                    if (!Guide.IsTrialMode)
                    {
                        if (Menu.trial)
                        {
                            GoToMenu();
                        }
                    }

                    Menu.Update(gameTime);

                    // Menu indices map to: 0 campaign, 1 marketplace, 2 local match against the
                    // AI, 3 online lobby list, 4 exit.
                    if (Menu.Pressed && Menu.selected == 0)
                    {
                        StartCampaign();
                    }
                    else if (Menu.Pressed && Menu.selected == 1)
                    {
                        // If opening the marketplace throws, the sign-in guide is shown instead,
                        // asking for one online profile.
                        try
                        {
                            Guide.ShowMarketplace(Items.controller);
                        }
                        catch
                        {

                            Guide.ShowSignIn(1, true);
                        }
                        // Clears the press so the marketplace is not reopened on the next frame.
                        Menu.Pressed = false;
                    }
                    else if (Menu.Pressed && Menu.selected == 2)
                    {
                        // AI.AIon is set before the level is built so the level starts with the AI
                        // in the intended mode. Option 3 turns it off for online play.
                        AI.AIon = true;
                        StartLevel1();
                    }
                    else if (Menu.Pressed && Menu.selected == 3)
                    {
                        AI.AIon = false;
                        LobbyListStart();
                    }
                    else if (Menu.Pressed && Menu.selected == 4)
                    {
                        Exit();
                    }
                }
            }
            else if (gamestate == gameState.Level1)
            {
                // Runs the network first, so the peer's commands and state are applied to the
                // world before Level1.Update moves it this frame.
                if (networkSession != null)
                {
                    UpdateNetworkSession();
                }

                Level1.Update(gameTime);

                // While the Guide is open the level pauses, but only when Level1.controllerColor
                // has zero alpha.
                if (Guide.IsVisible)
                {
                    if (Level1.controllerColor.A == 0)
                    {
                        Level1.paused = true;
                    }
                }

                // An online match cannot stay paused. Any pause set by the level or the Guide
                // check above is cleared in the same frame while a session exists.
                if (Level1.paused && networkSession != null)
                {
                    Level1.paused = false;
                }

                // Returns to the menu and tears down any session, so a later online game starts
                // with a fresh one.
                if (Level1.endGame)
                {
                    GoToMenu();
                    if (networkSession != null)
                    {
                        networkSession.Dispose();
                        networkSession = null;
                    }
                }

            }
            else if (gamestate == gameState.Campaign)
            {
                if (!Guide.IsVisible)
                {
                    // Once the campaign reports that its trial portion is over, a trial copy is
                    // sent back to the menu.
                    if (Campaign.pastTrialPeriod)
                    {
                        if (Guide.IsTrialMode)
                        {
                            GoToMenu();
                        }
                    }

                    Campaign.Update(gameTime);

                    if (Campaign.endGame)
                    {
                        GoToMenu();
                    }

                    // Reachable only when Campaign.Update itself opened the Guide this frame,
                    // because the outer test ensured it was closed before that call.
                    if (Guide.IsVisible)
                    {
                        if (Campaign.controllerColor.A == 0)
                        {
                            Campaign.paused = true;
                        }
                    }

                    // showPurchase is cleared only in trial mode. In a full copy the flag is left
                    // set and nothing is shown.
                    if (Campaign.showPurchase)
                    {
                        if (Guide.IsTrialMode)
                        {
                            try
                            {
                                Guide.ShowMarketplace(Items.controller);
                            }
                            catch
                            {

                                Guide.ShowSignIn(1, true);
                            }
                            Campaign.showPurchase = false;
                        }
                    }

                    // Resets campaignEnd after leaving, so the Campaign instance does not keep
                    // sending the game back to the menu.
                    if (Campaign.campaignEnd)
                    {
                        GoToMenu();
                        Campaign.campaignEnd = false;
                    }
                }

            }
            else if (gamestate == gameState.Lobby)
            {
                // Processes the peer's ReadyUp, StartGame and LeaveGame before local lobby input,
                // which means flags raised by LobbyUpdate go out on the next frame.
                if (networkSession != null)
                {
                    UpdateNetworkSession();
                }

                LobbyUpdate(gameTime);
            }
            else if (gamestate == gameState.LobbyList)
            {
                LobbyListUpdate(gameTime);
            }

            // Applies the shared volume settings each frame. XACT also needs audioEngine.Update
            // every frame for cues to play and stop.
            Items.Music.SetVolume(Items.musicVolume);
            Items.Effects.SetVolume(Items.effectsVolume);

            Items.audioEngine.Update();

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            // FrontToBack sorting orders sprites by their layer depth at End, not by the order of
            // the Draw calls below.
            spriteBatch.Begin(SpriteSortMode.FrontToBack, null);

            if (gamestate == gameState.Title)
            {
                Title.Draw(spriteBatch);
            }
            else if (gamestate == gameState.Menu)
            {
                Menu.Draw(spriteBatch);
                spriteBatch.Draw(BG, BGrectangle, Color.White);
            }
            else if (gamestate == gameState.Level1)
            {
                Level1.Draw(spriteBatch);
                spriteBatch.Draw(BG, BGrectangle, Color.White);
            }
            else if (gamestate == gameState.Campaign)
            {
                Campaign.Draw(spriteBatch);
                spriteBatch.Draw(BG, BGrectangle, Color.White);
            }
            else if (gamestate == gameState.Lobby)
            {
                spriteBatch.Draw(BG, BGrectangle, Color.White);
                LobbyDraw(spriteBatch);
            }
            else if (gamestate == gameState.LobbyList)
            {
                spriteBatch.Draw(BG, BGrectangle, Color.White);
                LobbyListDraw(spriteBatch);
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Host-side match setup, also used for the local match against the AI. Home is Planets[0]
        /// and the enemy home is Planets[10]; JoinLevel1 swaps them. Entries of Items.Planets are
        /// used to index Items.objList.
        /// </summary>
        public void StartLevel1()
        {
            AI.AImode = "None";

            gamestate = gameState.Level1;

            // A new Level is built for every match, and Initialize must run before LoadContent and
            // before home planets are assigned from Items.
            Level1 = new Level();

            Level1.Initialize();
            Level1.LoadContent(Content);

            Level1.homePlanet = (Planet)Items.objList[Items.Planets[0]];
            Level1.homePlanet.controller = Items.player;

            Level1.enemyHomePlanet = (Planet)Items.objList[Items.Planets[10]];
            Level1.enemyHomePlanet.controller = Items.enemy;


            // Stops any current cue at once so the menu song does not overlap song2.
            if (Items.music != null)
            {
                Items.music.Stop(AudioStopOptions.Immediate);
            }
            Items.music = Items.soundBank.GetCue("song2");
            Items.music.Play();

            // Raises start, sets gameEnd to false and resets the camera. JoinLevel1 repeats the
            // rest of this setup but does none of these three steps.
            start = true;
            Level1.ControllerScreenStart();
            Level1.gameEnd = false;

            Items.Camera = new Vector2(0, 0);
        }

        /// <summary>
        /// Joiner-side match setup. It mirrors StartLevel1 with home at Planets[10] and the enemy
        /// at Planets[0], so each peer treats its own base as Items.player.
        /// </summary>
        public void JoinLevel1()
        {
            AI.AImode = "None";
            gamestate = gameState.Level1;

            Level1 = new Level();

            Level1.Initialize();
            Level1.LoadContent(Content);

            Level1.homePlanet = (Planet)Items.objList[Items.Planets[10]];
            Level1.homePlanet.controller = Items.player;

            Level1.enemyHomePlanet = (Planet)Items.objList[Items.Planets[0]];
            Level1.enemyHomePlanet.controller = Items.enemy;


            if (Items.music != null)
            {
                Items.music.Stop(AudioStopOptions.Immediate);
            }
            Items.music = Items.soundBank.GetCue("song2");
            Items.music.Play();

            Level1.ControllerScreenStart();
        }

        /// <summary>
        /// Builds a new Campaign each time, so no campaign progress is held in this object between
        /// runs.
        /// </summary>
        public void StartCampaign()
        {
            gamestate = gameState.Campaign;
            Campaign = new Campaign();

            Campaign.Initialize();
            Campaign.LoadContent(Content);

            Campaign.ControllerScreenStart();
        }

        /// <summary>
        /// Does nothing while the window is inactive. With no signed-in profile it opens the
        /// sign-in guide and stays on the current screen. Otherwise it runs a blocking
        /// NetworkSession.Find and builds one label per session at x 400, y = name height + 75 + 30
        /// per row. For example, with a 100-pixel title and three hosts, the rows fall at 175, 205
        /// and 235. The X refresh key calls it again.
        /// </summary>
        public void LobbyListStart()
        {
            if (base.IsActive)
            {
                if (Gamer.SignedInGamers.Count == 0)
                {
                    // If there are no locally signed-in gamers, 
                    // then we cannot proceed.
                    // Show the guide so that the player can sign-in.
                    Guide.ShowSignIn(maxLocalGamers, false);
                }
                else
                {
                    gamestate = gameState.LobbyList;
                    try
                    {
                        availableSessions = NetworkSession.Find(
                                                                                                NetworkSessionType.PlayerMatch,
                                                                                                maxLocalGamers,
                                                                                                null);
                        // Sized to match availableSessions, so a row index is also a session
                        // index.
                        gameSession = new string[availableSessions.Count];
                        gameSessionPosition = new Vector2[gameSession.Length];

                        for (int i = 0; i < gameSession.Length; i++)
                        {
                            gameSession[i] = availableSessions[i].HostGamertag;
                            gameSessionPosition[i] = new Vector2(400, Menu.name.Height + 75 + i * 30);
                        }

                        // An empty result becomes a single centred placeholder. LobbyListUpdate
                        // compares against this exact string to block joining.
                        if (gameSession.Length == 0)
                        {
                            gameSession = new string[1];
                            gameSessionPosition = new Vector2[1];
                            gameSession[0] = "NO GAMES FOUND";
                            gameSessionPosition[0] = new Vector2(500, 360);
                        }
                    }
                    catch (Exception)
                    {
                        // A failed search also becomes a single placeholder row, and joining is
                        // blocked by the same exact string comparison.
                        gameSession = new string[1];
                        gameSessionPosition = new Vector2[1];
                        gameSession[0] = "AN ERROR HAS OCCURED";
                        gameSessionPosition[0] = new Vector2(500, 360);


                    }
                }
            }
        }

        /// <summary>
        /// Keyboard keys fire only on the frame they go down. Gamepad buttons are tested on their
        /// current state alone, and thumbstick steps are limited by selectedTimer.
        /// </summary>
        public void LobbyListUpdate(GameTime gameTime)
        {
            KeyboardState currentKeyboard = Keyboard.GetState();
            GamePadState currentGamepad = GamePad.GetState(Items.controller);


            // Counts down one per call, so a held stick moves one row every 10 calls, about six
            // rows a second at 60 updates per second.
            if (selectedTimer > 0)
            {
                selectedTimer--;
            }

            // && binds tighter than ||, so the timer limits only the stick. A keyboard press moves
            // the selection whatever the timer holds.
            if (currentKeyboard.IsKeyDown(Keys.Down) && !prevKeyboard.IsKeyDown(Keys.Down) || GamePad.GetState(Items.controller).ThumbSticks.Left.Y < -.01f && selectedTimer <= 0)
            {
                selected++;
                selectedTimer = 10;
                Menu.cue = Items.soundBank.GetCue("menu");
                Menu.cue.Play();
            }
            if (currentKeyboard.IsKeyDown(Keys.Up) && !prevKeyboard.IsKeyDown(Keys.Up) || GamePad.GetState(Items.controller).ThumbSticks.Left.Y > .01f && selectedTimer <= 0)
            {
                selected--;
                selectedTimer = 10;
                Menu.cue = Items.soundBank.GetCue("menu");
                Menu.cue.Play();
            }
            // Y hosts a new session. CreateGame switches to the lobby only when creation succeeds.
            if (currentKeyboard.IsKeyDown(Keys.Y) && !prevKeyboard.IsKeyDown(Keys.Y) || GamePad.GetState(Items.controller).Buttons.Y == ButtonState.Pressed)
            {
                CreateGame();

                Menu.cue = Items.soundBank.GetCue("Select");
                Menu.cue.Play();
            }
            if (currentKeyboard.IsKeyDown(Keys.A) && !prevKeyboard.IsKeyDown(Keys.A) || GamePad.GetState(Items.controller).Buttons.A == ButtonState.Pressed)
            {
                // Joining is refused while the list shows either placeholder, because no session
                // exists at those rows.
                if (gameSession[0] != "NO GAMES FOUND" && gameSession[0] != "AN ERROR HAS OCCURED")
                {
                    JoinGame();
                    Menu.cue = Items.soundBank.GetCue("Select");
                    Menu.cue.Play();
                }
            }
            if (currentKeyboard.IsKeyDown(Keys.B) && !prevKeyboard.IsKeyDown(Keys.B) || GamePad.GetState(Items.controller).Buttons.B == ButtonState.Pressed)
            {
                GoToMenu();
            }
            if (currentKeyboard.IsKeyDown(Keys.X) && !prevKeyboard.IsKeyDown(Keys.X) || GamePad.GetState(Items.controller).Buttons.X == ButtonState.Pressed)
            {
                LobbyListStart();
            }

            // Wraps the selection at both ends. With three rows, -1 becomes 2 and 3 becomes 0.
            // This runs after the X refresh, so a shorter new list also snaps back into range.
            if (selected < 0)
            {
                selected = gameSession.Length - 1;
            }
            else if (selected >= gameSession.Length)
            {
                selected = 0;
            }

            // Only the keyboard state is stored here. The gamepad buttons in this screen have no
            // edge detection.
            prevKeyboard = currentKeyboard;
        }

        /// <summary>
        /// The selected row is drawn red and the others white, followed by the title image, a
        /// header and the key hints. All use layer depth 1.
        /// </summary>
        public void LobbyListDraw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < gameSession.Length; i++)
            {
                Color color = Color.White;
                if (selected == i)
                {
                    color = Color.Red;
                }
                spriteBatch.DrawString(font, gameSession[i], gameSessionPosition[i], color, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            }

            // Centred with the unscaled title width while the image is drawn at 0.75 scale.
            spriteBatch.Draw(Menu.name, new Vector2(640 - Menu.name.Width / 2, 50), Menu.nameSource, Color.Yellow, 0f, Vector2.Zero, .75f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, "GAME SESSIONS", new Vector2(400, Menu.name.Height + 25), Color.Orange, 0f, Vector2.Zero, 1.2f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, "A : TO JOIN", new Vector2(100, 450), Color.Yellow, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, "B : TO GO BACK", new Vector2(100, 500), Color.Yellow, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, "X : TO REFRESH", new Vector2(100, 550), Color.Yellow, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, "Y : TO CREATE", new Vector2(100, 600), Color.Yellow, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
        }

        /// <summary>
        /// Host entering the lobby. Slot 1 is emptied so GamerJoinedEventHandler can fill it, and
        /// both ready marks start Black.
        /// </summary>
        public void LobbyStart()
        {
            gamestate = gameState.Lobby;
            gamertag[0] = Gamer.SignedInGamers[0].Gamertag;
            gamertag[1] = "";
            start = false;

            rdyColor[0] = Color.Black;
            rdyColor[1] = Color.Black;
        }



        /// <summary>
        /// Joiner entering the lobby. Slot 1 keeps the host gamertag that JoinSession copied from
        /// the listing just before.
        /// </summary>
        public void LobbyJoin()
        {
            gamestate = gameState.Lobby;
            start = false;
            gamertag[0] = Gamer.SignedInGamers[0].Gamertag;

            rdyColor[0] = Color.Black;
            rdyColor[1] = Color.Black;
        }

        /// <summary>
        /// A toggles the local ready mark and raises changeReady, which sends ReadyUp so the peer
        /// flips its slot 1. B raises leaveGame, which UpdateLocalGamer acts on during the next
        /// frame.
        /// </summary>
        public void LobbyUpdate(GameTime gameTime)
        {
            KeyboardState currentKeyboard = Keyboard.GetState();
            GamePadState currentGamepad = GamePad.GetState(Items.controller);


            if (currentKeyboard.IsKeyDown(Keys.A) && !prevKeyboard.IsKeyDown(Keys.A) ||
               GamePad.GetState(Items.controller).Buttons.A == ButtonState.Pressed && prevGamepad.Buttons.A == ButtonState.Released)
            {
                if (rdyColor[0] == Color.Green)
                {
                    rdyColor[0] = Color.Black;
                }
                else
                {
                    rdyColor[0] = Color.Green;
                }
                changeReady = true;
            }

            if (currentKeyboard.IsKeyDown(Keys.B) && !prevKeyboard.IsKeyDown(Keys.B) ||
               GamePad.GetState(Items.controller).Buttons.B == ButtonState.Pressed && prevGamepad.Buttons.B == ButtonState.Released)
            {
                leaveGame = true;
            }
            // Each peer decides locally. When both marks are Green, the host builds its layout and
            // the joiner the mirrored one, with no extra message needed.
            if (rdyColor[0] == Color.Green && rdyColor[1] == Color.Green)
            {
                if (isHost)
                {
                    StartLevel1();
                }
                else if (isHost == false)
                {
                    JoinLevel1();
                }
            }
            // Saved after all checks so the next frame can detect new presses.
            prevKeyboard = currentKeyboard;
            prevGamepad = currentGamepad;
        }


        /// <summary>
        /// Local gamertag on the left in blue, remote on the right in red. Each READY label takes
        /// its colour from rdyColor, so it shows the ready state directly.
        /// </summary>
        public void LobbyDraw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(logo, logoPosition, logoRectangle, Color.Yellow, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(largeFont, "VS", new Vector2(500, 325), Color.Orange, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, "DESTROY YOUR ENEMY'S HOME PLANET TO REIGN \n                         VICTORIOUS IN BATTLE", new Vector2(250, 600), Color.Red, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, gamertag[0], new Vector2(100, 400), Color.Blue, 0f, Vector2.Zero, 1.2f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, gamertag[1], new Vector2(750, 400), Color.Red, 0f, Vector2.Zero, 1.2f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, "READY", new Vector2(200, 450), rdyColor[0], 0f, Vector2.Zero, .75f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, "READY", new Vector2(800, 450), rdyColor[1], 0f, Vector2.Zero, .75f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, "A : READY", new Vector2(225, 500), Color.Yellow, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, "B : MENU", new Vector2(225, 550), Color.Yellow, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
        }

        /// <summary>
        /// Common exit to the menu from every screen. It resets the menu cursor, sets a 25-call
        /// input cooldown, restarts the intro song and syncs Menu.trial with the Guide's trial mode
        /// before the menu rebuilds.
        /// </summary>
        public void GoToMenu()
        {
            Menu.selectedTimer = 25;
            Menu.selected = 0;
            Menu.KeyUp = false;
            Menu.Pressed = false;
            gamestate = gameState.Menu;

            if (Items.music != null)
            {
                Items.music.Stop(AudioStopOptions.Immediate);
            }
            Items.music = Items.soundBank.GetCue("introSong");
            Items.music.Play();
            if (Guide.IsTrialMode)
            {
                Menu.trial = true;
            }
            else
            {
                Menu.trial = false;
            }

            Menu.UpdateMenuTrail();
        }

        /// <summary>
        /// Requires an active window and a signed-in profile, like LobbyListStart. CreateSession
        /// does the work and moves to the lobby on success.
        /// </summary>
        public void CreateGame()
        {
            if (base.IsActive)
            {
                if (Gamer.SignedInGamers.Count == 0)
                {
                    // If there are no locally signed-in gamers, 
                    // then we cannot proceed.
                    // Show the guide so that the player can sign-in.
                    Guide.ShowSignIn(maxLocalGamers, false);
                }
                else
                {
                    CreateSession();
                    isHost = true;
                }
            }
        }

        /// <summary>
        /// Same sign-in gate as CreateGame. JoinSession uses the current selection.
        /// </summary>
        public void JoinGame()
        {
            if (base.IsActive)
            {
                if (Gamer.SignedInGamers.Count == 0)
                {


                    Guide.ShowSignIn(maxLocalGamers, false);
                }
                else
                {
                    JoinSession();
                }
            }
        }

        /// <summary>
        /// Joins an existing network session.
        /// </summary>
        private void JoinSession()
        {
            // call draw message method
            DrawMessage("Joining session...");



            // selected indexes availableSessions because the label arrays were built in the same
            // order and placeholder rows cannot reach this call.
            this.availableSession = availableSessions[selected];
            try
            {
                // On failure the message is kept and the screen stays on the lobby list.
                networkSession = NetworkSession.Join(this.availableSession);
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return;
            }
            isHost = false;
            HookSessionEvents();
            // The remote gamertag comes from the session listing, since the host is already in the
            // session.
            gamertag[1] = availableSessions[selected].HostGamertag;
            LobbyJoin();

            // Exchanges ownership in place: every object or fleet controlled by Items.enemy
            // becomes Items.player and the reverse. Objects with any other controller are left
            // alone.
            foreach (Obj obj in Items.objList)
            {
                if (obj.controller == Items.enemy)
                {
                    obj.controller = Items.player;
                }
                else if (obj.controller == Items.player)
                {
                    obj.controller = Items.enemy;
                }
            }
            foreach (Fleet fleet in Items.fleetList)
            {
                if (fleet.controller == Items.enemy)
                {
                    fleet.controller = Items.player;
                }
                else if (fleet.controller == Items.player)
                {
                    fleet.controller = Items.enemy;
                }
            }
        }

        /// <summary>
        /// Creates a PlayerMatch session with one local gamer and room for two. Events are hooked
        /// before the lobby opens so the arrival of the second gamer is seen. On failure the
        /// message is kept and the screen does not change.
        /// </summary>
        private void CreateSession()
        {
            DrawMessage("Creating session...");

            try
            {
                networkSession = NetworkSession.Create(NetworkSessionType.PlayerMatch, maxLocalGamers, maxGamers);
                HookSessionEvents();

                LobbyStart();
                isHost = true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
            }
        }

        /// <summary>
        /// Draws straight to the screen outside the normal Draw pass with BeginDraw and EndDraw, so
        /// the text is visible before the blocking network call that follows. If BeginDraw returns
        /// false, nothing is shown.
        /// </summary>
        private void DrawMessage(string message)
        {
            if (!BeginDraw())
                return;

            // graphics device clear
            GraphicsDevice.Clear(Color.Black);

            // spritebatch begin
            spriteBatch.Begin();

            // draw string
            spriteBatch.DrawString(font, message, new Vector2(161, 161), Color.Black);
            // The black copy one pixel down and right acts as a drop shadow behind the white text.
            spriteBatch.DrawString(font, message, new Vector2(160, 160), Color.White);

            spriteBatch.End();

            // end the drawing of the message
            EndDraw();
        }

        /// <summary>
        /// These events are raised from inside networkSession.Update, so the handlers below run
        /// during UpdateNetworkSession.
        /// </summary>
        private void HookSessionEvents()
        {
            networkSession.GamerJoined += GamerJoinedEventHandler;
            networkSession.SessionEnded += SessionEndedEventHandler;
            networkSession.GamerLeft += GamerLeftSessionEventHandler;
        }

        void GamerJoinedEventHandler(object sender, GamerJoinedEventArgs e)
        {
            // find out who shows up where in the list of network gamers
            int index = networkSession.AllGamers.IndexOf(e.Gamer);

            // Only the first remote gamer fills slot 1. A null gamertag is stored as empty text.
            if (!e.Gamer.IsLocal && gamertag[1] == "")
            {
                gamertag[1] = e.Gamer.Gamertag ?? "";
            }
        }

        /// <summary>
        /// Keeps the end reason, releases the session and leaves the lobby for the menu. In a
        /// running level the game state does not change, so the match goes on with no network.
        /// </summary>
        void SessionEndedEventHandler(object sender, NetworkSessionEndedEventArgs e)
        {
            errorMessage = e.EndReason.ToString();
            networkSession.Dispose();
            networkSession = null;
            if (gamestate == gameState.Lobby)
            {
                GoToMenu();
            }
        }

        /// <summary>
        /// In the lobby, LeaveGame replaces the session with a new one hosted here, so the
        /// remaining gamer waits for a new opponent. During a match the session is only disposed.
        /// </summary>
        void GamerLeftSessionEventHandler(object sender, GamerLeftEventArgs e)
        {
            if (gamestate == gameState.Lobby)
            {
                LeaveGame();
            }

            if (gamestate == gameState.Level1)
            {
                if (networkSession != null)
                {
                    networkSession.Dispose();
                    networkSession = null;
                }
            }
        }

        /// <summary>
        /// Sends first, then pumps, then reads. UpdateLocalGamer can dispose the session when
        /// leaving the lobby, which is why it is tested before Update. Update can raise
        /// SessionEnded or GamerLeft, whose handlers also null it, which is why it is tested again
        /// before reading.
        /// </summary>
        private void UpdateNetworkSession()
        {
            foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
            {
                UpdateLocalGamer(gamer);
            }

            if (networkSession != null)
            {
                networkSession.Update();
            }

            if (networkSession == null)
                return;

            foreach (LocalNetworkGamer gamer in networkSession.LocalGamers)
            {
                ReadIncomingPackets(gamer);
            }
        }

        /// <summary>
        /// Turns each raised send flag into its own InOrder packet and then clears it. Indices are
        /// positions in the sender's own lists (Planets, myShips, playerFleet); the receiver reads
        /// them against its enemyShips, enemyFleet and Planets, so slot i here is slot i of the
        /// mirror list there.
        /// </summary>
        private void UpdateLocalGamer(LocalNetworkGamer gamer)
        {
            if (gamestate == gameState.Level1)
            {
                for (int i = 0; i < Items.Planets.Length; i++)
                {
                    Planet planet = (Planet)Items.objList[Items.Planets[i]];
                    if (planet.sendShipPacket)
                    {
                        // CreateShip layout: planet index, the ship slot to spawn (shipPacket) and
                        // the ship type (typePacket). EnemyCreateShip reads them back in the same
                        // order.
                        packetWriter.Write((int)MessageType.CreateShip);
                        packetWriter.Write(i);
                        packetWriter.Write(planet.shipPacket);
                        packetWriter.Write(planet.typePacket);
                        gamer.SendData(packetWriter, SendDataOptions.InOrder);
                        planet.sendShipPacket = false;
                    }
                }

                for (int i = 0; i < Items.myShips.Length; i++)
                {
                    Ship ship = Items.myShips[i];
                    if (ship.sendMoveData)
                    {
                        // ShipMoveCommand layout: ship index, then the destination as a Vector2.
                        packetWriter.Write((int)MessageType.ShipMoveCommand);
                        packetWriter.Write(i);
                        packetWriter.Write(ship.destination);
                        gamer.SendData(packetWriter, SendDataOptions.InOrder);
                        ship.sendMoveData = false;
                    }

                    if (ship.sendMoveTarget)
                    {
                        // Targets are sent as the name of the list returned by Items.WhatIsIt plus
                        // the index from Items.WhichOneIsIt. The receiver converts the name into
                        // its own mirrored list.
                        packetWriter.Write((int)MessageType.MoveToTarget);
                        packetWriter.Write(i);
                        packetWriter.Write(Items.WhatIsIt(ship.target));
                        packetWriter.Write(Items.WhichOneIsIt(Items.WhatIsIt(ship.target), ship.target));
                        gamer.SendData(packetWriter, SendDataOptions.InOrder);
                        ship.sendMoveTarget = false;
                    }

                    if (ship.sendAddData)
                    {
                        // AddShipToFleet layout: ship index, fleet index, then the list name and
                        // index of the object being joined. The receiver uses that last index only
                        // when the name is myShips.
                        packetWriter.Write((int)MessageType.AddShipToFleet);
                        packetWriter.Write(i);
                        packetWriter.Write(ship.sendAddFleet);
                        packetWriter.Write(Items.WhatIsIt(ship.sendShipAdd));
                        packetWriter.Write(Items.WhichOneIsIt(Items.WhatIsIt(ship.sendShipAdd), ship.sendShipAdd));
                        gamer.SendData(packetWriter, SendDataOptions.InOrder);
                        ship.sendAddData = false;
                    }

                    if (ship.sendAttackCommand)
                    {
                        // Same layout as MoveToTarget, but the receiver calls Attack instead of
                        // moving.
                        packetWriter.Write((int)MessageType.ShipAttackComand);
                        packetWriter.Write(i);
                        packetWriter.Write(Items.WhatIsIt(ship.target));
                        packetWriter.Write(Items.WhichOneIsIt(Items.WhatIsIt(ship.target), ship.target));
                        gamer.SendData(packetWriter, SendDataOptions.InOrder);
                        ship.sendAttackCommand = false;
                    }
                }

                for (int i = 0; i < Items.playerFleet.Length; i++)
                {
                    Fleet fleet = Items.playerFleet[i];
                    if (fleet.sendMoveCommand)
                    {
                        // FleetMoveCommand layout: fleet index, then the destination as a Vector2.
                        packetWriter.Write((int)MessageType.FleetMoveCommand);
                        packetWriter.Write(i);
                        packetWriter.Write(fleet.destination);
                        gamer.SendData(packetWriter, SendDataOptions.InOrder);
                        fleet.sendMoveCommand = false;
                    }

                    if (fleet.sendAttackCommand)
                    {
                        packetWriter.Write((int)MessageType.FleetAttackCommand);
                        packetWriter.Write(i);
                        packetWriter.Write(Items.WhatIsIt(fleet.target));
                        packetWriter.Write(Items.WhichOneIsIt(Items.WhatIsIt(fleet.target), fleet.target));
                        gamer.SendData(packetWriter, SendDataOptions.InOrder);
                        fleet.sendAttackCommand = false;
                    }
                }
                // Every 15th call sends one snapshot packet covering one ship, one planet and one
                // fleet, then moves the cursors on. With 20 ships, each ship is refreshed once
                // every 300 calls, about five seconds at 60 updates per second.
                UpdateTimer++;

                if (UpdateTimer >= 15)
                {
                    UpdateTimer = 0;

                    // Cursors advance before use, so the first snapshot after a start at zero
                    // covers index 1. Each wraps to zero at the length of its own list.
                    UpdateShip++;
                    UpdatePlanet++;
                    UpdateFleet++;

                    if (UpdateShip >= Items.myShips.Length)
                    {
                        UpdateShip = 0;
                    }
                    if (UpdatePlanet >= Items.Planets.Length)
                    {
                        UpdatePlanet = 0;
                    }
                    if (UpdateFleet >= Items.playerFleet.Length)
                    {
                        UpdateFleet = 0;
                    }

                    // Snapshot layout: ship index, health, position, alive; planet index,
                    // ownership flag, health; fleet index, health, position, alive. ObjUpdate
                    // reads the fields in exactly this order.
                    Ship myShip = Items.myShips[UpdateShip];
                    packetWriter.Write((int)MessageType.ObjUpdate);
                    packetWriter.Write(UpdateShip);
                    packetWriter.Write(myShip.health);
                    packetWriter.Write(myShip.position);
                    packetWriter.Write(myShip.alive);

                    Planet myPlanet = (Planet)Items.objList[Items.Planets[UpdatePlanet]];
                    packetWriter.Write(UpdatePlanet);
                    // True when this peer controls the planet. The receiver then marks that planet
                    // as its enemy's and takes the health value; otherwise it discards the health.
                    bool iWin;
                    if (myPlanet.controller == Items.player)
                    {
                        iWin = true;
                    }
                    else
                    {
                        iWin = false;
                    }
                    packetWriter.Write(iWin);
                    packetWriter.Write(myPlanet.health);

                    Fleet myFleet = Items.playerFleet[UpdateFleet];
                    packetWriter.Write(UpdateFleet);
                    packetWriter.Write(myFleet.health);
                    packetWriter.Write(myFleet.position);
                    packetWriter.Write(myFleet.alive);
                    gamer.SendData(packetWriter, SendDataOptions.InOrder);
                }
                // Ready toggles go out with Reliable delivery because the peer flips its mark on
                // each message, so a lost one would leave the two screens out of step.
                if (changeReady)
                {
                    packetWriter.Write((int)MessageType.ReadyUp);
                    gamer.SendData(packetWriter, SendDataOptions.Reliable);
                    changeReady = false;
                }
            }
            else if (gamestate == gameState.Lobby)
            {
                // Lobby messages all use Reliable delivery. start and changeReady are sent and
                // cleared.
                if (start)
                {
                    packetWriter.Write((int)MessageType.StartGame);
                    gamer.SendData(packetWriter, SendDataOptions.Reliable);
                    start = false;
                }
                if (changeReady)
                {
                    packetWriter.Write((int)MessageType.ReadyUp);
                    gamer.SendData(packetWriter, SendDataOptions.Reliable);
                    changeReady = false;
                }
                // LeaveGame is sent before the session is disposed so the peer gets it. The peer
                // then calls LeaveGame and becomes host of a new session.
                if (leaveGame)
                {
                    packetWriter.Write((int)MessageType.LeaveGame);
                    gamer.SendData(packetWriter, SendDataOptions.Reliable);
                    leaveGame = false;
                    networkSession.Dispose();
                    networkSession = null;
                    GoToMenu();
                }
            }

        }

        /// <summary>
        /// Processes incoming packets.
        /// </summary>
        private void ReadIncomingPackets(LocalNetworkGamer gamer)
        {
            // Drains every waiting packet this frame. Packets from local gamers are skipped, and
            // the first Int32 selects a handler, which reads the rest from the shared
            // packetReader.
            while (gamer.IsDataAvailable)
            {
                NetworkGamer sender;

                gamer.ReceiveData(packetReader, out sender);

                if (!sender.IsLocal)
                {


                    MessageType messageType = (MessageType)packetReader.ReadInt32();

                    // Match messages are handled only in Level1 and lobby messages only outside
                    // it. A packet for the other group is dropped after its type is read.
                    if (gamestate == gameState.Level1)
                    {
                        switch (messageType)
                        {
                            case MessageType.CreateShip:
                                EnemyCreateShip();
                                break;
                            case MessageType.ShipMoveCommand:
                                MoveEnemyShip();
                                break;
                            case MessageType.MoveToTarget:
                                MoveToTarget();
                                break;
                            case MessageType.AddShipToFleet:
                                AddEnemyToFleet();
                                break;
                            case MessageType.FleetMoveCommand:
                                FleetMoveCommand();
                                break;
                            case MessageType.ShipAttackComand:
                                ShipAttackComand();
                                break;
                            case MessageType.FleetAttackCommand:
                                FleetAttackCommand();
                                break;
                            case MessageType.ShipDamageDealt:
                                ShipDamageDealt();
                                break;
                            case MessageType.ObjUpdate:
                                ObjUpdate();
                                break;


                        }
                    }
                    else
                    {
                        switch (messageType)
                        {
                            case MessageType.ReadyUp:
                                ReadyUp();
                                break;
                            case MessageType.StartGame:
                                StartGame();
                                break;
                            case MessageType.LeaveGame:
                                LeaveGame();
                                // Stops draining here because LeaveGame disposes the session this
                                // gamer belongs to and creates a new one.
                                return;
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Always consumes one Int32 and reports whether it is a valid index for items. For
        /// example, with 20 slots, 19 passes and 20 or -1 fail. Callers return at once on failure,
        /// and the unread rest of the packet is replaced by the next ReceiveData.
        /// </summary>
        private bool ReadIndex(Array items, out int index)
        {
            index = packetReader.ReadInt32();
            return index >= 0 && index < items.Length;
        }

        /// <summary>
        /// Revives a pooled enemy ship slot rather than allocating one. It clears the ship's modes,
        /// places it 100 units above the planet's position with its destination set there so it
        /// stays put, and applies the stats for its type.
        /// </summary>
        public void EnemyCreateShip()
        {
            int planetIndex;
            if (!ReadIndex(Items.Planets, out planetIndex))
                return;
            Planet creationPlanet = (Planet)Items.objList[Items.Planets[planetIndex]];
            int shipIndex;
            if (!ReadIndex(Items.enemyShips, out shipIndex))
                return;
            Ship myShip = Items.enemyShips[shipIndex];

            myShip.alive = true;
            myShip.attackOn = false;
            myShip.AddToFleetOn = false;
            myShip.moveToTargetOn = false;
            myShip.controller = Items.enemy;
            myShip.position.X = creationPlanet.position.X;
            myShip.position.Y = creationPlanet.position.Y - 100;
            myShip.destination = myShip.position;
            myShip.laser.alive = true;
            myShip.selected = false;
            myShip.speed = 0f;
            myShip.rotation = 0f;
            myShip.inFleetOn = false;

            // Type 1 is small, 2 medium and 3 large. For any other value the slot keeps the type
            // and stats from its previous use, and only its health is refilled.
            int type = packetReader.ReadInt32();
            if (type == 1)
            {
                myShip.type = "small";
                myShip.frameWidth = 25;
                myShip.frameHeight = 15;
                myShip.frameRow = 0;
                myShip.maxHealth = 50;
                myShip.damage = 3;

                myShip.rotationSpeed = 2f;
                myShip.defaultSpeed = 2f;
                // Only the small type overrides the rotation of 0 set above.
                myShip.rotation = 3f;
                myShip.attackTimerInterval = 25;

            }
            else if (type == 2)
            {
                myShip.type = "medium";
                myShip.frameWidth = 75;
                myShip.frameHeight = 25;
                myShip.frameRow = 20;
                myShip.maxHealth = 125;
                myShip.damage = 7;
                myShip.defaultSpeed = 1.5f;
                myShip.rotationSpeed = 2f;
                myShip.attackTimerInterval = 25;
            }
            else if (type == 3)
            {
                myShip.type = "large";
                myShip.frameWidth = 130;
                myShip.frameHeight = 50;
                myShip.frameRow = 50;
                myShip.maxHealth = 250;
                myShip.damage = 200;
                myShip.defaultSpeed = 1f;
                myShip.rotationSpeed = 1f;
                myShip.attackTimerInterval = 250;
            }
            // Runs for every type value, so a revived ship always starts at full health for its
            // current maxHealth.
            myShip.health = myShip.maxHealth;

        }

        /// <summary>
        /// Clears fleet-join, attack and follow modes first so the plain move wins, then forces the
        /// ship alive in case the snapshot had not revived it yet.
        /// </summary>
        public void MoveEnemyShip()
        {
            int shipIndex;
            if (!ReadIndex(Items.enemyShips, out shipIndex))
                return;
            Ship myShip = Items.enemyShips[shipIndex];

            myShip.AddToFleetOn = false;
            myShip.attackOn = false;
            myShip.alive = true;
            myShip.moveToTargetOn = false;
            myShip.MoveCommand(packetReader.ReadVector2());

        }

        /// <summary>
        /// The sender's list names are read from its own side. Its myShips and playerFleet are this
        /// peer's enemyShips and enemyFleet, and its enemyShips and enemyFleet are this peer's
        /// myShips and playerFleet. Planets share indices. An unknown name leaves the target as
        /// objList[0] without reading an index.
        /// </summary>
        public void MoveToTarget()
        {
            int index;
            if (!ReadIndex(Items.enemyShips, out index))
                return;
            Ship myShip = Items.enemyShips[index];

            Obj target = Items.objList[0];
            string list = packetReader.ReadString();
            if (list == "myShips")
            {
                if (!ReadIndex(Items.enemyShips, out index))
                    return;
                target = Items.enemyShips[index];
            }
            else if (list == "playerFleet")
            {
                if (!ReadIndex(Items.enemyFleet, out index))
                    return;
                target = Items.enemyFleet[index];
            }
            else if (list == "enemyShips")
            {
                if (!ReadIndex(Items.myShips, out index))
                    return;
                target = Items.myShips[index];
            }
            else if (list == "enemyFleet")
            {
                if (!ReadIndex(Items.playerFleet, out index))
                    return;
                target = Items.playerFleet[index];
            }
            else if (list == "Planets")
            {
                if (!ReadIndex(Items.Planets, out index))
                    return;
                target = Items.objList[Items.Planets[index]];
            }

            myShip.AddToFleetOn = false;
            myShip.attackOn = false;
            myShip.alive = true;
            myShip.moveToTargetOn = true;
            myShip.MoveToTarget(target, myShip.moveToTargetOn);

        }

        /// <summary>
        /// Reads the ship and fleet first. When the joined object is another sender-side ship, both
        /// ships go into the fleet and the fleet moves to the first ship. Otherwise the index is
        /// read and discarded and only the first ship is added.
        /// </summary>
        public void AddEnemyToFleet()
        {
            int index;
            if (!ReadIndex(Items.enemyShips, out index))
                return;
            Ship myShip = Items.enemyShips[index];
            if (!ReadIndex(Items.enemyFleet, out index))
                return;
            Fleet myFleet = Items.enemyFleet[index];

            myShip.AddToFleetOn = true;
            myShip.moveToTargetOn = true;
            myShip.attackOn = false;

            if (packetReader.ReadString() == "myShips")
            {
                if (!ReadIndex(Items.enemyShips, out index))
                    return;
                Ship myShip2 = Items.enemyShips[index];
                myFleet.AddShip(myShip);
                myFleet.AddShip(myShip2);
                myFleet.position = myShip.position;
                myShip.fleet = myFleet;
                myShip2.fleet = myFleet;
                myShip2.inFleetOn = true;
                myShip2.selected = false;
                myShip.inFleetOn = true;
                myShip.target = null;
                myShip.moveToTargetOn = false;
                myShip.AddToFleetOn = false;
            }
            else
            {
                packetReader.ReadInt32();
                myShip.fleet = myFleet;
                myFleet.AddShip(myShip);
                myShip.inFleetOn = true;
                myShip.target = null;
                myShip.moveToTargetOn = false;
                myShip.AddToFleetOn = false;
            }
        }

        /// <summary>
        /// Reads the fleet index, stops any attack and hands the destination to the fleet.
        /// </summary>
        public void FleetMoveCommand()
        {
            int fleetIndex;
            if (!ReadIndex(Items.enemyFleet, out fleetIndex))
                return;
            Fleet myFleet = Items.enemyFleet[fleetIndex];
            myFleet.attacking = false;
            myFleet.FleetMoveCommand(packetReader.ReadVector2());
        }

        /// <summary>
        /// Resolves the target with the same mirrored list mapping as MoveToTarget, then turns off
        /// fleet joining and starts the attack.
        /// </summary>
        public void ShipAttackComand()
        {
            int index;
            if (!ReadIndex(Items.enemyShips, out index))
                return;
            Ship myShip = Items.enemyShips[index];
            Obj target = Items.objList[0];
            string list = packetReader.ReadString();
            if (list == "myShips")
            {
                if (!ReadIndex(Items.enemyShips, out index))
                    return;
                target = Items.enemyShips[index];
            }
            else if (list == "playerFleet")
            {
                if (!ReadIndex(Items.enemyFleet, out index))
                    return;
                target = Items.enemyFleet[index];
            }
            else if (list == "enemyShips")
            {
                if (!ReadIndex(Items.myShips, out index))
                    return;
                target = Items.myShips[index];
            }
            else if (list == "enemyFleet")
            {
                if (!ReadIndex(Items.playerFleet, out index))
                    return;
                target = Items.playerFleet[index];
            }
            else if (list == "Planets")
            {
                if (!ReadIndex(Items.Planets, out index))
                    return;
                target = Items.objList[Items.Planets[index]];
            }

            myShip.AddToFleetOn = false;
            myShip.Attack(target);
        }

        /// <summary>
        /// Fleet counterpart of ShipAttackComand, using the same mirrored target lookup.
        /// </summary>
        public void FleetAttackCommand()
        {
            int index;
            if (!ReadIndex(Items.enemyFleet, out index))
                return;
            Fleet myFleet = Items.enemyFleet[index];

            Obj target = Items.objList[0];
            string list = packetReader.ReadString();
            if (list == "myShips")
            {
                if (!ReadIndex(Items.enemyShips, out index))
                    return;
                target = Items.enemyShips[index];
            }
            else if (list == "playerFleet")
            {
                if (!ReadIndex(Items.enemyFleet, out index))
                    return;
                target = Items.enemyFleet[index];
            }
            else if (list == "enemyShips")
            {
                if (!ReadIndex(Items.myShips, out index))
                    return;
                target = Items.myShips[index];
            }
            else if (list == "enemyFleet")
            {
                if (!ReadIndex(Items.playerFleet, out index))
                    return;
                target = Items.playerFleet[index];
            }
            else if (list == "Planets")
            {
                if (!ReadIndex(Items.Planets, out index))
                    return;
                target = Items.objList[Items.Planets[index]];
            }
            myFleet.FleetAttackCommand(target);
        }

        /// <summary>
        /// The damage amount is not in the packet. It is the attacking enemy ship's local damage
        /// value. The target is resolved through the mirrored lists and matched by exact runtime
        /// type, so a subclass of Fleet, Ship or Planet takes none of the branches.
        /// </summary>
        public void ShipDamageDealt()
        {
            int index;
            if (!ReadIndex(Items.enemyShips, out index))
                return;
            Ship myDamageShip = Items.enemyShips[index];
            Obj myObj = Items.objList[0];
            string list = packetReader.ReadString();
            if (list == "myShips")
            {
                if (!ReadIndex(Items.enemyShips, out index))
                    return;
                myObj = Items.enemyShips[index];
            }
            else if (list == "playerFleet")
            {
                if (!ReadIndex(Items.enemyFleet, out index))
                    return;
                myObj = Items.enemyFleet[index];
            }
            else if (list == "enemyShips")
            {
                if (!ReadIndex(Items.myShips, out index))
                    return;
                myObj = Items.myShips[index];
            }
            else if (list == "enemyFleet")
            {
                if (!ReadIndex(Items.playerFleet, out index))
                    return;
                myObj = Items.playerFleet[index];
            }
            else if (list == "Planets")
            {
                if (!ReadIndex(Items.Planets, out index))
                    return;
                myObj = Items.objList[Items.Planets[index]];
            }
            if (myObj.GetType() == typeof(Fleet))
            {
                Fleet myDamageFleet = (Fleet)myObj;
                myDamageFleet.Damage(myDamageShip.damage, myDamageShip);
            }
            else if (myObj.GetType() == typeof(Ship))
            {
                Ship myDamageShip2 = (Ship)myObj;
                myDamageShip2.Damage(myDamageShip.damage, myDamageShip);
            }
            else if (myObj.GetType() == typeof(Planet))
            {
                // Planets record the attacker and lose health directly, with no Damage method
                // call.
                Planet myDamagePlanet = (Planet)myObj;
                myDamagePlanet.lastDamagingShip = myDamageShip;
                myObj.health -= myDamageShip.damage;
            }
        }

        /// <summary>
        /// Overwrites this peer's copy of the sender's ship and fleet with the values sent. An
        /// invalid ship index ends the method before the planet and fleet fields are read.
        /// </summary>
        public void ObjUpdate()
        {
            int index;
            if (!ReadIndex(Items.enemyShips, out index))
                return;
            Ship myShip = Items.enemyShips[index];
            myShip.health = packetReader.ReadInt32();
            myShip.position = packetReader.ReadVector2();
            myShip.alive = packetReader.ReadBoolean();

            if (!ReadIndex(Items.Planets, out index))
                return;
            Planet myPlanet = (Planet)Items.objList[Items.Planets[index]];
            // Ownership moves only toward the sender: a true flag makes the planet Items.enemy
            // here and takes its health. A false flag discards the health and leaves the
            // controller as it is.
            if (packetReader.ReadBoolean())
            {
                myPlanet.controller = Items.enemy;
                myPlanet.health = packetReader.ReadInt32();
            }
            else
            {
                packetReader.ReadInt32();
            }
            if (!ReadIndex(Items.enemyFleet, out index))
                return;
            Fleet myFleet = Items.enemyFleet[index];
            myFleet.health = packetReader.ReadInt32();
            myFleet.position = packetReader.ReadVector2();
            myFleet.alive = packetReader.ReadBoolean();
        }

        /// <summary>
        /// The message carries no value, so it flips the remote mark. Both screens agree only while
        /// every ReadyUp arrives, which is why they are sent Reliable.
        /// </summary>
        public void ReadyUp()
        {
            if (rdyColor[1] == Color.Black)
            {
                rdyColor[1] = Color.Green;
            }
            else
            {
                rdyColor[1] = Color.Black;
            }
        }

        /// <summary>
        /// A StartGame from the peer puts this side into the match with the joiner's mirrored
        /// layout.
        /// </summary>
        public void StartGame()
        {
            JoinLevel1();
        }

        /// <summary>
        /// Releases any current session and hosts a new one. CreateSession then calls LobbyStart,
        /// which empties slot 1 and clears both ready marks.
        /// </summary>
        public void LeaveGame()
        {
            if (networkSession != null)
            {
                networkSession.Dispose();
                networkSession = null;
            }
            CreateSession();
        }
    }
}
