// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process, so no invitation ever arrives and nothing raises this.
using System;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// The local gamer who accepted an invitation, and whether it was to the session already
    /// running.
    /// </summary>
    public class InviteAcceptedEventArgs : EventArgs
    {
        #region Constructors

        public InviteAcceptedEventArgs(SignedInGamer gamer, bool isCurrentSession)
        {
            Gamer = gamer;
            IsCurrentSession = isCurrentSession;
        }

        #endregion

        #region Properties

        public SignedInGamer Gamer { get; private set; }

        public bool IsCurrentSession { get; private set; }

        #endregion
    }
}
