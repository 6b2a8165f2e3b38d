// Stands in for XNA 3.1's GameTime.ElapsedRealTime, which MonoGame dropped.

using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// The XNA 3.1 members of GameTime that MonoGame no longer has.
    /// </summary>
    public static class GameTimeExtensions
    {
        extension(GameTime gameTime)
        {
            /// <summary>
            /// The time since the last update. MonoGame keeps one clock, so this is the elapsed
            /// game time.
            /// </summary>
            public TimeSpan ElapsedRealTime => gameTime.ElapsedGameTime;
        }
    }
}
