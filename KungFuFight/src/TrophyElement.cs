/*
 * Draws one trophy tile by placing a background, the trophy picture and two alternative frames in
 * a dock; the highlighted frame stays hidden until Selected is set. The images depend on the
 * trophy's Unlocked and Awarded flags. They are chosen once in the constructor and again whenever
 * Update is called, so a caller must call Update after changing those flags.
 */
namespace KungFuFight
{
    #region Using Directives

    using Microsoft.Xna.Framework;
    using PixelEngine;

    #endregion Using Directives

    public class TrophyElement : VerticalStack
    {
        private Trophy trophy;

        private ImageElement background, foreground, foregroundSelected, trophyImage;

        public Trophy Trophy
        {
            get { return trophy; }
        }

        /// <summary>
        /// Write-only; shows one frame and hides the other, so the two never appear together.
        /// </summary>
        public bool Selected
        {
            set
            {
                foregroundSelected.Visible = value;
                foreground.Visible = !value;
            }
        }

        public void Update()
        {
            // A locked trophy shows a shared placeholder image instead of its own picture.
            if (trophy.Unlocked)
            {
                trophyImage.Image = trophy.Image;
            }
            else
            {
                trophyImage.Image = PixGame.Instance.GetImage("TrophyLocked");
            }

            // Awarded picks the background on its own, independently of Unlocked.
            if (trophy.Awarded)
            {
                background.Image = PixGame.Instance.GetImage("TrophyBackgroundAwarded");
            }
            else
            {
                background.Image = PixGame.Instance.GetImage("TrophyBackground");
            }
        }

        public TrophyElement(Trophy trophy)
        {
            this.trophy = trophy;
            // The selected frame is added hidden, so a new tile starts in the unselected state.
            Dock dock = new Dock { HorizontalPadding = -3, VerticalPadding = -2 };
            dock.Children.Add(background = new ImageElement { Image = trophy.Awarded ? PixGame.Instance.GetImage("TrophyBackgroundAwarded") : PixGame.Instance.GetImage("TrophyBackground"), HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center });
            dock.Children.Add(trophyImage = new ImageElement { Image = trophy.Unlocked ? trophy.Image : PixGame.Instance.GetImage("TrophyLocked"), HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center });
            dock.Children.Add(foreground = new ImageElement { Image = PixGame.Instance.GetImage("TrophyForeground"), HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center });
            dock.Children.Add(foregroundSelected = new ImageElement { Image = PixGame.Instance.GetImage("TrophyForegroundSelected"), HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Center, Visible = false });
            Children.Add(dock);
        }
    }
}
