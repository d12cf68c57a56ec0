using System.Drawing;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ColorPicker
{
    internal static class ScreenCaptureHelper
    {
        /// <summary>
        /// Fills grid[column, row] with the screen pixel at (x - size/2 + column, y - size/2 + row);
        /// cells off the virtual screen are black.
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

            using (Bitmap bitmap = new Bitmap(visible.Width, visible.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.CopyFromScreen(visible.Location, Point.Empty, visible.Size);
                }

                for (int column = 0; column < visible.Width; column++)
                {
                    for (int row = 0; row < visible.Height; row++)
                    {
                        grid[visible.X - area.X + column, visible.Y - area.Y + row] = bitmap.GetPixel(column, row);
                    }
                }
            }
        }
    }
}
