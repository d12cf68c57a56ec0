/*
 * The hotkey is loaded from Settings and registered against the window handle once it exists.
 * WndProc turns WM_HOTKEY with this id into TakeScreenshot, as do the capture button and the tray
 * menu. Pressing a combination in the read-only box calls TrySetHotkey, which swaps the
 * registration and saves the setting only when the new one succeeds. TakeScreenshot hides the
 * window, captures the virtual screen and runs RegionSelectForm modally. The _exiting flag decides
 * whether a close hides the window or really ends it.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SaaS.OfficialWebSite.Screenshot.Properties;

namespace SaaS.OfficialWebSite.Screenshot
{
    /// <summary>
    /// The main window: the hotkey setting and the capture button. Closing it only hides it to
    /// the tray; the tray menu's exit ends the program.
    /// </summary>
    internal sealed class Form1 : Form
    {
        private readonly TextBox _hotkeyBox;
        private readonly Label _statusLabel;
        private readonly NotifyIcon _trayIcon;
        /// <summary>
        /// These two fields hold the registered combination. They change only after a successful
        /// registration, so they always match Settings.
        /// </summary>
        private HotkeyModifiers _modifiers;
        private Keys _key;
        /// <summary>
        /// Set only by ExitApplication. It lets OnFormClosing let a close through.
        /// </summary>
        private bool _exiting;
        /// <summary>
        /// True while a capture and its overlay are running.
        /// </summary>
        private bool _capturing;

        public Form1()
        {
            // Read before the controls are built so the box can show the saved combination.
            _modifiers = Settings.Default.HotkeyModifiers;
            _key = Settings.Default.HotkeyKey;

            Text = Resources.AppTitle;
            Icon = TrayIconHelper.CreateApplicationIcon();
            Font = ScreenshotTheme.CreateUiFont();
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(380, 160);

            var hotkeyLabel = new Label { Text = Resources.HotkeyLabel, Location = new Point(16, 22), AutoSize = true };
            // Read-only with shortcuts off, the box shows only text set by code, and keystrokes go
            // to KeyDown.
            _hotkeyBox = new TextBox
            {
                Location = new Point(130, 18),
                Width = 230,
                ReadOnly = true,
                ShortcutsEnabled = false,
                Text = NativeHotkey.ToDisplayString(_modifiers, _key)
            };
            _hotkeyBox.KeyDown += HotkeyBox_KeyDown;
            var hintLabel = new Label { Text = Resources.HotkeyHint, Location = new Point(130, 46), AutoSize = true, ForeColor = SystemColors.GrayText };
            var captureButton = new Button { Text = Resources.CaptureButton, Location = new Point(16, 76), Size = new Size(110, 34) };
            captureButton.Click += (s, e) => TakeScreenshot();
            _statusLabel = new Label { Location = new Point(16, 124), Size = new Size(350, 24) };
            Controls.AddRange(new Control[] { hotkeyLabel, _hotkeyBox, hintLabel, captureButton, _statusLabel });

            var trayMenu = new ContextMenuStrip();
            trayMenu.Items.Add(Resources.TrayCapture, null, (s, e) => TakeScreenshot());
            trayMenu.Items.Add(Resources.TrayShow, null, (s, e) => ShowMainWindow());
            trayMenu.Items.Add(Resources.TrayExit, null, (s, e) => ExitApplication());
            // The tray icon is visible from the start, so the program can still be reached after
            // the window hides.
            _trayIcon = new NotifyIcon
            {
                Icon = Icon,
                Text = Resources.AppTitle,
                ContextMenuStrip = trayMenu,
                Visible = true
            };
            _trayIcon.DoubleClick += (s, e) => ShowMainWindow();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Registration waits until a handle exists. On failure only the status label reports
            // it, and the saved setting is kept.
            if (!NativeHotkey.RegisterHotKey(Handle, NativeHotkey.HotkeyId, (uint)_modifiers, (uint)_key))
            {
                _statusLabel.Text = string.Format(Resources.HotkeyTaken, NativeHotkey.ToDisplayString(_modifiers, _key));
            }
        }

        protected override void WndProc(ref Message m)
        {
            // WParam carries the hotkey id. Other messages, or other ids, go on to the base
            // handler.
            if (m.Msg == NativeHotkey.WM_HOTKEY && m.WParam.ToInt32() == NativeHotkey.HotkeyId)
            {
                TakeScreenshot();
                return;
            }
            base.WndProc(ref m);
        }

        private void HotkeyBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Stops the keystroke from being typed as a character.
            e.SuppressKeyPress = true;
            // A modifier alone is the start of a combination; wait for the key itself.
            if (NativeHotkey.IsValidHotkeyKey(e.KeyCode))
            {
                TrySetHotkey(NativeHotkey.FromKeys(e.Modifiers), e.KeyCode);
            }
        }

        /// <summary>
        /// The old hotkey is released first, since one window id cannot hold two. If the new one
        /// is taken, the old one is registered again and stays the setting.
        /// </summary>
        internal bool TrySetHotkey(HotkeyModifiers modifiers, Keys key)
        {
            var display = NativeHotkey.ToDisplayString(modifiers, key);
            NativeHotkey.UnregisterHotKey(Handle, NativeHotkey.HotkeyId);
            var ok = NativeHotkey.RegisterHotKey(Handle, NativeHotkey.HotkeyId, (uint)modifiers, (uint)key);
            if (ok)
            {
                _modifiers = modifiers;
                _key = key;
                Settings.Default.HotkeyModifiers = modifiers;
                Settings.Default.HotkeyKey = key;
                Settings.Default.Save();
                _statusLabel.Text = string.Format(Resources.HotkeySaved, display);
            }
            else
            {
                NativeHotkey.RegisterHotKey(Handle, NativeHotkey.HotkeyId, (uint)_modifiers, (uint)_key);
                _statusLabel.Text = string.Format(Resources.HotkeyTaken, display);
            }
            // The box always shows the registered combination, so after a failure it goes back to
            // the old one.
            _hotkeyBox.Text = NativeHotkey.ToDisplayString(_modifiers, _key);
            return ok;
        }

        /// <summary>
        /// This window is hidden first so it is not in the capture. A hotkey pressed while the
        /// overlay is open is ignored.
        /// </summary>
        internal void TakeScreenshot()
        {
            if (_capturing)
            {
                return;
            }

            // Set before the try, so the finally block always clears it, even when capture throws.
            _capturing = true;
            // Only a window that was visible is hidden and shown again. One sitting in the tray
            // stays hidden.
            var wasVisible = Visible;
            try
            {
                if (wasVisible)
                {
                    Hide();
                    // Processes the hide before the sleep and capture.
                    Application.DoEvents();
                    // Gives the windows below time to repaint before the pixels are read.
                    Thread.Sleep(200);
                }

                var screen = ScreenCaptureHelper.CaptureVirtualScreen(out var bounds);
                using (var overlay = new RegionSelectForm(screen, bounds))
                {
                    // ShowDialog blocks until the overlay closes. Its modal loop still delivers
                    // WM_HOTKEY to this form, and the _capturing check turns that into a no-op.
                    overlay.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Any failure ends this capture with a message box; the finally block still
                // restores the window.
                MessageBox.Show(Resources.CaptureFailed + ex.Message, Resources.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                _capturing = false;
                if (wasVisible)
                {
                    Show();
                    // The overlay held the foreground; it is handed back, once this window is
                    // mapped again, so keys reach it.
                    Application.DoEvents();
                    NativeMethods.SetForegroundWindow(Handle);
                }
            }
        }

        private void ShowMainWindow()
        {
            Show();
            // Showing a minimised window leaves it minimised, so its state is restored before
            // Activate.
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            Activate();
        }

        private void ExitApplication()
        {
            // Without this flag, OnFormClosing would treat the close as a user close and only hide
            // the window.
            _exiting = true;
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only user closes are turned into hiding. Other reasons, such as Windows shutting
            // down or this flag being set, close the form.
            if (!_exiting && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Reading Handle would create a handle, so unregistering is skipped when none was
                // ever made.
                if (IsHandleCreated)
                {
                    NativeHotkey.UnregisterHotKey(Handle, NativeHotkey.HotkeyId);
                }
                // The icon is hidden before disposal so it leaves the notification area at once.
                _trayIcon.Visible = false;
                // The menu is not in Controls, so the form would not dispose it along with the
                // controls.
                _trayIcon.ContextMenuStrip?.Dispose();
                _trayIcon.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
