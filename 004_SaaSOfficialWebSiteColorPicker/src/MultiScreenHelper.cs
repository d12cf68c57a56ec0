using System;
using System.Drawing;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ColorPicker
{
    /// <summary>
    /// Pointer and monitor geometry, all in the same screen pixels that ScreenCaptureHelper reads.
    /// </summary>
    internal static class MultiScreenHelper
    {
        public static Point GetCursorPhysicalPoint()
        {
            return Cursor.Position;
        }

        public static Point ClampToVirtualScreen(Point point)
        {
            Rectangle bounds = SystemInformation.VirtualScreen;
            return new Point(
                Math.Min(Math.Max(point.X, bounds.Left), bounds.Right - 1),
                Math.Min(Math.Max(point.Y, bounds.Top), bounds.Bottom - 1));
        }

        public static Screen GetScreenFromPoint(Point point)
        {
            return Screen.FromPoint(point);
        }

        public static string GetScreenLabel(Screen screen)
        {
            int index = Array.FindIndex(Screen.AllScreens, s => s.DeviceName == screen.DeviceName);
            return string.Format("#{0} {1}x{2}", index + 1, screen.Bounds.Width, screen.Bounds.Height);
        }

        public static Rectangle GetPhysicalBounds(Screen screen)
        {
            return screen.Bounds;
        }
    }
}
