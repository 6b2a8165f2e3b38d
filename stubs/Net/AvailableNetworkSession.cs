// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process, so a search never finds one of these.
namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// A session on another machine that a search found and that can be joined.
    /// </summary>
    public class AvailableNetworkSession
    {
        #region Properties

        public string HostGamertag { get; private set; }

        public int CurrentGamerCount { get; private set; }

        public int OpenPublicGamerSlots { get; private set; }

        public int OpenPrivateGamerSlots { get; private set; }

        public NetworkSessionProperties SessionProperties { get; private set; }

        #endregion
    }
}
