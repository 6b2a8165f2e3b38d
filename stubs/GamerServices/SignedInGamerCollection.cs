// Stands in for the console's SignedInGamerCollection (GamerServices): the profiles signed in on
// the machine.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The signed-in profiles, kept in controller order, found by position or by controller.
    /// </summary>
    public class SignedInGamerCollection : GamerCollection<SignedInGamer>
    {
        #region Constructors

        internal SignedInGamerCollection(IList<SignedInGamer> list)
            : base(list)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The profile signed in on the given controller, or null when it has none.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in Items)
                {
                    if (gamer.PlayerIndex == index)
                        return gamer;
                }
                return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a profile before any on a later controller, so the list stays in controller order.
        /// </summary>
        internal void Add(SignedInGamer gamer)
        {
            int position = 0;
            while (position < Items.Count && Items[position].PlayerIndex < gamer.PlayerIndex)
                position++;
            Items.Insert(position, gamer);
        }

        #endregion
    }
}
