// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Joining a session failed; JoinError says why.
    /// </summary>
    public class NetworkSessionJoinException : NetworkException
    {
        #region Constructors

        public NetworkSessionJoinException(string message, NetworkSessionJoinError joinError)
            : base(message)
        {
            JoinError = joinError;
        }

        #endregion

        #region Properties

        public NetworkSessionJoinError JoinError { get; private set; }

        #endregion
    }
}
