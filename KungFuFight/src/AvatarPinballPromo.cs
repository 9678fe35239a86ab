/*
 * Builds a fixed promotional panel, set up once in the constructor and never updated: a horizontal
 * row with an image aligned to the bottom beside a yellow multi-line text block.
 */
namespace KungFuFight
{
    #region Using Directives

    using Microsoft.Xna.Framework;
    using PixelEngine;

    #endregion Using Directives

    public class AvatarPinballPromo : Dock
    {
        public AvatarPinballPromo()
        {
            HorizontalStack stack = new HorizontalStack();
            stack.Children.Add(new ImageElement { Image = PixGame.Instance.GetImage("AvatarPinball"), VerticalAlignment = EVerticalAlignment.Bottom, VerticalPadding = 25 });
            // The line breaks are written into the string, so the block breaks lines only where
            // the text has them.
            stack.Children.Add(new TextBlock { TextColor = new Color(255, 255, 0), Text = "A giant pinball machine where\nyour Xbox LIVE Avatar\nis the ball!\n\nLook for it in the\nSports & Recreation section\nof the Marketplace or visit:\n\npinball.example", HorizontalPadding = 25, VerticalPadding = 60 });
            Children.Add(stack);
        }
    }
}
