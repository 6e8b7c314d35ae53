/*
 * Defines the per-vertex layout for point particles. The four fields pack into 32 bytes, and
 * VertexElements describes the same offsets and formats to the graphics device.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Xbox360Game1
{
    /// <summary>
    /// Custom vertex structure for drawing points as particles.
    /// </summary>
    struct ParticleVertex
    {
        /// <summary>
        /// Eight floats: 3 for Position, 3 for Velocity, 1 for the four-byte packed Color, and 1
        /// for Time, making 32 bytes.
        /// </summary>
        public const int SizeInBytes = 8 * sizeof(float);

        public Vector3 Position;
        public Vector3 Velocity;
        public Color Random;
        public float Time;

        /// <summary>
        /// Offsets 0, 12, 24 and 28 match the field order and sizes above. Velocity is declared
        /// with Normal usage and Time as TextureCoordinate, so a shader reads them under those
        /// semantics.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0,  0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, 12, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal,   0),
            new VertexElement(0, 24, VertexElementFormat.Color,   VertexElementMethod.Default, VertexElementUsage.Color,    0),
            new VertexElement(0, 28, VertexElementFormat.Single,  VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
        };
    }
}
