// Stands in for the console's GamerPresence (GamerServices): the status line friends see.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// What the gamer is doing in the game; it keeps what is set.
    /// </summary>
    public class GamerPresence
    {
        #region Properties

        public GamerPresenceMode PresenceMode { get; set; }

        #endregion
    }
}
