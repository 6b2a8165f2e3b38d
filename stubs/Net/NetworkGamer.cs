// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// A gamer in a network session.
    /// </summary>
    public class NetworkGamer : Gamer
    {
        #region Fields

        /// <summary>
        /// Set by the gamer's own machine (LocalNetworkGamer.IsReady) and cleared by
        /// NetworkSession.EndGame.
        /// </summary>
        internal bool isReady;

        protected NetworkSession session;

        #endregion

        #region Constructors

        internal NetworkGamer(NetworkSession session, string gamertag)
        {
            this.session = session;
            Gamertag = gamertag;
        }

        #endregion

        #region Properties

        public bool IsReady
        {
            get { return isReady; }
        }

        public bool IsHost
        {
            get { return session.Host == this; }
        }

        public bool IsLocal
        {
            get { return this is LocalNetworkGamer; }
        }

        /// <summary>
        /// There is no voice chat here, so nobody is ever talking.
        /// </summary>
        public bool IsTalking
        {
            get { return false; }
        }

        #endregion
    }
}
