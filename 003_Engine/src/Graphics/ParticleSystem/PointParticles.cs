/*
 * Preset factories that fill in PointParticleSettings and build a new PointParticleSystem: fire, a
 * smoke plume and a colour spray with caller-chosen colours. Each call loads its texture through
 * the renderer's content manager and allocates a fresh system with its own vertex buffer, so the
 * caller owns the result and must dispose it.
 */
using System;
using Microsoft.Xna.Framework;

namespace Engine.Graphics.ParticleSystem
{
	public static class PointParticles
	{
		/// <summary>
		/// 2400 particles living 2 seconds with vertical speed from -10 to 10. Destination blend
		/// One makes drawing additive, so overlapping flames brighten.
		/// </summary>
		public static PointParticleSystem Fire()
		{
			return new PointParticleSystem(new PointParticleSettings
				                          {
					                          Texture = Renderer.Singleton.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures/Fire"),
					                          MaxParticles = 2400,
					                          Duration = TimeSpan.FromSeconds(2),
					                          DurationRandomness = 1,
											  MinHorizontalVelocity = 0,
											  MaxHorizontalVelocity = 15,
					                          MinVerticalVelocity = -10,
					                          MaxVerticalVelocity = 10,
					                          MinColor = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, 20),
											  MaxColor = new Microsoft.Xna.Framework.Graphics.Color(255, 255, 255, 80),
					                          MinStartSize = 5,
					                          MaxStartSize = 10,
					                          MinEndSize = 10,
					                          MaxEndSize = 40,
					                          SourceBlend = Microsoft.Xna.Framework.Graphics.Blend.SourceAlpha,
					                          DestinationBlend = Microsoft.Xna.Framework.Graphics.Blend.One
				                          }
					);
		}

		/// <summary>
		/// 600 particles living 10 seconds, rising at 10 to 20 and growing from 5–10 to 50–200,
		/// with default alpha blending. With 599 usable slots and a 10-second life, more than about
		/// 60 new particles per second fills the ring, and AddParticle then drops the extras.
		/// </summary>
		public static PointParticleSystem SmokePlume()
		{
			return new PointParticleSystem(new PointParticleSettings
				{
					Texture = Renderer.Singleton.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures/Smoke"),
					MaxParticles = 600,
					Duration = TimeSpan.FromSeconds(10),
					MinHorizontalVelocity = 0,
					MaxHorizontalVelocity = 15,
					MinVerticalVelocity = 10,
					MaxVerticalVelocity = 20,
					EndVelocity = 0.75f,
					MinRotateSpeed = -1,
					MaxRotateSpeed = 1,
					MinStartSize = 5,
					MaxStartSize = 10,
					MinEndSize = 50,
					MaxEndSize = 200,
				});
		}

		/// <summary>
		/// Uses the caller's minimum and maximum colours with a fixed size of 10, a 1-second life
		/// and 1000 slots; speeds range from 0 to 2 horizontally and vertically.
		/// </summary>
		public static PointParticleSystem ColorSpray(Microsoft.Xna.Framework.Graphics.Color minColor, Microsoft.Xna.Framework.Graphics.Color maxColor)
		{
			return new PointParticleSystem(new PointParticleSettings
				{
					Texture = Renderer.Singleton.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures/AlphaParticle"),
					MaxParticles = 1000,
					Duration = TimeSpan.FromSeconds(1),
					MinHorizontalVelocity = 0,
					MaxHorizontalVelocity = 2,
					MinVerticalVelocity = 0,
					MaxVerticalVelocity = 2,
					MinColor = minColor,
					MaxColor = maxColor,
					EndVelocity = 0.75f,
					MinRotateSpeed = -1,
					MaxRotateSpeed = 1,
					MinStartSize = 10,
					MaxStartSize = 10,
					MinEndSize = 10,
					MaxEndSize = 10,
				});
		}

	}
}
