// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Why a session ended.
    /// </summary>
    public enum NetworkSessionEndReason
    {
        ClientSignedOut,
        HostEndedSession,
        RemovedByHost,
        Disconnected,
    }
}
