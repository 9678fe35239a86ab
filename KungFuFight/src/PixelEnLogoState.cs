/*
 * Runs a second intro screen. The constructor scales the "PixelEn" image 10x into a centered mask
 * and registers two particle types: one that gathers into the logo and one that falls away from
 * it. The script waits, shows the gathering logo with a sound, fades in two lines of text, emits
 * the falling particles, fades the text out, then switches to "KungFuLogo". Start, Update and Stop
 * handle objects, skipping and the sound the same way the other logo state does.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace KungFuFight
{
  public class PixelEnLogoState : PixGameState
  {
    private ScriptedSequence sequence;
    private LogoParticleSystem logoParticleSystem;
    private TextDisplay textDisplay;
    /// <summary>
    /// Stays null until the second step starts, so the skip in Update checks it before calling
    /// Stop.
    /// </summary>
    private PixSoundInstance pixlenSound;

    public PixelEnLogoState()
    {
      PixImage logo = PixGame.Instance.GetImage("PixelEn");
      PixMask logoMask = new PixMask(logo);
      int size = 10;
      // Same centering as the other logo state, at scale 10; for example, a 480-high screen and a
      // 20-pixel logo give yOffset (480 - 200) / 2 = 140.
      int xOffset = (PixGame.Instance.ScreenWidth - (logo.Width * size))/2;
      int yOffset = (PixGame.Instance.ScreenHeight - (logo.Height * size))/2;
      logoParticleSystem = new LogoParticleSystem(size);
      // Particles start displaced by three quarters of the screen height (360 on a 480-high
      // screen) and gather over a CoalesceTime of 90.
      logoParticleSystem.AddParticleType("Logo", new CoalesceParticle
                                                   {
                                                     StartDisplacement =
                                                       ((int)
                                                        (PixGame.Instance.
                                                           ScreenHeight*0.75f)),
                                                     CoalesceTime = 90,
                                                     MinDisplacementLerp =
                                                       0.99f
                                                   });
      // Particles last 120 plus a random up to 60, start moving up (DY -1) and are pulled back by
      // gravity 0.1. BaseY is the bottom edge of the scaled logo, for example 140 + 200 = 340.
      logoParticleSystem.AddParticleType("LogoFade", new SimplePhysicsParticle
                                                 {
                                                   Duration=120,
                                                   DurationRand=60,
                                                   DX=0,DY=-1,
                                                   VelocityRand=2,
                                                   Gravity=0.1f,
                                                   BaseY=yOffset+(logo.Height*size),
                                                   Fade=true
                                                 });
      // Step lengths add up to 8000 ms before the zero-length final step switches state.
      sequence = new ScriptedSequence
                   {
                     Steps = new[]
                               {
                                 new SequenceStep
                                   {
                                     StepLengthMS = 1000.0f
                                   },
                                 new SequenceStep
                                   {
                                     StepLengthMS = 2000.0f,
                                     StartAction = () =>
                                                     {
                                                       // A fade-in length of 0, where the other logo state
                                                       // uses 500.
                                                       KungFuGame.Instance.
                                                         FadeIn(0);
                                                       logoParticleSystem.
                                                         EmitParticles("Logo",
                                                                       logoMask,
                                                                       xOffset,
                                                                       yOffset);
                                                       // The sound instance is kept so that a skip can stop
                                                       // it.
                                                       pixlenSound = PixGame.Instance.StartSound("PixelEn", false);
                                                     }
                                   },
                                 new SequenceStep
                                   {
                                     StepLengthMS = 2000.0f,
                                     StartAction = () =>
                                                     {
                                                       // The text fades in over 200, two seconds after the
                                                       // logo starts gathering.
                                                       textDisplay.
                                                         FadeText(
                                                         "Powered By PixelEn\nhttp://pixelen.net",
                                                         200);
                                                     }
                                   },
                                 new SequenceStep
                                   {
                                     StepLengthMS = 2000.0f,
                                     StartAction =
                                       () =>
                                     {
                                       // Uses the same mask and offsets as the "Logo" emission, so
                                       // the falling particles start where the logo sits.
                                       logoParticleSystem.
                                          EmitParticles("LogoFade",
                                                        logoMask,
                                                        xOffset,
                                                        yOffset);
                                     }
                                   },
                                 new SequenceStep
                                   {
                                     StepLengthMS = 1000.0f,
                                     StartAction =
                                       () => textDisplay.FadeOut(200)
                                   },
                                 new SequenceStep
                                   {
                                     StepLengthMS = 0.0f,
                                     StartAction = () =>
                                                     {
                                                       // Leaves for "KungFuLogo", the same target as the
                                                       // skip in Update.
                                                       PixGame.Instance.
                                                         SetGameState(
                                                         "KungFuLogo");
                                                     }
                                   }
                               }
                   };
      textDisplay = new TextDisplay(PixGame.Instance.DefaultFont,
                                    new Color(0, 224, 11));
      // The text display is centered horizontally in Update because its width depends on the text.
      textDisplay.Y = PixGame.Instance.ScreenHeight*0.75f;
    }

    public override void Start()
    {
      base.Start();
      PixGame.Instance.AddObject(logoParticleSystem);
      PixGame.Instance.AddObject(textDisplay);
      // The particle system and text display are added before the script starts, because the steps
      // emit into and write to them.
      sequence.Start();
    }

    public override void Update(float msElapsed)
    {
      base.Update(msElapsed);
      // Recentered every frame so the text stays centered as its width changes.
      textDisplay.X = (PixGame.Instance.ScreenWidth -
                       textDisplay.Width)/2;
      sequence.Update(msElapsed);
      if (PixGame.InputManager.WasPressed("Continue"))
      {
        // The sound is stopped before leaving, but only if its step has already started it.
        if (pixlenSound != null)
          pixlenSound.Stop();
        PixGame.Instance.SetGameState("KungFuLogo");
      }
    }

    public override void Stop()
    {
      base.Stop();
      PixGame.Instance.RemoveObject(logoParticleSystem);
      PixGame.Instance.RemoveObject(textDisplay);
    }
  }
}
