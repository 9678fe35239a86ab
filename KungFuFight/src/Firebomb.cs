/*
 * A firebomb is thrown up and to the left, bounces on the floor, and gives off sparks while its
 * looping sparkler sound plays. When it comes within 100 pixels of the player it explodes once:
 * sound, camera shake, pad vibration and a burst of sparks. After that it is hidden but keeps
 * moving until it leaves the screen. Removal stops any sound still playing and returns it to the
 * pool.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
    public class Firebomb : PixEntity
    {
        private bool exploded;

        // Random color choosers for the particle effects
        static RandomBucket<Microsoft.Xna.Framework.Color> colors =
            new RandomBucket<Microsoft.Xna.Framework.Color>(PixGame.Random).Add(new Microsoft.Xna.Framework.Color(255, 255, 0, 255), 1)
            .Add(new Microsoft.Xna.Framework.Color(255, 0, 0, 255), 1).Add(new Microsoft.Xna.Framework.Color(255, 100, 0, 255), 1);

        public Firebomb()
            : base()
        {
            Image = PixGame.Instance.GetImage("Firebomb");
            GenerateCollisionMaskFromImage();
        }

        public override void Initialize()
        {
            base.Initialize();
            DX = -5f;
            DY = -5f;
            Gravity = 0.5f;
            exploded = false;
        }

        PixSoundInstance soundInstance;

        public override void AddedToGame()
        {
            base.AddedToGame("Weapon");
            soundInstance = PixGame.Instance.StartSound("Sparkler", true);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            // The explosion already stops the sound and nulls the field, so this only runs for a
            // bomb that leaves the screen unexploded.
            if (soundInstance != null)
            {
                soundInstance.Stop();
                soundInstance = null;
            }
            Pool.ReleaseObject(this);
        }

        public override void Update()
        {
            base.Update();

            // Clamps the bomb to the floor and bounces it with half the speed and 8% less
            // horizontal drift. For example, DY 4 becomes -2 and DX -5 becomes -4.6.
            if (Y > KungFuGame.FloorOffset - Height)
            {
                Y = KungFuGame.FloorOffset - Height;
                DY = -DY * 0.5f;
                DX *= 0.92f;
            }

            if (!exploded)
            {
                // A trail spark is emitted only on frames where the random draw is under 0.4.
                if (PixGame.Random.Next() < 0.4f)
                {
                    KungFuGame.Instance.PixelParticlSystem.Emit("Pixel", X + 2, Y + 1, 0.3f, colors.Choose());
                }

                // The exploded flag makes this run once. It also lets Draw hide the bomb from then
                // on.
                if (GetDistance(KungFuGame.Instance.Player) < 100f)
                {
                    soundInstance.Stop();
                    soundInstance = null;
                    PixGame.Instance.PlaySound("Explode");
                    KungFuGame.Instance.ShakeCamera(10f, 10f, 500f);
                    PixGame.InputManager.AddVibration(0.25f, 0.25f, 500f);

                    for (int i = 0; i < 40; i++)
                    {
                        KungFuGame.Instance.PixelParticlSystem.Emit("Spark", X + Width / 2, Y + Height / 2, 0.3f, colors.Choose());
                    }

                    exploded = true;
                }
            }

            // An exploded bomb keeps moving unseen until it passes the left edge here.
            if (X < PixGame.Instance.CameraX - Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        public override void Draw()
        {
            if (!exploded)
                base.Draw();
        }

        public static PixObjectPool<Firebomb> Pool = new PixObjectPool<Firebomb>(5);
    }
}
