// Stands in for the console's GamerPresenceMode (GamerServices): the status texts friends see.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The presence states the game sets.
    /// </summary>
    public enum GamerPresenceMode
    {
        /// <summary>
        /// A fresh profile's presence, before the game sets one.
        /// </summary>
        None,
        WaitingInLobby,
    }
}
