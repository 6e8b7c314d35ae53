#region Using Statements
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
#endregion

namespace Xbox360Game1
{
    /// <summary>
    /// Represents a light.
    /// </summary>
    public struct Light
    {
        /// <summary>
        /// The direction of the light.
        /// </summary>
        public Vector3 Direction;

        /// <summary>
        /// The diffuse color of the light.
        /// </summary>
        public Vector4 DiffuseColor;

        /// <summary>
        /// The ambient color of the light.
        /// </summary>
        public Vector4 AmbientColor;
    }
}
