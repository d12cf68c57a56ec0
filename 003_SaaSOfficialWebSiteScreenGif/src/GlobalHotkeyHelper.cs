using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ScreenGif
{
    /// <summary>
    /// One system-wide hotkey (no modifiers) whose WM_HOTKEY is received by the owner's window.
    /// </summary>
    internal sealed class GlobalHotkeyHelper : NativeWindow, IDisposable
    {
        private const int WM_HOTKEY = 0x0312;
        private const int HotkeyId = 0x4701;
        private const int ErrorHotkeyAlreadyRegistered = 1409;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        private readonly Action _callback;
        private bool _registered;

        public GlobalHotkeyHelper(Form owner, Keys key, Action callback)
        {
            _callback = callback;
            AssignHandle(owner.Handle);
            if (!RegisterHotKey(Handle, HotkeyId, 0, (uint)(key & Keys.KeyCode)))
            {
                ReleaseHandle();
                // The key being taken by another program is the usual reason, so that code is
                // named here rather than read from the last error.
                throw new Win32Exception(ErrorHotkeyAlreadyRegistered);
            }
            _registered = true;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_HOTKEY && m.WParam.ToInt32() == HotkeyId)
            {
                _callback();
                return;
            }
            base.WndProc(ref m);
        }

        public void Dispose()
        {
            if (_registered)
            {
                UnregisterHotKey(Handle, HotkeyId);
                _registered = false;
            }
            ReleaseHandle();
        }
    }
}
