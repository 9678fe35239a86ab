/*
 * Plays a promotional video inside an image element. PlayVideo loads the clip on first use and
 * starts a fresh player each time. DrawContents copies the current frame into the image on every
 * draw and restarts playback when it stops, and StopVideo stops and disposes the player. StopVideo
 * needs a prior PlayVideo, because it uses the player directly.
 */
namespace KungFuFight
{
    #region Using Directives

    using Microsoft.Xna.Framework.Media;
    using PixelEngine;

    #endregion Using Directives

    public class TunescapePromo : Dock
    {
        private Video promoVideo;

        private ImageElement videoImage;

        private VideoPlayer player;

        private bool active;

        public TunescapePromo()
        {
            videoImage = new ImageElement { Width = 512, Height = 288, VerticalPadding = 10 };
            Children.Add(videoImage);
        }

        public void PlayVideo()
        {
            if (promoVideo == null)
            {
                promoVideo = PixGame.Instance.GameHost.Content.Load<Video>("Video\\TunescapePromo");
            }

            player = new VideoPlayer();
            active = true;
            player.Play(promoVideo);
        }

        public void StopVideo()
        {
            active = false;
            player.Stop();
            player.Dispose();
        }

        protected override void DrawContents()
        {
            if (active)
            {
                // Restarting playback when it reaches Stopped makes the clip loop for as long as
                // the panel is active.
                if (player.State == MediaState.Stopped)
                {
                    player.Play(promoVideo);
                }

                // The first frame wraps the texture in a new PixImage; later frames only swap that
                // image's texture.
                if (videoImage.Image == null)
                {
                    videoImage.Image = new PixImage(player.GetTexture());
                }
                else
                {
                    videoImage.Image.Texture = player.GetTexture();
                }
            }

            base.DrawContents();
        }
    }
}
