/*
 * Defines how the ruler is marked for each unit. GetScheme returns a RulerTickScheme with three
 * tiers of tick spacing in that unit, a tick height for each tier, and the tick and label colors.
 * Every call builds a new object, so a caller can change the one it gets without affecting later
 * calls.
 */
using System.Drawing;

namespace SaaS.OfficialWebSite.Ruler
{
    internal sealed class RulerTickScheme
    {
        public double MajorStep { get; set; }
        /// <summary>
        /// Paired by index with MidTickHeights. Every scheme here gives both arrays the same
        /// length, ordered from the coarsest step to the finest.
        /// </summary>
        public double[] MidSteps { get; set; }
        public double MinorStep { get; set; }
        public int MajorTickHeight { get; set; }
        public int[] MidTickHeights { get; set; }
        public int MinorTickHeight { get; set; }
        public Color TickColor { get; set; }
        public Color LabelColor { get; set; }
    }

    internal static class RulerTickSchemes
    {
        private static readonly Color DefaultTickColor = Color.FromArgb(30, 30, 30);
        private static readonly Color DefaultLabelColor = Color.FromArgb(45, 45, 45);
        
        /// <summary>
        /// Pixel ticks use a lighter gray than the other units, while labels share the same color
        /// in all schemes.
        /// </summary>
        private static readonly Color PxTickColor = Color.FromArgb(110, 110, 110);
        private static readonly Color PxLabelColor = Color.FromArgb(45, 45, 45);

        public static RulerTickScheme GetScheme(RulerUnit unit)
        {
            switch (unit)
            {
                case RulerUnit.Px:
                    // The 1-pixel minor step has height 0, so only the 10 and 5 pixel marks get
                    // any length.
                    return new RulerTickScheme
                    {
                        MajorStep = 10,
                        MidSteps = new double[] { 5 },
                        MinorStep = 1,
                        MajorTickHeight = 18,
                        MidTickHeights = new int[] { 10 },
                        MinorTickHeight = 0,
                        TickColor = PxTickColor,
                        LabelColor = PxLabelColor
                    };
                case RulerUnit.Cm:
                    return new RulerTickScheme
                    {
                        MajorStep = 1,
                        MidSteps = new double[] { 0.5 },
                        MinorStep = 0.1,
                        MajorTickHeight = 22,
                        MidTickHeights = new int[] { 15 },
                        MinorTickHeight = 9,
                        TickColor = DefaultTickColor,
                        LabelColor = DefaultLabelColor
                    };
                // Same spacing as centimetres scaled by ten (10 mm major, 5 mm mid, 1 mm minor),
                // with identical tick heights.
                case RulerUnit.Mm:
                    return new RulerTickScheme
                    {
                        MajorStep = 10,
                        MidSteps = new double[] { 5 },
                        MinorStep = 1,
                        MajorTickHeight = 22,
                        MidTickHeights = new int[] { 15 },
                        MinorTickHeight = 9,
                        TickColor = DefaultTickColor,
                        LabelColor = DefaultLabelColor
                    };
                // Inches split into halves, quarters and eighths with heights 18, 14 and 10, and
                // sixteenths (0.0625) form the minor tier with height 6.
                case RulerUnit.Inch:
                    return new RulerTickScheme
                    {
                        MajorStep = 1,
                        MidSteps = new double[] { 0.5, 0.25, 0.125 },
                        MinorStep = 0.0625,
                        MajorTickHeight = 22,
                        MidTickHeights = new int[] { 18, 14, 10 },
                        MinorTickHeight = 6,
                        TickColor = DefaultTickColor,
                        LabelColor = DefaultLabelColor
                    };
                default:
                    // Any value outside the four named units gets the pixel scheme.
                    return GetScheme(RulerUnit.Px);
            }
        }
    }
}
