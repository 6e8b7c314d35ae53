/*
 * A player object whose overrides only call Obj's versions, so it loads and draws exactly like
 * Obj.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace SpacePC
{
	public class Player : Obj
	{
		private SpriteFont font;
		
		public Player(Vector2 pos, string sprName) : base(pos, sprName)
		{
		}
		
		public override void Draw(SpriteBatch spriteBatch) {
			base.Draw(spriteBatch);
		}
		
		public override void LoadContent(ContentManager content) {
			base.LoadContent(content);
		}
	}
}
