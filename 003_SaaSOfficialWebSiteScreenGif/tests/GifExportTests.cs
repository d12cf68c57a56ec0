using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SaaS.OfficialWebSite.ScreenGif.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SaaS.OfficialWebSite.ScreenGif.Tests
{
    /// <summary>What a GIF file holds, read block by block.</summary>
    internal sealed class GifFile
    {
        public string Version = "";
        public int Loop = -1;
        public readonly List<int> Delays = new List<int>();
        public readonly List<Size> Sizes = new List<Size>();

        public static GifFile Read(string path)
        {
            var b = File.ReadAllBytes(path);
            var gif = new GifFile { Version = Encoding.ASCII.GetString(b, 0, 6) };
            var p = 13 + ((b[10] & 0x80) != 0 ? 3 << ((b[10] & 7) + 1) : 0);
            while (b[p] != 0x3B)
            {
                if (b[p] == 0x21)
                {
                    if (b[p + 1] == 0xF9) gif.Delays.Add(b[p + 4] | b[p + 5] << 8);
                    if (b[p + 1] == 0xFF && Encoding.ASCII.GetString(b, p + 3, 11) == "NETSCAPE2.0") gif.Loop = b[p + 16] | b[p + 17] << 8;
                    p = Skip(b, p + 2);
                }
                else
                {
                    Assert.Equal(0x2C, b[p]);
                    gif.Sizes.Add(new Size(b[p + 5] | b[p + 6] << 8, b[p + 7] | b[p + 8] << 8));
                    if ((b[p + 9] & 0x80) != 0) p += 3 << ((b[p + 9] & 7) + 1);
                    p = Skip(b, p + 11);
                }
            }
            return gif;
        }

        private static int Skip(byte[] b, int p)
        {
            while (b[p] != 0) p += b[p] + 1;
            return p + 1;
        }

        /// <summary>The encoder maps colours onto its palette, so a channel may move a little.</summary>
        public static bool Near(Color a, Color b) => Math.Abs(a.R - b.R) < 16 && Math.Abs(a.G - b.G) < 16 && Math.Abs(a.B - b.B) < 16;

        public static Color Pixel(string path, int frame, int x, int y)
        {
            using (var image = new Bitmap(path))
            {
                // libgdiplus has no time dimension in a one-frame GIF.
                if (frame > 0) image.SelectActiveFrame(FrameDimension.Time, frame);
                using (var copy = new Bitmap(image))
                {
                    return copy.GetPixel(x, y);
                }
            }
        }
    }

    public sealed class GifExportTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "screengif-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        [Theory]
        [InlineData(100, 10)]
        [InlineData(33, 3)]
        [InlineData(1000, 100)]
        public void FramesBecomeALoopingGif89aInANewFolder(int delayMs, int hundredths)
        {
            var colours = new[] { Color.Red, Color.Lime, Color.Blue };
            var frames = new List<Bitmap>();
            foreach (var c in colours)
            {
                var bmp = new Bitmap(20, 10);
                using (var g = Graphics.FromImage(bmp)) g.Clear(c);
                frames.Add(bmp);
            }
            var path = Path.Combine(_dir, "a", "b.gif");
            var progress = new List<int>();

            GifExportService.SaveFrames(frames, path, delayMs, progress.Add);

            Assert.Equal(new[] { 0, 33, 66, 100 }, progress);
            var gif = GifFile.Read(path);
            Assert.Equal("GIF89a", gif.Version);
            Assert.Equal(0, gif.Loop);
            Assert.Equal(new[] { hundredths, hundredths, hundredths }, gif.Delays);
            Assert.Equal(new[] { new Size(20, 10), new Size(20, 10), new Size(20, 10) }, gif.Sizes);
            for (var i = 0; i < colours.Length; i++)
            {
                Assert.True(GifFile.Near(colours[i], GifFile.Pixel(path, i, 10, 5)));
            }
        }

        [Theory]
        [InlineData("zh-CN", "300 × 200（左上角 X=10, Y=20）", "主显示器（{0}×{1}，位置 {2}, {3}）", "虚拟桌面 {0}×{1}（位置 {2}, {3}）")]
        [InlineData("en-US", "300 × 200 (top-left X=10, Y=20)", "Primary monitor ({0}×{1}, at {2}, {3})", "Virtual desktop {0}×{1} (at {2}, {3})")]
        public void OneScreenIsDescribedBySizeAndPlace(string culture, string region, string screen, string desktop)
        {
            // Only the culture of the resources is switched: LanguageManager would save it to the
            // user's settings.
            var before = Resources.Culture;
            Resources.Culture = new CultureInfo(culture);
            try
            {
                var s = Screen.PrimaryScreen.Bounds;
                var vs = SystemInformation.VirtualScreen;
                Assert.Equal(region, ScreenLayoutHelper.DescribeCaptureRegion(new Rectangle(10, 20, 300, 200)));
                Assert.Equal(string.Format(screen, s.Width, s.Height, s.X, s.Y),
                    ScreenLayoutHelper.GetScreenDisplayName(Screen.PrimaryScreen, 0));
                Assert.Equal(string.Format(desktop, vs.Width, vs.Height, vs.X, vs.Y), ScreenLayoutHelper.DescribeVirtualDesktop());
            }
            finally
            {
                Resources.Culture = before;
            }
        }
    }
}
