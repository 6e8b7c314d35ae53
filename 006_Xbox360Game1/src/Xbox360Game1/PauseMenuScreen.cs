namespace Xbox360Game1
{
    using System;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Popup menu over a paused board or results screen: resume, or quit to the main menu. When it
    /// pauses a board, quitting closes that board first.
    /// </summary>
    internal class PauseMenuScreen : MenuScreen
    {
        private GameBoardScreen board;

        public PauseMenuScreen()
            : base("Paused")
        {
            // Flag that there is no need for the game to transition off when the pause menu is on
            // top of it.
            this.IsPopup = true;

            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game");

            // Resuming is the same as backing out of the menu.
            resumeGameMenuEntry.Selected += this.OnCancel;
            quitGameMenuEntry.Selected += this.QuitGameMenuEntrySelected;

            this.MenuEntries.Add(resumeGameMenuEntry);
            this.MenuEntries.Add(quitGameMenuEntry);
        } //ctor

        public PauseMenuScreen(GameBoardScreen board)
            : this()
        {
            this.board = board;
        } //ctor

        /// <summary>
        /// Closes the paused board, if any, and goes back to the backdrop and the main menu.
        /// </summary>
        private void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (this.board != null)
            {
                this.board.CloseBoard();
            } //if
            this.ScreenManager.ActivatePhysics = true;
            LoadingScreen.Load(this.ScreenManager, false, this.ControllingPlayer, new BackgroundScreen(), new MainMenuScreen());
        } //QuitGameMenuEntrySelected

        /// <summary>
        /// Darkens the paused screen beneath before drawing the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            this.ScreenManager.FadeBackBufferToBlack(this.TransitionAlpha * 2 / 3);

            base.Draw(gameTime);
        } //Draw
    }//PauseMenuScreen
} //namespace Xbox360Game1
