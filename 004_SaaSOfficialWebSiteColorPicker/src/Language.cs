/*
 * Lists the two languages the picker offers, Chinese stored as 0.
 */
namespace SaaS.OfficialWebSite.ColorPicker
{
    public enum Language
    {
        Chinese = 0,
        English = 1
    }
}
