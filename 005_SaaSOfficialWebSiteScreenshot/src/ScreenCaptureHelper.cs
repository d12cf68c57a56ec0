using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.Screenshot
{
    internal static class ScreenCaptureHelper
    {
        /// <summary>The bitmap covers the virtual desktop pixel for pixel; bounds is where it lies on screen.</summary>
        public static Bitmap CaptureVirtualScreen(out Rectangle bounds)
        {
            bounds = SystemInformation.VirtualScreen;
            var bitmap = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            }
            return bitmap;
        }

        /// <summary>A rectangle running past the image is cut to the part inside it.</summary>
        public static Bitmap Crop(Bitmap source, Rectangle area)
        {
            area.Intersect(new Rectangle(Point.Empty, source.Size));
            if (area.Width <= 0 || area.Height <= 0)
            {
                throw new ArgumentException("裁剪区域不在图像内。", nameof(area));
            }

            var result = new Bitmap(area.Width, area.Height, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(result))
            {
                g.DrawImage(source, new Rectangle(Point.Empty, area.Size), area, GraphicsUnit.Pixel);
            }
            return result;
        }

        public static Screen GetScreenAtCursor()
        {
            return Screen.FromPoint(Cursor.Position);
        }
    }
}
