namespace Xbox360Game1
{
    using System;
    using Microsoft.Xna.Framework;

    /// <summary>
    /// The Extras entry of the main menu: the shop, the player stats and the credits. Each of them
    /// replaces the menus and comes back through a loading screen to the backdrop, the main menu
    /// and this menu.
    /// </summary>
    internal class ExtrasMenuScreen : MenuScreen
    {
        public ExtrasMenuScreen()
            : base("Extras")
        {
            MenuEntry shopMenuEntry = new MenuEntry("Shop");
            MenuEntry statsMenuEntry = new MenuEntry("Player Stats");
            MenuEntry creditsMenuEntry = new MenuEntry("Credits");

            shopMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.ShopMenuEntrySelected);
            statsMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.StatsMenuEntrySelected);
            creditsMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.CreditsMenuEntrySelected);

            this.MenuEntries.Add(shopMenuEntry);
            this.MenuEntries.Add(statsMenuEntry);
            this.MenuEntries.Add(creditsMenuEntry);
        } //ctor

        /// <summary>
        /// The backdrop's balls and star are cleared and physics stopped before the screen loads;
        /// the screen turns physics back on when it returns to the menus.
        /// </summary>
        private void Open(GameScreen screen, PlayerIndex playerIndex)
        {
            this.ScreenManager.BallManager.Reset();
            this.ScreenManager.StarManager.Reset();
            this.ScreenManager.ActivatePhysics = false;
            LoadingScreen.Load(this.ScreenManager, false, playerIndex, screen);
        } //Open

        private void ShopMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            this.Open(new ShopScreen(), e.PlayerIndex);
        } //ShopMenuEntrySelected

        /// <summary>
        /// The stats are kept per gamertag, so a player who is not signed in gets the Guide's
        /// warning instead.
        /// </summary>
        private void StatsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (e.PlayerIndex.SignedIn())
            {
                this.Open(new PlayerStatsScreen(), e.PlayerIndex);
            } //if
        } //StatsMenuEntrySelected

        private void CreditsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            this.Open(new CreditsScreen(), e.PlayerIndex);
        } //CreditsMenuEntrySelected
    }//ExtrasMenuScreen
} //namespace Xbox360Game1
