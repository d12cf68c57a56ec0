using System;
using System.Globalization;
using System.Threading;

namespace SaaS.OfficialWebSite.ColorPicker
{
    public static class LanguageManager
    {
        public static Language CurrentLanguage { get; private set; } = Language.Chinese;

        public static event EventHandler LanguageChanged;

        public static void Initialize()
        {
            int savedLanguage = Properties.Settings.Default.Language;
            // A stored value outside the enum, such as a damaged setting, falls back to Chinese.
            CurrentLanguage = (savedLanguage >= 0 && savedLanguage <= 1)
                ? (Language)savedLanguage
                : Language.Chinese;
            ApplyLanguage(CurrentLanguage);
        }

        public static void ApplyLanguage(Language language)
        {
            CultureInfo culture = language == Language.English
                ? new CultureInfo("en-US")
                : new CultureInfo("zh-CN");

            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            Properties.Resources.Culture = culture;

            CurrentLanguage = language;

            Properties.Settings.Default.Language = (int)language;
            Properties.Settings.Default.Save();

            LanguageChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
