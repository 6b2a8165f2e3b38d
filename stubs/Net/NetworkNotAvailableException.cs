// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// The network the operation needs is not there.
    /// </summary>
    public class NetworkNotAvailableException : NetworkException
    {
    }
}
