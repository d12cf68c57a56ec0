using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.CopyPaste
{
    /// <summary>
    /// A hidden window on the clipboard listener list. It raises TextCaptured on the thread that
    /// installed it whenever the clipboard holds new text.
    /// </summary>
    internal sealed class ClipboardMonitor : NativeWindow, IDisposable
    {
        private bool _installed;

        public event EventHandler<string> TextCaptured;

        public void Install()
        {
            if (_installed)
            {
                return;
            }

            if (Handle == IntPtr.Zero)
            {
                // Mono throws on a null Caption.
                CreateHandle(new CreateParams { Caption = string.Empty });
            }

            if (!NativeMethods.AddClipboardFormatListener(Handle))
            {
                throw new InvalidOperationException(string.Format(Properties.Resources.MonitorInstallFailed, Marshal.GetLastWin32Error()));
            }

            _installed = true;
        }

        public void Uninstall()
        {
            if (!_installed)
            {
                return;
            }

            NativeMethods.RemoveClipboardFormatListener(Handle);
            _installed = false;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == NativeMethods.WM_CLIPBOARDUPDATE && _installed)
            {
                string text = null;
                try
                {
                    if (Clipboard.ContainsText())
                    {
                        text = Clipboard.GetText();
                    }
                }
                catch (ExternalException)
                {
                    // Another program still holds the clipboard open; this copy is missed.
                }

                if (text != null)
                {
                    TextCaptured?.Invoke(this, text);
                }
            }

            base.WndProc(ref m);
        }

        public void Dispose()
        {
            Uninstall();
            if (Handle != IntPtr.Zero)
            {
                DestroyHandle();
            }
        }
    }
}
