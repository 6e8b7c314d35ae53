/*
 * Shows a full-screen picture after a win until one fresh key press or mouse click, then closes
 * itself and opens the main menu. LoadContent must run before Draw, which uses its texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace ModShooter.ScreenSystem
{
    /// <summary>
    /// Shown after winning; Space, Enter, Escape or a mouse click returns to the main menu.
    /// </summary>
    internal class WinScreen : GameScreen
    {
        protected Texture2D background;

        public WinScreen()
        {
        }

        public override void LoadContent()
        {
            // Loaded through the screen manager's shared ContentManager, which caches and owns the
            // texture.
            background = ScreenManager.ContentManager.Load<Texture2D>(@"content\textures\winscreen");
            base.LoadContent();
        }

        public override void HandleInput(InputState input)
        {
            KeyboardState keyState = input.CurrentKeyboardState;
            KeyboardState oldKeyState = input.LastKeyboardState;
            MouseState mouseState = input.CurrentMouseState;
            MouseState oldMouseState = input.LastMouseState;

            // The keys and the mouse buttons fire on the frame
            // they go from released to pressed.
            if ((keyState.IsKeyDown(Keys.Space) && oldKeyState.IsKeyUp(Keys.Space))
                || (keyState.IsKeyDown(Keys.Enter) && oldKeyState.IsKeyUp(Keys.Enter))
                || (keyState.IsKeyDown(Keys.Escape) && oldKeyState.IsKeyUp(Keys.Escape))
                || (mouseState.LeftButton == ButtonState.Pressed && oldMouseState.LeftButton == ButtonState.Released)
                || (mouseState.RightButton == ButtonState.Pressed && oldMouseState.RightButton == ButtonState.Released)
                || (mouseState.MiddleButton == ButtonState.Pressed && oldMouseState.MiddleButton == ButtonState.Released))
            {
                // The cursor is made visible here, before the menu screen is added.
                ScreenManager.Game.IsMouseVisible = true;
                ExitScreen();
                ScreenManager.AddScreen(new MainMenuScreen());
            }

            base.HandleInput(input);
        }
        
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            // Stretched over the viewport's title-safe area; the White tint leaves the texture's
            // colours unchanged.
            ScreenManager.SpriteBatch.Draw(this.background,
                                ScreenManager.GraphicsDevice.Viewport.TitleSafeArea,
                                Color.White);

            // Called while the sprite batch is still open, before End.
            base.Draw(gameTime);

            ScreenManager.SpriteBatch.End();
        }
    }
}
