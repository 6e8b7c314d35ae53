using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Input;
namespace Xbox360Game1
{
    #region PlayerIndexEventArgs

    /// <summary>
    /// Custom EventArgs type which includes the player who triggered the event.
    /// This is used by the MenuEntry.Selected event, so that event handlers can
    /// easily tell which player triggered them.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the player who triggered a menu event so handlers can act for that player.
        /// </summary>
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }


        /// <summary>
        /// Gets the index of the player who triggered this event.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        PlayerIndex playerIndex;
    }

    #endregion
}
