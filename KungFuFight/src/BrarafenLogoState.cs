/*
 * Runs a timed intro screen. The constructor scales the "BrarafenSoftware" image 5x into a
 * centered particle mask, then builds a six-step script: a pause, a fade-in with logo emission, a
 * burst of static, a settle, a fade-out, and a switch to "PixelEnLogo". Start adds the particle
 * system and text display to the game and starts the script. Update advances the script each frame
 * and lets "Continue" skip ahead. Stop removes the two objects that Start added. The script
 * changes the logo's look by mutating the one StaticParticle instance registered as the "Static"
 * type.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace KungFuFight
{
  public class BrarafenLogoState : PixGameState
  {
    private ScriptedSequence sequence;
    private LogoParticleSystem logoParticleSystem;
    private TextDisplay textDisplay;
    /// <summary>
    /// Kept as a field because later steps change Displacement on this same registered instance
    /// after the particles have been emitted.
    /// </summary>
    private StaticParticle staticParticle;
    /// <summary>
    /// Stays null until the static step starts, which is why the skip in Update checks it before
    /// calling Stop.
    /// </summary>
    private PixSoundInstance staticSound;

    public BrarafenLogoState()
    {
      PixImage logo = PixGame.Instance.GetImage("BrarafenSoftware");
      PixMask logoMask = new PixMask(logo);
      int size = 5;
      // Integer centering of the scaled logo. For example, a 320-wide screen with a 40-pixel logo
      // at size 5 gives (320 - 200) / 2 = 60.
      int xOffset = (PixGame.Instance.ScreenWidth - (logo.Width * size))/2;
      int yOffset = (PixGame.Instance.ScreenHeight - (logo.Height * size))/2;
      logoParticleSystem = new LogoParticleSystem(size);

      // Displacement starts at 0, so the logo is emitted still and only jitters once the third
      // step raises it.
      staticParticle = new StaticParticle {Displacement = 0};
      logoParticleSystem.AddParticleType("Static", staticParticle);

      // The step lengths add up to 4750 ms before the zero-length last step, whose only job is to
      // change state.
      sequence = new ScriptedSequence
                   {
                     Steps = new[]
                               {
                                 new SequenceStep
                                   {
                                     // This step has no StartAction, so it is a one-second pause
                                     // before the fade-in and emission.
                                     StepLengthMS = 1000.0f
                                   },
                                 new SequenceStep
                                   {
                                     StepLengthMS = 1500.0f,
                                     StartAction = () =>
                                                     {
                                                       KungFuGame.Instance.
                                                         FadeIn(500);
                                                       logoParticleSystem.
                                                         EmitParticles("Static",
                                                                       logoMask,
                                                                       xOffset,
                                                                       yOffset);
                                                     }
                                   },
                                 new SequenceStep
                                   {
                                     StepLengthMS = 750.0f,
                                     StartAction = () =>
                                                     {
                                                       // For 750 ms the displacement equals the logo scale,
                                                       // 5, and the "RadioStatic" sound starts at the same
                                                       // moment.
                                                       staticParticle.
                                                         Displacement =
                                                         size;
                                                       staticSound =
                                                         PixGame.Instance.
                                                           StartSound(
                                                           "RadioStatic", false);
                                                     }
                                   },
                                 new SequenceStep
                                   {
                                     StepLengthMS = 1000.0f,
                                     StartAction =
                                       () =>
                                       {
                                         // Displacement goes back to 0, so the logo holds still
                                         // for the last second before the fade-out.
                                         staticParticle.Displacement =
                                           0;
                                       }
                                   },
                                 new SequenceStep
                                   {
                                     StepLengthMS = 500.0f,
                                     StartAction =
                                       () =>
                                       KungFuGame.Instance.FadeOut(
                                         500)
                                   },
                                 new SequenceStep
                                   {
                                     StepLengthMS = 0.0f,
                                     StartAction = () =>
                                                     {
                                                       // Leaving for "PixelEnLogo" here matches the target
                                                       // of the skip in Update, so both paths end in the
                                                       // same state.
                                                       PixGame.Instance.
                                                         SetGameState(
                                                         "PixelEnLogo");
                                                     }
                                   }
                               }
                   };
      // The text display sits three quarters of the way down the screen; its X is set in Update
      // rather than here.
      textDisplay = new TextDisplay(PixGame.Instance.DefaultFont,
                                    new Color(0, 220, 200));
      textDisplay.Y = PixGame.Instance.ScreenHeight*0.75f;
    }

    public override void Start()
    {
      // Start adds the same two objects that Stop removes, so each Start/Stop pair leaves the
      // game's object list as it found it.
      base.Start();
      PixGame.Instance.AddObject(logoParticleSystem);
      PixGame.Instance.AddObject(textDisplay);
      sequence.Start();
    }

    public override void Update(float msElapsed)
    {
      base.Update(msElapsed);
      // Centering is recomputed every frame because Width follows whatever text the display
      // currently holds.
      textDisplay.X = (PixGame.Instance.ScreenWidth -
                       textDisplay.Width)/2;
      sequence.Update(msElapsed);
      if (PixGame.InputManager.WasPressed("Continue"))
      {
        // The static sound is stopped before leaving, but only if its step has already started it.
        if (staticSound != null)
          staticSound.Stop();
        PixGame.Instance.SetGameState("PixelEnLogo");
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
