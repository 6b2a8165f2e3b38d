// Stands in for the console's FriendCollection (GamerServices): a profile's friends list.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A friends list; with no friends service here it is always empty.
    /// </summary>
    public class FriendCollection : GamerCollection<FriendGamer>
    {
        #region Constructors

        internal FriendCollection()
            : base(new List<FriendGamer>())
        {
        }

        #endregion
    }
}
