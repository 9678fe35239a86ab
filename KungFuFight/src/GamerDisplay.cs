/*
 * Shows a player card in the top-right corner: a background image, a column of tag, completion and
 * rank text, a scaled player picture, and an outline frame. The constructor builds this tree once
 * and keeps references to the three changing text blocks and the picture. UpdateGamer then
 * rewrites those four and asks the shared user interface to redo layout.
 */
namespace KungFuFight
{
    #region Using Directives

    using Microsoft.Xna.Framework;
    using PixelEngine;

    #endregion

    public class GamerDisplay : Dock
    {
        /// <summary>
        /// Ranks are in ascending order. UpdateGamer picks one by quarters of completion, so the
        /// fifth entry is reached only at exactly 100%.
        /// </summary>
        private string[] rankNames = { "Peasant", "Student", "Disciple", "Master", "GrandMaster" };

        private TextBlock gamerTagBlock;

        private TextBlock percentCompleteBlock;

        private TextBlock rankBlock;

        private ImageElement gamerPicture;

        public GamerDisplay()
        {
            // The card takes its size from the outline image, so the background, text and frame
            // fit inside the same area.
            Width = PixGame.Instance.GetImage("GamerOutline").Width;
            Height = PixGame.Instance.GetImage("GamerOutline").Height;
            HorizontalAlignment = EHorizontalAlignment.Right;
            VerticalAlignment = EVerticalAlignment.Top;
            VerticalPadding = -15;
            gamerTagBlock = new TextBlock { TextColor = new Color(0, 200, 0), Font = PixGame.Instance.GetFont("Speech") };
            percentCompleteBlock = new TextBlock { Font = PixGame.Instance.GetFont("Speech"), HorizontalAlignment = EHorizontalAlignment.Left };
            rankBlock = new TextBlock { Font = PixGame.Instance.GetFont("Speech"), HorizontalAlignment = EHorizontalAlignment.Left };
            gamerPicture = new ImageElement { Scale = 4f, HorizontalAlignment = EHorizontalAlignment.Right, HorizontalPadding = 59f, VerticalPadding = 10f };

            VerticalStack stack = new VerticalStack { HorizontalPadding = 25, VerticalPadding = 12.5f, HorizontalAlignment = EHorizontalAlignment.Left };
            stack.Children.Add(gamerTagBlock);
            HorizontalStack percentStack = new HorizontalStack();
            percentStack.Children.Add(new TextBlock { Text = "Completion: ", TextColor = new Color(255, 255, 0), Font = PixGame.Instance.GetFont("Speech") });
            percentStack.Children.Add(percentCompleteBlock);
            stack.Children.Add(percentStack);
            HorizontalStack rankStack = new HorizontalStack();
            rankStack.Children.Add(new TextBlock { Text = "Rank: ", TextColor = new Color(255, 255, 0), Font = PixGame.Instance.GetFont("Speech") });
            rankStack.Children.Add(rankBlock);
            stack.Children.Add(rankStack);

            Children.Add(new ImageElement { Image = PixGame.Instance.GetImage("GamerOutlineBG") });
            Children.Add(stack);
            Children.Add(gamerPicture);
            Children.Add(new ImageElement { Image = PixGame.Instance.GetImage("GamerOutline") });
        }

        /// <summary>
        /// Expects percentComplete as a fraction from 0 to 1, which keeps the rank index within
        /// 0..4. For 0.6 the text becomes "60%", because the cast truncates rather than rounds, and
        /// the rank index is Floor(2.4) = 2, which gives "Disciple".
        /// </summary>
        public void UpdateGamer(string gamerTag, float percentComplete, PixImage gamerImage)
        {
            gamerTagBlock.Text = gamerTag;
            percentCompleteBlock.Text = ((int)(percentComplete * 100)) + "%";
            rankBlock.Text = rankNames[(int)System.Math.Floor(percentComplete * 4)];
            gamerPicture.Image = gamerImage;
            // New text and a new picture can change element sizes, so layout is flagged for
            // recalculation.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }
}
