/*
 * Starts the application as a single instance, using a named mutex created at startup to tell
 * whether another copy is already running. The first instance enables per-monitor DPI awareness,
 * sets up visual styles and runs Form1. It holds the mutex for the whole message loop, since the
 * mutex is disposed only when the using block ends. A second launch tries to raise the existing
 * window and then exits. It first scans processes with the same executable name for a visible
 * top-level window, then looks up known window titles. Startup exceptions are reported in a
 * message box.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;
using System.IO;

namespace SaaS.OfficialWebSite.Screenshot
{
    internal static class Program
    {
        private const string MutexName = "SaaS.OfficialWebSite.Screenshot.SingleInstance";
        /// <summary>
        /// Special insert-after handles for SetWindowPos: -1 puts the window in the topmost band,
        /// and -2 moves it back out of that band.
        /// </summary>
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOACTIVATE = 0x0004;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        private const int SW_RESTORE = 9;
        private const int SW_SHOW = 5;
        private const int SW_SHOWNOACTIVATE = 4;

        [STAThread]
        private static void Main()
        {
            try
            {
                // createdNew is false when another process already holds a mutex with this name.
                // The mutex must stay alive until Application.Run returns, or a later launch would
                // create its own and run a second copy.
                using (var mutex = new Mutex(true, MutexName, out bool createdNew))
                {
                    if (!createdNew)
                    {
                        BringExistingInstanceToFront();
                        return;
                    }

                    // DPI awareness is set before visual styles and the first form are set up.
                    DpiHelper.EnablePerMonitorV2();

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Form1());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"启动失败: {ex.ToString()}", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static void BringExistingInstanceToFront()
        {
            // Processes are matched by the current executable's file name without extension, and
            // the current process is skipped. The first visible window found ends the search.
            foreach (var process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName)))
            {
                if (process.Id != Process.GetCurrentProcess().Id)
                {
                    IntPtr existingHandle = FindMainWindowOfProcess(process.Id);
                    if (existingHandle != IntPtr.Zero)
                    {
                        BringWindowToFront(existingHandle);
                        return;
                    }
                }
            }

            // If no process had a visible window, the main form is looked up by its window title,
            // trying these titles in order.
            IntPtr handle = FindWindow(null, "轻松截图");
            if (handle != IntPtr.Zero)
            {
                BringWindowToFront(handle);
                return;
            }

            handle = FindWindow(null, "Screenshot");
            if (handle != IntPtr.Zero)
            {
                BringWindowToFront(handle);
                return;
            }
        }

        /// <summary>
        /// EnumWindows walks the top-level windows. The callback returns false to stop at the first
        /// visible one owned by the process, and IntPtr.Zero means none was found.
        /// </summary>
        private static IntPtr FindMainWindowOfProcess(int processId)
        {
            IntPtr result = IntPtr.Zero;
            EnumWindows(new EnumWindowsProc((hWnd, lParam) =>
            {
                GetWindowThreadProcessId(hWnd, out uint pid);
                // Hidden helper windows of the process come first; a main form hidden to the
                // tray is found by its title instead.
                if (pid == processId && IsWindowVisible(hWnd))
                {
                    result = hWnd;
                    return false;
                }
                return true;
            }), IntPtr.Zero);
            return result;
        }

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        private static void BringWindowToFront(IntPtr hWnd)
        {
            // A hidden window is shown without activation, and a minimised one is restored, before
            // it is focused.
            if (!IsWindowVisible(hWnd))
            {
                ShowWindow(hWnd, SW_SHOWNOACTIVATE);
            }
            else if (IsIconic(hWnd))
            {
                ShowWindow(hWnd, SW_RESTORE);
            }

            SetForegroundWindow(hWnd);
            // Setting topmost and then non-topmost straight away lifts the window above other
            // normal windows without leaving it always on top. SWP_NOSIZE and SWP_NOMOVE keep its
            // bounds, so the zero coordinates are ignored.
            SetWindowPos(hWnd, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE);
            SetWindowPos(hWnd, HWND_NOTOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE);
        }
    }
}
