using System.Linq;
using Xunit;

namespace KungFuFight.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void LogosPlayThenStartOnThePadLeavesPressStart()
        {
            // The fixture started the real program, which loaded every placeholder, and pressed
            // Start once the game showed "PressStart".
            string[] start = game.StateHistory.Take(6).ToArray();
            Assert.Equal(new[] { "BrarafenLogo", "PixelEnLogo", "KungFuLogo", "PressStart", "Loading", "MainMenu" }, start);
        }
    }
}
