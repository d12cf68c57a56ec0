/*
 * Starts the ruler form as a single instance, guarded by a named mutex. The first launch holds the
 * mutex and runs the message loop. A later launch finds the running copy's window and raises it
 * instead of opening a second form. It looks first among processes with the same executable name
 * for a visible top-level window, and then for either of two fixed titles. Raising the window
 * shows or restores it, asks for foreground focus and briefly forces it topmost. Any exception
 * during startup is shown in an error box.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.Ruler
{
    internal static class Program
    {
        // 单例模式的名称标识
        private const string MutexName = "SaaS.OfficialWebSite.Ruler.SingleInstance";
        
        // Windows API 声明
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, 
            int X, int Y, int cx, int cy, uint uFlags);
        
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool IsIconic(IntPtr hWnd);
        
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool IsWindowVisible(IntPtr hWnd);
        
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        
        // Windows API 常量
        private const int SW_RESTORE = 9;
        private const int SW_SHOW = 5;
        private const int SW_SHOWNOACTIVATE = 4;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOACTIVATE = 0x0004;
        /// <summary>
        /// These are the special insert-after values -1 and -2, which SetWindowPos treats as
        /// z-order commands rather than real window handles.
        /// </summary>
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TOPMOST = 0x0008;

        /// <summary>
        /// 主应用程序入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The mutex is created owned, and the using block holds it until Application.Run
            // returns when the form closes, so every later launch sees createdNew as false for the
            // whole session.
            try
            {
                // 使用 Mutex 确保只能运行一个实例
                using (Mutex mutex = new Mutex(true, MutexName, out bool createdNew))
                {
                    if (!createdNew)
                    {
                        // 已存在实例，将现有窗口显示出来
                        BringExistingInstanceToFront();
                        // The second instance leaves right after raising the window and never runs
                        // a form of its own.
                        return;
                    }
                    
                    // 这是第一个实例，正常启动应用程序
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new ScreenRulerForm());
                }
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the exception type, message and stack trace, so the box
                // shows the full failure.
                System.Windows.Forms.MessageBox.Show("启动失败: " + ex.ToString(), 
                    "错误",
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// 将已存在的应用程序实例窗口显示到前台
        /// </summary>
        private static void BringExistingInstanceToFront()
        {
            // 查找当前进程的所有进程
            var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            // Processes are matched by the running executable's file name without extension, so a
            // copy renamed on disk is not found this way and only the title search below can reach
            // it.
            var processes = System.Diagnostics.Process.GetProcessesByName(
                System.IO.Path.GetFileNameWithoutExtension(currentProcess.MainModule.FileName));
            
            foreach (var process in processes)
            {
                // 跳过当前进程
                if (process.Id == currentProcess.Id)
                    continue;
                
                // 获取该进程的主窗口
                IntPtr mainWindow = FindMainWindowOfProcess(process.Id);
                // The first visible window found for the process is used.
                if (mainWindow != IntPtr.Zero)
                {
                    BringWindowToFront(mainWindow);
                    return;
                }
            }
            
            // 如果通过进程找不到，尝试通过窗口标题查找
            // 尝试中文标题
            IntPtr hWnd = FindWindow(null, "屏幕尺子");
            // FindWindow with a null class matches any top-level window whose title is exactly
            // this text, so this fallback works only while the form shows one of these two titles.
            if (hWnd != IntPtr.Zero)
            {
                BringWindowToFront(hWnd);
                return;
            }
            
            // 尝试英文标题
            hWnd = FindWindow(null, "Screen Ruler");
            if (hWnd != IntPtr.Zero)
            {
                BringWindowToFront(hWnd);
            }
        }
        
        /// <summary>
        /// 查找指定进程的主窗口句柄
        /// </summary>
        private static IntPtr FindMainWindowOfProcess(int processId)
        {
            // Captured by the callback lambda; it stays Zero when no visible window of the process
            // exists.
            IntPtr result = IntPtr.Zero;
            
            // EnumWindows visits top-level windows only. Returning false from the callback ends
            // the walk early, and the boolean EnumWindows returns is not checked.
            EnumWindows((hWnd, lParam) =>
            {
                GetWindowThreadProcessId(hWnd, out uint windowProcessId);
                // Hidden helper windows of the process come first, so only a visible one is taken.
                if (windowProcessId == processId && IsWindowVisible(hWnd))
                {
                    result = hWnd;
                    return false; // 停止枚举
                }
                return true; // 继续枚举
            }, IntPtr.Zero);
            
            return result;
        }
        
        /// <summary>
        /// 窗口枚举回调委托
        /// </summary>
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);
        
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);
        
        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);
        
        /// <summary>
        /// 将窗口带到前台并激活
        /// </summary>
        private static void BringWindowToFront(IntPtr hWnd)
        {
            // 如果窗口不可见，先显示它
            if (!IsWindowVisible(hWnd))
            {
                // A hidden window is shown without activation and is not also restored, because
                // the minimized check runs only for windows that are already visible.
                ShowWindow(hWnd, SW_SHOWNOACTIVATE);
            }
            // 如果窗口被最小化，恢复它
            else if (IsIconic(hWnd))
            {
                ShowWindow(hWnd, SW_RESTORE);
            }
            
            // 将窗口带到前台
            SetForegroundWindow(hWnd);
            
            // 临时将窗口置顶再取消，确保窗口可见（因为原应用可能是置顶窗口）
            // A window that was topmost already, as the ruler is, stays so.
            bool wasTopMost = (GetWindowLong(hWnd, GWL_EXSTYLE) & WS_EX_TOPMOST) != 0;
            // HWND_TOPMOST with NOSIZE and NOMOVE keeps position and size but lifts the window
            // above all others. Dropping back to HWND_NOTOPMOST then places it at the top of the
            // non-topmost windows.
            SetWindowPos(hWnd, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE);
            if (!wasTopMost)
                SetWindowPos(hWnd, HWND_NOTOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE);
        }
    }
}
