using System.Resources;

namespace SaaS.Alvalor.Win.Properties;

/// <summary>
/// Strings of Resources.resx (Chinese) and Resources.en.resx; public so XAML can use x:Static.
/// </summary>
public static class Resources
{
    private static ResourceManager _resourceManager;

    public static ResourceManager ResourceManager =>
        _resourceManager ??= new ResourceManager("SaaS.Alvalor.Win.Properties.Resources", typeof(Resources).Assembly);

    public static string MainTitle => ResourceManager.GetString("MainTitle");
    public static string New => ResourceManager.GetString("New");
    public static string ColumnTitle => ResourceManager.GetString("ColumnTitle");
    public static string ColumnTime => ResourceManager.GetString("ColumnTime");
    public static string ColumnCron => ResourceManager.GetString("ColumnCron");
    public static string ColumnCompleted => ResourceManager.GetString("ColumnCompleted");
    public static string Hint => ResourceManager.GetString("Hint");
    public static string InvalidCron => ResourceManager.GetString("InvalidCron");
}
