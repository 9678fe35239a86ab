/*
 * Checks engine classes on their own, outside the running game: each test builds objects directly,
 * drives them a fixed number of updates and compares exact results. ForceFeedbackManager's
 * vibration list is private, so that test reads it through reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
    public class EngineRuleTests
    {
        [Fact]
        public void RandomBucketGivesEachValueAsOftenAsAddedInEveryFullRound()
        {
            // Three entries in all, since "twice" is added with a count of 2, so each group of
            // three draws, once sorted, must hold each value as often as it was added, whatever
            // order they came in.
            RandomBucket<string> bucket = new RandomBucket<string>(new PixRandom(12345)).Add("once").Add("twice", 2);

            for (int round = 0; round < 5; round++)
            {
                string[] drawn = Enumerable.Range(0, 3).Select(i => bucket.Choose()).OrderBy(v => v).ToArray();
                Assert.Equal(new[] { "once", "twice", "twice" }, drawn);
            }
        }

        [Fact]
        public void ForceFeedbackCountsEachVibrationDownAndDropsItWhenDone()
        {
            // Player Four has no pad, so the motors are left alone.
            ForceFeedbackManager feedback = new ForceFeedbackManager(PlayerIndex.Four);
            List<Vibration> running = (List<Vibration>)typeof(ForceFeedbackManager)
                .GetField("vibrations", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(feedback);
            feedback.AddVibration(0.25f, 0.25f, 100);
            feedback.AddVibration(1f, 1f, 300);

            // After 150 ms the 100 ms vibration is at -50 and dropped, while the 300 ms one has
            // 150 left; the next 150 takes it to 0, which also counts as done.
            feedback.Update(150);
            Assert.Equal(new[] { 150f }, running.Select(v => v.MSLeft));
            feedback.Update(150);
            Assert.Empty(running);
        }

        [Fact]
        public void ParticlesThatDoNotFadeOrLiveForeverStayOpaqueOnAFrameOfTheirType()
        {
            PixParticle steady = new PixParticle { Type = new PixParticleType { Fade = false, Duration = 100 }, Duration = 100 };
            PixParticle forever = new PixParticle { Type = new PixParticleType { Frames = new[] { 0, 1 } }, Duration = 0 };
            for (int i = 0; i < 50; i++)
            {
                steady.Update();
                forever.Update();
            }

            Assert.Equal(1f, steady.Alpha);
            Assert.Equal(1f, forever.Alpha);
            // Two frames, 0 and 1, so after fifty updates the frame index must still be one of
            // them.
            Assert.InRange(forever.CurrentFrame, 0, 1);
        }

        [Fact]
        public void ImplodeParticlesStartOnTheirHomeScaledAwayFromTheCentre()
        {
            // As KungFuLogoState implodes a word: home points around the centre, five times out.
            ImplodeParticle implode = new ImplodeParticle { StartScale = 5f, ImplodeTime = 15, CenterX = 100, CenterY = 50 };
            PixParticle particle = new PixParticle { Type = implode, X = 110, Y = 48 };
            implode.InitParticle(particle);

            // The start is the home pushed out from the centre by StartScale: X 100 + (110 - 100)
            // * 5 = 150, Y 50 + (48 - 50) * 5 = 40.
            Assert.Equal(new Vector2(150, 40), new Vector2(particle.X, particle.Y));
            // Home once ImplodeTime updates have passed.
            for (int i = 0; i <= 15; i++)
                particle.Update();
            // The loop runs 16 updates, one more than ImplodeTime, so the particle must be at its
            // home and not past it.
            Assert.Equal(new Vector2(110, 48), new Vector2(particle.X, particle.Y));
        }
    }
}
