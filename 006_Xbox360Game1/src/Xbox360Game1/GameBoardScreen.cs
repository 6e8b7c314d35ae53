/*
 * Runs one match on a square, octagonal or circular board. The constructors build four player
 * seats and a GameStats from the menu choices. LoadContent then loads every asset, builds the
 * board, its edge walls, four goal boxes, cannons, particle systems, skybox and water, and stops
 * the fixed pieces from colliding with one another. While the screen is active, Update advances
 * stats, items, stars, balls and particles; HandleInput handles pausing, sudden death and per-seat
 * updates, and once a winner is set it tears the board down with CloseBoard and pushes a results
 * screen. GreenCollision is the collision callback on the goal boxes and turns star hits into
 * damage, while Draw renders the scene and HUD. Seat index i (0..3) is shared by players, cannons,
 * boxes, colors and smoke systems, and LoadContent must run before Update, Draw or CloseBoard,
 * because those methods use objects that LoadContent creates.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Threading;
using JigLibX.Collision;
#endregion

namespace Xbox360Game1
{
    /// <summary>
    /// The game board screen is the heart of the game. It holds all the objects that
    /// collide and displays the explosion effects
    /// </summary>
    public class GameBoardScreen : GameScreen
    {
        #region Fields
        /// <summary>
        /// Screen-owned content manager created in the constructor. Every asset of the match loads
        /// through it, so UnloadContent can release all of them in one call.
        /// </summary>
        ContentManager content;
        /// <summary>
        /// Four goal boxes, one per seat. Index i pairs with players[i] and cannons[i];
        /// GreenCollision and Draw both depend on that pairing.
        /// </summary>
        BoxObject[] boxes;
        /// <summary>
        /// Immovable black wall pieces around the board. LoadContent sizes this array by board
        /// shape (8 for square, 4 for octagon, 12 for circle) and fills every slot.
        /// </summary>
        BoxObject[] edges;
        Board board;
        Model boardModel;
        Model boxModel;
        Model cannonModel;
        Model dcannonModel;
        /// <summary>
        /// Number of stars LoadContent adds to the StarManager, with one AddStar call per unit.
        /// </summary>
        int level;
        /// <summary>
        /// Board shape selector: 1 is square, 2 octagon, 3 circle. LoadContent treats any other
        /// value as square.
        /// </summary>
        int type;
        /// <summary>
        /// Model name chosen from type in LoadContent. The second switch in LoadContent also uses
        /// it to pick the edge layout.
        /// </summary>
        string bname;
        /// <summary>
        /// Four seat slots, indexed 0..3. The same index selects the matching cannon, goal box,
        /// color and smoke system.
        /// </summary>
        Player[] players;
        Cannon[] cannons;
        /// <summary>
        /// Per-seat colors from the menu. They tint the cannons and HUD tabs and are handed to
        /// BallManager.
        /// </summary>
        Color[] colors;
        /// <summary>
        /// GameTime from the last active Update. HandleInput passes it to Player.Update because
        /// HandleInput receives no time of its own; it is null until Update first runs while the
        /// screen is active.
        /// </summary>
        GameTime myGameTime;
        /// <summary>
        /// Match statistics. GameStats decides when the game has started, whether sudden death is
        /// on, who won and when the results may be left.
        /// </summary>
        GameStats gameStats;
        SoundEffect bang;

        /// <summary>
        /// Returns the hit sound, reloading it through content when the cached instance has been
        /// disposed, for example after UnloadContent has emptied the content manager.
        /// </summary>
        SoundEffect Bang
        {
            get
            {
                if (bang.IsDisposed)
                {
                    bang = content.Load<SoundEffect>("Audio/Sounds/button-10");
                }
                
                return bang;
            }
        }
        SoundEffect bing;

        /// <summary>
        /// Same reload-on-dispose pattern as Bang, for the sound played when a hit does no damage.
        /// </summary>
        SoundEffect Bing
        {
            get
            {
                if (bing.IsDisposed)
                {
                    bing = content.Load<SoundEffect>("Audio/Sounds/sound4");
                }
                return bing;
            }
        }

        /// <summary>
        /// HUD tab texture for the current board shape. Draw draws it once per screen corner,
        /// tinted by that seat's color.
        /// </summary>
        Texture2D statsTab;
        /// <summary>
        /// Passed to every Player and to GameStats, and later to the singleplayer results screen.
        /// </summary>
        AIDifficulty difficulty;
        /// <summary>
        /// Item system created in LoadContent. It is also handed to BallManager and is closed in
        /// CloseBoard.
        /// </summary>
        SpecialItems specialItems;
        public bool gameStarted = false;
        /// <summary>
        /// Set to GameStats' sudden-death flag after SuddenDeath runs. While it is false,
        /// HandleInput keeps firing the automatic sudden-death triggers.
        /// </summary>
        bool wasSD = false;



        /// <summary>
        /// Whether seat 0 may call sudden death. The value is copied into GameStats in LoadContent,
        /// so changing it after load does not reach GameStats.
        /// </summary>
        public bool allowSD = false;
        /// <summary>
        /// When allowSD is also true, HandleInput calls SuddenDeath as soon as GameStats reports
        /// the game started.
        /// </summary>
        public bool startinSD = false;

        /// <summary>
        /// Water plane under the board. Sudden death and the number keys in UpdateWater change how
        /// it looks.
        /// </summary>
        WaterI water;
        /// <summary>
        /// Skybox, which is updated in UpdateWater and drawn first in Draw.
        /// </summary>
        SkyBox sb;
        #endregion



        #region Vars Used for Explosion Particles
        /// <summary>
        /// Particle System for the explosions between balls and boxes
        /// </summary>
        ParticleSystem explosionParticles;

        /// <summary>
        /// Particle System for the smoke from the destroyed boxes
        /// </summary>
        ParticleSystem[] smokeParticles = new ParticleSystem[4];

        /// <summary>
        /// The amount of explosion particles per explosion
        /// This simulates how powerful the explosions are
        /// </summary>
        private const int numExplosionParticles = 50;

        /// <summary>
        /// The amount of smoke particles per destroyed box per update
        /// This simulates how long the smoke will last
        /// </summary>
        private const int numSmokeParticles = 40;
        #endregion

        #region Constructor
        /// <summary>
        /// Sets all the vars of the game and creates a new GameStats object with all the stats
        /// </summary>
        /// <param name="smanager">ScreenManager</param>
        /// <param name="gPlayers">PlayerIndexes of participating players</param>
        /// <param name="stype">Type of board</param>
        /// <param name="slevel">Stars per player</param>
        /// <param name="canontypes">CannonTypes of participating cannons</param>
        /// <param name="fires">Buttons selected to fire the cannons</param>
        /// <param name="cols">Colors of the cannons</param>
        /// <param name="difficulty">Difficulty of game</param>
        public GameBoardScreen(ScreenManager smanager, PlayerIndex?[] gPlayers, int stype, int slevel, CannonType[] canontypes,
            Buttons[] fires, Color[] cols, AIDifficulty difficulty)
        {
            // A private ContentManager lets this screen unload all of its assets without touching
            // content owned by the rest of the game.
            content = new ContentManager(smanager.Game.Services);
            content.RootDirectory = "Content";
            // DISABLE NOTIFICATIONS
            Guide.NotificationPosition = Microsoft.Xna.Framework.GamerServices.NotificationPosition.TopCenter;

            // Level and Type are set through their properties, so LoadContent sees the chosen star
            // count and board shape.
            Level = slevel;
            Type = stype;
            this.difficulty = difficulty;
            colors = cols;
            // A new match always starts with sudden death unset.
            wasSD = false;

            // All four slots are always filled. gPlayers, canontypes, fires and cols must each
            // have at least four entries.
            players = new Player[4];
            cannons = new Cannon[4];

            for (int i = 0; i < 4; i++)
            {
                // A null PlayerIndex marks a seat with no controller, and that Player is built
                // with false and no index. The number passed is the 1-based seat, so seat 0
                // becomes player 1.
                if (gPlayers[i].HasValue)
                {
                    players[i] = new Player(true, gPlayers[i].Value, i+1, canontypes[i], smanager, fires[i], colors[i], difficulty);
                }
                else
                {
                    players[i] = new Player(false, null, i+1, canontypes[i], smanager, fires[i], colors[i], difficulty);
                }
            }

            // GameStats is built only after all four players exist, from the same array, board
            // type and difficulty.
            gameStats = new GameStats(players, type, difficulty, smanager);
        }

        /// <summary>
        /// Sets all the vars of the game and creates a new GameStats object with all the stats
        /// </summary>
        /// <param name="smanager">ScreenManager</param>
        /// <param name="gPlayers">PlayerIndexes of participating players</param>
        /// <param name="stype">Type of board</param>
        /// <param name="slevel">Stars per player</param>
        /// <param name="canontypes">CannonTypes of participating cannons</param>
        /// <param name="fires">Buttons selected to fire the cannons</param>
        /// <param name="cols">Colors of the cannons</param>
        /// <param name="difficulty">Difficulty of game</param>
        /// <param name="allowsd">Can Sudden Death be called</param>
        /// <param name="SDon">Always sudden death</param>
        public GameBoardScreen(ScreenManager smanager, PlayerIndex?[] gPlayers, int stype, int slevel, CannonType[] canontypes,
            Buttons[] fires, Color[] cols, AIDifficulty difficulty, bool allowsd, bool SDon):
            this(smanager,gPlayers,stype,slevel,canontypes,fires,cols,difficulty)
        {
            // These assignments run after the eight-argument constructor has finished, so they
            // replace the false defaults of allowSD and startinSD.
            this.allowSD = allowsd;
            this.startinSD = SDon;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Property for the current game board type (1=Square, 2=Octagon, 3=Circle)
        /// </summary>
        public int Type
        {
            get { return type; }
            // Only LoadContent reads this value, so changing Type after load does not rebuild the
            // board.
            set { type = value; }
        }

        /// <summary>
        /// Property for the current amount of stars per player
        /// </summary>
        public int Level
        {
            get { return level; }
            // Read only by LoadContent when it adds stars; setting it later adds none.
            set { level = value; }
        }

        /// <summary>
        /// Property for the players in game
        /// </summary>
        public Player[] Players
        {
            get { return players; }
            set { players = value; }
        }

        /// <summary>
        /// Property for the GameStats object used to hold all stats
        /// </summary>
        public GameStats GameStats
        {
            get { return gameStats; }
            set { gameStats = value; }
        }

        /// <summary>
        /// Property for returning the colors of this session
        /// </summary>
        public Color[] Colors
        {
            get { return colors; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the content of the game including the 3D models and graphical objects
        /// Also create the particle systems needed and initializes all the starting positions
        /// </summary>
        public override void LoadContent()
        {
            // The board type picks the model name, the number of edge pieces and the HUD tab.
            // Unknown values get the square layout, so bname always ends up as one of three names.
            switch (type)
            {
                case 1:
                    bname = "board";
                    edges = new BoxObject[8];
                    statsTab = content.Load<Texture2D>("Images/HUDTextures/squaretab");
                    break;
                case 2:
                    bname = "octo";
                    edges = new BoxObject[4];
                    statsTab = content.Load<Texture2D>("Images/HUDTextures/octotab");
                    break;
                case 3:
                    bname = "circle";
                    edges = new BoxObject[12];
                    statsTab = content.Load<Texture2D>("Images/HUDTextures/circletab");
                    break;
                default:
                    bname = "board";
                    edges = new BoxObject[8];
                    statsTab = content.Load<Texture2D>("Images/HUDTextures/squaretab");
                    break;
            }


            // There are always four goal boxes, one per seat, whatever the board shape.
            boxModel = content.Load<Model>("Models/box");
            boxes = new BoxObject[4];
    
            boardModel = content.Load<Model>("Models/" + bname);
            cannonModel = content.Load<Model>("Models/single");
            dcannonModel = content.Load<Model>("Models/double");
            // Both sounds load eagerly here. The Bang and Bing properties reload them later if
            // they have been disposed.
            bang = content.Load<SoundEffect>("Audio/Sounds/button-10");
            bing = content.Load<SoundEffect>("Audio/Sounds/sound4");

            // Music loops. Random.Next(10) + 1 yields 1..10, which SongName turns into a track
            // path.
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(content.Load<Song>(SongName(ScreenManager.Random.Next(10) + 1)));
            // The board texture name is a random integer from 0 up to, but not including, the
            // saved MaxTexture, turned into a string; for example, 3 becomes "3".
            int rand = ScreenManager.Random.Next(ScreenManager.Saver.gamesave.MaxTexture);
            string texture = rand.ToString();
            board = new Board(ScreenManager,boardModel,Matrix.Identity,new Vector3(0,10,0),texture);

            // The item system is shared with BallManager here, and CloseBoard clears that link
            // again.
            specialItems = new SpecialItems(ScreenManager,content.Load<Model>("Models/items"),players,content);
            specialItems.Initialize();

            ScreenManager.BallManager.specialItems = specialItems;


            // A seat's cannon uses the model from Models/double only when its CannonType is
            // Double, and Models/single otherwise. Both are placed at the player's position.
            for (int i = 0; i < 4; i++)
            {
                if (players[i].myCannon.myType == CannonType.Double)
                {
                    cannons[i] = new Cannon(ScreenManager,dcannonModel,Matrix.Identity,players[i].MyPosition);
                }
                else 
                { 
                    cannons[i] = new Cannon(ScreenManager,cannonModel,Matrix.Identity,players[i].MyPosition);
                }
            }

            // Cannons take the same per-seat colors that Draw uses for the HUD tabs.
            for (int i = 0; i < 4; i++)
            {
                cannons[i].SetColor(colors[i].ToVector3());
            }

            // The board body stays fixed under impacts.
            board.PhysicsBody.Immovable = true;
            // One explosion system is shared by all goal hits. The four smoke systems give each
            // seat its own plume.
            this.explosionParticles = new ParticleSystem(ScreenManager.Game, content,
                @"Effects/LargeExplosionSettings");
            this.explosionParticles.Initialize();

            for (int i = 0; i < smokeParticles.Length; i++)
            {
                this.smokeParticles[i] = new ParticleSystem(ScreenManager.Game, content, @"Effects/SmokePlumeSettings");
                this.smokeParticles[i].Initialize();
            }

            // sz is the long side of each goal box, and for the square it also sets the edge
            // lengths. Every branch of the switch sets it, because bname always matches one of the
            // three cases.
            int sz = 0;
            switch (bname)
            {
                // Square layout with sz 17: each edge is 3 by 5 by 14 (sz − 3) and sits at ±21 on
                // one axis and ±15.5 (sz − 1.5) on the other. For example, edges[0] spans z from
                // −22.5 to −8.5, leaving −8.5..8.5 open for the 17-long goal box on that side,
                // while pairs such as edges[0] and edges[1] meet at a corner.
                case "board":
                    sz = 17;

                    // don't worry, all numbers are calculated using simple geometry
                    board.SetScale(1.05f);
                    edges[0] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(3, 5, sz-3), Matrix.Identity,
                        new Vector3(-21, 13, -(sz-1.5f)));
                    // Edges are black and immovable, so they stay in place when hit.
                    edges[0].SetColor(0, 0, 0);
                    edges[0].PhysicsBody.Immovable = true;

                    edges[1] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz-3, 5, 3), Matrix.Identity,
                        new Vector3(-(sz-1.5f), 13, -21));
                    edges[1].SetColor(0, 0, 0);
                    edges[1].PhysicsBody.Immovable = true;

                    edges[2] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz - 3, 5, 3), Matrix.Identity,
                        new Vector3((sz-1.5f), 13, -21));
                    edges[2].SetColor(0, 0, 0);
                    edges[2].PhysicsBody.Immovable = true;

                    edges[3] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(3, 5, sz - 3), Matrix.Identity,
                        new Vector3(21, 13, -(sz-1.5f)));
                    edges[3].SetColor(0, 0, 0);
                    edges[3].PhysicsBody.Immovable = true;

                    edges[4] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(3, 5, sz - 3), Matrix.Identity,
                        new Vector3(21, 13, (sz-1.5f)));
                    edges[4].SetColor(0, 0, 0);
                    edges[4].PhysicsBody.Immovable = true;

                    edges[5] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz - 3, 5, 3), Matrix.Identity,
                        new Vector3((sz-1.5f), 13, 21));
                    edges[5].SetColor(0, 0, 0);
                    edges[5].PhysicsBody.Immovable = true;

                    edges[6] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz - 3, 5, 3), Matrix.Identity,
                        new Vector3(-(sz-1.5f), 13, 21));
                    edges[6].SetColor(0, 0, 0);
                    edges[6].PhysicsBody.Immovable = true;

                    edges[7] = new BoxObject(ScreenManager, boxModel, new Vector3(3, 5, sz-3),
                        Matrix.Identity, new Vector3(-21, 13, (sz-1.5f)));
                    edges[7].SetColor(0, 0, 0);
                    edges[7].PhysicsBody.Immovable = true;

                    // Every shape adds level stars at the same point above the board's centre.
                    for (int i = 0; i < level; i++)
                    {
                        ScreenManager.StarManager.AddStar(new Vector3(0, 12, 0));
                    }
                    break;
                // Octagon layout: four walls of length 17, rotated ±45° about Y and centred at
                // (±15, ±15), close the corners. The four sides are left to the goal boxes.
                case "octo":
                    sz = 17;
                    // don't worry, all numbers are calculated using simple geometry
                    board.SetScale(1.07f);
                    edges[0] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz, 5, 3), Matrix.Identity *
                        Matrix.CreateRotationY((float)(Math.PI / 4)),
                        new Vector3(-15, 13, -15));
                    edges[0].SetColor(0, 0, 0);
                    edges[0].PhysicsBody.Immovable = true;

                    edges[1] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz, 5, 3), Matrix.Identity *
                        Matrix.CreateRotationY((float)(-Math.PI / 4)),
                        new Vector3(15, 13, -15));
                    edges[1].SetColor(0, 0, 0);
                    edges[1].PhysicsBody.Immovable = true;

                    edges[2] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz, 5, 3), Matrix.Identity*
                        Matrix.CreateRotationY((float)(-Math.PI / 4)),
                        new Vector3(-15, 13, 15));
                    edges[2].SetColor(0, 0, 0);
                    edges[2].PhysicsBody.Immovable = true;

                    edges[3] = new BoxObject (ScreenManager, boxModel,
                        new Vector3(sz, 5, 3), Matrix.Identity *
                        Matrix.CreateRotationY((float)(Math.PI / 4)),
                        new Vector3(15, 13, 15));
                    edges[3].SetColor(0, 0, 0);
                    edges[3].PhysicsBody.Immovable = true;

                    for (int i = 0; i < level; i++)
                    {
                        ScreenManager.StarManager.AddStar(new Vector3(0, 12, 0));
                    }
                    break;
                // Circle layout: twelve walls, each 8.8 long (16 × 0.55) and 2 thick, three per
                // quadrant. They are rotated by 0.14π, 0.25π and 0.36π (about 25°, 45° and 65°),
                // with signs varying by quadrant, to follow the rim between the goal boxes.
                case "circle":
                    sz = 16;
                    // don't worry, all numbers are calculated using simple geometry
                    board.SetScale(1.04f);
                    edges[0] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz*.55f, 5, 2), Matrix.Identity *
                        Matrix.CreateRotationY((float)(Math.PI * 0.14)), 
                        new Vector3(-11.5f, 13, -19));
                    edges[0].SetColor(0, 0, 0);
                    edges[0].PhysicsBody.Immovable = true;

                    edges[1] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz*.55f, 5, 2), Matrix.Identity *
                        Matrix.CreateRotationY((float)(Math.PI/4)),
                        new Vector3(-15.5f, 13, -15.5f));
                    edges[1].SetColor(0, 0, 0);
                    edges[1].PhysicsBody.Immovable = true;

                    edges[2] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz*.55f, 5, 2), Matrix.Identity *
                        Matrix.CreateRotationY((float)(Math.PI * 0.36)),
                        new Vector3(-19, 13, -11.5f));
                    edges[2].SetColor(0, 0, 0);
                    edges[2].PhysicsBody.Immovable = true;

                    edges[3] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz * .55f, 5, 2), Matrix.Identity *
                        Matrix.CreateRotationY((float)(-Math.PI * 0.14)),
                        new Vector3(11.5f, 13, -19));
                    edges[3].SetColor(0, 0, 0);
                    edges[3].PhysicsBody.Immovable = true;

                    edges[4] = new BoxObject(ScreenManager, boxModel,
                       new Vector3(sz * .55f, 5, 2), Matrix.Identity *
                        Matrix.CreateRotationY((float)(-Math.PI / 4)),
                        new Vector3(15.5f, 13, -15.5f));
                    edges[4].SetColor(0, 0, 0);
                    edges[4].PhysicsBody.Immovable = true;

                    edges[5] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz * .55f, 5, 2), Matrix.Identity *
                        Matrix.CreateRotationY((float)(-Math.PI * 0.36)),
                        new Vector3(19, 13, -11.5f));
                    edges[5].SetColor(0, 0, 0);
                    edges[5].PhysicsBody.Immovable = true;

                    edges[6] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz * .55f, 5, 2), Matrix.Identity *
                        Matrix.CreateRotationY((float)(-Math.PI * 0.14)),
                        new Vector3(-11.5f, 13, 19));
                    edges[6].SetColor(0, 0, 0);
                    edges[6].PhysicsBody.Immovable = true;

                    edges[7] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz * .55f, 5, 2), Matrix.Identity *
                        Matrix.CreateRotationY((float)(-Math.PI / 4)),
                        new Vector3(-15.5f, 13, 15.5f));
                    edges[7].SetColor(0, 0, 0);
                    edges[7].PhysicsBody.Immovable = true;

                    edges[8] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz * .55f, 5, 2), Matrix.Identity *
                        Matrix.CreateRotationY((float)(-Math.PI * 0.36)),
                        new Vector3(-19, 13, 11.5f));
                    edges[8].SetColor(0, 0, 0);
                    edges[8].PhysicsBody.Immovable = true;

                    edges[9] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz * .55f, 5, 2), Matrix.Identity *
                        Matrix.CreateRotationY((float)(Math.PI * 0.14)),
                        new Vector3(11.5f, 13, 19));
                    edges[9].SetColor(0, 0, 0);
                    edges[9].PhysicsBody.Immovable = true;

                    edges[10] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz * .55f, 5, 2), Matrix.Identity *
                        Matrix.CreateRotationY((float)(Math.PI / 4)),
                        new Vector3(15.5f, 13, 15.5f));
                    edges[10].SetColor(0, 0, 0);
                    edges[10].PhysicsBody.Immovable = true;

                    edges[11] = new BoxObject(ScreenManager, boxModel,
                        new Vector3(sz * .55f, 5, 2), Matrix.Identity *
                        Matrix.CreateRotationY((float)(Math.PI * 0.36)),
                        new Vector3(19, 13, 11.5f));
                    edges[11].SetColor(0, 0, 0);
                    edges[11].PhysicsBody.Immovable = true;

                    for (int i = 0; i < level; i++)
                    {
                        ScreenManager.StarManager.AddStar(new Vector3(0, 12, 0));
                    }
                    break;
            }

     

            // Goal boxes are 3 deep and sz long. Seat 0 is at z = 21, seat 1 at z = −21, seat 2 at
            // x = −21 and seat 3 at x = 21. Each is immovable and set inactive, and each skin's
            // callback is GreenCollision.
            boxes[0] = new BoxObject(ScreenManager, boxModel,
                new Vector3(sz, 3, 3), Matrix.Identity,
                new Vector3(0, 14, 21));
            boxes[0].PhysicsBody.Immovable = true;
            boxes[0].PhysicsBody.SetInactive();
            // Blue is the resting color. GreenCollision turns a box red on a damaging hit or black
            // at zero energy, and Draw replaces the red afterwards.
            boxes[0].SetColor(0, 0, 1);
            boxes[0].PhysicsSkin.callbackFn += GreenCollision;

            boxes[1] = new BoxObject(ScreenManager, boxModel,
                new Vector3(sz, 3, 3), Matrix.Identity,
                new Vector3(0, 14, -21));            
            boxes[1].PhysicsBody.Immovable = true;
            boxes[1].PhysicsBody.SetInactive();
            boxes[1].SetColor(0, 0, 1);
            boxes[1].PhysicsSkin.callbackFn += GreenCollision;

            boxes[3] = new BoxObject(ScreenManager, boxModel,
                new Vector3(3, 3, sz), Matrix.Identity,
                new Vector3(21, 14, 0));
            boxes[3].PhysicsBody.Immovable = true;
            boxes[3].PhysicsBody.SetInactive();
            boxes[3].SetColor(0, 0, 1);
            boxes[3].PhysicsSkin.callbackFn += GreenCollision;

            boxes[2] = new BoxObject(ScreenManager, boxModel,
                new Vector3(3, 3, sz), Matrix.Identity,
                new Vector3(-21, 14, 0));
            boxes[2].PhysicsBody.Immovable = true;
            boxes[2].PhysicsBody.SetInactive();
            boxes[2].SetColor(0, 0, 1);
            boxes[2].PhysicsSkin.callbackFn += GreenCollision;

            // The fixed pieces are told to ignore each other in both directions: each goal box
            // with every edge, the board and all four cannons, and each edge with the board and
            // the cannons. The edge-to-board and edge-to-cannon entries sit inside the box loop,
            // so they are added once per box.
            for (int i = 0; i < boxes.Length; i++)
            {
                if(edges != null)
                {
                    for(int j = 0; j < edges.Length; j++)
                    {
                    edges[j].PhysicsSkin.NonCollidables.Add(boxes[i].PhysicsSkin);
                    boxes[i].PhysicsSkin.NonCollidables.Add(edges[j].PhysicsSkin);
                    edges[j].PhysicsSkin.NonCollidables.Add(board.PhysicsSkin);
                    board.PhysicsSkin.NonCollidables.Add(edges[j].PhysicsSkin);
                    edges[j].PhysicsSkin.NonCollidables.Add(cannons[0].PhysicsSkin);
                    edges[j].PhysicsSkin.NonCollidables.Add(cannons[1].PhysicsSkin);
                    edges[j].PhysicsSkin.NonCollidables.Add(cannons[2].PhysicsSkin);
                    edges[j].PhysicsSkin.NonCollidables.Add(cannons[3].PhysicsSkin);
                    cannons[0].PhysicsSkin.NonCollidables.Add(edges[j].PhysicsSkin);
                    cannons[1].PhysicsSkin.NonCollidables.Add(edges[j].PhysicsSkin);
                    cannons[2].PhysicsSkin.NonCollidables.Add(edges[j].PhysicsSkin);
                    cannons[3].PhysicsSkin.NonCollidables.Add(edges[j].PhysicsSkin);
                    }
                }
                boxes[i].PhysicsSkin.NonCollidables.Add(board.PhysicsSkin);
                board.PhysicsSkin.NonCollidables.Add(boxes[i].PhysicsSkin);
                
                boxes[i].PhysicsSkin.NonCollidables.Add(cannons[0].PhysicsSkin);
                boxes[i].PhysicsSkin.NonCollidables.Add(cannons[1].PhysicsSkin);
                boxes[i].PhysicsSkin.NonCollidables.Add(cannons[2].PhysicsSkin);
                boxes[i].PhysicsSkin.NonCollidables.Add(cannons[3].PhysicsSkin);

                cannons[0].PhysicsSkin.NonCollidables.Add(boxes[i].PhysicsSkin);
                cannons[1].PhysicsSkin.NonCollidables.Add(boxes[i].PhysicsSkin);
                cannons[2].PhysicsSkin.NonCollidables.Add(boxes[i].PhysicsSkin);
                cannons[3].PhysicsSkin.NonCollidables.Add(boxes[i].PhysicsSkin);
            }

            // The board and the cannons also ignore each other, which completes the exclusion set.
            board.PhysicsSkin.NonCollidables.Add(cannons[0].PhysicsSkin);
            board.PhysicsSkin.NonCollidables.Add(cannons[1].PhysicsSkin);
            board.PhysicsSkin.NonCollidables.Add(cannons[2].PhysicsSkin);
            board.PhysicsSkin.NonCollidables.Add(cannons[3].PhysicsSkin);
            cannons[0].PhysicsSkin.NonCollidables.Add(board.PhysicsSkin);
            cannons[1].PhysicsSkin.NonCollidables.Add(board.PhysicsSkin);
            cannons[2].PhysicsSkin.NonCollidables.Add(board.PhysicsSkin);
            cannons[3].PhysicsSkin.NonCollidables.Add(board.PhysicsSkin);
            // The camera is placed 81 units up the Y axis above the board's centre.
            ScreenManager.CameraPosition = new Vector3(0,81,0);
            ScreenManager.SetCamera();
            gameStats.LoadContent(content);
            // BallManager is turned on and given the seat colors only after all bodies exist.
            ScreenManager.BallManager.GameOn = true;
            ScreenManager.BallManager.Colors = colors;
            // The thread blocks for one second, then the game's elapsed time is reset, so the
            // first frame does not see the loading time as one long step.
            Thread.Sleep(1000);
            ScreenManager.Game.ResetElapsedTime();

            // The same cubemap path is given to both the SkyBox and the WaterI.
            string water = "Images/cubemap";

            sb = new SkyBox(ScreenManager, "Models/skybox", "Shaders/skybox", water);

            sb.Initialize();
            this.water = new WaterI(ScreenManager, water);
            this.water.Initialize();
            // These are the starting water settings. The number keys in UpdateWater and
            // SuddenDeath change them later.
            this.water.WaterAmount = 1;
            this.water.ShallowWaterColor = Color.Blue;
            this.water.DeepWaterColor = Color.Black;
            this.water.ReflectionColor = Color.White;
            this.water.WaveFrequency = 0.6f;
            this.water.WaveAmplitude = 0.5f;
            this.water.BumpHeight = 1.5f;

            // allowSD is copied only now, after both constructors have had the chance to set it.
            gameStats.AllowSD = allowSD;

            base.LoadContent();

            // A forced collection clears garbage created during loading before play begins.
            GC.Collect();
        }

        /// <summary>
        /// Unloads most parts of the game to free up memory
        /// </summary>
        public override void UnloadContent()
        {
            // Unloading the private manager disposes everything loaded through it, which is why
            // Bang and Bing check IsDisposed before playing.
            base.UnloadContent();
            this.content.Unload();
            GC.Collect();

        }

        /// <summary>
        /// Disposes of most parts of the game, used for returning to menus
        /// </summary>
        public void CloseBoard()
        {
            // Each physics body is disabled before its object is disposed and its slot is set to
            // null. After this call the board objects are gone, so HandleInput calls it only right
            // before leaving the screen.
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].PhysicsBody.DisableBody();
                boxes[i].Dispose();
                boxes[i] = null;
            }
            for (int i = 0; i < cannons.Length; i++)
            {
                cannons[i].PhysicsBody.DisableBody();
                cannons[i].Dispose();
                cannons[i] = null;
            }

            if (edges != null)
            {
                for (int i = 0; i < edges.Length; i++)
                {
                    edges[i].PhysicsBody.DisableBody();
                    edges[i].Dispose();
                    edges[i] = null;
                }
            }

            this.board.PhysicsBody.DisableBody();
            this.board.Dispose();
            this.board = null;

            this.water.Dispose();
            this.water = null;

            // The item system is closed, and BallManager's reference to it is cleared, so balls no
            // longer reach it.
            this.specialItems.Close();
            this.specialItems = null;
            ScreenManager.BallManager.specialItems = null;

            // Rumble is stopped on all four seats before the match ends.
            for (int i = 0; i < players.Length; i++)
            {
                players[i].EndVibrate();
            }

            // Ball and star managers live on ScreenManager and outlast this screen, so they are
            // reset here for the next match.
            ScreenManager.BallManager.Reset();
            ScreenManager.StarManager.Reset();


            // RE ENABLE
            Guide.NotificationPosition = Microsoft.Xna.Framework.GamerServices.NotificationPosition.TopLeft;
        }

        /// <summary>
        /// Method called every frame on the gameboard screen, includes ball manager
        /// star manager, game stats update, camera positions, and starts the smoke
        /// One it returns from the pause screen, it activates the physics engine and
        /// changes it back to the game screen.
        /// </summary>
        /// <param name="gameTime">gameTime</param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            // Base screen handling runs first on every frame, including the IsActive state checked
            // next.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            

            // Game logic runs only while this screen is active. When another screen covers it,
            // such as the pause menu, physics is switched off and rumble is stopped, which freezes
            // the match.
            if (IsActive)
            {
                gameStats.Update(gameTime);
                // Stats keep updating after a winner is set, but items stop.
                if(!gameStats.WinnerSet)
                    specialItems.Update(gameTime);

                // Physics is turned back on in the first active frame after a pause. Only this
                // assignment is under the if; the following statements run on every active frame.
                if (!ScreenManager.ActivatePhysics)
                    ScreenManager.ActivatePhysics = true;
                    // Saved for HandleInput, which passes it to Player.Update.
                    myGameTime = gameTime;
                    for (int i = 0; i < 4; i++)
                    {
                        // The cannon body's yaw follows the player's aim: a Y rotation of π/2
                        // minus Orientation. For example, an Orientation of 0 gives a 90° turn.
                        cannons[i].PhysicsBody.Orientation = Matrix.CreateRotationY(-players[i].Orientation + MathHelper.PiOver2);
                        // A seat with no energy left adds smoke at its position on every active
                        // frame.
                        if (players[i].MyEnergy <= 0)
                        {
                            UpdateSmokePlume(i);
                        }

                        // Only human-controlled seats keep their rumble running.
                        if (players[i].PlayerControlled)
                        {
                            players[i].ContinueVibrate();
                        }
                    }

                    // Stars and balls advance after the cannons are oriented for this frame.
                    ScreenManager.StarManager.Update(gameTime);
                    ScreenManager.BallManager.Update(gameTime);
                    explosionParticles.Update(gameTime);
                    explosionParticles.Update(gameTime);

                    // Each seat's smoke system advances every active frame, whether or not it is
                    // emitting.
                    for (int i = 0; i < smokeParticles.Length; i++)
                    {
                        this.smokeParticles[i].Update(gameTime);
                    }
            }
            else
            {
                // Physics is switched off on every inactive frame, not just once.
                ScreenManager.ActivatePhysics = false;
                for (int i = 0; i < players.Length; i++)
                {
                    players[i].EndVibrate();
                }
            }

            // Water and skybox update on every frame, active or not, so the background keeps
            // moving under the pause menu.
            UpdateWater(gameTime);
           
        }
        
        /// <summary>
        /// Updates the water below gameBoard if arrow keys are pressed
        /// </summary>
        /// <param name="gameTime">game time</param>
        private void UpdateWater(GameTime gameTime)
        {
            // Keyboard number keys pick water presets: 1 sets the water amount to 0, 2 and 3 pick
            // color schemes, 4 to 9 set wave frequency, amplitude and bump height, and 0 restores
            // defaults. Keys are checked in order, so with 4 and 5 both held, 5's wave values win.
            KeyboardState kb1 = Keyboard.GetState();
            if (kb1.IsKeyDown(Keys.D1))
            {
                water.WaterAmount = 0f;
            }
            KeyboardState kb2 = Keyboard.GetState();
            if (kb2.IsKeyDown(Keys.D2))
            {
                water.WaterAmount = 1f;
                water.ShallowWaterColor = Color.DarkSeaGreen;
                water.DeepWaterColor = Color.Navy;
                water.ReflectionColor = Color.DarkGray;
            }
            KeyboardState kb3 = Keyboard.GetState();
            if (kb3.IsKeyDown(Keys.D3))
            {
                water.WaterAmount = 1f;
                water.ShallowWaterColor = Color.Red;
                water.DeepWaterColor = Color.Black;
                water.ReflectionColor = Color.Yellow;
            }
            KeyboardState kb4 = Keyboard.GetState();
            if (kb4.IsKeyDown(Keys.D4))
            {
                water.WaveFrequency = 0.5f;
                water.WaveAmplitude = 0.3f;
                water.BumpHeight = 1.0f;
            }
            KeyboardState kb5 = Keyboard.GetState();
            if (kb5.IsKeyDown(Keys.D5))
            {
                water.WaveFrequency = 0.1f;
                water.WaveAmplitude = 0.1f;
                water.BumpHeight = 0.1f;
            }
            KeyboardState kb6 = Keyboard.GetState();
            if (kb6.IsKeyDown(Keys.D6))
            {
                water.WaveFrequency = 0.1f;
                water.WaveAmplitude = 0.5f;
                water.BumpHeight = 0.1f;
            }
            KeyboardState kb7 = Keyboard.GetState();
            if (kb7.IsKeyDown(Keys.D7))
            {
                water.WaveFrequency = 0.1f;
                water.WaveAmplitude = 2;
                water.BumpHeight = 1;
            }
            KeyboardState kb8 = Keyboard.GetState();
            if (kb8.IsKeyDown(Keys.D8))
            {
                water.WaveFrequency = 0.0f;
                water.WaveAmplitude = 0.0f;
                water.BumpHeight = 0.0f;
            }
            KeyboardState kb9 = Keyboard.GetState();
            if (kb9.IsKeyDown(Keys.D9))
            {
                water.WaveFrequency = 0.0f;
                water.WaveAmplitude = 0.0f;
                water.BumpHeight = 1f;
            }
            KeyboardState kbup = Keyboard.GetState();
            // Up and Down move the water plane 0.1 units along Y on each frame the key is held.
            if (kbup.IsKeyDown(Keys.Up))
            {
                water.Position += new Vector3(0,0.1f,0);
            }
            KeyboardState kbdown = Keyboard.GetState();
            if (kbdown.IsKeyDown(Keys.Down))
            {
                water.Position -= new Vector3(0, 0.1f,0);
            }
            // SetDefault is checked last, so it wins over any other key held at the same time.
            if (Keyboard.GetState().IsKeyDown(Keys.D0))
            {
                water.SetDefault();
            }
            // The skybox and water advance after any preset change, so the new values apply this
            // frame.
            sb.Update(gameTime);
            water.Update(gameTime);

        }

        /// <summary>
        /// Add a smoke particle for balls that are destroyed
        /// </summary>
        /// <param name="i">counter</param>
        private void UpdateSmokePlume(int i)
        {
                // Adds one smoke particle at the seat's position with zero velocity. Update calls
                // this once per frame for each seat at or below zero energy, so the plume lasts as
                // long as the seat stays empty; i must be 0..3.
                this.smokeParticles[i].AddParticle(players[i].MyPosition, Vector3.Zero);
        }

        /// <summary>
        /// Method to handle input for the gameboard screen.
        /// The pause menu is called from here
        /// </summary>
        /// <param name="input">Input state</param>
        public override void HandleInput(InputState input)
        {
            // Input is required; a null state is rejected before any seat is processed.
            if (input == null)
                throw new ArgumentNullException("input");
            
            // Seats are processed in order 0..3. A pause from any seat ends the loop immediately,
            // so later seats get no update this frame.
            for (int i = 0; i < players.Length; i++)
            {

                // For human seats, a controller that was connected and no longer is counts as a
                // pause request, just like the pause button.
                bool pausedTry = false;
                if(players[i].PlayerControlled)
                {
                    
                    // The seat's PlayerIndex is cast to an int to index InputState's
                    // per-controller arrays.
                    int playerIndex = (int)players[i].MyPlayerIndex;

                    KeyboardState keyboardState = input.CurrentKeyboardStates[playerIndex];
                    GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];
                    
                    pausedTry = !gamePadState.IsConnected && input.GamePadWasConnected[playerIndex];
                }

                // The pause menu is pushed for the seat that asked. Physics is stopped at once
                // instead of waiting for Update to see the screen go inactive.
                if ((input.IsPauseGame(players[i].MyPlayerIndex) && players[i].PlayerControlled) || pausedTry)
                {
                    ScreenManager.AddScreen(new PauseMenuScreen(this), players[i].MyPlayerIndex);
                    ScreenManager.ActivatePhysics = false;
                    break;
                }

                // Called inside the loop, once for each seat that reaches this point.
                base.HandleInput(input);

                // Seats are updated, and sudden death considered, only after GameStats reports the
                // game started.
                if (gameStats.GameStarted)
                {
                    // && binds tighter than ||, so SuddenDeath runs in three cases: seat 0 presses
                    // A while allowSD and CanCallSD are both true; GameStats already reports
                    // sudden death while wasSD is false; or allowSD and startinSD are both set
                    // while wasSD is false. The last two cases are checked for every seat, not
                    // only seat 0.
                    PlayerIndex playerIndex;

                    // FIGURE OUT IF SUDDEN DEATH CAN BE CALLED BY PLAYER1 AND CALL IT IF POSSIBLE.
                    if (allowSD && i == 0 && gameStats.CanCallSD &&
                        input.IsNewButtonPress(Buttons.A, players[0].MyPlayerIndex, out playerIndex) || 
                        !wasSD && gameStats.SuddenDeath || !wasSD && allowSD && startinSD)
                    {
                        SuddenDeath();
                    }

                    // The player is updated with the time saved by the last active Update.
                    players[i].Update(myGameTime, input);
                }
            }

            // FIGURE OUT IF THE MATCH IS DECIDED AND RENDER THE RESULTS SCREEN IF NECC
            if (gameStats.WinnerSet)
            {
                // Once a winner is set, physics stays off and rumble is stopped on every call
                // until the results screen takes over.
                ScreenManager.ActivatePhysics = false;
                for (int i = 0; i < players.Length; i++)
                {
                    players[i].EndVibrate();
                }

                PlayerIndex playerIndex;
                
                // Leaving waits until GameStats says the results are ready and the controlling
                // player presses A.
                if (gameStats.ReadyToExit && input.IsNewButtonPress(Buttons.A,
                    ControllingPlayer, out playerIndex))
                {
                    // Board objects are torn down before the results screen is added; the new
                    // screen still receives this screen as an argument.
                    CloseBoard();

                    // A human in seat 1 selects the multiplayer results; otherwise the
                    // singleplayer results screen is used, with the difficulty.
                    if (players[1].PlayerControlled)
                    {
                        ScreenManager.AddScreen(new MultiplayerResultsScreen(this),
                            players[0].MyPlayerIndex);
                    }
                    else
                    {
                        ScreenManager.AddScreen(new SingleplayerResultsScreen(this, difficulty),
                           players[0].MyPlayerIndex);
                    }
                    
                    // This screen removes itself only after its results screen has been added.
                    ExitScreen();
                }
            }


        }

        /// <summary>
        /// Method to draw the gameboard screen.
        /// stacks lots of 3D objects including boxes, cannons, stars, balls
        /// also draws explosion particles, smoke, water, and the board
        /// </summary>
        /// <param name="gameTime">gametime</param>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // Alpha blending and alpha testing are turned off before the opaque 3D pass, since
            // sprite drawing elsewhere can leave them on.
            ScreenManager.GraphicsDevice.RenderState.AlphaBlendEnable = false;
            ScreenManager.GraphicsDevice.RenderState.AlphaTestEnable = false;

            // FIX THE BLACK PROBLEM
            ScreenManager.GraphicsDevice.RenderState.DepthBufferEnable = true;

            // Wrap addressing on sampler 0 lets texture coordinates outside 0..1 repeat the
            // texture.
            ScreenManager.GraphicsDevice.SamplerStates[0].AddressV = TextureAddressMode.Wrap;
            ScreenManager.GraphicsDevice.SamplerStates[0].AddressU = TextureAddressMode.Wrap;

            // The scene draws in this order: skybox, water, board, goal boxes, edges, cannons,
            // items, then explosions and smoke, balls and stars.
            sb.Draw(gameTime);
            water.Draw(gameTime);
            board.Draw(gameTime);

            // BEGIN CODE TO DRAW BOXES
            for (int i = 0; i < 4; i++)
            {
                // Each box is drawn with its current color before any recoloring below, so a red
                // hit color shows for exactly one drawn frame.
                boxes[i].Draw(gameTime);

                // Only red boxes (X > 0) change: blue at energy 100 or more, green below. Blue,
                // green and black all have X = 0 and keep their color until the next hit.
                if (boxes[i].GetColor().X > 0)
                {
                    if (players[i].MyEnergy >= 100)
                    {
                        boxes[i].SetColor(0, 0, 1);
                    }
                    else
                    {
                        boxes[i].SetColor(0, 1, 0);
                    }
                }
                
            }
            // END CODE TO DRAW BOXES

            // ALWAYS DRAW EDGES
            for (int i = 0; i < edges.Length; i++)
            {
                edges[i].Draw(gameTime);
            }
            // END EDGES

            // DRAW CANNONS
            for (int i = 0; i < cannons.Length; i++)
            {
                cannons[i].Draw(gameTime);
            }
            // END CANNONS

            specialItems.Draw(gameTime);

            // BEGIN CODE TO DRAW EXPLOSIONS
            explosionParticles.SetCamera(ScreenManager.viewMatrix,
                                         ScreenManager.projectionMatrix);
            explosionParticles.Draw(gameTime);

            for (int i = 0; i < smokeParticles.Length; i++)
            {
                this.smokeParticles[i].SetCamera(ScreenManager.viewMatrix,
                                                 ScreenManager.projectionMatrix);
                this.smokeParticles[i].Draw(gameTime);
            }
            
            ScreenManager.BallManager.Draw(gameTime);

            // END CODE TO DRAW EXPLOSIONS
            ScreenManager.StarManager.Draw(gameTime);
            
            // HUD tabs fill the four corners: seat 2 top-left, seat 1 top-right flipped
            // horizontally, seat 0 bottom-left flipped vertically, and seat 3 bottom-right rotated
            // by π about its top-left origin. That rotation is why seat 3's position is the
            // viewport's far corner raised by 50.
            SpriteBatch shud = ScreenManager.SpriteBatch;
            // SaveStateMode.SaveState restores the device's render states after the HUD pass, so
            // the next frame's 3D drawing is not affected.
            shud.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState, Matrix.Identity);
            shud.Draw(statsTab, new Vector2(0, 50), colors[2]);
            shud.Draw(statsTab, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width-statsTab.Width, 50), new Rectangle(0,0,statsTab.Width,statsTab.Height), colors[1], 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            shud.Draw(statsTab, new Vector2(0, ScreenManager.GraphicsDevice.Viewport.Height - statsTab.Height - 50), new Rectangle(0, 0, statsTab.Width, statsTab.Height), colors[0], 0, Vector2.Zero, 1, SpriteEffects.FlipVertically, 0);
            shud.Draw(statsTab, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height - 50), new Rectangle(0, 0, statsTab.Width, statsTab.Height), colors[3], MathHelper.Pi, Vector2.Zero, 1, SpriteEffects.None, 0);
            shud.End();

            // DRAW STATS
            gameStats.Draw(gameTime, shud, ScreenManager.Font);
            // END DRAW STATS
            
        }

        /// <summary>
        /// Called always on Sudden Death, and changes the behavior of the game slightly
        /// </summary>
        private void SuddenDeath()
        {
            // GameStats decides whether sudden death is now on. wasSD and the item system both
            // take that result, so HandleInput's automatic triggers stop once it is true.
            gameStats.CallSD();
            wasSD = specialItems.SuddenDeath = gameStats.SuddenDeath;
            // The water switches to the same red, black and yellow scheme as key 3 in UpdateWater.
            water.WaterAmount = 1f;
            water.ShallowWaterColor = Color.Red;
            water.DeepWaterColor = Color.Black;
            water.ReflectionColor = Color.Yellow;

            // Seats already at zero energy get a Repel item with itemcounter set to 10.
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].MyEnergy <= 0)
                {
                    players[i].myItem = ItemType.Repel;
                    players[i].itemcounter = 10;
                }
            }
        }

        /// <summary>
        /// A callbackFn method ued for when boxes and other stuff hit each other
        /// It updates energy, vibration, and set particle explosions also
        /// </summary>
        /// <param name="s1">A collision skin</param>
        /// <param name="s2">Another collision skin</param>
        /// <returns></returns>
        private bool GreenCollision(CollisionSkin s1, CollisionSkin s2)
        {
            // Only contacts whose second skin belongs to one of the first four stars are handled.
            // Every other contact falls through to return true.
            if (s2.Owner == ScreenManager.StarManager.Stars[0].PhysicsBody ||
                s2.Owner == ScreenManager.StarManager.Stars[1].PhysicsBody ||
                s2.Owner == ScreenManager.StarManager.Stars[2].PhysicsBody ||
                s2.Owner == ScreenManager.StarManager.Stars[3].PhysicsBody)
            {
                // s1 is matched against the goal boxes to find which seat was hit; i is that seat.
                for (int i = 0; i < 4; i++)
                {
                    if (boxes[i].PhysicsSkin == s1)
                    {
                        // The hitting star's color is looked up here, and it stays zero if no star
                        // matches.
                        Vector3 skinColor = Vector3.Zero;

                        for (int j = 0; j < ScreenManager.StarManager.Stars.Length; j++)
                        {
                            if (s2.Owner == ScreenManager.StarManager.Stars[j].PhysicsBody)
                            {
                                skinColor = ScreenManager.StarManager.Stars[j].GetColor();
                                break;
                            }
                        }

                        // A hit does damage only if the seat still has energy and the star's color
                        // differs from the seat's cannon color. Otherwise only the Bing sound
                        // plays.
                        if (players[i].MyEnergy > 0 && players[i].myCannon.color != skinColor)
                        {
                            Bang.Play(0.3f, 0f, 0f);
                            // In sudden death, TakeHit is called twice, so each hit does double
                            // damage.
                            players[i].TakeHit();
                            if (gameStats.SuddenDeath)
                                players[i].TakeHit();


                            // Running out of energy turns the box black, starts StartVibrate(1000)
                            // and plays Bang louder at pitch −1. In sudden death the seat also
                            // gets Repel.
                            if (players[i].MyEnergy <= 0)
                            {
                                boxes[i].SetColor(0, 0, 0);
                                players[i].StartVibrate(1000);
                                Bang.Play(0.65f, -1.0f, 0f);

                                if (gameStats.SuddenDeath)
                                {
                                    players[i].myItem = ItemType.Repel;
                                }
                            }
                            else
                            {
                                // A hit the seat survives turns the box red, which Draw replaces
                                // after one frame, and starts StartVibrate(200).
                                boxes[i].SetColor(1, 0, 0);
                                players[i].StartVibrate(200);
                            }
                        }
                        else
                        {
                            Bing.Play(0.8f, 0f, 0f);
                        }

                        // The explosion starts 2.5 units from the star toward the box. For
                        // example, a box at (0,14,21) and a star at (0,14,17) give a difference of
                        // (0,0,4), normalized to (0,0,1), so particles start at (0,14,19.5).
                        Vector3 diff = s1.Owner.Position - s2.Owner.Position;
                        diff.Normalize();
                        diff *= 2.5f;

                        // All 50 particles start at the same point and take the star's velocity.
                        for (int j = 0; j < numExplosionParticles; j++)
                        {
                            this.explosionParticles.AddParticle(s2.Owner.Position+diff,
                                       s2.Owner.Velocity);
                        }

                        // Handling stops after the matching box, so each contact affects one seat.
                        break;
                    }
                }
            }
            // Returns true for every contact, goal hit or not, so this callback never vetoes a
            // collision.
            return true;
        }
        #endregion

        /// <summary>
        /// Gets the song path based on user input
        /// </summary>
        /// <param name="index">integer for path</param>
        /// <returns>path</returns>
        private string SongName(int index)
        {
            // Maps an index to a music asset path. LoadContent passes 1..10, and any value without
            // its own case, such as 2, gets the default path Audio/Music/8.
            switch (index)
            {
                case 1:
                    return "Audio/Music/1";
                case 3:
                    return "Audio/Music/3";
                case 4:
                    return "Audio/Music/4";
                case 5:
                    return "Audio/Music/5";
                case 6:
                    return "Audio/Music/6";
                case 7:
                    return "Audio/Music/7";
                case 8:
                    return "Audio/Music/8";
                case 9:
                    return "Audio/Music/9";
                case 10:
                    return "Audio/Music/10";
                default:
                    return "Audio/Music/8";
            }
        }
    }
}
