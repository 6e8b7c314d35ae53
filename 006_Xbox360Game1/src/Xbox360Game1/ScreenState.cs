/*
 * Declares the four values a screen's state can take: coming on, active, going off, and hidden.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Xbox360Game1
{
    #region ScreenState

    /// <summary>
    /// Defines the transition state of a screen.
    /// </summary>
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        /// <summary>
        /// The trailing comma after Hidden is allowed in C# and adds no member.
        /// </summary>
        Hidden,
    }

    #endregion
}
