/*
 * A pooled barrel starts drifting left on one of two arcs picked at random, bounces on the floor
 * with a thump, camera shake and dust, and is removed once it leaves the screen on either side.
 * Calling Hit sends it back to the right. Only a barrel that has been hit can strike the Villain,
 * which costs a health point, raises the Villain's throw rate and triggers a charge or a slouch.
 * RemovedFromGame hands the instance back to Pool, so Initialize resets every per-flight field
 * before each reuse.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PixelEngine;

namespace KungFuFight
{
    public class BarrelFlying : AnimatedPixEntity
    {
        public static PixObjectPool<BarrelFlying> Pool =
            new PixObjectPool<BarrelFlying>(1);

        /// <summary>
        /// Shared by all barrels; it picks for each flight whether the arc is the high lob or the
        /// low, fast throw.
        /// </summary>
        private static BoolBucket highLowBucket = new BoolBucket(PixGame.Random);

        /// <summary>
        /// Kept so that Hit can choose a return angle that matches the incoming arc.
        /// </summary>
        private bool high;
        private bool hit;

        public BarrelFlying()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("BarrelFlying"), 55, 50);
            Animation.AddSequence("Rotate", new int[] { 0, 1, 2, 3 }, 0.2F, true);
            GenerateCollisionMaskFromAnimation();

            Animation.PlaySequence("Rotate");
        }

        public override void AddedToGame()
        {
            base.AddedToGame("Weapon");
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();
            Depth = 0.7F;

            // High arc: slower sideways (-5.75) with a strong upward start (-7). Low arc: faster
            // sideways (-10) with little lift (-2.5). Gravity of 0.5 pulls both down.
            if (highLowBucket.Choose())
            {
                DX = -5.75F;
                DY = -7F;
                high = true;
            }
            else
            {
                DX = -10F;
                DY = -2.5F;
                high = false;
            }

            hit = false;
            Gravity = 0.5F;
        }

        public override void Update()
        {
            base.Update();

            if (X < PixGame.Instance.CameraX - Animation.SpriteWidth ||
                X > (PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth))
            {
                // Returning straight after removal keeps the released barrel from bouncing or
                // colliding during this update.
                PixGame.Instance.RemoveObject(this);
                return;
            }

            if (Y > (KungFuGame.FloorOffset - Height))
            {
                // The barrel is clamped to the floor and its vertical speed is reflected with a
                // 10% loss, so landing at DY 8 leaves at -7.2.
                Y = KungFuGame.FloorOffset - Height;
                DY = -DY * 0.9F;
                PixGame.Instance.PlaySound("Thump");
                KungFuGame.Instance.ShakeCamera(2.5F, 2.5F, 200F);

                for (int i = 0; i < 3; i++)
                {
                    KungFuGame.Instance.DustParticleSystem.Emit("Dust",
                        X + 15F,
                        Y + 20F,
                        Depth);
                }
            }

            // Only a returned barrel is tested, so a barrel still on its way in passes the Villain
            // without effect.
            if (hit)
            {
                if (PixGame.Instance.CheckCollision(this, "Villain") != null)
                {
                    KungFuGame.Instance.PixelParticlSystem.EmitFromMask("Pixel", X, Y,
                        DX * 0.5F, DY * 0.5F,
                        0.4F, mask, (int)width, (int)height);
                    PixGame.Instance.PlaySound("Smash");
                    KungFuGame.Instance.HealthBar.NumHealth--;
                    Villain.Instance.IncreaseThrowRate();

                    if (KungFuGame.Instance.HealthBar.NumHealth == 1)
                        Villain.Instance.Charge();
                    else
                        Villain.Instance.Animation.PlaySequence("Slouch", 0, true);

                    PixGame.Instance.RemoveObject(this);
                }
            }
        }

        public void Hit()
        {
            KungFuGame.Instance.Quip("Ha!");
            // Return arc: DX is 20 to the right, and DY is -7.5 for high barrels or -10 for low
            // ones.
            DX = 20F;
            DY = (high ? -1.5F : -2F) * 5F;
            hit = true;
        }
    }
}
