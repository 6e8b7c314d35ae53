/*
 * Keeps an ordered list of GameScreens, where the last one added is on top. Update walks a copy of
 * the list from top to bottom. The first Active screen it meets receives input, and every screen
 * below any Active screen is told it is covered. Draw runs bottom to top and skips Hidden screens,
 * so later screens are painted over earlier ones. Screens added before Initialize get their
 * content loaded by LoadContent, and screens added afterwards load it in AddScreen.
 */
namespace threeD4moku
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    public class ScreenManager : DrawableGameComponent
    {
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }
        bool isInitialized;
        private List<GameScreen> screens = new List<GameScreen>();
        private List<GameScreen> screensToUpdate = new List<GameScreen>();
        private InputState input = new InputState();
        SpriteBatch spriteBatch;
        private bool traceEnabled;

        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }
        public ScreenManager(Game game)
            : base(game)
        {
            }

        public override void Initialize()
        {
            base.Initialize();

            // base.Initialize on a DrawableGameComponent calls LoadContent, so screens already in
            // the list are loaded before this flag turns AddScreen's own loading on.
            isInitialized = true;
        }

        protected override void LoadContent()
        {
            ContentManager content = Game.Content;
            spriteBatch = new SpriteBatch(GraphicsDevice);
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
            input.Update();
            // Working from a copy lets screens add or remove screens while they update.
            // RemoveScreen also drops a screen from this copy, so a removed screen is not updated
            // later in the same frame.
            screensToUpdate.Clear();
            foreach (GameScreen screen in screens)
            {
                screensToUpdate.Add(screen);
            }
            // While the game window is inactive, every screen is told another screen has focus and
            // none handles input.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;
            while (screensToUpdate.Count > 0)
            {
                // Example: with [A, B] both Active, B updates first and takes the input. A then
                // updates with otherScreenHasFocus and coveredByOtherScreen both true.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);
                        otherScreenHasFocus = true;
                    }
                    coveredByOtherScreen = true;
                }
            }
            if (traceEnabled) TraceScreens();
        }
        private void TraceScreens()
        {
            List<string> screenNames = new List<string>();
            foreach (GameScreen screen in screens)
            {
                screenNames.Add(screen.GetType().Name);
            }
        }
        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden) continue;
                screen.Draw(gameTime);
            }
        }

        public void AddScreen(GameScreen screen)
        {
            screen.ScreenManager = this;
            if (isInitialized)
            {
                // A screen added after initialization loads its content here, because LoadContent
                // has already run.
                screen.LoadContent();
            }
            screens.Add(screen);
        }

        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
            {
                screen.UnloadContent();
            }
            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }
        public GameScreen[] GetScreens()
        {
            // Returns a copy, so callers can add or remove screens while looping over it.
            return screens.ToArray();
        }
    }
}
