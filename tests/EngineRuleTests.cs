using System.Linq;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
    public class EngineRuleTests
    {
        [Fact]
        public void RandomBucketGivesEachValueAsOftenAsAddedInEveryFullRound()
        {
            RandomBucket<string> bucket = new RandomBucket<string>(new PixRandom(12345)).Add("once").Add("twice", 2);

            for (int round = 0; round < 5; round++)
            {
                string[] drawn = Enumerable.Range(0, 3).Select(i => bucket.Choose()).OrderBy(v => v).ToArray();
                Assert.Equal(new[] { "once", "twice", "twice" }, drawn);
            }
        }
    }
}
