/*
 * Drives a real ScreenRulerForm by pumping its message loop and by moving the actual mouse with
 * the xdotool command, so a display and xdotool are needed. Parallel runs are turned off for the
 * assembly because the form, the static DPI and the language are shared. Each test starts in
 * Chinese and snapshots the user.config files first. Dispose then deletes settings files the test
 * created, along with their emptied folders, and writes back the saved bytes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SaaS.OfficialWebSite.Ruler.Tests
{
    /// <summary>
    /// Drives the ruler as Program starts it. The language is saved in the user's settings file,
    /// which each test puts back as it found it.
    /// </summary>
    public sealed class ScreenRulerFormTests : IDisposable
    {
        private static readonly string DataRoot = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        /// <summary>
        /// Field initializers run before the constructor, so this snapshot is taken before the
        /// language switch there can save settings.
        /// </summary>
        private readonly Dictionary<string, byte[]> _savedSettings = SnapshotSettings();
        private readonly ScreenRulerForm _form;

        public ScreenRulerFormTests()
        {
            // Set before the form exists, so its first texts are Chinese.
            LanguageManager.ApplyLanguage(LanguageManager.Language.Chinese);
            _form = new ScreenRulerForm();
            _form.Show();
            // Showing is asynchronous, so messages are pumped until the handle exists and the form
            // is visible.
            Assert.True(PumpUntil(() => _form.Visible && _form.IsHandleCreated));
        }

        public void Dispose()
        {
            _form.Dispose();
            // This call may save settings, and the writes below then restore the original files.
            LanguageManager.ApplyLanguage(LanguageManager.Language.Chinese);
            foreach (string file in SnapshotSettings().Keys.Except(_savedSettings.Keys))
            {
                File.Delete(file);
                // Walks up from the deleted file, removing each folder left empty, and stops at
                // DataRoot or at the first folder that still has entries.
                for (string dir = Path.GetDirectoryName(file); dir != DataRoot && !Directory.EnumerateFileSystemEntries(dir).Any(); dir = Path.GetDirectoryName(dir))
                {
                    Directory.Delete(dir);
                }
            }
            foreach (KeyValuePair<string, byte[]> saved in _savedSettings)
            {
                File.WriteAllBytes(saved.Key, saved.Value);
            }
        }

        /// <summary>
        /// Mono keeps user settings in a folder named after the company and the entry assembly,
        /// such as "Mono development team/SaaS.OfficialWebSite.Ruler.Tests_StrongName_...".
        /// </summary>
        private static Dictionary<string, byte[]> SnapshotSettings()
        {
            // Any folder under DataRoot, then the folders inside it that match the assembly-name
            // pattern, then every user.config below those.
            return Directory.GetDirectories(DataRoot)
                .SelectMany(d => Directory.GetDirectories(d, "SaaS.OfficialWebSite.Ruler*"))
                .SelectMany(d => Directory.GetFiles(d, "user.config", SearchOption.AllDirectories))
                .ToDictionary(f => f, File.ReadAllBytes);
        }

        [Fact]
        public void DefaultRulerIsTwentyCentimetresAndDrags()
        {
            Assert.Equal(96, RulerUnitConverter.Dpi);
            // 20 cm at 96 DPI is 755.9 px, which rounds to 756.
            Assert.Equal(756, _form.ClientSize.Width);
            Assert.True(_form.TopMost);
            Assert.Equal(FormBorderStyle.None, _form.FormBorderStyle);
            Assert.Equal("屏幕尺子", _form.Text);
            Assert.Equal(Enumerable.Range(0, 21).Select(i => i.ToString()), Labels());

            Point start = _form.PointToScreen(new Point(100, 30));
            Point before = _form.Location;
            // Presses at (100, 30) inside the form and moves 60 right and 90 down in steps. The
            // window must end up moved by the same amount.
            Xdotool($"mousemove {start.X} {start.Y} mousedown 1 sleep 0.1 mousemove {start.X + 40} {start.Y + 70} sleep 0.1 mousemove {start.X + 60} {start.Y + 90} sleep 0.1 mouseup 1");
            Assert.True(PumpUntil(() => _form.Location == new Point(before.X + 60, before.Y + 90)), "at " + _form.Location);
        }

        [Fact]
        public void UnitMenuRelabelsWithoutResizing()
        {
            // Menu 0 is the unit menu, and an item's index equals the enum value.
            MenuItem(0, (int)RulerUnit.Inch).PerformClick();

            Assert.Equal(756, _form.ClientSize.Width);
            // 756 px is 7.875 inches, so the labels run 0 to 7.
            Assert.Equal(new[] { "0", "1", "2", "3", "4", "5", "6", "7" }, Labels());
            Assert.True(MenuItem(0, (int)RulerUnit.Inch).Checked);
            Assert.False(MenuItem(0, (int)RulerUnit.Cm).Checked);
        }

        [Fact]
        public void SettingsLengthResizesAndUnitAloneDoesNot()
        {
            ((ToolStripMenuItem)_form.ContextMenuStrip.Items[1]).PerformClick();
            RulerSettingsDialog dialog = _form.OwnedForms.OfType<RulerSettingsDialog>().Single();
            Assert.True(PumpUntil(() => dialog.Visible));
            var raised = new List<bool>();
            dialog.SettingsChanged += (s, e) => raised.Add(e.LengthChanged);

            // Setting the index directly runs the same handler a user pick would.
            dialog.Controls.OfType<ComboBox>().Single().SelectedIndex = (int)RulerUnit.Mm;
            Assert.Equal(new[] { false }, raised);
            Assert.Equal(756, _form.ClientSize.Width);
            Assert.Equal("0 10 20 30 40 50 60 70 80 90 100 110 120 130 140 150 160 170 180 190 200", string.Join(" ", Labels()));

            NumericUpDown length = dialog.Controls.OfType<NumericUpDown>().Single();
            // 756 px is 200.025 mm, shown rounded to two places as 200.02.
            Assert.Equal(200.02m, length.Value);
            length.Value = 100m;
            Assert.Equal(new[] { false, true }, raised);
            // 100 mm converts back to 377.95, which rounds to 378 px.
            Assert.Equal(378, _form.ClientSize.Width);
            Assert.Equal("100", Labels().Last());

            // The button is found by its localized text.
            dialog.Controls.OfType<Button>().Single(b => b.Text == Properties.Resources.SettingsDefault).PerformClick();
            // The default restores 756 px and centimetres, so the flag is true.
            Assert.Equal(new[] { false, true, true }, raised);
            Assert.Equal(756, _form.ClientSize.Width);
            Assert.Equal(RulerUnit.Cm, dialog.Unit);
            Assert.Equal(20.00m, length.Value);
        }

        [Fact]
        public void LanguageSwitchesAllTextsIsSavedAndExitCloses()
        {
            ((ToolStripMenuItem)_form.ContextMenuStrip.Items[1]).PerformClick();
            RulerSettingsDialog dialog = _form.OwnedForms.OfType<RulerSettingsDialog>().Single();

            // Item 1 of the language menu is English.
            MenuItem(2, 1).PerformClick();

            Assert.Equal("Screen Ruler", _form.Text);
            Assert.Equal("Exit", _form.ContextMenuStrip.Items[4].Text);
            Assert.Equal("Inches", MenuItem(0, (int)RulerUnit.Inch).Text);
            Assert.True(MenuItem(2, 1).Checked);
            Assert.Equal("Ruler Settings", dialog.Text);
            Assert.Equal("Centimeters", dialog.Controls.OfType<ComboBox>().Single().Text);
            // Reload rereads the stored settings, so this checks that the switch was saved, not
            // just applied.
            Properties.Settings.Default.Reload();
            Assert.Equal(1, Properties.Settings.Default.Language);

            MenuItem(2, 0).PerformClick();
            Assert.Equal("屏幕尺子", _form.Text);
            Assert.Equal("尺子设置", dialog.Text);

            ((ToolStripMenuItem)_form.ContextMenuStrip.Items[4]).PerformClick();
            // The exit item calls Close, and messages are pumped until the form is disposed.
            Assert.True(PumpUntil(() => _form.IsDisposed));
        }

        private IEnumerable<string> Labels()
        {
            return _form.GetMajorLabels().Select(l => l.Value).ToList();
        }

        private ToolStripMenuItem MenuItem(int menu, int item)
        {
            return (ToolStripMenuItem)((ToolStripMenuItem)_form.ContextMenuStrip.Items[menu]).DropDownItems[item];
        }

        private static void Xdotool(string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
            }
        }

        private static bool PumpUntil(Func<bool> condition, int timeoutMs = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < timeoutMs)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // Keeps running DoEvents so the form handles its messages, and returns false if the
            // condition still fails after the timeout (5 s by default).
            return condition();
        }
    }
}
