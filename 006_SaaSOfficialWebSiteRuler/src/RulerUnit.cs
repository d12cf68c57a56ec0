namespace SaaS.OfficialWebSite.Ruler
{
    /// <summary>
    /// The order matches the unit list in the settings dialog, which selects by index.
    /// </summary>
    internal enum RulerUnit
    {
        Px = 0,
        Cm = 1,
        Mm = 2,
        Inch = 3
    }
}
