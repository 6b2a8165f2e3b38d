using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace Avatar_Showdown
{
    /// <summary>
    /// Lists the sessions a search found, each under its host's gamertag; choosing one joins it
    /// and goes to the lobby.
    /// </summary>
    class JoinSessionScreen : MenuScreen
    {
        #region Fields

        AvailableNetworkSessionCollection availableSessions;

        #endregion

        #region Initialization

        /// <summary>
        /// Builds one entry per session found, then Back.
        /// </summary>
        public JoinSessionScreen(AvailableNetworkSessionCollection availableSessions)
            : base(Resources.JoinSession)
        {
            this.availableSessions = availableSessions;

            foreach (AvailableNetworkSession availableSession in availableSessions)
            {
                // Shown as the host and how many of the session's places are taken, e.g.
                // "One (1/2)".
                int totalGamerSlots = availableSession.CurrentGamerCount +
                                      availableSession.OpenPublicGamerSlots +
                                      availableSession.OpenPrivateGamerSlots;

                MenuEntry sessionMenuEntry = new MenuEntry(availableSession.HostGamertag + " (" +
                    availableSession.CurrentGamerCount + "/" + totalGamerSlots + ")");

                sessionMenuEntry.Selected += SessionMenuEntrySelected;

                MenuEntries.Add(sessionMenuEntry);
            }

            MenuEntry backMenuEntry = new MenuEntry(Resources.Back);

            backMenuEntry.Selected += OnCancel;

            MenuEntries.Add(backMenuEntry);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Starts joining the chosen session, with the busy screen up meanwhile.
        /// </summary>
        void SessionMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The entries were added in the collection's order, ahead of Back.
            AvailableNetworkSession availableSession =
                availableSessions[MenuEntries.IndexOf((MenuEntry)sender)];

            try
            {
                IAsyncResult asyncResult = NetworkSession.BeginJoin(availableSession, null, null);

                NetworkBusyScreen busyScreen = new NetworkBusyScreen(asyncResult);

                busyScreen.OperationCompleted += JoinSessionOperationCompleted;

                ScreenManager.AddScreen(busyScreen, ControllingPlayer);
            }
            catch (NetworkException exception)
            {
                ScreenManager.AddScreen(new NetworkErrorScreen(exception), ControllingPlayer);
            }
            catch (GamerPrivilegeException exception)
            {
                ScreenManager.AddScreen(new NetworkErrorScreen(exception), ControllingPlayer);
            }
        }

        /// <summary>
        /// The session is joined: hand it to NetworkSessionComponent and go to the lobby.
        /// </summary>
        void JoinSessionOperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            try
            {
                NetworkSession networkSession = NetworkSession.EndJoin(e.AsyncResult);

                NetworkSessionComponent.Create(ScreenManager, networkSession);

                LoadingScreen.Load(ScreenManager, false, null,
                                   new BackgroundScreen(), new LobbyScreen(networkSession));
            }
            catch (NetworkException exception)
            {
                ScreenManager.AddScreen(new NetworkErrorScreen(exception), ControllingPlayer);
            }
            catch (GamerPrivilegeException exception)
            {
                ScreenManager.AddScreen(new NetworkErrorScreen(exception), ControllingPlayer);
            }
        }

        #endregion
    }
}
