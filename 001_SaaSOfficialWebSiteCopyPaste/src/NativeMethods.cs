/*
 * Declares the user32 functions and constants the app uses: global hotkey registration, reading
 * and setting the foreground window, the clipboard format listener that posts WM_CLIPBOARDUPDATE
 * to a window, and synthesised key presses such as Ctrl and V. Declarations with SetLastError let
 * callers read Marshal.GetLastWin32Error after a failed call.
 */
using System;
using System.Runtime.InteropServices;

namespace SaaS.OfficialWebSite.CopyPaste
{
    internal static class NativeMethods
    {
        public const int WM_CLIPBOARDUPDATE = 0x031D;
        public const byte VK_CONTROL = 0x11;
        public const byte VK_V = 0x56;
        /// <summary>
        /// Marks a key release for keybd_event; a press sent without a matching release leaves that
        /// key logically held down.
        /// </summary>
        public const uint KEYEVENTF_KEYUP = 0x0002;

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool AddClipboardFormatListener(IntPtr hwnd);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool RemoveClipboardFormatListener(IntPtr hwnd);

        [DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);
    }
}
