/*
 * Title menu with a single image entry. LoadContent fills the background, logo and entry textures
 * from the game's shared content manager. Confirming plays a cue and goes on to the gamepad
 * selection screen, and cancelling returns to the press-start screen.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using threeD4moku.Screens;

namespace threeD4moku
{
    /// <summary>
    /// タイトル画面。決定でパッド選択（先手・後手決め）へ進み、キャンセルでスタート画面に戻る。
    /// </summary>
    class TitleScreen : MenuScreen
    {
        MenuEntry playGameEntry;

        public TitleScreen()
        {
            playGameEntry = new MenuEntry();
            playGameEntry.Selected += new EventHandler<EventArgs>(PlayGameEntrySelected);

            MenuEntries.Add(playGameEntry);
        }

        public override void LoadContent()
        {
            var content = ScreenManager.Game.Content;

            BackgroundTexture = content.Load<Texture2D>("background");
            TitlelogoTexture = content.Load<Texture2D>("title_screen");
            playGameEntry.Texture = content.Load<Texture2D>("gamestart");

            base.LoadContent();
        }

        void PlayGameEntrySelected(object sender, EventArgs e)
        {
            AudioManager.PlayCue("menu");
            ExitScreen();
            ScreenManager.AddScreen(new SelectGamePadScreen());
        }

        protected override void OnCancel()
        {
            ExitScreen();
            // This replaces the base OnCancel, which would open a new title screen in place of
            // this one.
            ScreenManager.AddScreen(new PressStartScreen());
        }
    }
}
