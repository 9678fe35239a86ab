/*
 * Spike traps plus two one-off set pieces. SpikeObstacle arms once: when the player's right edge
 * comes within 75 of it, it plays "Clank" and switches to "Triggered". SpikesFloor and SpikesWall
 * reset that state in Initialize and draw extra layers cut to the current frame. Portcullis is a
 * single instance that starts a scripted sequence when the player reaches it: the player stops, a
 * popup appears, the game waits for button-mash progress above 1, then the player slides through
 * and resumes running. OakTree is a single instance that watches Villain.Instance and kills it
 * once it passes the tree.
 */
using System;
using System.Linq;
using PixelEngine;

namespace KungFuFight
{
    public class SpikeObstacle : AnimatedObstacle
    {
        /// <summary>
        /// The flag is protected so subclasses can clear it in Initialize. A pooled spike reused
        /// without that reset would stay triggered and never play its trap again.
        /// </summary>
        protected bool triggered = false;
        public override void AddedToGame()
        {
            base.AddedToGame("Obstacle");
        }

        public override void Update()
        {
            base.Update();
            // The off-screen check comes first, so a spike leaving the screen this frame is
            // removed rather than triggered.
            if(X < PixGame.Instance.CameraX - Image.Width)
                PixGame.Instance.RemoveObject(this);
            else if(!triggered) {
                // For example, a spike at X 500 triggers once the player's bounding-box right edge
                // passes 425. It fires only once per Initialize because of the flag.
                if(KungFuGame.Instance.Player.BoundingBox.Right > X - 75) {
                    triggered = true;

                    PixGame.Instance.PlaySound("Clank");
                    Animation.PlaySequence("Triggered");
                }
            }
        }
    }
    public class SpikesFloor : SpikeObstacle
    {
        private PixDrawable midImage;
        private PixDrawable bgImage;

        public SpikesFloor()
        {
            // The object starts with the "UnTriggered" frame 0 and switches to frame 1 when
            // triggered. The collision mask comes from a separate mask image, not from the
            // animation.
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("SpikesFloor"), 55, 100);
            this.Animation.AddSequence("UnTriggered", new int[] { 0 }, 0f, false);
            this.Animation.AddSequence("Triggered", new int[] { 1 }, 0f, false);
            this.GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("SpikesFloorMask"));

            // The mid layer sits at depth 0.65 and the background at 0.7, so the foreground sprite
            // is layered over both.
            this.midImage = new PixDrawable { Image = PixGame.Instance.GetImage("SpikesFloorMid") };
            this.midImage.Depth = 0.65f;

