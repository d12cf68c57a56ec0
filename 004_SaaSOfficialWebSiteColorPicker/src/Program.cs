using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ColorPicker
{
    internal static class Program
    {
        private const string MutexName = "SaaS.OfficialWebSite.ColorPicker.SingleInstance";
        private const uint WM_SHOW_MAIN_WINDOW = 0x0464;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [STAThread]
        private static void Main()
        {
            try
            {
                using (var mutex = new Mutex(true, MutexName, out bool createdNew))
                {
                    if (!createdNew)
                    {
                        ShowExistingInstance();
                        return;
                    }

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Form1());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"启动失败: {ex}", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The running window may be hidden in the tray, so it is asked to show itself (Form1.WndProc)
        /// rather than being brought forward from here. Its title is in either language.
        /// </summary>
        private static void ShowExistingInstance()
        {
            foreach (string culture in new[] { "zh-CN", "en-US" })
            {
                string title = Properties.Resources.ResourceManager.GetString("AppTitle", new CultureInfo(culture));
                IntPtr hWnd = FindWindow(null, title);
                if (hWnd != IntPtr.Zero)
                {
                    PostMessage(hWnd, WM_SHOW_MAIN_WINDOW, IntPtr.Zero, IntPtr.Zero);
                    return;
                }
            }
        }
    }
}
