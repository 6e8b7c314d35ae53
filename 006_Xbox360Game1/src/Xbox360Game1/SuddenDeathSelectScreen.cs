/*
 * Shows a three-item menu that picks how sudden death is set up for the match about to start, then
 * starts the game board. The player, cannon, fire-button and colour arrays given to the
 * constructor are held unchanged and passed on to GameBoardScreen. Each entry's Selected handler
 * calls StartGame with its own pair of flags, and cancel is disabled so a choice must be made.
 * Draw dims the screens beneath, draws the menu and, while active, an Accept label beside the
 * A-button glyph.
 */
namespace Xbox360Game1
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    internal class SuddenDeathSelectScreen : MenuScreen
    {
        private PlayerIndex?[] players;
        private CannonType[] cans;
        private Buttons[] fire;
        private Color[] colors;

        /// <summary>
        /// The base title is empty, so no menu title text shows.
        /// </summary>
        public SuddenDeathSelectScreen(PlayerIndex?[] plys, CannonType[] ctyp, Buttons[] fbs, Color[] cols) : base("")
        {
            this.players = plys;
            this.cans = ctyp;
            this.fire = fbs;
            this.colors = cols;
            
            MenuEntry normalbrdEntry = new MenuEntry("Normal");
            MenuEntry instantDEntry = new MenuEntry("Play Sudden Death");
            MenuEntry resetDEntry = new MenuEntry("Disable Sudden Death");


            instantDEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.SuddenDeathEntrySelected);
            normalbrdEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.NormalEntrySelected);
            resetDEntry.Selected += new EventHandler<PlayerIndexEventArgs>(this.DisableEntrySelected);

            // Added in this order, so Normal is entry 0 and the initial selection.
            this.MenuEntries.Add(normalbrdEntry);
            this.MenuEntries.Add(instantDEntry);
            this.MenuEntries.Add(resetDEntry);
        } //ctor

        public override void LoadContent()
        {
            base.LoadContent();
        } //LoadContent

        private void NormalEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            this.StartGame(true, false);
        } //NormalEntrySelected

        private void SuddenDeathEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            this.StartGame(true, true);
        } //SuddenDeathEntrySelected

        private void DisableEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            this.StartGame(false, false);
        } //DisableEntrySelected

        /// <summary>
        /// Left empty so cancel neither exits this screen nor plays a sound; the player must pick
        /// an entry.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        { } //OnCancel

        //start a new game
        private void StartGame(bool allow, bool turnon)
        {
            // The sudden-death entry is the only one that passes turnon, and so the only one that
            // raises difficulty to Hard; the other two use Medium.
            AIDifficulty difficulty = AIDifficulty.Medium;
            if (turnon)
            {
                difficulty = AIDifficulty.Hard;
            } //if

            // Replaces the screens with the game board; two of its arguments are random draws,
            // each offset by one so they start at 1.
            LoadingScreen.Load(this.ScreenManager, true, this.ControllingPlayer, new GameScreen[] {
                new GameBoardScreen(this.ScreenManager,this.players, 
                        (this.ScreenManager.Random.Next(3)+1), 
                        (this.ScreenManager.Random.Next(4)+1), this.cans, 
                        this.fire, this.colors, difficulty, 
                        allow, turnon)});
        } //StartGame

        public override void Draw(GameTime gameTime)
        {
            // Dims what is behind this screen; with TransitionAlpha at 255 the integer result is
            // 191.
            this.ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 3 / 4);

            base.Draw(gameTime);

            if (IsActive)
            {
                //start message
                String startStr = "Accept";
                SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
                Vector2 startPos = new Vector2(320, 615);

                Vector2 tempStrMid = this.ScreenManager.Font.MeasureString(startStr);
                // Shows the A-button glyph just left of the label; the glyph is drawn later by the
                // base Draw call.
                this.ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
                this.ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A, new Vector2(330, 620));

                spriteBatch.Begin();

                // The origin is half the text size and X is 370 plus half the width, so the text's
                // left edge sits at 370; e.g. an 80-pixel-wide string is centred at 410.
                spriteBatch.DrawString(this.ScreenManager.Font, startStr, new Vector2(370 + (tempStrMid.X) / 2, 620),
                                Color.Black, 0, tempStrMid/2, 1.1f, 0, 0);
                spriteBatch.DrawString(this.ScreenManager.Font, startStr, new Vector2(370 + (tempStrMid.X) / 2, 620),
                                Color.Yellow, 0, tempStrMid / 2, 1f, 0, 0);
                spriteBatch.End();
            } //if
        } //Draw
    }//SuddenDeathSelectScreen
} //namespace Xbox360Game1
