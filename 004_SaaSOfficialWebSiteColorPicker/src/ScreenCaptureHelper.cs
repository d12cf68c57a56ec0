using System.Drawing;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ColorPicker
{
    internal static class ScreenCaptureHelper
    {
        private static Bitmap _still;
        private static Rectangle _stillBounds;

        /// <summary>
        /// Takes one still of the virtual screen, as it is when picking begins. Until ReleaseStill
        /// the overlays show it and CaptureGrid reads it, so what is picked is what the user sees,
        /// under the overlays' own bars and HUD too.
        /// </summary>
        public static void TakeStill()
        {
            ReleaseStill();
            _stillBounds = SystemInformation.VirtualScreen;
            _still = Copy(_stillBounds);
        }

        public static void ReleaseStill()
        {
            _still?.Dispose();
            _still = null;
        }

        /// <summary>Draws the part of the still at screen area <paramref name="screenArea"/> to <paramref name="target"/>.</summary>
        public static void DrawStill(Graphics graphics, Rectangle target, Rectangle screenArea)
        {
            screenArea.Offset(-_stillBounds.X, -_stillBounds.Y);
            graphics.DrawImage(_still, target, screenArea, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Fills grid[column, row] with the screen pixel at (x - size/2 + column, y - size/2 + row);
        /// cells off the virtual screen are black. The pixels come from the still while there is
        /// one, else from the screen.
        /// </summary>
        public static void CaptureGrid(int x, int y, int size, Color[,] grid)
        {
            Rectangle area = new Rectangle(x - (size / 2), y - (size / 2), size, size);
            // Only the on-screen part is copied: reading outside the screen fails under X.
            Rectangle visible = Rectangle.Intersect(area, SystemInformation.VirtualScreen);

            for (int column = 0; column < size; column++)
            {
                for (int row = 0; row < size; row++)
                {
                    grid[column, row] = Color.Black;
                }
            }

            if (visible.Width <= 0 || visible.Height <= 0)
            {
                return;
            }

            Bitmap bitmap = _still ?? Copy(visible);
            Point origin = _still != null ? _stillBounds.Location : visible.Location;
            try
            {
                for (int column = 0; column < visible.Width; column++)
                {
                    for (int row = 0; row < visible.Height; row++)
                    {
                        grid[visible.X - area.X + column, visible.Y - area.Y + row] = bitmap.GetPixel(visible.X - origin.X + column, visible.Y - origin.Y + row);
                    }
                }
            }
            finally
            {
                if (bitmap != _still)
                {
                    bitmap.Dispose();
                }
            }
        }

        private static Bitmap Copy(Rectangle area)
        {
            Bitmap bitmap = new Bitmap(area.Width, area.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.CopyFromScreen(area.Location, Point.Empty, area.Size);
            }

            return bitmap;
        }
    }
}
