/*
 * Drives the hero each frame. Update first pushes the body back onto the floor or onto a grabbable
 * ceiling. Then, while the hero is alive and enabled, it buffers jump presses, eases speed toward
 * RunSpeed, and resolves obstacles, attacks, enemies and thrown weapons in that order, before
 * handling hanging, sliding and jumping. The flags colliding, collideFrames, ducking, jumping,
 * handOverHand and the swinging field carry state from frame to frame and choose which animation
 * sequence plays. Any fatal contact goes through Die, which ends the game through KungFuGame, and
 * Update returns early after it. Draw adds tutorial hints and the speech bubble on top of the
 * sprite.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PixelEngine;

namespace KungFuFight
{
    public class Player : AnimatedPixEntity
    {
        /// <summary>
        /// Starting DY of a jump. It is negative because Y grows downward, as the floor clamp in
        /// Update shows.
        /// </summary>
        private float jumpVelocity = -16.5f;
        private const float playerGravity = 1.65f;
        private const float baseRunSpeed = 1.5f;
        /// <summary>
        /// With these constants RunSpeed is 7.5. The slide thresholds in Update are fractions of it
        /// (0.9 gives 6.75), and the chandelier launch uses 1.2 of it (9). It is static, so every
        /// Player shares it.
        /// </summary>
        public static float RunSpeed = baseRunSpeed * 5;
        public static float WalkSpeed = 2;
        /// <summary>
        /// The Y at which the sprite stands on the floor, set in Initialize. Update pushes any
        /// larger Y back up to it.
        /// </summary>
        public static float BaseY;
        /// <summary>
        /// Works out to 0.2 and is passed as the frame speed of the running and hanging sequences.
        /// </summary>
        private float runAnimationSpeed = baseRunSpeed / 7.5f;

        /// <summary>
        /// colliding is true only for a frame in which the body rests on the floor or on an
        /// obstacle top. Floor contact sets collideFrames to 1, which lasts only that frame. An
        /// obstacle top sets it to 3, which stays positive for the next two frames, so running
        /// speed and jumping still work just after stepping off.
        /// </summary>
        private bool colliding;
        private int collideFrames;

        private bool ducking;
        private bool jumping;
        /// <summary>
        /// Jump buffer: a press sets it to 5 and each Update lowers it, so a press made just before
        /// contact still produces a jump.
        /// </summary>
        private int jumpPressedFrames;
        /// <summary>
        /// True while hanging from a ceiling. Gravity is zero then, and the Tuck input takes the
        /// place of Slide.
        /// </summary>
        private bool handOverHand;

        private bool dead;
        private bool enabled;

        /// <summary>
        /// An attack keeps hitting true for hitFrames (10) frames. hitDelayFrames (12) blocks a new
        /// attack, which leaves two frames between one attack ending and the next being allowed.
        /// </summary>
        private bool hitting;
        /// <summary>
        /// Persists across frames so a chandelier swing starts only once. Update declares a local
        /// of the same name that records contact in the current frame.
        /// </summary>
        private bool swinging;
        private int hitFrames;
        private int hitDelayFrames;

        private SpeechBubble speechBubble;
        private float speechBubbleYOffset;

        private PixText tutorialText;

        /// <summary>
        /// Counts deaths for the whole life of the object; Initialize does not reset it.
        /// </summary>
        private int numDeaths;
        private bool tutorialEnabled;
        private bool doTrophies = true;

        /// <summary>
        /// A separate mask for the striking limb. Update copies the body mask's offsets into it
        /// every frame, and a BarrelFlying is struck only where this mask overlaps it.
        /// </summary>
        private PixMask attackMask;

        public SpeechBubble SpeechBubble
        {
            get { return speechBubble; }
        }

        public float SpeechBubbleYOffset
        {
            get { return speechBubbleYOffset; }
            set { speechBubbleYOffset = value; }
        }

        public bool Dead
        {
            get { return dead; }
        }

        public int NumDeaths
        {
            get { return numDeaths; }
        }

        public bool Jumping
        {
            get { return jumping; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public bool TutorialEnabled
        {
            get { return tutorialEnabled; }
            set { tutorialEnabled = value; }
        }

        public bool DoTrophies
        {
            get { return doTrophies; }
            set { doTrophies = value; }
        }

        public Player()
        {
            // The HeroRun sheet is cut into 60 by 60 cells. Each sequence lists cell indices, a
            // speed and whether it loops. Swing reuses the hanging cells 16, 19, 22 and 19 as a
            // one-shot sequence.
            Animation = new PixAnimation(PixGame.Instance.GetImage("HeroRun"), 60, 60);
            Animation.AddSequence("Stand", new int[] { 0 }, 0, false);
            Animation.AddSequence("Walk", new int[] { 1, 2 }, 0.1f, true);
            Animation.AddSequence("Run", new int[] { 1, 2 }, runAnimationSpeed, true);
            Animation.AddSequence("RunPunch", new int[] { 3, 4 }, runAnimationSpeed, true);
            Animation.AddSequence("Jump", new int[] { 1 }, 0, false);
            Animation.AddSequence("Die", new int[] { 5 }, 0, false);
            Animation.AddSequence("Slide", new int[] { 6 }, 0, false);
            Animation.AddSequence("SlideKick", new int[] { 7 }, 0, false);
            Animation.AddSequence("JumpKick", new int[] { 8 }, 0, false);

            Animation.AddSequence("PeasantStand", new int[] { 9 }, 0, true);
            Animation.AddSequence("PeasantWalk", new int[] { 10, 11 }, 0.1f, true);
            Animation.AddSequence("GrabHeadband", new int[] { 12 }, 0, false);
            Animation.AddSequence("WearHeadband", new int[] { 13 }, 0, false);
            Animation.AddSequence("ReachOut", new int[] { 14 }, 0, false);
            Animation.AddSequence("ReachOutHigh", new int[] { 15 }, 0, false);

            Animation.AddSequence("HandOverHand", new int[] { 16, 17 }, runAnimationSpeed, true);
            Animation.AddSequence("HandOverHandKick", new int[] { 18, 19 }, runAnimationSpeed, true);
            Animation.AddSequence("HandOverHandDuck", new int[] { 20, 21 }, runAnimationSpeed, true);
            Animation.AddSequence("HandOverHandDuckKick", new int[] { 22, 23 }, runAnimationSpeed, true);
            Animation.AddSequence("Swing", new int[] { 16, 19, 22, 19 }, 0.2f, false);

            GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("HeroRunMask"));
            attackMask = new PixMask(PixGame.Instance.GetImage("HeroAttackMask"));
            speechBubble = new SpeechBubble(false);

            // Drawn with DrawAbsolute set. Draw places it at KungFuGame.PlayerScreenOffset rather
            // than at the player's X.
            tutorialText = new PixText();
            tutorialText.Depth = 0.1f;
            tutorialText.DrawAbsolute = true;
        }

        /// <summary>
        /// Resets position and movement for a new run. numDeaths and enabled keep their current
        /// values.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            X = 250;
            // Puts the sprite's bottom edge on the floor line: the floor offset minus the sprite
            // height.
            BaseY = KungFuGame.FloorOffset - Animation.SpriteHeight;
            Y = BaseY;
            DX = 0f;
            Depth = 0.6f;

            // Starting as colliding makes the first Update see wasColliding as true, so no landing
            // dust is emitted on spawn.
            colliding = true;
            dead = false;
            ducking = false;
            jumping = false;
            handOverHand = false;
            tutorialEnabled = false;
            doTrophies = true;

            this.Visible = true;
            Gravity = playerGravity;

            speechBubble.SpeechText.Clear();
            speechBubbleYOffset = 10f;

            Animation.PlaySequence("Stand");
        }

        /// <summary>
        /// Sets full speed at once instead of letting Update ease up to it.
        /// </summary>
        public void StartRunning()
        {
            DX = RunSpeed;
            Animation.PlaySequence("Run");
        }

        /// <summary>
        /// Passes "Player" to the base registration, then resets all state.
        /// </summary>
        public override void AddedToGame()
        {
            base.AddedToGame("Player");
            Initialize();
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
        }

        /// <summary>
        /// Enters a slide without Update's speed and input checks. While Update's input block runs,
        /// the slide still ends on the next grounded frame without the slide input held, or once
        /// the slowdown takes DX below 0.9 * RunSpeed.
        /// </summary>
        public void ForceDuck()
        {
            Animation.PlaySequence("Slide");
            ducking = true;
        }

        /// <summary>
        /// Only clears the flag. The Slide animation stays until Update plays another sequence.
        /// </summary>
        public void UnForceDuck()
        {
            ducking = false;
        }

        public override void Update()
        {
            // Kept so an obstacle contact can restore the height from before the move, and so a
            // hard landing can be detected at the end of the frame.
            float oldY = Y;
            float oldDy = DY;

            base.Update();

            // Keeps the attack mask aligned with the body mask for the barrel test further down.
            attackMask.MaskOffsetX = Mask.MaskOffsetX;
            attackMask.MaskOffsetY = Mask.MaskOffsetY;

            // The contact state from the end of last frame, used to emit landing dust once per
            // touchdown.
            bool wasColliding = colliding;

            // Contact is worked out again every frame. The grace counter loses one per frame and
            // never goes below zero.
            colliding = false;
            collideFrames--;
            if (collideFrames < 0)
                collideFrames = 0;

            // Floor clamp: anything below BaseY is pushed back up and counts as contact for this
            // frame only.
            if (Y > BaseY)
            {
                Y = BaseY;
                DY = 0;
                colliding = true;
                collideFrames = 1;
            }

            // Ceiling grab: rising above a grabbable ceiling snaps the player to it and switches
            // to hanging with gravity off. The handOverHand test keeps this from running again
            // while hanging.
            if (!handOverHand &&
                Room.CurrentRoom != null &&
                Room.CurrentRoom.CeilingIsGrabbable && 
                Y < Room.CurrentRoom.CeilingOffset)
            {
                Y = Room.CurrentRoom.CeilingOffset;
                handOverHand = true;
                DY = 0;
                Gravity = 0f;
                Animation.PlaySequence("HandOverHand");
            }

            // The jump buffer decays before the new press is read.
            jumpPressedFrames--;
            if (jumpPressedFrames < 0)
                jumpPressedFrames = 0;
            
            // Everything that reads input or resolves contact is skipped while dead or disabled.
            // The floor clamp, the ceiling grab, and the dust and landing sound at the end still
            // run.
            if (!dead && enabled)
            {
                // A press refreshes the buffer to 5. Later frames lower it before the check, so it
                // stays positive for this frame and the four after it.
                if (PixGame.InputManager.WasPressed("Jump"))
                    jumpPressedFrames = 5;

                float targetSpeed;
                if (ducking)
                {
                    // A slide loses RunSpeed * 0.001 (0.0075) of speed per frame. Starting from
                    // 7.5, it ends after 100 frames, when DX falls below 6.75. The run or hang
                    // cycle then resumes at the same frame position.
                    DX -= RunSpeed * .001f;

                    if (DX < RunSpeed * 0.9f)
                    {
                        ducking = false;
                        if (handOverHand)
                            Animation.PlaySequence("HandOverHand", Animation.CurrentPosition);
                        else
                            Animation.PlaySequence("Run", Animation.CurrentPosition);
                    }
                }
                else
                {
                    // Speed is driven only during contact or its grace frames, or while hanging.
                    // In the air, DX keeps whatever value it had.
                    if (collideFrames > 0 || handOverHand)
                    {
                        targetSpeed = RunSpeed;

                        DX = PixUtil.Lerp(DX, targetSpeed, 0.3f);

                        // Snapping to exactly RunSpeed lets the DX >= RunSpeed test for starting a
                        // slide pass.
                        if (Math.Abs(DX - targetSpeed) < 0.01f)
                            DX = targetSpeed;
                    }
                }

                // Sliding into a SlideBreakableObstacle breaks it. doTrophies controls every
                // trophy and stat update here and in the rest of Update.
                if (ducking)
                {
                    SlideBreakableObstacle breakable = PixGame.Instance.CheckCollision(this, "SlideBreakableObstacle") as SlideBreakableObstacle;

                    if (breakable != null)
                    {
                        breakable.Break();
                        if (doTrophies)
                        {
                            KungFuGame.Instance.BumpTrophy("BadHouseguest");
                            KungFuGame.Instance.Stats.AddDecoration();
                        }
                    }
                }

                // The first obstacle pass picks the response. The local swinging records
                // chandelier contact in this frame and is compared with the field to find where a
                // swing starts and ends.
                PixCollidableObject obstacle = PixGame.Instance.CheckCollision(this, "Obstacle");
                bool swinging = false;

                if (obstacle != null)
                {
                    // Spikes kill on any contact.
                    if (obstacle is SpikeObstacle)
                    {
                        Die();
                        return;
                    }
                    else if (obstacle is Chandalier)
                    {
                        swinging = true;
                        
                        // On the first frame of contact only: forward speed drops by 10%, DY
                        // becomes -1 and gravity turns off while the swing plays.
                        if (!this.swinging)
                        {
                            ((Chandalier)obstacle).Animation.PlaySequence("Swing");
                            Animation.PlaySequence("Swing");
                            PixGame.Instance.PlaySound("Chandalier");

                            DY = -1f;
                            DX *= 0.9f;
                            Gravity = 0;
                            this.swinging = true;

                            KungFuGame.Instance.Quip("Bonzai!");
                            if (doTrophies)
                            {
                                KungFuGame.Instance.BumpTrophy("ApeMan");
                                KungFuGame.Instance.Stats.AddChandalier();
                            }
                        }
                    }
                    else if (hitting && obstacle is HitBreakableObstacle)
                    {
                        ((HitBreakableObstacle)obstacle).Break();
                        if (doTrophies)
                        {
                            KungFuGame.Instance.BumpTrophy("BadHouseguest");
                            KungFuGame.Instance.Stats.AddDecoration();
                        }
                    }
                    else
                    {
                        // Any other obstacle acts as a surface. This frame's vertical move is
                        // undone, and three frames of contact grace let the player run and jump
                        // from its top.
                        DY = 0;
                        Y = oldY;
                        colliding = true;
                        collideFrames = 3;
                    }
                }

                // Letting go of the chandelier flings the player forward at 1.2 * RunSpeed (9) and
                // upward at -7.5, with gravity back on.
                if (this.swinging && !swinging)
                {
                    this.swinging = false;
                    DX = RunSpeed * 1.2f;
                    DY = -7.5f;
                    Gravity = playerGravity;
                }

                // The cooldown counts down whether or not an attack is still playing.
                if (hitDelayFrames > 0)
                    hitDelayFrames--;

                if (hitting)
                {
                    hitFrames--;

                    // When the attack window runs out, the slide, hang or run sequence that fits
                    // the current state plays again.
                    if (hitFrames == 0)
                    {
                        if (ducking)
                        {
                            if (handOverHand)
                                Animation.PlaySequence("HandOverHandDuck", Animation.CurrentPosition); 
                            else
                                Animation.PlaySequence("Slide");
                        }
                        else
                        {
                            if (handOverHand)
                                Animation.PlaySequence("HandOverHand", Animation.CurrentPosition);
                            else
                                Animation.PlaySequence("Run", Animation.CurrentPosition);
                        }
                        hitting = false;
                    }
                }

                // Second obstacle pass, after the Y restore: any obstacle other than a chandelier
                // that still overlaps kills the player.
                obstacle = PixGame.Instance.CheckCollision(this, "Obstacle");
                if (obstacle != null && !(obstacle is Chandalier))
                {
                    Die();
                    return;
                }

                // Choosing the attack: with contact this frame it is a slide kick or a run punch.
                // Otherwise it is one of the hanging kicks or the jump kick. The run and hang
                // cycles keep their frame position.
                if (PixGame.InputManager.WasPressed("Attack"))
                {
                    if (hitDelayFrames == 0)
                    {
                        if (colliding)
                        {
                            if (ducking)
                                Animation.PlaySequence("SlideKick");
                            else
                                Animation.PlaySequence("RunPunch", Animation.CurrentPosition);
                        }
                        else
                        {
                            if (handOverHand)
                            {
                                if (ducking)
                                    Animation.PlaySequence("HandOverHandDuckKick", Animation.CurrentPosition);
                                else
                                    Animation.PlaySequence("HandOverHandKick", Animation.CurrentPosition);
                            }
                            else
                                Animation.PlaySequence("JumpKick");
                        }

                        PixGame.Instance.PlaySound("Punch");
                        hitting = true;
                        hitFrames = 10;
                        hitDelayFrames = 12;
                    }
                }

                // Touching an enemy kills it only while an attack is active and the enemy's weapon
                // does not touch the player. In every other case the player dies.
                Enemy enemy = PixGame.Instance.CheckCollision(this, "Enemy") as Enemy;

                if (enemy != null)
                {
                    if (hitting && !enemy.CheckWeaponCollision(this))
                    {
                        for (int i = 0; i < 5; i++)
                            KungFuGame.Instance.DustParticleSystem.Emit("Collision", enemy.X + 15, enemy.Y + 30, Depth);

                        // A jumping kill counts as PoleVault against an EnemyPolearm thrusting
                        // high, and otherwise as DeathFromAbove unless hanging. A sliding kill on
                        // the ground counts as LowBlow.
                        if (jumping)
                        {
                            if (doTrophies)
                            {
                                if (enemy is EnemyPolearm && ((EnemyPolearm)enemy).ThrustingHigh)
                                    KungFuGame.Instance.BumpTrophy("PoleVault");
                                else if (!handOverHand)
                                {
                                    KungFuGame.Instance.Quip("Take that!");
                                    KungFuGame.Instance.BumpTrophy("DeathFromAbove");
                                    KungFuGame.Instance.Stats.AddKickKill();
                                }
                            }
                        }
                        else if (ducking && !handOverHand)
                        {
                            if (doTrophies)
                            {
                                KungFuGame.Instance.BumpTrophy("LowBlow");
                                KungFuGame.Instance.Stats.AddSlideKill();
                            }
                        }

                        enemy.Die();
                        if (doTrophies)
                        {
                            // The quip plays only when BumpTrophy returns true.
                            if (KungFuGame.Instance.BumpTrophy("OnFire"))
                                KungFuGame.Instance.Quip("I'm unstoppable!");
                            KungFuGame.Instance.Stats.AddKill();
                        }
                    }
                    else
                    {
                        Die();
                        enemy.KilledPlayer();
                        return;
                    }
                }

                PixCollidableObject weapon = PixGame.Instance.CheckCollision(this, "Weapon");
                // Weapon contact always ends Update for this frame, skipping the hang, slide and
                // jump handling. A barrel is struck only while hitting with the attack mask
                // overlapping it; otherwise it falls through to the last branch and kills. A
                // SakeThrown always breaks and kills unless an attack is active.
                if (weapon != null)
                {
                    if (hitting && weapon is BarrelFlying && PixGame.Instance.CheckCollision(this, attackMask, weapon, weapon.Mask))
                    {
                        ((BarrelFlying)weapon).Hit();
                    }
                    else if (weapon is SakeThrown)
                    {
                        ((SakeThrown)weapon).Break();
                        if (!hitting)
                        {
                            Die();
                            return;
                        }
                    }
                    else
                    {
                        PixGame.Instance.RemoveObject(weapon);
                        Die();
                    }
                    return;
                }

                if (handOverHand)
                {
                    // Hanging ends on Drop or when the room's ceiling stops being grabbable. The
                    // player falls with jumping set, so the next contact returns to Run.
                    if (PixGame.InputManager.WasPressed("Drop") || !Room.CurrentRoom.CeilingIsGrabbable)
                    {
                        handOverHand = false;
                        Gravity = playerGravity;
                        jumping = true;
                        Animation.PlaySequence("Jump");
                    }
                }

                // Slide, tuck and jump are accepted only during contact or its grace frames, or
                // while hanging.
                if (collideFrames > 0 || handOverHand)
                {
                    if (colliding || handOverHand)
                    {
                        // Starting a slide needs DX at full RunSpeed. Keeping one needs only 0.9 *
                        // RunSpeed, the same point at which the slowdown ends it.
                        if (PixGame.InputManager.IsDown(handOverHand ? "Tuck" : "Slide") &&
                            (((ducking && DX >= RunSpeed * 0.9f) || DX >= RunSpeed)))
                        {
                            if (!ducking)
                            {
                                if (handOverHand)
                                    Animation.PlaySequence("HandOverHandDuck", Animation.CurrentPosition);
                                else
                                    Animation.PlaySequence("Slide");
                                ducking = true;
                                jumping = false;
                            }
                        }
                        else if (ducking)
                        {
                            // Letting go of the input stops the slide. The animation changes only
                            // if no attack is playing, because the code that ends an attack picks
                            // the sequence itself.
                            if (hitFrames == 0)
                            {
                                if (handOverHand)
                                    Animation.PlaySequence("HandOverHand", Animation.CurrentPosition);
                                else
                                    Animation.PlaySequence("Run", Animation.CurrentPosition);
                            }
                            ducking = false;
                        }
                    }

                    if (!handOverHand)
                    {
                        // A buffered press jumps with DY -16.5 and cancels any slide. Clearing the
                        // buffer makes one press give one jump.
                        if (jumpPressedFrames > 0)
                        {
                            jumpPressedFrames = 0;
                            DY = jumpVelocity;
                            PixGame.Instance.PlaySound("Jump");
                            Animation.PlaySequence("Jump");
                            this.jumping = true;
                            ducking = false;
                        }
                        else if (jumping && colliding)
                        {
                            // Contact after a jump returns to Run unless an attack animation is
                            // playing. jumping clears either way.
                            if (hitFrames == 0)
                                Animation.PlaySequence("Run");
                            jumping = false;
                        }
                    }
                }
            }

            // A dust burst comes only on the first contact frame after being airborne, and not
            // while sliding.
            if (colliding && !wasColliding && !ducking)
            {
                for (int i = 0; i < 3; i++)
                    KungFuGame.Instance.DustParticleSystem.Emit("Dust", X + 15, Y + 40, Depth);
            }

            // While sliding on the ground above a quarter of RunSpeed, dust comes out on frames
            // where PixGame.Random.Next() is below 0.15.
            if (ducking && !handOverHand && DX > RunSpeed * 0.25f &&
                PixGame.Random.Next() < 0.15f)
                KungFuGame.Instance.DustParticleSystem.Emit("Dust", X + 15, Y + 40, Depth);


            // The land sound plays when downward speed was above 5 before this frame and is zero
            // now.
            if (DY == 0 && oldDy > 5)
                PixGame.Instance.PlaySound("Land");
        }

        public override void Draw()
        {
            base.Draw();

            // Hints show only while X < 16500. The text is cleared every frame, so a hint
            // disappears as soon as its condition fails.
            if (tutorialEnabled && X < 16500)
            {
                tutorialText.Clear();
                tutorialText.X = KungFuGame.PlayerScreenOffset;
                tutorialText.Y = Y - 50;

                // Before X 10000, the closest obstacle within 500 that is ahead, or fewer than 50
                // behind, picks the hint: jump for an OxCart, slide for anything else. A nearby
                // enemy overrides it, because its text is assigned afterwards.
                if (X < 10000)
                {
                    PixCollidableObject obstacle = KungFuGame.Instance.FindClosest(this, "Obstacle", 500);
                    if (obstacle != null && X - obstacle.X < 50)
                        if (obstacle is OxCart)
                            tutorialText.Text = "Left stick up to Jump";
                        else
                            tutorialText.Text = "Left stick down to Slide";
                }
                PixCollidableObject enemy = KungFuGame.Instance.FindClosest(this, "Enemy", 500);

                if (enemy != null)
                    tutorialText.Text = "{ Attack";

                tutorialText.Draw();
            }

            // The bubble is anchored 50 to the right of X and lowered by speechBubbleYOffset,
            // which Initialize sets to 10.
            speechBubble.Draw(X + 50, Y + speechBubbleYOffset);
        }

        /// <summary>
        /// Records the death, stops forward motion, ends the game through DoEndGame and sets dead,
        /// so Update's input block stops running. Gravity is restored so a player killed while
        /// hanging or swinging falls.
        /// </summary>
        public void Die()
        {
            KungFuGame.Instance.Stats.AddDeath();
            numDeaths++;
            DX = 0;
            for (int i = 0; i < 5; i++)
                KungFuGame.Instance.DustParticleSystem.Emit("Collision", X, Y + 45, Depth);
            PixGame.Instance.PlaySound("Die");
            Animation.PlaySequence("Die");
            KungFuGame.Instance.DoEndGame(true, true);
            dead = true;
            Gravity = playerGravity;

            PixGame.InputManager.AddVibration(.25f, .25f, 500);
        }
    }
}
