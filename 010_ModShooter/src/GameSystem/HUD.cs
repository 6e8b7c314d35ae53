/*
 * Draws the in-game overlay: full-screen tinted flashes, a centred crosshair, the player's health
 * and the current weapon's ammo. Initialize lays out positions from the viewport size and
 * LoadContent loads the three textures. Update counts the flash counters down, and Draw reads the
 * player from the scene manager every frame, so the text shows current values. Other code starts a
 * flash by setting HitFrameCounter or HealFrameCounter to a positive number.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ModShooter.GameSystem.Entities;

namespace ModShooter.GameSystem
{
    /// <summary>
    /// Crosshair, health and ammo, and a red flash after a hit or a green one after healing. The
    /// flashes last as many updates as their counters say.
    /// </summary>
    public class HUD : DrawableGameComponent
    {
        public GameManager GameManager { get; private set; }
        /// <summary>
        /// Update lowers it by one per update and Draw shows the green flash while it is above 0,
        /// so a value of 10 lasts ten updates.
        /// </summary>
        public int HealFrameCounter { get; set; }
        public int HitFrameCounter { get; set; }

        private Texture2D crosshair;
        private Texture2D hitFlash;
        private Texture2D healFlash;
        private Rectangle screenArea;
        private Vector2 crosshairPosition;
        private Vector2 healthPosition;
        private Vector2 ammoPosition;

        public HUD(GameManager gameManager)
            : base(gameManager.Game)
        {
            GameManager = gameManager;
        }

        /// <summary>
        /// Places everything from the viewport; runs again when the window is resized.
        /// </summary>
        public override void Initialize()
        {
            Viewport viewport = GameManager.GraphicsDevice.Viewport;
            screenArea = new Rectangle(0, 0, viewport.Width, viewport.Height);
            crosshairPosition = new Vector2(viewport.Width / 2f, viewport.Height / 2f);
            // On an 800x600 viewport health sits at (40, 540) and ammo at (600, 540).
            healthPosition = new Vector2(viewport.Width * 0.05f, viewport.Height * 0.9f);
            ammoPosition = new Vector2(viewport.Width * 0.75f, viewport.Height * 0.9f);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            crosshair = GameManager.Content.Load<Texture2D>(@"content\textures\crosshair");
            hitFlash = GameManager.Content.Load<Texture2D>(@"content\textures\hit");
            healFlash = GameManager.Content.Load<Texture2D>(@"content\textures\heal");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // Stops at 0, so a counter left at 0 never goes negative and its flash stays off.
            if (HitFrameCounter > 0)
                HitFrameCounter--;
            if (HealFrameCounter > 0)
                HealFrameCounter--;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = GameManager.ScreenManager.SpriteBatch;
            SpriteFont font = GameManager.ScreenManager.SpriteFonts.GameSpriteFont;
            Player player = GameManager.SceneManager.Player;

            // Flashes are drawn first so the crosshair and text stay on top of them.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            // Alpha 96 of 255 tints the whole screen at roughly 38% opacity while the counter
            // runs.
            if (HitFrameCounter > 0)
                spriteBatch.Draw(hitFlash, screenArea, new Color(255, 0, 0, 96));
            if (HealFrameCounter > 0)
                spriteBatch.Draw(healFlash, screenArea, new Color(0, 255, 0, 96));
            // Centres the texture: a 32x32 crosshair on 800x600 is drawn at (384, 284).
            spriteBatch.Draw(crosshair, crosshairPosition - new Vector2(crosshair.Width / 2f, crosshair.Height / 2f), Color.White);
            spriteBatch.DrawString(font, "Health: " + player.Life, healthPosition, Color.White);
            // With no weapon equipped the ammo line is left out.
            if (player.CurrentWeapon != null)
                spriteBatch.DrawString(font, player.CurrentWeapon.Name + " " + player.CurrentWeapon.Ammo + "/" + player.CurrentWeapon.AmmoCapacity, ammoPosition, Color.White);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
