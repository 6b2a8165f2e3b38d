// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
using System;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// The gamer that left the session.
    /// </summary>
    public class GamerLeftEventArgs : EventArgs
    {
        #region Constructors

        public GamerLeftEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }

        #endregion

        #region Properties

        public NetworkGamer Gamer { get; private set; }

        #endregion
    }
}
