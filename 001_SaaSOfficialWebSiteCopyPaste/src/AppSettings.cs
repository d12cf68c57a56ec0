/*
 * Keeps the user's hotkey, history cap and clipboard-monitor switch as XML in a per-user
 * application data folder. Load never throws and gives defaults when the file cannot be read; Save
 * creates the folder and overwrites the file. The hotkey is stored as Win32 modifier flags and a
 * virtual-key code, which HotkeyHelper turns into display text.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace SaaS.OfficialWebSite.CopyPaste
{
    /// <summary>
    /// 用户设置，保存在应用数据目录下的 settings.xml。
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// Computed once when the type is first used; both this settings file and other per-user
        /// files sit under it.
        /// </summary>
        internal static readonly string DataFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SaaS.OfficialWebSite.CopyPaste");

        /// <summary>
        /// Re-evaluated on each access, so it always follows DataFolder.
        /// </summary>
        internal static string FilePath => Path.Combine(DataFolder, "settings.xml");

        // Ctrl+1, as the designer shows.
        public uint HotkeyModifiers { get; set; } = HotkeyHelper.MOD_CONTROL;
        public uint HotkeyVirtualKey { get; set; } = (uint)System.Windows.Forms.Keys.D1;
        /// <summary>
        /// Not range-checked here: Load keeps whatever value the file holds.
        /// </summary>
        public int MaxHistoryItems { get; set; } = 200;
        public bool MonitorClipboard { get; set; } = true;

        public static AppSettings Load()
        {
            try
            {
                using (var stream = File.OpenRead(FilePath))
                {
                    // XmlSerializer builds a default instance first and sets only the elements
                    // present, so a file that lacks an element keeps that property's initializer
                    // value.
                    return (AppSettings)new XmlSerializer(typeof(AppSettings)).Deserialize(stream);
                }
            }
            catch (Exception)
            {
                // A missing or unreadable file gives the defaults; the next Save rewrites it.
                return new AppSettings();
            }
        }

        /// <summary>
        /// Unlike Load, failures to create the folder or write the file propagate to the caller.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(DataFolder);
            // File.Create truncates an existing file, so the whole object is always rewritten.
            using (var stream = File.Create(FilePath))
            {
                new XmlSerializer(typeof(AppSettings)).Serialize(stream, this);
            }
        }

        public string GetHotkeyDisplayText()
        {
            return HotkeyHelper.GetDisplayText(HotkeyModifiers, HotkeyVirtualKey);
        }
    }
}
