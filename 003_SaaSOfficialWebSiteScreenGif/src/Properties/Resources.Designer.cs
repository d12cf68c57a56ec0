namespace SaaS.OfficialWebSite.ScreenGif.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SaaS.OfficialWebSite.ScreenGif.Properties.Resources", typeof(Resources).Assembly);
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
        ///   查找类似 GIF 屏幕录制 的本地化字符串。
        /// </summary>
        internal static string AppTitle {
            get {
                return ResourceManager.GetString("AppTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 GIF 录屏 的本地化字符串。
        /// </summary>
        internal static string TrayIconTitle {
            get {
                return ResourceManager.GetString("TrayIconTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 GIF 录屏 - Ctrl+Shift+G 显示面板，Ctrl+Shift+R 开始/停止录制 的本地化字符串。
        /// </summary>
        internal static string TrayIconTitleWithHotkey {
            get {
                return ResourceManager.GetString("TrayIconTitleWithHotkey", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 显示主界面 的本地化字符串。
        /// </summary>
        internal static string TrayMenuShow {
            get {
                return ResourceManager.GetString("TrayMenuShow", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 开始录制 (Ctrl+Shift+R) 的本地化字符串。
        /// </summary>
        internal static string TrayMenuStart {
            get {
                return ResourceManager.GetString("TrayMenuStart", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 停止录制 (Ctrl+Shift+R) 的本地化字符串。
        /// </summary>
        internal static string TrayMenuStop {
            get {
                return ResourceManager.GetString("TrayMenuStop", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 关于 的本地化字符串。
        /// </summary>
        internal static string TrayMenuAbout {
            get {
                return ResourceManager.GetString("TrayMenuAbout", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 退出 的本地化字符串。
        /// </summary>
        internal static string TrayMenuExit {
            get {
                return ResourceManager.GetString("TrayMenuExit", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 语言 的本地化字符串。
        /// </summary>
        internal static string TrayMenuLanguage {
            get {
                return ResourceManager.GetString("TrayMenuLanguage", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 中文 的本地化字符串。
        /// </summary>
        internal static string LangChinese {
            get {
                return ResourceManager.GetString("LangChinese", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 English 的本地化字符串。
        /// </summary>
        internal static string LangEnglish {
            get {
                return ResourceManager.GetString("LangEnglish", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 录制区域 的本地化字符串。
        /// </summary>
        internal static string GrpArea {
            get {
                return ResourceManager.GetString("GrpArea", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 整个虚拟桌面（推荐，支持多显示器） 的本地化字符串。
        /// </summary>
        internal static string RbVirtualDesktop {
            get {
                return ResourceManager.GetString("RbVirtualDesktop", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 单显示器 的本地化字符串。
        /// </summary>
        internal static string RbSingleMonitor {
            get {
                return ResourceManager.GetString("RbSingleMonitor", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 自定义区域 的本地化字符串。
        /// </summary>
        internal static string RbRegion {
            get {
                return ResourceManager.GetString("RbRegion", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 选区... 的本地化字符串。
        /// </summary>
        internal static string BtnSelectRegion {
            get {
                return ResourceManager.GetString("BtnSelectRegion", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 包含任务栏 的本地化字符串。
        /// </summary>
        internal static string ChkIncludeTaskbar {
            get {
                return ResourceManager.GetString("ChkIncludeTaskbar", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 录制设置 的本地化字符串。
        /// </summary>
        internal static string GrpSettings {
            get {
                return ResourceManager.GetString("GrpSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 帧率(FPS): 的本地化字符串。
        /// </summary>
        internal static string LblFps {
            get {
                return ResourceManager.GetString("LblFps", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 最长录制(秒): 的本地化字符串。
        /// </summary>
        internal static string LblMaxSeconds {
            get {
                return ResourceManager.GetString("LblMaxSeconds", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 录制鼠标指针 的本地化字符串。
        /// </summary>
        internal static string ChkIncludeCursor {
            get {
                return ResourceManager.GetString("ChkIncludeCursor", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 录制时自动最小化窗口 的本地化字符串。
        /// </summary>
        internal static string ChkMinimizeOnRecord {
            get {
                return ResourceManager.GetString("ChkMinimizeOnRecord", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 输出 的本地化字符串。
        /// </summary>
        internal static string GrpOutput {
            get {
                return ResourceManager.GetString("GrpOutput", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 浏览... 的本地化字符串。
        /// </summary>
        internal static string BtnBrowse {
            get {
                return ResourceManager.GetString("BtnBrowse", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 开始录制 (Ctrl+Shift+R^ 的本地化字符串。
        /// </summary>
        internal static string BtnStart {
            get {
                return ResourceManager.GetString("BtnStart", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 打开保存文件夹 的本地化字符串。
        /// </summary>
        internal static string BtnOpenFolder {
            get {
                return ResourceManager.GetString("BtnOpenFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 就绪。 的本地化字符串。
        /// </summary>
        internal static string LblStatusReady {
            get {
                return ResourceManager.GetString("LblStatusReady", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 正在加载... 的本地化字符串。
        /// </summary>
        internal static string LblLoading {
            get {
                return ResourceManager.GetString("LblLoading", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 请先选择录制区域。 的本地化字符串。
        /// </summary>
        internal static string MsgSelectRegion {
            get {
                return ResourceManager.GetString("MsgSelectRegion", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 提示 的本地化字符串。
        /// </summary>
        internal static string MsgTitleTip {
            get {
                return ResourceManager.GetString("MsgTitleTip", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 无法捕获屏幕区域（如 DRM 保护内容）： 的本地化字符串。
        /// </summary>
        internal static string MsgCaptureFailed {
            get {
                return ResourceManager.GetString("MsgCaptureFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 错误 的本地化字符串。
        /// </summary>
        internal static string MsgTitleError {
            get {
                return ResourceManager.GetString("MsgTitleError", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 导出失败 的本地化字符串。
        /// </summary>
        internal static string MsgExportFailedTitle {
            get {
                return ResourceManager.GetString("MsgExportFailedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 导出 GIF 失败： 的本地化字符串。
        /// </summary>
        internal static string MsgExportFailed {
            get {
                return ResourceManager.GetString("MsgExportFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 GIF 已保存： 的本地化字符串。
        /// </summary>
        internal static string MsgExportSuccess {
            get {
                return ResourceManager.GetString("MsgExportSuccess", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 完成 的本地化字符串。
        /// </summary>
        internal static string MsgTitleComplete {
            get {
                return ResourceManager.GetString("MsgTitleComplete", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 已保存到： 的本地化字符串。
        /// </summary>
        internal static string MsgSavedDetails {
            get {
                return ResourceManager.GetString("MsgSavedDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 最小化 的本地化字符串。
        /// </summary>
        internal static string BalloonMinimizedTitle {
            get {
                return ResourceManager.GetString("BalloonMinimizedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 录制时可从托盘图标单击（或点托盘菜单）恢复，全局快捷键 Ctrl+Shift+G 也可呼出。 的本地化字符串。
        /// </summary>
        internal static string BalloonMinimizedMessage {
            get {
                return ResourceManager.GetString("BalloonMinimizedMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 录制已开始 的本地化字符串。
        /// </summary>
        internal static string BalloonRecordingStartedTitle {
            get {
                return ResourceManager.GetString("BalloonRecordingStartedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 通过托盘菜单、全局快捷键（Ctrl+Shift+R）或面板按钮结束录制。 的本地化字符串。
        /// </summary>
        internal static string BalloonRecordingStartedMessage {
            get {
                return ResourceManager.GetString("BalloonRecordingStartedMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 GIF 已保存 的本地化字符串。
        /// </summary>
        internal static string BalloonSavedTitle {
            get {
                return ResourceManager.GetString("BalloonSavedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 GIF 录屏仍在运行，确定要退出吗？（最小化状态下请右键托盘图标选择退出） 的本地化字符串。
        /// </summary>
        internal static string MsgConfirmExit {
            get {
                return ResourceManager.GetString("MsgConfirmExit", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 确认退出 的本地化字符串。
        /// </summary>
        internal static string MsgTitleConfirmExit {
            get {
                return ResourceManager.GetString("MsgTitleConfirmExit", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 ● 录制中  已捕获 {0} 帧 的本地化字符串。
        /// </summary>
        internal static string StatusRecording {
            get {
                return ResourceManager.GetString("StatusRecording", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 开始录制后将自动最小化；快捷键 Ctrl+Shift+R 随时停止并进入导出 的本地化字符串。
        /// </summary>
        internal static string StatusRecordingStarted {
            get {
                return ResourceManager.GetString("StatusRecordingStarted", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 未捕获到画面，请检查录制区域与内容（如 DRM 保护内容可能无法录制） 的本地化字符串。
        /// </summary>
        internal static string StatusNoFrames {
            get {
                return ResourceManager.GetString("StatusNoFrames", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 正在生成 GIF（共 {0} 帧），保存到： 的本地化字符串。
        /// </summary>
        internal static string StatusExporting {
            get {
                return ResourceManager.GetString("StatusExporting", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 当前： 的本地化字符串。
        /// </summary>
        internal static string CurrentPrefix {
            get {
                return ResourceManager.GetString("CurrentPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 GIF 动画|*.gif 的本地化字符串。
        /// </summary>
        internal static string GifFilter {
            get {
                return ResourceManager.GetString("GifFilter", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 拖拽绿色区域可移动，拖拽边缘可微调大小，支持跨多个显示器，确认后自动最小化界面 的本地化字符串。
        /// </summary>
        internal static string RegionHint {
            get {
                return ResourceManager.GetString("RegionHint", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 主显示器 的本地化字符串。
        /// </summary>
        internal static string ScreenPrimary {
            get {
                return ResourceManager.GetString("ScreenPrimary", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 第 {0} 屏 的本地化字符串。
        /// </summary>
        internal static string ScreenSecondary {
            get {
                return ResourceManager.GetString("ScreenSecondary", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 {0}（{1}×{2}，位置 {3}, {4}） 的本地化字符串。
        /// </summary>
        internal static string ScreenInfo {
            get {
                return ResourceManager.GetString("ScreenInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 {0} × {1}（左上角 X={2}, Y={3}） 的本地化字符串。
        /// </summary>
        internal static string RegionDescription {
            get {
                return ResourceManager.GetString("RegionDescription", resourceCulture);
            }
        }

        internal static string RegionNoScreen {
            get {
                return ResourceManager.GetString("RegionNoScreen", resourceCulture);
            }
        }

        internal static string RegionCrossScreens {
            get {
                return ResourceManager.GetString("RegionCrossScreens", resourceCulture);
            }
        }

        internal static string VirtualDesktopSingle {
            get {
                return ResourceManager.GetString("VirtualDesktopSingle", resourceCulture);
            }
        }

        internal static string VirtualDesktopMulti {
            get {
                return ResourceManager.GetString("VirtualDesktopMulti", resourceCulture);
            }
        }

        internal static string ScreenSeparator {
            get {
                return ResourceManager.GetString("ScreenSeparator", resourceCulture);
            }
        }
    }
}
