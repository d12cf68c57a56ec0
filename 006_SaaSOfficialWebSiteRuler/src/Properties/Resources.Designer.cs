namespace SaaS.OfficialWebSite.Ruler.Properties {
    /// <summary>
    ///   用于查找本地化字符串等的强类型资源类。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SaaS.OfficialWebSite.Ruler.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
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
        ///   查找类似 屏幕尺子 的本地化字符串。
        /// </summary>
        internal static string AppTitle {
            get {
                return ResourceManager.GetString("AppTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 像素 的本地化字符串。
        /// </summary>
        internal static string UnitPixel {
            get {
                return ResourceManager.GetString("UnitPixel", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 厘米 的本地化字符串。
        /// </summary>
        internal static string UnitCentimeter {
            get {
                return ResourceManager.GetString("UnitCentimeter", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 毫米 的本地化字符串。
        /// </summary>
        internal static string UnitMillimeter {
            get {
                return ResourceManager.GetString("UnitMillimeter", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 英寸 的本地化字符串。
        /// </summary>
        internal static string UnitInch {
            get {
                return ResourceManager.GetString("UnitInch", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 单位 的本地化字符串。
        /// </summary>
        internal static string MenuUnit {
            get {
                return ResourceManager.GetString("MenuUnit", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 设置... 的本地化字符串。
        /// </summary>
        internal static string MenuSettings {
            get {
                return ResourceManager.GetString("MenuSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 语言 的本地化字符串。
        /// </summary>
        internal static string MenuLanguage {
            get {
                return ResourceManager.GetString("MenuLanguage", resourceCulture);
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
        ///   查找类似 尺子设置 的本地化字符串。
        /// </summary>
        internal static string SettingsTitle {
            get {
                return ResourceManager.GetString("SettingsTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 长度: 的本地化字符串。
        /// </summary>
        internal static string SettingsLength {
            get {
                return ResourceManager.GetString("SettingsLength", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 单位: 的本地化字符串。
        /// </summary>
        internal static string SettingsUnit {
            get {
                return ResourceManager.GetString("SettingsUnit", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 恢复默认 的本地化字符串。
        /// </summary>
        internal static string SettingsDefault {
            get {
                return ResourceManager.GetString("SettingsDefault", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 关闭 的本地化字符串。
        /// </summary>
        internal static string SettingsClose {
            get {
                return ResourceManager.GetString("SettingsClose", resourceCulture);
            }
        }
    }
}
