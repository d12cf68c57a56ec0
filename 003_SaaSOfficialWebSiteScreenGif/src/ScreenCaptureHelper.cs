using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ScreenGif
{
    internal static class ScreenCaptureHelper
    {
        /// <summary>
        /// Copies a region of the screen (virtual-desktop coordinates). The cursor is not part of
        /// what CopyFromScreen returns, so it is drawn on top at its place when asked for.
        /// </summary>
        public static Bitmap CaptureRegion(Rectangle region, bool includeCursor)
        {
            var bmp = new Bitmap(region.Width, region.Height, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                g.CopyFromScreen(region.Location, Point.Empty, region.Size);
                if (includeCursor)
                {
                    var cursor = Cursors.Default;
                    var pos = Cursor.Position;
                    var at = new Point(pos.X - region.X - cursor.HotSpot.X, pos.Y - region.Y - cursor.HotSpot.Y);
                    if (new Rectangle(at, cursor.Size).IntersectsWith(new Rectangle(Point.Empty, region.Size)))
                    {
                        cursor.Draw(g, new Rectangle(at, cursor.Size));
                    }
                }
            }

            return bmp;
        }
    }
}
