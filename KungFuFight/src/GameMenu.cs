/*
 * Builds the game's menus on a shared GameMenu list control. Each GameMenuObject pairs a name, an
 * image and an action. GameMenu turns the names into text blocks, highlights and pulses the
 * selected one, and runs its action when MenuSelect is pressed. MainMenu places such a list on the
 * left and a picture of the selected item on the right, and switches one slot between buying and
 * other games according to trial mode. The smaller menus chain into one another through game-state
 * changes, from mode to difficulty to start point, before play begins.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    public class MainMenu : Dock
    {
        /// <summary>
        /// Static and added by reference, so UpdateTrialSensitiveUI can rewrite its text, action
        /// and image after the menu is built. Until that method runs, the slot shows empty text,
        /// and selecting it does nothing because its action is null.
        /// </summary>
        static GameMenuObject buyOrOtherGames = new GameMenuObject()
            {
                Name = "",
            };

        GameMenu menu;
        ImageElement menuIcon;

        public MainMenu()
        {
            List<GameMenuObject> menuObjects = new List<GameMenuObject>();

            menuObjects.Add(new GameMenuObject()
            {
                Name = "FIGHT!",
                SelectAction = () =>
                    {
                        PixGame.Instance.SetGameState("ModeMenu");
                    },
                Image = PixGame.Instance.GetImage("MenuFight"),
            });

            menuObjects.Add(new GameMenuObject()
            {
                Name = "How To Play",
                SelectAction = () =>
                    {
                        PixGame.Instance.PushGameState("HowToPlay");
                    },
                Image = PixGame.Instance.GetImage("MenuHowTo"),
            });

            menuObjects.Add(new GameMenuObject()
            {
                Name = "Trophy Case",
                SelectAction = () =>
                    {
                        PixGame.Instance.PushGameState("TrophyCase");
                    },
                Image = PixGame.Instance.GetImage("MenuTrophy"),
            });

            menuObjects.Add(new GameMenuObject()
            {
                Name = "Options",
                SelectAction = () =>
                    {
                        KungFuGame.Instance.OptionsMenu.UpdateBindings();
                        PixGame.Instance.PushGameState("OptionsMenu");
                    },
                Image = PixGame.Instance.GetImage("MenuSettings"),
            });

            menuObjects.Add(buyOrOtherGames);

            menuObjects.Add(new GameMenuObject()
            {
                Name = "Statistics",
                SelectAction = () =>
                    {
                        KungFuGame.Instance.ShowStats(false);
                    },
                Image = PixGame.Instance.GetImage("MenuStats"),
            });

            menuObjects.Add(new GameMenuObject()
            {
                Name = "Credits",
                SelectAction = () =>
                    {
                        PixGame.Instance.SetGameState("Credits");
                    },
                Image = PixGame.Instance.GetImage("MenuCredits"),
            });

            menuObjects.Add(new GameMenuObject()
            {
                Name = "Exit",
                SelectAction = () =>
                    {
                        // HandleInput plays the MenuSelect sound just before this action runs, and
                        // the sleep delays Exit by half a second after it.
                        System.Threading.Thread.Sleep(500);
                        PixGame.Instance.Exit();
                    },
                Image = PixGame.Instance.GetImage("MenuExit"),
            });

            // The empty exit action still makes MenuBack play the move sound, but nothing else
            // happens on the main menu.
            menu = new GameMenu(menuObjects, () => { });
            menu.HorizontalAlignment = EHorizontalAlignment.Left;
            menu.HorizontalPadding = 300F;
            menu.VerticalAlignment = EVerticalAlignment.Center;
            this.Children.Add(menu);

            // GameMenu's constructor ran before ImageHost was set, so the icon is seeded here with
            // the first item's image. Later selection changes update it through ImageHost.
            menuIcon = new ImageElement(menu.MenuObjects[0].Image);
            menuIcon.HorizontalAlignment = EHorizontalAlignment.Right;
            menuIcon.HorizontalPadding = 300F;
            menuIcon.VerticalAlignment = EVerticalAlignment.Center;
            menu.ImageHost = menuIcon;
            this.Children.Add(menuIcon);
        }

        /// <summary>
        /// Must run after the constructor, because GameMenu creates each item's DisplayText there.
        /// The icon is refreshed at the end in case the changed slot is the selected one.
        /// </summary>
        public void UpdateTrialSensitiveUI()
        {
            if (PixGame.Instance.IsTrialMode)
            {
                buyOrOtherGames.DisplayText.Text = "Buy Game Now";
                buyOrOtherGames.SelectAction = () =>
                    {
                        PixGame.Instance.PurchaseGame();
                    };
                buyOrOtherGames.Image = PixGame.Instance.GetImage("MenuBuy");
            }
            else
            {
                buyOrOtherGames.DisplayText.Text = "More Games";
                buyOrOtherGames.SelectAction = () =>
                    {
                        PixGame.Instance.PushGameState("MoreGames");
                    };
                buyOrOtherGames.Image = PixGame.Instance.GetImage("MenuGames");
            }

            menuIcon.Image = menu.MenuObjects[menu.SelectedIndex].Image;
        }
    }

    public class GameMenu : UIMenu
    {
        /// <summary>
        /// The same list the caller passed in. The constructor fills in each item's DisplayText.
        /// </summary>
        List<GameMenuObject> menuObjects;
        System.Action exitAction;
        /// <summary>
        /// Milliseconds of drawing since the last selection change; it drives the pulse in
        /// DrawContents.
        /// </summary>
        float textMS;
        private ImageElement imageHost;

        public List<GameMenuObject> MenuObjects
        {
            get { return menuObjects; }
        }

        public ImageElement ImageHost
        {
            set { imageHost = value; }
            get { return imageHost; }
        }
        
        public GameMenu(List<GameMenuObject> menuObjects, System.Action exitAction) :
            this(menuObjects, exitAction, 0)
        {
        }
        
        /// <summary>
        /// defaultSelection must be a valid index into menuObjects, because the list is indexed
        /// with it directly.
        /// </summary>
        public GameMenu(List<GameMenuObject> menuObjects, System.Action exitAction,
            int defaultSelection)
        {
            this.menuObjects = menuObjects;
            this.exitAction = exitAction;
            this.HorizontalAlignment = EHorizontalAlignment.Center;
            this.VerticalAlignment = EVerticalAlignment.Center;

            foreach (GameMenuObject obj in menuObjects)
            {
                // Each text block is stored back on its item, so SelectionChanged and DrawContents
                // can restyle it by index.
                Children.Add(obj.DisplayText = new TextBlock()
                {
                    Text = obj.Name,
                    VerticalPadding = 5F,
                });
            }

            this.selectedIndex = defaultSelection;
            // Called with the old and new index equal and not user-initiated, so no sound plays
            // and the default item gets the highlight colour.
            SelectionChanged(defaultSelection, defaultSelection, false);
        }

        public override void SelectionChanged(int oldIndex, int newIndex, bool userInitiated)
        {
            // Restarts the pulse so the new item begins at normal size.
            textMS = 0F;

            if (userInitiated && oldIndex != newIndex)
            {
                PixGame.Instance.PlaySound("MenuMove");
            }

            if (imageHost != null)
                imageHost.Image = menuObjects[newIndex].Image;

            // The old item's scale is reset here because DrawContents only ever scales the
            // selected item.
            menuObjects[oldIndex].DisplayText.FontScale = 1F;
            menuObjects[oldIndex].DisplayText.TextColor =
                Color.White;

            menuObjects[newIndex].DisplayText.TextColor =
                new Color(255, 255, 0, 255);
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            if (inputManager.WasPressed("MenuSelect"))
            {
                // The press is cleared before the action runs, so code that reads input
                // afterwards, such as a newly pushed state, does not act on it again.
                inputManager.ClearPressed();
                PixGame.Instance.PlaySound("MenuSelect");
                GameMenuObject selectedObject = menuObjects[selectedIndex];

                if (selectedObject.SelectAction != null)
                    selectedObject.SelectAction();
            }
            else if (exitAction != null && inputManager.WasPressed("MenuBack"))
            {
                // Reached only when an exit action exists; MenuSelect takes priority when both are
                // pressed in the same update.
                inputManager.ClearPressed();
                PixGame.Instance.PlaySound("MenuMove");
                exitAction();
            } 
        }

        protected override void DrawContents()
        {
            textMS += PixGame.Instance.MsElapsed;
            // The scale swings between 0.93 and 1.07. A full cycle takes 2π/0.005, about 1257 ms
            // of drawing time.
            float scale = 1F + ((float)Math.Sin(textMS * 0.005F) * 0.07F);
            menuObjects[selectedIndex].DisplayText.FontScale = scale;
            base.DrawContents();
        }
    }

    public class MoreGamesMenu : GameMenu
    {
        public MoreGamesMenu()
            : base(new List<GameMenuObject>
            {
                new GameMenuObject { Name = "Tunescape", SelectAction = TunescapeClick },
                new GameMenuObject { Name = "Avatar Pinball", SelectAction = AvatarClick },
            }, BackClick)
        {
        }

        private static void TunescapeClick()
        {
            PixGame.Instance.PushGameState("TunescapePromo");
        }

        private static void AvatarClick()
        {
            PixGame.Instance.PushGameState("AvatarPinballPromo");
        }

        private static void BackClick()
        {
            PixGame.Instance.SetGameState("MainMenu");
        }
    }

    public class ModeMenu : GameMenu
    {
        public ModeMenu()
            : base(new List<GameMenuObject>
            {
                new GameMenuObject { Name = "Story Mode", SelectAction = StoryClick },
                new GameMenuObject { Name = "Infinite Fortress", SelectAction = FortressClick },
            }, BackClick)
        {
        }

        private static void StoryClick()
        {
            // Room.IsInfinite is a static flag that DifficultyMenu reads to choose between story
            // play and endless play.
            Room.IsInfinite = false;
            PixGame.Instance.SetGameState("DifficultyMenu");
        }

        private static void FortressClick()
        {
            // In trial mode only the popup appears; the flag and the game state stay unchanged.
            if (PixGame.Instance.IsTrialMode)
            {
                KungFuGame.Instance.ShowPopup("Infinite Fortress is not available\n" +
                    "in trial mode.\n\n~ Continue",
                    "Continue", null);
            }
            else
            {
                Room.IsInfinite = true;
                PixGame.Instance.SetGameState("DifficultyMenu");
            }
        }

        private static void BackClick()
        {
            PixGame.Instance.SetGameState("MainMenu");
        }
    }

    public class DifficultyMenu : GameMenu
    {
        /// <summary>
        /// (int)EDifficultyMode.Normal serves as a list index here, and (int)mode indexes
        /// MidPointEnabled later, so the enum's values must follow the item order Easy, Normal,
        /// Hard, Brutal.
        /// </summary>
        public DifficultyMenu()
            : base(new List<GameMenuObject>
            {
                new GameMenuObject { Name = "Easy", SelectAction = EasyClick },
                new GameMenuObject { Name = "Normal", SelectAction = NormalClick },
                new GameMenuObject { Name = "Hard", SelectAction = HardClick },
                new GameMenuObject { Name = "Brutal", SelectAction = BrutalClick },
            }, BackClick, (int)EDifficultyMode.Normal)
        {
        }

        /// <summary>
        /// Shared by all four buttons. Hard and Brutal stay locked until the NormalComplete trophy
        /// has been awarded. Endless play sets the mode and enters InGame directly. Story play goes
        /// to the start-point choice only outside trial mode and when the save data has the
        /// midpoint enabled for this mode; otherwise story mode starts at once.
        /// </summary>
        private static void StoryMode(EDifficultyMode mode)
        {
            if (mode == EDifficultyMode.Brutal ||
                mode == EDifficultyMode.Hard)
            {
                if (!KungFuGame.Instance.Trophies["NormalComplete"].Awarded)
                {
                    KungFuGame.Instance.ShowPopup("You must first complete\n" +
                        "Story Mode on Easy or Normal.\n\n~ Continue", "Continue", null);
                    return;
                }
            }

            if (Room.IsInfinite)
            {
                KungFuGame.Instance.StartAtMidPoint = false;
                KungFuGame.Instance.SetDifficultyMode(mode);
                // The same entry steps that StartPointSelectMenu uses for a midpoint start: camera
                // Y of 5000, the InGame state, then DoEndGame(false, true).
                PixGame.Instance.CameraY = 5000;
                KungFuGame.Instance.SetGameState("InGame");
                KungFuGame.Instance.DoEndGame(false, true);
            }
            else
            {
                if (!PixGame.Instance.IsTrialMode &&
                    KungFuGame.Instance.SaveData.MidPointEnabled[(int)mode])
                {
                    // The mode is set now because the start-point menu's actions do not receive
                    // it.
                    KungFuGame.Instance.SetDifficultyMode(mode);
                    PixGame.Instance.PushGameState("StartPointSelectMenu");
                    return;
                }
                else
                {
                    KungFuGame.Instance.StartAtMidPoint = false;
                    KungFuGame.Instance.StoryMode(mode);
                }
            }
        }

        private static void EasyClick()
        {
            StoryMode(EDifficultyMode.Easy);
        }

        private static void NormalClick()
        {
            StoryMode(EDifficultyMode.Normal);
        }

        private static void HardClick()
        {
            StoryMode(EDifficultyMode.Hard);
        }

        private static void BrutalClick()
        {
            StoryMode(EDifficultyMode.Brutal);
        }

        private static void BackClick()
        {
            PixGame.Instance.SetGameState("ModeMenu");
        }
    }

    public class StartPointSelectMenu : GameMenu
    {
        public StartPointSelectMenu()
            : base(new List<GameMenuObject>
            {
                new GameMenuObject { Name = "From Day One", SelectAction = FromDayOneClick },
                new GameMenuObject { Name = "From Midpoint", SelectAction = FromMidPointClick },
            }, BackClick)
        {
        }

        private static void FromDayOneClick()
        {
            // StartAtMidPoint is cleared so an earlier midpoint choice does not carry over into
            // the title sequence.
            KungFuGame.Instance.StartAtMidPoint = false;
            PixGame.Instance.SetGameState("TitleSequence");
        }

        private static void FromMidPointClick()
        {
            // A midpoint start reuses the entry steps of endless play in DifficultyMenu.
            KungFuGame.Instance.StartAtMidPoint = true;
            PixGame.Instance.CameraY = 5000;
            KungFuGame.Instance.SetGameState("InGame");
            KungFuGame.Instance.DoEndGame(false, true);
        }

        private static void BackClick()
        {
            PixGame.Instance.SetGameState("DifficultyMenu");
        }
    }

    /// <summary>
    /// Plain holder for one menu entry. DisplayText stays null until a GameMenu is built from the
    /// entry, and a null SelectAction makes selecting the entry do nothing.
    /// </summary>
    public class GameMenuObject
    {
        string name;
        
        public PixImage Image
        {
            get { return image; }
            set { image = value; }
        }

        public System.Action SelectAction
        {
            get { return selectAction; }
            set { selectAction = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public TextBlock DisplayText
        {
            get { return displayText; }
            set { displayText = value; }
        }

        TextBlock displayText;
        System.Action selectAction;
        PixImage image;
    }
}
