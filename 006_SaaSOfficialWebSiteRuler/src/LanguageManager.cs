/*
 * Keeps the app's language, Chinese or English, and applies it. Initialize restores the saved
 * choice at startup. ApplyLanguage switches the calling thread's cultures and the resource
 * culture, saves the choice, and then notifies LanguageChanged subscribers.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.Ruler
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
            // A saved value outside 0 and 1, for example 5 or -1, falls back to Chinese.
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
            
            // Raised last, after cultures and resources have switched, so handlers that reload
            // text already get the new language; the sender is null because the class is static.
            LanguageChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
