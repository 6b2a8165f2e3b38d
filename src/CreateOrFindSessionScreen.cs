using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace Avatar_Showdown
{
    /// <summary>
    /// Gets the player into a session. Single player and local matches create a local session at
    /// once; a player match offers to create a session or to find one to join. Every session
    /// carries its PlayMode in SessionProperties[0] and ends up in the lobby.
    /// </summary>
    class CreateOrFindSessionScreen : MenuScreen
    {
        #region Fields

        NetworkSessionType sessionType;
        PlayMode playMode;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs the screen; only a player match shows a menu.
        /// </summary>
        public CreateOrFindSessionScreen(NetworkSessionType sessionType, PlayMode playMode)
            : base(playMode == PlayMode.Live ? Resources.PlayerMatch : "")
        {
            this.sessionType = sessionType;
            this.playMode = playMode;

            if (playMode == PlayMode.Live)
            {
                MenuEntry createSessionMenuEntry = new MenuEntry(Resources.CreateSession);
                MenuEntry findSessionsMenuEntry = new MenuEntry(Resources.FindSessions);
                MenuEntry backMenuEntry = new MenuEntry(Resources.Back);

                createSessionMenuEntry.Selected += CreateSessionMenuEntrySelected;
                findSessionsMenuEntry.Selected += FindSessionsMenuEntrySelected;
                backMenuEntry.Selected += OnCancel;

                MenuEntries.Add(createSessionMenuEntry);
                MenuEntries.Add(findSessionsMenuEntry);
                MenuEntries.Add(backMenuEntry);
            }
            else
            {
                // Nothing to choose: the local session is created on the first update.
                drawScroll = false;
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// A single player or local match creates its session straight away.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Going to the lobby or to the error box exits this screen, so this runs once.
            if (playMode != PlayMode.Live && !IsExiting)
            {
                CreateLocalSession();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The properties every session of this mode carries, and a search matches on.
        /// </summary>
        NetworkSessionProperties CreateSessionProperties()
        {
            NetworkSessionProperties properties = new NetworkSessionProperties();

            properties[0] = (int)playMode;

            return properties;
        }

        /// <summary>
        /// Creates a local session with room for one player alone, or two for a local match.
        /// </summary>
        void CreateLocalSession()
        {
            int maxGamers = (playMode == PlayMode.Solo) ? 1 : 2;

            try
            {
                NetworkSession networkSession = NetworkSession.Create(NetworkSessionType.Local,
                    maxGamers, maxGamers, 0, CreateSessionProperties());

                GoToLobby(networkSession);
            }
            catch (NetworkException exception)
            {
                ShowError(exception);
            }
            catch (GamerPrivilegeException exception)
            {
                ShowError(exception);
            }
        }

        /// <summary>
        /// Hands the session to NetworkSessionComponent and loads the lobby.
        /// </summary>
        void GoToLobby(NetworkSession networkSession)
        {
            NetworkSessionComponent.Create(ScreenManager, networkSession);

            LoadingScreen.Load(ScreenManager, false, null,
                               new BackgroundScreen(), new LobbyScreen(networkSession));
        }

        /// <summary>
        /// Shows what went wrong; the local modes have no menu to go back to, so this screen
        /// leaves too.
        /// </summary>
        void ShowError(Exception exception)
        {
            ScreenManager.AddScreen(new NetworkErrorScreen(exception), ControllingPlayer);

            if (playMode != PlayMode.Live)
                ExitScreen();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Starts creating a player match session, with the busy screen up meanwhile.
        /// </summary>
        void CreateSessionMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            try
            {
                IAsyncResult asyncResult = NetworkSession.BeginCreate(sessionType, 1, 2, 0,
                    CreateSessionProperties(), null, null);

                NetworkBusyScreen busyScreen = new NetworkBusyScreen(asyncResult);

                busyScreen.OperationCompleted += CreateSessionOperationCompleted;

                ScreenManager.AddScreen(busyScreen, ControllingPlayer);
            }
            catch (NetworkException exception)
            {
                ShowError(exception);
            }
            catch (GamerPrivilegeException exception)
            {
                ShowError(exception);
            }
        }

        /// <summary>
        /// The session is created: on to the lobby.
        /// </summary>
        void CreateSessionOperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            try
            {
                GoToLobby(NetworkSession.EndCreate(e.AsyncResult));
            }
            catch (NetworkException exception)
            {
                ShowError(exception);
            }
            catch (GamerPrivilegeException exception)
            {
                ShowError(exception);
            }
        }

        /// <summary>
        /// Starts searching for player match sessions of this mode, with the busy screen up
        /// meanwhile.
        /// </summary>
        void FindSessionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            try
            {
                IAsyncResult asyncResult = NetworkSession.BeginFind(sessionType, 1,
                    CreateSessionProperties(), null, null);

                NetworkBusyScreen busyScreen = new NetworkBusyScreen(asyncResult);

                busyScreen.OperationCompleted += FindSessionsOperationCompleted;

                ScreenManager.AddScreen(busyScreen, ControllingPlayer);
            }
            catch (NetworkException exception)
            {
                ShowError(exception);
            }
            catch (GamerPrivilegeException exception)
            {
                ShowError(exception);
            }
        }

        /// <summary>
        /// The search is done: list what it found, or say it found nothing.
        /// </summary>
        void FindSessionsOperationCompleted(object sender, OperationCompletedEventArgs e)
        {
            try
            {
                AvailableNetworkSessionCollection availableSessions =
                    NetworkSession.EndFind(e.AsyncResult);

                if (availableSessions.Count == 0)
                {
                    ScreenManager.AddScreen(new MessageBoxScreen(Resources.NoSessionsFound, false),
                                            ControllingPlayer);
                }
                else
                {
                    ScreenManager.AddScreen(new JoinSessionScreen(availableSessions),
                                            ControllingPlayer);
                }
            }
            catch (NetworkException exception)
            {
                ShowError(exception);
            }
            catch (GamerPrivilegeException exception)
            {
                ShowError(exception);
            }
        }

        #endregion
    }
}
