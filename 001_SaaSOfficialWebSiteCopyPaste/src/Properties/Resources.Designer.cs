namespace SaaS.OfficialWebSite.CopyPaste.Properties {
    /// <summary>
    ///   用于查找本地化字符串等的强类型资源类。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SaaS.OfficialWebSite.CopyPaste.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   查找类似 剪贴宝 的本地化字符串。
        /// </summary>
        internal static string AppTitle {
            get {
                return ResourceManager.GetString("AppTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 呼出历史快捷键： 的本地化字符串。
        /// </summary>
        internal static string LblHotkey {
            get {
                return ResourceManager.GetString("LblHotkey", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 设置快捷键 的本地化字符串。
        /// </summary>
        internal static string BtnSetHotkey {
            get {
                return ResourceManager.GetString("BtnSetHotkey", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 监视剪贴板 的本地化字符串。
        /// </summary>
        internal static string ChkMonitor {
            get {
                return ResourceManager.GetString("ChkMonitor", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 最大历史条数： 的本地化字符串。
        /// </summary>
        internal static string LblMaxHistory {
            get {
                return ResourceManager.GetString("LblMaxHistory", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 清空历史 的本地化字符串。
        /// </summary>
        internal static string BtnClearHistory {
            get {
                return ResourceManager.GetString("BtnClearHistory", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 显示历史 的本地化字符串。
        /// </summary>
        internal static string BtnShowHistory {
            get {
                return ResourceManager.GetString("BtnShowHistory", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 语言： 的本地化字符串。
        /// </summary>
        internal static string LblLanguage {
            get {
                return ResourceManager.GetString("LblLanguage", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 中文 的本地化字符串。
        /// </summary>
        internal static string LanguageChinese {
            get {
                return ResourceManager.GetString("LanguageChinese", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 English 的本地化字符串。
        /// </summary>
        internal static string LanguageEnglish {
            get {
                return ResourceManager.GetString("LanguageEnglish", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 剪贴宝 的本地化字符串。
        /// </summary>
        internal static string NotifyIconText {
            get {
                return ResourceManager.GetString("NotifyIconText", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 历史记录 的本地化字符串。
        /// </summary>
        internal static string MenuShowHistory {
            get {
                return ResourceManager.GetString("MenuShowHistory", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 设置 的本地化字符串。
        /// </summary>
        internal static string MenuShowSettings {
            get {
                return ResourceManager.GetString("MenuShowSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 官方网站 的本地化字符串。
        /// </summary>
        internal static string MenuAbout {
            get {
                return ResourceManager.GetString("MenuAbout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 退出 的本地化字符串。
        /// </summary>
        internal static string MenuExit {
            get {
                return ResourceManager.GetString("MenuExit", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 运行中 的本地化字符串。
        /// </summary>
        internal static string LblStatus {
            get {
                return ResourceManager.GetString("LblStatus", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 历史记录：{0}/{1} 条 的本地化字符串。
        /// </summary>
        internal static string LblCount {
            get {
                return ResourceManager.GetString("LblCount", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 请按下组合键… 的本地化字符串。
        /// </summary>
        internal static string HotkeyPrompt {
            get {
                return ResourceManager.GetString("HotkeyPrompt", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 请按下新的快捷键，Esc 取消 的本地化字符串。
        /// </summary>
        internal static string CapturingHotkey {
            get {
                return ResourceManager.GetString("CapturingHotkey", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 已取消设置快捷键 的本地化字符串。
        /// </summary>
        internal static string CancelledHotkey {
            get {
                return ResourceManager.GetString("CancelledHotkey", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 快捷键已更新： 的本地化字符串。
        /// </summary>
        internal static string HotkeyUpdated {
            get {
                return ResourceManager.GetString("HotkeyUpdated", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 快捷键需包含 Ctrl、Alt 或 Shift 的本地化字符串。
        /// </summary>
        internal static string HotkeyNeedsModifier {
            get {
                return ResourceManager.GetString("HotkeyNeedsModifier", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 请再按一个字母、数字或功能键 的本地化字符串。
        /// </summary>
        internal static string HotkeyNeedsKey {
            get {
                return ResourceManager.GetString("HotkeyNeedsKey", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 已开启剪贴板监视 的本地化字符串。
        /// </summary>
        internal static string MonitorEnabled {
            get {
                return ResourceManager.GetString("MonitorEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 已关闭剪贴板监视 的本地化字符串。
        /// </summary>
        internal static string MonitorDisabled {
            get {
                return ResourceManager.GetString("MonitorDisabled", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法监视剪贴板，错误码: {0} 的本地化字符串。
        /// </summary>
        internal static string MonitorInstallFailed {
            get {
                return ResourceManager.GetString("MonitorInstallFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 确定要清空全部历史记录吗？ 的本地化字符串。
        /// </summary>
        internal static string ConfirmClearMessage {
            get {
                return ResourceManager.GetString("ConfirmClearMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 确认 的本地化字符串。
        /// </summary>
        internal static string ConfirmClearTitle {
            get {
                return ResourceManager.GetString("ConfirmClearTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 剪贴宝 的本地化字符串。
        /// </summary>
        internal static string TrayTitle {
            get {
                return ResourceManager.GetString("TrayTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 已最小化到托盘，按 {0} 显示历史记录 的本地化字符串。
        /// </summary>
        internal static string TrayBalloon {
            get {
                return ResourceManager.GetString("TrayBalloon", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 （暂无历史记录） 的本地化字符串。
        /// </summary>
        internal static string PopupEmpty {
            get {
                return ResourceManager.GetString("PopupEmpty", resourceCulture);
            }
        }
    }
}
