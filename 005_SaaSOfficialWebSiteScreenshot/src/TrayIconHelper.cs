using System.Drawing;
using System.Drawing.Drawing2D;

namespace SaaS.OfficialWebSite.Screenshot
{
    internal static class TrayIconHelper
    {
        /// <summary>Drawn in code, so no icon file is needed: an accent square with white crop corners.</summary>
        public static Icon CreateApplicationIcon()
        {
            using (var bmp = new Bitmap(32, 32))
            {
                using (var g = Graphics.FromImage(bmp))
                using (var background = new SolidBrush(ScreenshotTheme.Accent))
                using (var pen = new Pen(Color.White, 3))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.Clear(Color.Transparent);
                    g.FillRectangle(background, 2, 2, 28, 28);
                    g.DrawLines(pen, new[] { new Point(8, 16), new Point(8, 8), new Point(16, 8) });
                    g.DrawLines(pen, new[] { new Point(16, 24), new Point(24, 24), new Point(24, 16) });
                }

                // GetHicon makes a handle FromHandle does not own; the clone owns its data, so the
                // handle is freed at once.
                var hIcon = bmp.GetHicon();
                var icon = (Icon)Icon.FromHandle(hIcon).Clone();
                NativeMethods.DestroyIcon(hIcon);
                return icon;
            }
        }
    }
}
