// Stands in for the console's networking (Microsoft.Xna.Framework.Net). There is no network here:
// sessions live in the process.
using System;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Raised when the session's game started; it carries nothing else.
    /// </summary>
    public class GameStartedEventArgs : EventArgs
    {
    }
}
