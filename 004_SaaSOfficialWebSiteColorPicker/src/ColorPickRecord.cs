using System;
using System.Drawing;

namespace SaaS.OfficialWebSite.ColorPicker
{
    /// <summary>
    /// One picked colour with where and when it was picked, and its texts as shown and copied.
    /// </summary>
    internal sealed class ColorPickRecord
    {
        public DateTime PickedAt { get; set; }

        public Point ScreenPoint { get; set; }

        public Color Color { get; set; }

        public string TimeText => PickedAt.ToString("yyyy-MM-dd HH:mm:ss");

        public string CoordinateText => string.Format("X: {0}, Y: {1}", ScreenPoint.X, ScreenPoint.Y);

        public string RgbText => ColorFormats.ToRgb(Color);

        public string HexText => ColorFormats.ToCssHex(Color);

        public string HslText => ColorFormats.ToHsl(Color);
    }
}
