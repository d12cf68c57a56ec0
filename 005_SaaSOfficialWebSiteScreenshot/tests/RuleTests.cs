/*
 * Checks the overlay's editing rules on the region that Ui.Overlay drags out at (10,10), 200×150,
 * and calls a few helpers directly. Annotation locations are relative to the region, so the canvas
 * point to click is Origin plus the location. Every history action goes through UndoRedo, which
 * leaves the form in the after state, so each step builds on the one before it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;
using Xunit;

namespace SaaS.OfficialWebSite.Screenshot.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// The region's top-left in canvas coordinates, added to an annotation location to get a
        /// clickable point.
        /// </summary>
        private static readonly Point Origin = new Point(10, 10);

        [Fact]
        public void EachHistoryActionUndoesAndRedoes()
        {
            using (var form = Ui.Overlay())
            {
                var texts = Ui.Field<List<TextAnnotation>>(form, "_textAnnotations");
                // Pixel (20,50) of the working image lies on the left edge of the rectangle drawn
                // next, so it shows whether that rectangle is present.
                Func<int> red = () => Ui.Field<Bitmap>(form, "_workingImage").GetPixel(20, 50).ToArgb();
                var original = red();

                Ui.Field<IconButton>(form, "_btnRect").PerformClick();
                Ui.Drag(form, new Point(30, 30), new Point(90, 90));
                UndoRedo(form, () => Assert.Equal(original, red()), () => Assert.Equal(AnnotationHelper.PresetColors[0].ToArgb(), red()));

                Ui.Field<IconButton>(form, "_btnText").PerformClick();
                // A click with the text tool opens the inline editor there; Commit then fills and
                // closes it.
                Ui.Mouse(form, "Canvas_MouseDown", new Point(110, 110));
                Commit(form, "abc");
                UndoRedo(form, () => Assert.Empty(texts), () => Assert.Equal("abc", Assert.Single(texts).Text));

                Ui.Call(form, "BeginInlineTextEdit", texts[0].Location, 0);
                Commit(form, "xyz");
                UndoRedo(form, () => Assert.Equal("abc", texts[0].Text), () => Assert.Equal("xyz", texts[0].Text));

                var before = texts[0].Location;
                // 2 px inside the text's top-left corner, so the press lands on the text.
                var grab = new Point(Origin.X + before.X + 2, Origin.Y + before.Y + 2);
                Ui.Drag(form, grab, new Point(grab.X - 30, grab.Y - 40));
                // A drag of (-30,-40) moves the text by exactly that amount.
                var moved = new Point(before.X - 30, before.Y - 40);
                UndoRedo(form, () => Assert.Equal(before, texts[0].Location), () => Assert.Equal(moved, texts[0].Location));

                Ui.Call(form, "BeginInlineTextEdit", texts[0].Location, 0);
                // Committing only spaces removes the text, and undoing it brings "xyz" back.
                Commit(form, "  ");
                UndoRedo(form, () => Assert.Equal("xyz", Assert.Single(texts).Text), () => Assert.Empty(texts));
            }
        }

        [Fact]
        public void EscapeDuringATextDragPutsTheTextBack()
        {
            using (var form = Ui.Overlay())
            {
                var texts = Ui.Field<List<TextAnnotation>>(form, "_textAnnotations");
                Ui.Field<IconButton>(form, "_btnText").PerformClick();
                Ui.Mouse(form, "Canvas_MouseDown", new Point(60, 60));
                Commit(form, "abc");
                var before = texts[0].Location;
                var grab = new Point(Origin.X + before.X + 2, Origin.Y + before.Y + 2);
                Ui.Mouse(form, "Canvas_MouseDown", grab);
                Ui.Mouse(form, "Canvas_MouseMove", new Point(grab.X + 30, grab.Y + 20));
                // Escape arrives mid-drag, before the button is released.
                Ui.Keys(form, Keys.Escape);
                Ui.Mouse(form, "Canvas_MouseUp", new Point(grab.X + 30, grab.Y + 20));
                // The mouse-up after Escape does not move the text either.
                Assert.Equal(before, texts[0].Location);
                // The toolbar still shows after the cancelled drag.
                Assert.True(Ui.Field<Panel>(form, "_toolbar").Visible);
            }
        }

        [Fact]
        public void UndoWhileEditingATextLeavesTheHistoryAlone()
        {
            using (var form = Ui.Overlay())
            {
                var texts = Ui.Field<List<TextAnnotation>>(form, "_textAnnotations");
                Ui.Field<IconButton>(form, "_btnText").PerformClick();
                Ui.Mouse(form, "Canvas_MouseDown", new Point(60, 60));
                Commit(form, "abc");
                Ui.Call(form, "BeginInlineTextEdit", texts[0].Location, 0);
                // Ctrl+Z while the editor is open must not undo the text's creation.
                Ui.Keys(form, Keys.Control | Keys.Z);
                Commit(form, "xyz");
                Assert.Equal("xyz", Assert.Single(texts).Text);
            }
        }

        [Fact]
        public void DraggedTextStaysInsideTheSelection()
        {
            using (var form = Ui.Overlay())
            {
                var texts = Ui.Field<List<TextAnnotation>>(form, "_textAnnotations");
                Ui.Field<IconButton>(form, "_btnText").PerformClick();
                Ui.Mouse(form, "Canvas_MouseDown", new Point(60, 60));
                Commit(form, "edge");
                // Drags the text far past the region's bottom-right corner.
                Ui.Drag(form, new Point(Origin.X + texts[0].Location.X + 2, Origin.Y + texts[0].Location.Y + 2), new Point(400, 400));
                using (var g = form.CreateGraphics())
                {
                    var size = AnnotationHelper.GetTextBounds(g, "edge", Point.Empty).Size;
                    // The text is clamped so that its bounds end exactly at the region's 200×150
                    // edge.
                    Assert.Equal(new Point(200 - size.Width, 150 - size.Height), texts[0].Location);
                }
            }
        }

        [Fact]
        public void HitTestFindsTheTopmostTextUnderThePoint()
        {
            var texts = new List<TextAnnotation>
            {
                new TextAnnotation { Text = "first", Location = new Point(0, 0) },
                new TextAnnotation { Text = "second", Location = new Point(10, 5) }
            };
            using (var bmp = new Bitmap(10, 10))
            using (var g = Graphics.FromImage(bmp))
            {
                // Index 1 wins at (12,8), the later entry counting as the topmost.
                Assert.Equal(1, AnnotationHelper.HitTestText(g, texts, new Point(12, 8)));
                Assert.Equal(0, AnnotationHelper.HitTestText(g, texts, new Point(2, 2)));
                // -1 when no text lies under the point.
                Assert.Equal(-1, AnnotationHelper.HitTestText(g, texts, new Point(300, 300)));
            }
        }

        [Theory]
        [InlineData((int)AnnotationTool.Rectangle, 10, 10, true)]
        [InlineData((int)AnnotationTool.Rectangle, 10, 1, false)]
        [InlineData((int)AnnotationTool.Rectangle, 2, 2, false)]
        [InlineData((int)AnnotationTool.Line, 10, 0, true)]
        [InlineData((int)AnnotationTool.Line, 2, 2, false)]
        [InlineData((int)AnnotationTool.Text, 10, 10, false)]
        public void IsValidShapeTellsADragFromAClick(int tool, int dx, int dy, bool valid)
        {
            // The end point lies dx to the left and dy below the start; a rectangle needs extent
            // both ways, a line only length, and the text tool never yields a shape.
            Assert.Equal(valid, AnnotationHelper.IsValidShape((AnnotationTool)tool, new Point(50, 50), new Point(50 - dx, 50 + dy)));
        }

        [Fact]
        public void CropCutsARectangleRunningPastTheEdges()
        {
            using (var source = Ui.Pattern(100, 80))
            using (var crop = ScreenCaptureHelper.Crop(source, new Rectangle(90, -5, 30, 20)))
            {
                // The rectangle (90,-5,30,20) clipped to the 100×80 source becomes (90,0,10,15).
                Assert.Equal(new Size(10, 15), crop.Size);
                // Crop pixel (5,3) is source pixel (95,3), since the crop starts at x 90, y 0.
                Assert.Equal(source.GetPixel(95, 3).ToArgb(), crop.GetPixel(5, 3).ToArgb());
                // A rectangle that only touches the right edge has nothing left after clipping,
                // and Crop throws.
                Assert.Throws<ArgumentException>(() => ScreenCaptureHelper.Crop(source, new Rectangle(100, 0, 5, 5)));
            }
        }

        private static void Commit(RegionSelectForm form, string text)
        {
            // Fills the inline editor as typing would, then commits it.
            Ui.Field<TextBox>(form, "_inlineEditor").Text = text;
            Ui.Call(form, "CommitInlineTextEdit");
        }

        /// <summary>Ctrl+Z must give the state before the action; Ctrl+Y and Ctrl+Shift+Z the state after it.</summary>
        private static void UndoRedo(RegionSelectForm form, Action before, Action after)
        {
            // Starts from the after state and checks Ctrl+Z, Ctrl+Y, then undo followed by
            // Ctrl+Shift+Z, ending in the after state again.
            after();
            Ui.Keys(form, Keys.Control | Keys.Z);
            before();
            Ui.Keys(form, Keys.Control | Keys.Y);
            after();
            Ui.Keys(form, Keys.Control | Keys.Z);
            Ui.Keys(form, Keys.Control | Keys.Shift | Keys.Z);
            after();
        }
    }
}
