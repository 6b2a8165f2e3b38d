// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
using System;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// The gamer that joined the session.
    /// </summary>
    public class GamerJoinedEventArgs : EventArgs
    {
        #region Constructors

        public GamerJoinedEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }

        #endregion

        #region Properties

        public NetworkGamer Gamer { get; private set; }

        #endregion
    }
}
