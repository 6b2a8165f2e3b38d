using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;

namespace Avatar_Showdown
{
    /// <summary>
    /// Pause menu over a match: resume it or quit it for the main menu. In a session with other
    /// gamers the host can also end the session for everyone, and a guest can leave it.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        #region Fields

        NetworkSession networkSession;

        #endregion

        #region Initialization

        /// <summary>
        /// Builds the entries; networkSession may be null for a match without a session.
        /// </summary>
        public PauseMenuScreen(NetworkSession networkSession)
            : base(Resources.Paused)
        {
            this.networkSession = networkSession;

            // Flag that there is no need for the game to transition off when the pause menu is on
            // top of it.
            IsPopup = true;

            MenuEntry resumeGameMenuEntry = new MenuEntry(Resources.ResumeGame);
            resumeGameMenuEntry.Selected += OnCancel;
            MenuEntries.Add(resumeGameMenuEntry);

            if (networkSession != null && networkSession.AllGamers.Count > 1)
            {
                // The host ends the session for everyone; a guest only leaves it.
                MenuEntry sessionMenuEntry = new MenuEntry(networkSession.IsHost ?
                    Resources.EndSession : Resources.LeaveSession);
                sessionMenuEntry.Selected += SessionMenuEntrySelected;
                MenuEntries.Add(sessionMenuEntry);
            }

            MenuEntry quitGameMenuEntry = new MenuEntry(Resources.QuitGame);
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;
            MenuEntries.Add(quitGameMenuEntry);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// End Session or Leave Session: NetworkSessionComponent asks which, then goes to the
        /// main menu.
        /// </summary>
        void SessionMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            NetworkSessionComponent.LeaveSession(ScreenManager, e.PlayerIndex);
        }

        /// <summary>
        /// Asks whether to quit the match.
        /// </summary>
        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(Resources.ConfirmQuitGame);

            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox, ControllingPlayer);
        }

        /// <summary>
        /// Quits: the session is dropped and the main menu loads.
        /// </summary>
        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            // The match screen keeps updating while it transitions off; this tells it the ended
            // session is a quit, not a disconnect.
            Sts.justQuitMatch = true;

            NetworkSessionComponent.EndSessionImmediately(ScreenManager);

            Functions.GoToMainMenu(null, null);
        }

        #endregion
    }
}
