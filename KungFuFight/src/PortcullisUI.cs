/*
 * Shows a four-page story popup over an outline box. On exit it closes itself through KungFuGame
 * and then runs a callback supplied by its creator, so the caller decides what happens after the
 * story.
 */
using PixelEngine;
using System;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class PortcullisUI : PagedPopup
    {
        /// <summary>
        /// Stored from the constructor and invoked on each Exit. If null is passed, Invoke throws
        /// when the popup exits.
        /// </summary>
        Action exitAction;

        public PortcullisUI(Action exitAction)
        {
            this.exitAction = exitAction;

            // Added before any page, as a direct centred child rather than a page, so it is not
            // tied to page selection.
            Children.Add(new ImageElement()
            {
                Image = PixGame.Instance.GetImage("OutlineBox"),
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center
            });

            // Pages appear in the order they are added. The first three each hold a single centred
            // text block.
            AddPage(new VerticalStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
                Children = {
                    new TextBlock()
                    {
                        // In this verbatim string the line breaks belong to the text itself. The
                        // continuation lines start at column zero so that no source indentation
                        // ends up in the displayed string.
                        Text = @"As the portcullis comes crashing to the ground,
so too do your hopes of defeating the Warlord
and saving the girl.",
                        HorizontalAlignment = EHorizontalAlignment.Center
                    }
                }
            });

            AddPage(new VerticalStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
                Children = {
                    new TextBlock()
                    {
                        // Same verbatim-string layout as the first page: the two source lines
                        // become two lines of text.
                        Text = @"As if sensing your despair,
the sky darkens and rain engulfs you.",
                        HorizontalAlignment = EHorizontalAlignment.Center
                    }
                }
            });

            AddPage(new VerticalStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
                Children = {
                    new TextBlock()
                    {
                        Text = @"But, perhaps all is not yet lost.",
                        HorizontalAlignment = EHorizontalAlignment.Center
                    }
                }
            });

            // The fourth page puts left-aligned text above a Dock that holds a HorizontalStack
            // with the hero and the old man.
            AddPage(new VerticalStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
                Children = {
                    new TextBlock()
                    {
                        Text = @"When the old man gave you your headband, he said
that it would give you strength.",
                        HorizontalAlignment = EHorizontalAlignment.Left
                    },
                    new Dock()
                    {
                        Children = {
                            new HorizontalStack()
                            {
                                HorizontalAlignment = EHorizontalAlignment.Center,
                                VerticalPadding = 30,
                                Children = {
                                    new ImageElement()
                                    {
                                        // "HeroRun" frame 12 starts at x = 12 * 60 = 720 and
                                        // "OldMan" frame 3 at x = 180, each a 60 by 60 cell. The
                                        // hero's padding of -20 draws the two figures closer
                                        // together.
                                        Image = PixGame.Instance.GetImage("HeroRun"),
                                        SourceRectangle = new Rectangle(12 * 60 + 0 * 0, 0, 60, 60),
                                        VerticalAlignment = EVerticalAlignment.Bottom,
                                        HorizontalAlignment = EHorizontalAlignment.Left,
                                        HorizontalPadding = -20
                                    },
                                    new ImageElement()
                                    {
                                        Image = PixGame.Instance.GetImage("OldMan"),
                                        SourceRectangle = new Rectangle(3 * 60 + 0 * 0, 0, 60, 60),
                                        VerticalAlignment = EVerticalAlignment.Bottom,
                                        HorizontalAlignment = EHorizontalAlignment.Left
                                    }
                                }
                            }
                        }
                    }
                }
            });

            // The prompt is a direct child, not a page, placed 25 pixels from the left at the
            // bottom.
            Children.Add(new TextBlock()
            {
                Text = "~ Continue",
                HorizontalAlignment = EHorizontalAlignment.Left,
                HorizontalPadding = 25,
                VerticalAlignment = EVerticalAlignment.Bottom
            });
            // Called after all four pages exist, so page 0, the portcullis text, is the first one
            // shown.
            SelectPage(0);
        }

        protected override void Exit()
        {
            // Order matters here: base exit handling runs, the popup is closed, and only then is
            // exitAction called, so the callback runs after this popup is closed.
            base.Exit();
            KungFuGame.Instance.ClosePopup(this);
            exitAction.Invoke();
        }
    }
}
