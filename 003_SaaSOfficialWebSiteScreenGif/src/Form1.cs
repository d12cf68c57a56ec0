/*
 * Records a chosen screen area into an animated GIF, with the window, a tray icon and an F9 hotkey
 * as controls. The capture area comes from one of three modes (whole virtual desktop, one monitor,
 * or a dragged region) and is kept in _captureRegion. Starting arms captureTimer, and each tick
 * grabs a bitmap into _frames until the user stops or the optional time limit is reached. Stopping
 * hands the frames to GifExportService on a worker task and routes progress and the result back to
 * the UI thread with BeginInvoke. The _recording and _exporting flags gate every start, stop and
 * control-enable decision.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ScreenGif
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Frames in capture order. The list owns the bitmaps until ClearFrames disposes them or
        /// StopRecordingAndSave moves them to the export task, which disposes them.
        /// </summary>
        private readonly List<Bitmap> _frames = new List<Bitmap>();
        /// <summary>
        /// Capture rectangle in screen coordinates. In region mode it changes only when the user
        /// picks a region; in the other modes ResolveCaptureRegion recomputes it from the screen
        /// layout.
        /// </summary>
        private Rectangle _captureRegion;
        private bool _recording;
        private bool _forceExit;
        /// <summary>
        /// True from the hand-off to the export task until its continuation runs on the UI thread.
        /// While set, StartRecording refuses and the settings stay disabled.
        /// </summary>
        private bool _exporting;
        /// <summary>
        /// Kept in UTC, so the max-duration check in captureTimer_Tick does not jump when the local
        /// clock shifts.
        /// </summary>
        private DateTime _recordStartUtc = DateTime.MinValue;
        /// <summary>
        /// Window state to restore after a region pick or a recording that minimized the form.
        /// </summary>
        private FormWindowState _windowStateBeforeRecord;
        private GlobalHotkeyHelper? _hotkey;
        private RecordingBorderController? _borderController;
        /// <summary>
        /// Set once the user picks a file in Browse. After that, a successful export keeps the
        /// chosen path instead of replacing it with a fresh timestamped default.
        /// </summary>
        private bool _userSelectedPath;

        public Form1()
        {
            InitializeComponent();
            // Runs before UpdateUiText, so the resource strings read there already use the
            // initialized language.
            LanguageManager.Initialize();
            // Fills the monitor list before anything resolves a region, so single-monitor mode has
            // a valid index.
            LoadMonitorList();
            // Setting Checked raises AreaModeChanged, which enables the select button.
            // _captureRegion is still Rectangle.Empty at this point, so Start is refused by its
            // under-10-pixel check until a region has been dragged.
            rbRegion.Checked = true;
            _captureRegion = ResolveCaptureRegion();
            UpdateRegionLabel();
            txtOutputPath.Text = GetDefaultOutputPath();
            SetupTrayIcon();
            UpdateTrayMenuState();
            UpdateUiText();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // A registration failure goes to the status line instead of aborting the load.
                // Recording can still be toggled from the window or the tray.
                _hotkey = new GlobalHotkeyHelper(this, Keys.F9, ToggleRecordingByHotkey);
            }
            catch (Exception ex)
            {
                SetStatus("F9 " + (LanguageManager.CurrentLanguage == LanguageManager.Language.English ? "hotkey registration failed: " : "热键注册失败：") + ex.Message);
            }
            // Subscribed after load, so the constructor's own UpdateUiText call is not repeated by
            // a language event.
            LanguageManager.LanguageChanged += LanguageManager_LanguageChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the hotkey and border overlay, which the designer container does not
                // own.
                _hotkey?.Dispose();
                _borderController?.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void LoadMonitorList()
        {
            cmbMonitor.Items.Clear();
            var screens = ScreenLayoutHelper.GetAllScreens();
            // Item i is screen i from GetAllScreens, so ResolveCaptureRegion can use the combo
            // index as an array index.
            for (var i = 0; i < screens.Length; i++)
            {
                cmbMonitor.Items.Add(ScreenLayoutHelper.GetScreenDisplayName(screens[i], i));
            }

            if (cmbMonitor.Items.Count > 0)
            {
                cmbMonitor.SelectedIndex = 0;
            }
        }

        private Rectangle ResolveCaptureRegion()
        {
            // Region mode returns the stored selection unchanged. The taskbar checkbox does not
            // apply to it.
            if (rbRegion.Checked)
            {
                return _captureRegion;
            }

            if (rbSingleMonitor.Checked)
            {
                var screens = ScreenLayoutHelper.GetAllScreens();
                var idx = cmbMonitor.SelectedIndex;
                // An index outside the array, for example after a monitor is unplugged, falls back
                // to the first screen.
                if (idx < 0 || idx >= screens.Length) idx = 0;
                // With the taskbar included, the full Bounds are used; otherwise WorkingArea,
                // which leaves out the taskbar strip.
                return chkIncludeTaskbar.Checked ? screens[idx].Bounds : screens[idx].WorkingArea;
            }

            // virtual desktop
            return chkIncludeTaskbar.Checked ? ScreenLayoutHelper.GetVirtualScreenBounds() : ScreenLayoutHelper.GetVirtualScreenWorkingArea();
        }

        private void SetupTrayIcon()
        {
            trayIcon.Icon = TrayIconHelper.CreateApplicationIcon();
            trayIcon.Text = Properties.Resources.TrayIconTitleWithHotkey;

            // Handlers are attached once. The language rebuild re-adds these same item objects, so
            // the handlers survive it.
            trayMenuShow.Click += (_, _) => ShowMainWindow();
            trayMenuToggle.Click += (_, _) => ToggleRecordingByHotkey();
            trayMenuAbout.Click += (_, _) => OpenAboutPage();
            trayMenuExit.Click += (_, _) => ExitApplication();
            trayIcon.DoubleClick += (_, _) => ShowMainWindow();

            BuildLanguageMenu();
        }

        /// <summary>
        /// Creates a new language submenu on every call. Inserting it at the separator's index
        /// places it directly after the toggle item and above the separator.
        /// </summary>
        private void BuildLanguageMenu()
        {
            var langMenu = new ToolStripMenuItem(Properties.Resources.TrayMenuLanguage);
            var zhItem = new ToolStripMenuItem(Properties.Resources.LangChinese);
            zhItem.Click += (_, _) => LanguageManager.ApplyLanguage(LanguageManager.Language.Chinese);
            var enItem = new ToolStripMenuItem(Properties.Resources.LangEnglish);
            enItem.Click += (_, _) => LanguageManager.ApplyLanguage(LanguageManager.Language.English);
            langMenu.DropDownItems.Add(zhItem);
            langMenu.DropDownItems.Add(enItem);
            trayMenu.Items.Insert(trayMenu.Items.IndexOf(trayMenuSep), langMenu);
        }

        private void OpenAboutPage()
        {
            try
            {
                // UseShellExecute is needed for the shell to open a URL with the default handler.
                // Any failure is swallowed, so the tray click simply does nothing.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(
                    "https://vendor.example/ScreGif_zh-CN.html") { UseShellExecute = true });
            }
            catch { }
        }

        private static string GetDefaultOutputPath()
        {
            // The folder under Pictures is created on every call. The file name carries the local
            // time to the second, in the form record_yyyyMMdd_HHmmss.gif.
            var baseDir = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),
                "DesktopGifRecorder");
            Directory.CreateDirectory(baseDir);
            return Path.Combine(baseDir, $"record_{DateTime.Now:yyyyMMdd_HHmmss}.gif");
        }

        /// <summary>
        /// Both the radio being unchecked and the one being checked raise CheckedChanged, so one
        /// switch runs this twice. The second run leaves the final state.
        /// </summary>
        private void AreaModeChanged(object? sender, EventArgs e)
        {
            btnSelectRegion.Enabled = rbRegion.Checked;
            cmbMonitor.Enabled = rbSingleMonitor.Checked;
            _captureRegion = ResolveCaptureRegion();
            UpdateRegionLabel();
        }

        private void cmbMonitor_SelectedIndexChanged(object? sender, EventArgs e)
        {
            // Monitor changes are ignored outside single-monitor mode, so they cannot overwrite a
            // dragged region.
            if (rbSingleMonitor.Checked)
            {
                _captureRegion = ResolveCaptureRegion();
                UpdateRegionLabel();
            }
        }

        /// <summary>
        /// The main window is minimized so it does not cover the area being picked. The finally
        /// block restores it unless a recording started that keeps it minimized
        /// (chkMinimizeOnRecord); such a recording gives it back at stop.
        /// </summary>
        private void btnSelectRegion_Click(object? sender, EventArgs e)
        {
            _windowStateBeforeRecord = WindowState;
            WindowState = FormWindowState.Minimized;
            // Lets the minimize and the Hide in Form1_Resize take effect before the selection
            // overlay opens.
            Application.DoEvents();
            try
            {
                using var selectForm = new RegionSelectForm();
                if (selectForm.ShowDialog() == DialogResult.OK)
                {
                    _captureRegion = selectForm.SelectedRegion;
                    rbRegion.Checked = true;
                    UpdateRegionLabel();
                    // UpdatePreview stores a clone, so this bitmap can be disposed at the end of
                    // the block.
                    using (var preview = selectForm.CreateSelectedRegionBitmap())
                    {
                        UpdatePreview(preview);
                    }
                    // The window is already minimized here, so StartRecording does not overwrite
                    // the state saved above.
                    StartRecording();
                }
            }
            finally
            {
                // The minimize hid the form (see Form1_Resize), and a hidden form takes a new
                // state without showing.
                if (!_recording || !chkMinimizeOnRecord.Checked)
                {
                    Show();
                    WindowState = _windowStateBeforeRecord;
                }
            }
        }

        private void ShowMainWindow()
        {
            // Show comes first because minimizing hid the form. The state is then forced to Normal
            // whatever it was before.
            Show();
            WindowState = FormWindowState.Normal;
            Activate();
            BringToFront();
        }

        private void UpdateRegionLabel()
        {
            if (rbVirtualDesktop.Checked)
            {
                lblRegionInfo.Text = Properties.Resources.CurrentPrefix + ScreenLayoutHelper.DescribeVirtualDesktop();
                return;
            }
            if (rbSingleMonitor.Checked)
            {
                // In single-monitor mode the label refresh also recomputes the region, so the text
                // matches the selected monitor.
                _captureRegion = ResolveCaptureRegion();
                lblRegionInfo.Text = Properties.Resources.CurrentPrefix + ScreenLayoutHelper.DescribeCaptureRegion(_captureRegion);
                return;
            }
            lblRegionInfo.Text = Properties.Resources.CurrentPrefix + ScreenLayoutHelper.DescribeCaptureRegion(_captureRegion);
        }

        private void btnBrowse_Click(object? sender, EventArgs e)
        {
            // Seeds the dialog from the current path text. Only an OK result changes the path and
            // marks it as user-chosen.
            using var dlg = new SaveFileDialog
            {
                Filter = Properties.Resources.GifFilter,
                FileName = Path.GetFileName(txtOutputPath.Text),
                InitialDirectory = Path.GetDirectoryName(txtOutputPath.Text)
            };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtOutputPath.Text = dlg.FileName;
                _userSelectedPath = true;
            }
        }

        private void UpdateUiText()
        {
            Text = Properties.Resources.AppTitle;
            grpArea.Text = Properties.Resources.GrpArea;
            rbVirtualDesktop.Text = Properties.Resources.RbVirtualDesktop;
            rbSingleMonitor.Text = Properties.Resources.RbSingleMonitor;
            rbRegion.Text = Properties.Resources.RbRegion;
            btnSelectRegion.Text = Properties.Resources.BtnSelectRegion;
            chkIncludeTaskbar.Text = Properties.Resources.ChkIncludeTaskbar;
            grpSettings.Text = Properties.Resources.GrpSettings;
            lblFps.Text = Properties.Resources.LblFps;
            lblMaxSeconds.Text = Properties.Resources.LblMaxSeconds;
            chkIncludeCursor.Text = Properties.Resources.ChkIncludeCursor;
            chkMinimizeOnRecord.Text = Properties.Resources.ChkMinimizeOnRecord;
            grpOutput.Text = Properties.Resources.GrpOutput;
            btnBrowse.Text = Properties.Resources.BtnBrowse;
            btnStart.Text = Properties.Resources.BtnStart;
            btnOpenFolder.Text = Properties.Resources.BtnOpenFolder;
            lblLoading.Text = Properties.Resources.LblLoading;
            trayMenuShow.Text = Properties.Resources.TrayMenuShow;
            trayMenuAbout.Text = Properties.Resources.TrayMenuAbout;
            trayMenuExit.Text = Properties.Resources.TrayMenuExit;
            // The status is reset only when idle, so a language switch during recording keeps the
            // live frame count.
            if (!_recording) lblStatus.Text = Properties.Resources.LblStatusReady;
        }

        private void LanguageManager_LanguageChanged(object? sender, EventArgs e)
        {
            UpdateUiText();
            UpdateTrayMenuState();
            trayIcon.Text = Properties.Resources.TrayIconTitleWithHotkey;
            // Clears the menu and re-adds the fixed items in their original order. Without the
            // clear, each change would stack another language submenu; the fresh one is then
            // inserted above the separator.
            trayMenu.Items.Clear();
            trayMenu.Items.Add(trayMenuShow);
            trayMenu.Items.Add(trayMenuToggle);
            trayMenu.Items.Add(trayMenuSep);
            trayMenu.Items.Add(trayMenuAbout);
            trayMenu.Items.Add(trayMenuExit);
            BuildLanguageMenu();
        }

        private void ToggleRecordingByHotkey()
        {
            // The hotkey callback may arrive off the UI thread. BeginInvoke re-posts the call to
            // the form's thread before any control is touched.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ToggleRecordingByHotkey));
                return;
            }

            if (_recording)
                StopRecordingAndSave();
            else
                StartRecording();
        }

        private void btnStart_Click(object? sender, EventArgs e)
        {
            StartRecording();
        }

        private void StartRecording()
        {
            if (_recording || _exporting) return;
            // Checks the stored selection before it is re-resolved. A region smaller than 10×10
            // pixels, including the initial empty one, is rejected.
            if (rbRegion.Checked && (_captureRegion.Width < 10 || _captureRegion.Height < 10))
            {
                MessageBox.Show(this, Properties.Resources.MsgSelectRegion,
                    Properties.Resources.MsgTitleTip, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            _captureRegion = ResolveCaptureRegion();

            // A window minimized already, as btnSelectRegion_Click leaves it, keeps the state
            // saved before that.
            if (chkMinimizeOnRecord.Checked && WindowState != FormWindowState.Minimized)
            {
                _windowStateBeforeRecord = WindowState;
                WindowState = FormWindowState.Minimized;
            }

            // Pumps messages so the minimized window is gone before the first frame is grabbed.
            Application.DoEvents();
            // Disposes any frames left from a capture that failed earlier.
            ClearFrames();
            SetRecordingUi(recording: true);
            ShowRecordingBorder();

            var fps = (int)numFps.Value;
            // The interval comes from integer division, and numFps allows 1 to 30: 10 fps gives
            // 100 ms, 30 fps gives 33 ms (about 30.3 fps), and 1 fps gives 1000 ms.
            captureTimer.Interval = Math.Max(20, 1000 / fps);
            _recordStartUtc = DateTime.UtcNow;
            _recording = true;
            UpdateTrayMenuState();
            captureTimer.Start();
            // Takes the first frame right away instead of one interval later.
            CaptureFrame();
            // A failed first frame has already stopped the recording and said why.
            if (!_recording) return;

            SetStatus(string.Format(Properties.Resources.StatusRecordingStarted, fps));
            trayIcon.ShowBalloonTip(2000, Properties.Resources.BalloonRecordingStartedTitle,
                Properties.Resources.BalloonRecordingStartedMessage, ToolTipIcon.Info);
        }

        private void captureTimer_Tick(object? sender, EventArgs e)
        {
            if (!_recording) return;

            var maxSeconds = (int)numMaxSeconds.Value;
            // Checked before capturing. With a 5-second limit at 10 fps, the tick that first sees
            // 5 seconds elapsed stops the recording, leaving roughly 50 frames plus the initial
            // one.
            if (maxSeconds > 0 && (DateTime.UtcNow - _recordStartUtc).TotalSeconds >= maxSeconds)
            {
                StopRecordingAndSave();
                return;
            }

            CaptureFrame();
        }

        private void CaptureFrame()
        {
            try
            {
                // The new bitmap is owned by _frames, and the preview receives its own copy.
                var frame = ScreenCaptureHelper.CaptureRegion(_captureRegion, chkIncludeCursor.Checked);
                _frames.Add(frame);
                UpdatePreview(frame);
                SetStatus(string.Format(Properties.Resources.StatusRecording, _frames.Count));
            }
            catch (Exception ex)
            {
                // Any capture error ends the recording the same way a stop does, except that
                // nothing is exported.
                captureTimer.Stop();
                _recording = false;
                HideRecordingBorder();
                SetRecordingUi(recording: false);
                UpdateTrayMenuState();
                MessageBox.Show(this, Properties.Resources.MsgCaptureFailed + ex.Message,
                    Properties.Resources.MsgTitleError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void StopRecordingAndSave()
        {
            // Returns at once only when idle with nothing captured. This makes a stray second stop
            // harmless.
            if (!_recording && _frames.Count == 0)
                return;

            captureTimer.Stop();
            _recording = false;
            HideRecordingBorder();
            UpdateTrayMenuState();

            // A hidden form, minimized and then hidden by Form1_Resize, is shown again as Normal.
            // A visible form gets back its saved state.
            if (chkMinimizeOnRecord.Checked && !Visible)
                ShowMainWindow();
            else if (chkMinimizeOnRecord.Checked)
                WindowState = _windowStateBeforeRecord;

            SetRecordingUi(false);

            if (_frames.Count == 0)
            {
                SetStatus(Properties.Resources.StatusNoFrames);
                return;
            }

            var outputPath = txtOutputPath.Text.Trim();
            if (string.IsNullOrEmpty(outputPath))
            {
                outputPath = GetDefaultOutputPath();
                txtOutputPath.Text = outputPath;
            }

            // Each GIF frame's delay is the nominal timer interval, not the measured time between
            // captures.
            var frameDelay = captureTimer.Interval;
            var frameCount = _frames.Count;
            // Copies the list and then clears _frames. The export task becomes the only owner of
            // these bitmaps and disposes them in its finally block.
            var framesToExport = new List<Bitmap>(_frames);
            _frames.Clear();

            SetStatus(string.Format(Properties.Resources.StatusExporting, frameCount));
            _exporting = true;
            SetExportingUi(exporting: true);

            // The task returns either the path or the caught exception as object. Because of that,
            // t.Result never throws, and the continuation tells the two apart by type.
            Task.Run(() =>
            {
                try
                {
                    GifExportService.SaveFrames(framesToExport, outputPath, frameDelay, progress =>
                    {
                        // The progress callback runs on the worker thread, so the progress bar is
                        // updated through BeginInvoke.
                        BeginInvoke(new Action(() => progressBar.Value = progress));
                    });
                    return (object)outputPath;
                }
                catch (Exception ex)
                {
                    return (object)ex;
                }
                finally
                {
                    foreach (var f in framesToExport) f.Dispose();
                }
            }).ContinueWith(t =>
            {
                // ContinueWith runs off the UI thread, so the result handling is marshalled back
                // with BeginInvoke.
                BeginInvoke(new Action(() =>
                {
                    _exporting = false;
                    SetExportingUi(exporting: false);
                    ClearPreviewOnly();

                    if (t.Result is Exception ex)
                    {
                        SetStatus(Properties.Resources.MsgExportFailed);
                        MessageBox.Show(this, ex.Message, Properties.Resources.MsgExportFailedTitle,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        var savedPath = (string)t.Result;
                        SetStatus(string.Format(Properties.Resources.MsgExportSuccess, savedPath, frameCount));
                        trayIcon.ShowBalloonTip(3000, Properties.Resources.BalloonSavedTitle,
                            savedPath, ToolTipIcon.Info);
                        MessageBox.Show(this, string.Format(Properties.Resources.MsgSavedDetails, savedPath, frameCount),
                            Properties.Resources.MsgTitleComplete, MessageBoxButtons.OK, MessageBoxIcon.Information);

                        // A new default path is generated only when the user has not picked one.
                        // This keeps the next recording from overwriting the file just saved.
                        if (!_userSelectedPath)
                            txtOutputPath.Text = GetDefaultOutputPath();
                    }
                }));
            });
        }

        private void ShowRecordingBorder()
        {
            // Created on first use and reused for later recordings. Dispose releases it.
            _borderController ??= new RecordingBorderController();
            _borderController.Show(_captureRegion);
        }

        private void HideRecordingBorder()
        {
            _borderController?.Hide();
        }

        private void UpdatePreview(Bitmap frame)
        {
            // Capture or selection results can arrive after the form is disposed; they are then
            // ignored.
            if (IsDisposed || preview.IsDisposed) return;
            var old = preview.Image;
            // The image is cloned because the caller keeps or disposes the original. The old image
            // is disposed only after it has been replaced.
            preview.Image = (Bitmap)frame.Clone();
            old?.Dispose();
        }

        private void ClearFrames()
        {
            foreach (var frame in _frames)
                frame.Dispose();
            _frames.Clear();
            ClearPreviewOnly();
        }

        private void ClearPreviewOnly()
        {
            var old = preview.Image;
            preview.Image = null;
            old?.Dispose();
        }

        private void SetRecordingUi(bool recording)
        {
            // Also writes _recording, so callers do not set that flag separately. The open-folder
            // button stays usable during recording and is disabled only while exporting.
            _recording = recording;
            btnStart.Enabled = !recording && !_exporting;
            grpArea.Enabled = !recording && !_exporting;
            grpSettings.Enabled = !recording && !_exporting;
            grpOutput.Enabled = !recording && !_exporting;
            btnBrowse.Enabled = !recording && !_exporting;
            btnOpenFolder.Enabled = !_exporting;
            UpdateTrayMenuState();
        }

        private void SetExportingUi(bool exporting)
        {
            btnStart.Enabled = !exporting;
            btnOpenFolder.Enabled = !exporting;
            grpArea.Enabled = !exporting;
            grpSettings.Enabled = !exporting;
            grpOutput.Enabled = !exporting;
            btnBrowse.Enabled = !exporting;
            lblLoading.Visible = exporting;
            progressBar.Visible = exporting;
            if (exporting)
                progressBar.Value = 0;
            // The wait cursor shows over the form while the export runs.
            Cursor = exporting ? Cursors.WaitCursor : Cursors.Default;
            UpdateTrayMenuState();
        }

        private void UpdateTrayMenuState()
        {
            trayMenuToggle.Text = _recording ? Properties.Resources.TrayMenuStop : Properties.Resources.TrayMenuStart;
        }

        private void SetStatus(string text)
        {
            lblStatus.Text = text;
            // Keeps the tray tooltip within 63 characters. For example, an 80-character status
            // shows only its first 63 there, while the label shows all of it.
            trayIcon.Text = text.Length > 63 ? text.Substring(0, 63) : text;
        }

        private void btnOpenFolder_Click(object? sender, EventArgs e)
        {
            var path = txtOutputPath.Text.Trim();
            if (string.IsNullOrEmpty(path))
            {
                path = GetDefaultOutputPath();
            }

            var folder = Path.GetDirectoryName(path);
            // Falls back to the Pictures folder when the path has no directory part or the
            // directory does not exist.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }

            // The folder is quoted so paths containing spaces reach Explorer as one argument.
            System.Diagnostics.Process.Start("explorer.exe", "\"" + folder + "\"");
        }

        private void Form1_Resize(object? sender, EventArgs e)
        {
            // Hiding on minimize leaves only the tray icon, and the tray or the hotkey brings the
            // window back.
            if (WindowState == FormWindowState.Minimized)
                Hide();
        }

        /// <summary>
        /// Closing by the user only hides the form to the tray unless an exit was requested
        /// through ExitApplication; a logoff or shutdown closes it.
        /// </summary>
        private void Form1_FormClosing(object? sender, FormClosingEventArgs e)
        {
            if (_forceExit || e.CloseReason != CloseReason.UserClosing)
            {
                if (_recording)
                {
                    captureTimer.Stop();
                    _recording = false;
                    HideRecordingBorder();
                }
                // Discards unsaved frames and the preview image before the form goes away.
                ClearFrames();
                return;
            }

            // Cancelling the close keeps the process alive in the tray.
            e.Cancel = true;
            Hide();
            trayIcon.ShowBalloonTip(2000, Properties.Resources.BalloonMinimizedTitle,
                Properties.Resources.BalloonMinimizedMessage, ToolTipIcon.Info);
        }

        private void ExitApplication()
        {
            if (_recording)
            {
                // Exiting during a recording asks first. Frames captured so far are discarded
                // without being saved.
                if (MessageBox.Show(this, Properties.Resources.MsgConfirmExit,
                        Properties.Resources.MsgTitleConfirmExit, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;

                captureTimer.Stop();
                _recording = false;
                HideRecordingBorder();
                ClearFrames();
            }

            // Lets the FormClosing triggered by Application.Exit pass instead of hiding to the
            // tray.
            _forceExit = true;
            // Hidden first so the icon does not stay behind in the notification area after exit.
            trayIcon.Visible = false;
            Application.Exit();
        }
    }
}
