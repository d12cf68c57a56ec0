/*
 * Measures and describes the multi-monitor virtual desktop, whose coordinates can be negative for
 * monitors left of or above the primary. Every method that lists screens gets them from
 * GetAllScreens, sorted by left edge with ties broken by top edge. That sorted position gives each
 * non-primary screen its number, so the numbering can differ from the system's own. Descriptions
 * are filled into Resources format strings, so their language follows the culture LanguageManager
 * sets.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SaaS.OfficialWebSite.ScreenGif.Properties;

namespace SaaS.OfficialWebSite.ScreenGif
{
    /// <summary>
    /// 虚拟桌面 / 多显示器 计算与描述工具类
    /// </summary>
    static class ScreenLayoutHelper
    {
        /// <summary>
        /// 获取所有显示器组成的虚拟桌面总矩形（含负坐标）
        /// </summary>
        public static Rectangle GetVirtualScreenBounds()
        {
            return SystemInformation.VirtualScreen;
        }

        /// <summary>
        /// 获取所有显示器工作区在虚拟桌面中的最小外包矩形（含负坐标）
        /// </summary>
        public static Rectangle GetVirtualScreenWorkingArea()
        {
            Screen[] screens = GetAllScreens();
            // Min and Max throw on an empty sequence, so with no screens the full virtual bounds
            // are returned instead.
            if (screens.Length == 0) return GetVirtualScreenBounds();

            int minX = screens.Min(s => s.WorkingArea.X);
            int minY = screens.Min(s => s.WorkingArea.Y);
            int maxRight = screens.Max(s => s.WorkingArea.Right);
            int maxBottom = screens.Max(s => s.WorkingArea.Bottom);

            // This is the outer box around all working areas, gaps included. For example, areas
            // (0,0,1920,1040) and (1920,0,1280,984) give (0,0,3200,1040).
            return new Rectangle(minX, minY, maxRight - minX, maxBottom - minY);
        }

        /// <summary>
        /// 按屏幕左上坐标从左到右、从上到下排序获取所有显示器
        /// </summary>
        public static Screen[] GetAllScreens()
        {
            return Screen.AllScreens
                .OrderBy(s => s.Bounds.X)
                .ThenBy(s => s.Bounds.Y)
                .ToArray();
        }

        /// <summary>
        /// 获取显示器的友好描述
        /// </summary>
        public static string GetScreenDisplayName(Screen screen, int displayIndex)
        {
            // displayIndex is the zero-based position in the sorted array, shown one-based. The
            // primary screen gets its label and no number.
            string tag = screen.Primary
                ? Resources.ScreenPrimary
                : string.Format(Resources.ScreenSecondary, displayIndex + 1);

            var rect = screen.Bounds;
            return string.Format(Resources.ScreenInfo, tag, rect.Width, rect.Height, rect.X, rect.Y);
        }

        /// <summary>
        /// 根据选区矩形与虚拟桌面坐标，描述该区域跨越了哪些显示器
        /// </summary>
        public static string DescribeCaptureRegion(Rectangle region)
        {
            Screen[] screens = GetAllScreens();
            // Index is taken before filtering, so names match the numbering in
            // DescribeVirtualDesktop. Rectangles that only touch at an edge intersect with zero
            // size and are dropped.
            var intersecting = screens
                .Select((s, i) => new { Screen = s, Index = i, Intersect = Rectangle.Intersect(region, s.Bounds) })
                .Where(x => x.Intersect.Width > 0 && x.Intersect.Height > 0)
                .ToList();

            string sizePart = string.Format(Resources.RegionDescription,
                region.Width, region.Height, region.X, region.Y);

            // 单显示器环境：只展示尺寸与坐标，避免干扰
            if (screens.Length <= 1)
            {
                // This also covers the case where no screens are reported.
                return sizePart;
            }

            if (intersecting.Count == 0)
            {
                // The region lies entirely outside every monitor.
                return sizePart + Resources.RegionNoScreen;
            }

            if (intersecting.Count == 1)
            {
                var one = intersecting[0];
                return sizePart + " · " + GetScreenDisplayName(one.Screen, one.Index);
            }

            string screenList = string.Join(Resources.ScreenSeparator,
                intersecting.Select(h => GetScreenDisplayName(h.Screen, h.Index)));
            // The count fills {0} and the joined screen names fill {1}.
            return sizePart + string.Format(Resources.RegionCrossScreens, intersecting.Count, screenList);
        }

        /// <summary>
        /// 描述虚拟桌面的整体信息
        /// </summary>
        public static string DescribeVirtualDesktop()
        {
            Rectangle vs = GetVirtualScreenBounds();
            Screen[] screens = GetAllScreens();

            if (screens.Length <= 1)
            {
                return string.Format(Resources.VirtualDesktopSingle, vs.Width, vs.Height, vs.X, vs.Y);
            }

            var sb = new System.Text.StringBuilder();
            // The screen count is passed as the fifth argument, {4}.
            sb.Append(string.Format(Resources.VirtualDesktopMulti, vs.Width, vs.Height, vs.X, vs.Y, screens.Length));
            for (int i = 0; i < screens.Length; i++)
            {
                // The separator comes before every entry, including the first, right after the
                // header.
                sb.Append(Resources.ScreenSeparator).Append(GetScreenDisplayName(screens[i], i));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 判断某个选区是否为虚拟桌面的真子区域（即至少缩减了一个方向的边界）
        /// </summary>
        public static bool IsProperSubsetOfVirtualScreen(Rectangle region)
        {
            Rectangle vs = GetVirtualScreenBounds();
            // True when any edge lies inside the virtual desktop. With a desktop of
            // (-1920,0,3840,1080) and a region of (-1920,0,1920,1080), Right is 0 < 1920, so the
            // result is true. A region equal to the bounds gives false.
            return region.Width < vs.Width
                || region.Height < vs.Height
                || region.X > vs.X
                || region.Y > vs.Y
                || region.Right < vs.Right
                || region.Bottom < vs.Bottom;
        }
    }
}