            this.bgImage = new PixDrawable { Image = PixGame.Instance.GetImage("SpikesFloorBG") };
            this.bgImage.Depth = 0.7f;

        }

        public static PixObjectPool<SpikesFloor> Pool = new PixObjectPool<SpikesFloor>(8);

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();
            triggered = false;
            // Floor spikes are placed at Y 340. Wall spikes use 300.
            Y = 340;
            Animation.PlaySequence("UnTriggered");
        }

        public override void Draw()
        {
            this.bgImage.X = X;
            this.bgImage.Y = Y;
            // Each layer is cut with the foreground's current frame rectangle. This way the
            // background and mid images show the same untriggered or triggered frame as the
            // sprite.
            this.bgImage.SrcRectangle = Animation.SpriteSubRectangle;
            this.bgImage.Draw();

            this.midImage.X = X;
            this.midImage.Y = Y;
            this.midImage.SrcRectangle = Animation.SpriteSubRectangle;
            this.midImage.Draw();
            
            base.Draw();
        }
    }
    public class SpikesWall : SpikeObstacle
    {
        private PixDrawable bgImage;

        public SpikesWall()
        {
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("SpikesWall"), 55, 95);
            this.Animation.AddSequence("UnTriggered", new int[] { 0 }, 0f, false);
            this.Animation.AddSequence("Triggered", new int[] { 1 }, 0f, false);
            this.GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("SpikesWallMask"));

            this.bgImage = new PixDrawable { Image = PixGame.Instance.GetImage("SpikesWallBG") };
            this.bgImage.Depth = 0.7f;
        }

        public static PixObjectPool<SpikesWall> Pool = new PixObjectPool<SpikesWall>(8);

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();
            triggered = false;
            Y = 300;
            Animation.PlaySequence("UnTriggered");
        }

        public override void Draw()
        {
            this.bgImage.X = X;
            this.bgImage.Y = Y;
            // This uses the same frame-matching as SpikesFloor, but with a single background
            // layer.
            this.bgImage.SrcRectangle = Animation.SpriteSubRectangle;
            this.bgImage.Draw();

            base.Draw();
        }
    }

    public class Portcullis : Obstacle
    {
        /// <summary>
        /// triggered is set once the scripted sequence has started. raising becomes true when
        /// ShowButtonMash runs and makes Update follow button-mash progress.
        /// </summary>
        private bool triggered = false;
        private bool raising = false;

        private ScriptedSequence sequence;

        /// <summary>
        /// This is assigned in the sequence's second step and shown as a popup in the third.
        /// </summary>
        PortcullisUI portcullisUI;

        public Portcullis()
        {
            this.Image = PixGame.Instance.GetImage("Portcullis");
            this.Depth = 0.65f;


            buttonMash = new ButtonMashProgress();
            // Steps run in order. The first two last a fixed 1000 and 3000 ms. The third has no
            // length and ends only when buttonMash.Progress exceeds 1. The last step removes the
            // portcullis and hands control back to the player.
            sequence = new ScriptedSequence
            {
                Steps = new SequenceStep[]
                {
                    new SequenceStep{ StepLengthMS = 1000, StartAction = () => { 
                        // The player is stopped, set to "ReachOut" and disabled, and EndOfTrial is
                        // called.
                        KungFuGame.Instance.Player.DX = 0; 
                        KungFuGame.Instance.Player.Animation.PlaySequence("ReachOut"); 
                        KungFuGame.Instance.Player.Enabled = false;
                        KungFuGame.Instance.EndOfTrial();
                    }},
                    new SequenceStep{ StepLengthMS = 3000, StartAction = () => {
                                              // In trial mode, the popup's callback pushes the
                                              // "PurchaseUpsell" state. Otherwise it calls
                                              // ShowButtonMash, which starts raising the gate.
                                              if(PixGame.Instance.IsTrialMode)
                                                  portcullisUI = new PortcullisUI(() => { PixGame.Instance.PushGameState("PurchaseUpsell", false); });
                                              else
                                                  portcullisUI = new PortcullisUI(() => { ShowButtonMash(); });
                                              KungFuGame.Instance.Player.Animation.PlaySequence("Stand"); 
                                              // Rain is started and its strength is moved to 1f
                                              // with 300 as the second argument.
                                              KungFuGame.Instance.StartRain();
                                              KungFuGame.Instance.ChangeRainStrength(1f, 300);
                    }},
                    new SequenceStep{

                        StartAction = () => { KungFuGame.Instance.ShowPopup(portcullisUI); KungFuGame.Instance.Player.SpeechBubble.SpeechText.Append("I must go on!"); },
                        FinishCheck = (seq) => { return buttonMash.Progress > 1; }
                    },
                    new SequenceStep{ StepLengthMS = 1000, StartAction = () => { KungFuGame.Instance.Player.SpeechBubble.SpeechText.Clear(); KungFuGame.Instance.ClosePopup(buttonMash); KungFuGame.Instance.Player.DX = 7.5f; KungFuGame.Instance.Player.Animation.PlaySequence("Slide"); } },
                    new SequenceStep{ StartAction = () => { PixGame.Instance.RemoveObject(this); KungFuGame.Instance.Player.Enabled = true; KungFuGame.Instance.Player.StartRunning(); KungFuGame.Instance.EnableMidPoint(); } } 
                }
            };

        }

        private ButtonMashProgress buttonMash;

        /// <summary>
        /// This is the non-trial popup callback. It zeroes progress so the gate starts from the
        /// closed height, then shows the button-mash popup.
        /// </summary>
        public void ShowButtonMash()
        {
            raising = true;
            buttonMash.Progress = 0f;
            KungFuGame.Instance.ShowPopup(buttonMash);
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // The gate starts part-open. For example, with Height 200, Y = 285 - 120 = 165. Flags,
            // progress and DY are reset here because the single shared instance is reused rather
            // than pooled.
            this.Y = 285 - this.Height * 0.6f;

            triggered = false;
            raising = false;
            buttonMash.Progress = 0;
            DY = 0;
        }

        public void Lower()
        {
            // Moves the gate down each frame until Update clamps it at 285.
            DY = 0.8f;
        }

        public override void Update()
        {
            base.Update();

            if(triggered) {
                // Once started, the sequence is advanced by the frame's elapsed milliseconds. It
                // starts when the player's X is within 20 of the gate's X.
                sequence.Update(PixGame.Instance.MsElapsed);
            }
            else if(Math.Abs(this.X - KungFuGame.Instance.Player.X) < 20) {
                triggered = true;
                sequence.Start();
            }

            if(raising) {
                // The gate height follows progress. Progress 0 gives the closed Y of 285. With
                // Height 200 and progress 0.5, Y = 285 - 30 = 255.
                Y = 285 - this.Height * 0.3f * buttonMash.Progress;

                // The pose only follows progress while the player is stopped. Once the fourth step
                // sets DX to 7.5, "Slide" is not overwritten.
                if(KungFuGame.Instance.Player.DX == 0) {
                    if(buttonMash.Progress < .5f) {
                        KungFuGame.Instance.Player.Animation.PlaySequence("ReachOut");
                    }
                    else {
                        KungFuGame.Instance.Player.Animation.PlaySequence("ReachOutHigh");
                    }
                }
            }
            else if(Y >= 285) {
                DY = 0f;
                Y = 285;
            }
        }

        public static Portcullis Instance = new Portcullis();
    }



    public class OakTree : AnimatedObstacle
    {
        private PixDrawable background;

        public OakTree()
        {
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("OakTreeFG"), 175, 130);
            this.Animation.AddSequence("NoVillain", new int[] { 0 }, 0f, false);
            this.Animation.AddSequence("Villain", new int[] { 1 }, 0f, false);
            this.Depth = 0.4f;

            this.background = new PixDrawable { Image = PixGame.Instance.GetImage("OakTreeBG"), Depth = 0.7f };

            // The tree is positioned 45 higher than flush with the floor.
            this.Y = KungFuGame.FloorOffset - this.Height - 45;
        }

        /// <summary>
        /// There is a single shared instance, and Initialize resets it to the "NoVillain" frame.
        /// </summary>
        public static OakTree Instance = new OakTree();

        public override void Initialize()
        {
            base.Initialize();
            Animation.PlaySequence("NoVillain");
        }

        public override void Update()
        {
            base.Update();
            // For example, with the tree at X 1000, a villain at 990 is made to play "StandRight"
            // every frame. At 1036 it dies and the tree switches to its "Villain" frame. The Dead
            // check keeps Die from repeating.
            if(!Villain.Instance.Dead) {
                
                if(Villain.Instance.X > X + 35) {
                    Villain.Instance.Die();
                    Animation.PlaySequence("Villain");
                }
                else if(Villain.Instance.X > X - 25) {
                    Villain.Instance.Animation.PlaySequence("StandRight");
                }
            }
        }
        public override void Draw()
        {
            this.background.X = this.X;
            this.background.Y = this.Y;
            // The background is cut with the same frame rectangle, so it matches the current
            // foreground frame.
            this.background.SrcRectangle = Animation.SpriteSubRectangle;
            this.background.Draw();

            base.Draw();
        }
    }

}
