/*
 * Shows a logo centred on a black screen for 240 updates and starts looping music. After that it
 * queues a background screen and a title screen through LoadingScreen and exits itself. The logo's
 * brightness follows TransitionAlpha, so it fades in from and out to black.
 */
namespace Xbox360Game1
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Media;
    
    class SplashScreen : GameScreen
    {
        ContentManager content;
        Texture2D splashTexture;
        /// <summary>
        /// Counts Update calls, not elapsed time, so the wait stretches if the frame rate drops.
        /// </summary>
        int ctr;
        Song s;

        public SplashScreen()
        {
            this.TransitionOnTime = TimeSpan.FromSeconds(0.5);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.ctr = 0;
        } //ctor

        public override void LoadContent()
        {
            if (this.content == null)
            {
                this.content = new ContentManager(this.ScreenManager.Game.Services, "Content");
            } //if
            this.splashTexture = this.content.Load<Texture2D>("Images/MenuTextures/RHLogo");
            // Loaded through the game's own content manager rather than this screen's, so the
            // looping song survives this screen's Unload and keeps playing on the next screens.
            this.s = this.ScreenManager.Game.Content.Load<Song>("Audio/Music/cannoblast");
            MediaPlayer.Play(this.s);
            MediaPlayer.IsRepeating = true;
        } //LoadContent

        public override void UnloadContent()
        {
            this.content.Unload();
        } //UnloadContent

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                bool coveredByOtherScreen)
        {
            //after 240 frames (4 seconds at 60 frames per second) move on to the title screen
            this.ctr += 1;

            // Past the limit, every later Update repeats this block until the screen is removed.
            if (this.ctr >= 60 * 4)
            {
                LoadingScreen.Load(this.ScreenManager, false, null, new BackgroundScreen(), null,
                                       new TitleScreen(), null);

                this.ExitScreen();
            } //if
            // Passes false for coveredByOtherScreen whatever the caller says, so the base
            // transition logic treats this screen as uncovered.
            base.Update(gameTime, otherScreenHasFocus, false);
        } //Update

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;

            GraphicsDevice device = this.ScreenManager.GraphicsDevice;

            // Takes the top-left 512×512 region of the texture as the source.
            Rectangle drawRectangle = new Rectangle(0, 0, 512, 512);

            Vector2 drawPosition = new Vector2(viewport.Width / 2, viewport.Height / 2);
            byte fade = TransitionAlpha;

            device.Clear(Color.Black);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            // The origin at (256, 256) is the centre of that region, so the logo is centred on the
            // viewport; the grey level from TransitionAlpha darkens it toward black during
            // transitions.
            spriteBatch.Draw(this.splashTexture, drawPosition, drawRectangle,
                                new Color(fade, fade, fade), 0, new Vector2(256, 256),
                                1000 / 512, SpriteEffects.None, 0);

            spriteBatch.End();
        } //Draw
    }//SplashScreen
} //namespace Xbox360Game1
