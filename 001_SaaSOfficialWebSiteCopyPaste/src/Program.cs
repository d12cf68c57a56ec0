/*
 * Starts the application as a single instance: a named mutex decides whether this process runs,
 * and the first process shows Form1 until its message loop ends. Any exception during startup or
 * the loop is shown in an error message box.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.CopyPaste
{
    internal static class Program
    {
        private const string MutexName = "SaaS.OfficialWebSite.CopyPaste.SingleInstance";

        /// <summary>
        /// 主应用程序入口点。
        /// </summary>
        [STAThread]
        private static void Main()
        {
            try
            {
                // createdNew is false when another process already holds the name; the using block
                // keeps the mutex for the whole run and releases it on exit.
                using (var mutex = new Mutex(true, MutexName, out bool createdNew))
                {
                    // A second copy would register the same hotkey and fail, so it just exits.
                    if (!createdNew)
                    {
                        return;
                    }

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Form1());
                }
            }
            catch (Exception ex)
            {
                // ex.ToString includes the type and stack trace, not only the message.
                MessageBox.Show($"启动失败: {ex}", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
