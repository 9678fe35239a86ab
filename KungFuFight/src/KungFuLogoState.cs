/*
 * Plays the intro logo as a timed script. Each of the three words is imploded from particles,
 * followed by its sound and a camera shake. Once its particles have landed, the real image is
 * added. The script finishes by switching to the PressStart state. Start must run first, because
 * it adds the backdrop and particle system and starts the sequence. Update then advances the
 * script by elapsed time.
 */
using PixelEngine;

namespace KungFuFight
{
    public class KungFuLogoState : PixGameState
    {
        ScriptedSequence sequence;
        // Shared by the drawables, the particle system and the implode centres so the imploded
        // pixels land exactly on the scaled images.
        const int scale = 4;
        public KungFuLogoState()
        {
            PixImage kungImage = PixGame.Instance.GetImage("Kung");
            PixDrawable kungDrawable = new PixDrawable()
            {
                Image = kungImage,
                Scale = scale,
                X = 450,
                Y = 50,
                Depth = 0.75f
            };
            PixMask kungMask = new PixMask(kungImage);

            PixImage fuImage = PixGame.Instance.GetImage("Fu");
            PixDrawable fuDrawable = new PixDrawable()
            {
                Image = fuImage,
                Scale = scale,
                X = 550,
                Y = 150,
                Depth = 0.74f
            };
            PixMask fuMask = new PixMask(fuImage);

            PixImage fightImage = PixGame.Instance.GetImage("Fight");
            PixDrawable fightDrawable = new PixDrawable()
            {
                Image = fightImage,
                Scale = scale,
                X = 450,
                Y = 250,
                Depth = 0.75f
            };
            PixMask fightMask = new PixMask(fightImage);

            // Built with the same scale as the drawables, so the particle layout matches the
            // scaled images.
            logoParticleSystem = new LogoParticleSystem(scale);
            logoParticleSystem.DrawShadows = false;

            // Steps run in order, and each step's length is the wait before the next one. The
            // timeline is a 1000 ms pause, then 200 + 50 + 700 ms each for Kung and Fu, then 200 +
            // 50 + 1200 ms for Fight, about 4350 ms in all before the state changes.
            this.sequence = new ScriptedSequence()
            {
                Steps = new SequenceStep[]
                {
                    new SequenceStep() {StepLengthMS = 1000f},

                    new SequenceStep() {StepLengthMS = 200f, StartAction =
                        () => { Implode("Kung", kungImage, kungMask, kungDrawable.X, kungDrawable.Y); } },
                    new SequenceStep() {StepLengthMS = 50f, StartAction =
                        ()=>{ PixGame.Instance.PlaySound("Kung"); }},
                    new SequenceStep() {StepLengthMS = 700, StartAction =
                        ()=>{ KungFuGame.Instance.ShakeCamera(7.5f, 7.5f, 250f); }},
                    new SequenceStep() {StepLengthMS = 200f, StartAction =
                        ()=>{ PixGame.Instance.AddObject(kungDrawable);
                        // Shows the finished Kung image in the same step that starts the Fu
                        // implode. Implode clears Kung's particles, so the image replaces them.
                        Implode("Fu", fuImage, fuMask, fuDrawable.X, fuDrawable.Y); } },
                    new SequenceStep() {StepLengthMS = 50f, StartAction =
                        ()=>{ PixGame.Instance.PlaySound("Fu"); }},
                    new SequenceStep() {StepLengthMS = 700, StartAction =
                        ()=>{ KungFuGame.Instance.ShakeCamera(7.5f, 7.5f, 250f); }},
                    new SequenceStep() {StepLengthMS = 200f, StartAction =
                        ()=>{ PixGame.Instance.AddObject(fuDrawable);
                        Implode("Fight", fightImage, fightMask, fightDrawable.X, fightDrawable.Y); } },
                    new SequenceStep() {StepLengthMS = 50f, StartAction =
                        ()=>{ PixGame.Instance.PlaySound("Fight"); }},
                    new SequenceStep() {StepLengthMS = 1200, StartAction =
                        ()=>{ KungFuGame.Instance.ShakeCamera(7.5f, 7.5f, 250f); }},
                    new SequenceStep() {StepLengthMS = 0f, StartAction =
                        ()=>{ PixGame.Instance.AddObject(fightDrawable);
                        // Clears the last word's particles now that its image is shown.
                        logoParticleSystem.Clear();
                        PixGame.Instance.SetGameState("PressStart"); } }
                }

            };
        }

        LogoParticleSystem logoParticleSystem;

        /// <summary>
        /// Emits particles from the image mask and sends them in toward the image's centre. The
        /// centre is the top-left corner plus half the scaled image size; for example, X 450 with
        /// width 40 gives 530.
        /// </summary>
        private void Implode(string name, PixImage image, PixMask mask, float x, float y)
        {
            // Only one word's particles exist at a time. The previous word's particles are dropped
            // here.
            logoParticleSystem.Clear();
            ImplodeParticle particle = new ImplodeParticle()
            {
                StartScale = 5f,
                ImplodeTime = 15
            };
            // A new particle type is registered under the word's name on each call.
            logoParticleSystem.AddParticleType(name, particle);
            particle.CenterX = x + image.Width * scale / 2;
            particle.CenterY = y + image.Height * scale / 2;
            logoParticleSystem.EmitParticles(name, mask, (int)x, (int)y, false);
            PixGame.Instance.PlaySound("Thwack");
        }

        public override void Start()
        {
            base.Start();

            // The backdrop and particle system must be in the game before the sequence starts, or
            // the first implode would have nothing to draw into.
            PixGame.Instance.BackgroundColor = Microsoft.Xna.Framework.Color.Black;
            KungFuGame.Instance.FadeIn(500f);
            PixGame.Instance.AddObject(KungFuGame.Instance.SkyBackdrop);
            PixGame.Instance.AddObject(logoParticleSystem);
            sequence.Start();
        }

        public override void Update(float msElapsed)
        {
            base.Update(msElapsed);
            // The script only advances while this state is updated, with elapsed milliseconds.
            sequence.Update(msElapsed);
        }

        public override void Stop()
        {
            // Nothing is removed here. The logo images and backdrop stay until a later state
            // clears objects.
            base.Stop();
        }
    }
		
}
