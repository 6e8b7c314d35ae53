/*
 * Base for image menus. Derived screens fill MenuEntries and set the background and logo textures.
 * Update advances each entry's fade, counting an entry as selected only while the screen is active
 * and its index matches. Draw stretches the background over the viewport and the logo over the
 * title-safe area, then stacks the entries downward. HandleInput turns a confirm into the chosen
 * entry's Selected event and a cancel into OnCancel, which derived screens may override.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace threeD4moku
{
    /// <summary>
    /// 背景とタイトルロゴの上に項目（画像）を並べるメニュー画面の元。
    /// 決定で選んでいる項目の Selected を呼び、キャンセルで OnCancel を呼ぶ。
    /// </summary>
    public abstract class MenuScreen : GameScreen
    {
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        int selectedEntry = 0;

        Texture2D backgroundTexture;
        Texture2D titlelogoTexture;

        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        /// <summary>
        /// 画面いっぱいに描く背景
        /// </summary>
        protected Texture2D BackgroundTexture
        {
            get { return backgroundTexture; }
            set { backgroundTexture = value; }
        }

        /// <summary>
        /// タイトルセーフ領域に描くロゴ
        /// </summary>
        protected Texture2D TitlelogoTexture
        {
            get { return titlelogoTexture; }
            set { titlelogoTexture = value; }
        }

        /// <summary>
        /// メニューに対する入力の反応
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.MenuSelect)
            {
                // The bounds check keeps a menu with no entries from throwing on confirm.
                if (selectedEntry < menuEntries.Count)
                    menuEntries[selectedEntry].OnSelectEntry();
            }
            else if (input.MenuCancel)
            {
                // Confirm wins when both inputs come in the same frame, because cancel is only
                // checked in the else branch.
                OnCancel();
            }
        }

        /// <summary>
        /// キャンセルされたらタイトルに戻る
        /// </summary>
        protected virtual void OnCancel()
        {
            // TitleScreen overrides this, since on the title screen itself this default would just
            // open a new title screen.
            ExitScreen();
            ScreenManager.AddScreen(new TitleScreen());
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                bool isSelected = IsActive && (i == selectedEntry);
                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            spriteBatch.Begin();

            //背景
            if (backgroundTexture != null)
            {
                spriteBatch.Draw(backgroundTexture, new Rectangle(viewport.X, viewport.Y,
                    viewport.Width, viewport.Height), Color.White);
            }
            //タイトル表示
            if (titlelogoTexture != null)
            {
                spriteBatch.Draw(titlelogoTexture, new Rectangle(viewport.TitleSafeArea.X, viewport.TitleSafeArea.Y,
                    viewport.TitleSafeArea.Width, viewport.TitleSafeArea.Height), Color.White);
            }

            // 項目は画面の下のほうに、中央揃えで縦に並べる
            Vector2 position = new Vector2(viewport.Width / 2, viewport.Height * 0.7f);
            // Entries start at half the width and 70% of the height, which is 640 by 504 on a
            // 1280x720 viewport. Each entry moves the next one down by its own texture height.
            // Because entries are drawn around their centres, the spacing equals that height.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime);

                position.Y += menuEntry.GetHeight(this);
            }

            spriteBatch.End();
        }
    }
}
