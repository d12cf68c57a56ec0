/*
 * Plain value types shared by the screenshot overlay: tool choices, arrow styles, toolbar actions
 * and a text note.
 */
using System.Drawing;

namespace SaaS.OfficialWebSite.Screenshot
{
    /// <summary>
    /// MoveSelection has value 0, so it is what default(AnnotationTool) yields.
    /// </summary>
    internal enum AnnotationTool
    {
        MoveSelection,
        Rectangle,
        Line,
        Text
    }

    /// <summary>
    /// None has value 0, so a default LineArrowStyle draws a plain line.
    /// </summary>
    internal enum LineArrowStyle
    {
        None,
        ArrowOneWay,
        Both
    }

    internal enum ToolbarActionKind
    {
        Copy,
        Save,
        Pin,
        Discard
    }

    /// <summary>A text note; Location is relative to the selection's top-left corner.</summary>
    internal sealed class TextAnnotation
    {
        public string Text { get; set; }
        public Point Location { get; set; }
        public Color Color { get; set; }
    }
}
