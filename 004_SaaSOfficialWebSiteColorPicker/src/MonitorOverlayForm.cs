using System.Drawing;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ColorPicker
{
    /// <summary>
    /// Covers one monitor with a still of it taken when picking began, and draws the picking
    /// session's HUD on top, so the pixel sampled under the pointer is the one the user sees.
    /// </summary>
    internal sealed class MonitorOverlayForm : Form
    {
        private readonly ScreenPickerContext _context;
        private readonly Bitmap _snapshot;

        public MonitorOverlayForm(Screen targetScreen, ScreenPickerContext context)
        {
            TargetScreen = targetScreen;
            _context = context;

            Rectangle bounds = MultiScreenHelper.GetPhysicalBounds(targetScreen);
            _snapshot = new Bitmap(bounds.Width, bounds.Height);
            using (Graphics graphics = Graphics.FromImage(_snapshot))
            {
                graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            }

            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            Bounds = bounds;
            Cursor = Cursors.Cross;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        }

        public Screen TargetScreen { get; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The still covers the whole client area, so no background is painted under it.
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(_snapshot, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
            _context.Render(this, e.Graphics);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _snapshot.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
