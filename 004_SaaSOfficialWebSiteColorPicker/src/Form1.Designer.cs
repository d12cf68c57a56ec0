using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ColorPicker
{
    partial class Form1
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.btnPickColor = new System.Windows.Forms.Button();
            this.pnlColorPreview = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblCoordinate = new System.Windows.Forms.Label();
            this.txtCoordinate = new System.Windows.Forms.TextBox();
            this.btnCopyCoordinate = new System.Windows.Forms.Button();
            this.lblRgb = new System.Windows.Forms.Label();
            this.txtRgb = new System.Windows.Forms.TextBox();
            this.btnCopyRgb = new System.Windows.Forms.Button();
            this.lblHex = new System.Windows.Forms.Label();
            this.txtHex = new System.Windows.Forms.TextBox();
            this.btnCopyHex = new System.Windows.Forms.Button();
            this.lblHsl = new System.Windows.Forms.Label();
            this.txtHsl = new System.Windows.Forms.TextBox();
            this.btnCopyHsl = new System.Windows.Forms.Button();
            this.lblHint = new System.Windows.Forms.Label();
            this.lblHistory = new System.Windows.Forms.Label();
            this.lvHistory = new System.Windows.Forms.ListView();
            this.colIndex = new System.Windows.Forms.ColumnHeader();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.colX = new System.Windows.Forms.ColumnHeader();
            this.colY = new System.Windows.Forms.ColumnHeader();
            this.colHex = new System.Windows.Forms.ColumnHeader();
            this.colRgb = new System.Windows.Forms.ColumnHeader();
            this.imgColorHistory = new System.Windows.Forms.ImageList(this.components);
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cboLanguage = new System.Windows.Forms.ComboBox();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuShow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.trayMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPickColor
            // 
            this.btnPickColor.BackColor = System.Drawing.Color.FromArgb(64, 158, 255);
            this.btnPickColor.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(64, 158, 255);
            this.btnPickColor.FlatAppearance.BorderSize = 0;
            this.btnPickColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPickColor.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnPickColor.ForeColor = System.Drawing.Color.White;
            this.btnPickColor.Location = new System.Drawing.Point(32, 30);
            this.btnPickColor.Margin = new System.Windows.Forms.Padding(4);
            this.btnPickColor.Name = "btnPickColor";
            this.btnPickColor.Size = new System.Drawing.Size(187, 50);
            this.btnPickColor.TabIndex = 0;
            this.btnPickColor.UseVisualStyleBackColor = false;
            this.btnPickColor.Click += new System.EventHandler(this.btnPickColor_Click);
            // 
            // pnlColorPreview
            // 
            this.pnlColorPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlColorPreview.Location = new System.Drawing.Point(32, 110);
            this.pnlColorPreview.Margin = new System.Windows.Forms.Padding(4);
            this.pnlColorPreview.Name = "pnlColorPreview";
            this.pnlColorPreview.Size = new System.Drawing.Size(186, 174);
            this.pnlColorPreview.TabIndex = 1;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(253, 30);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(112, 24);
            this.lblTitle.TabIndex = 2;
            // 
            // lblCoordinate
            // 
            this.lblCoordinate.AutoSize = true;
            this.lblCoordinate.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.lblCoordinate.Location = new System.Drawing.Point(253, 80);
            this.lblCoordinate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCoordinate.Name = "lblCoordinate";
            this.lblCoordinate.Size = new System.Drawing.Size(39, 20);
            this.lblCoordinate.TabIndex = 3;
            // 
            // txtCoordinate
            // 
            this.txtCoordinate.BackColor = System.Drawing.Color.White;
            this.txtCoordinate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCoordinate.Font = new System.Drawing.Font("Consolas", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCoordinate.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txtCoordinate.Location = new System.Drawing.Point(320, 75);
            this.txtCoordinate.Margin = new System.Windows.Forms.Padding(4);
            this.txtCoordinate.Name = "txtCoordinate";
            this.txtCoordinate.ReadOnly = true;
            this.txtCoordinate.Size = new System.Drawing.Size(372, 27);
            this.txtCoordinate.TabIndex = 4;
            // 
            // btnCopyCoordinate
            // 
            this.btnCopyCoordinate.BackColor = System.Drawing.Color.White;
            this.btnCopyCoordinate.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnCopyCoordinate.FlatAppearance.BorderSize = 1;
            this.btnCopyCoordinate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopyCoordinate.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCopyCoordinate.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnCopyCoordinate.Location = new System.Drawing.Point(707, 72);
            this.btnCopyCoordinate.Margin = new System.Windows.Forms.Padding(4);
            this.btnCopyCoordinate.Name = "btnCopyCoordinate";
            this.btnCopyCoordinate.Size = new System.Drawing.Size(80, 34);
            this.btnCopyCoordinate.TabIndex = 5;
            this.btnCopyCoordinate.UseVisualStyleBackColor = false;
            this.btnCopyCoordinate.Click += new System.EventHandler(this.btnCopyCoordinate_Click);
            // 
            // lblRgb
            // 
            this.lblRgb.AutoSize = true;
            this.lblRgb.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.lblRgb.Location = new System.Drawing.Point(253, 130);
            this.lblRgb.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRgb.Name = "lblRgb";
            this.lblRgb.Size = new System.Drawing.Size(39, 20);
            this.lblRgb.TabIndex = 6;
            // 
            // txtRgb
            // 
            this.txtRgb.BackColor = System.Drawing.Color.White;
            this.txtRgb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRgb.Font = new System.Drawing.Font("Consolas", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRgb.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txtRgb.Location = new System.Drawing.Point(320, 125);
            this.txtRgb.Margin = new System.Windows.Forms.Padding(4);
            this.txtRgb.Name = "txtRgb";
            this.txtRgb.ReadOnly = true;
            this.txtRgb.Size = new System.Drawing.Size(372, 27);
            this.txtRgb.TabIndex = 7;
            // 
            // btnCopyRgb
            // 
            this.btnCopyRgb.BackColor = System.Drawing.Color.White;
            this.btnCopyRgb.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnCopyRgb.FlatAppearance.BorderSize = 1;
            this.btnCopyRgb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopyRgb.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCopyRgb.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnCopyRgb.Location = new System.Drawing.Point(707, 122);
            this.btnCopyRgb.Margin = new System.Windows.Forms.Padding(4);
            this.btnCopyRgb.Name = "btnCopyRgb";
            this.btnCopyRgb.Size = new System.Drawing.Size(80, 34);
            this.btnCopyRgb.TabIndex = 8;
            this.btnCopyRgb.UseVisualStyleBackColor = false;
            this.btnCopyRgb.Click += new System.EventHandler(this.btnCopyRgb_Click);
            // 
            // lblHex
            // 
            this.lblHex.AutoSize = true;
            this.lblHex.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.lblHex.Location = new System.Drawing.Point(253, 180);
            this.lblHex.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHex.Name = "lblHex";
            this.lblHex.Size = new System.Drawing.Size(39, 20);
            this.lblHex.TabIndex = 9;
            // 
            // txtHex
            // 
            this.txtHex.BackColor = System.Drawing.Color.White;
            this.txtHex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHex.Font = new System.Drawing.Font("Consolas", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHex.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txtHex.Location = new System.Drawing.Point(320, 175);
            this.txtHex.Margin = new System.Windows.Forms.Padding(4);
            this.txtHex.Name = "txtHex";
            this.txtHex.ReadOnly = true;
            this.txtHex.Size = new System.Drawing.Size(372, 27);
            this.txtHex.TabIndex = 10;
            // 
            // btnCopyHex
            // 
            this.btnCopyHex.BackColor = System.Drawing.Color.White;
            this.btnCopyHex.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnCopyHex.FlatAppearance.BorderSize = 1;
            this.btnCopyHex.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopyHex.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCopyHex.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnCopyHex.Location = new System.Drawing.Point(707, 172);
            this.btnCopyHex.Margin = new System.Windows.Forms.Padding(4);
            this.btnCopyHex.Name = "btnCopyHex";
            this.btnCopyHex.Size = new System.Drawing.Size(80, 34);
            this.btnCopyHex.TabIndex = 11;
            this.btnCopyHex.UseVisualStyleBackColor = false;
            this.btnCopyHex.Click += new System.EventHandler(this.btnCopyHex_Click);
            // 
            // lblHsl
            // 
            this.lblHsl.AutoSize = true;
            this.lblHsl.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.lblHsl.Location = new System.Drawing.Point(253, 230);
            this.lblHsl.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHsl.Name = "lblHsl";
            this.lblHsl.Size = new System.Drawing.Size(38, 20);
            this.lblHsl.TabIndex = 12;
            // 
            // txtHsl
            // 
            this.txtHsl.BackColor = System.Drawing.Color.White;
            this.txtHsl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHsl.Font = new System.Drawing.Font("Consolas", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHsl.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txtHsl.Location = new System.Drawing.Point(320, 225);
            this.txtHsl.Margin = new System.Windows.Forms.Padding(4);
            this.txtHsl.Name = "txtHsl";
            this.txtHsl.ReadOnly = true;
            this.txtHsl.Size = new System.Drawing.Size(372, 27);
            this.txtHsl.TabIndex = 13;
            // 
            // btnCopyHsl
            // 
            this.btnCopyHsl.BackColor = System.Drawing.Color.White;
            this.btnCopyHsl.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.btnCopyHsl.FlatAppearance.BorderSize = 1;
            this.btnCopyHsl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopyHsl.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCopyHsl.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnCopyHsl.Location = new System.Drawing.Point(707, 222);
            this.btnCopyHsl.Margin = new System.Windows.Forms.Padding(4);
            this.btnCopyHsl.Name = "btnCopyHsl";
            this.btnCopyHsl.Size = new System.Drawing.Size(80, 34);
            this.btnCopyHsl.TabIndex = 14;
            this.btnCopyHsl.UseVisualStyleBackColor = false;
            this.btnCopyHsl.Click += new System.EventHandler(this.btnCopyHsl_Click);
            // 
            // lblHint
            // 
            this.lblHint.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.lblHint.ForeColor = System.Drawing.Color.Gray;
            this.lblHint.Location = new System.Drawing.Point(253, 275);
            this.lblHint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(533, 45);
            this.lblHint.TabIndex = 15;
            // 
            // lblHistory
            // 
            this.lblHistory.AutoSize = true;
            this.lblHistory.Font = new System.Drawing.Font("Microsoft YaHei UI", 10F, System.Drawing.FontStyle.Bold);
            this.lblHistory.Location = new System.Drawing.Point(32, 310);
            this.lblHistory.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHistory.Name = "lblHistory";
            this.lblHistory.Size = new System.Drawing.Size(159, 24);
            this.lblHistory.TabIndex = 16;
            // 
            // lvHistory
            // 
            this.lvHistory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colIndex,
            this.colTime,
            this.colX,
            this.colY,
            this.colHex,
            this.colRgb});
            this.lvHistory.FullRowSelect = true;
            this.lvHistory.GridLines = true;
            this.lvHistory.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvHistory.Location = new System.Drawing.Point(32, 345);
            this.lvHistory.Margin = new System.Windows.Forms.Padding(4);
            this.lvHistory.MultiSelect = false;
            this.lvHistory.Name = "lvHistory";
            this.lvHistory.Size = new System.Drawing.Size(753, 274);
            this.lvHistory.SmallImageList = this.imgColorHistory;
            this.lvHistory.TabIndex = 17;
            this.lvHistory.UseCompatibleStateImageBehavior = false;
            this.lvHistory.View = System.Windows.Forms.View.Details;
            this.lvHistory.SelectedIndexChanged += new System.EventHandler(this.lvHistory_SelectedIndexChanged);
            this.lvHistory.DoubleClick += new System.EventHandler(this.lvHistory_DoubleClick);
            // 
            // colIndex
            // 
            this.colIndex.Text = "#";
            // 
            // colTime
            // 
            this.colTime.Text = "时间";
            this.colTime.Width = 157;
            // 
            // colX
            // 
            this.colX.Text = "X";
            // 
            // colY
            // 
            this.colY.Text = "Y";
            // 
            // colHex
            // 
            this.colHex.Text = "HEX";
            this.colHex.Width = 89;
            // 
            // colRgb
            // 
            this.colRgb.Text = "RGB";
            this.colRgb.Width = 317;
            // 
            // imgColorHistory
            // 
            this.imgColorHistory.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgColorHistory.ImageSize = new System.Drawing.Size(16, 16);
            this.imgColorHistory.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lblLanguage
            // 
            this.lblLanguage.AutoSize = true;
            this.lblLanguage.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.lblLanguage.Location = new System.Drawing.Point(650, 30);
            this.lblLanguage.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(39, 20);
            this.lblLanguage.TabIndex = 18;
            // 
            // cboLanguage
            // 
            this.cboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLanguage.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.cboLanguage.FormattingEnabled = true;
            this.cboLanguage.Location = new System.Drawing.Point(707, 25);
            this.cboLanguage.Margin = new System.Windows.Forms.Padding(4);
            this.cboLanguage.Name = "cboLanguage";
            this.cboLanguage.Size = new System.Drawing.Size(80, 27);
            this.cboLanguage.TabIndex = 19;
            this.cboLanguage.SelectedIndexChanged += new System.EventHandler(this.cboLanguage_SelectedIndexChanged);
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.trayMenu;
            this.notifyIcon.Visible = true;
            this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
            // 
            // trayMenu
            // 
            this.trayMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuShow,
            this.menuAbout,
            this.menuExit});
            this.trayMenu.Name = "trayMenu";
            this.trayMenu.Size = new System.Drawing.Size(139, 76);
            // 
            // menuShow
            // 
            this.menuShow.Name = "menuShow";
            this.menuShow.Size = new System.Drawing.Size(138, 24);
            this.menuShow.Click += new System.EventHandler(this.menuShow_Click);
            // 
            // menuAbout
            // 
            this.menuAbout.Name = "menuAbout";
            this.menuAbout.Size = new System.Drawing.Size(138, 24);
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuExit
            // 
            this.menuExit.Name = "menuExit";
            this.menuExit.Size = new System.Drawing.Size(138, 24);
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(818, 650);
            this.Controls.Add(this.cboLanguage);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.lvHistory);
            this.Controls.Add(this.lblHistory);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.btnCopyHsl);
            this.Controls.Add(this.txtHsl);
            this.Controls.Add(this.lblHsl);
            this.Controls.Add(this.btnCopyHex);
            this.Controls.Add(this.txtHex);
            this.Controls.Add(this.lblHex);
            this.Controls.Add(this.btnCopyRgb);
            this.Controls.Add(this.txtRgb);
            this.Controls.Add(this.lblRgb);
            this.Controls.Add(this.btnCopyCoordinate);
            this.Controls.Add(this.txtCoordinate);
            this.Controls.Add(this.lblCoordinate);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlColorPreview);
            this.Controls.Add(this.btnPickColor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.trayMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Button btnPickColor;
        private Panel pnlColorPreview;
        private Label lblTitle;
        private Label lblCoordinate;
        private TextBox txtCoordinate;
        private Button btnCopyCoordinate;
        private Label lblRgb;
        private TextBox txtRgb;
        private Button btnCopyRgb;
        private Label lblHex;
        private TextBox txtHex;
        private Button btnCopyHex;
        private Label lblHsl;
        private TextBox txtHsl;
        private Button btnCopyHsl;
        private Label lblHint;
        private Label lblHistory;
        private ListView lvHistory;
        private ColumnHeader colIndex;
        private ColumnHeader colTime;
        private ColumnHeader colX;
        private ColumnHeader colY;
        private ColumnHeader colHex;
        private ColumnHeader colRgb;
        private ImageList imgColorHistory;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip trayMenu;
        private ToolStripMenuItem menuShow;
        private ToolStripMenuItem menuAbout;
        private ToolStripMenuItem menuExit;
        private Label lblLanguage;
        private ComboBox cboLanguage;

        #endregion
    }
}
