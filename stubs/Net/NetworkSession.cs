// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process: this machine hosts every session it creates, and no other machine
// can be found or joined.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// A session of gamers: Lobby, then Playing from StartGame, back to Lobby from EndGame, and
    /// Ended once disposed. GamerJoined is raised from Update, in the order gamers joined, and
    /// SessionEnded from Dispose.
    /// </summary>
    public class NetworkSession : IDisposable
    {
        #region Fields

        private List<NetworkGamer> allGamers = new List<NetworkGamer>();
        private List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();

        /// <summary>
        /// Stays empty: no gamer on another machine can join.
        /// </summary>

        /// <summary>
        /// Gamers joined since the last Update, oldest first.
        /// </summary>
        private Queue<GamerJoinedEventArgs> pendingEvents = new Queue<GamerJoinedEventArgs>();

        private int maxLocalGamers;

        #endregion

        #region Events

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;

#pragma warning disable 0067
        // Gamers leave an in-process session only when it is disposed, which raises SessionEnded
        // instead; no invitation can arrive from another machine. Neither event is ever raised.
        public event EventHandler<GamerLeftEventArgs> GamerLeft;
        public static event EventHandler<InviteAcceptedEventArgs> InviteAccepted;
#pragma warning restore 0067

        #endregion

        #region Constructors

        private NetworkSession(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers,
                               NetworkSessionProperties sessionProperties)
        {
            SessionType = sessionType;
            this.maxLocalGamers = maxLocalGamers;
            MaxGamers = maxGamers;
            SessionProperties = sessionProperties ?? new NetworkSessionProperties();
            AllGamers = new GamerCollection<NetworkGamer>(allGamers);
            LocalGamers = new GamerCollection<LocalNetworkGamer>(localGamers);
            SessionState = NetworkSessionState.Lobby;
        }

        #endregion

        #region Properties

        public NetworkSessionType SessionType { get; private set; }

        public NetworkSessionState SessionState { get; private set; }

        /// <summary>
        /// The session's properties; the host may change them.
        /// </summary>
        public NetworkSessionProperties SessionProperties { get; private set; }

        public int MaxGamers { get; private set; }

        /// <summary>
        /// This machine created the session, so it is the host.
        /// </summary>
        public bool IsHost
        {
            get { return true; }
        }

        /// <summary>
        /// The first gamer to join, the profile that created the session.
        /// </summary>
        public NetworkGamer Host { get; private set; }

        public GamerCollection<NetworkGamer> AllGamers { get; private set; }

        public GamerCollection<LocalNetworkGamer> LocalGamers { get; private set; }

        public bool AllowHostMigration { get; set; }

        public bool AllowJoinInProgress { get; set; }

        public bool IsDisposed { get; private set; }

        public bool IsEveryoneReady
        {
            get
            {
                foreach (NetworkGamer gamer in allGamers)
                {
                    if (!gamer.IsReady)
                        return false;
                }
                return true;
            }
        }

        #endregion

        #region Creating and finding

        /// <summary>
        /// Creates a session hosted here. The first signed-in profile joins it as the host; other
        /// profiles on this machine join later with AddLocalGamer.
        /// </summary>
        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers,
                                            int maxGamers, int privateGamerSlots,
                                            NetworkSessionProperties sessionProperties)
        {
            NetworkSession session = new NetworkSession(sessionType, maxLocalGamers, maxGamers,
                                                        sessionProperties);
            foreach (SignedInGamer signedInGamer in Gamer.SignedInGamers)
            {
                session.AddLocalGamer(signedInGamer);
                break;
            }
            return session;
        }

        public static IAsyncResult BeginCreate(NetworkSessionType sessionType, int maxLocalGamers,
                                               int maxGamers, int privateGamerSlots,
                                               NetworkSessionProperties sessionProperties,
                                               AsyncCallback callback, object asyncState)
        {
            return new NetworkAsyncResult(
                () => Create(sessionType, maxLocalGamers, maxGamers, privateGamerSlots, sessionProperties),
                callback, asyncState);
        }

        public static NetworkSession EndCreate(IAsyncResult result)
        {
            return (NetworkSession)((NetworkAsyncResult)result).End();
        }

        /// <summary>
        /// There is no other machine here to host a session, so a search finds none.
        /// </summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType,
                                                             int maxLocalGamers,
                                                             NetworkSessionProperties searchProperties)
        {
            return new AvailableNetworkSessionCollection(new List<AvailableNetworkSession>());
        }

        public static IAsyncResult BeginFind(NetworkSessionType sessionType, int maxLocalGamers,
                                             NetworkSessionProperties searchProperties,
                                             AsyncCallback callback, object asyncState)
        {
            return new NetworkAsyncResult(
                () => Find(sessionType, maxLocalGamers, searchProperties),
                callback, asyncState);
        }

        public static AvailableNetworkSessionCollection EndFind(IAsyncResult result)
        {
            return (AvailableNetworkSessionCollection)((NetworkAsyncResult)result).End();
        }

        /// <summary>
        /// Joining needs the session's host on another machine, which is never there: EndJoin
        /// throws a NetworkSessionJoinException with SessionNotFound.
        /// </summary>
        public static IAsyncResult BeginJoin(AvailableNetworkSession availableSession,
                                             AsyncCallback callback, object asyncState)
        {
            return new NetworkAsyncResult(JoinRemoteSession, callback, asyncState);
        }

        public static NetworkSession EndJoin(IAsyncResult result)
        {
            return (NetworkSession)((NetworkAsyncResult)result).End();
        }

        /// <summary>
        /// Joining the session of an accepted invitation; as with BeginJoin, its host is never
        /// there, so EndJoinInvited throws a NetworkSessionJoinException with SessionNotFound.
        /// </summary>
        public static IAsyncResult BeginJoinInvited(int maxLocalGamers, AsyncCallback callback,
                                                    object asyncState)
        {
            return new NetworkAsyncResult(JoinRemoteSession, callback, asyncState);
        }

        public static NetworkSession EndJoinInvited(IAsyncResult result)
        {
            return (NetworkSession)((NetworkAsyncResult)result).End();
        }

        /// <summary>
        /// What joining a session hosted elsewhere comes to here: no host answers.
        /// </summary>
        private static object JoinRemoteSession()
        {
            throw new NetworkSessionJoinException("The session's host could not be reached.",
                                                  NetworkSessionJoinError.SessionNotFound);
        }

        #endregion

        #region Gamers

        /// <summary>
        /// Adds a profile signed in here as a local gamer; GamerJoined follows on the next Update.
        /// A session takes no more local gamers than it was created for, nor more gamers in all.
        /// </summary>
        public void AddLocalGamer(SignedInGamer signedInGamer)
        {
            if (localGamers.Count >= maxLocalGamers || allGamers.Count >= MaxGamers)
                throw new InvalidOperationException("The session has no room for another local gamer.");

            LocalNetworkGamer gamer = new LocalNetworkGamer(this, signedInGamer);
            if (Host == null)
                Host = gamer;
            allGamers.Add(gamer);
            localGamers.Add(gamer);
            pendingEvents.Enqueue(new GamerJoinedEventArgs(gamer));
        }

        #endregion

        #region Game state

        /// <summary>
        /// Moves the session from the lobby to playing.
        /// </summary>
        public void StartGame()
        {
            SessionState = NetworkSessionState.Playing;
        }

        /// <summary>
        /// Moves the session back to the lobby and clears every ready flag.
        /// </summary>
        public void EndGame()
        {
            SessionState = NetworkSessionState.Lobby;
            foreach (NetworkGamer gamer in allGamers)
            {
                gamer.isReady = false;
            }
        }

        /// <summary>
        /// Raises GamerJoined for the gamers who joined since the last Update, oldest first. A
        /// disposed session can't be pumped.
        /// </summary>
        public void Update()
        {
            if (IsDisposed)
                throw new ObjectDisposedException("NetworkSession");

            while (pendingEvents.Count > 0)
            {
                GamerJoinedEventArgs pending = pendingEvents.Dequeue();

                if (GamerJoined != null)
                    GamerJoined(this, pending);
            }
        }

        /// <summary>
        /// Ends the session: the state becomes Ended, and SessionEnded is
        /// raised with HostEndedSession, this machine being the host.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
                return;

            IsDisposed = true;
            SessionState = NetworkSessionState.Ended;
            pendingEvents.Clear();

            if (SessionEnded != null)
                SessionEnded(this, new NetworkSessionEndedEventArgs(NetworkSessionEndReason.HostEndedSession));
        }

        #endregion
    }
}
