// Stand-in for XNA's video player (Microsoft.Xna.Framework.Media Video and VideoPlayer): the player
// gives a blank frame of the video's size, and plays until the video's duration has passed.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class Video
    {
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public TimeSpan Duration { get; internal set; }
        internal GraphicsDevice GraphicsDevice { get; set; }
    }

    /// <summary>
    /// Reads a video's width, height and duration in milliseconds (three Int32s).
    /// </summary>
    public sealed class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            Video video = new Video();
            video.Width = input.ReadInt32();
            video.Height = input.ReadInt32();
            video.Duration = TimeSpan.FromMilliseconds(input.ReadInt32());
            video.GraphicsDevice = ((IGraphicsDeviceService)input.ContentManager.ServiceProvider
                .GetService(typeof(IGraphicsDeviceService))).GraphicsDevice;
            return video;
        }
    }

    public sealed class VideoPlayer : IDisposable
    {
        Video video;
        Texture2D frame;
        readonly Stopwatch clock = new Stopwatch();

        public MediaState State
        {
            get
            {
                // Only Playing or Stopped comes back from this stub; XNA's player can also report
                // Paused.
                if (video != null && clock.IsRunning && clock.Elapsed >= video.Duration)
                    Stop();
                return video != null && clock.IsRunning ? MediaState.Playing : MediaState.Stopped;
            }
        }

        public void Play(Video video)
        {
            if (this.video != video)
            {
                frame?.Dispose();
                frame = new Texture2D(video.GraphicsDevice, video.Width, video.Height);
                Color[] black = new Color[video.Width * video.Height];
                Array.Fill(black, Color.Black);
                frame.SetData(black);
            }
            this.video = video;
            clock.Restart();
        }

        public void Stop()
        {
            clock.Reset();
        }

        public Texture2D GetTexture()
        {
            // Always the same black texture, where XNA's player returns the video's current frame.
            return frame;
        }

        public void Dispose()
        {
            Stop();
            frame?.Dispose();
            frame = null;
        }
    }
}
