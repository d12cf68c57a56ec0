/*
 * Runs a tray-resident settings window that records clipboard text into a history and opens a
 * history popup when a global hotkey is pressed. Form1_Load wires the pieces: persisted history is
 * loaded and capped by the saved maximum, ClipboardMonitor feeds captured text into
 * ClipboardHistoryService, and GlobalHotkeyManager raises a request that Form1 queues onto
 * ShowHistoryPopup. Each change made in the window (hotkey, monitoring, maximum, language) is
 * saved to AppSettings at once and applied to the running services. A user close becomes a
 * minimize that hides the window to the tray, and the tray Exit item ends the process, after which
 * OnFormClosed releases the monitor, the hotkey and the tray icon.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.CopyPaste
{
    public class Form1 : Form
    {
        /// <summary>
        /// Settings are read once when the form is constructed and are saved back by each handler
        /// that changes a value.
        /// </summary>
        private readonly AppSettings _settings = AppSettings.Load();
        private readonly ClipboardHistoryService _history = new ClipboardHistoryService();
        /// <summary>
        /// Created in Form1_Load, so it is still null while designer defaults and loaded settings
        /// are first applied to the controls.
        /// </summary>
        private ClipboardMonitor _clipboardMonitor;
        private GlobalHotkeyManager _hotkeyManager;
        private HistoryPopupForm _popupForm;

        /// <summary>
        /// True between the Set Hotkey click and the next accepted or cancelled key press; while
        /// set, ProcessCmdKey takes every key for itself.
        /// </summary>
        private bool _capturingHotkey;
        /// <summary>
        /// Lets Form1_FormClosing tell an Exit from the tray menu apart from the user closing the
        /// window, which is only hidden.
        /// </summary>
        private bool _reallyExit;
        /// <summary>
        /// Set while the language combo box is refilled, because setting SelectedIndex raises
        /// SelectedIndexChanged and would otherwise call ApplyLanguage again from inside a language
        /// update.
        /// </summary>
        private bool _initializingLanguage;

        public Form1()
        {
            // 初始化语言管理器
            LanguageManager.Initialize();
            
            InitializeComponent();
            // The same generated icon is used for the window and the tray entry.
            Icon = TrayIconHelper.CreateApplicationIcon();
            notifyIcon.Icon = Icon;
            
            // 订阅语言变更事件
            LanguageManager.LanguageChanged += LanguageManager_LanguageChanged;
        }

        private void LanguageManager_LanguageChanged(object sender, EventArgs e)
        {
            // LanguageManager.LanguageChanged is a static event that may fire on another thread,
            // so the update is queued onto the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() => UpdateUILanguage()));
            }
            else
            {
                UpdateUILanguage();
            }
        }

        private void InitializeLanguageComboBox()
        {
            _initializingLanguage = true;
            cboLanguage.Items.Clear();
            cboLanguage.Items.Add(Properties.Resources.LanguageChinese);
            cboLanguage.Items.Add(Properties.Resources.LanguageEnglish);
            // Item order must match the LanguageManager.Language values: index 0 is Chinese and
            // index 1 English, since the index is cast straight to the enum.
            cboLanguage.SelectedIndex = (int)LanguageManager.CurrentLanguage;
            _initializingLanguage = false;
        }

        private void UpdateUILanguage()
        {
            // 更新窗体标题
            this.Text = Properties.Resources.AppTitle;
            
            // 更新标签
            lblHotkey.Text = Properties.Resources.LblHotkey;
            btnSetHotkey.Text = Properties.Resources.BtnSetHotkey;
            chkMonitor.Text = Properties.Resources.ChkMonitor;
            lblMaxHistory.Text = Properties.Resources.LblMaxHistory;
            btnClearHistory.Text = Properties.Resources.BtnClearHistory;
            btnShowHistory.Text = Properties.Resources.BtnShowHistory;
            lblLanguage.Text = Properties.Resources.LblLanguage;
            
            // 更新托盘菜单
            notifyIcon.Text = Properties.Resources.NotifyIconText;
            // Built from txtHotkey, so it shows the hotkey currently displayed, for example a menu
            // text followed by " (Ctrl+1)".
            menuShowHistory.Text = Properties.Resources.MenuShowHistory + " (" + txtHotkey.Text + ")";
            menuShowSettings.Text = Properties.Resources.MenuShowSettings;
            menuAbout.Text = Properties.Resources.MenuAbout;
            menuExit.Text = Properties.Resources.MenuExit;
            
            // 更新状态栏（如果状态是"运行中"）
            if (lblStatus.ForeColor == Color.Green && lblStatus.Text.Contains("运行中"))
            {
                lblStatus.Text = Properties.Resources.LblStatus;
            }
            
            // 更新历史记录计数（不改变内容）
            UpdateCountLabel();
            
            // 更新语言选项
            _initializingLanguage = true;
            // Rebuilt so the language names appear in the new language; the flag keeps the
            // SelectedIndex change from re-entering cboLanguage_SelectedIndexChanged.
            cboLanguage.Items.Clear();
            cboLanguage.Items.Add(Properties.Resources.LanguageChinese);
            cboLanguage.Items.Add(Properties.Resources.LanguageEnglish);
            cboLanguage.SelectedIndex = (int)LanguageManager.CurrentLanguage;
            _initializingLanguage = false;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // 初始化语言
            InitializeLanguageComboBox();
            UpdateUILanguage();
            
            _history.LoadPersisted();
            // Configure applies the saved cap after the persisted items are loaded.
            _history.Configure(_settings.MaxHistoryItems);
            // Subscribed after the load, so the label is refreshed once at the end of this method
            // instead of by the load itself.
            _history.HistoryChanged += (_, __) => UpdateCountLabel();

            txtHotkey.Text = _settings.GetHotkeyDisplayText();
            menuShowHistory.Text = Properties.Resources.MenuShowHistory + " (" + txtHotkey.Text + ")";
            // If the saved value is false this raises chkMonitor_CheckedChanged while
            // _clipboardMonitor is still null, which saves the value and returns early.
            chkMonitor.Checked = _settings.MonitorClipboard;
            // Clamps into the designer range 10..1000; a saved 5 becomes 10 and a saved 5000
            // becomes 1000, and if this differs from the designer value 200,
            // numMaxHistory_ValueChanged saves the clamped value.
            numMaxHistory.Value = Math.Max(numMaxHistory.Minimum, Math.Min(numMaxHistory.Maximum, _settings.MaxHistoryItems));

            _clipboardMonitor = new ClipboardMonitor();
            _clipboardMonitor.TextCaptured += OnTextCaptured;
            _hotkeyManager = new GlobalHotkeyManager();
            // BeginInvoke queues the popup so it opens after the hotkey message has been handled.
            _hotkeyManager.ShowHistoryRequested += (_, __) => BeginInvoke(new Action(ShowHistoryPopup));

            // A failure here, such as a hotkey already in use, is shown in red in the status label
            // instead of stopping startup.
            try
            {
                if (_settings.MonitorClipboard)
                {
                    _clipboardMonitor.Install();
                }

                _hotkeyManager.Register(_settings.HotkeyModifiers, _settings.HotkeyVirtualKey);
            }
            catch (Exception ex)
            {
                lblStatus.ForeColor = Color.Red;
                lblStatus.Text = $"启动异常: {ex.Message}";
            }

            UpdateCountLabel();
            // Hides the window to the tray at once if it starts minimized.
            Form1_Resize(this, EventArgs.Empty);
        }

        private void OnTextCaptured(object sender, string text)
        {
            if (InvokeRequired)
            {
                // Re-enters this method on the UI thread, where the history and its HistoryChanged
                // handler update controls.
                BeginInvoke(new Action<object, string>(OnTextCaptured), sender, text);
                return;
            }

            _history.TryAdd(text, false);
        }

        private void ShowHistoryPopup()
        {
            // Read before the popup is created or shown, so it still names the window that was
            // active when the popup was requested.
            var foreground = NativeMethods.GetForegroundWindow();
            // One popup instance is reused and is created again only after it has been disposed.
            if (_popupForm == null || _popupForm.IsDisposed)
            {
                _popupForm = new HistoryPopupForm(_history);
            }

            _popupForm.ShowAtCursor(foreground);
        }

        private void UpdateCountLabel()
        {
            // LblCount is a format string with {0} the current count and {1} the cap, for example
            // 12 and 200.
            lblCount.Text = string.Format(Properties.Resources.LblCount, _history.Count, _settings.MaxHistoryItems);
        }

        private void btnSetHotkey_Click(object sender, EventArgs e)
        {
            _capturingHotkey = true;
            txtHotkey.Text = Properties.Resources.HotkeyPrompt;
            txtHotkey.Focus();
            lblStatus.Text = Properties.Resources.CapturingHotkey;
            lblStatus.ForeColor = Color.DarkOrange;
        }

        /// <summary>
        /// Overridden so key combinations reach the form before the focused control handles them
        /// while a hotkey is being captured.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (_capturingHotkey)
            {
                if ((keyData & Keys.KeyCode) == Keys.Escape)
                {
                    _capturingHotkey = false;
                    txtHotkey.Text = _settings.GetHotkeyDisplayText();
                    lblStatus.ForeColor = Color.Green;
                    lblStatus.Text = Properties.Resources.CancelledHotkey;
                    return true;
                }

                // An invalid combination shows the error and leaves capture on, so the user can
                // press another combination.
                if (!HotkeyHelper.IsValidHotkey(keyData, out var error))
                {
                    lblStatus.Text = error;
                    return true;
                }

                var modifiers = HotkeyHelper.FromKeyEvent(keyData, out var virtualKey);
                try
                {
                    // Registered before the settings are saved, so a combination that cannot be
                    // registered is never persisted.
                    _hotkeyManager.Register(modifiers, virtualKey);
                    _settings.HotkeyModifiers = modifiers;
                    _settings.HotkeyVirtualKey = virtualKey;
                    _settings.Save();
                    txtHotkey.Text = _settings.GetHotkeyDisplayText();
                    menuShowHistory.Text = Properties.Resources.MenuShowHistory + " (" + txtHotkey.Text + ")";
                    lblStatus.ForeColor = Color.Green;
                    lblStatus.Text = $"{Properties.Resources.HotkeyUpdated} {txtHotkey.Text}";
                }
                catch (Exception ex)
                {
                    // Register unregisters the previous hotkey before trying the new one, so a
                    // failure would leave no hotkey; this restores the saved one and ignores a
                    // second failure.
                    try { _hotkeyManager.Register(_settings.HotkeyModifiers, _settings.HotkeyVirtualKey); } catch { }
                    lblStatus.ForeColor = Color.Red;
                    lblStatus.Text = ex.Message;
                    txtHotkey.Text = _settings.GetHotkeyDisplayText();
                }
                finally
                {
                    _capturingHotkey = false;
                }

                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void chkMonitor_CheckedChanged(object sender, EventArgs e)
        {
            _settings.MonitorClipboard = chkMonitor.Checked;
            _settings.Save();

            // Guards the calls made while Form1_Load assigns the saved value, before the monitor
            // exists; the setting is still saved.
            if (_clipboardMonitor == null)
            {
                return;
            }

            try
            {
                if (chkMonitor.Checked)
                {
                    _clipboardMonitor.Install();
                }
                else
                {
                    _clipboardMonitor.Uninstall();
                }

                lblStatus.ForeColor = Color.Green;
                lblStatus.Text = chkMonitor.Checked ? Properties.Resources.MonitorEnabled : Properties.Resources.MonitorDisabled;
            }
            catch (Exception ex)
            {
                lblStatus.ForeColor = Color.Red;
                lblStatus.Text = ex.Message;
            }
        }

        private void numMaxHistory_ValueChanged(object sender, EventArgs e)
        {
            // The control's 10..1000 range keeps the value within int.
            var value = (int)numMaxHistory.Value;
            _settings.MaxHistoryItems = value;
            _settings.Save();
            // Applies the new cap to the running history, then the label shows it.
            _history.Configure(value);
            UpdateCountLabel();
        }

        private void btnClearHistory_Click(object sender, EventArgs e)
        {
            var confirm = MessageBox.Show(Properties.Resources.ConfirmClearMessage, Properties.Resources.ConfirmClearTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Anything but Yes, including closing the dialog, leaves the history unchanged.
            if (confirm != DialogResult.Yes)
            {
                return;
            }

            _history.Clear();
            UpdateCountLabel();
        }

        private void btnShowHistory_Click(object sender, EventArgs e)
        {
            ShowHistoryPopup();
        }

        private void cboLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializingLanguage) return;
            // The new language reaches this form through LanguageChanged, which calls
            // UpdateUILanguage.
            LanguageManager.ApplyLanguage((LanguageManager.Language)cboLanguage.SelectedIndex);
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            // Minimizing hides the window from the taskbar and leaves the tray icon as the way
            // back, shown with a 2000 ms balloon that names the hotkey.
            if (WindowState == FormWindowState.Minimized)
            {
                Hide();
                notifyIcon.Visible = true;
                notifyIcon.ShowBalloonTip(2000, Properties.Resources.TrayTitle, string.Format(Properties.Resources.TrayBalloon, txtHotkey.Text), ToolTipIcon.Info);
            }
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is cancelled; it becomes a minimize, which raises Resize and hides
            // the window, while Exit or system closes go through.
            if (!_reallyExit && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                WindowState = FormWindowState.Minimized;
            }
        }

        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            ShowMainWindow();
        }

        private void menuShowSettings_Click(object sender, EventArgs e)
        {
            ShowMainWindow();
        }

        private void menuAbout_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://clip-tool.example/Copy_zh-CN.html");
        }

        private void menuExit_Click(object sender, EventArgs e)
        {
            _reallyExit = true;
            // _reallyExit is set first so Form1_FormClosing lets this close through.
            System.Windows.Forms.Application.Exit();
        }

        private void ShowMainWindow()
        {
            Show();
            // Normal state is restored after Show, because a hidden window still has the Minimized
            // state from Form1_Resize.
            WindowState = FormWindowState.Normal;
            Activate();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The static event would otherwise keep a reference to this closed form and call into
            // it on later language changes.
            LanguageManager.LanguageChanged -= LanguageManager_LanguageChanged;
            _clipboardMonitor?.Dispose();
            _hotkeyManager?.Dispose();
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
            base.OnFormClosed(e);
        }

        private IContainer components = null;

        /// <summary>
        /// Disposes the designer container, which owns the tray icon and its context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblHotkey = new System.Windows.Forms.Label();
            this.txtHotkey = new System.Windows.Forms.TextBox();
            this.btnSetHotkey = new System.Windows.Forms.Button();
            this.chkMonitor = new System.Windows.Forms.CheckBox();
            this.lblMaxHistory = new System.Windows.Forms.Label();
            this.numMaxHistory = new System.Windows.Forms.NumericUpDown();
            this.btnClearHistory = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblCount = new System.Windows.Forms.Label();
            this.btnShowHistory = new System.Windows.Forms.Button();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuShowHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.menuShowSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cboLanguage = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxHistory)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblHotkey
            // 
            this.lblHotkey.AutoSize = true;
            this.lblHotkey.Location = new System.Drawing.Point(20, 20);
            this.lblHotkey.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.lblHotkey.Name = "lblHotkey";
            this.lblHotkey.Size = new System.Drawing.Size(127, 15);
            this.lblHotkey.TabIndex = 0;
            // 
            // txtHotkey
            // 
            this.txtHotkey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHotkey.Location = new System.Drawing.Point(135, 16);
            this.txtHotkey.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.txtHotkey.Name = "txtHotkey";
            this.txtHotkey.ReadOnly = true;
            this.txtHotkey.Size = new System.Drawing.Size(120, 22);
            this.txtHotkey.TabIndex = 1;
            this.txtHotkey.Text = "Ctrl+1";
            this.txtHotkey.BackColor = System.Drawing.Color.White;
            this.txtHotkey.ForeColor = System.Drawing.Color.FromArgb(33, 37, 41);
            // 
            // btnSetHotkey
            // 
            this.btnSetHotkey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSetHotkey.Location = new System.Drawing.Point(260, 13);
            this.btnSetHotkey.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.btnSetHotkey.Name = "btnSetHotkey";
            this.btnSetHotkey.Size = new System.Drawing.Size(100, 26);
            this.btnSetHotkey.TabIndex = 2;
            this.btnSetHotkey.UseVisualStyleBackColor = true;
            this.btnSetHotkey.BackColor = System.Drawing.Color.White;
            this.btnSetHotkey.ForeColor = System.Drawing.Color.FromArgb(52, 131, 235);
            this.btnSetHotkey.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(52, 131, 235);
            this.btnSetHotkey.FlatAppearance.BorderSize = 1;
            this.btnSetHotkey.Click += new System.EventHandler(this.btnSetHotkey_Click);
            // 
            // chkMonitor
            // 
            this.chkMonitor.AutoSize = true;
            this.chkMonitor.Checked = true;
            this.chkMonitor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMonitor.Location = new System.Drawing.Point(20, 52);
            this.chkMonitor.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.chkMonitor.Name = "chkMonitor";
            this.chkMonitor.Size = new System.Drawing.Size(340, 19);
            this.chkMonitor.TabIndex = 3;
            this.chkMonitor.UseVisualStyleBackColor = true;
            this.chkMonitor.CheckedChanged += new System.EventHandler(this.chkMonitor_CheckedChanged);
            // 
            // lblMaxHistory
            // 
            this.lblMaxHistory.AutoSize = true;
            this.lblMaxHistory.Location = new System.Drawing.Point(20, 84);
            this.lblMaxHistory.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.lblMaxHistory.Name = "lblMaxHistory";
            this.lblMaxHistory.Size = new System.Drawing.Size(112, 15);
            this.lblMaxHistory.TabIndex = 4;
            // 
            // numMaxHistory
            // 
            this.numMaxHistory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numMaxHistory.Location = new System.Drawing.Point(135, 80);
            this.numMaxHistory.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.numMaxHistory.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numMaxHistory.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numMaxHistory.Name = "numMaxHistory";
            this.numMaxHistory.Size = new System.Drawing.Size(90, 22);
            this.numMaxHistory.TabIndex = 5;
            this.numMaxHistory.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.numMaxHistory.BackColor = System.Drawing.Color.White;
            this.numMaxHistory.ValueChanged += new System.EventHandler(this.numMaxHistory_ValueChanged);
            // 
            // btnClearHistory
            // 
            this.btnClearHistory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClearHistory.Location = new System.Drawing.Point(230, 77);
            this.btnClearHistory.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.btnClearHistory.Name = "btnClearHistory";
            this.btnClearHistory.Size = new System.Drawing.Size(95, 26);
            this.btnClearHistory.TabIndex = 6;
            this.btnClearHistory.UseVisualStyleBackColor = true;
            this.btnClearHistory.BackColor = System.Drawing.Color.White;
            this.btnClearHistory.ForeColor = System.Drawing.Color.FromArgb(220, 53, 69);
            this.btnClearHistory.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(220, 53, 69);
            this.btnClearHistory.FlatAppearance.BorderSize = 1;
            this.btnClearHistory.Click += new System.EventHandler(this.btnClearHistory_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.ForeColor = System.Drawing.Color.Green;
            this.lblStatus.Text = "运行中";
            this.lblStatus.Location = new System.Drawing.Point(20, 116);
            this.lblStatus.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(187, 15);
            this.lblStatus.TabIndex = 7;
            // 
            // lblCount
            // 
            this.lblCount.AutoSize = true;
            this.lblCount.Location = new System.Drawing.Point(20, 148);
            this.lblCount.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(90, 15);
            this.lblCount.TabIndex = 8;
            // 
            // btnShowHistory
            // 
            this.btnShowHistory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnShowHistory.Location = new System.Drawing.Point(260, 145);
            this.btnShowHistory.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.btnShowHistory.Name = "btnShowHistory";
            this.btnShowHistory.Size = new System.Drawing.Size(100, 26);
            this.btnShowHistory.TabIndex = 9;
            this.btnShowHistory.UseVisualStyleBackColor = true;
            this.btnShowHistory.BackColor = System.Drawing.Color.FromArgb(52, 131, 235);
            this.btnShowHistory.ForeColor = System.Drawing.Color.White;
            this.btnShowHistory.FlatAppearance.BorderSize = 0;
            this.btnShowHistory.Click += new System.EventHandler(this.btnShowHistory_Click);
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.contextMenuStrip;
            this.notifyIcon.Text = "剪贴宝";
            this.notifyIcon.Visible = true;
            this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuShowHistory,
            this.menuShowSettings,
            this.menuAbout,
            this.toolStripSeparator1,
            this.menuExit});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(139, 82);
            // 
            // menuShowHistory
            // 
            this.menuShowHistory.Name = "menuShowHistory";
            this.menuShowHistory.Size = new System.Drawing.Size(138, 24);
            this.menuShowHistory.Text = "历史记录 (Ctrl+1)";
            this.menuShowHistory.Click += new System.EventHandler(this.btnShowHistory_Click);
            // 
            // menuShowSettings
            // 
            this.menuShowSettings.Name = "menuShowSettings";
            this.menuShowSettings.Size = new System.Drawing.Size(138, 24);
            this.menuShowSettings.Text = "设置";
            this.menuShowSettings.Click += new System.EventHandler(this.menuShowSettings_Click);
            // 
            // menuAbout
            // 
            this.menuAbout.Name = "menuAbout";
            this.menuAbout.Size = new System.Drawing.Size(138, 24);
            this.menuAbout.Text = "官方网站";
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(135, 6);
            // 
            // menuExit
            // 
            this.menuExit.Name = "menuExit";
            this.menuExit.Size = new System.Drawing.Size(138, 24);
            this.menuExit.Text = "退出";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // lblLanguage
            // 
            this.lblLanguage.AutoSize = true;
            this.lblLanguage.Location = new System.Drawing.Point(20, 180);
            this.lblLanguage.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(52, 15);
            this.lblLanguage.TabIndex = 10;
            // 
            // cboLanguage
            // 
            this.cboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLanguage.FormattingEnabled = true;
            this.cboLanguage.Location = new System.Drawing.Point(80, 176);
            this.cboLanguage.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.cboLanguage.Name = "cboLanguage";
            this.cboLanguage.Size = new System.Drawing.Size(110, 22);
            this.cboLanguage.TabIndex = 11;
            this.cboLanguage.SelectedIndexChanged += new System.EventHandler(this.cboLanguage_SelectedIndexChanged);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(380, 215);
            this.Controls.Add(this.cboLanguage);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.btnShowHistory);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnClearHistory);
            this.Controls.Add(this.numMaxHistory);
            this.Controls.Add(this.lblMaxHistory);
            this.Controls.Add(this.chkMonitor);
            this.Controls.Add(this.btnSetHotkey);
            this.Controls.Add(this.txtHotkey);
            this.Controls.Add(this.lblHotkey);
            this.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "剪贴宝";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.numMaxHistory)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblHotkey;
        private System.Windows.Forms.TextBox txtHotkey;
        private System.Windows.Forms.Button btnSetHotkey;
        private System.Windows.Forms.CheckBox chkMonitor;
        private System.Windows.Forms.Label lblMaxHistory;
        private System.Windows.Forms.NumericUpDown numMaxHistory;
        private System.Windows.Forms.Button btnClearHistory;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.Button btnShowHistory;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuShowHistory;
        private System.Windows.Forms.ToolStripMenuItem menuShowSettings;
        private System.Windows.Forms.ToolStripMenuItem menuAbout;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuExit;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.ComboBox cboLanguage;
    }

    /// <summary>
    /// Owns a hidden message-only handle on which one global hotkey is registered under the fixed
    /// id 9001; WM_HOTKEY messages with that id raise ShowHistoryRequested, and each Register
    /// replaces the previous hotkey.
    /// </summary>
    internal sealed class GlobalHotkeyManager : NativeWindow, IDisposable
    {
        private const int HotkeyId = 9001;
        private const int WM_HOTKEY = 0x0312;

        public event EventHandler ShowHistoryRequested;

        private uint _modifiers;
        private uint _virtualKey;
        /// <summary>
        /// Tracks whether RegisterHotKey succeeded, so Unregister acts only on a live registration.
        /// </summary>
        private bool _registered;

        public void Register(uint modifiers, uint virtualKey)
        {
            // Drops any earlier hotkey first; if the new registration then fails, none remains
            // registered.
            Unregister();
            _modifiers = modifiers;
            _virtualKey = virtualKey;

            // The handle is created on the first Register and reused afterwards, since the hotkey
            // messages are posted to it.
            if (Handle == IntPtr.Zero)
            {
                CreateHandle(new CreateParams { Caption = string.Empty });
            }

            // Failure leaves _registered false and throws with the Win32 error code, which Form1
            // shows in its status label.
            if (!NativeMethods.RegisterHotKey(Handle, HotkeyId, _modifiers, _virtualKey))
            {
                var error = Marshal.GetLastWin32Error();
                throw new InvalidOperationException($"注册全局快捷键失败（可能已被占用），错误码: {error}");
            }

            _registered = true;
        }

        public void Unregister()
        {
            if (!_registered)
            {
                return;
            }

            NativeMethods.UnregisterHotKey(Handle, HotkeyId);
            _registered = false;
        }

        protected override void WndProc(ref Message m)
        {
            // WParam carries the id passed to RegisterHotKey, so other hotkey ids are ignored
            // here.
            if (m.Msg == WM_HOTKEY && m.WParam.ToInt32() == HotkeyId)
            {
                ShowHistoryRequested?.Invoke(this, EventArgs.Empty);
            }

            base.WndProc(ref m);
        }

        public void Dispose()
        {
            // The hotkey is removed before the handle it was registered on is destroyed.
            Unregister();
            if (Handle != IntPtr.Zero)
            {
                DestroyHandle();
            }
        }
    }
}
