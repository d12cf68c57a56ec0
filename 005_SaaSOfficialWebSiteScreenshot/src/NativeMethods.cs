using System;
using System.Runtime.InteropServices;

namespace SaaS.OfficialWebSite.Screenshot
{
    internal static class NativeMethods
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SetProcessDpiAwarenessContext(IntPtr value);

        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr handle);
    }

    internal static class DpiHelper
    {
        private static readonly IntPtr DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2 = new IntPtr(-4);

        /// <summary>
        /// Per-monitor awareness keeps captured pixels one to one with screen pixels. Systems
        /// older than Windows 10 1703 lack the entry point and stay as they are.
        /// </summary>
        public static void EnablePerMonitorV2()
        {
            try
            {
                NativeMethods.SetProcessDpiAwarenessContext(DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2);
            }
            catch (EntryPointNotFoundException)
            {
            }
        }
    }
}
