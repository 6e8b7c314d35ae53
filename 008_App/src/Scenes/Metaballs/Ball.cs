using Microsoft.Xna.Framework;

namespace App.Scenes.Metaballs
{
   /// <summary>
    /// Klasse Ball.
    /// Speichert alle Ballinformationen, die benoetigt werden.
    /// </summary>
    public struct Ball
    {
        /// <summary>
        /// Position des Balles.
        /// </summary>
        internal Vector3 pos;
        /// <summary>
        /// Geschwindigkeit.
        /// </summary>
        internal Vector3 velocity;
        /// <summary>
        /// Beschleunigung.
        /// </summary>
        internal Vector3 a;
        /// <summary>
        /// Verbleibende Zeit.
        /// </summary>
        internal float timeLeft;
        /// <summary>
        /// Ballmasse.
        /// </summary>
        internal float m;
    }
}
