using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Xbox360Game1
{
    /// <summary>
    /// Owns the screen stack, the camera matrices, the shared ball and star managers and the awards
    /// component. Screens are updated from the top of the list down and drawn from the bottom up.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont font;
        public Texture2D blankTexture;

        bool isInitialized;
        bool traceEnabled;
        BallManager balls;
        StarManager stars;
        Model sphereModel;
        Model starModel;

        Vector3 CameraPositionOffset = new Vector3(0, 70, 0);
        Vector3 CameraTargetOffset = new Vector3(0, 0, 0);

        public Matrix projectionMatrix;
        public Matrix viewMatrix;

        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        InputState input = new InputState();

        Random rand = new Random();

        ParticleSystem smallexplosionParticles;

        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        public SpriteFont Font
        {
            get { return font; }
        }

        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }

        public StarManager StarManager
        {
            get { return stars; }
        }

        public BallManager BallManager
        {
            get { return balls; }
        }

        public bool ActivatePhysics { get; set; }

        public Saving Saver { get; private set; }

        public XBOXGlyphComponent Glyphs { get; private set; }

        readonly AwardsComponent awards;

        public Vector3 CameraPosition
        {
            get { return CameraPositionOffset; }
            set { CameraPositionOffset = value; }
        }
        public Vector3 CameraTarget
        {
            get { return CameraTargetOffset; }
            set { CameraTargetOffset = value; }
        }

        public Random Random { get { return rand; } }

        public int SinglePlayerGames { get; set; }
        public int MultiPlayerGames { get; set; }

        public ScreenManager(Microsoft.Xna.Framework.Game game) : base(game)
        {
            // The award names are looked up again by string in AwardsProgress, so renaming one
            // here means changing it there too.
            game.Components.Add(awards = new AwardsComponent(this));

            awards.Awards.Add(new Award { Name = "My first win!", ProgressNeeded = 1, Value = 10 });
            awards.Awards.Add(new Award { Name = "Perfect win!", ProgressNeeded = 1, Value = 15 });
            awards.Awards.Add(new Award { Name = "20 wins!", ProgressNeeded = 20, ProgressIncrement = 5, Value = 20 });
            awards.Awards.Add(new Award { Name = "Blast!", ProgressNeeded = 100, ProgressIncrement = 10, Value = 100 });
            awards.Awards.Add(new Award { Name = "Royal Hat", ProgressNeeded = 1, Value = 75 });
            awards.Awards.Add(new Award { Name = "Perfect 10", ProgressNeeded = 10, ProgressIncrement = 5, Value = 50 });
            awards.Awards.Add(new Award { Name = "Perfection", ProgressNeeded = 1, Value = 100 });
            awards.Awards.Add(new Award { Name = "True Royalty", ProgressNeeded = 1, Value = 150 });
            awards.Awards.Add(new Award { Name = "Work of Art", ProgressNeeded = 25000, ProgressIncrement = 500, Value = 250 });

            SinglePlayerGames = 0;
            MultiPlayerGames = 0;
        }
        public override void Initialize()
        {
            // base.Initialize runs LoadContent, so content is loaded before isInitialized is set
            // and SetCamera can read the viewport.
            base.Initialize();
            SetCamera();
            Saver = new Saving();
            isInitialized = true;
        }

        public void SetCamera()
        {
            // For a 1280x720 viewport this gives 1280 / 720 = 1.78.
            float aspectRatio =
                (float)GraphicsDevice.Viewport.Width /
                (float)GraphicsDevice.Viewport.Height;

            //create perspective projection
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.ToRadians(45.0f),
                aspectRatio,
                1.0f,
                10000.0f);

            // Look down from the top of the terrain, and rotate 
            // following the rotation of the terrain
            Matrix cameraRotation = Matrix.Identity;

            // Transform the position and target of the camera using
            // the camera-to-world matrix, so that the camera remains 
            // in the same relative position to the terrain, as the terrain rotates
            Vector3 transformedReference = Vector3.Transform(CameraPositionOffset, cameraRotation);
            Vector3 transformedTarget = Vector3.Transform(CameraTargetOffset, cameraRotation);

            // translate camera to center of field
            Vector3 cameraPosition = Vector3.Zero + transformedReference;
            Vector3 cameraTarget = Vector3.Zero + transformedTarget;
            // The camera sits on the Y axis looking straight down at the origin, so Up cannot be
            // Vector3.Up, which would be parallel to the view direction. Forward is used as
            // screen-up instead.
            Vector3 cameraUp = Vector3.Forward;

            //set viewing matrix
            viewMatrix = Matrix.CreateLookAt(cameraPosition, cameraTarget, cameraUp);
        }

        protected override void LoadContent()
        {
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = content.Load<SpriteFont>(@"Fonts/menufont");
            blankTexture = content.Load<Texture2D>("blank");
            sphereModel = content.Load<Model>("Models/sphere");
            starModel = content.Load<Model>("Models/spiker");

            Glyphs = new XBOXGlyphComponent(Game);
            Glyphs.Initialize();

            smallexplosionParticles = new ParticleSystem(Game, content, @"Effects/SmallExplosionSettings");

            balls = new BallManager(this, 50, sphereModel, smallexplosionParticles);
            stars = new StarManager(this, 4, starModel);
            stars.Initialize();

            // Screens added before Initialize had their loading deferred, so they load here.
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }

        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Read the keyboard and gamepad.
            input.Update();

            // The save device is checked every frame, so its removal is noticed even when nothing
            // is being saved.
            Saver.Update();

            screensToUpdate.Clear();

            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            // When the game window is inactive, this starts as true, so no screen receives input
            // this frame.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                // The screen is removed from the copy before its update, and RemoveScreen also
                // removes from the copy. A screen removed by another screen's update is therefore
                // skipped this frame.
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                // Screens that are exiting or hidden neither take input nor cover the screens
                // below them.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Drawn in list order, so screens added later paint over earlier ones.
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }

        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // Before Initialize, loading is deferred to LoadContent, which loads every screen in
            // the list.
            if (isInitialized)
            {
                screen.LoadContent();
            }


            screens.Add(screen);
 
        }

        /// <summary>
        /// Removes a screen from the screen manager. You should normally
        /// use GameScreen.ExitScreen instead of calling this directly, so
        /// the screen can gradually transition off rather than just being
        /// instantly removed.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            // Before Initialize nothing was loaded, so there is nothing to unload.
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        /// <summary>
        /// Expose an array holding all the screens. We return a copy rather
        /// than the real master list, because screens should only ever be added
        /// or removed using the AddScreen and RemoveScreen methods.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// Helper draws a translucent black fullscreen sprite, used for fading
        /// screens in and out, and for darkening the background behind popups.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();

            // The cast to byte wraps values outside 0 to 255. For example, 128 gives black at
            // about half opacity.
            spriteBatch.Draw(blankTexture,
                             new Rectangle(0, 0, viewport.Width, viewport.Height),
                             new Color(0, 0, 0, (byte)alpha));
            spriteBatch.End();
        }

        /// <summary>
        /// Each award is looked up by the exact name registered in the constructor. GetSave creates
        /// a save for an unknown gamertag, so the medal check below never sees null.
        /// </summary>
        public void AwardsProgress(int gamesPlayed, int Wins, int perfectGames, string gamerTag, int score, int changes, char med)
        {
            awards.AddAwardProgress(awards.GetAwardByName("My first win!"), gamerTag, Wins);
            awards.AddAwardProgress(awards.GetAwardByName("20 wins!"), gamerTag, Wins);
            awards.AddAwardProgress(awards.GetAwardByName("Perfect win!"), gamerTag, perfectGames);
            awards.AddAwardProgress(awards.GetAwardByName("Perfect 10"), gamerTag, perfectGames);
            if (score >= 400)
            {
                awards.AddAwardProgress(awards.GetAwardByName("Perfection"), gamerTag, 1);
            }
            awards.AddAwardProgress(awards.GetAwardByName("Blast!"), gamerTag, Wins);
            awards.AddAwardProgress(awards.GetAwardByName("Work of Art"), gamerTag, changes);
            if (med == '0')
            {
                awards.AddAwardProgress(awards.GetAwardByName("Royal Hat"), gamerTag, 1);
            }
            if (Saver.GetSave(gamerTag).SquareMedals == "000" && Saver.GetSave(gamerTag).OctoMedals == "000"
                && Saver.GetSave(gamerTag).CircleMedals == "000")
            {
                awards.AddAwardProgress(awards.GetAwardByName("True Royalty"), gamerTag, 1);
            }
        }

        public void SaveAwards()
        {
            awards.SaveAwardProgress(Saver);
        }

        public void LoadAwards()
        {
            awards.LoadAwardProgress(Saver);
        }

    }
}
