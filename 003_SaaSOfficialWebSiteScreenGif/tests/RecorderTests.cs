using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SaaS.OfficialWebSite.ScreenGif.Tests
{
    /// <summary>
    /// The recorder started through Program.Main on its own UI thread, once for the class. Startup
    /// saves the language in the user's settings and makes the default output folder; both are
    /// put back as they were.
    /// </summary>
    public sealed class RecorderApp : IDisposable
    {
        private static readonly string Pictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        private readonly string[] _madeFolders = new[] { Path.Combine(Pictures, "DesktopGifRecorder"), Pictures }.Where(d => !Directory.Exists(d)).ToArray();
        private readonly Dictionary<string, byte[]> _configs;
        private readonly Thread _ui;
        public readonly Form1 Form;

        public RecorderApp()
        {
            _configs = UserConfigs().ToDictionary(f => f, File.ReadAllBytes);
            var main = typeof(Form1).Assembly.GetType("SaaS.OfficialWebSite.ScreenGif.Program")!.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)!;
            _ui = new Thread(() => main.Invoke(null, null)) { IsBackground = true };
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.Start();
            Assert.True(Wait(() => Application.OpenForms.OfType<Form1>().Any(f => f.Visible)));
            Form = Application.OpenForms.OfType<Form1>().First();
        }

        public void Dispose()
        {
            Form.BeginInvoke(new Action(() => Call("ExitApplication")));
            _ui.Join(10000);
            foreach (var f in UserConfigs().Except(_configs.Keys))
            {
                File.Delete(f);
                Directory.Delete(Path.GetDirectoryName(f)!);
            }
            foreach (var kv in _configs) File.WriteAllBytes(kv.Key, kv.Value);
            foreach (var d in _madeFolders.Where(d => Directory.Exists(d) && !Directory.EnumerateFileSystemEntries(d).Any()))
                Directory.Delete(d);
        }

        // Mono keeps the test run's settings in a folder named after the test assembly.
        private static IEnumerable<string> UserConfigs() =>
            Directory.EnumerateDirectories(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData))
                .SelectMany(d => Directory.EnumerateDirectories(d, typeof(RecorderApp).Assembly.GetName().Name + "*"))
                .SelectMany(d => Directory.EnumerateFiles(d, "user.config", SearchOption.AllDirectories));

        public static bool Wait(Func<bool> condition, int timeoutMs = 15000)
        {
            var sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.ElapsedMilliseconds > timeoutMs) return false;
                Thread.Sleep(50);
            }
            return true;
        }

        public T Ui<T>(Func<T> f) => (T)Form.Invoke(f);

        public void Ui(Action a) => Form.Invoke(a);

        private FieldInfo Field(string name) => typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!;

        public T Get<T>(string name) => (T)Field(name).GetValue(Form)!;

        public void Set(string name, object value) => Field(name).SetValue(Form, value);

        public void Call(string method) => typeof(Form1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(Form, null);

        public Form? Find(Func<Form, bool> match) => Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Form && f.Visible && match(f)));

        public void CloseMessage(string title)
        {
            Form? box = null;
            Assert.True(Wait(() => (box = Find(f => f.Text == title)) != null), "no message box " + title);
            box!.Invoke(new Action(box.Close));
        }

        public void Click(string control)
        {
            var c = Get<Control>(control);
            var p = Ui(() => c.PointToScreen(new Point(c.Width / 2, c.Height / 2)));
            Xdotool($"mousemove {p.X} {p.Y} click 1");
        }

        public static void Xdotool(string args)
        {
            using (var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false })!) p.WaitForExit();
        }
    }

    public sealed class RecorderTests : IClassFixture<RecorderApp>, IDisposable
    {
        private readonly RecorderApp _app;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "screengif-" + Guid.NewGuid().ToString("N"));
        private readonly string _output;
        private readonly List<string> _statuses = new List<string>();
        private readonly EventHandler _onStatus;

        public RecorderTests(RecorderApp app)
        {
            _app = app;
            _output = Path.Combine(_dir, "out.gif");
            var status = _app.Get<Label>("lblStatus");
            _onStatus = (_, _) => _statuses.Add(status.Text);
            _app.Ui(() =>
            {
                _app.Get<TextBox>("txtOutputPath").Text = _output;
                _app.Get<NumericUpDown>("numMaxSeconds").Value = 0;
                _app.Get<NumericUpDown>("numFps").Value = 10;
                _app.Get<CheckBox>("chkIncludeCursor").Checked = false;
                _app.Get<RadioButton>("rbVirtualDesktop").Checked = true;
                status.TextChanged += _onStatus;
            });
        }

        public void Dispose()
        {
            _app.Ui(() => _app.Get<Label>("lblStatus").TextChanged -= _onStatus);
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        private bool Recording => _app.Get<bool>("_recording");

        /// <summary>Waits for the saved report and gives the frame count the export announced.</summary>
        private int WaitForSaved()
        {
            _app.CloseMessage("完成");
            Assert.True(File.Exists(_output));
            return int.Parse(Regex.Match(_app.Ui(() => _statuses.Last(s => s.StartsWith("正在生成 GIF"))), @"\d+").Value);
        }

        [Fact]
        public void F9StopsAVirtualDesktopRecordingAndSavesIt()
        {
            _app.Ui(() => _app.Get<NumericUpDown>("numFps").Value = 5);
            _app.Click("btnStart");
            Assert.True(RecorderApp.Wait(() => Recording && _app.Ui(() => _app.Get<List<Bitmap>>("_frames").Count) >= 3));

            RecorderApp.Xdotool("key F9");

            var frames = WaitForSaved();
            var gif = GifFile.Read(_output);
            Assert.Equal("GIF89a", gif.Version);
            Assert.Equal(frames, gif.Sizes.Count);
            Assert.All(gif.Delays, d => Assert.Equal(20, d));
            Assert.All(gif.Sizes, s => Assert.Equal(SystemInformation.VirtualScreen.Size, s));
        }

        [Fact]
        public void RegionConfirmedInTheOverlayIsWhatIsRecorded()
        {
            // A blue window inside the region shows the frames come from the right place.
            var marker = _app.Ui(() =>
            {
                var f = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, ShowInTaskbar = false,
                    BackColor = Color.Blue, Bounds = new Rectangle(200, 150, 40, 40) };
                f.Show();
                return f;
            });
            try
            {
                _app.Ui(() => _app.Get<RadioButton>("rbRegion").Checked = true);
                _app.Click("btnSelectRegion");
                Assert.True(RecorderApp.Wait(() => _app.Find(f => f is RegionSelectForm) != null));
                Thread.Sleep(300);
                // Draw (100,100)-(400,300), move it by (50,20), drag its lower-right corner by
                // (50,60), then its left edge by -20: (130,120)-(500,380).
                RecorderApp.Xdotool(string.Join(" sleep 0.1 ", "mousemove 100 100 mousedown 1", "mousemove 200 150", "mousemove 400 300 mouseup 1",
                    "mousemove 250 200 mousedown 1", "mousemove 270 210", "mousemove 300 220 mouseup 1",
                    "mousemove 450 320 mousedown 1", "mousemove 480 360", "mousemove 500 380 mouseup 1",
                    "mousemove 150 200 mousedown 1", "mousemove 140 200", "mousemove 130 200 mouseup 1", "mousemove 900 900 key Return"));

                Assert.True(RecorderApp.Wait(() => Recording));
                Assert.Equal(new Rectangle(130, 120, 370, 260), _app.Get<Rectangle>("_captureRegion"));
                _app.Ui(() => _app.Get<ToolStripMenuItem>("trayMenuToggle").PerformClick());

                Assert.Equal(WaitForSaved(), GifFile.Read(_output).Sizes.Count(s => s == new Size(370, 260)));
                Assert.True(GifFile.Near(Color.Blue, GifFile.Pixel(_output, 0, 90, 50)));
            }
            finally
            {
                _app.Ui(() => marker.Dispose());
            }
        }

        [Fact]
        public void TimeLimitStopsAndSaves()
        {
            _app.Ui(() => _app.Get<NumericUpDown>("numMaxSeconds").Value = 1);
            var started = Stopwatch.StartNew();
            _app.Click("btnStart");

            var frames = WaitForSaved();

            Assert.InRange(started.ElapsedMilliseconds, 1000, 10000);
            Assert.Equal(frames, GifFile.Read(_output).Sizes.Count);
        }

        [Fact]
        public void TrayMenuSwitchesLanguageAndExitAsksWhileRecording()
        {
            var menu = _app.Get<ContextMenuStrip>("trayMenu");
            ToolStripItem Language(int i) => menu.Items.OfType<ToolStripMenuItem>().Single(m => m.DropDownItems.Count == 2).DropDownItems[i];
            _app.Ui(() => Language(1).PerformClick());
            Assert.Equal("GIF Screen Recorder", _app.Ui(() => _app.Form.Text));
            Assert.Equal("Start recording (Ctrl+Shift+R)", _app.Ui(() => _app.Get<ToolStripMenuItem>("trayMenuToggle").Text));
            _app.Ui(() => Language(0).PerformClick());
            Assert.Equal("GIF 屏幕录制", _app.Ui(() => _app.Form.Text));

            _app.Click("btnStart");
            Assert.True(RecorderApp.Wait(() => Recording));
            _app.Form.BeginInvoke(new Action(_app.Get<ToolStripMenuItem>("trayMenuExit").PerformClick));
            _app.CloseMessage("确认退出");
            Assert.True(Recording);
            RecorderApp.Xdotool("key F9");
            WaitForSaved();

            // A logoff or shutdown is not held back to the tray as a user's close is.
            var shutdown = new FormClosingEventArgs(CloseReason.WindowsShutDown, false);
            _app.Ui(() => typeof(Form).GetMethod("OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(_app.Form, new object[] { shutdown }));
            Assert.False(shutdown.Cancel);
        }

        [Theory]
        [InlineData(9, 100, false)]
        [InlineData(100, 9, false)]
        [InlineData(10, 10, true)]
        public void RegionUnderTenByTenIsRefused(int width, int height, bool records)
        {
            _app.Ui(() => _app.Get<RadioButton>("rbRegion").Checked = true);
            _app.Set("_captureRegion", new Rectangle(50, 50, width, height));
            _app.Click("btnStart");

            if (records)
            {
                Assert.True(RecorderApp.Wait(() => Recording));
                RecorderApp.Xdotool("key F9");
                WaitForSaved();
                Assert.All(GifFile.Read(_output).Sizes, s => Assert.Equal(new Size(width, height), s));
            }
            else
            {
                _app.CloseMessage("提示");
                Assert.False(Recording);
                Assert.False(File.Exists(_output));
            }
        }
    }
}
