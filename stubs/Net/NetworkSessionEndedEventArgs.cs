// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
using System;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Why the session ended.
    /// </summary>
    public class NetworkSessionEndedEventArgs : EventArgs
    {
        #region Constructors

        public NetworkSessionEndedEventArgs(NetworkSessionEndReason endReason)
        {
            EndReason = endReason;
        }

        #endregion

        #region Properties

        public NetworkSessionEndReason EndReason { get; private set; }

        #endregion
    }
}
