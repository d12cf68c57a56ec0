/*
 * Keeps the app's interface language. Initialize reads the saved integer from user settings, turns
 * it into a Language value and passes it to ApplyLanguage. ApplyLanguage sets the thread cultures
 * and the resource culture, saves the choice, updates CurrentLanguage, and then raises
 * LanguageChanged so listeners can reload their text.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using SaaS.OfficialWebSite.ScreenGif.Properties;

namespace SaaS.OfficialWebSite.ScreenGif
{
    /// <summary>
    /// 多语言管理类
    /// </summary>
    public static class LanguageManager
    {
        /// <summary>
        /// 当前语言设置
        /// </summary>
        public enum Language
        {
            /// <summary>
            /// These numbers are what Settings.Language stores. Initialize accepts only 0 and 1, so
            /// a new member also needs that range check widened.
            /// </summary>
            Chinese = 0,
            English = 1
        }

        /// <summary>
        /// 语言切换事件
        /// </summary>
        public static event EventHandler LanguageChanged;

        /// <summary>
        /// 当前语言
        /// </summary>
        public static Language CurrentLanguage { get; private set; }

        /// <summary>
        /// 初始化语言管理器
        /// </summary>
        public static void Initialize()
        {
            // 从设置中读取保存的语言
            int savedLanguage = Settings.Default.Language;
            // A stored value outside the range, such as 5 in an edited config, falls back to
            // Chinese instead of becoming an undefined enum value.
            CurrentLanguage = savedLanguage >= 0 && savedLanguage <= 1 
                ? (Language)savedLanguage 
                : Language.Chinese;
            
            // Going through ApplyLanguage at startup also saves the setting and fires
            // LanguageChanged, even when the language is unchanged.
            ApplyLanguage(CurrentLanguage);
        }

        /// <summary>
        /// 应用指定语言
        /// </summary>
        /// <param name="language">要应用的语言</param>
        public static void ApplyLanguage(Language language)
        {
            CultureInfo culture;
            
            // Every value other than English, including an undefined cast, selects zh-CN.
            if (language == Language.English)
            {
                culture = new CultureInfo("en-US");
            }
            else
            {
                // 默认使用中文
                culture = new CultureInfo("zh-CN");
            }

            // 设置当前线程的文化信息
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            
            // 设置资源管理器的文化信息
            Resources.Culture = culture;
            
            // 保存语言设置
            Settings.Default.Language = (int)language;
            Settings.Default.Save();
            
            // CurrentLanguage is set before the event fires, so handlers read the new language.
            CurrentLanguage = language;
            
            // 触发语言切换事件
            LanguageChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
