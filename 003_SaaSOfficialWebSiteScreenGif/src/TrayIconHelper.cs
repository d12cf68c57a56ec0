using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace SaaS.OfficialWebSite.ScreenGif
{
    internal static class TrayIconHelper
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// Draws the tray icon in code (a red record dot on a blue rounded square), so no icon file
        /// has to ship beside the program.
        /// </summary>
        public static Icon CreateApplicationIcon()
        {
            using (var bmp = new Bitmap(16, 16))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.Clear(Color.Transparent);
                    using (var bg = new SolidBrush(Color.FromArgb(0, 122, 204)))
                    {
                        g.FillRectangle(bg, 1, 1, 14, 14);
                    }
                    using (var dot = new SolidBrush(Color.FromArgb(230, 40, 40)))
                    {
                        g.FillEllipse(dot, 4, 4, 8, 8);
                    }
                }

                // GetHicon makes an unmanaged handle that FromHandle does not own; the clone owns
                // its data, so the handle can be destroyed right away.
                var hIcon = bmp.GetHicon();
                var icon = (Icon)Icon.FromHandle(hIcon).Clone();
                DestroyIcon(hIcon);
                return icon;
            }
        }
    }
}
