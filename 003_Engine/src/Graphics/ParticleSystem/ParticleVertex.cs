/*
 * Lays out one particle as a GPU vertex. The struct fields and the VertexElements table must match
 * byte for byte, and every element reads from stream 0.
 */
using Engine.SceneGraph;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.ParticleSystem {
    /// <summary>
    /// Custom vertex format structure for drawing particles.
    /// </summary>
    public struct ParticleVertex {
        public Vector3 Position;        // Position of the particle.
        public Vector3 Velocity;         // Velocity vector.
        public Vector3 Gravity;        // Acceleration vector.
        /// <summary>
        /// Color takes four bytes, one per channel.
        /// </summary>
        public Color Random;            // Stores four different random values.
        public float Time;              // The current time.

        /// <summary>
        /// The size is 44 bytes, with offsets Position 0, Velocity 12, Gravity 24, Random 36 and
        /// Time 40. These match the element offsets sizeof(float) times 0, 3, 6 and 9, plus 4 more
        /// for Time. The shader gets Position as POSITION0, Time as TEXCOORD0, Velocity as
        /// TEXCOORD1, Gravity as TEXCOORD2 and Random as COLOR0. Changing a field means changing
        /// its element, its offset and this size together.
        /// </summary>
        public const int SizeInBytes = 12 + 12 + 12 + 4 + 4;

        // Describe the size and layout of this vertex structure.
        public static readonly VertexElement[] VertexElements =
        new VertexElement[]
                {
                    new VertexElement(0, 0,
                                      VertexElementFormat.Vector3,
                                      VertexElementMethod.Default,
                                      VertexElementUsage.Position, 0),
                    new VertexElement(0, sizeof(float) * 3,
                                      VertexElementFormat.Vector3,
                                      VertexElementMethod.Default,
                                      VertexElementUsage.TextureCoordinate, 1),
                    new VertexElement(0, sizeof(float) * 6,
                                      VertexElementFormat.Vector3,
                                      VertexElementMethod.Default,
                                      VertexElementUsage.TextureCoordinate, 2),
                    new VertexElement(0, sizeof(float) * 9,
                                      VertexElementFormat.Color,
                                      VertexElementMethod.Default,
                                      VertexElementUsage.Color, 0),
                    new VertexElement(0, sizeof(float) * 9 + 4,
                                      VertexElementFormat.Single,
                                      VertexElementMethod.Default,
                                      VertexElementUsage.TextureCoordinate, 0)
                };
    
    }
}
