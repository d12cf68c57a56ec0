using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SaaS.OfficialWebSite.ColorPicker.Tests
{
    public class Form1Tests
    {
        public Form1Tests()
        {
            Sandbox.ClearHistory();
        }

        [Fact]
        public void PickPutsTheColourUnderThePointerInTheBoxesAndOnTopOfTheHistory()
        {
            // Under the hint bar that the overlay draws at the top centre: the screen's colour
            // is picked, not the bar's.
            using (new ColourWindow("#3366cc", 540, 0, 200))
            using (var app = new App())
            {
                StartPicking(app);
                Sandbox.Run("xdotool", "mousemove 640 30 mousedown 1 sleep 0.15 mouseup 1");
                WaitForMainWindow(app);

                var history = app.Field<ListView>("lvHistory");
                Assert.Equal("#3366CC", app.Ui(() => app.Field<TextBox>("txtHex").Text));
                Assert.Equal("rgb(51, 102, 204)", app.Ui(() => app.Field<TextBox>("txtRgb").Text));
                Assert.Equal("X: 640, Y: 30", app.Ui(() => app.Field<TextBox>("txtCoordinate").Text));
                Assert.Equal("#3366CC", app.Ui(() => history.Items[0].SubItems[4].Text));
                Assert.Equal(Color.FromArgb(51, 102, 204).ToArgb(), new ColorHistory().Records[0].Color.ToArgb());
            }
        }

        [Fact]
        public void EscapeCancelsAndAddsNothing()
        {
            using (var app = new App())
            {
                StartPicking(app);
                // 200 px from the right edge the HUD, 320 px wide, flips to the pointer's left.
                Sandbox.Run("xdotool", "mousemove 1080 130");
                var picker = app.Ui(() => Application.OpenForms.OfType<ScreenColorPickerForm>().Single());
                var context = (ScreenPickerContext)typeof(ScreenColorPickerForm).GetField("_context", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(picker);
                Sandbox.WaitFor(() => app.Ui(() => context.CursorScreenPoint.X) == 1080, "the HUD to follow the pointer");
                Assert.InRange(app.Ui(() => context.LastHudBounds.Right), 0, 1080);
                Sandbox.Run("xdotool", "keydown Escape sleep 0.15 keyup Escape");
                WaitForMainWindow(app);

                Assert.Equal(0, app.Ui(() => app.Field<ListView>("lvHistory").Items.Count));
                Assert.Equal(string.Empty, app.Ui(() => app.Field<TextBox>("txtHex").Text));
                Assert.Equal(0, new ColorHistory().Count);
            }
        }

        [Fact]
        public void HistoryComesBackAfterARestartNewestFirst()
        {
            var history = new ColorHistory();
            history.Add(new ColorPickRecord { PickedAt = DateTime.Now, ScreenPoint = new Point(1, 2), Color = Color.FromArgb(255, 0, 0) });
            history.Add(new ColorPickRecord { PickedAt = DateTime.Now, ScreenPoint = new Point(3, 4), Color = Color.FromArgb(0, 0, 255) });

            using (var app = new App())
            {
                var rows = app.Ui(() => app.Field<ListView>("lvHistory").Items.Cast<ListViewItem>()
                    .Select(i => i.Text + " " + i.SubItems[4].Text).ToArray());
                // Numbered as a pick numbers them: the newest has the highest number.
                Assert.Equal(new[] { "2 #0000FF", "1 #FF0000" }, rows);
            }
        }

        [Fact]
        public void CopyButtonPutsItsValueOnTheClipboardAndSaysCopied()
        {
            new ColorHistory().Add(new ColorPickRecord { PickedAt = DateTime.Now, ScreenPoint = new Point(5, 6), Color = Color.FromArgb(51, 102, 204) });
            using (var app = new App())
            {
                app.Ui(() => app.Field<ListView>("lvHistory").Items[0].Selected = true);
                var button = app.Field<Button>("btnCopyHsl");
                string copyText = app.Ui(() => button.Text);
                app.Click(button);

                Sandbox.WaitFor(() => Sandbox.Run("xclip", "-o -selection clipboard") == "hsl(220, 60%, 50%)", "the clipboard");
                Assert.Equal(Properties.Resources.BtnCopied, app.Ui(() => button.Text));
                Sandbox.WaitFor(() => app.Ui(() => button.Text) == copyText, "the button text to come back", 3000);
            }
        }

        private static void StartPicking(App app)
        {
            app.Click(app.Field<Button>("btnPickColor"));
            // The overlays arm input as they show, within the same UI callback.
            Sandbox.WaitFor(() => app.Ui(() => Application.OpenForms.OfType<MonitorOverlayForm>().Any(f => f.Visible)), "the overlays");
        }

        private static void WaitForMainWindow(App app)
        {
            Sandbox.WaitFor(() => app.Ui(() => app.Form.Visible && !Application.OpenForms.OfType<MonitorOverlayForm>().Any()), "the main window to come back");
        }
    }
}
