/*
 * Tests the rules that need no window: the history's order, cap, duplicate and blank handling and
 * its persistence; the settings round trip and its fallback to defaults; and hotkey validation,
 * flags and display text. Several tests write the real settings and history file paths. They check
 * values exactly as another run of the app would read them back.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace SaaS.OfficialWebSite.CopyPaste.Tests
{
    public class RuleTests : UserFiles
    {
        [Fact]
        public void HistoryKeepsTheNewestUpToTheCapAndTrimsWhenTheCapShrinks()
        {
            var history = new ClipboardHistoryService();
            // With a cap of 3, the five adds keep only the last three, newest first.
            history.Configure(3);
            foreach (var text in new[] { "a", "b", "c", "d", "e" })
            {
                history.TryAdd(text, false);
            }

            Assert.Equal(new[] { "e", "d", "c" }, history.Items);
            var changed = 0;
            // Attached after the adds, so the count covers only the shrink.
            history.HistoryChanged += (_, __) => changed++;
            // Cutting the cap to 2 drops "c" and raises HistoryChanged exactly once.
            history.Configure(2);
            Assert.Equal(new[] { "e", "d" }, history.Items);
            Assert.Equal(1, changed);
        }

        [Fact]
        public void RepeatedTextMovesToTheTopInsteadOfBeingAddedTwice()
        {
            var history = new ClipboardHistoryService();
            Assert.True(history.TryAdd("a", false));
            Assert.True(history.TryAdd("b", false));
            // Re-adding "a" moves it to the top and still returns true, so the count stays 2.
            Assert.True(history.TryAdd("a", false));
            Assert.Equal(new[] { "a", "b" }, history.Items);
            // Adding the text that is already on top changes nothing and returns false.
            Assert.False(history.TryAdd("a", false));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData(" \r\n\t")]
        public void BlankTextIsRefused(string text)
        {
            var history = new ClipboardHistoryService();
            // null, empty and whitespace-only text are all refused, and the count stays 0.
            Assert.False(history.TryAdd(text, false));
            Assert.Equal(0, history.Count);
        }

        [Fact]
        public void HistoryAndSettingsSurviveAReload()
        {
            var history = new ClipboardHistoryService();
            history.TryAdd("first", false);
            // CRLF and a control character must survive the write and reload unchanged.
            history.TryAdd("line 1\r\nline 2\u0001", false);
            var reloaded = new ClipboardHistoryService();
            // A fresh service reads back what the first service's adds wrote.
            reloaded.LoadPersisted();
            Assert.Equal(history.Items, reloaded.Items);

            // 5 is MOD_ALT | MOD_SHIFT (1 | 4), so the display text begins Alt+Shift; every field
            // must read back exactly as saved.
            new AppSettings { HotkeyModifiers = 5, HotkeyVirtualKey = 0x70, MaxHistoryItems = 30, MonitorClipboard = false }.Save();
            var settings = AppSettings.Load();
            Assert.Equal(new object[] { 5u, 0x70u, 30, false, "Alt+Shift+F1" },
                new object[] { settings.HotkeyModifiers, settings.HotkeyVirtualKey, settings.MaxHistoryItems, settings.MonitorClipboard, settings.GetHotkeyDisplayText() });
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("<AppSettings><MaxHistoryItems>lots</MaxHistoryItems></AppSettings>")]
        public void AMissingOrBrokenSettingsFileGivesTheDefaults(string content)
        {
            // null writes no file, testing the missing case. The other two write an empty file and
            // one whose number element is not an int, and both make Deserialize throw into Load's
            // fallback.
            if (content != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(AppSettings.FilePath));
                File.WriteAllText(AppSettings.FilePath, content);
            }

            var settings = AppSettings.Load();
            // These are the property initializer defaults: Ctrl+1, a cap of 200 and monitoring on.
            Assert.Equal(new object[] { "Ctrl+1", 200, true },
                new object[] { settings.GetHotkeyDisplayText(), settings.MaxHistoryItems, settings.MonitorClipboard });
        }

        [Fact]
        public void ADamagedHistoryFileStartsEmpty()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ClipboardHistoryService.FilePath));
            // Two bytes that are not a valid history file; LoadPersisted must then leave the count
            // at 0 without throwing.
            File.WriteAllBytes(ClipboardHistoryService.FilePath, new byte[] { 1, 2 });
            var history = new ClipboardHistoryService();
            history.LoadPersisted();
            Assert.Equal(0, history.Count);
        }

        [Theory]
        [InlineData(Keys.A, false, "HotkeyNeedsModifier", 0u, "")]
        [InlineData(Keys.Control | Keys.ControlKey, false, "HotkeyNeedsKey", 0u, "")]
        [InlineData(Keys.Alt | Keys.Shift | Keys.ShiftKey, false, "HotkeyNeedsKey", 0u, "")]
        [InlineData(Keys.Control | Keys.D1, true, null, 2u, "Ctrl+1")]
        [InlineData(Keys.Control | Keys.Alt | Keys.Shift | Keys.F5, true, null, 7u, "Ctrl+Alt+Shift+F5")]
        public void HotkeyNeedsAModifierAndAnotherKey(Keys keyData, bool valid, string reason, uint modifiers, string display)
        {
            // Keys.A fails the modifier check first; Control with ControlKey has a modifier but
            // its key is a modifier key, so it fails the key check. The valid rows give 2 and 2 |
            // 1 | 4 = 7, and the display order is always Ctrl, Alt, Shift.
            Assert.Equal(valid, HotkeyHelper.IsValidHotkey(keyData, out var error));
            // The expected message is looked up by name in the current resource culture, so it
            // matches whichever language is active.
            Assert.Equal(reason == null ? null : Properties.Resources.ResourceManager.GetString(reason, Properties.Resources.Culture), error);
            if (valid)
            {
                // The virtual key from FromKeyEvent feeds GetDisplayText, so "Ctrl+1" also checks
                // that D1 is shown as a digit.
                Assert.Equal(modifiers, HotkeyHelper.FromKeyEvent(keyData, out var vk));
                Assert.Equal(display, HotkeyHelper.GetDisplayText(modifiers, vk));
            }
        }
    }
}
