namespace SaaS.OfficialWebSite.ColorPicker.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager resourceManager = new ResourceManager("SaaS.OfficialWebSite.ColorPicker.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = resourceManager;
                }

                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AppTitle => ResourceManager.GetString("AppTitle", resourceCulture);

        internal static string BtnPickColor => ResourceManager.GetString("BtnPickColor", resourceCulture);

        internal static string LblTitle => ResourceManager.GetString("LblTitle", resourceCulture);

        internal static string LblCoordinate => ResourceManager.GetString("LblCoordinate", resourceCulture);

        internal static string BtnCopy => ResourceManager.GetString("BtnCopy", resourceCulture);

        internal static string BtnCopied => ResourceManager.GetString("BtnCopied", resourceCulture);

        internal static string LblRgb => ResourceManager.GetString("LblRgb", resourceCulture);

        internal static string LblHex => ResourceManager.GetString("LblHex", resourceCulture);

        internal static string LblHsl => ResourceManager.GetString("LblHsl", resourceCulture);

        internal static string LblHint => ResourceManager.GetString("LblHint", resourceCulture);

        internal static string LblHistory => ResourceManager.GetString("LblHistory", resourceCulture);

        internal static string ColIndex => ResourceManager.GetString("ColIndex", resourceCulture);

        internal static string ColTime => ResourceManager.GetString("ColTime", resourceCulture);

        internal static string ColX => ResourceManager.GetString("ColX", resourceCulture);

        internal static string ColY => ResourceManager.GetString("ColY", resourceCulture);

        internal static string NotifyIconText => ResourceManager.GetString("NotifyIconText", resourceCulture);

        internal static string MenuShow => ResourceManager.GetString("MenuShow", resourceCulture);

        internal static string MenuAbout => ResourceManager.GetString("MenuAbout", resourceCulture);

        internal static string MenuExit => ResourceManager.GetString("MenuExit", resourceCulture);

        internal static string MsgBoxTitle => ResourceManager.GetString("MsgBoxTitle", resourceCulture);

        internal static string MsgPickTime => ResourceManager.GetString("MsgPickTime", resourceCulture);

        internal static string MsgScreenCoordinate => ResourceManager.GetString("MsgScreenCoordinate", resourceCulture);

        internal static string MsgRgb => ResourceManager.GetString("MsgRgb", resourceCulture);

        internal static string MsgHex => ResourceManager.GetString("MsgHex", resourceCulture);

        internal static string MsgHsl => ResourceManager.GetString("MsgHsl", resourceCulture);

        internal static string LblLanguage => ResourceManager.GetString("LblLanguage", resourceCulture);

        internal static string LangChinese => ResourceManager.GetString("LangChinese", resourceCulture);

        internal static string LangEnglish => ResourceManager.GetString("LangEnglish", resourceCulture);
    }
}
