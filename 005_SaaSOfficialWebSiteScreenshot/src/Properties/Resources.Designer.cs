namespace SaaS.OfficialWebSite.Screenshot.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SaaS.OfficialWebSite.Screenshot.Properties.Resources", typeof(Resources).Assembly);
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
        ///   查找类似 轻松截图 的本地化字符串。
        /// </summary>
        internal static string AppTitle {
            get {
                return ResourceManager.GetString("AppTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 截图 的本地化字符串。
        /// </summary>
        internal static string CaptureButton {
            get {
                return ResourceManager.GetString("CaptureButton", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 截图失败： 的本地化字符串。
        /// </summary>
        internal static string CaptureFailed {
            get {
                return ResourceManager.GetString("CaptureFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 复制失败： 的本地化字符串。
        /// </summary>
        internal static string CopyFailed {
            get {
                return ResourceManager.GetString("CopyFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 错误 的本地化字符串。
        /// </summary>
        internal static string ErrorTitle {
            get {
                return ResourceManager.GetString("ErrorTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 正在提取文本… 的本地化字符串。
        /// </summary>
        internal static string ExtractingText {
            get {
                return ResourceManager.GetString("ExtractingText", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 点击上框后按下新的组合键 的本地化字符串。
        /// </summary>
        internal static string HotkeyHint {
            get {
                return ResourceManager.GetString("HotkeyHint", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 截图快捷键： 的本地化字符串。
        /// </summary>
        internal static string HotkeyLabel {
            get {
                return ResourceManager.GetString("HotkeyLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 快捷键已设为 {0} 的本地化字符串。
        /// </summary>
        internal static string HotkeySaved {
            get {
                return ResourceManager.GetString("HotkeySaved", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 {0} 已被占用，请换一个组合键 的本地化字符串。
        /// </summary>
        internal static string HotkeyTaken {
            get {
                return ResourceManager.GetString("HotkeyTaken", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 关闭 的本地化字符串。
        /// </summary>
        internal static string MenuClose {
            get {
                return ResourceManager.GetString("MenuClose", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 复制 的本地化字符串。
        /// </summary>
        internal static string MenuCopy {
            get {
                return ResourceManager.GetString("MenuCopy", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 提取文本 的本地化字符串。
        /// </summary>
        internal static string MenuExtractText {
            get {
                return ResourceManager.GetString("MenuExtractText", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 保存 的本地化字符串。
        /// </summary>
        internal static string MenuSave {
            get {
                return ResourceManager.GetString("MenuSave", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 未识别到文本。 的本地化字符串。
        /// </summary>
        internal static string NoTextExtracted {
            get {
                return ResourceManager.GetString("NoTextExtracted", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 贴图失败： 的本地化字符串。
        /// </summary>
        internal static string PinFailed {
            get {
                return ResourceManager.GetString("PinFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 保存截图 的本地化字符串。
        /// </summary>
        internal static string SaveDialogTitle {
            get {
                return ResourceManager.GetString("SaveDialogTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 保存失败： 的本地化字符串。
        /// </summary>
        internal static string SaveFailed {
            get {
                return ResourceManager.GetString("SaveFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 提取的文本 的本地化字符串。
        /// </summary>
        internal static string TextResultTitle {
            get {
                return ResourceManager.GetString("TextResultTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 提示 的本地化字符串。
        /// </summary>
        internal static string Tip {
            get {
                return ResourceManager.GetString("Tip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 双向箭头 的本地化字符串。
        /// </summary>
        internal static string ToolbarArrowBoth {
            get {
                return ResourceManager.GetString("ToolbarArrowBoth", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 直线 的本地化字符串。
        /// </summary>
        internal static string ToolbarArrowNone {
            get {
                return ResourceManager.GetString("ToolbarArrowNone", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 箭头 的本地化字符串。
        /// </summary>
        internal static string ToolbarArrowOneWay {
            get {
                return ResourceManager.GetString("ToolbarArrowOneWay", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 颜色 的本地化字符串。
        /// </summary>
        internal static string ToolbarColor {
            get {
                return ResourceManager.GetString("ToolbarColor", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 复制到剪贴板 (双击选区) 的本地化字符串。
        /// </summary>
        internal static string ToolbarCopy {
            get {
                return ResourceManager.GetString("ToolbarCopy", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 取消 (Esc) 的本地化字符串。
        /// </summary>
        internal static string ToolbarDiscard {
            get {
                return ResourceManager.GetString("ToolbarDiscard", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 移动选区 的本地化字符串。
        /// </summary>
        internal static string ToolbarMove {
            get {
                return ResourceManager.GetString("ToolbarMove", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 贴到屏幕 的本地化字符串。
        /// </summary>
        internal static string ToolbarPin {
            get {
                return ResourceManager.GetString("ToolbarPin", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 矩形 的本地化字符串。
        /// </summary>
        internal static string ToolbarRect {
            get {
                return ResourceManager.GetString("ToolbarRect", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 保存到文件 的本地化字符串。
        /// </summary>
        internal static string ToolbarSave {
            get {
                return ResourceManager.GetString("ToolbarSave", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 文字 的本地化字符串。
        /// </summary>
        internal static string ToolbarText {
            get {
                return ResourceManager.GetString("ToolbarText", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 截图 的本地化字符串。
        /// </summary>
        internal static string TrayCapture {
            get {
                return ResourceManager.GetString("TrayCapture", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 退出 的本地化字符串。
        /// </summary>
        internal static string TrayExit {
            get {
                return ResourceManager.GetString("TrayExit", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 显示主窗口 的本地化字符串。
        /// </summary>
        internal static string TrayShow {
            get {
                return ResourceManager.GetString("TrayShow", resourceCulture);
            }
        }
    }
}
