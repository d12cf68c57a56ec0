/*
 * Main window of a screen colour picker. Clicking the pick button hides the window and runs
 * ScreenColorPickerForm as a modal dialog; an accepted pick becomes a ColorPickRecord, which is
 * added to _colorHistory, inserted at the top of the owner-drawn history list with a swatch icon,
 * and shown in the preview panel and text boxes. Closing by the user hides the window to the tray,
 * and only the tray Exit item ends the application. The language combo calls LanguageManager,
 * whose LanguageChanged event comes back to refresh every text. Two flags,
 * _suppressHistorySelection and _initializingLanguage, stop selection events raised by the form's
 * own code from re-running their handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ColorPicker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Source of the history rows: LoadHistoryRecords lists whatever Records holds at Load, and
        /// its Count after each Add gives the number of the newest row.
        /// </summary>
        private readonly ColorHistory _colorHistory = new ColorHistory();
        /// <summary>
        /// True only while SelectHistoryRecord selects a row in code, so
        /// lvHistory_SelectedIndexChanged skips a display update the caller has already made.
        /// </summary>
        private bool _suppressHistorySelection;
        /// <summary>
        /// Set only by menuExit_Click and never reset, so once it is true every later close goes
        /// through.
        /// </summary>
        private bool _isExiting;
        /// <summary>
        /// Owned by the form; OnFormClosed detaches it from notifyIcon before disposing it.
        /// </summary>
        private Icon? _trayIcon;
        /// <summary>
        /// True while the form itself changes cboLanguage.SelectedIndex, so
        /// cboLanguage_SelectedIndexChanged does not call LanguageManager.ApplyLanguage again and
        /// start a LanguageChanged loop.
        /// </summary>
        private bool _initializingLanguage;
        /// <summary>
        /// These drawing resources stay null until ApplyFlatStyle runs in Load; the draw handlers
        /// use them with ! and are only attached in that same method, so they cannot run before the
        /// resources exist.
        /// </summary>
        private Font? _listViewFont;
        private Brush? _headerBrush;
        private Brush? _headerTextBrush;
        private Brush? _selectedItemBrush;
        private Brush? _normalItemBrush;
        private Brush? _selectedTextBrush;
        private Brush? _normalTextBrush;
        private Pen? _gridPen;

        /// <summary>
        /// Frees the HICON created by Bitmap.GetHicon, which an Icon made by Icon.FromHandle does
        /// not free by itself.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// WndProc answers this message by restoring the window, so anything that can send the
        /// message to this window's handle can bring it out of the tray.
        /// </summary>
        private const uint WM_SHOW_MAIN_WINDOW = 0x0464;

        public Form1()
        {
            InitializeComponent();
            InitializeTrayIcon();
            // Null clears the preview to white and empties the four text boxes, so the form opens
            // with nothing picked.
            UpdateColorDisplay(null);
            OpenAboutPage();
            // Runs after InitializeComponent, so the other column widths and the list size are
            // already set when the RGB column is stretched.
            ResizeLastColumn();
        }

        /// <summary>
        /// Order matters here: ApplyFlatStyle creates the brushes before LoadHistoryRecords adds
        /// rows that will be owner-drawn, and LanguageManager.Initialize must run before the combo
        /// reads CurrentLanguage.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // 设置窗口强制白色背景
            this.BackColor = Color.White;

            // 应用扁平化样式
            ApplyFlatStyle();

            // 加载历史记录
            LoadHistoryRecords();

            // 初始化多语言
            LanguageManager.Initialize();
            // The combo is filled under the _initializingLanguage guard, so selecting the current
            // language here does not call ApplyLanguage.
            InitializeLanguageComboBox();
            UpdateUILanguage();
            // Subscribed last, after the texts are set once; OnFormClosed removes this handler.
            LanguageManager.LanguageChanged += LanguageManager_LanguageChanged;
        }

        // 加载历史记录
        private void LoadHistoryRecords()
        {
            // BeginUpdate stops the list repainting for every added row, and the finally block
            // runs EndUpdate even if building a row throws.
            lvHistory.BeginUpdate();
            try
            {
                // Icons are appended in the same order as the rows, so each row's ImageIndex is
                // the index of the icon just added, Images.Count - 1.
                foreach (var record in _colorHistory.Records)
                {
                    // 先创建图标并添加到ImageList，获取索引
                    var colorIcon = CreateColorIcon(record.Color);
                    // Example of the numbering below: with Count 3, the first record is given 3 -
                    // 1 + 1 = 3, the second 2 and the third 1.
                    imgColorHistory.Images.Add(colorIcon);

                    // Rows count down from the total (newest highest), as AddHistoryItem numbers them
                    var item = new ListViewItem((_colorHistory.Count - imgColorHistory.Images.Count + 1).ToString()) { Tag = record, ImageIndex = imgColorHistory.Images.Count - 1 };
                    item.SubItems.Add(record.TimeText);
                    item.SubItems.Add(record.ScreenPoint.X.ToString());
                    item.SubItems.Add(record.ScreenPoint.Y.ToString());
                    item.SubItems.Add(record.HexText);
                    item.SubItems.Add(record.RgbText);
                    lvHistory.Items.Add(item);
                }
            }
            finally
            {
                lvHistory.EndUpdate();
            }
        }

        // 应用扁平化样式
        private void ApplyFlatStyle()
        {
            // 初始化画笔和画刷
            _listViewFont = new Font("Microsoft YaHei UI", 9F, FontStyle.Regular);
            // Light grey header fill; the other brushes and the pen below are the text, row and
            // grid colours that the draw handlers pick from.
            _headerBrush = new SolidBrush(Color.FromArgb(245, 245, 245));
            _headerTextBrush = new SolidBrush(Color.FromArgb(100, 100, 100));
            _selectedItemBrush = new SolidBrush(Color.FromArgb(230, 245, 255));
            _normalItemBrush = new SolidBrush(Color.White);
            _selectedTextBrush = new SolidBrush(Color.FromArgb(64, 64, 64));
            _normalTextBrush = new SolidBrush(Color.FromArgb(80, 80, 80));
            _gridPen = new Pen(Color.FromArgb(230, 230, 230));

            // 确保 ListView 使用 OwnerDraw 模式
            lvHistory.OwnerDraw = true;
            // Once OwnerDraw is on, the list draws nothing by itself; headers come from this
            // handler, and each row with all its cells comes from LvHistory_DrawItem.
            lvHistory.DrawColumnHeader += LvHistory_DrawColumnHeader;
            lvHistory.DrawItem += LvHistory_DrawItem;
            lvHistory.DrawSubItem += LvHistory_DrawSubItem;

            // 启用双缓冲
            typeof(Control).InvokeMember("DoubleBuffered",
                System.Reflection.BindingFlags.SetProperty |
                System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.NonPublic,
                null, lvHistory, new object[] { true });
        }

        // 自定义绘制列头
        private void LvHistory_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // The header background is filled over its full bounds, then the text is centred both
            // ways in the same rectangle.
            e.Graphics.FillRectangle(_headerBrush!, e.Bounds);

            using var format = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // e.Header is assumed non-null; every column has a header from the designer.
            e.Graphics.DrawString(e.Header!.Text, _listViewFont!, _headerTextBrush!, e.Bounds, format);
        }

        // 自定义绘制项
        private void LvHistory_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Selected rows get a pale blue fill with darker text; other rows are white with grey
            // text.
            var itemBrush = e.Item!.Selected ? _selectedItemBrush! : _normalItemBrush!;
            var textBrush = e.Item!.Selected ? _selectedTextBrush! : _normalTextBrush!;

            // 绘制背景
            e.Graphics.FillRectangle(itemBrush, e.Bounds);

            // 设置图标大小和边距
            const int iconSize = 16;
            // Example of the centring below: with a row 24 pixels high at Top 100, iconY = 100 +
            // (24 - 16) / 2 = 104.
            const int iconPadding = 4;

            // 计算垂直居中的位置
            int iconY = e.Bounds.Top + (e.Bounds.Height - iconSize) / 2;

            // 绘制每个列
            for (int i = 0; i < e.Item.SubItems.Count; i++)
            {
                // Any subitem that has no column is skipped, so no cell is drawn outside the
                // defined columns.
                if (i < lvHistory.Columns.Count)
                {
                    // Each cell's X is the row's Left plus the widths of all earlier columns; if
                    // the first two are 60 and 157 wide, the X column starts at Left + 217.
                    int colWidth = lvHistory.Columns[i].Width;
                    // Rows start left of the view when it is scrolled across.
                    int colX = e.Bounds.Left;

                    // 计算列的实际位置
                    for (int j = 0; j < i; j++)
                    {
                        // Summed again for every cell of every row, so this reads current widths,
                        // including any the user has dragged.
                        colX += lvHistory.Columns[j].Width;
                    }

                    // Cell rectangle for column i, the full row height tall.
                    var colBounds = new Rectangle(colX, e.Bounds.Top, colWidth, e.Bounds.Height);

                    // 如果是第一列，绘制颜色图标
                    if (i == 0 && e.Item.ImageIndex >= 0 && e.Item.ImageIndex < imgColorHistory.Images.Count)
                    {
                        // 在第一列里绘制颜色图标
                        int iconX = colBounds.Left + iconPadding;
                        // Each read of Images gives a new bitmap.
                        using (var icon = imgColorHistory.Images[e.Item.ImageIndex])
                        {
                            // The swatch is drawn at 16x16 whatever the stored image size, 4
                            // pixels in from the cell's left edge.
                            e.Graphics.DrawImage(icon, iconX, iconY, iconSize, iconSize);
                        }

                        // 计算文字区域，图标右侧开始
                        int textX = iconX + iconSize + 4;
                        // With the cell at Left 0, the icon sits at 4, the text starts at 4 + 16 +
                        // 4 = 24, and the text width is the column width minus 24.
                        var textBounds = new Rectangle(textX, colBounds.Top, colBounds.Width - (textX - colBounds.Left), colBounds.Height);
                        using var format = new StringFormat { LineAlignment = StringAlignment.Center };
                        e.Graphics.DrawString(e.Item.SubItems[i].Text, _listViewFont!, textBrush, textBounds, format);
                    }
                    else
                    {
                        // 其他列文本垂直居中
                        using var format = new StringFormat { LineAlignment = StringAlignment.Center };
                        // Text in the other columns is vertically centred with no horizontal
                        // padding, clipped to the cell.
                        e.Graphics.DrawString(e.Item.SubItems[i].Text, _listViewFont!, textBrush, colBounds, format);
                    }

                    // 绘制行底部边框
                    e.Graphics.DrawLine(_gridPen!, colBounds.Left, colBounds.Bottom - 1, colBounds.Right, colBounds.Bottom - 1);
                }
            }

            // With DrawDefault false, the control adds no default drawing on top of what this
            // handler painted.
            e.DrawDefault = false;
        }

        // 自定义绘制子项 - 不绘制以避免冲突
        private void LvHistory_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // 不绘制任何内容，由DrawItem统一处理
            e.DrawDefault = false;
        }

        // 调整最后一列宽度
        private void ResizeLastColumn()
        {
            // Example: with the other five columns summing to 60 + 157 + 60 + 60 + 89 = 426 and a
            // client width of 751, RGB gets 751 - 426 - 20 = 305; any result under 100 is raised
            // to 100.
            int totalWidth = colIndex.Width + colTime.Width + colX.Width + colY.Width + colHex.Width;
            int remainingWidth = lvHistory.ClientSize.Width - totalWidth - 20; // 20 is padding
            colRgb.Width = Math.Max(100, remainingWidth);
        }

        // 清理资源
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // 取消多语言事件订阅
            LanguageManager.LanguageChanged -= LanguageManager_LanguageChanged;

            // The icon is taken off notifyIcon first, so the tray does not hold a disposed icon.
            if (_trayIcon != null)
            {
                notifyIcon!.Icon = null;
                _trayIcon.Dispose();
                _trayIcon = null;
            }

            // 清理画笔和画刷
            _listViewFont?.Dispose();
            // Null-conditional calls, because these are only created in Load and may still be
            // null.
            _headerBrush?.Dispose();
            _headerTextBrush?.Dispose();
            _selectedItemBrush?.Dispose();
            _normalItemBrush?.Dispose();
            _selectedTextBrush?.Dispose();
            _normalTextBrush?.Dispose();
            _gridPen?.Dispose();

            base.OnFormClosed(e);
        }

        /// <summary>
        /// Uses the executable's associated icon resized to 16x16; if none is found, it draws a
        /// blue circle with white lines into a bitmap instead.
        /// </summary>
        private void InitializeTrayIcon()
        {
            // 使用程序自身关联的图标
            var exeIcon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            if (exeIcon != null)
            {
                // The using disposes the extracted icon once the 16x16 copy exists; _trayIcon does
                // not depend on it.
                using (exeIcon)
                {
                    _trayIcon = new Icon(exeIcon, 16, 16);
                }
            }
            else
            {
                // 回退：创建自定义托盘图标（蓝色圆形背景 + 白色线条）
                var bmp = new Bitmap(16, 16);
                using (var graphics = Graphics.FromImage(bmp))
                {
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    graphics.Clear(System.Drawing.Color.Transparent);

                    using (var bgBrush = new SolidBrush(System.Drawing.Color.FromArgb(0, 122, 204)))
                    {
                        graphics.FillEllipse(bgBrush, 1, 1, 14, 14);
                    }

                    using (var pen = new System.Drawing.Pen(System.Drawing.Color.White, 2))
                    {
                        graphics.DrawLine(pen, 8, 4, 8, 10);
                        graphics.DrawLine(pen, 5, 10, 11, 10);
                    }
                }

                // GetHicon makes an unmanaged icon handle, and Clone gives an Icon that does not
                // use it, so the handle and the bitmap can both be freed right away.
                var hIcon = bmp.GetHicon();
                _trayIcon = (Icon)Icon.FromHandle(hIcon).Clone();
                DestroyIcon(hIcon);
                bmp.Dispose();
            }

            // Both branches end with _trayIcon set, which is the icon OnFormClosed disposes.
            notifyIcon!.Icon = _trayIcon;
        }

        /// <summary>
        /// Closing the window by the user only hides it to the tray; that close goes ahead only
        /// after menuExit sets _isExiting, so Application.Exit must come after that flag is set.
        /// A logoff or shutdown closes it.
        /// </summary>
        private void Form1_FormClosing(object? sender, FormClosingEventArgs e)
        {
            // Any close not made by the user, such as a logoff or shutdown, is let through
            // unchanged.
            if (_isExiting || e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }

            e.Cancel = true;
            HideToTray();
        }

        private void HideToTray()
        {
            Hide();
            // ShowInTaskbar stays as is: a hidden window has no taskbar button, and under Mono
            // changing it recreates the window visible and raises Load again.
            notifyIcon!.Visible = true;
        }

        /// <summary>
        /// Shared by the tray menu, a tray double-click, the window message and the end of a pick.
        /// It restores a minimized window, and toggling TopMost lifts it above other windows before
        /// it is activated.
        /// </summary>
        private void ShowMainWindow()
        {
            Show();
            ShowInTaskbar = true;
            WindowState = FormWindowState.Normal;
            // 临时将窗口置顶以确保显示在最前面
            TopMost = true;
            Activate();
            BringToFront();
            TopMost = false;
        }

        private void menuShow_Click(object? sender, EventArgs e)
        {
            ShowMainWindow();
        }

        private void notifyIcon_DoubleClick(object? sender, EventArgs e)
        {
            ShowMainWindow();
        }

        /// <summary>
        /// The flag must be set before Application.Exit, whose close passes through
        /// Form1_FormClosing; the tray icon is hidden first so it does not stay behind.
        /// </summary>
        private void menuExit_Click(object? sender, EventArgs e)
        {
            _isExiting = true;
            notifyIcon!.Visible = false;
            Application.Exit();
        }

        private void menuAbout_Click(object? sender, EventArgs e)
        {
            OpenAboutPage();
        }

        private void OpenAboutPage()
        {
            // 不打开任何页面
        }

        /// <summary>
        /// The custom message is handled here and not passed to base.WndProc; every other message
        /// goes to base.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SHOW_MAIN_WINDOW)
            {
                ShowMainWindow();
                return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// The main window is hidden so it does not cover the pixels being sampled; the finally
        /// block shows it again whether the pick succeeds, is cancelled or throws.
        /// </summary>
        private void btnPickColor_Click(object? sender, EventArgs e)
        {
            // 采样前隐藏主界面，避免遮挡底层颜色
            Hide();
            try
            {
                using (var pickerForm = new ScreenColorPickerForm())
                {
                    // A record is made only when the dialog returns OK and WasPicked is true;
                    // otherwise the display and history stay as they were.
                    if (pickerForm.ShowDialog() == DialogResult.OK && pickerForm.WasPicked)
                    {
                        // 保存取色记录
                        var record = new ColorPickRecord
                        {
                            PickedAt = DateTime.Now,
                            ScreenPoint = pickerForm.PickedPoint,
                            Color = pickerForm.PickedColor
                        };

                        // 添加到历史记录并显示在属性界面上
                        _colorHistory.Add(record);
                        // Must follow _colorHistory.Add, since AddHistoryItem numbers the new row
                        // from the updated Count.
                        AddHistoryItem(record, 1);
                        UpdateColorDisplay(record);
                        // Runs after the row exists; the selection it makes is suppressed, because
                        // UpdateColorDisplay has already shown this record.
                        SelectHistoryRecord(record);
                    }
                }
            }
            finally
            {
                ShowMainWindow();
            }
        }

        /// <summary>
        /// Null resets the form to no selection; a record fills the panel colour and the four
        /// formatted strings that ColorPickRecord supplies.
        /// </summary>
        private void UpdateColorDisplay(ColorPickRecord? record)
        {
            if (record == null)
            {
                pnlColorPreview.BackColor = Color.White;
                txtCoordinate.Text = string.Empty;
                txtRgb.Text = string.Empty;
                txtHex.Text = string.Empty;
                txtHsl.Text = string.Empty;
                return;
            }

            pnlColorPreview.BackColor = record.Color;
            txtCoordinate.Text = record.CoordinateText;
            txtRgb.Text = record.RgbText;
            txtHex.Text = record.HexText;
            txtHsl.Text = record.HslText;
        }

        // 添加历史记录项到列表
        private void AddHistoryItem(ColorPickRecord record, int index)
        {
            // Rebuilds the ImageList with the new swatch first, because the new row is inserted at
            // position 0 and every row's ImageIndex must match its position.
            lvHistory.BeginUpdate();
            try
            {
                // Count already includes the new record; with 3 records, the rows are renumbered
                // 3, 2, 1 from the top.
                int newIndex = _colorHistory.Count;
                var colorIcon = CreateColorIcon(record.Color);

                // 保存旧图标
                var oldImages = new List<Bitmap>();
                // Each read of Images[i] returns a new bitmap, so each one is copied and then
                // disposed before Clear drops the originals.
                for (int i = 0; i < imgColorHistory.Images.Count; i++)
                {
                    using (var image = imgColorHistory.Images[i])
                    {
                        oldImages.Add(new Bitmap(image));
                    }
                }

                // 重建ImageList：新图标在索引0，旧图标后移
                imgColorHistory.Images.Clear();
                imgColorHistory.Images.Add(colorIcon);
                foreach (var oldImage in oldImages)
                {
                    imgColorHistory.Images.Add(oldImage);
                    oldImage.Dispose();
                }

                // ImageIndex 0 is the icon just placed at the front of the rebuilt list.
                var item = new ListViewItem(newIndex.ToString()) { Tag = record, ImageIndex = 0 };
                item.SubItems.Add(record.TimeText);
                item.SubItems.Add(record.ScreenPoint.X.ToString());
                item.SubItems.Add(record.ScreenPoint.Y.ToString());
                item.SubItems.Add(record.HexText);
                item.SubItems.Add(record.RgbText);

                // 插入到最前面
                lvHistory.Items.Insert(0, item);

                // 更新所有项的序号和图标索引
                for (int i = 0; i < lvHistory.Items.Count; i++)
                {
                    // Row i gets the number Count - i and icon i; this matches the rebuilt list,
                    // where the icon for row i sits at index i.
                    lvHistory.Items[i].Text = (newIndex - i).ToString();
                    lvHistory.Items[i].ImageIndex = i;
                }
            }
            finally
            {
                lvHistory.EndUpdate();
            }
        }

        // 创建颜色图标
        private static Bitmap CreateColorIcon(Color color)
        {
            // Draws a 16x16 transparent bitmap with a 14x14 colour square and a grey outline
            // covering pixels 1 to 15; the caller owns the returned bitmap.
            var bitmap = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.Transparent);
                using (var brush = new SolidBrush(color))
                using (var pen = new Pen(Color.Gray))
                {
                    graphics.FillRectangle(brush, 1, 1, 14, 14);
                    graphics.DrawRectangle(pen, 1, 1, 14, 14);
                }
            }
            return bitmap;
        }

        // 选中历史记录项
        private void SelectHistoryRecord(ColorPickRecord record)
        {
            // Rows are matched by reference on Tag, and only the first match is selected and
            // scrolled into view; the flag is cleared in finally even if selecting throws.
            _suppressHistorySelection = true;
            try
            {
                foreach (ListViewItem item in lvHistory.Items)
                {
                    if (item.Tag == record)
                    {
                        item.Selected = true;
                        item.EnsureVisible();
                        break;
                    }
                }
            }
            finally
            {
                _suppressHistorySelection = false;
            }
        }

        // 历史记录列表选择变化
        private void lvHistory_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Deselecting, where the count drops to zero, leaves the current display as it is.
            if (_suppressHistorySelection || lvHistory.SelectedItems.Count == 0)
            {
                return;
            }

            var selectedItem = lvHistory.SelectedItems[0];
            // Rows whose Tag is not a ColorPickRecord are ignored.
            if (selectedItem.Tag is ColorPickRecord record)
            {
                UpdateColorDisplay(record);
            }
        }

        // 历史记录列表双击 - 显示详细信息
        private void lvHistory_DoubleClick(object? sender, EventArgs e)
        {
            // Shows the selected record's five values in one message box, using localized labels
            // from Properties.Resources.
            if (lvHistory.SelectedItems.Count == 0)
            {
                return;
            }

            var selectedItem = lvHistory.SelectedItems[0];
            if (selectedItem.Tag is not ColorPickRecord record)
            {
                return;
            }

            MessageBox.Show(
                $"{Properties.Resources.MsgPickTime}：{record.TimeText}{Environment.NewLine}" +
                $"{Properties.Resources.MsgScreenCoordinate}：{record.CoordinateText}{Environment.NewLine}" +
                $"{Properties.Resources.MsgRgb}：{record.RgbText}{Environment.NewLine}" +
                $"{Properties.Resources.MsgHex}：{record.HexText}{Environment.NewLine}" +
                $"{Properties.Resources.MsgHsl}：{record.HslText}",
                Properties.Resources.MsgBoxTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        // 复制按钮事件
        private void btnCopyRgb_Click(object? sender, EventArgs e)
        {
            // The copy buttons copy the text box contents, not the record, so they copy whatever
            // the display currently shows.
            CopyToClipboard(txtRgb.Text, sender as Button);
        }

        private void btnCopyHex_Click(object? sender, EventArgs e)
        {
            CopyToClipboard(txtHex.Text, sender as Button);
        }

        private void btnCopyHsl_Click(object? sender, EventArgs e)
        {
            CopyToClipboard(txtHsl.Text, sender as Button);
        }

        private void btnCopyCoordinate_Click(object? sender, EventArgs e)
        {
            CopyToClipboard(txtCoordinate.Text, sender as Button);
        }

        // 复制到剪贴板并显示反馈
        private void CopyToClipboard(string text, Button? btn)
        {
            // Before any pick the boxes are empty, and Clipboard.SetText throws on an empty
            // string, so nothing is copied.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            Clipboard.SetText(text);

            if (btn != null)
            {
                // Each click starts its own one-second timer, which puts back the plain copy text,
                // then stops and disposes itself.
                btn.Text = Properties.Resources.BtnCopied;
                // 使用Timer延迟恢复按钮文本
                var timer = new Timer { Interval = 1000 };
                timer.Tick += (s, args) =>
                {
                    btn.Text = Properties.Resources.BtnCopy;
                    timer.Stop();
                    timer.Dispose();
                };
                timer.Start();
            }
        }

        /// <summary>
        /// The item order must match the Language values, with Chinese at 0 and English at 1,
        /// because the index is cast both ways.
        /// </summary>
        private void InitializeLanguageComboBox()
        {
            _initializingLanguage = true;
            try
            {
                cboLanguage.Items.Clear();
                cboLanguage.Items.Add(Properties.Resources.LangChinese);
                cboLanguage.Items.Add(Properties.Resources.LangEnglish);
                // Setting SelectedIndex raises SelectedIndexChanged; the flag keeps that from
                // applying the language again.
                cboLanguage.SelectedIndex = (int)LanguageManager.CurrentLanguage;
            }
            finally
            {
                _initializingLanguage = false;
            }
        }

        /// <summary>
        /// Re-reads every visible text from Properties.Resources. Of the column headers only the
        /// time column is localized; the rest keep their designer text.
        /// </summary>
        private void UpdateUILanguage()
        {
            // 窗口标题
            Text = Properties.Resources.AppTitle;

            // 按钮
            btnPickColor.Text = Properties.Resources.BtnPickColor;

            // 标签
            lblTitle.Text = Properties.Resources.LblTitle;
            lblCoordinate.Text = Properties.Resources.LblCoordinate;
            btnCopyCoordinate.Text = Properties.Resources.BtnCopy;
            lblRgb.Text = Properties.Resources.LblRgb;
            btnCopyRgb.Text = Properties.Resources.BtnCopy;
            lblHex.Text = Properties.Resources.LblHex;
            btnCopyHex.Text = Properties.Resources.BtnCopy;
            lblHsl.Text = Properties.Resources.LblHsl;
            btnCopyHsl.Text = Properties.Resources.BtnCopy;
            lblHint.Text = Properties.Resources.LblHint;
            lblHistory.Text = Properties.Resources.LblHistory;
            lblLanguage.Text = Properties.Resources.LblLanguage;

            // 列表头
            colTime.Text = Properties.Resources.ColTime;

            // 托盘菜单
            notifyIcon.Text = Properties.Resources.NotifyIconText;
            menuShow.Text = Properties.Resources.MenuShow;
            menuAbout.Text = Properties.Resources.MenuAbout;
            menuExit.Text = Properties.Resources.MenuExit;

            // 语言选择框
            if (cboLanguage.Items.Count >= 2)
            {
                // Items are replaced in place rather than cleared; the count check skips this if
                // the combo has not been filled yet.
                cboLanguage.Items[0] = Properties.Resources.LangChinese;
                cboLanguage.Items[1] = Properties.Resources.LangEnglish;
            }
        }

        private void cboLanguage_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (_initializingLanguage)
            {
                return;
            }

            // Only indexes 0 and 1 map to a Language; -1, meaning no selection, is ignored.
            if (cboLanguage.SelectedIndex >= 0 && cboLanguage.SelectedIndex <= 1)
            {
                LanguageManager.ApplyLanguage((Language)cboLanguage.SelectedIndex);
            }
        }

        /// <summary>
        /// Refreshes all texts and brings the combo in line with the language that is now current;
        /// the flag keeps the SelectedIndex set from calling ApplyLanguage again.
        /// </summary>
        private void LanguageManager_LanguageChanged(object? sender, EventArgs e)
        {
            _initializingLanguage = true;
            try
            {
                UpdateUILanguage();
                cboLanguage.SelectedIndex = (int)LanguageManager.CurrentLanguage;
            }
            finally
            {
                _initializingLanguage = false;
            }
        }
    }
}
