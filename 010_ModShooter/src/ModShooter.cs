using Microsoft.Xna.Framework;
using ModShooter.ScreenSystem;

namespace ModShooter
{
    /// <summary>
    /// The game: a screen manager that starts at the splash logos. Content paths name their own
    /// "Content/" folder, so the content root is the program's folder.
    /// </summary>
    public class ModShooter : Game
    {
        /// <summary>
        /// Public because OptionsScreen changes the back buffer and InventoryScreen hands it on.
        /// </summary>
        public GraphicsDeviceManager graphics;
        private ScreenManager screenManager;

        public ModShooter()
        {
            // Level files write and read numbers with '.' decimals and ',' between coordinates.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            Window.Title = "Modular Shooter";
            IsMouseVisible = true;

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            screenManager.AddScreen(new LogoScreen());
        }
    }
}
