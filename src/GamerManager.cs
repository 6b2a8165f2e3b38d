using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Avatar_Showdown
{
    /// <summary>
    /// Remembers which profiles play: GamerOne is the profile that pressed start on the title.
    /// </summary>
    static class GamerManager
    {
        #region Fields

        public static SignedInGamer GamerOne;
        public static SignedInGamer GamerTwo;

        #endregion

        #region Methods

        /// <summary>
        /// Makes the profile signed in on the controller that pressed start GamerOne.
        /// </summary>
        public static void PressStart(PlayerIndex playerIndex)
        {
            GamerOne = Functions.GetSignedInGamer(playerIndex);
        }

        #endregion
    }
}
