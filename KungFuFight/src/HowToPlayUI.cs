/*
 * Builds a four-page tutorial popup. Each page is a layout tree of captions and sprite frames cut
 * from sprite sheets. Pages are registered with AddPage in display order, a continue prompt is
 * added beside them, and the first page is selected once everything exists. Leaving the popup pops
 * the current game state instead of closing a popup.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// PagedPopup supplies page switching and the Exit hook; this class supplies the page content
    /// and its own exit step.
    /// </summary>
    public class HowToPlayUI : PagedPopup
    {
        /// <summary>
        /// Every image and frame below is looked up from PixGame here, when the popup is
        /// constructed, not when it is drawn.
        /// </summary>
        public HowToPlayUI()
        {
            // First page: a stretched Dock holding a caption at the top, plus a centred inner Dock
            // that holds a backdrop and a row of two hero frames.
            AddPage(new Dock()
            {
                HorizontalAlignment = EHorizontalAlignment.Stretch,
                VerticalAlignment = EVerticalAlignment.Stretch,
                Children = {
                    new TextBlock()
                    {
                        // The caption is centred 25 pixels below the top of the page. The second
                        // and third pages repeat this placement.
                        Text = @"Jump over obstacles or slide under them.",
                        VerticalAlignment = EVerticalAlignment.Top,
                        VerticalPadding = 25,
                        HorizontalAlignment = EHorizontalAlignment.Center
                    },
                    new Dock()
                    {
                        VerticalAlignment = EVerticalAlignment.Center,
                        Children = {
                            new ImageElement()
                            {
                                // Hero frames are cut from the "HeroRun" strip at x = index * 60
                                // with a 60 by 60 size, so index 1 reads from x = 60 and index 6
                                // from x = 360. The trailing 0 * 0 adds nothing. The first frame
                                // is top-aligned and the second bottom-aligned, so the pair shows
                                // one pose high in the row and one low.
                                Image = PixGame.Instance.GetImage("BackdropBit"),
                                HorizontalAlignment = EHorizontalAlignment.Center,
                                VerticalAlignment = EVerticalAlignment.Center
                            },
                            new HorizontalStack()
                            {
                                HorizontalAlignment = EHorizontalAlignment.Center,
                                VerticalPadding = 25,
                                Children = {
                                    new TableImage(new ImageElement()
                                    {
                                        Image = PixGame.Instance.GetImage("HeroRun"),
                                        SourceRectangle = new Rectangle(1 * 60 + 0 * 0, 0, 60, 60),
                                        VerticalAlignment = EVerticalAlignment.Top,
                                        HorizontalAlignment = EHorizontalAlignment.Left,
                                        HorizontalPadding = 15,
                                    }),
                                    new TableImage(new ImageElement()
                                    {
                                        Image = PixGame.Instance.GetImage("HeroRun"),
                                        SourceRectangle = new Rectangle(6 * 60 + 0 * 0, 0, 60, 60),
                                        VerticalAlignment = EVerticalAlignment.Bottom,
                                        HorizontalAlignment = EHorizontalAlignment.Left,
                                        HorizontalPadding = 40,
                                    })
                                }
                            }
                        }
                    }
                }
            });
            // Second page: three pairs of a hero frame and an obstacle. Empty 90-pixel UIElements
            // sit between the pairs and serve only as spacers in the HorizontalStack.
            AddPage(new Dock()
            {
                HorizontalAlignment = EHorizontalAlignment.Stretch,
                VerticalAlignment = EVerticalAlignment.Stretch,
                Children = {
                    new TextBlock()
                    {
                        // The two obstacles after this caption use the "BreakableCrate" and
                        // "LargeJarCracked" images, and the last one uses "UnbreakableCrate".
                        Text = @"Some objects are breakable. Some aren't...",
                        VerticalAlignment = EVerticalAlignment.Top,
                        VerticalPadding = 25,
                        HorizontalAlignment = EHorizontalAlignment.Center
                    },
                    new Dock()
                    {
                        VerticalAlignment = EVerticalAlignment.Center,
                        Children = {
                            new ImageElement()
                            {
                                // The backdrop and the sprite row are siblings in one centred
                                // Dock, so each is centred on its own rather than the backdrop
                                // being sized to the row.
                                Image = PixGame.Instance.GetImage("BackdropBit"),
                                HorizontalAlignment = EHorizontalAlignment.Center,
                                VerticalAlignment = EVerticalAlignment.Center
                            },
                            new HorizontalStack()
                            {
                                HorizontalAlignment = EHorizontalAlignment.Center,
                                VerticalAlignment = EVerticalAlignment.Stretch,
                                VerticalPadding = 25,
                                Children = {
                                    new ImageElement()
                                    {
                                        // Frames 3, 4 and 5 read from x = 180, 240 and 300.
                                        // Negative HorizontalPadding of -10 and -15 pulls each
                                        // hero toward the obstacle after it. Bottom alignment
                                        // stands heroes and obstacles on the same line, and the
                                        // row stretches vertically so that line is the stack's
                                        // bottom edge.
                                        Image = PixGame.Instance.GetImage("HeroRun"),
                                        SourceRectangle = new Rectangle(3 * 60 + 0 * 0, 0, 60, 60),
                                        VerticalAlignment = EVerticalAlignment.Bottom,
                                        HorizontalAlignment = EHorizontalAlignment.Left,
                                        HorizontalPadding = -10
                                    },
                                    new ImageElement()
                                    {
                                        Image = PixGame.Instance.GetImage("BreakableCrate"),
                                        VerticalAlignment = EVerticalAlignment.Bottom,
                                        HorizontalAlignment = EHorizontalAlignment.Left
                                    },
                                    new UIElement()
                                    {
                                        Width = 90
                                    },
                                    new ImageElement()
                                    {
                                        Image = PixGame.Instance.GetImage("HeroRun"),
                                        SourceRectangle = new Rectangle(4 * 60 + 0 * 0, 0, 60, 60),
                                        VerticalAlignment = EVerticalAlignment.Bottom,
                                        HorizontalAlignment = EHorizontalAlignment.Left,
                                        HorizontalPadding = -15
                                    },
                                    new ImageElement()
                                    {
                                        Image = PixGame.Instance.GetImage("LargeJarCracked"),
                                        VerticalAlignment = EVerticalAlignment.Bottom,
                                        HorizontalAlignment = EHorizontalAlignment.Left
                                    },
                                    new UIElement()
                                    {
                                        Width = 90
                                    },
                                    new ImageElement()
                                    {
                                        Image = PixGame.Instance.GetImage("HeroRun"),
                                        SourceRectangle = new Rectangle(5 * 60 + 0 * 0, 0, 60, 60),
                                        VerticalAlignment = EVerticalAlignment.Bottom,
                                        HorizontalAlignment = EHorizontalAlignment.Left,
                                        HorizontalPadding = -15
                                    },
                                    new ImageElement()
                                    {
                                        Image = PixGame.Instance.GetImage("UnbreakableCrate"),
                                        VerticalAlignment = EVerticalAlignment.Bottom,
                                        HorizontalAlignment = EHorizontalAlignment.Left
                                    }
                                }
                            }
                        }
                    }
                }
            });
            // Third page: hero frames 7 and 8, read from x = 420 and 480, each paired with an
            // enemy. A spacer separates the pairs, 100 pixels wide here instead of 90.
            AddPage(new Dock()
            {
                HorizontalAlignment = EHorizontalAlignment.Stretch,
                VerticalAlignment = EVerticalAlignment.Stretch,
                Children = {
                    new TextBlock()
                    {
                        // The caption sits as on the earlier pages. Below it, a low pose is paired
                        // with a shuriken and a red enemy, and a top-aligned pose with a polearm
                        // enemy.
                        Text = @"You will need to slide kick and jump kick.",
                        VerticalAlignment = EVerticalAlignment.Top,
                        VerticalPadding = 25,
                        HorizontalAlignment = EHorizontalAlignment.Center
                    },
                    new Dock()
                    {
                        VerticalAlignment = EVerticalAlignment.Center,
                        Children = {
                            new ImageElement()
                            {
                                // This row uses a VerticalPadding of 30 rather than 25, shifting
                                // it 5 pixels further than on the first page.
                                Image = PixGame.Instance.GetImage("BackdropBit"),
                                HorizontalAlignment = EHorizontalAlignment.Center,
                                VerticalAlignment = EVerticalAlignment.Center
                            },
                            new HorizontalStack()
                            {
                                HorizontalAlignment = EHorizontalAlignment.Center,
                                VerticalPadding = 30,
                                Children = {
                                    new ImageElement()
                                    {
                                        // Sheets differ in cell size. "Shuriken" is cut in
                                        // 30-pixel cells, with frame 0 at x = 0. "EnemyRed" uses
                                        // 60-pixel cells, with frame 2 at x = 120. "EnemyPolearm"
                                        // uses 80-pixel cells, so its frame 2 starts at x = 160,
                                        // not 120. The shuriken is top-aligned with 10 pixels of
                                        // padding, so it sits high in the row while the enemies
                                        // are bottom-aligned.
                                        Image = PixGame.Instance.GetImage("HeroRun"),
                                        SourceRectangle = new Rectangle(7 * 60 + 0 * 0, 0, 60, 60),
                                        VerticalAlignment = EVerticalAlignment.Bottom,
                                        HorizontalAlignment = EHorizontalAlignment.Left,
                                        HorizontalPadding = -10
                                    },
                                    new ImageElement()
                                    {
                                        Image = PixGame.Instance.GetImage("Shuriken"),
                                        SourceRectangle = new Rectangle(0 * 30 + 0 * 0, 0, 30, 30),
                                        VerticalAlignment = EVerticalAlignment.Top,
                                        VerticalPadding = 10,
                                        HorizontalAlignment = EHorizontalAlignment.Left,
                                        HorizontalPadding = -10
                                    },
                                    new ImageElement()
                                    {
                                        Image = PixGame.Instance.GetImage("EnemyRed"),
                                        SourceRectangle = new Rectangle(2 * 60 + 0 * 0, 0, 60, 60),
                                        VerticalAlignment = EVerticalAlignment.Bottom,
                                        HorizontalAlignment = EHorizontalAlignment.Left
                                    },
                                    new UIElement()
                                    {
                                        Width = 100
                                    },
                                    new ImageElement()
                                    {
                                        Image = PixGame.Instance.GetImage("HeroRun"),
                                        SourceRectangle = new Rectangle(8 * 60 + 0 * 0, 0, 60, 60),
                                        VerticalAlignment = EVerticalAlignment.Top,
                                        HorizontalAlignment = EHorizontalAlignment.Left,
                                        HorizontalPadding = -15
                                    },
                                    new ImageElement()
                                    {
                                        Image = PixGame.Instance.GetImage("EnemyPolearm"),
                                        SourceRectangle = new Rectangle(2 * 80 + 0 * 0, 0, 80, 80),
                                        VerticalAlignment = EVerticalAlignment.Bottom,
                                        HorizontalAlignment = EHorizontalAlignment.Left
                                    }
                                }
                            }
                        }
                    }
                }
            });
            // The last page is a VerticalStack centred vertically, holding one line of text and no
            // sprites.
            AddPage(new VerticalStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Stretch,
                VerticalAlignment = EVerticalAlignment.Center,
                Children = {
                    new TextBlock()
                    {
                         // The line is centred inside a horizontally stretched stack, so it stays
                         // centred across the full page width.
                         Text = "Good Luck!",
                         HorizontalAlignment = EHorizontalAlignment.Center
                    }
                }
            });
            // The prompt is added through Children rather than AddPage, so it is not one of the
            // selectable pages. It sits 25 pixels in from the left, at the bottom.
            Children.Add(new TextBlock()
            {
                Text = "~ Continue",
                HorizontalAlignment = EHorizontalAlignment.Left,
                HorizontalPadding = 25,
                VerticalAlignment = EVerticalAlignment.Bottom
            });
            // This call comes after all four AddPage calls, so page 0, the jump-or-slide page, is
            // shown first.
            SelectPage(0);
        }

        /// <summary>
        /// PagedPopup reaches this override when the popup is left; it adds a game-state change
        /// after the base behaviour.
        /// </summary>
        protected override void Exit()
        {
            // The base Exit runs first, then the state is popped, so the popup's own exit handling
            // finishes before the state stack changes.
            base.Exit();
            // This popup leaves by popping the top game state rather than through
            // KungFuGame.ClosePopup as PortcullisUI does. Whatever state is on top when it exits
            // is removed.
            PixGame.Instance.PopGameState();
        }
    }
}
