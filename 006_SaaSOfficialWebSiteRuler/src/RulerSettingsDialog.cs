/*
 * Keeps the ruler's unit and its length in whole pixels, and raises SettingsChanged after each
 * user edit with a flag that tells whether the length moved. The length is stored only in pixels
 * and is converted for display, so switching units never changes it. ShowLength rewrites the
 * spinner, and ApplyTexts rebuilds the unit list, while _updating is set. This stops those writes
 * from coming back through the change handlers as user edits. Listeners read Unit and LengthPixels
 * once the event fires.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SaaS.OfficialWebSite.Ruler.Properties;

namespace SaaS.OfficialWebSite.Ruler
{
    /// <summary>
    /// Holds the ruler's unit and length and applies every change at once, so the ruler follows
    /// the values while the dialog stays open. Closing only hides it.
    /// </summary>
    internal sealed class RulerSettingsDialog : Form
    {
        /// <summary>
        /// Limits in pixels. ShowLength converts them to the current unit for the spinner's range,
        /// rounded to two places; at 96 DPI in cm that is 0.53 to 264.58.
        /// </summary>
        private const int MinLengthPixels = 20;
        private const int MaxLengthPixels = 10000;

        private readonly Label _lengthLabel;
        private readonly NumericUpDown _lengthBox;
        private readonly Label _lengthUnitLabel;
        private readonly Label _unitLabel;
        private readonly ComboBox _unitBox;
        private readonly Button _defaultButton;
        private readonly Button _closeButton;

        private RulerUnit _unit = RulerDefaults.Unit;
        /// <summary>
        /// The held value. The spinner only shows a rounded conversion of it, so reading the
        /// spinner back can land on the same pixel count.
        /// </summary>
        private int _lengthPixels = RulerDefaults.GetDefaultLengthPixels();
        /// <summary>
        /// Set while code writes the combo or spinner, so their change handlers return without
        /// touching state or raising SettingsChanged.
        /// </summary>
        private bool _updating;

        /// <summary>
        /// The event argument is true only when the pixel length changed. Unit-only changes pass
        /// false.
        /// </summary>
        public event EventHandler<RulerSettingsChangedEventArgs> SettingsChanged;

        public RulerSettingsDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 130);

            _lengthLabel = new Label { Location = new Point(12, 16), Size = new Size(70, 20) };
            _lengthBox = new NumericUpDown { Location = new Point(90, 13), Size = new Size(120, 24) };
            _lengthUnitLabel = new Label { Location = new Point(216, 16), Size = new Size(60, 20) };
            _unitLabel = new Label { Location = new Point(12, 52), Size = new Size(70, 20) };
            _unitBox = new ComboBox
            {
                Location = new Point(90, 49),
                Size = new Size(120, 24),
                DropDownStyle = ComboBoxStyle.DropDownList
            };
            _defaultButton = new Button { Location = new Point(90, 90), Size = new Size(95, 28) };
            _closeButton = new Button { Location = new Point(193, 90), Size = new Size(95, 28) };

            _lengthBox.ValueChanged += OnLengthValueChanged;
            _unitBox.SelectedIndexChanged += OnUnitSelected;
            _defaultButton.Click += OnDefaultClick;
            // Hides rather than closes, matching OnFormClosing, so the held values survive.
            _closeButton.Click += (s, e) => Hide();

            Controls.AddRange(new Control[]
            {
                _lengthLabel, _lengthBox, _lengthUnitLabel, _unitLabel, _unitBox, _defaultButton, _closeButton
            });
            // Escape clicks the close button, so it also only hides.
            CancelButton = _closeButton;

            ApplyTexts();
            // LanguageChanged is a static event, which keeps its subscribers reachable, so Dispose
            // removes this handler.
            LanguageManager.LanguageChanged += OnLanguageChanged;
        }

        public RulerUnit Unit
        {
            get { return _unit; }
            // Goes through the combo, so OnUnitSelected converts the display and raises the event.
            // Assigning the current unit raises nothing.
            set { _unitBox.SelectedIndex = (int)value; }
        }

        public int LengthPixels => _lengthPixels;

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Only user closes are turned into hides. Other close reasons, such as the owner
            // closing, go through.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // The ruler keeps this instance as the holder of its values.
                e.Cancel = true;
                Hide();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                LanguageManager.LanguageChanged -= OnLanguageChanged;
            }
            base.Dispose(disposing);
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            ApplyTexts();
        }

        private void ApplyTexts()
        {
            Text = Resources.SettingsTitle;
            _lengthLabel.Text = Resources.SettingsLength;
            _unitLabel.Text = Resources.SettingsUnit;
            _defaultButton.Text = Resources.SettingsDefault;
            _closeButton.Text = Resources.SettingsClose;

            // The items are rebuilt because the display names depend on the language. The flag,
            // with the index check in OnUnitSelected, keeps the clear and the reselect from
            // counting as a unit change.
            _updating = true;
            _unitBox.Items.Clear();
            foreach (RulerUnit unit in Enum.GetValues(typeof(RulerUnit)))
            {
                _unitBox.Items.Add(RulerUnitConverter.GetDisplayName(unit));
            }
            // The index and the unit cast into each other only while the enum's values run 0, 1, 2
            // and so on, since GetValues lists them by value.
            _unitBox.SelectedIndex = (int)_unit;
            _updating = false;
            ShowLength();
        }

        /// <summary>
        /// Shows the held pixel length in the current unit without raising a change.
        /// </summary>
        private void ShowLength()
        {
            _updating = true;
            // The range is set before Value, since NumericUpDown rejects a value outside its
            // current Minimum and Maximum.
            _lengthBox.DecimalPlaces = _unit == RulerUnit.Px ? 0 : 2;
            _lengthBox.Minimum = (decimal)Math.Round(RulerUnitConverter.PixelsToUnit(MinLengthPixels, _unit), 2);
            _lengthBox.Maximum = (decimal)Math.Round(RulerUnitConverter.PixelsToUnit(MaxLengthPixels, _unit), 2);
            _lengthBox.Value = (decimal)Math.Round(RulerUnitConverter.PixelsToUnit(_lengthPixels, _unit), 2);
            _lengthUnitLabel.Text = RulerUnitConverter.GetShortName(_unit);
            _updating = false;
        }

        private void OnUnitSelected(object sender, EventArgs e)
        {
            // Skips muted writes, the -1 index left by clearing the list, and a reselection of the
            // held unit.
            if (_updating || _unitBox.SelectedIndex < 0 || (RulerUnit)_unitBox.SelectedIndex == _unit)
            {
                return;
            }
            // Only the unit changes. ShowLength shows the same pixel length in the new unit, and
            // the event flags no length change.
            _unit = (RulerUnit)_unitBox.SelectedIndex;
            ShowLength();
            SettingsChanged?.Invoke(this, new RulerSettingsChangedEventArgs(false));
        }

        private void OnLengthValueChanged(object sender, EventArgs e)
        {
            if (_updating)
            {
                return;
            }
            // Converts back and rounds to whole pixels; for example, 100 mm at 96 DPI is 377.95,
            // which becomes 378.
            int pixels = (int)Math.Round(RulerUnitConverter.UnitToPixels((double)_lengthBox.Value, _unit));
            // A step smaller than a pixel can map back to the held length, and then nothing is
            // raised.
            if (pixels == _lengthPixels)
            {
                return;
            }
            _lengthPixels = pixels;
            SettingsChanged?.Invoke(this, new RulerSettingsChangedEventArgs(true));
        }

        private void OnDefaultClick(object sender, EventArgs e)
        {
            int pixels = RulerDefaults.GetDefaultLengthPixels();
            bool lengthChanged = pixels != _lengthPixels;
            // Nothing is raised when both the length and the unit are already at their defaults.
            if (!lengthChanged && _unit == RulerDefaults.Unit)
            {
                return;
            }
            _lengthPixels = pixels;
            _unit = RulerDefaults.Unit;
            // _unit is already assigned, so the combo write and ShowLength raise nothing. The
            // single event below carries whether the length moved.
            _updating = true;
            _unitBox.SelectedIndex = (int)_unit;
            _updating = false;
            ShowLength();
            SettingsChanged?.Invoke(this, new RulerSettingsChangedEventArgs(lengthChanged));
        }
    }
}
