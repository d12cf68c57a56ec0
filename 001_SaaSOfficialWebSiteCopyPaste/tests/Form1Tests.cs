/*
 * End-to-end tests that run the real Form1 once for all tests and act on it as a user and other
 * programs would: xclip owns the clipboard, and xdotool moves the pointer, presses keys and reads
 * the keyboard focus. Form1's private fields are read by reflection, always on the UI thread
 * through Invoke. The UI changes asynchronously, so each check polls with WaitFor instead of
 * asserting once. Tests share one window and one history, so each relies on the hotkey being
 * Ctrl+1 and compares only its own newest entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SaaS.OfficialWebSite.CopyPaste.Tests
{
    /// <summary>
    /// Form1 started as Program starts it, on its own STA thread, once for all the tests: Mono
    /// runs no second message loop after Application.Exit.
    /// </summary>
    public sealed class RunningApp : UserFiles
    {
        /// <summary>
        /// Owns Form1 and its message loop; every control access from a test must be marshalled
        /// onto this thread.
        /// </summary>
        private readonly Thread _thread;

        public RunningApp()
        {
            // Set from the Shown handler, so the constructor returns only once the window is up
            // and its handle exists.
            var shown = new ManualResetEventSlim();
            _thread = new Thread(() =>
            {
                // Form is assigned on the UI thread before Shown can fire, so the test thread sees
                // it once the wait succeeds.
                Form = new Form1();
                Form.Shown += (_, __) => shown.Set();
                Application.Run(Form);
            });
            // WinForms and the clipboard need a single-threaded apartment, as Program's STAThread
            // gives it.
            _thread.SetApartmentState(ApartmentState.STA);
            // A background thread cannot keep the test process alive if the message loop never
            // ends.
            _thread.IsBackground = true;
            _thread.Start();
            // Fails the fixture after 30 seconds, so no test starts with a null Form.
            Assert.True(shown.Wait(30000), "Form1 did not show");
        }

        public Form1 Form { get; private set; }

        /// <summary>
        /// Relies on the private field name menuExit; if that name changes, GetField returns null
        /// and the call throws.
        /// </summary>
        public override void Dispose()
        {
            // The tray menu's exit item, as a user quits.
            Form.Invoke(new Action(() => ((ToolStripMenuItem)typeof(Form1).GetField("menuExit", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form)).PerformClick()));
            // Waits at most 10 seconds for Application.Run to return; the result is ignored, so a
            // slow shutdown does not fail the run.
            _thread.Join(10000);
            base.Dispose();
        }
    }

    /// <summary>
    /// Drives the running Form1 from outside with xclip and xdotool.
    /// </summary>
    public class Form1Tests : IClassFixture<RunningApp>, IDisposable
    {
        /// <summary>
        /// Each xclip started by Copy stays running as clipboard owner until Dispose kills it,
        /// after every test or when a test calls Dispose itself.
        /// </summary>
        private readonly List<Process> _clipboardOwners = new List<Process>();
        private readonly Form1 _form;

        public Form1Tests(RunningApp app)
        {
            _form = app.Form;
        }

        public void Dispose()
        {
            foreach (var owner in _clipboardOwners.Where(p => !p.HasExited))
            {
                owner.Kill();
            }
        }

        [Fact]
        public void TextCopiedByAnotherProgramEntersTheHistory()
        {
            // The Guid makes the text unique, so a match cannot come from an earlier test's entry.
            var text = "copied elsewhere " + Guid.NewGuid();
            Copy(text);
            // Items lists newest first, so the first entry is the latest copy.
            WaitFor(() => Ui(() => Field<ClipboardHistoryService>("_history").Items.FirstOrDefault()) == text);
            // The count label must equal LblCount formatted with the live count and the cap from
            // numMaxHistory, both read on the UI thread.
            Assert.Equal(string.Format(Properties.Resources.LblCount, Ui(() => Field<ClipboardHistoryService>("_history").Count), Ui(() => Field<NumericUpDown>("numMaxHistory").Value)), Text("lblCount"));
        }

        [Fact]
        public void HotkeyOpensThePopupNewestFirstEscClosesItAndEnterOnTheNextOpenPutsTheEntryOnTheClipboard()
        {
            var older = "older " + Guid.NewGuid();
            Copy(older);
            // Waiting for each copy before the next fixes the order of the two entries; a second
            // copy made too soon could replace the first before it is read.
            WaitFor(() => Ui(() => Field<ClipboardHistoryService>("_history").Items.FirstOrDefault()) == older);
            Copy("newer");
            WaitFor(() => Ui(() => Field<ClipboardHistoryService>("_history").Items.FirstOrDefault()) == "newer");
            // With the copying program gone the clipboard is empty, so only the choice can fill it.
            Dispose();
            // Run returns xclip's output, which stops being "newer" once no program owns that
            // text.
            WaitFor(() => Run("xclip", "-o -selection clipboard") != "newer");

            // The popup opens at the pointer; away from Form1, the paste after choosing goes to the root.
            Run("xdotool", "mousemove 1200 1000");
            // Matches the default Ctrl+1 that the hotkey test restores at its end.
            Run("xdotool", "key ctrl+1");
            HistoryPopupForm popup = null;
            // The assignment inside the lambda keeps the found popup for later steps; only a
            // visible HistoryPopupForm counts.
            WaitFor(() => (popup = Ui(() => Application.OpenForms.OfType<HistoryPopupForm>().FirstOrDefault(f => f.Visible))) != null);
            // Only the first two are compared because earlier tests leave more entries below them.
            var list = Ui(() => popup.Controls.OfType<ListBox>().Single().Items.Cast<string>().Take(2).ToArray());
            Assert.Equal(new[] { "newer", older }, list);

            // Each open takes the keyboard, not only the first.
            Run("xdotool", "key Escape");
            WaitFor(() => !Ui(() => popup.Visible));
            Run("xdotool", "key ctrl+1");
            // getwindowfocus prints the decimal window id with a newline, hence Trim;
            // IntPtr.ToString also prints decimal, so the two can match.
            WaitFor(() => Run("xdotool", "getwindowfocus").Trim() == Ui(() => popup.Handle.ToString()));
            Run("xdotool", "key Return");
            // Return must put the top entry, "newer", back on the clipboard.
            WaitFor(() => Run("xclip", "-o -selection clipboard") == "newer");
            WaitFor(() => !Ui(() => popup.Visible));
        }

        [Fact]
        public void AnInvalidHotkeyIsRefusedWithItsReasonAndAValidOneIsSaved()
        {
            // The click starts capture mode; the keys must then reach Form1, so it is given X
            // focus first, and --sync waits until the focus has moved.
            Ui(() => Field<Button>("btnSetHotkey").PerformClick());
            Run("xdotool", "windowfocus --sync " + Ui(() => _form.Handle.ToInt64()));
            // A key without Ctrl, Alt or Shift must be refused, with the HotkeyNeedsModifier text
            // in the current language shown in lblStatus.
            Run("xdotool", "key a");
            WaitFor(() => Text("lblStatus") == Properties.Resources.HotkeyNeedsModifier);

            Run("xdotool", "key ctrl+shift+k");
            // The accepted combination is shown in Ctrl, Alt, Shift order.
            WaitFor(() => Text("txtHotkey") == "Ctrl+Shift+K");
            var saved = AppSettings.Load();
            // Reading the file back proves the save: MOD_CONTROL | MOD_SHIFT is 2 | 4 = 6, with
            // Keys.K as the virtual key.
            Assert.Equal(new[] { HotkeyHelper.MOD_CONTROL | HotkeyHelper.MOD_SHIFT, (uint)Keys.K },
                new[] { saved.HotkeyModifiers, saved.HotkeyVirtualKey });

            // Back to the default, which the other tests press.
            Ui(() => Field<Button>("btnSetHotkey").PerformClick());
            // The paste goes to the window in front before; here that is the X root, not Form1.
            Run("xdotool", "mousemove 1200 1000");
            // Ctrl+1 is no longer registered at this point, so capture receives it and sets it as
            // the hotkey again.
            Run("xdotool", "key ctrl+1");
            WaitFor(() => Text("txtHotkey") == "Ctrl+1");
        }

        [Fact]
        public void ClearingAfterTheConfirmEmptiesTheHistory()
        {
            Copy("to be cleared");
            WaitFor(() => Ui(() => Field<ClipboardHistoryService>("_history").Items.FirstOrDefault()) == "to be cleared");

            // BeginInvoke queues the click and returns at once; with Invoke the test thread would
            // wait for a handler that itself waits for the confirmation, which only the test can
            // answer.
            _form.BeginInvoke(new Action(() => Field<Button>("btnClearHistory").PerformClick()));
            Form confirm = null;
            // Any visible form other than Form1 is taken as the confirmation, so no other window
            // may be open at this moment.
            WaitFor(() => (confirm = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != _form && f.Visible))) != null);
            Run("xdotool", "windowfocus --sync " + Ui(() => confirm.Handle.ToInt64()));
            // Return presses the dialog's default button, which must be the one that confirms the
            // clearing.
            Run("xdotool", "key Return");
            // The count reaches zero only after the confirmation returns and the handler clears
            // the history.
            WaitFor(() => Ui(() => Field<ClipboardHistoryService>("_history").Count) == 0);
            Assert.Equal(string.Format(Properties.Resources.LblCount, 0, Ui(() => Field<NumericUpDown>("numMaxHistory").Value)), Text("lblCount"));
        }

        /// <summary>
        /// Reads a private instance field of Form1 by name; an unknown name makes GetField return
        /// null, and the call then throws NullReferenceException.
        /// </summary>
        private T Field<T>(string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_form);
        }

        /// <summary>
        /// Invoke runs the delegate on the UI thread, blocks until it finishes and returns its
        /// result as object, which the cast unboxes.
        /// </summary>
        private T Ui<T>(Func<T> read)
        {
            return (T)_form.Invoke(read);
        }

        private void Ui(Action action)
        {
            _form.Invoke(action);
        }

        /// <summary>
        /// The Controls indexer searches only Form1's direct children by Name and gives null when
        /// none matches.
        /// </summary>
        private string Text(string control)
        {
            return Ui(() => _form.Controls[control].Text);
        }

        private void Copy(string text)
        {
            // -quiet keeps xclip in the foreground as the clipboard owner, so it can be ended.
            var xclip = Process.Start(new ProcessStartInfo("xclip", "-quiet -selection clipboard")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            xclip.StandardInput.Write(text);
            // Closing stdin tells xclip the text is complete; only then does it take the clipboard
            // with the whole string.
            xclip.StandardInput.Close();
            _clipboardOwners.Add(xclip);
        }

        /// <summary>
        /// Runs a tool to completion and returns its standard output, including any trailing
        /// newline.
        /// </summary>
        private static string Run(string file, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            }))
            {
                // Reading to the end before WaitForExit keeps a full output pipe from blocking the
                // child and, with it, this wait.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// The condition is checked before any sleep, so one that already holds returns at once;
        /// otherwise it is rechecked every 50 ms and the test fails after 10 seconds.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "condition not met in time");
                Thread.Sleep(50);
            }
        }
    }
}
