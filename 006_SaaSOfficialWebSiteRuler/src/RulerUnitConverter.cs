/*
 * Converts between screen pixels and physical units through a shared DPI value, formats values for
 * display, and supplies unit names. RulerDefaults builds the 20 cm default length on these
 * conversions. Every physical conversion goes through inches: pixels divided by Dpi gives inches,
 * and multiplying by 2.54 or 25.4 gives centimetres or millimetres. Results therefore depend on
 * Dpi being set before use.
 */
namespace SaaS.OfficialWebSite.Ruler
{
    internal static class RulerDefaults
    {
        public const double LengthCm = 20.0;
        public const RulerUnit Unit = RulerUnit.Cm;

        public static int GetDefaultLengthPixels()
        {
            // At the default 96 DPI, 20 cm is 20 × 96 / 2.54 ≈ 755.9, which rounds to 756 pixels;
            // the result changes whenever Dpi changes.
            return (int)System.Math.Round(RulerUnitConverter.UnitToPixels(LengthCm, RulerUnit.Cm));
        }

        public static double GetDefaultLengthInUnit(RulerUnit unit)
        {
            // The length is rounded to whole pixels first, so it comes back slightly off: 756
            // pixels at 96 DPI gives 20.0025 cm, 200.025 mm or 7.875 in.
            return RulerUnitConverter.PixelsToUnit(GetDefaultLengthPixels(), unit);
        }
    }

    internal static class RulerUnitConverter
    {
        public const double MmPerInch = 25.4;

        private static int _dpi = 96;

        public static int Dpi
        {
            get { return _dpi; }
            // A zero or negative value resets Dpi to 96, which keeps the divisions in PixelsToUnit
            // away from zero.
            set { _dpi = value > 0 ? value : 96; }
        }

        /// <summary>
        /// Display names come from resources and so follow the culture LanguageManager sets; the
        /// short names below stay fixed.
        /// </summary>
        public static string GetDisplayName(RulerUnit unit)
        {
            switch (unit)
            {
                case RulerUnit.Px: return Properties.Resources.UnitPixel;
                case RulerUnit.Cm: return Properties.Resources.UnitCentimeter;
                case RulerUnit.Mm: return Properties.Resources.UnitMillimeter;
                case RulerUnit.Inch: return Properties.Resources.UnitInch;
                default: return unit.ToString();
            }
        }

        public static string GetShortName(RulerUnit unit)
        {
            switch (unit)
            {
                case RulerUnit.Px: return "px";
                case RulerUnit.Cm: return "cm";
                case RulerUnit.Mm: return "mm";
                case RulerUnit.Inch: return "in";
                default: return unit.ToString();
            }
        }

        public static double PixelsToUnit(double pixels, RulerUnit unit)
        {
            switch (unit)
            {
                case RulerUnit.Px:
                    return pixels;
                case RulerUnit.Cm:
                    return pixels * 2.54 / Dpi;
                case RulerUnit.Mm:
                    return pixels * MmPerInch / Dpi;
                case RulerUnit.Inch:
                    return pixels / Dpi;
                default:
                    return pixels;
            }
        }

        public static double UnitToPixels(double value, RulerUnit unit)
        {
            switch (unit)
            {
                case RulerUnit.Px:
                    return value;
                case RulerUnit.Cm:
                    return value * Dpi / 2.54;
                case RulerUnit.Mm:
                    return value * Dpi / MmPerInch;
                case RulerUnit.Inch:
                    return value * Dpi;
                default:
                    return value;
            }
        }

        /// <summary>
        /// ToString uses the thread's current culture, which ApplyLanguage sets, for the decimal
        /// separator.
        /// </summary>
        public static string FormatUnitValue(double value, RulerUnit unit)
        {
            switch (unit)
            {
                case RulerUnit.Px:
                case RulerUnit.Mm:
                    // Math.Round uses banker's rounding by default, so 2.5 shows as 2 and 3.5 as
                    // 4.
                    return System.Math.Round(value).ToString("0");
                case RulerUnit.Cm:
                    // Keeps at most one decimal with no trailing zero, so 20.0025 shows as 20 and
                    // 2.54 as 2.5.
                    return value.ToString("0.#");
                case RulerUnit.Inch:
                    // Values within 0.001 of a whole number print as integers, so 2.0004 shows as
                    // 2. Other values keep up to three decimals, so 7.875 and 0.125 print as they
                    // are.
                    if (System.Math.Abs(value - System.Math.Round(value)) < 0.001)
                    {
                        return System.Math.Round(value).ToString("0");
                    }
                    return value.ToString("0.###");
                default:
                    return value.ToString("0.##");
            }
        }
    }
}
