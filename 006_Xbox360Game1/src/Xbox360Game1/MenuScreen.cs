/*
 * Provides the shared behaviour of every menu: a subclass fills MenuEntries, and this base moves a
 * wrapping selection, plays sounds, forwards choices to the chosen entry's Selected event and
 * exits on cancel. LoadContent must run before HandleInput, Update or Draw, since it creates the
 * content manager, the sounds and the particle system those methods use. Each frame, Update fades
 * entry highlights and advances the particles. Draw then slides the entries and title into place
 * from TransitionPosition and draws the button glyphs and particles over them.
 */
namespace Xbox360Game1
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    internal abstract class MenuScreen : GameScreen
    {
        /// <summary>
        /// All of these particles are added once in LoadContent, at one point and with no velocity.
        /// </summary>
        private const int numExplosionParticles = 1000;
        /// <summary>
        /// Index into menuEntries; HandleInput wraps it at both ends.
        /// </summary>
        private int selectedEntry;
        private string menuTitle;
        private ParticleSystem explosionParticles;
        private SoundEffect beep;
        private SoundEffect select;
        private List<MenuEntry> menuEntries = new List<MenuEntry>();
        /// <summary>
        /// Created in LoadContent and released in UnloadContent, so everything loaded through it
        /// lives only while this screen's content is loaded.
        /// </summary>
        protected ContentManager content;
        protected IList<MenuEntry> MenuEntries
        {
            get
            {
                return this.menuEntries;
            }
        } //MenuEntries

        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            this.TransitionOnTime = TimeSpan.FromSeconds(0.5);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
        } //ctor

        public override void LoadContent()
        {
            base.LoadContent();
            this.content = new ContentManager(this.ScreenManager.Game.Services);
            this.content.RootDirectory = "Content";
            this.explosionParticles = new ParticleSystem(this.ScreenManager.Game, this.content, "Effects/MenuExplosionSettings");
            this.explosionParticles.Initialize();
            for (int i = 0; i < numExplosionParticles; i += 1)
            {
                // Each particle starts at the origin in X and Z, 4 units below the camera's
                // height.
                this.explosionParticles.AddParticle(new Vector3(0, this.ScreenManager.CameraPosition.Y - 4, 0f), Vector3.Zero);
            } //for
            this.select = this.content.Load<SoundEffect>("Audio/Sounds/beep-7");
            this.beep = this.content.Load<SoundEffect>("Audio/Sounds/button-17");
        } //LoadContent

        public override void UnloadContent()
        {
            base.UnloadContent();
            this.content.Unload();
        } //UnloadContent

        /// <summary>
        /// Up and down each play the short beep; the selection wraps, so with three entries Up from
        /// 0 goes to 2 and Down from 2 goes to 0.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.IsMenuUp(this.ControllingPlayer))
            {
                this.beep.Play(0.3f, 0f, 0f);
                this.selectedEntry--;

                if (this.selectedEntry < 0)
                {
                    this.selectedEntry = this.menuEntries.Count - 1;
                }
            }

            if (input.IsMenuDown(this.ControllingPlayer))
            {
                this.beep.Play(0.3f, 0f, 0f);
                this.selectedEntry++;

                if (this.selectedEntry >= this.menuEntries.Count)
                {
                    this.selectedEntry = 0;
                }
            }

            PlayerIndex playerIndex;


            // Select is tested first, so on a frame where both select and cancel register, only
            // the select runs.
            if (input.IsMenuSelect(this.ControllingPlayer, out playerIndex))
            {
                this.OnSelectEntry(this.selectedEntry, playerIndex);
            }
            else if (input.IsMenuCancel(this.ControllingPlayer,
                                       out playerIndex))
            {
                this.OnCancel(playerIndex);
            } //else
        } //HandleInput

        protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
        {
            this.menuEntries[selectedEntry].OnSelectEntry(playerIndex);
            this.select.Play(0.3f, 0f, 0f);
        } //OnSelectEntry

        /// <summary>
        /// Exits the screen and plays the select sound at pitch -1, an octave lower, to set cancel
        /// apart from select.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            this.ExitScreen();
            this.select.Play(0.3f, -1f, 0f);
        } //OnCancel

        /// <summary>
        /// Has the event handler signature so a menu entry's Selected can be wired straight to
        /// cancelling the screen.
        /// </summary>
        protected void OnCancel(Object sender, PlayerIndexEventArgs e)
        {
            this.OnCancel(e.PlayerIndex);
        } //OnCancel

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            for (int i = 0; i < this.menuEntries.Count; i += 1)
            {
                // Only an active screen highlights an entry; while another screen has focus every
                // entry fades its highlight out.
                bool isSelected = this.IsActive && (i == this.selectedEntry);
                this.menuEntries[i].Update(this, isSelected, gameTime);
            } //for
            this.explosionParticles.Update(gameTime);
        } //Update

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            SpriteFont font = this.ScreenManager.Font;
            Vector2 position;
            {
                Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
                // Entries start centred horizontally at two fifths of the height, e.g. Y 288 on a
                // 720-pixel viewport.
                position = new Vector2(viewport.Width / 2, (2 * this.ScreenManager.GraphicsDevice.Viewport.Height) / 5);
            }

            // make the menu slide into place during transitions
            float transitionOffset = (float)Math.Pow(this.TransitionPosition, 5);

            if (this.ScreenState == ScreenState.TransitionOn)
            {
                position.X -= transitionOffset * 256;
            } //if
            else
            {
                position.X += transitionOffset * 512;
            } //else

            // Draw each menu entry in turn.
            spriteBatch.Begin();
            for (int i = 0; i < this.menuEntries.Count; i += 1)
            {
                MenuEntry menuEntry = this.menuEntries[i];

                bool isSelected = this.IsActive && (i == this.selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime);

                position.Y += menuEntry.GetHeight(this);
            } //for

            // Draw the menu title
            Vector2 titlePosition;
            {
                Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
                titlePosition = new Vector2(viewport.Width / 2, (this.ScreenManager.GraphicsDevice.Viewport.Height) / 4);
            }
            Vector2 titleOrigin = font.MeasureString(this.menuTitle) / 2;
            Color titleColor = new Color(192, 192, 192, this.TransitionAlpha);

            float titleScale = 2.25f;

            // At the same offset the title rises by up to 100 pixels as it slides.
            titlePosition.Y -= transitionOffset * 100;

            spriteBatch.DrawString(font, this.menuTitle, titlePosition, titleColor, 0,
                                   titleOrigin, titleScale, SpriteEffects.None, 0);
            spriteBatch.End();

            // Glyphs and particles are drawn after the sprite batch ends, over the text, with the
            // particles using the screen manager's current view and projection.
            this.ScreenManager.Glyphs.Draw(gameTime);
            this.explosionParticles.SetCamera(this.ScreenManager.viewMatrix, this.ScreenManager.projectionMatrix);
            this.explosionParticles.Draw(gameTime);
        } //Draw
    }//MenuScreen
} //namespace Xbox360Game1
