/*
 * Plain field bag describing a point particle system: capacity, lifetime, emitter velocity,
 * colour, rotation and size ranges, and blend modes. Unset fields keep 100 particles, a one-second
 * life, white colour, size 100 and standard alpha blending.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.ParticleSystem
{
	public class PointParticleSettings
	{
		//Fields 

		public Texture2D Texture;
		/// <summary>
		/// Sizes both the particle array and the vertex buffer. Because the ring buffer keeps one
		/// slot empty, 100 slots hold at most 99 live particles.
		/// </summary>
		public int MaxParticles = 100;
		public TimeSpan Duration = TimeSpan.FromSeconds(1);
		public float DurationRandomness = 0;
		/// <summary>
		/// Multiplies the velocity passed to AddParticle before random spread is added, so 0
		/// discards the emitter's motion.
		/// </summary>
		public float EmitterVelocitySensitivity = 1;
		public float MinHorizontalVelocity = 0;
		public float MaxHorizontalVelocity = 0;
		public float MinVerticalVelocity = 0;
		public float MaxVerticalVelocity = 0;
		public float EndVelocity = 1;
		public Microsoft.Xna.Framework.Graphics.Color MinColor = Microsoft.Xna.Framework.Graphics.Color.White;
		public Microsoft.Xna.Framework.Graphics.Color MaxColor = Microsoft.Xna.Framework.Graphics.Color.White;
		public float MinRotateSpeed = 0;
		public float MaxRotateSpeed = 0;
		public float MinStartSize = 100;
		public float MaxStartSize = 100;
		public float MinEndSize = 100;
		public float MaxEndSize = 100;
		public Blend SourceBlend = Blend.SourceAlpha;
		public Blend DestinationBlend = Blend.InverseSourceAlpha;
		
	}
}
