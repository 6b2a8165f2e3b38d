using System;
using Microsoft.Xna.Framework;

namespace Avatar_Showdown
{
    /// <summary>
    /// Event arguments that say which pad raised a menu event.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        PlayerIndex playerIndex;

        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }
    }
}
