/*
 * Sets up a 1280x720 window, the audio, the gamer services and the screen manager. It then starts
 * the screen stack with the press-start screen. Every later change of screen is made from inside
 * the screens.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace threeD4moku
{
    /// <summary>
    /// ゲーム本体。画面の切り替えは ScreenManager に任せ、最初は PressStartScreen から始まる。
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // 画面の配置は 1280x720 を前提にしている
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // 音の準備（キューと BGM）
            AudioManager.Initialize(this, "Content/Audio/3D4moku.xgs",
                "Content/Audio/Wave Bank.xwb", "Content/Audio/Sound Bank.xsb");

            // Audio is initialized above, before the screen manager and its first screen exist, so
            // any screen can play a cue.
            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            // サインインのためのゲーマーサービス
            Components.Add(new GamerServicesComponent(this));

            screenManager.AddScreen(new PressStartScreen());
        }

        /// <summary>
        /// 描画。画面を消してからコンポーネントを描く
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // The clear comes before base.Draw, which draws the components, so the screens paint
            // over the blue.
            graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

            base.Draw(gameTime);
        }
    }
}
