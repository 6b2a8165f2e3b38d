// Stands in for the console's GameDefaults (GamerServices): the game settings a player keeps in
// the profile.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Profile-wide game settings; the profiles here set none.
    /// </summary>
    public class GameDefaults
    {
        #region Properties

        /// <summary>
        /// The player's favourite colour, or null when the profile has not set one.
        /// </summary>
        public Color? PrimaryColor { get; private set; }

        #endregion
    }
}
