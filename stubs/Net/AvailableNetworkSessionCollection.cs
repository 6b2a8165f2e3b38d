// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// The sessions a search found: Count, indexer and enumeration.
    /// </summary>
    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>
    {
        #region Constructors

        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions)
            : base(sessions)
        {
        }

        #endregion
    }
}
