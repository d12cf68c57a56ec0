using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace SaaS.OfficialWebSite.CopyPaste
{
    internal static class TrayIconHelper
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// A clipboard on a blue disc, drawn in code so no icon file is needed.
        /// </summary>
        public static Icon CreateApplicationIcon()
        {
            using (var bmp = new Bitmap(16, 16))
            {
                using (var graphics = Graphics.FromImage(bmp))
                {
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.Clear(Color.Transparent);

                    using (var bgBrush = new SolidBrush(Color.FromArgb(52, 131, 235)))
                    {
                        graphics.FillEllipse(bgBrush, 0, 0, 16, 16);
                    }

                    using (var pen = new Pen(Color.White, 1.5f))
                    {
                        graphics.DrawRectangle(pen, 4.5f, 4f, 7f, 8.5f);
                        graphics.DrawLine(pen, 6.5f, 3f, 9.5f, 3f);
                    }
                }

                // GetHicon makes a handle that FromHandle does not own; the clone owns its data,
                // so the handle can be destroyed at once.
                var hIcon = bmp.GetHicon();
                var icon = (Icon)Icon.FromHandle(hIcon).Clone();
                DestroyIcon(hIcon);
                return icon;
            }
        }
    }
}
