using System;

namespace SaaS.OfficialWebSite.Screenshot
{
    /// <summary>Modifier flags valued as Win32's MOD_* constants, so they pass to RegisterHotKey as they are.</summary>
    [Flags]
    internal enum HotkeyModifiers : uint
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4,
        Win = 8
    }
}
