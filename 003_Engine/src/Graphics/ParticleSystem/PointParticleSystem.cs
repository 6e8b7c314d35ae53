using System;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.ParticleSystem
{
	/// <summary>
	/// Ring buffer of particle vertices split into four regions, in order: active, new, free,
	/// retired. Each region runs from its first index up to the next region's first index, with
	/// wrap-around. Particles move from new to active on upload, from active to retired after
	/// Duration, and from retired to free 3 draws later.
	/// </summary>
	public class PointParticleSystem : IRenderable, IDisposable
	{
		private static readonly Random random = new Random();

		public PointParticleSettings Settings;

		private ParticleVertex[] particles;
		private DynamicVertexBuffer vertexBuffer;
		private VertexDeclaration vertexDeclaration;

		private int firstActiveParticle;
		private int firstNewParticle;
		private int firstFreeParticle;
		private int firstRetiredParticle;

		private int drawCounter;

		private readonly GraphicsDevice device;

		private float lastTime;



		public float CurrentTime { get; private set; }

		/// <summary>
		/// Gets or sets the World matrix used to place the particles.
		/// </summary>
		public Matrix WorldMatrix { get; set; }

		/// <summary>
		/// Gets the bounding sphere of the particle system.
		/// </summary>
		public BoundingSphere ModelBound { get; private set; }


		public bool HasParticles
		{
			// Equal indices mean the active and new regions are both empty.
			get { return this.firstActiveParticle != this.firstFreeParticle; }
		}



		public PointParticleSystem(PointParticleSettings settings)
		{
			this.device = Renderer.Singleton.Device;


			this.Settings = settings;

			// A vertex stride of 44 bytes is assumed below; it must match
			// ParticleVertex.VertexElements.
			this.particles = new ParticleVertex[settings.MaxParticles];

			this.vertexDeclaration = new VertexDeclaration(this.device, ParticleVertex.VertexElements);

			var verticesNeeded = ParticleVertex.SizeInBytes * this.particles.Length;
			this.vertexBuffer = new DynamicVertexBuffer(this.device, verticesNeeded, BufferUsage.WriteOnly | BufferUsage.Points);

			// Place the particle mesh at the origin, and spans forever.
			this.ModelBound = new BoundingSphere(Vector3.Zero, float.MaxValue);
		}



		/// <summary>
		/// CurrentTime is measured from lastTime. It resets to 0 only when no particles are live,
		/// so stored particle times stay comparable. Example: lastTime 5 and totalTime 7.5 gives
		/// CurrentTime 2.5.
		/// </summary>
		public void Update(float totalTime)
		{
			this.CurrentTime = totalTime - this.lastTime;

			this.RetireActiveParticles();
			this.FreeRetiredParticles();

			if (this.firstActiveParticle == this.firstFreeParticle)
			{
				this.lastTime = totalTime;
				this.CurrentTime = 0;
			}

			// The draw counter resets only when no retired particles are waiting, because their
			// stored frame numbers depend on it.
			if (this.firstRetiredParticle == this.firstActiveParticle)
			{
				this.drawCounter = 0;
			}
		}


		/// <summary>
		/// Moves particles that have outlived their duration from the active to the retired queue.
		/// </summary>
		private void RetireActiveParticles()
		{
			// Active particles are kept in emission order, so the loop stops at the first particle
			// that is still young.
			var particleDuration = (float)this.Settings.Duration.TotalSeconds;

			while (this.firstActiveParticle != this.firstNewParticle)
			{
				// Is this particle old enough to retire?
				var particleAge = this.CurrentTime - this.particles[this.firstActiveParticle].Time;

				if (particleAge < particleDuration)
				{
					break;
				}

				// Remember the frame at which we retired this particle.
				this.particles[this.firstActiveParticle].Time = drawCounter;

				// Move the particle from the active to the retired queue.
				this.firstActiveParticle++;

				if (this.firstActiveParticle >= this.particles.Length)
				{
					this.firstActiveParticle = 0;
				}
			}
		}


		/// <summary>
		/// If a retired particle has been drawn in two different frames, it's guaranteed to no
		/// longer be being used by the GPU, so we can re-use its entry in the vertex buffer.
		/// </summary>
		private void FreeRetiredParticles()
		{
			while (this.firstRetiredParticle != this.firstActiveParticle)
			{
				// Has this particle been unused long enough that
				// the GPU is sure to be finished with it?
				int age = drawCounter - (int)this.particles[this.firstRetiredParticle].Time;

				// The GPU is never supposed to get more than 2 frames behind the CPU.
				// We add 1 to that, just to be safe in case of buggy drivers that
				// might bend the rules and let the GPU get further behind.
				if (age < 3)
				{
					break;
				}

				// Move the particle from the retired to the free queue.
				this.firstRetiredParticle++;

				if (this.firstRetiredParticle >= this.particles.Length)
				{
					this.firstRetiredParticle = 0;
				}
			}
		}

		/// <summary>
		/// Only particles added since the last Bind are uploaded; the others are already in the
		/// buffer.
		/// </summary>
		public void Bind(RenderPass pass)
		{
			// Upload the new particles to the GPU.
			if (this.firstNewParticle != this.firstFreeParticle)
			{
				this.AddNewParticlesToVertexBuffer();
			}

			// Set up the vertex declaration and buffer.
			this.device.Vertices[0].SetSource(this.vertexBuffer, 0, ParticleVertex.SizeInBytes);

			// Set up our per-instance vertex declaration.
			this.device.VertexDeclaration = this.vertexDeclaration;
		}

		/// <summary>
		/// The active range is drawn together with the new range that Bind has just uploaded, up to
		/// firstFreeParticle. If the range wraps, it takes two draws: for example, with 10 slots,
		/// active at 8 and free at 3, it draws 8–9 and then 0–2.
		/// </summary>
		public void Render(RenderPass pass)
		{
			// Draw the particle points.
			if (this.firstActiveParticle != this.firstFreeParticle)
			{
				// If there are any active particles, draw them now!
				if (this.firstActiveParticle < this.firstFreeParticle)
				{
					device.DrawPrimitives(PrimitiveType.PointList, this.firstActiveParticle,
										  this.firstFreeParticle - this.firstActiveParticle);	
				}
				else
				{
					device.DrawPrimitives(PrimitiveType.PointList, this.firstActiveParticle,
										  this.particles.Length - this.firstActiveParticle);

					if (this.firstFreeParticle > 0)
					{
						device.DrawPrimitives(PrimitiveType.PointList, 0, this.firstFreeParticle);
					}
				}
			}

			// Counted even when nothing is drawn, so retired particles still age and get freed.
			this.drawCounter++;
		}

		public void Unbind(RenderPass pass)
		{
			this.device.Vertices[0].SetSource(null, 0, 0);
		}

		/// <summary>
		/// Helper for uploading new particle vertices into our dynamic vertex buffer.
		/// </summary>
		private void AddNewParticlesToVertexBuffer()
		{
			// NoOverwrite is used because these slots were never written or were freed at least 3
			// draws ago, so the GPU cannot still be reading them.
			if (this.firstNewParticle < this.firstFreeParticle)
			{
				// If this batch of new particles occupies a single contiguous section of
				// the buffer, we can upload them all with a single call.
				this.vertexBuffer.SetData(this.firstNewParticle * ParticleVertex.SizeInBytes, this.particles,
										  this.firstNewParticle,
										  this.firstFreeParticle - this.firstNewParticle,
										  ParticleVertex.SizeInBytes, SetDataOptions.NoOverwrite);
			}
			else
			{
				// If the new particles wrap past the end of the buffer, we must upload
				// them using two separate calls.
				this.vertexBuffer.SetData(this.firstNewParticle * ParticleVertex.SizeInBytes, this.particles,
										  this.firstNewParticle,
										  this.particles.Length - this.firstNewParticle,
										  ParticleVertex.SizeInBytes, SetDataOptions.NoOverwrite);

				if (this.firstFreeParticle > 0)
				{
					this.vertexBuffer.SetData(0, this.particles,
											  0, this.firstFreeParticle,
											  ParticleVertex.SizeInBytes, SetDataOptions.NoOverwrite);
				}
			}

			// Move the particles we just uploaded from the new to the active queue.
			this.firstNewParticle = this.firstFreeParticle;
		}

		/// <summary>
		/// Adds a new particle to the system.
		/// </summary>
		public void AddParticle(Vector3 position, Vector3 velocity, Vector3 gravity)
		{
			// Figure out where in the circular queue to allocate the new particle.
			var nextFreeParticle = this.firstFreeParticle + 1;

			if (nextFreeParticle >= this.particles.Length)
			{
				nextFreeParticle = 0;
			}

			// If there are no free particles, we just have to give up.
			if (nextFreeParticle == this.firstRetiredParticle)
			{
				return;
			}

			// Adjust the input velocity based on how fast the emitter is moving.
			velocity *= this.Settings.EmitterVelocitySensitivity;

			// Add in some random amount of horizontal velocity.
			var horizontalVelocity = MathHelper.Lerp(this.Settings.MinHorizontalVelocity,
													 this.Settings.MaxHorizontalVelocity,
													 (float)random.NextDouble());

			var horizontalAngle = random.NextDouble() * MathHelper.TwoPi;

			velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
			velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);
			// Add in some random amount of vertical velocity.
			velocity.Y += MathHelper.Lerp(this.Settings.MinVerticalVelocity,
							this.Settings.MaxVerticalVelocity,
							(float) random.NextDouble());

			// Per-particle random value stored in the Random vertex field for the shader; it is
			// not drawn from Settings.MinColor or Settings.MaxColor.
			var randomColor = new Color((byte) random.Next(255), (byte) random.Next(255), (byte) random.Next(255), (byte) random.Next(255));

			// Fill in the particle vertex structure.
			this.particles[this.firstFreeParticle].Position = position;
			this.particles[this.firstFreeParticle].Velocity = velocity;
			this.particles[this.firstFreeParticle].Gravity = gravity;
			this.particles[this.firstFreeParticle].Random = randomColor;
			// Birth time is relative to lastTime, like CurrentTime.
			this.particles[this.firstFreeParticle].Time = CurrentTime;

			this.firstFreeParticle = nextFreeParticle;
		}

		public void Dispose()
		{
			Prelude.Dispose(ref this.vertexBuffer);
			Prelude.Dispose(ref this.vertexDeclaration);
		}
	}
}
