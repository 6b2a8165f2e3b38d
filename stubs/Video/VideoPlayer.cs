// Stands in for XNA 3.1's Microsoft.Xna.Framework.Media.VideoPlayer. MonoGame DesktopGL has a type
// of this name that throws NotImplementedException; this one, compiled into the game, is used instead.

using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// Plays a video by the clock: it is Playing from Play until the video's Duration has passed,
    /// and its frames are blank.
    /// </summary>
    public sealed class VideoPlayer : IDisposable
    {
        #region Fields

        Video video;
        Texture2D frame;
        readonly Stopwatch clock = new Stopwatch();
        bool stopped = true;

        #endregion

        #region Properties

        /// <summary>
        /// Playing until the video's Duration has passed since Play, Stopped before Play, after
        /// Stop and after the end.
        /// </summary>
        public MediaState State
        {
            get
            {
                if (stopped || clock.Elapsed >= video.Duration)
                    return MediaState.Stopped;
                return MediaState.Playing;
            }
        }

        public bool IsDisposed { get; private set; }

        #endregion

        #region Playback

        /// <summary>
        /// Starts the video from its beginning.
        /// </summary>
        public void Play(Video video)
        {
            // A new video needs a frame of its own size.
            if (this.video != video && frame != null)
            {
                frame.Dispose();
                frame = null;
            }
            this.video = video;
            stopped = false;
            clock.Restart();
        }

        public void Stop()
        {
            stopped = true;
            clock.Reset();
        }

        /// <summary>
        /// The current frame: a black texture of the video's size.
        /// </summary>
        public Texture2D GetTexture()
        {
            if (frame == null)
            {
                frame = new Texture2D(video.GraphicsDevice, video.Width, video.Height);
                Color[] pixels = new Color[video.Width * video.Height];
                Array.Fill(pixels, Color.Black);
                frame.SetData(pixels);
            }
            return frame;
        }

        public void Dispose()
        {
            if (frame != null)
                frame.Dispose();
            IsDisposed = true;
        }

        #endregion
    }
}
