/*
 * Exercises the tool's full paths on real forms: the global hotkey opening the full-screen
 * overlay, copying and pinning a region, resizing a pinned window, OCR against a local stub
 * server, and refusing a hotkey another window already holds. The forms are driven through the Ui
 * helpers, which call private handlers and pump the message loop while waiting. Parallel runs are
 * turned off for the assembly because the tests share Settings.Default, the clipboard,
 * Application.OpenForms and system-wide hotkeys. Overlay coordinates in the asserts are
 * region-local: Ui.Overlay's region starts at (10,10) of a capture whose pixel (x,y) has the
 * colour (x, y, 128).
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using FontAwesome.Sharp;
using SaaS.OfficialWebSite.Screenshot.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SaaS.OfficialWebSite.Screenshot.Tests
{
    public class JobTests
    {
        [Fact]
        public void HotkeyOpensOverlayOnTheCapture()
        {
            // Set in memory only: nothing is saved to the user's settings.
            Settings.Default.HotkeyModifiers = HotkeyModifiers.Control | HotkeyModifiers.Shift;
            Settings.Default.HotkeyKey = Keys.F9;
            using (var form = new Form1())
            {
                form.Show();
                // Showing the form creates its window handle before any key is sent.
                Ui.Until(() => form.Visible);
                // Set by the timer once an overlay appears; if none ever does it stays null and
                // the Until below times out.
                Size? overlaySize = null;
                // The overlay runs modally inside the hotkey's handler, so a timer on this thread looks at it.
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    // Only a visible overlay counts, so one that has already closed is not picked
                    // again.
                    var overlay = Application.OpenForms.OfType<RegionSelectForm>().FirstOrDefault(f => f.Visible);
                    if (overlay != null)
                    {
                        overlaySize = overlay.ClientSize;
                        overlay.Close();
                        timer.Stop();
                    }
                };
                timer.Start();
                // Brings the form to the front before xdotool sends the key combination.
                NativeMethods.SetForegroundWindow(form.Handle);
                Ui.Xdotool("key ctrl+shift+F9");
                // Waits both for the overlay to have been seen and for Form1 to be visible again
                // after it closed.
                Ui.Until(() => overlaySize.HasValue && form.Visible);
                timer.Dispose();
                // The overlay must span the whole virtual screen across all monitors, not only the
                // primary one.
                Assert.Equal(SystemInformation.VirtualScreen.Size, overlaySize.Value);
            }
        }

        [Fact]
        public void CopyPutsTheRegionWithItsRectangleOnTheClipboard()
        {
            using (var form = Ui.Overlay())
            {
                Ui.Field<IconButton>(form, "_btnRect").PerformClick();
                // Canvas (30,30) to (90,90) is (20,20) to (80,80) inside the region, so the
                // rectangle's left edge passes through (20,50).
                Ui.Drag(form, new Point(30, 30), new Point(90, 90));
                Ui.Call(form, "OnCopyClick", null, EventArgs.Empty);
                var image = Ui.ClipboardImage();
                // The copy holds only the 200×150 region, not the 300×200 capture.
                Assert.Equal(new Size(200, 150), image.Size);
                Assert.Equal(AnnotationHelper.PresetColors[0].ToArgb(), image.GetPixel(20, 50).ToArgb());
                // Region pixel (100,100) is capture pixel (110,110), hence (110,110,128): the copy
                // is the capture under the region with the drawing on top.
                Assert.Equal(Color.FromArgb(110, 110, 128).ToArgb(), image.GetPixel(100, 100).ToArgb());
            }
        }

        [Fact]
        public void CopyAfterMovingTheRegionTakesTheNewArea()
        {
            using (var form = Ui.Overlay())
            {
                Ui.Field<IconButton>(form, "_btnRect").PerformClick();
                Ui.Drag(form, new Point(30, 30), new Point(90, 90));
                Ui.Field<IconButton>(form, "_btnMove").PerformClick();
                // The move tool shifts the region by (+50,+10), from (10,10) to (60,20).
                Ui.Drag(form, new Point(50, 50), new Point(100, 60));
                Ui.Call(form, "OnCopyClick", null, EventArgs.Empty);
                var image = Ui.ClipboardImage();
                // The rectangle is still at (20,50), so annotations keep their place relative to
                // the region when it moves.
                Assert.Equal(AnnotationHelper.PresetColors[0].ToArgb(), image.GetPixel(20, 50).ToArgb());
                // Region pixel (100,100) now maps to capture pixel (160,120).
                Assert.Equal(Color.FromArgb(160, 120, 128).ToArgb(), image.GetPixel(100, 100).ToArgb());
            }
        }

        [Fact]
        public void DraggingALeftOrTopGripOutwardGrowsThePin()
        {
            using (var pinned = new PinnedImageForm(Ui.Pattern(200, 150), new Point(300, 300)))
            {
                pinned.Show();
                Ui.Until(() => pinned.Visible);
                // The left grip stays at client x 1 while the window follows the pointer.
                Ui.Call(pinned, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 70, 0));
                // The first move drags the grip 40 px left; because the window follows, the next
                // position -9 is a further 10 px.
                Ui.Call(pinned, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, -39, 70, 0));
                Ui.Call(pinned, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, -9, 70, 0));
                Ui.Call(pinned, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, -9, 70, 0));
                // The left edge went out 50 px in all, from x 300 to 250, the width grew by the
                // same 50 and the top did not move.
                Assert.Equal(new Rectangle(250, 300, 254, 190), pinned.Bounds);

                // A grip at (1,1) takes the top-left corner, moving both edges at once.
                Ui.Call(pinned, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                Ui.Call(pinned, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, -39, -29, 0));
                Ui.Call(pinned, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, -39, -29, 0));
                // Left and top go out by 40 and 30 to (210,270), and width and height grow by the
                // same amounts.
                Assert.Equal(new Rectangle(210, 270, 294, 220), pinned.Bounds);
            }
        }

        [Fact]
        public void PinShowsTheCropWhereTheRegionWas()
        {
            using (var form = Ui.Overlay())
            {
                // Screen position of the region's top-left corner, where the pin must open.
                var expected = form.PointToScreen(new Point(10, 10));
                Ui.Call(form, "OnPinClick", null, EventArgs.Empty);
                var pinned = Application.OpenForms.OfType<PinnedImageForm>().Single();
                try
                {
                    Assert.Equal(expected, pinned.Location);
                    var image = Ui.Field<Bitmap>(pinned, "_image");
                    Assert.Equal(new Size(200, 150), image.Size);
                    // Pin pixel (5,15) is capture pixel (15,25).
                    Assert.Equal(Color.FromArgb(15, 25, 128).ToArgb(), image.GetPixel(5, 15).ToArgb());
                }
                finally
                {
                    // Closed here because the pin is its own form, which the overlay's using does
                    // not dispose.
                    pinned.Close();
                }
            }
        }

        [Fact]
        public void ExtractTextReadsKnownWordsFromTheOcrStandIn()
        {
            // A port chosen by the system, passed to the stub server on its command line.
            var port = FreePort();
            var root = AppContext.BaseDirectory;
            // Walks up from the test output folder until it reaches the folder that holds the stub
            // server script.
            while (!File.Exists(Path.Combine(root, "stubs/ocr-server/server.py")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            var server = Process.Start(new ProcessStartInfo("python3", $"stubs/ocr-server/server.py {port}") { WorkingDirectory = root, UseShellExecute = false });
            var oldUrl = Settings.Default.OcrServiceUrl;
            try
            {
                // OcrServiceUrl has no setter, so the indexer is used; finally puts the old value
                // back.
                Settings.Default["OcrServiceUrl"] = $"http://127.0.0.1:{port}/ocr/file";
                // Polls until a TCP connection succeeds, which means the server is listening.
                Ui.Until(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } });
                var image = new Bitmap(500, 80);
                using (var g = Graphics.FromImage(image))
                using (var font = new Font("DejaVu Sans", 28, GraphicsUnit.Pixel))
                {
                    g.Clear(Color.White);
                    // The OCR reply must match this printed text exactly.
                    g.DrawString("Quick brown fox 42", font, Brushes.Black, 10, 20);
                }
                using (var pinned = new PinnedImageForm(image))
                {
                    // The answer continues on this thread's message loop, so it is pumped, not awaited.
                    var text = (Task<string>)Ui.Call(pinned, "CallOcrServiceAsync", image);
                    // Allows up to 60 s, well above the default 10 s wait.
                    Ui.Until(() => text.IsCompleted, 60000);
                    Assert.Equal("Quick brown fox 42", text.Result);
                }
            }
            finally
            {
                Settings.Default["OcrServiceUrl"] = oldUrl;
                // Kills the server whether or not the test passed.
                server.Kill();
            }
        }

        [Fact]
        public void TakenHotkeyIsRefusedAndTheOldOneKept()
        {
            Settings.Default.HotkeyModifiers = HotkeyModifiers.Control | HotkeyModifiers.Shift;
            Settings.Default.HotkeyKey = Keys.F9;
            using (var other = new Form())
            using (var form = new Form1())
            {
                form.Show();
                // Another window takes Ctrl+Shift+F10 first, with id 1, so Form1 cannot register
                // it.
                Assert.True(NativeHotkey.RegisterHotKey(other.Handle, 1, (uint)(HotkeyModifiers.Control | HotkeyModifiers.Shift), (uint)Keys.F10));
                try
                {
                    var box = form.Controls.OfType<TextBox>().Single();
                    // Simulates pressing the taken combination in Form1's hotkey box.
                    Ui.Call(form, "HotkeyBox_KeyDown", box, new KeyEventArgs(Keys.Control | Keys.Shift | Keys.F10));
                    // The box goes back to the combination still in use instead of showing the
                    // rejected one.
                    Assert.Equal("Ctrl+Shift+F9", box.Text);
                    Assert.Contains(string.Format(Resources.HotkeyTaken, "Ctrl+Shift+F10"), form.Controls.OfType<Label>().Select(l => l.Text));
                    Assert.Equal(Keys.F9, Settings.Default.HotkeyKey);
                    // Ctrl+Shift+F9 is still held by Form1.
                    Assert.False(NativeHotkey.RegisterHotKey(other.Handle, 2, (uint)(HotkeyModifiers.Control | HotkeyModifiers.Shift), (uint)Keys.F9));
                }
                finally
                {
                    // Frees the hotkey so later tests can register it.
                    NativeHotkey.UnregisterHotKey(other.Handle, 1);
                }
            }
        }

        /// <summary>
        /// Port 0 lets the system choose a free port; the listener is stopped at once so the server
        /// can bind to it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
