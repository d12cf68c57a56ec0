using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.CopyPaste
{
    /// <summary>
    /// The history list shown at the pointer. Choosing an entry puts it on the clipboard and
    /// pastes it into the window that was in front before.
    /// </summary>
    internal sealed class HistoryPopupForm : Form
    {
        private const int MaxShownChars = 80;

        private readonly ClipboardHistoryService _history;
        private readonly ListBox _list;
        private readonly List<string> _entries = new List<string>();
        private IntPtr _previousForeground;

        public HistoryPopupForm(ClipboardHistoryService history)
        {
            _history = history;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(360, 300);
            Text = string.Empty;

            _list = new ListBox
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.White,
                IntegralHeight = false,
                Font = new Font("Microsoft YaHei UI", 9F)
            };
            _list.DoubleClick += (_, __) => ChooseSelected();
            _list.KeyDown += List_KeyDown;
            Controls.Add(_list);
            Deactivate += (_, __) => Hide();
        }

        public void ShowAtCursor(IntPtr previousForeground)
        {
            _previousForeground = previousForeground;
            _entries.Clear();
            _entries.AddRange(_history.Items);

            _list.BeginUpdate();
            _list.Items.Clear();
            foreach (var entry in _entries)
            {
                // One line per entry, so multi-line texts do not break the list.
                var line = entry.Replace("\r", " ").Replace("\n", " ").Replace("\t", " ");
                _list.Items.Add(line.Length > MaxShownChars ? line.Substring(0, MaxShownChars) + "…" : line);
            }

            if (_entries.Count == 0)
            {
                _list.Items.Add(Properties.Resources.PopupEmpty);
            }

            _list.SelectedIndex = 0;
            _list.EndUpdate();

            // Kept inside the working area of the screen under the pointer.
            var cursor = Cursor.Position;
            var area = Screen.FromPoint(cursor).WorkingArea;
            Location = new Point(
                Math.Max(area.Left, Math.Min(cursor.X, area.Right - Width)),
                Math.Max(area.Top, Math.Min(cursor.Y, area.Bottom - Height)));

            Show();
            // Activate alone may leave the keyboard with the other program after a hotkey.
            Activate();
            NativeMethods.SetForegroundWindow(Handle);
            _list.Focus();
        }

        private void List_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Hide();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                ChooseSelected();
                e.Handled = true;
            }
        }

        private void ChooseSelected()
        {
            var index = _list.SelectedIndex;
            if (index < 0 || index >= _entries.Count)
            {
                return;
            }

            Hide();
            // Not SetText: under Mono its DataObject marks the text formats serializable for the
            // whole process, and reading a later copy from a program that answers every format
            // (xclip) then throws in the monitor.
            Clipboard.SetDataObject(_entries[index]);
            // Ctrl+V goes to whichever window has the focus, so the previous one is brought back
            // first.
            NativeMethods.SetForegroundWindow(_previousForeground);
            NativeMethods.keybd_event(NativeMethods.VK_CONTROL, 0, 0, UIntPtr.Zero);
            NativeMethods.keybd_event(NativeMethods.VK_V, 0, 0, UIntPtr.Zero);
            NativeMethods.keybd_event(NativeMethods.VK_V, 0, NativeMethods.KEYEVENTF_KEYUP, UIntPtr.Zero);
            NativeMethods.keybd_event(NativeMethods.VK_CONTROL, 0, NativeMethods.KEYEVENTF_KEYUP, UIntPtr.Zero);
        }
    }
}
