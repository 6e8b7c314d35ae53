/*
 * Holds the colour map, normal map, light position and enabled flag for one normal-mapped
 * renderable, and queues that renderable with NormalMappingRenderer's singleton; new instances
 * start enabled.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Engine.Graphics.Effects
{
	public class NormalMappingEffect : IEffect
	{

		public Texture2D ColorMap { set; get; }
		public Texture2D NormalMap { set; get; }
		public Vector3 LightPos { set; get; } 
		public Boolean Enabled { set; get; }

		public NormalMappingEffect(Texture2D colorMap, Texture2D normalMap)
		{
			this.ColorMap = colorMap;
			this.NormalMap = normalMap;
			this.Enabled = true;
		}

		public virtual void Register(IRenderable entity)
		{
			NormalMappingRenderer.Singleton.Register(this, entity);
		}

	}
}
