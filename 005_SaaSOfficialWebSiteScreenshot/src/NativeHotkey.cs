/*
 * Wraps the Win32 global hotkey register and unregister calls, and turns WinForms Keys values into
 * modifier flags, display text and a validity check for the main key of a hotkey. RegisterHotKey
 * and UnregisterHotKey are paired through the fixed HotkeyId, so a registration made to test
 * whether a combination is free must be undone with the same window handle and ID. FromKeys and
 * ToDisplayString carry modifiers as HotkeyModifiers. IsValidHotkeyKey screens the non-modifier
 * key before either is used.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.Screenshot
{
    /// <summary>Win32 全局热键 API（用于快捷键冲突检测）。</summary>
    internal static class NativeHotkey
    {
        /// <summary>全局热键触发时的窗口消息。</summary>
        public const int WM_HOTKEY = 0x312;

        /// <summary>检测用的唯一热键 ID。</summary>
        public const int HotkeyId = 0x5A01;

        /// <summary>注册一个独立的全局热键。用于检测系统级组合键是否已被占用。</summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        /// <summary>注销全局热键。</summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>从 Keys 修饰键字段转为 HotkeyModifiers。Alt/Control/Shift 分别对应 Win32 的 MOD_ALT/MOD_CONTROL/MOD_SHIFT。</summary>
        public static HotkeyModifiers FromKeys(Keys modifiers)
        {
            // Each modifier bit in the Keys value is mapped on its own, so Control|Shift gives
            // Control and Shift combined. A value with no modifier bits returns None.
            HotkeyModifiers result = HotkeyModifiers.None;
            if (modifiers.HasFlag(Keys.Alt)) result |= HotkeyModifiers.Alt;
            if (modifiers.HasFlag(Keys.Control)) result |= HotkeyModifiers.Control;
            if (modifiers.HasFlag(Keys.Shift)) result |= HotkeyModifiers.Shift;
            return result;
        }

        /// <summary>返回快捷键的人类可读显示字符串（如 "Ctrl+Shift+Z"、"Alt+PrintScreen"）。</summary>
        public static string ToDisplayString(HotkeyModifiers modifiers, Keys key)
        {
            string result = "";
            // Prefixes are always added in the fixed order Ctrl, Alt, Shift, Win, whatever order
            // the flags were combined in, so Control|Shift with Keys.Z gives "Ctrl+Shift+Z".
            if (modifiers.HasFlag(HotkeyModifiers.Control)) result += "Ctrl+";
            if (modifiers.HasFlag(HotkeyModifiers.Alt)) result += "Alt+";
            if (modifiers.HasFlag(HotkeyModifiers.Shift)) result += "Shift+";
            if (modifiers.HasFlag(HotkeyModifiers.Win)) result += "Win+";

            // With no modifiers the result is just the key name, for example "F5".
            result += KeyDisplayName(key);
            return result;
        }

        /// <summary>将 Keys 枚举转为可读短名（如 Keys.D0 → "0"、Keys.A → "A"、Keys.F1 → "F1"）。</summary>
        private static string KeyDisplayName(Keys key)
        {
            // Keys.Prior and Keys.Next share their values with PageUp and PageDown, so explicit
            // names keep the text independent of which alias ToString picks. The range checks
            // below rely on F1–F12, D0–D9, A–Z and NumPad0–NumPad9 being contiguous in Keys:
            // Keys.D7 gives '0' + 7 = "7", and Keys.NumPad3 gives "Num3".
            switch (key)
            {
                case Keys.Insert: return "Insert";
                case Keys.Delete: return "Delete";
                case Keys.Home: return "Home";
                case Keys.End: return "End";
                case Keys.Prior: return "PageUp";
                case Keys.Next: return "PageDown";
                case Keys.PrintScreen: return "PrintScreen";
                case Keys.Pause: return "Pause";
                case Keys.Left: case Keys.Up: case Keys.Right: case Keys.Down:
                case Keys.Space: case Keys.Select: case Keys.Print:
                case Keys.Execute:
                    return key.ToString();
                default:
                    break;
            }

            // 功能键 F1–F12
            if (key >= Keys.F1 && key <= Keys.F12)
                return key.ToString();

            // 主键盘数字键 → "0"–"9"
            if (key >= Keys.D0 && key <= Keys.D9)
                return ((char)('0' + (key - Keys.D0))).ToString();

            // 字母键 A–Z
            if (key >= Keys.A && key <= Keys.Z)
                return ((char)('A' + (key - Keys.A))).ToString();

            // 小键盘
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                return "Num" + (key - Keys.NumPad0);

            // Any key not matched above, such as OEM punctuation, falls back to its enum name.
            return key.ToString();
        }

        /// <summary>验证 Keys 是否可用于全局热键注册。排除修饰键自身和 KeyCode 为 None（0）的值。</summary>
        public static bool IsValidHotkeyKey(Keys key)
        {
            // None carries no key code. The bare Control, Shift and Alt (Menu) codes and their
            // left and right variants are refused because they are modifiers rather than a main
            // key. Every other value returns true.
            if (key == Keys.None) return false;
            // 排除单独的修饰键
            if (key == Keys.ControlKey || key == Keys.ShiftKey || key == Keys.Menu ||
                key == Keys.LControlKey || key == Keys.RControlKey ||
                key == Keys.LShiftKey || key == Keys.RShiftKey ||
                key == Keys.LMenu || key == Keys.RMenu)
                return false;
            return true;
        }
    }
}
