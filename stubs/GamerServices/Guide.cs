// Stands in for the console's Guide (GamerServices): the system overlay for sign-in, the
// marketplace, friends and messages, and the trial-mode flag. There is no LIVE service here, so
// the overlays that would reach it write one line to standard output instead.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The console's guide. The game stays a trial: no purchase ever completes, and only a test's
    /// own code turns SimulateTrialMode off.
    /// </summary>
    public static class Guide
    {
        #region Properties

        /// <summary>
        /// True while the game is an unpaid trial, which is always unless SimulateTrialMode is off.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        public static bool SimulateTrialMode { get; set; } = true;

        /// <summary>
        /// The overlays here open and close at once, so the guide is never up.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Signs in a profile on each of the first paneCount connected controllers, in controller
        /// order, that has none yet; a controller that already has one takes no pane, so a second
        /// call reaches the next controller.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            int panes = 0;
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four && panes < paneCount; index++)
            {
                if (GamePad.GetState(index).IsConnected && Gamer.SignedInGamers[index] == null)
                {
                    Gamer.SignedInGamers.Add(new SignedInGamer(index));
                    panes++;
                }
            }
        }

        /// <summary>
        /// The store here never completes a purchase, so the game stays a trial.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Guide: Marketplace offer to buy the full game shown to " +
                Gamer.SignedInGamers[player].Gamertag + "; no purchase made.");
        }

        public static void ShowFriends(PlayerIndex player)
        {
            Console.WriteLine("Guide: Friends list of " + Gamer.SignedInGamers[player].Gamertag + " shown.");
        }

        /// <summary>
        /// Recipients null means the sender picks them in the overlay, which counts as none chosen.
        /// </summary>
        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients)
        {
            int count = 0;
            if (recipients != null)
            {
                foreach (Gamer recipient in recipients)
                    count++;
            }
            Console.WriteLine("Guide: Compose message from " + Gamer.SignedInGamers[player].Gamertag +
                " to " + count + " recipient(s): \"" + text.Replace("\n", " ") + "\"");
        }

        /// <summary>
        /// No notifications pop up here, so there is nothing to delay.
        /// </summary>
        public static void DelayNotifications(TimeSpan delay)
        {
        }

        #endregion
    }
}
