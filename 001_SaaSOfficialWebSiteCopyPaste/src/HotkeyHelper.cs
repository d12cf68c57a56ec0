/*
 * Converts between WinForms key data and the Win32 hotkey form of modifier flags plus virtual-key
 * code, and builds the text shown to the user. IsValidHotkey screens a captured key press,
 * FromKeyEvent turns an accepted one into the stored form, and GetDisplayText renders the stored
 * form, for example Ctrl+1.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.CopyPaste
{
    internal static class HotkeyHelper
    {
        /// <summary>
        /// Win32 RegisterHotKey modifier flags; FromKeyEvent never sets MOD_WIN, but GetDisplayText
        /// still shows it when present.
        /// </summary>
        public const uint MOD_ALT = 0x0001;
        public const uint MOD_CONTROL = 0x0002;
        public const uint MOD_SHIFT = 0x0004;
        public const uint MOD_WIN = 0x0008;

        /// <summary>
        /// The modifier check runs first, so a plain Keys.A reports the missing modifier rather
        /// than the key. The Win keys are not accepted as a modifier here.
        /// </summary>
        public static bool IsValidHotkey(Keys keyData, out string error)
        {
            // Masking with KeyCode strips the modifier bits, leaving only the pressed key.
            var key = keyData & Keys.KeyCode;
            if ((keyData & (Keys.Control | Keys.Alt | Keys.Shift)) == Keys.None)
            {
                error = Properties.Resources.HotkeyNeedsModifier;
                return false;
            }

            // A press of only a modifier arrives as that modifier's own key code (Menu is Alt),
            // which cannot be the hotkey's key.
            if (key == Keys.None || key == Keys.ControlKey || key == Keys.ShiftKey || key == Keys.Menu
                || key == Keys.LWin || key == Keys.RWin)
            {
                error = Properties.Resources.HotkeyNeedsKey;
                return false;
            }

            error = null;
            return true;
        }

        /// <summary>
        /// Returns the Win32 MOD_* flags of keyData and gives its key as a virtual-key code.
        /// </summary>
        public static uint FromKeyEvent(Keys keyData, out uint virtualKey)
        {
            // Keys key codes share their values with Win32 virtual-key codes, so the cast needs no
            // table.
            virtualKey = (uint)(keyData & Keys.KeyCode);
            uint modifiers = 0;
            if ((keyData & Keys.Control) != 0) modifiers |= MOD_CONTROL;
            if ((keyData & Keys.Alt) != 0) modifiers |= MOD_ALT;
            if ((keyData & Keys.Shift) != 0) modifiers |= MOD_SHIFT;
            return modifiers;
        }

        public static string GetDisplayText(uint modifiers, uint virtualKey)
        {
            var parts = new List<string>();
            if ((modifiers & MOD_CONTROL) != 0) parts.Add("Ctrl");
            if ((modifiers & MOD_ALT) != 0) parts.Add("Alt");
            if ((modifiers & MOD_SHIFT) != 0) parts.Add("Shift");
            if ((modifiers & MOD_WIN) != 0) parts.Add("Win");
            // Order is fixed as Ctrl, Alt, Shift, Win, whatever order the keys were pressed in.
            var key = (Keys)virtualKey;
            // Keys names the digit row D0-D9; the user pressed "1", not "D1".
            parts.Add(key >= Keys.D0 && key <= Keys.D9 ? ((char)virtualKey).ToString() : key.ToString());
            // The digit codes equal the ASCII digits, so D1 casts to '1'; other keys use their
            // enum name, for example F5.
            return string.Join("+", parts);
        }
    }
}
