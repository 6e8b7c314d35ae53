/*
 * Lists the four ways a game can end and shows a result screen for one of them. The screen starts
 * the ending music when created and picks a background image by result when its content loads. On
 * a select input it closes itself and opens a new TitleScreen, while cancel goes to OnCancel.
 */
using Microsoft.Xna.Framework;

namespace threeD4moku
{
    enum GameResult
    {
        blackWon,
        whiteWon,
        Drawngame,
        gameOver

    }
}

namespace threeD4moku.Screens
{
    class ResultScreen : MenuScreen
    {
        private GameResult result;

        public ResultScreen(GameResult result)
        {
            this.result = result;

            // Music starts in the constructor, before LoadContent, as soon as the screen object is
            // built.
            AudioManager.PlayMusic("EDBGM");
        }

        public override void LoadContent()
        {
            var content = ScreenManager.Game.Content;

            // There is no default case, so any other value leaves BackgroundTexture as it was.
            switch (result)
            {
                case GameResult.blackWon:
                    BackgroundTexture = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("blackwin");
                    break;
                case GameResult.whiteWon:
                    BackgroundTexture = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("whitewin");
                    break;
                case GameResult.Drawngame:
                    BackgroundTexture = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("drawgame");
                    break;
                case GameResult.gameOver:
                    BackgroundTexture = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("cntenuegame");
                    break;
            }
            
            base.LoadContent();
        }

        /// <summary>
        /// Does not call base.HandleInput; select is checked before cancel, so select wins if both
        /// are set.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.MenuSelect)
            {
                ExitScreen();
                ScreenManager.AddScreen(new TitleScreen());
            }
            else if (input.MenuCancel)
            {
                OnCancel();
            }
        }
    }
}
