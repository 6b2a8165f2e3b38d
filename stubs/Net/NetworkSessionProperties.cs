// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Eight optional numbers that describe a session; the game keeps its play mode in the first.
    /// </summary>
    public class NetworkSessionProperties
    {
        #region Fields

        private int?[] values = new int?[8];

        #endregion

        #region Properties

        public int? this[int index]
        {
            get { return values[index]; }
            set { values[index] = value; }
        }

        #endregion
    }
}
