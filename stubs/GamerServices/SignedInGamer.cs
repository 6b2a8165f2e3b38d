// Stands in for the console's SignedInGamer (GamerServices): a profile signed in on one
// controller, made by Guide.ShowSignIn.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A local profile: its controller, gamertag, avatar, LIVE state, game defaults and presence.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        #region Constructors

        /// <summary>
        /// A profile for the controller, named after it (for example "Player One"), signed in to
        /// LIVE, with a random avatar and no primary colour.
        /// </summary>
        internal SignedInGamer(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
            Gamertag = "Player " + playerIndex;
            IsSignedInToLive = true;
            Avatar = AvatarDescription.CreateRandom();
            GameDefaults = new GameDefaults();
            Presence = new GamerPresence();
        }

        #endregion

        #region Properties

        public PlayerIndex PlayerIndex { get; private set; }

        public bool IsSignedInToLive { get; private set; }

        public AvatarDescription Avatar { get; private set; }

        public GameDefaults GameDefaults { get; private set; }

        /// <summary>
        /// What friends would see this gamer doing; it keeps whatever the game sets.
        /// </summary>
        public GamerPresence Presence { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// There is no friends service here, so the list is always empty.
        /// </summary>
        public FriendCollection GetFriends()
        {
            return new FriendCollection();
        }

        #endregion
    }
}
