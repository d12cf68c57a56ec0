using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace SaaS.OfficialWebSite.ColorPicker.Tests
{
    public class RuleTests
    {
        public RuleTests()
        {
            Sandbox.ClearHistory();
        }

        [Theory]
        [InlineData(0, 0, 0, "rgb(0, 0, 0)", "#000000", "hsl(0, 0%, 0%)")]
        [InlineData(255, 255, 255, "rgb(255, 255, 255)", "#FFFFFF", "hsl(0, 0%, 100%)")]
        [InlineData(128, 128, 128, "rgb(128, 128, 128)", "#808080", "hsl(0, 0%, 50%)")]
        [InlineData(255, 0, 0, "rgb(255, 0, 0)", "#FF0000", "hsl(0, 100%, 50%)")]
        [InlineData(0, 255, 0, "rgb(0, 255, 0)", "#00FF00", "hsl(120, 100%, 50%)")]
        [InlineData(0, 0, 255, "rgb(0, 0, 255)", "#0000FF", "hsl(240, 100%, 50%)")]
        [InlineData(51, 102, 204, "rgb(51, 102, 204)", "#3366CC", "hsl(220, 60%, 50%)")]
        [InlineData(10, 20, 30, "rgb(10, 20, 30)", "#0A141E", "hsl(210, 50%, 8%)")]
        [InlineData(255, 0, 1, "rgb(255, 0, 1)", "#FF0001", "hsl(0, 100%, 50%)")]
        public void ColorFormatsUseCssNotation(int r, int g, int b, string rgb, string hex, string hsl)
        {
            Color color = Color.FromArgb(r, g, b);
            Assert.Equal(rgb, ColorFormats.ToRgb(color));
            Assert.Equal(hex, ColorFormats.ToCssHex(color));
            Assert.Equal(hsl, ColorFormats.ToHsl(color));
        }

        [Theory]
        [InlineData(-10, -10, 0, 0)]
        [InlineData(1220, 964, 1279, 1023)]
        public void CaptureGridIsBlackOffScreenAndTheScreenOnIt(int windowX, int windowY, int x, int y)
        {
            var grid = new Color[11, 11];
            using (new ColourWindow("#3366cc", windowX, windowY, 60))
            {
                ScreenCaptureHelper.CaptureGrid(x, y, 11, grid);
            }

            Rectangle screen = System.Windows.Forms.SystemInformation.VirtualScreen;
            for (int column = 0; column < 11; column++)
            {
                for (int row = 0; row < 11; row++)
                {
                    bool onScreen = screen.Contains(x - 5 + column, y - 5 + row);
                    Assert.Equal(onScreen ? "#3366CC" : "#000000", ColorFormats.ToCssHex(grid[column, row]));
                }
            }
        }

        [Fact]
        public void HistoryKeepsNewestFirstAcrossLoads()
        {
            var history = new ColorHistory();
            var first = new DateTime(2024, 5, 6, 7, 8, 9);
            history.Add(new ColorPickRecord { PickedAt = first, ScreenPoint = new Point(-10, 20), Color = Color.FromArgb(1, 2, 3) });
            history.Add(new ColorPickRecord { PickedAt = first.AddMinutes(1), ScreenPoint = new Point(30, 40), Color = Color.FromArgb(250, 251, 252) });
            Assert.Equal(new Point(30, 40), history.Records[0].ScreenPoint);

            var loaded = new ColorHistory();
            Assert.Equal(2, loaded.Count);
            Assert.Equal(new[] { "#FAFBFC", "#010203" }, new[] { loaded.Records[0].HexText, loaded.Records[1].HexText });
            Assert.Equal(new Point(-10, 20), loaded.Records[1].ScreenPoint);
            Assert.Equal("2024-05-06 07:08:09", loaded.Records[1].TimeText);
        }

        [Theory]
        [InlineData("not a history")]
        [InlineData("2024-05-06T07:08:09.0000000\t1\t2")]
        [InlineData("2024-05-06T07:08:09.0000000\tx\t2\tFFFFFF")]
        [InlineData("2024-05-06T07:08:09.0000000\t1\t2\tZZZZZZ")]
        public void BrokenHistoryFileGivesAnEmptyHistory(string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ColorHistory.FilePath));
            File.WriteAllText(ColorHistory.FilePath, "2024-05-06T07:08:09.0000000\t1\t2\tFFFFFF\n" + content + "\n");
            Assert.Equal(0, new ColorHistory().Count);
        }
    }
}
