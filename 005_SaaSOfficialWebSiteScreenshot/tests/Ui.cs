/*
 * Drives the forms without real input: reflection reads private fields and calls private handlers,
 * Until pumps the message loop while it polls, and Pattern makes a bitmap in which every pixel's
 * colour is known. Overlay, Mouse and Drag build on one another so a test can start from a ready
 * region.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SaaS.OfficialWebSite.Screenshot.Tests
{
    /// <summary>Drives the forms through their own handlers, pumping messages while it polls.</summary>
    internal static class Ui
    {
        /// <summary>
        /// Instance members of any visibility, looked up on the runtime type.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static void Until(Func<bool> done, int timeoutMs = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                // Fails the test with "timed out" once the limit has passed.
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, "timed out");
                // Pumps messages so timers, async continuations and clipboard requests on this
                // thread can run.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Throws a NullReferenceException if no field has that name.
        /// </summary>
        public static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);

        public static object Call(object target, string name, params object[] args) =>
            target.GetType().GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(target, args);

        public static Bitmap Pattern(int width, int height)
        {
            var bmp = new Bitmap(width, height);
            for (var y = 0; y < height; y++)
                for (var x = 0; x < width; x++)
                    bmp.SetPixel(x, y, Color.FromArgb(x % 256, y % 256, 128));
            return bmp;
        }

        /// <summary>An overlay on a made-up capture with a region dragged out at (10,10), 200×150.</summary>
        public static RegionSelectForm Overlay()
        {
            // The capture's bounds start at (0,0), so canvas and capture coordinates are the same.
            var form = new RegionSelectForm(Pattern(300, 200), new Rectangle(0, 0, 300, 200));
            form.Show();
            Until(() => form.Visible);
            Drag(form, new Point(10, 10), new Point(210, 160));
            return form;
        }

        public static void Mouse(RegionSelectForm form, string handler, Point p, int clicks = 1) =>
            Call(form, handler, Field<Panel>(form, "_canvas"), new MouseEventArgs(MouseButtons.Left, clicks, p.X, p.Y, 0));

        public static void Drag(RegionSelectForm form, Point from, Point to)
        {
            Mouse(form, "Canvas_MouseDown", from);
            // A midpoint move, so the handlers see movement between press and release.
            Mouse(form, "Canvas_MouseMove", new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2));
            Mouse(form, "Canvas_MouseMove", to);
            Mouse(form, "Canvas_MouseUp", to);
        }

        /// <summary>
        /// Calls OnKeyDown directly, so it does not matter which control has focus.
        /// </summary>
        public static void Keys(Form form, Keys keys) => Call(form, "OnKeyDown", new KeyEventArgs(keys));

        public static void Xdotool(string args) => Process.Start("xdotool", args).WaitForExit();

        /// <summary>
        /// Mono's own Clipboard.GetImage gives null, so the image is read as another X client
        /// sees it: Mono offers it as a serialized Bitmap. This thread owns the selection, so it
        /// pumps while xclip asks.
        /// </summary>
        public static Bitmap ClipboardImage()
        {
            var xclip = Process.Start(new ProcessStartInfo("xclip", "-o -selection clipboard -t BITMAP") { RedirectStandardOutput = true, UseShellExecute = false });
            var data = new MemoryStream();
            // Copied asynchronously so Until can pump messages while xclip waits for this thread
            // to answer.
            var copy = xclip.StandardOutput.BaseStream.CopyToAsync(data);
            Until(() => xclip.HasExited && copy.IsCompleted);
            data.Position = 0;
            return (Bitmap)new BinaryFormatter().Deserialize(data);
        }
    }
}
