/*
 * Holds one pad image for the pad-select screen. The caller passes the point at which it is drawn
 * centred. Draw shows it only when the isSelected argument is true and a texture is set. The
 * public fields carry the placement code and the connection flag for the owning screen, and Update
 * does nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace threeD4moku
{
    /// <summary>
    /// パッド選択画面のパッドひとつ分の絵。position の X で左（黒）・中央・右（白）を表す。
    /// </summary>
    public class PadEntry
    {
        Texture2D texture;

        /// <summary>
        /// 描く位置（中心）
        /// </summary>
        public Vector2 position;
        /// <summary>
        /// 0 は真ん中、1 は右（白）、2 は左（黒）
        /// </summary>
        public int positioning = 0;
        /// <summary>
        /// このパッドがつながっているか
        /// </summary>
        public bool activeEntry = false;

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        public virtual void Update(GameScreen screen, bool isactive, GameTime gameTime)
        {
        }

        /// <summary>
        /// つながっているパッドだけ描く
        /// </summary>
        public virtual void Draw(GameScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            if (!isSelected || texture == null)
                return;

            Vector2 origin = new Vector2(texture.Width / 2, texture.Height / 2);
            screen.ScreenManager.SpriteBatch.Draw(texture, position, null, Color.White, 0f, origin, 1f, SpriteEffects.None, 0f);
        }

        public virtual int GetHeight(GameScreen screen)
        {
            // Height is 0 without a texture, the same rule MenuEntry uses.
            return texture == null ? 0 : texture.Height;
        }
    }
}
