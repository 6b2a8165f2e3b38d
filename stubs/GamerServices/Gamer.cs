// Stands in for the console's Gamer (GamerServices): the profile behind a player, here the base of
// the signed-in profiles and of the Net stand-in's session gamers.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A gamer with a gamertag and a slot for the game's own data; Gamer.SignedInGamers lists the
    /// profiles signed in on this machine.
    /// </summary>
    public abstract class Gamer
    {
        #region Fields

        private static readonly SignedInGamerCollection signedInGamers =
            new SignedInGamerCollection(new List<SignedInGamer>());

        #endregion

        #region Properties

        /// <summary>
        /// The profiles signed in so far, in controller order; empty until Guide.ShowSignIn.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; internal set; }

        /// <summary>
        /// Anything the game wants to keep with this gamer.
        /// </summary>
        public object Tag { get; set; }

        #endregion
    }
}
