// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Why joining a session failed.
    /// </summary>
    public enum NetworkSessionJoinError
    {
        SessionNotFound,
        SessionNotJoinable,
        SessionFull,
    }
}
