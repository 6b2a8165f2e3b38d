// Stands in for the console's GamerCollection<T> (GamerServices): a read-only, live view of a
// list of gamers kept by its owner.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Indexer, Count, IndexOf and enumeration over the owner's list; changes to that list show
    /// through at once.
    /// </summary>
    public class GamerCollection<T> : ReadOnlyCollection<T> where T : Gamer
    {
        #region Constructors

        public GamerCollection(IList<T> list)
            : base(list)
        {
        }

        #endregion
    }
}
