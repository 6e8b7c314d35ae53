using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ModShooter.ScreenSystem
{
    /// <summary>
    /// Keeps the stack of screens: updates them top first, gives the input to the topmost screen that
    /// is on, and draws them bottom first. Screens share its content manager, sprite batch and fonts.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        private List<GameScreen> screens = new List<GameScreen>();
        private List<GameScreen> screensToUpdate = new List<GameScreen>();
        private InputState input = new InputState();
        private bool isInitialized;

        public ContentManager ContentManager { get; private set; }
        public SpriteBatch SpriteBatch { get; private set; }
        public SpriteFonts SpriteFonts { get; private set; }

        public ScreenManager(Game game)
            : base(game)
        {
            ContentManager = game.Content;
        }

        /// <summary>
        /// The middle of the viewport, which moves when the resolution changes.
        /// </summary>
        public Vector2 ScreenCenter
        {
            get { return new Vector2(GraphicsDevice.Viewport.Width / 2f, GraphicsDevice.Viewport.Height / 2f); }
        }

        public override void Initialize()
        {
            base.Initialize();
            isInitialized = true;
        }

        /// <summary>
        /// Screens added before the device existed are set up here.
        /// </summary>
        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            SpriteFonts = new SpriteFonts(ContentManager);

            foreach (GameScreen screen in screens)
            {
                screen.Initialize();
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
            input.Update();

            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);
                        otherScreenHasFocus = true;
                    }
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens.ToArray())
            {
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }

        /// <summary>
        /// Puts a screen on top; once the manager is running the screen is set up at once.
        /// </summary>
        public void AddScreen(GameScreen screen)
        {
            screen.ScreenManager = this;
            if (isInitialized)
            {
                screen.Initialize();
                screen.LoadContent();
            }
            screens.Add(screen);
        }

        /// <summary>
        /// Takes a screen off the stack at once, without a transition.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
                screen.UnloadContent();
            screens.Remove(screen);
            screensToUpdate.Remove(screen);
            screen.Dispose();
        }
    }
}
