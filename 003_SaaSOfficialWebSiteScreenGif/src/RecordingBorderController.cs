using System;
using System.Drawing;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.ScreenGif
{
    /// <summary>
    /// Marks the recorded region with a red frame made of four thin topmost windows lying just
    /// outside it, so the frame is seen by the user but never captured.
    /// </summary>
    internal sealed class RecordingBorderController : IDisposable
    {
        private const int Thickness = 3;
        private readonly Form[] _edges = new Form[4];

        public RecordingBorderController()
        {
            for (var i = 0; i < _edges.Length; i++)
            {
                _edges[i] = new EdgeForm();
            }
        }

        public void Show(Rectangle region)
        {
            var outer = Rectangle.Inflate(region, Thickness, Thickness);
            _edges[0].Bounds = new Rectangle(outer.Left, outer.Top, outer.Width, Thickness);
            _edges[1].Bounds = new Rectangle(outer.Left, region.Bottom, outer.Width, Thickness);
            _edges[2].Bounds = new Rectangle(outer.Left, region.Top, Thickness, region.Height);
            _edges[3].Bounds = new Rectangle(region.Right, region.Top, Thickness, region.Height);
            foreach (var edge in _edges)
            {
                edge.Show();
            }
        }

        public void Hide()
        {
            foreach (var edge in _edges)
            {
                edge.Hide();
            }
        }

        public void Dispose()
        {
            foreach (var edge in _edges)
            {
                edge.Dispose();
            }
        }

        private sealed class EdgeForm : Form
        {
            public EdgeForm()
            {
                FormBorderStyle = FormBorderStyle.None;
                StartPosition = FormStartPosition.Manual;
                ShowInTaskbar = false;
                TopMost = true;
                BackColor = Color.Red;
                // Form keeps a minimum size; a 3-pixel strip needs it lifted.
                MinimumSize = Size.Empty;
            }

            protected override bool ShowWithoutActivation => true;
        }
    }
}
