namespace SaaS.OfficialWebSite.ScreenGif
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpArea;
        private System.Windows.Forms.RadioButton rbVirtualDesktop;
        private System.Windows.Forms.RadioButton rbSingleMonitor;
        private System.Windows.Forms.ComboBox cmbMonitor;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.RadioButton rbRegion;
        private System.Windows.Forms.CheckBox chkIncludeTaskbar;
        private System.Windows.Forms.Button btnSelectRegion;
        private System.Windows.Forms.Label lblRegionInfo;
        private System.Windows.Forms.GroupBox grpSettings;
        private System.Windows.Forms.Label lblFps;
        private System.Windows.Forms.NumericUpDown numFps;
        private System.Windows.Forms.Label lblMaxSeconds;
        private System.Windows.Forms.NumericUpDown numMaxSeconds;
        private System.Windows.Forms.CheckBox chkIncludeCursor;
        private System.Windows.Forms.CheckBox chkMinimizeOnRecord;
        private System.Windows.Forms.GroupBox grpOutput;
        private System.Windows.Forms.TextBox txtOutputPath;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnOpenFolder;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox preview;
        private System.Windows.Forms.Timer captureTimer;
        private System.Windows.Forms.NotifyIcon trayIcon;
        private System.Windows.Forms.ContextMenuStrip trayMenu;
        private System.Windows.Forms.ToolStripMenuItem trayMenuShow;
        private System.Windows.Forms.ToolStripMenuItem trayMenuToggle;
        private System.Windows.Forms.ToolStripSeparator trayMenuSep;
        private System.Windows.Forms.ToolStripMenuItem trayMenuAbout;
        private System.Windows.Forms.ToolStripMenuItem trayMenuExit;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.trayMenuShow = new System.Windows.Forms.ToolStripMenuItem();
            this.trayMenuToggle = new System.Windows.Forms.ToolStripMenuItem();
            this.trayMenuSep = new System.Windows.Forms.ToolStripSeparator();
            this.trayMenuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.trayMenuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.grpArea = new System.Windows.Forms.GroupBox();
            this.rbVirtualDesktop = new System.Windows.Forms.RadioButton();
            this.rbSingleMonitor = new System.Windows.Forms.RadioButton();
            this.cmbMonitor = new System.Windows.Forms.ComboBox();
            this.rbRegion = new System.Windows.Forms.RadioButton();
            this.btnSelectRegion = new System.Windows.Forms.Button();
            this.lblRegionInfo = new System.Windows.Forms.Label();
            this.chkIncludeTaskbar = new System.Windows.Forms.CheckBox();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.lblFps = new System.Windows.Forms.Label();
            this.numFps = new System.Windows.Forms.NumericUpDown();
            this.lblMaxSeconds = new System.Windows.Forms.Label();
            this.numMaxSeconds = new System.Windows.Forms.NumericUpDown();
            this.chkIncludeCursor = new System.Windows.Forms.CheckBox();
            this.chkMinimizeOnRecord = new System.Windows.Forms.CheckBox();
            this.grpOutput = new System.Windows.Forms.GroupBox();
            this.txtOutputPath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnOpenFolder = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.preview = new System.Windows.Forms.PictureBox();
            this.captureTimer = new System.Windows.Forms.Timer(this.components);
            this.lblLoading = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.trayMenu.SuspendLayout();
            this.grpArea.SuspendLayout();
            this.grpSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxSeconds)).BeginInit();
            this.grpOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.preview)).BeginInit();
            this.SuspendLayout();
            // 
            // trayIcon
            // 
            this.trayIcon.ContextMenuStrip = this.trayMenu;
            this.trayIcon.Text = "桌面 GIF 录制";
            this.trayIcon.Visible = true;
            // 
            // trayMenu
            // 
            this.trayMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.trayMenuShow,
            this.trayMenuToggle,
            this.trayMenuSep,
            this.trayMenuAbout,
            this.trayMenuExit});
            this.trayMenu.Name = "trayMenu";
            this.trayMenu.Size = new System.Drawing.Size(170, 106);
            // 
            // trayMenuShow
            // 
            this.trayMenuShow.Name = "trayMenuShow";
            this.trayMenuShow.Size = new System.Drawing.Size(169, 24);
            this.trayMenuShow.Text = "显示主窗口";
            // 
            // trayMenuToggle
            // 
            this.trayMenuToggle.Name = "trayMenuToggle";
            this.trayMenuToggle.Size = new System.Drawing.Size(169, 24);
            this.trayMenuToggle.Text = "开始录制 (F9)";
            // 
            // trayMenuSep
            // 
            this.trayMenuSep.Name = "trayMenuSep";
            this.trayMenuSep.Size = new System.Drawing.Size(166, 6);
            // 
            // trayMenuExit
            // 
            this.trayMenuExit.Name = "trayMenuExit";
            this.trayMenuExit.Size = new System.Drawing.Size(169, 24);
            this.trayMenuExit.Text = "退出";
            // 
            // trayMenuAbout
            // 
            this.trayMenuAbout.Name = "trayMenuAbout";
            this.trayMenuAbout.Size = new System.Drawing.Size(169, 24);
            this.trayMenuAbout.Text = "关于我们";
            // 
            // grpArea
            // 
            this.grpArea.BackColor = System.Drawing.Color.White;
            this.grpArea.Controls.Add(this.rbVirtualDesktop);
            this.grpArea.Controls.Add(this.rbSingleMonitor);
            this.grpArea.Controls.Add(this.cmbMonitor);
            this.grpArea.Controls.Add(this.rbRegion);
            this.grpArea.Controls.Add(this.btnSelectRegion);
            this.grpArea.Controls.Add(this.lblRegionInfo);
            this.grpArea.Controls.Add(this.chkIncludeTaskbar);
            this.grpArea.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.grpArea.ForeColor = System.Drawing.Color.FromArgb(33, 33, 33);
            this.grpArea.Location = new System.Drawing.Point(16, 15);
            this.grpArea.Margin = new System.Windows.Forms.Padding(4);
            this.grpArea.Name = "grpArea";
            this.grpArea.Padding = new System.Windows.Forms.Padding(20, 20, 20, 16);
            this.grpArea.Size = new System.Drawing.Size(613, 175);
            this.grpArea.TabIndex = 0;
            this.grpArea.TabStop = false;
            this.grpArea.Text = "录制区域";
            // 
            // rbVirtualDesktop
            // 
            this.rbVirtualDesktop.AutoSize = true;
            this.rbVirtualDesktop.Checked = true;
            this.rbVirtualDesktop.Location = new System.Drawing.Point(21, 32);
            this.rbVirtualDesktop.Margin = new System.Windows.Forms.Padding(4);
            this.rbVirtualDesktop.Name = "rbVirtualDesktop";
            this.rbVirtualDesktop.Size = new System.Drawing.Size(157, 25);
            this.rbVirtualDesktop.TabIndex = 0;
            this.rbVirtualDesktop.TabStop = true;
            this.rbVirtualDesktop.Text = "全部显示器合并";
            this.rbVirtualDesktop.UseVisualStyleBackColor = true;
            this.rbVirtualDesktop.CheckedChanged += new System.EventHandler(this.AreaModeChanged);
            // 
            // rbSingleMonitor
            // 
            this.rbSingleMonitor.AutoSize = true;
            this.rbSingleMonitor.Location = new System.Drawing.Point(21, 68);
            this.rbSingleMonitor.Margin = new System.Windows.Forms.Padding(4);
            this.rbSingleMonitor.Name = "rbSingleMonitor";
            this.rbSingleMonitor.Size = new System.Drawing.Size(121, 25);
            this.rbSingleMonitor.TabIndex = 1;
            this.rbSingleMonitor.Text = "单个显示器";
            this.rbSingleMonitor.UseVisualStyleBackColor = true;
            this.rbSingleMonitor.CheckedChanged += new System.EventHandler(this.AreaModeChanged);
            // 
            // cmbMonitor
            // 
            this.cmbMonitor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMonitor.Enabled = false;
            this.cmbMonitor.FormattingEnabled = true;
            this.cmbMonitor.Location = new System.Drawing.Point(147, 66);
            this.cmbMonitor.Margin = new System.Windows.Forms.Padding(4);
            this.cmbMonitor.Name = "cmbMonitor";
            this.cmbMonitor.Size = new System.Drawing.Size(447, 29);
            this.cmbMonitor.TabIndex = 2;
            this.cmbMonitor.SelectedIndexChanged += new System.EventHandler(this.cmbMonitor_SelectedIndexChanged);
            // 
            // rbRegion
            // 
            this.rbRegion.AutoSize = true;
            this.rbRegion.Location = new System.Drawing.Point(21, 105);
            this.rbRegion.Margin = new System.Windows.Forms.Padding(4);
            this.rbRegion.Name = "rbRegion";
            this.rbRegion.Size = new System.Drawing.Size(103, 25);
            this.rbRegion.TabIndex = 3;
            this.rbRegion.Text = "自定义区";
            this.rbRegion.UseVisualStyleBackColor = true;
            this.rbRegion.CheckedChanged += new System.EventHandler(this.AreaModeChanged);
            // 
            // btnSelectRegion
            // 
            this.btnSelectRegion.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.btnSelectRegion.Enabled = false;
            this.btnSelectRegion.FlatAppearance.BorderSize = 0;
            this.btnSelectRegion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectRegion.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.btnSelectRegion.Location = new System.Drawing.Point(147, 102);
            this.btnSelectRegion.Margin = new System.Windows.Forms.Padding(4);
            this.btnSelectRegion.Name = "btnSelectRegion";
            this.btnSelectRegion.Size = new System.Drawing.Size(120, 31);
            this.btnSelectRegion.TabIndex = 4;
            this.btnSelectRegion.Text = "框选区域...";
            this.btnSelectRegion.UseVisualStyleBackColor = false;
            this.btnSelectRegion.Click += new System.EventHandler(this.btnSelectRegion_Click);
            // 
            // lblRegionInfo
            // 
            this.lblRegionInfo.AutoEllipsis = true;
            this.lblRegionInfo.Location = new System.Drawing.Point(302, 107);
            this.lblRegionInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRegionInfo.Name = "lblRegionInfo";
            this.lblRegionInfo.Size = new System.Drawing.Size(291, 24);
            this.lblRegionInfo.TabIndex = 5;
            this.lblRegionInfo.Text = "当前：";
            // 
            // chkIncludeTaskbar
            // 
            this.chkIncludeTaskbar.AutoSize = true;
            this.chkIncludeTaskbar.Checked = true;
            this.chkIncludeTaskbar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeTaskbar.Location = new System.Drawing.Point(21, 137);
            this.chkIncludeTaskbar.Margin = new System.Windows.Forms.Padding(4);
            this.chkIncludeTaskbar.Name = "chkIncludeTaskbar";
            this.chkIncludeTaskbar.Size = new System.Drawing.Size(122, 25);
            this.chkIncludeTaskbar.TabIndex = 6;
            this.chkIncludeTaskbar.Text = "包含任务栏";
            this.chkIncludeTaskbar.UseVisualStyleBackColor = true;
            this.chkIncludeTaskbar.CheckedChanged += new System.EventHandler(this.AreaModeChanged);
            // 
            // grpSettings
            // 
            this.grpSettings.BackColor = System.Drawing.Color.White;
            this.grpSettings.Controls.Add(this.lblFps);
            this.grpSettings.Controls.Add(this.numFps);
            this.grpSettings.Controls.Add(this.lblMaxSeconds);
            this.grpSettings.Controls.Add(this.numMaxSeconds);
            this.grpSettings.Controls.Add(this.chkIncludeCursor);
            this.grpSettings.Controls.Add(this.chkMinimizeOnRecord);
            this.grpSettings.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.grpSettings.ForeColor = System.Drawing.Color.FromArgb(33, 33, 33);
            this.grpSettings.Location = new System.Drawing.Point(16, 192);
            this.grpSettings.Margin = new System.Windows.Forms.Padding(4);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Padding = new System.Windows.Forms.Padding(20, 20, 20, 16);
            this.grpSettings.Size = new System.Drawing.Size(613, 115);
            this.grpSettings.TabIndex = 1;
            this.grpSettings.TabStop = false;
            this.grpSettings.Text = "录制参数";
            // 
            // lblFps
            // 
            this.lblFps.AutoSize = true;
            this.lblFps.Location = new System.Drawing.Point(19, 38);
            this.lblFps.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFps.Name = "lblFps";
            this.lblFps.Size = new System.Drawing.Size(77, 21);
            this.lblFps.TabIndex = 0;
            this.lblFps.Text = "帧率 FPS";
            // 
            // numFps
            // 
            this.numFps.Location = new System.Drawing.Point(105, 32);
            this.numFps.Margin = new System.Windows.Forms.Padding(4);
            this.numFps.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numFps.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numFps.Name = "numFps";
            this.numFps.Size = new System.Drawing.Size(80, 29);
            this.numFps.TabIndex = 1;
            this.numFps.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // lblMaxSeconds
            // 
            this.lblMaxSeconds.AutoSize = true;
            this.lblMaxSeconds.Location = new System.Drawing.Point(213, 38);
            this.lblMaxSeconds.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMaxSeconds.Name = "lblMaxSeconds";
            this.lblMaxSeconds.Size = new System.Drawing.Size(161, 21);
            this.lblMaxSeconds.TabIndex = 2;
            this.lblMaxSeconds.Text = "最长时长(秒,0不限)";
            // 
            // numMaxSeconds
            // 
            this.numMaxSeconds.Location = new System.Drawing.Point(380, 35);
            this.numMaxSeconds.Margin = new System.Windows.Forms.Padding(4);
            this.numMaxSeconds.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
            this.numMaxSeconds.Name = "numMaxSeconds";
            this.numMaxSeconds.Size = new System.Drawing.Size(80, 29);
            this.numMaxSeconds.TabIndex = 3;
            // 
            // chkIncludeCursor
            // 
            this.chkIncludeCursor.AutoSize = true;
            this.chkIncludeCursor.Checked = true;
            this.chkIncludeCursor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeCursor.Location = new System.Drawing.Point(21, 75);
            this.chkIncludeCursor.Margin = new System.Windows.Forms.Padding(4);
            this.chkIncludeCursor.Name = "chkIncludeCursor";
            this.chkIncludeCursor.Size = new System.Drawing.Size(104, 25);
            this.chkIncludeCursor.TabIndex = 4;
            this.chkIncludeCursor.Text = "包含鼠标";
            this.chkIncludeCursor.UseVisualStyleBackColor = true;
            // 
            // chkMinimizeOnRecord
            // 
            this.chkMinimizeOnRecord.AutoSize = true;
            this.chkMinimizeOnRecord.Checked = true;
            this.chkMinimizeOnRecord.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMinimizeOnRecord.Location = new System.Drawing.Point(147, 75);
            this.chkMinimizeOnRecord.Margin = new System.Windows.Forms.Padding(4);
            this.chkMinimizeOnRecord.Name = "chkMinimizeOnRecord";
            this.chkMinimizeOnRecord.Size = new System.Drawing.Size(176, 25);
            this.chkMinimizeOnRecord.TabIndex = 5;
            this.chkMinimizeOnRecord.Text = "录制时最小化窗口";
            this.chkMinimizeOnRecord.UseVisualStyleBackColor = true;
            // 
            // grpOutput
            // 
            this.grpOutput.BackColor = System.Drawing.Color.White;
            this.grpOutput.Controls.Add(this.txtOutputPath);
            this.grpOutput.Controls.Add(this.btnBrowse);
            this.grpOutput.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.grpOutput.ForeColor = System.Drawing.Color.FromArgb(33, 33, 33);
            this.grpOutput.Location = new System.Drawing.Point(16, 312);
            this.grpOutput.Margin = new System.Windows.Forms.Padding(4);
            this.grpOutput.Name = "grpOutput";
            this.grpOutput.Padding = new System.Windows.Forms.Padding(20, 20, 20, 16);
            this.grpOutput.Size = new System.Drawing.Size(613, 75);
            this.grpOutput.TabIndex = 2;
            this.grpOutput.TabStop = false;
            this.grpOutput.Text = "输出文件";
            // 
            // txtOutputPath
            // 
            this.txtOutputPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutputPath.Location = new System.Drawing.Point(21, 31);
            this.txtOutputPath.Margin = new System.Windows.Forms.Padding(4);
            this.txtOutputPath.Name = "txtOutputPath";
            this.txtOutputPath.Size = new System.Drawing.Size(463, 29);
            this.txtOutputPath.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.btnBrowse.FlatAppearance.BorderSize = 0;
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowse.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.btnBrowse.Location = new System.Drawing.Point(493, 29);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(100, 31);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "浏览...";
            this.btnBrowse.UseVisualStyleBackColor = false;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnStart
            // 
            this.btnStart.BackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnStart.FlatAppearance.BorderSize = 0;
            this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStart.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.btnStart.ForeColor = System.Drawing.Color.White;
            this.btnStart.Location = new System.Drawing.Point(16, 397);
            this.btnStart.Margin = new System.Windows.Forms.Padding(4);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(133, 45);
            this.btnStart.TabIndex = 3;
            this.btnStart.Text = "开始录制";
            this.btnStart.UseVisualStyleBackColor = false;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnOpenFolder
            // 
            this.btnOpenFolder.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            this.btnOpenFolder.FlatAppearance.BorderSize = 0;
            this.btnOpenFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpenFolder.ForeColor = System.Drawing.Color.FromArgb(66, 66, 66);
            this.btnOpenFolder.Location = new System.Drawing.Point(173, 397);
            this.btnOpenFolder.Margin = new System.Windows.Forms.Padding(4);
            this.btnOpenFolder.Name = "btnOpenFolder";
            this.btnOpenFolder.Size = new System.Drawing.Size(160, 45);
            this.btnOpenFolder.TabIndex = 5;
            this.btnOpenFolder.Text = "打开输出目录";
            this.btnOpenFolder.UseVisualStyleBackColor = false;
            this.btnOpenFolder.Click += new System.EventHandler(this.btnOpenFolder_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Location = new System.Drawing.Point(16, 458);
            this.lblStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(613, 25);
            this.lblStatus.TabIndex = 6;
            this.lblStatus.Text = "就绪。F9 开始/停止录制；关闭窗口将缩到托盘。";
            // 
            // preview
            // 
            this.preview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.preview.Location = new System.Drawing.Point(653, 15);
            this.preview.Margin = new System.Windows.Forms.Padding(4);
            this.preview.Name = "preview";
            this.preview.Size = new System.Drawing.Size(426, 300);
            this.preview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.preview.TabIndex = 7;
            this.preview.TabStop = false;
            // 
            // captureTimer
            // 
            this.captureTimer.Tick += new System.EventHandler(this.captureTimer_Tick);
            // 
            // lblLoading
            // 
            this.lblLoading.AutoSize = true;
            this.lblLoading.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.lblLoading.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.lblLoading.Location = new System.Drawing.Point(653, 333);
            this.lblLoading.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(104, 25);
            this.lblLoading.TabIndex = 8;
            this.lblLoading.Text = "正在导出...";
            this.lblLoading.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.progressBar.Location = new System.Drawing.Point(653, 363);
            this.progressBar.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(426, 20);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 9;
            this.progressBar.Visible = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1099, 493);
            this.Controls.Add(this.preview);
            this.Controls.Add(this.lblLoading);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnOpenFolder);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.grpOutput);
            this.Controls.Add(this.grpSettings);
            this.Controls.Add(this.grpArea);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GIF 录制工具";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.trayMenu.ResumeLayout(false);
            this.grpArea.ResumeLayout(false);
            this.grpArea.PerformLayout();
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxSeconds)).EndInit();
            this.grpOutput.ResumeLayout(false);
            this.grpOutput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.preview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
