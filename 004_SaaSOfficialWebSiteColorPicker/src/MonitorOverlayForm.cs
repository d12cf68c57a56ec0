using System.Drawing;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ColorPicker
{
    /// <summary>
    /// Covers one monitor with its part of the still that ScreenCaptureHelper took when picking
    /// began, and draws the picking session's HUD on top. The pixels sampled come from the same
    /// still, so they are the screen the user sees, under the HUD and the bars too.
    /// </summary>
    internal sealed class MonitorOverlayForm : Form
    {
        private readonly ScreenPickerContext _context;
        private readonly Rectangle _bounds;

        public MonitorOverlayForm(Screen targetScreen, ScreenPickerContext context)
        {
            TargetScreen = targetScreen;
            _context = context;

            _bounds = MultiScreenHelper.GetPhysicalBounds(targetScreen);

            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            Bounds = _bounds;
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
            Rectangle screenArea = e.ClipRectangle;
            screenArea.Offset(_bounds.Location);
            ScreenCaptureHelper.DrawStill(e.Graphics, e.ClipRectangle, screenArea);
            _context.Render(this, e.Graphics);
        }
    }
}
