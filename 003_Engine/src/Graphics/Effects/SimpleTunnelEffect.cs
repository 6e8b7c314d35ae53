/*
 * Carries a texture, a texture-coordinate offset and a source/destination blend pair for
 * SimpleTunnelEffectRenderer. Register queues one entity with that renderer's singleton. Render
 * queues every given entity and then makes the renderer draw immediately.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Engine.Graphics.Effects
{
	public class SimpleTunnelEffect : IEffect
	{
		public Vector2 TexCoordsAdder { set; get; }
		public Texture2D Texture { set; get; }

		protected internal Blend _source;
		protected internal Blend _destination;

		public SimpleTunnelEffect(Blend source, Blend destination, Texture2D texture)
		{
			this._source = source;
			this._destination = destination;
			this.Texture = texture;
			// The coordinate offset starts at (1, 1).
			this.TexCoordsAdder = Vector2.One;
		}

		public void Register(IRenderable entity)
		{
			SimpleTunnelEffectRenderer.Singleton.Register(this, entity);
		}

		public void Render(params IRenderable[] entity)
		{
			foreach (var model in entity)
			{
				SimpleTunnelEffectRenderer.Singleton.Register(this, model);
			}

			SimpleTunnelEffectRenderer.Singleton.Render();
		}
	}
}
