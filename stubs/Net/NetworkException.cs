// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
using System;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// A networking operation failed.
    /// </summary>
    public class NetworkException : Exception
    {
        #region Constructors

        public NetworkException()
        {
        }

        public NetworkException(string message)
            : base(message)
        {
        }

        #endregion
    }
}
