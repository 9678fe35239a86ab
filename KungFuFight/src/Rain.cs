/*
 * Rain runs a rain effect whose strength, from 0 to 1, drives the rain sound volume, drop rate and
 * darkness overlay. Start must come first, because it creates the looping sound that SetStrength
 * writes to. ChangeStrength either applies a strength at once or spreads it over frames, and
 * Update applies it one step per frame. Above strength 0.5, Update also times lightning flares,
 * double flashes and delayed thunder, and feeds the flare into the bloom settings. Stop and
 * removal from the game reset bloom to fixed values.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace KungFuFight
{
    /// <summary>
    /// Exercises control over strength of rain over a transition period. Takes care of drawing a rain
    /// particle system, darkening the background, making flare when lightning strikes, and other things.
    /// </summary>
    public class Rain : PixObject
    {
        public Rain()
        {
            rainParticles = new RainParticleSystem();
            // A full-screen black overlay whose alpha follows the strength.
            darkness = new PixBackdrop(PixImageGen.CreateSinglePixelImage(Color.Black));
            darkness.Depth = 0.02f;
        }


        /// <summary>
        /// Full strength gives the overlay alpha 0.4, and strength 0.5 gives 0.2.
        /// </summary>
        const float DarknessAmount = 0.4f;

        PixSoundInstance rainSound;
        RainParticleSystem rainParticles;

        /// <summary>
        /// percentage from 0 to 1.
        /// </summary>
        float strength;
        float previousStrength;
        float newStrength;
        int framesSoFar;
        int transitionFrames;

        PixBackdrop darkness;
        bool running = false;
        public bool Running { get { return running; } }

        /// <summary>
        /// Lightning and thunder timers count down in seconds.
        /// </summary>
        float nextLightning = 0f;
        float lightningInterval = 6f;
        float lightningDelta = 4f;

        float nextThunder = 0f;
        float lightningFlare = 0f;

        /// <summary>
        /// Weights 2 to 1, so about two thirds of flashes are followed by a quick second flash.
        /// </summary>
        RandomBucket<bool> flareAgainBucket = new RandomBucket<bool>(PixGame.Random).Add(true, 2).Add(false, 1);

        private void SetNextLightning()
        {
            nextLightning = PixGame.Random.RandomBracket( lightningInterval, lightningDelta );
        }

        public void Start(float strength)
        {
            this.strength = strength;
            // Sets the strength field, then passes on the widest X range, 0 to int.MaxValue.
            Start(strength, 0, int.MaxValue);
        }

        public void Start(float strength, int minX, int maxX)
        {
            rainParticles.MinX = minX;
            rainParticles.MaxX = maxX;

            // The sound must exist before SetStrength, which sets its volume.
            rainSound = PixGame.Instance.StartSound("Rain", true);
            SetStrength(strength);
            nextThunder = 0f;
            lightningFlare = 0f;
            SetNextLightning();
            running = true;
        }

        /// <summary>
        /// Frames 0 applies the strength at once and sets transitionFrames to 0, so Update does no
        /// fade. Otherwise Update lerps from the current strength. For example, 0.2 to 1.0 over 4
        /// frames gives 0.4, 0.6, 0.8 and 1.0.
        /// </summary>
        public void ChangeStrength(float newStrength, int frames)
        {
            this.newStrength = newStrength;
            this.transitionFrames = frames;
            if (frames == 0)
            {
                SetStrength(newStrength);
            }
            else
            {
                this.previousStrength = this.strength;
                this.framesSoFar = 0;
            }
        }

        public void SetStrength(float strength)
        {
            this.strength = strength;
            
            rainSound.SetVolume(strength);

            // For example, strength 0.1 gives 0.5 drops per frame, emitted by chance, and strength
            // 1 gives 5.
            rainParticles.DropsPerFrame = strength * 5;

            darkness.Color = new Color(0f, 0f, 0f, strength * DarknessAmount);
        }

        public void Stop()
        {
            if (rainSound != null)
            {
                // Runs only when started, so the volume is never set on a missing sound.
                SetStrength(0);
                rainSound.Stop();
                rainParticles.Clear();
            }
            rainSound = null;
            // A fade still under way ends here, so Update does not set a strength without sound.
            transitionFrames = 0;

            // Fixed bloom values. Update overwrites bloom each frame while rain is updated.
            KungFuGame.Instance.BloomComponent.Settings.BloomThreshold = 0.9f;
            KungFuGame.Instance.BloomComponent.Settings.BlurAmount = 3f;
            KungFuGame.Instance.BloomComponent.Settings.BloomSaturation = 1.25f;
            KungFuGame.Instance.BloomComponent.Settings.BaseSaturation = 1f;

            running = false;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            PixGame.Instance.AddObject(darkness);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            PixGame.Instance.RemoveObject(darkness);
            
            // Removing the object ends any running rain, so the looping sound does not outlive it.
            if (this.Running)
                Stop();
        }

        public override void Update()
        {
            base.Update();

            if (lightningFlare > 0f)
            {
                // The flare decays from 1 to 0 over one second of elapsed time.
                lightningFlare -= PixGame.Instance.MsElapsed / 1000f;
                if (lightningFlare < 0f)
                    lightningFlare = 0f;
            }

            // Set bloom threshold
            float saturateByLow = 0.25f + (1f - strength) * 0.75f;

            // A full flare gives threshold 0.15 and blur 3. With no flare, threshold is 0.9 and
            // blur 13.
            KungFuGame.Instance.BloomComponent.Settings.BloomThreshold = 0.9f - lightningFlare * 0.75f;
            KungFuGame.Instance.BloomComponent.Settings.BlurAmount = 3f + (1f - lightningFlare) * 10f;
            KungFuGame.Instance.BloomComponent.Settings.BaseSaturation = 1f * saturateByLow;

            // Thunder is set only after a flash that is not followed by a second flash, and it
            // plays once when the countdown passes zero.
            if (nextThunder > 0f)
            {
                nextThunder -= PixGame.Instance.MsElapsed / 1000f;
                if (nextThunder < 0)
                {
                    PixGame.Instance.PlaySound("Thunder");
                    nextThunder = 0f;
                }
            }

            // Only do lightning when it's pouring.
            if (strength > 0.5f)
            {            
                nextLightning -= PixGame.Instance.MsElapsed / 1000f;
                if (nextLightning < 0f)
                {
                    lightningFlare = 1f;
                    // After a lightning flash, it might either:
                    // * Do a shorter lightning flash again (very quick, 0 to 0.2 seconds later)
                    // * or invoke a thunder
                    if (flareAgainBucket.Choose())
                    {
                        // A second flash comes 0 to 0.2 seconds later, and no new long interval is
                        // drawn until a flash is not repeated.
                        nextLightning = PixGame.Random.Next() * 0.2f;
                    }
                    else
                    {
                        // Thunder follows 0.5 to 1.5 seconds later.
                        nextThunder = 0.5f + PixGame.Random.Next();
                        SetNextLightning();
                    }
                }
            }

            // Each frame adds one step of the fade until framesSoFar reaches transitionFrames.
            if (framesSoFar < transitionFrames)
            {
                framesSoFar++;
                SetStrength(PixUtil.Lerp(previousStrength, newStrength, (float)framesSoFar / transitionFrames));
            }

            // The particle system is updated and drawn through Rain, not added to the game on its
            // own.
            rainParticles.Update();
        }

        public override void Draw()
        {
            base.Draw();
            rainParticles.Draw();
        }
    }
}
