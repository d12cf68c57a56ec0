/*
 * Draws rectangles, lines with optional arrowheads and text notes, either onto any Graphics for
 * preview or, through CommitShape and CommitAllText, into a bitmap's pixels. Text is measured and
 * drawn with the same font and TextStringFormat, so the bounds used for hit tests match the drawn
 * glyphs. IsValidShape screens out drags too small to count as shapes. Every call creates and
 * disposes its own font, pen or brush.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace SaaS.OfficialWebSite.Screenshot
{
    internal static class AnnotationHelper
    {
        /// <summary>
        /// One pen width serves both rectangles and lines.
        /// </summary>
        private const float PenWidth = 3f;
        /// <summary>
        /// The minimum extent in pixels a drag must reach to count as a shape.
        /// </summary>
        private const int MinShapeSize = 3;
        /// <summary>
        /// Arrowheads are 14 px long with a base 12 px wide (6 px each side of the line).
        /// </summary>
        private const float ArrowLength = 14f;
        private const float ArrowHalfWidth = 6f;

        /// <summary>The first colour is the default drawing colour.</summary>
        public static readonly Color[] PresetColors =
        {
            Color.FromArgb(255, 59, 48),
            Color.FromArgb(255, 204, 0),
            Color.FromArgb(52, 199, 89),
            Color.FromArgb(0, 122, 255),
            Color.White,
            Color.Black
        };

        /// <summary>Measuring and drawing share one format, so a text's bounds match what is drawn.</summary>
        public static readonly StringFormat TextStringFormat = new StringFormat(StringFormat.GenericTypographic)
        {
            FormatFlags = StringFormatFlags.MeasureTrailingSpaces
        };

        public static Font CreateTextFont()
        {
            // GraphicsUnit.Pixel keeps the text 16 pixels tall whatever the Graphics resolution
            // is.
            return new Font("Microsoft YaHei", 16f, FontStyle.Bold, GraphicsUnit.Pixel);
        }

        public static Rectangle GetTextBounds(Graphics g, string text, Point location)
        {
            using (var font = CreateTextFont())
            {
                // Null or empty text is measured as one space, which MeasureTrailingSpaces counts,
                // so an empty note still has a box that can be hit.
                var size = g.MeasureString(string.IsNullOrEmpty(text) ? " " : text, font, PointF.Empty, TextStringFormat);
                // The size is rounded up so the box covers the whole text. For example, 40.2 ×
                // 21.6 becomes 41 × 22.
                return new Rectangle(location, new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height)));
            }
        }

        /// <summary>The last drawn text lies on top, so it is tested first.</summary>
        public static int HitTestText(Graphics g, IList<TextAnnotation> annotations, Point point)
        {
            for (var i = annotations.Count - 1; i >= 0; i--)
            {
                if (GetTextBounds(g, annotations[i].Text, annotations[i].Location).Contains(point))
                {
                    return i;
                }
            }
            // -1 means no text was hit, which is also the result for an empty list.
            return -1;
        }

        public static void DrawText(Graphics g, string text, Point location, Color color)
        {
            using (var font = CreateTextFont())
            using (var brush = new SolidBrush(color))
            {
                // The hint stays set on g for later draws with the same Graphics.
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                g.DrawString(text, font, brush, location, TextStringFormat);
            }
        }

        /// <summary>A press and release in (nearly) one place is a click, not a shape.</summary>
        public static bool IsValidShape(AnnotationTool tool, Point start, Point end)
        {
            // For example, start (10,10) and end (12,40) give dx 2 and dy 30. A rectangle is
            // rejected, but a line is accepted because one axis is enough.
            var dx = Math.Abs(end.X - start.X);
            var dy = Math.Abs(end.Y - start.Y);
            switch (tool)
            {
                case AnnotationTool.Rectangle:
                    return dx >= MinShapeSize && dy >= MinShapeSize;
                case AnnotationTool.Line:
                    return dx >= MinShapeSize || dy >= MinShapeSize;
                default:
                    // MoveSelection and Text never produce a shape.
                    return false;
            }
        }

        public static void DrawShape(Graphics g, AnnotationTool tool, Point start, Point end, Color color, LineArrowStyle arrowStyle)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var pen = new Pen(color, PenWidth))
            {
                if (tool == AnnotationTool.Rectangle)
                {
                    // The corners are normalised, so a drag in any direction draws the same
                    // rectangle.
                    g.DrawRectangle(pen, Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Abs(end.X - start.X), Math.Abs(end.Y - start.Y));
                    return;
                }

                if (tool != AnnotationTool.Line)
                {
                    return;
                }

                g.DrawLine(pen, start, end);
                // ArrowOneWay puts a head at end. Both also adds one at start by swapping the
                // points.
                if (arrowStyle != LineArrowStyle.None)
                {
                    DrawArrowHead(g, color, start, end);
                }
                if (arrowStyle == LineArrowStyle.Both)
                {
                    DrawArrowHead(g, color, end, start);
                }
            }
        }

        /// <summary>
        /// Draws permanently into the bitmap's pixels, unlike a preview drawn on a screen Graphics.
        /// </summary>
        public static void CommitShape(Bitmap image, AnnotationTool tool, Point start, Point end, Color color, LineArrowStyle arrowStyle)
        {
            using (var g = Graphics.FromImage(image))
            {
                DrawShape(g, tool, start, end, color, arrowStyle);
            }
        }

        /// <summary>
        /// Each annotation's Location is used as a bitmap coordinate unchanged, in list order, so
        /// later notes paint over earlier ones.
        /// </summary>
        public static void CommitAllText(Bitmap image, IList<TextAnnotation> annotations)
        {
            using (var g = Graphics.FromImage(image))
            {
                foreach (var annotation in annotations)
                {
                    DrawText(g, annotation.Text, annotation.Location, annotation.Color);
                }
            }
        }

        /// <summary>A filled triangle, drawn by hand because custom line caps are not drawn everywhere.</summary>
        private static void DrawArrowHead(Graphics g, Color color, Point from, Point tip)
        {
            var dx = tip.X - from.X;
            var dy = tip.Y - from.Y;
            var length = (float)Math.Sqrt(dx * dx + dy * dy);
            // Under one pixel the direction is undefined, and dividing by a near-zero length would
            // give unusable points, so no head is drawn.
            if (length < 1f)
            {
                return;
            }

            // Unit vector along the line. From (0,0) to tip (100,0) gives ux = 1 and uy = 0, so
            // the base is (86,0) and the corners are (86,6) and (86,-6).
            var ux = dx / length;
            var uy = dy / length;
            var baseX = tip.X - ux * ArrowLength;
            var baseY = tip.Y - uy * ArrowLength;
            var points = new[]
            {
                new PointF(tip.X, tip.Y),
                new PointF(baseX - uy * ArrowHalfWidth, baseY + ux * ArrowHalfWidth),
                new PointF(baseX + uy * ArrowHalfWidth, baseY - ux * ArrowHalfWidth)
            };
            using (var brush = new SolidBrush(color))
            {
                g.FillPolygon(brush, points);
            }
        }
    }
}
