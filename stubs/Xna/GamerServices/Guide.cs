// Stand-in for XNA 3.1's Guide: the game stays a trial unless a test sets SimulateTrialMode to false;
// sign-in makes local profiles only (there is no Live here); the marketplace buys nothing; dialogs
// complete at once, so the Guide is never left visible. Each dialog shown writes "guide NAME" into
// the screen record.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        static Guide()
        {
            SimulateTrialMode = true;
        }

        /// <summary>True (the game is unpaid) unless a test sets it to false.</summary>
        public static bool SimulateTrialMode { get; set; }

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>Every dialog here completes at once, so none is ever open.</summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        public static NotificationPosition NotificationPosition { get; set; }

        /// <summary>
        /// Signs in paneCount local profiles on the first pads that have none, each named after its pad
        /// (Player1 on pad One, ...); with onlineOnly nobody is signed in, as there is no Live here.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            ScreenRecord.Add("guide ShowSignIn");
            if (onlineOnly)
                return;
            int signedIn = 0;
            for (int i = 0; i < 4 && signedIn < paneCount; i++)
            {
                PlayerIndex player = (PlayerIndex)i;
                if (Gamer.SignedInGamers[player] == null)
                {
                    SignedInGamer.SignIn(new SignedInGamer("Player" + (i + 1), player));
                    signedIn++;
                }
            }
        }

        /// <summary>The marketplace offers nothing to buy here: the game stays as it was.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            ScreenRecord.Add("guide ShowMarketplace");
        }

        /// <summary>Nothing is sent: there is no Live here.</summary>
        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients)
        {
            ScreenRecord.Add("guide ShowComposeMessage");
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            ScreenRecord.Add("guide MessageBox \"" + text + "\"");
            return GuideAsyncResult.Complete(null, callback, state);
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            ScreenRecord.Add("guide MessageBox \"" + text + "\"");
            return GuideAsyncResult.Complete(null, callback, state);
        }

        /// <summary>No button was chosen.</summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return null;
        }

        /// <summary>Completes at once with the one storage device (a folder, see StorageDevice).</summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            ScreenRecord.Add("guide StorageDeviceSelector");
            return GuideAsyncResult.Complete(new StorageDevice(), callback, state);
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            ScreenRecord.Add("guide StorageDeviceSelector");
            return GuideAsyncResult.Complete(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((GuideAsyncResult)result).Result;
        }
    }
}
