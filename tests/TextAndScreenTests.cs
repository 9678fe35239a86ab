using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
    /// <summary>
    /// The engine's text, its picture on the back buffer, and the fades of menus and trophy
    /// notices, in the running game.
    /// </summary>
    [Collection("Game")]
    public class TextAndScreenTests
    {
        readonly GameFixture game;
        KungFuGame Game => game.Game;

        public TextAndScreenTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void TextIsMeasuredWhenMadeAndAppendsNumbersWithTheirFraction()
        {
            game.Do(() =>
            {
                PixText made = new PixText("Checkpoint!");
                PixText set = new PixText { Text = "Checkpoint!" };
                Assert.True(made.Width > 0);
                Assert.Equal(set.Width, made.Width);
                Assert.Equal(set.Height, made.Height);

                PixText number = new PixText();
                number.Append(3.75f, 2);
                number.Append(' ');
                number.Append(-2.5f, 1);
                Assert.Equal("3.75 -2.5", number.Text);
            });
        }

        [Fact]
        public void AFontWhoseGlyphsWrapToASecondRowKeepsEachGlyphWhole()
        {
            // Glyphs 3 wide and 3 high between one-pixel white edges, 48 to a row: characters 32
            // to 79 on the first row, 80 ('P') to 126 on the second.
            const int columns = 48, w = 3, h = 3;
            int width = columns * (w + 1) + 1, height = 2 * (h + 1) + 1;
            Color[] pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    pixels[y * width + x] = y % (h + 1) == 0 || x % (w + 1) == 0 ? Color.White : Color.Gray;

            game.Do(() =>
            {
                Texture2D texture = new Texture2D(game.Host.GraphicsDevice, width, height);
                texture.SetData(pixels);
                PixFont font = new PixFont(new PixImage(texture));
                foreach (string text in new[] { "!", "O", "P", "~" })
                {
                    font.MeasureString(text, out float measured, out float rowHeight);
                    Assert.Equal(w, measured);
                    Assert.Equal(h, rowHeight);
                }
            });
        }

        [Fact]
        public void WrappedTextForgetsASpaceFromAnEarlierLine()
        {
            game.Do(() =>
            {
                WrappedTextBlock block = new WrappedTextBlock("ab \ncdefghijklmnop") { Width = 100, Height = 100 };
                block.SetLayout(new UILayout(Vector2.Zero, 100, 100));
                List<string> lines = (List<string>)typeof(WrappedTextBlock)
                    .GetField("textLines", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(block);
                // The long word overflows with no space on its line, so it is not split.
                Assert.Equal(new[] { "ab ", "cdefghijklmnop" }, lines);
            });
        }

        [Fact]
        public void TheGameIsScaledToTheBackBufferWidthCentredBetweenBandsAndClippedToIt()
        {
            // The fixture's 320x180 back buffer holds the 1280x480 game at a quarter: 320x120,
            // 30 pixels down.
            Matrix transform = (Matrix)typeof(XNAGame)
                .GetField("spriteTransform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.Host);
            Assert.Equal(new Vector2(0, 30), Vector2.Transform(Vector2.Zero, transform));
            Assert.Equal(new Vector2(320, 150), Vector2.Transform(new Vector2(1280, 480), transform));

            game.Frames(2);
            Assert.Equal(new Rectangle(0, 30, 320, 120), game.Get(() => game.Host.GraphicsDevice.ScissorRectangle));
        }

        [Fact]
        public void AMenuLeftForAnotherFadesOutFromFullOverItsOwnTransition()
        {
            game.ToMainMenu();
            game.Choose("Options");
            game.Until(() => Game.CurrentGameState == "OptionsMenu");
            UIElement options = game.Get(() => Game.UserInterface.ActiveInputUIElement);
            List<float> alphas = new List<float>();
            try
            {
                // B is held from within the step, so no frame of the fade is missed.
                game.Until(() =>
                {
                    if (alphas.Count == 0 && options.Alpha == 1f)
                        game.Pad.Hold(Buttons.B, true);
                    else
                        alphas.Add(options.Alpha);
                    return !options.Visible;
                }, 60);
            }
            finally
            {
                game.Pad.Hold(Buttons.B, false);
            }

            // 250 ms at 16.67 ms a frame: from 233/250 down, a step a frame.
            Assert.Equal("MainMenu", game.Get(() => Game.CurrentGameState));
            Assert.InRange(alphas.First(), 0.9f, 0.95f);
            Assert.InRange(alphas.Last(), 0f, 0.1f);
            Assert.InRange(alphas.Count, 13, 16);
        }

        [Fact]
        public void ATrophyNoticeFadesInEachTimeItIsShown()
        {
            game.ToMainMenu();
            TrophyInGameDisplay notice = (TrophyInGameDisplay)typeof(KungFuGame)
                .GetField("trophyInGameDisplay", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            Trophy trophy = Game.Trophies["ApeMan"];

            // One notice shown through to its end (4 s of real time), then the next, which is
            // two frames into its 500 ms fade.
            game.Do(() => notice.ShowTrophy(trophy));
            game.Until(() => !notice.Visible, 3000);
            game.Do(() => notice.ShowTrophy(trophy));
            game.Frames(1);
            Assert.InRange(game.Get(() => notice.Alpha), 0f, 0.5f);
            game.Until(() => !notice.Visible, 3000);
        }
    }
}
