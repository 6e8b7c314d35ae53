/*
 * Adds a displacement map to the normal-mapping settings and overrides Register, so these
 * instances are queued with ParallaxNormalMappingRenderer instead of the plain normal-mapping
 * renderer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects
{
	public class ParallaxNormalMappingEffect : NormalMappingEffect
	{
		public Texture2D DisplacementMap { set; get; }

		public ParallaxNormalMappingEffect(Texture2D colorMap, Texture2D normalMap, Texture2D displacementMap)
			: base(colorMap, normalMap)
		{
			this.DisplacementMap = displacementMap;
			this.Enabled = true;
		}

		public override void Register(IRenderable entity)
		{
			ParallaxNormalMappingRenderer.Singleton.Register(this, entity);
		}
	}
}
