/*
 * Checks unit conversion, label formatting, the DPI guard and the tick schemes against fixed
 * numbers. Dpi is static and shared, so Dispose puts it back to 96 after each test.
 */
using System;
using System.Linq;
using Xunit;

namespace SaaS.OfficialWebSite.Ruler.Tests
{
    public sealed class RulerRulesTests : IDisposable
    {
        public void Dispose()
        {
            RulerUnitConverter.Dpi = 96;
        }

        [Theory]
        [InlineData(96, (int)RulerUnit.Px, 96.0)]
        [InlineData(96, (int)RulerUnit.Cm, 2.54)]
        [InlineData(96, (int)RulerUnit.Mm, 25.4)]
        [InlineData(96, (int)RulerUnit.Inch, 1.0)]
        [InlineData(120, (int)RulerUnit.Cm, 2.032)]
        [InlineData(120, (int)RulerUnit.Mm, 20.32)]
        [InlineData(120, (int)RulerUnit.Inch, 0.8)]
        public void PixelsAndUnitsRoundTrip(int dpi, int unit, double expected)
        {
            // At 120 DPI, 96 px is 0.8 inch, which is 2.032 cm.
            RulerUnitConverter.Dpi = dpi;
            double value = RulerUnitConverter.PixelsToUnit(96, (RulerUnit)unit);
            // Compares to nine decimal places, then checks that the inverse conversion returns 96
            // px.
            Assert.Equal(expected, value, 9);
            Assert.Equal(96, RulerUnitConverter.UnitToPixels(value, (RulerUnit)unit), 9);
        }

        [Theory]
        [InlineData(12.6, (int)RulerUnit.Px, "13")]
        [InlineData(12.6, (int)RulerUnit.Mm, "13")]
        [InlineData(2.54, (int)RulerUnit.Cm, "2.5")]
        [InlineData(3.0, (int)RulerUnit.Cm, "3")]
        [InlineData(0.0625, (int)RulerUnit.Inch, "0.063")]
        [InlineData(1.9995, (int)RulerUnit.Inch, "2")]
        [InlineData(0.5, (int)RulerUnit.Inch, "0.5")]
        public void FormatUnitValueFollowsUnit(double value, int unit, string expected)
        {
            // The cases show rounding by unit: whole numbers for px and mm, one place for cm and
            // three for inches, with trailing zeros dropped, so 1.9995 in gives "2".
            Assert.Equal(expected, RulerUnitConverter.FormatUnitValue(value, (RulerUnit)unit));
        }

        [Theory]
        [InlineData(0, 96)]
        [InlineData(-72, 96)]
        [InlineData(144, 144)]
        public void DpiGuardKeepsDivisionsSafe(int dpi, int expected)
        {
            RulerUnitConverter.Dpi = dpi;
            // Zero and negative values read back as 96, while a positive value is kept.
            Assert.Equal(expected, RulerUnitConverter.Dpi);
        }

        [Theory]
        [InlineData((int)RulerUnit.Px, 10, 1, 0)]
        [InlineData((int)RulerUnit.Cm, 1, 0.1, 9)]
        [InlineData((int)RulerUnit.Mm, 10, 1, 9)]
        [InlineData((int)RulerUnit.Inch, 1, 0.0625, 6)]
        [InlineData(99, 10, 1, 0)]
        public void TickSchemeNestsItsSteps(int unit, double major, double minor, int minorHeight)
        {
            RulerTickScheme scheme = RulerTickSchemes.GetScheme((RulerUnit)unit);
            Assert.Equal(major, scheme.MajorStep);
            Assert.Equal(minor, scheme.MinorStep);
            Assert.Equal(minorHeight, scheme.MinorTickHeight);
            Assert.Equal(scheme.MidSteps.Length, scheme.MidTickHeights.Length);
            // Each step divides the one above it and draws a shorter tick.
            double[] steps = new[] { major }.Concat(scheme.MidSteps).Concat(new[] { minor }).ToArray();
            int[] heights = new[] { scheme.MajorTickHeight }.Concat(scheme.MidTickHeights).Concat(new[] { minorHeight }).ToArray();
            for (int i = 1; i < steps.Length; i++)
            {
                double ratio = steps[i - 1] / steps[i];
                // Each step must divide the coarser one a whole number of times, more than once.
                Assert.True(Math.Abs(ratio - Math.Round(ratio)) < 1e-9 && ratio > 1);
                Assert.True(heights[i] < heights[i - 1]);
            }
        }
    }
}
