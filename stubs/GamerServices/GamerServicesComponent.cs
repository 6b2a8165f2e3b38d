// Stands in for the console's GamerServicesComponent (GamerServices): the component that starts
// the profile, LIVE and avatar services for a game.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Remembers the game it was added to, so the avatar renderer can draw with its graphics
    /// device.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        #region Fields

        /// <summary>
        /// The most recently created component's game; AvatarRenderer takes its device from here.
        /// </summary>
        internal static Game CurrentGame;

        #endregion

        #region Constructors

        public GamerServicesComponent(Game game)
            : base(game)
        {
            CurrentGame = game;
        }

        #endregion
    }
}
