/*
 * Draws a borderless, topmost strip as a ruler. Its width in pixels is the length held by an owned
 * RulerSettingsDialog, which also holds the unit, and both are read from the dialog on every
 * paint. The menu's unit items only set the dialog's Unit, so menu and dialog changes come back
 * through the same SettingsChanged handler, which resizes when the length moved, refreshes the
 * check marks and repaints. Painting walks minor steps to draw ticks, then labels the major steps,
 * skipping labels that would overlap. Dragging with the left button moves the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SaaS.OfficialWebSite.Ruler.Properties;

namespace SaaS.OfficialWebSite.Ruler
{
    internal sealed class ScreenRulerForm : Form
    {
        /// <summary>
        /// Fixed height; only the width follows the length.
        /// </summary>
        private const int RulerHeight = 56;
        /// <summary>
        /// Least pixel space between neighbouring labels, used when choosing the label stride.
        /// </summary>
        private const int LabelGap = 4;
        private static readonly Color RulerBackColor = Color.FromArgb(250, 236, 170);

        private readonly RulerSettingsDialog _settings;
        private readonly ToolStripMenuItem _unitMenu;
        private readonly ToolStripMenuItem _settingsMenu;
        private readonly ToolStripMenuItem _languageMenu;
        private readonly ToolStripMenuItem _chineseMenu;
        private readonly ToolStripMenuItem _englishMenu;
        private readonly ToolStripMenuItem _exitMenu;
        private Point _dragOffset;
        private bool _dragging;

        public ScreenRulerForm()
        {
            LanguageManager.Initialize();

            FormBorderStyle = FormBorderStyle.None;
            TopMost = true;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = RulerBackColor;
            DoubleBuffered = true;

            using (Graphics g = CreateGraphics())
            {
                // Set before the dialog is built, since the dialog converts its spinner range and
                // value with this DPI.
                RulerUnitConverter.Dpi = (int)Math.Round(g.DpiX);
            }

            _settings = new RulerSettingsDialog { Owner = this };
            _settings.SettingsChanged += OnRulerSettingsChanged;
            // The window's width is taken from the dialog's held pixel length.
            ClientSize = new Size(_settings.LengthPixels, RulerHeight);

            _unitMenu = new ToolStripMenuItem();
            foreach (RulerUnit unit in Enum.GetValues(typeof(RulerUnit)))
            {
                // A separate local per item, so each click handler sets its own unit.
                RulerUnit chosen = unit;
                // The Tag holds the unit, which ApplyTexts and UpdateChecks read back. The click
                // goes through the dialog, whose SettingsChanged then updates this form.
                _unitMenu.DropDownItems.Add(new ToolStripMenuItem(string.Empty, null, (s, e) => _settings.Unit = chosen) { Tag = unit });
            }
            _settingsMenu = new ToolStripMenuItem(string.Empty, null, (s, e) => ShowSettings());
            _chineseMenu = new ToolStripMenuItem(string.Empty, null, (s, e) => LanguageManager.ApplyLanguage(LanguageManager.Language.Chinese));
            _englishMenu = new ToolStripMenuItem(string.Empty, null, (s, e) => LanguageManager.ApplyLanguage(LanguageManager.Language.English));
            _languageMenu = new ToolStripMenuItem(string.Empty, null, _chineseMenu, _englishMenu);
            _exitMenu = new ToolStripMenuItem(string.Empty, null, (s, e) => Close());
            // Items are reached by position elsewhere: unit 0, settings 1, language 2, exit 4.
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.AddRange(new ToolStripItem[]
            {
                _unitMenu, _settingsMenu, _languageMenu, new ToolStripSeparator(), _exitMenu
            });

            ApplyTexts();
            LanguageManager.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// The labelled major ticks in the current unit, as x offset and text; the painting uses
        /// this list.
        /// </summary>
        internal IEnumerable<KeyValuePair<int, string>> GetMajorLabels()
        {
            RulerTickScheme scheme = RulerTickSchemes.GetScheme(_settings.Unit);
            double length = RulerUnitConverter.PixelsToUnit(ClientSize.Width, _settings.Unit);
            // Counting i avoids adding up floating steps. The 1e-6 tolerance keeps an end label
            // that falls exactly on the length. For example, 756 px at 96 DPI is 20.0025 cm, which
            // gives labels 0 to 20, and in inches it is 7.875, which gives 0 to 7.
            for (int i = 0; i * scheme.MajorStep <= length + 1e-6; i++)
            {
                double value = i * scheme.MajorStep;
                yield return new KeyValuePair<int, string>(ToX(value), RulerUnitConverter.FormatUnitValue(value, _settings.Unit));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            RulerUnit unit = _settings.Unit;
            RulerTickScheme scheme = RulerTickSchemes.GetScheme(unit);
            double length = RulerUnitConverter.PixelsToUnit(ClientSize.Width, unit);

            using (var tickPen = new Pen(scheme.TickColor))
            using (var labelBrush = new SolidBrush(scheme.LabelColor))
            {
                g.DrawRectangle(tickPen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
                // Counting minor steps keeps the values exact enough to match the larger steps.
                for (int i = 0; i * scheme.MinorStep <= length + 1e-6; i++)
                {
                    int height = GetTickHeight(scheme, i * scheme.MinorStep);
                    // A zero height draws no line, as with the pixel scheme's minor ticks.
                    if (height > 0)
                    {
                        int x = ToX(i * scheme.MinorStep);
                        g.DrawLine(tickPen, x, 0, x, height);
                    }
                }

                // Crowded labels, as with pixels, are thinned to every 2nd, 5th, 10th... major tick.
                var labels = new List<KeyValuePair<int, string>>(GetMajorLabels());
                float widest = 0;
                foreach (KeyValuePair<int, string> label in labels)
                {
                    // The widest label across the whole ruler sets one stride that fits every
                    // label.
                    widest = Math.Max(widest, g.MeasureString(label.Value, Font).Width);
                }
                double majorPixels = RulerUnitConverter.UnitToPixels(scheme.MajorStep, unit);
                int stride = 1;
                // The stride runs 1, 2, 5, 10, 20, 50 and so on until that many major steps span
                // the widest label plus the gap. If labels are 30 px wide with 10 px major steps,
                // 34 px is needed, so 1 and 2 fail and 5 (50 px) is used.
                for (int k = 1; stride * majorPixels < widest + LabelGap; k++)
                {
                    stride = new[] { 1, 2, 5 }[k % 3] * (int)Math.Pow(10, k / 3);
                }
                for (int i = 0; i < labels.Count; i += stride)
                {
                    float width = g.MeasureString(labels[i].Value, Font).Width;
                    // Each label is centred on its tick but clamped inside the window, so the
                    // labels at 0 and at the far end stay whole.
                    float left = Math.Max(0, Math.Min(labels[i].Key - width / 2, ClientSize.Width - width));
                    g.DrawString(labels[i].Value, Font, labelBrush, left, scheme.MajorTickHeight + 2);
                }
                string unitName = RulerUnitConverter.GetShortName(unit);
                // The unit name sits in the bottom-left corner.
                g.DrawString(unitName, Font, labelBrush, 3, ClientSize.Height - Font.Height - 3);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                _dragging = true;
                // The point pressed inside the window. OnMouseMove keeps that point under the
                // cursor, using the screen position because the window itself moves.
                _dragOffset = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragging)
            {
                Point cursor = Cursor.Position;
                Location = new Point(cursor.X - _dragOffset.X, cursor.Y - _dragOffset.Y);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing any button ends the drag.
            _dragging = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                LanguageManager.LanguageChanged -= OnLanguageChanged;
                // The dialog only hides on user close, so the ruler disposes it here.
                _settings.Dispose();
            }
            base.Dispose(disposing);
        }

        private static int GetTickHeight(RulerTickScheme scheme, double value)
        {
            // Major is tested first, then MidSteps in order. A major value is also a multiple of
            // every finer step, so the first match gives the tallest tick.
            if (IsMultiple(value, scheme.MajorStep))
            {
                return scheme.MajorTickHeight;
            }
            for (int k = 0; k < scheme.MidSteps.Length; k++)
            {
                if (IsMultiple(value, scheme.MidSteps[k]))
                {
                    return scheme.MidTickHeights[k];
                }
            }
            return scheme.MinorTickHeight;
        }

        private static bool IsMultiple(double value, double step)
        {
            double ratio = value / step;
            // The tolerance absorbs floating error; for example, 0.3/0.1 gives 2.9999999999999996
            // and still counts as a multiple.
            return Math.Abs(ratio - Math.Round(ratio)) < 1e-6;
        }

        /// <summary>
        /// The tick at the full length would fall just past the last pixel column, so it is kept
        /// on the edge.
        /// </summary>
        private int ToX(double value)
        {
            int x = (int)Math.Round(RulerUnitConverter.UnitToPixels(value, _settings.Unit));
            // At 96 DPI, 20 cm is 755.9 px, which rounds to 756 and is then pulled back to 755 on
            // a 756-wide window.
            return Math.Min(x, ClientSize.Width - 1);
        }

        private void ShowSettings()
        {
            _settings.Show();
            // Activate brings forward a dialog that is already open.
            _settings.Activate();
        }

        private void OnRulerSettingsChanged(object sender, RulerSettingsChangedEventArgs e)
        {
            // A unit-only change keeps the size and just repaints in the new unit.
            if (e.LengthChanged)
            {
                ClientSize = new Size(_settings.LengthPixels, RulerHeight);
            }
            // Keeps the menu's check marks in step with changes made in the dialog.
            UpdateChecks();
            Invalidate();
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            ApplyTexts();
        }

        private void ApplyTexts()
        {
            Text = Resources.AppTitle;
            _unitMenu.Text = Resources.MenuUnit;
            foreach (ToolStripMenuItem item in _unitMenu.DropDownItems)
            {
                item.Text = RulerUnitConverter.GetDisplayName((RulerUnit)item.Tag);
            }
            _settingsMenu.Text = Resources.MenuSettings;
            _languageMenu.Text = Resources.MenuLanguage;
            _chineseMenu.Text = Resources.LanguageChinese;
            _englishMenu.Text = Resources.LanguageEnglish;
            _exitMenu.Text = Resources.MenuExit;
            UpdateChecks();
        }

        private void UpdateChecks()
        {
            foreach (ToolStripMenuItem item in _unitMenu.DropDownItems)
            {
                item.Checked = (RulerUnit)item.Tag == _settings.Unit;
            }
            // The language check marks come from LanguageManager, whatever made the switch.
            _chineseMenu.Checked = LanguageManager.CurrentLanguage == LanguageManager.Language.Chinese;
            _englishMenu.Checked = LanguageManager.CurrentLanguage == LanguageManager.Language.English;
        }
    }
}
