// Stands in for the XNA 3.1 content reader of Microsoft.Xna.Framework.Media.Video. The placeholder
// .xnb files name it as "Microsoft.Xna.Framework.Media.VideoReader, AvatarShowdown".

using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// Reads a Video: Int32 width, Int32 height, Int32 duration in milliseconds.
    /// </summary>
    public class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            Video video = new Video();
            video.Width = input.ReadInt32();
            video.Height = input.ReadInt32();
            video.Duration = TimeSpan.FromMilliseconds(input.ReadInt32());

            IGraphicsDeviceService graphicsDeviceService = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            video.GraphicsDevice = graphicsDeviceService.GraphicsDevice;
            return video;
        }
    }
}
