using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ColorPicker
{
    /// <summary>
    /// Runs one picking session as a modal dialog: an overlay per monitor while the session polls
    /// the pointer; OK with the picked pixel, Cancel when the user cancels. The dialog itself is a
    /// tiny window off screen that only hosts the modal loop.
    /// </summary>
    internal sealed class ScreenColorPickerForm : Form
    {
        private readonly ScreenPickerContext _context = new ScreenPickerContext();
        private readonly List<MonitorOverlayForm> _overlays = new List<MonitorOverlayForm>();
        private string _lastScreenName;
        private int _overlaysShown;

        public ScreenColorPickerForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            Bounds = new Rectangle(-32000, -32000, 1, 1);
            _context.Updated += Context_Updated;
            _context.Picked += Context_Picked;
            _context.Cancelled += Context_Cancelled;
        }

        public bool WasPicked { get; private set; }

        public Point PickedPoint { get; private set; }

        public Color PickedColor { get; private set; }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);

            // The still is taken before any overlay shows, so it holds none of them.
            ScreenCaptureHelper.TakeStill();
            foreach (Screen screen in Screen.AllScreens)
            {
                _overlays.Add(new MonitorOverlayForm(screen, _context));
            }

            _context.Start();
            _lastScreenName = _context.ActiveScreen?.DeviceName;

            foreach (MonitorOverlayForm overlay in _overlays)
            {
                overlay.Shown += Overlay_Shown;
                overlay.Show(this);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _context.Stop();
            foreach (MonitorOverlayForm overlay in _overlays)
            {
                overlay.Close();
                overlay.Dispose();
            }

            _overlays.Clear();
            ScreenCaptureHelper.ReleaseStill();
            _context.Dispose();
            base.OnFormClosed(e);
        }

        private void Overlay_Shown(object sender, System.EventArgs e)
        {
            // Buttons are only read once every overlay is up, so the click on 取色 that opened
            // this dialog cannot count as a pick.
            if (++_overlaysShown == _overlays.Count)
            {
                _context.ArmInput();
            }
        }

        private void Context_Updated()
        {
            string screenName = _context.ActiveScreen?.DeviceName;
            foreach (MonitorOverlayForm overlay in _overlays)
            {
                Rectangle bounds = _context.GetInvalidateBounds(overlay);
                if (!bounds.IsEmpty)
                {
                    overlay.Invalidate(bounds);
                }
                else if (overlay.TargetScreen.DeviceName == _lastScreenName && _lastScreenName != screenName)
                {
                    // The pointer left this monitor: clear the HUD it still shows.
                    overlay.Invalidate();
                }
            }

            _lastScreenName = screenName;
        }

        private void Context_Picked(Color color, Point point)
        {
            WasPicked = true;
            PickedColor = color;
            PickedPoint = point;
            DialogResult = DialogResult.OK;
        }

        private void Context_Cancelled()
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
