// Stands in for XNA 3.1's Microsoft.Xna.Framework.Media.Video. MonoGame DesktopGL has a type of
// this name that throws NotImplementedException; this one, compiled into the game, is used instead.

using System;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// A video loaded from content. It has a size and a length but no frames.
    /// </summary>
    public sealed class Video
    {
        #region Properties

        /// <summary>
        /// How long the video plays.
        /// </summary>
        public TimeSpan Duration { get; internal set; }

        /// <summary>
        /// Frame width in pixels.
        /// </summary>
        public int Width { get; internal set; }

        /// <summary>
        /// Frame height in pixels.
        /// </summary>
        public int Height { get; internal set; }

        #endregion

        #region Fields

        /// <summary>
        /// The device the player makes its frame texture on.
        /// </summary>
        internal Graphics.GraphicsDevice GraphicsDevice;

        #endregion

        #region Initialization

        internal Video()
        {
        }

        #endregion
    }
}
