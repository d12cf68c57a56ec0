/*
 * Test helpers for a colour picker, run one test at a time because of the assembly attribute
 * below. Sandbox's static constructor empties a temporary root and points the XDG config and data
 * variables into it, so tests must touch Sandbox before anything reads ColorHistory.FilePath.
 * ColourWindow opens a one-colour window with ImageMagick and waits until the screen shows it. App
 * runs Form1 on its own STA thread, passes calls to the UI thread through Invoke, reads private
 * fields by reflection, and drives the real pointer with xdotool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SaaS.OfficialWebSite.ColorPicker.Tests
{
    /// <summary>
    /// Points the application-data folders (history file, user.config) at a temporary folder
    /// before any test touches them, so the user's own files are never read or written.
    /// </summary>
    internal static class Sandbox
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "colorpicker-tests");

        static Sandbox()
        {
            if (Directory.Exists(Root))
            {
                // Leftovers from an earlier run are removed recursively, so each test process
                // starts with no history or settings.
                Directory.Delete(Root, true);
            }

            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            // If ColorHistory.FilePath does not lie under Root, this throws instead of letting
            // tests read or write files outside the sandbox.
            if (!ColorHistory.FilePath.StartsWith(Root, StringComparison.Ordinal))
            {
                throw new InvalidOperationException("application data not redirected: " + ColorHistory.FilePath);
            }
        }

        public static void ClearHistory()
        {
            File.Delete(ColorHistory.FilePath);
        }

        public static string Run(string file, string args)
        {
            var psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                // The output is read to the end before WaitForExit, because a child that fills the
                // pipe buffer would otherwise block while this side waits for it to exit.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// The condition is checked before the clock, so it is always evaluated at least once. It
        /// is polled every 50 ms, and a TimeoutException naming what is thrown once more than
        /// timeoutMs (10 s by default) has passed.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what, int timeoutMs = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                {
                    throw new TimeoutException("waited for " + what);
                }

                Thread.Sleep(50);
            }
        }
    }

    /// <summary>A plain X window of one colour, shown with ImageMagick's display.</summary>
    internal sealed class ColourWindow : IDisposable
    {
        private readonly Process _process;

        public ColourWindow(string colour, int x, int y, int size)
        {
            _process = Process.Start(new ProcessStartInfo("display", $"-geometry {size}x{size}+{x}+{y} -size {size}x{size} xc:{colour}") { UseShellExecute = false });
            // The centre pixel of the square is sampled. For example, x = 100 and size = 50 give
            // 125.
            int centre = x + (size / 2);
            var grid = new System.Drawing.Color[1, 1];
            Sandbox.WaitFor(() =>
            {
                ScreenCaptureHelper.CaptureGrid(centre, y + (size / 2), 1, grid);
                // The requested colour is normalised to "#" plus uppercase hex, so "ff8800" and
                // "#FF8800" both compare as "#FF8800" against the captured pixel.
                return "#" + colour.TrimStart('#').ToUpperInvariant() == ColorFormats.ToCssHex(grid[0, 0]);
            }, "the colour window");
        }

        public void Dispose()
        {
            // The window is killed and waited for, so it has left the screen before the next test
            // samples pixels.
            _process.Kill();
            _process.WaitForExit();
            _process.Dispose();
        }
    }

    /// <summary>Form1 started on its own STA thread the way Program starts it.</summary>
    internal sealed class App : IDisposable
    {
        private readonly Thread _thread;

        public App()
        {
            var shown = new ManualResetEventSlim();
            _thread = new Thread(() =>
            {
                // The form is created on the thread that runs its message loop. Form is set there,
                // and the test thread reads it only after Shown has signalled.
                Form = new Form1();
                Form.Shown += (s, e) => shown.Set();
                Application.Run(Form);
            });
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
            // Construction fails the test if the form is not shown within 30 s.
            Assert.True(shown.Wait(30000), "Form1 did not show");
        }

        public Form1 Form { get; private set; }

        public T Ui<T>(Func<T> func)
        {
            // Invoke runs func on the UI thread and blocks until it returns, so control properties
            // are never read from the test thread.
            return (T)Form.Invoke(func);
        }

        public T Field<T>(string name)
        {
            // Reads a private instance field of Form1 by name. A wrong name makes GetField return
            // null, and the call then throws.
            return (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        /// <summary>Clicks the middle of a control with the real pointer.</summary>
        public void Click(Control control)
        {
            var p = Ui(() => control.PointToScreen(new System.Drawing.Point(control.Width / 2, control.Height / 2)));
            // The pointer really moves and clicks button 1 at the control's screen centre, so the
            // click goes through the window system rather than through PerformClick.
            Sandbox.Run("xdotool", $"mousemove {p.X} {p.Y} click 1");
        }

        public void Dispose()
        {
            // Exit goes through the form's own exit menu item on the UI thread, and then the
            // message-loop thread is given 10 s to finish.
            Ui(() => { Field<ToolStripMenuItem>("menuExit").PerformClick(); return 0; });
            Assert.True(_thread.Join(10000), "Form1 did not exit");
        }
    }
}
