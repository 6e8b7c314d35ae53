/*
 * Small extension helpers: one averages two colors, and the others check a local player's profile
 * before the game uses Xbox Live features. CanBuyGame fails silently. The other three show a
 * warning message box when a check fails, unless the guide is already on screen. IsSignedInToLive
 * builds on SignedIn, so one call covers both checks. Callers in the menu chain IsSignedInToLive
 * before CanBuyGame or AllowedMessages and stop at the first false.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Xbox360Game1
{
    public static class ColorExtensions
    {
        public static Color AvgColor(this Color col1, Color col2)
        {
            // Each channel is cast to float, so the halving stays fractional, and is then scaled
            // to the 0–1 range for the float Color constructor; for example R values 255 and 100
            // give 355 / 2 / 255 ≈ 0.696, about 177 on the byte scale.
            float r = ((float)col1.R + col2.R) / 2 / 255;
            float g = ((float)col1.G + col2.G) / 2 / 255;
            float b = ((float)col1.B + col2.B) / 2 / 255;
            float a = ((float)col1.A + col2.A) / 2 / 255;
            return new Color(r, g, b, a);
        }
    }

    public static class PlayerIndexExtensions
    {
        /// <summary>
        /// Checks if a player can purchase content from Xbox Live Marketplace
        /// </summary>
        public static Boolean CanBuyGame(this PlayerIndex player)
        {
            var p = Gamer.SignedInGamers[player];
            // No profile in that slot means no purchase, with no message shown.
            if (p == null)
                return false;
            
            if (!p.IsSignedInToLive)
                return false;

            return p.Privileges.AllowPurchaseContent;
        }

        /// <summary>
        /// Checks if a player is signed in (just regular old, not to XBL)
        /// </summary>
        public static Boolean SignedIn(this PlayerIndex player)
        {
            var p = Gamer.SignedInGamers[player];
            if (p == null)
            {
                string[] os = { "OK" };
                if (!Guide.IsVisible)
                    Guide.BeginShowMessageBox(player, "Warning", "You must be signed in for this feature.", os, 0, MessageBoxIcon.Warning, null, null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if a player is signed in to Xbox Live
        /// </summary>
        public static Boolean IsSignedInToLive(this PlayerIndex player)
        {
            var p = Gamer.SignedInGamers[player];
            // SignedIn shows its own warning when nobody is signed in, so this method only adds
            // the Live-specific one; p is used only after that check passes.
            if (player.SignedIn())
            {
                if (!p.IsSignedInToLive)
                {
                    string[] os = { "OK" };
                    if (!Guide.IsVisible)
                        Guide.BeginShowMessageBox(player, "Warning", "You must be signed in to Xbox Live for this feature.", os, 0, MessageBoxIcon.Warning, null, null);
                    return false;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks to see if a player has modifications which allow messages
        /// </summary>
        public static Boolean AllowedMessages(this PlayerIndex player)
        {
            var p = Gamer.SignedInGamers[player];

            // The gamer is looked up without a null check, so the menu calls this only after
            // IsSignedInToLive has returned true.
            if (p.Privileges.AllowCommunication == GamerPrivilegeSetting.Blocked)
            {
                string[] os = { "OK" };
                if (!Guide.IsVisible)
                    Guide.BeginShowMessageBox("Warning", "Your profile does not allow messaging. Try a different profile.", os, 0, MessageBoxIcon.Warning, null, null);
                return false;
            }
            return true; 
        }
    }
}
