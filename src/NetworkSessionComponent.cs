using System;
using Avatar_Showdown.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace Avatar_Showdown
{
    /// <summary>
    /// Holds the network session that was created or joined: pumps it every frame, shows a notice
    /// when a gamer joins or leaves, and goes back to the main menu when the session ends under
    /// the player. Found through Game.Services by its own type.
    /// </summary>
    class NetworkSessionComponent : GameComponent
    {
        #region Fields

        ScreenManager screenManager;
        NetworkSession networkSession;
        IMessageDisplay messageDisplay;

        /// <summary>
        /// False until the session's first update, so the gamers already in the session when it
        /// was handed over raise no join notice.
        /// </summary>
        bool notifyWhenGamersJoin;

        #endregion

        #region Initialization

        /// <summary>
        /// The constructor is private: use Create.
        /// </summary>
        NetworkSessionComponent(ScreenManager screenManager, NetworkSession networkSession)
            : base(screenManager.Game)
        {
            this.screenManager = screenManager;
            this.networkSession = networkSession;

            networkSession.GamerJoined += GamerJoined;
            networkSession.GamerLeft += GamerLeft;
            networkSession.SessionEnded += NetworkSessionEnded;
        }

        /// <summary>
        /// Hands a new session to a component that is added to the game and registered as a
        /// service. A session still held from before is ended first.
        /// </summary>
        public static void Create(ScreenManager screenManager, NetworkSession networkSession)
        {
            Game game = screenManager.Game;

            if (FindSessionComponent(game) != null)
                EndSessionImmediately(screenManager);

            // A quit from an earlier match no longer applies to the new session's match screen.
            Sts.justQuitMatch = false;

            NetworkSessionComponent component = new NetworkSessionComponent(screenManager, networkSession);

            game.Services.AddService(typeof(NetworkSessionComponent), component);
            game.Components.Add(component);
        }

        /// <summary>
        /// Finds the notice display that MessageDisplayComponent registered.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            messageDisplay = (IMessageDisplay)Game.Services.GetService(typeof(IMessageDisplay));
        }

        #endregion

        #region Update

        /// <summary>
        /// Pumps the session.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (networkSession == null)
                return;

            networkSession.Update();

            notifyWhenGamersJoin = true;

            base.Update(gameTime);
        }

        #endregion

        #region Event Handlers

        void GamerJoined(object sender, GamerJoinedEventArgs e)
        {
            if (notifyWhenGamersJoin && messageDisplay != null)
                messageDisplay.ShowMessage(Resources.MessageGamerJoined, e.Gamer.Gamertag);
        }

        void GamerLeft(object sender, GamerLeftEventArgs e)
        {
            if (messageDisplay != null)
                messageDisplay.ShowMessage(Resources.MessageGamerLeft, e.Gamer.Gamertag);
        }

        /// <summary>
        /// The session ended without this player ending it: drop it and go back to the main menu
        /// with the reason.
        /// </summary>
        void NetworkSessionEnded(object sender, NetworkSessionEndedEventArgs e)
        {
            string message;

            switch (e.EndReason)
            {
                case NetworkSessionEndReason.HostEndedSession:
                    message = Resources.ErrorHostEndedSession;
                    break;

                case NetworkSessionEndReason.RemovedByHost:
                    message = Resources.ErrorRemovedByHost;
                    break;

                case NetworkSessionEndReason.ClientSignedOut:
                    // The player signed out: that is the player's own doing, so there is nothing
                    // to explain.
                    message = null;
                    break;

                default:
                    message = Resources.ErrorDisconnected;
                    break;
            }

            EndSessionImmediately(screenManager);

            Functions.GoToMainMenu(message == null ? null : new MessageBoxScreen(message, false), null);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Disposes the session held, if any, and removes its component from the game.
        /// </summary>
        public static void EndSessionImmediately(ScreenManager screenManager)
        {
            Game game = screenManager.Game;
            NetworkSessionComponent component = FindSessionComponent(game);

            if (component == null)
                return;

            NetworkSession networkSession = component.networkSession;

            // Unhooked first, so disposing the session raises nothing here.
            networkSession.GamerJoined -= component.GamerJoined;
            networkSession.GamerLeft -= component.GamerLeft;
            networkSession.SessionEnded -= component.NetworkSessionEnded;

            component.networkSession = null;
            networkSession.Dispose();

            game.Components.Remove(component);
            game.Services.RemoveService(typeof(NetworkSessionComponent));
        }

        /// <summary>
        /// Asks the player to confirm, then leaves the session and goes back to the main menu.
        /// The host of a session with other gamers ends it for everyone, so is asked about that.
        /// </summary>
        public static void LeaveSession(ScreenManager screenManager, PlayerIndex playerIndex)
        {
            NetworkSession networkSession = FindSessionComponent(screenManager.Game).networkSession;

            string message;

            if (networkSession.IsHost && networkSession.AllGamers.Count > 1)
                message = Resources.ConfirmEndSession;
            else
                message = Resources.ConfirmLeaveSession;

            MessageBoxScreen confirmMessageBox = new MessageBoxScreen(message);

            confirmMessageBox.Accepted += delegate
            {
                EndSessionImmediately(screenManager);
                Functions.GoToMainMenu(null, null);
            };

            screenManager.AddScreen(confirmMessageBox, playerIndex);
        }

        /// <summary>
        /// A gamer accepted an invitation from outside the game: unless it is to the session
        /// already held, that session is ended and the invited one is joined.
        /// </summary>
        public static void InviteAccepted(ScreenManager screenManager, InviteAcceptedEventArgs e)
        {
            if (e.IsCurrentSession)
                return;

            EndSessionImmediately(screenManager);

            try
            {
                IAsyncResult asyncResult = NetworkSession.BeginJoinInvited(1, null, null);

                NetworkBusyScreen busyScreen = new NetworkBusyScreen(asyncResult);

                busyScreen.OperationCompleted += delegate(object sender, OperationCompletedEventArgs args)
                {
                    try
                    {
                        NetworkSession networkSession = NetworkSession.EndJoinInvited(args.AsyncResult);

                        Create(screenManager, networkSession);

                        LoadingScreen.Load(screenManager, false, null,
                                           new BackgroundScreen(), new LobbyScreen(networkSession));
                    }
                    catch (NetworkException exception)
                    {
                        Functions.GoToMainMenu(new NetworkErrorScreen(exception), null);
                    }
                    catch (GamerPrivilegeException exception)
                    {
                        Functions.GoToMainMenu(new NetworkErrorScreen(exception), null);
                    }
                };

                screenManager.AddScreen(busyScreen, e.Gamer.PlayerIndex);
            }
            catch (NetworkException exception)
            {
                Functions.GoToMainMenu(new NetworkErrorScreen(exception), null);
            }
            catch (GamerPrivilegeException exception)
            {
                Functions.GoToMainMenu(new NetworkErrorScreen(exception), null);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The component holding the current session, or null when there is none.
        /// </summary>
        static NetworkSessionComponent FindSessionComponent(Game game)
        {
            return (NetworkSessionComponent)game.Services.GetService(typeof(NetworkSessionComponent));
        }

        #endregion
    }
}
