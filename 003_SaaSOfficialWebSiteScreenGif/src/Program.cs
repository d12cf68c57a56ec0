using System;
using System.Threading;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ScreenGif
{
    internal static class Program
    {
        private const string MutexName = "SaaS.OfficialWebSite.ScreenGif.SingleInstance";

        [STAThread]
        private static void Main()
        {
            try
            {
                using (var mutex = new Mutex(true, MutexName, out bool createdNew))
                {
                    // A second copy would fight the first over the F9 hotkey, so it just leaves;
                    // the running one lives in the tray.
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
                MessageBox.Show("启动失败: " + ex, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
