/*
 * Tracks the UI language, persists it as an int in Properties.Settings, and switches the thread
 * and resource cultures to match. Initialize reads the stored choice and applies it. ApplyLanguage
 * also saves and raises LanguageChanged, so listeners can relabel their controls.
 */
using System;
using System.Globalization;
using System.Threading;

namespace SaaS.OfficialWebSite.CopyPaste
{
    public static class LanguageManager
    {
        public enum Language
        {
            Chinese = 0,   // 简体中文
            English = 1    // 英文
        }

        public static Language CurrentLanguage { get; private set; } = Language.Chinese;

        public static event EventHandler LanguageChanged;

        public static void Initialize()
        {
            int savedLanguage = Properties.Settings.Default.Language;
            // A stored value outside the enum falls back to Chinese.
            CurrentLanguage = (savedLanguage >= 0 && savedLanguage <= 1)
                ? (Language)savedLanguage
                : Language.Chinese;
            // Runs the same path as a user's choice, so startup also saves and raises
            // LanguageChanged.
            ApplyLanguage(CurrentLanguage);
        }

        public static void ApplyLanguage(Language language)
        {
            CultureInfo culture = language == Language.English
                ? new CultureInfo("en-US")
                : new CultureInfo("zh-CN");

            // Only the calling thread's cultures change; other threads keep theirs.
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            // The resource culture makes lookups follow the choice on every thread.
            Properties.Resources.Culture = culture;

            CurrentLanguage = language;

            Properties.Settings.Default.Language = (int)language;
            // Saving on every call means the choice survives a restart without a separate save
            // step.
            Properties.Settings.Default.Save();

            // The sender is null because the class is static; handlers run synchronously on the
            // calling thread before ApplyLanguage returns.
            LanguageChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
