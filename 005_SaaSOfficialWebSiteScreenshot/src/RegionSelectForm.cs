/*
 * Shows a full-screen, top-most overlay of a captured screen bitmap. On it the user drags out a
 * region, marks it up with rectangles, lines, arrows and text, and then copies, saves or pins the
 * crop. Mouse handlers on one canvas panel drive a phase machine (Idle, Drawing, Ready), and
 * Canvas_Paint redraws from shared state: a dimmed copy of the screen, the bright selection or its
 * working crop, the live text annotations and any shape being dragged. Finished shapes are burned
 * into the working crop. Text stays as objects, located relative to the selection, until
 * CropSelection draws it onto the output. Shape and text changes go on undo and redo stacks that
 * refer to texts by list index, so each entry must be reversed in stack order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SaaS.OfficialWebSite.Screenshot.Properties;
using FontAwesome.Sharp;

namespace SaaS.OfficialWebSite.Screenshot
{
    /// <summary>
    /// Ends with DialogResult OK after a successful copy, save or pin, and with Cancel after
    /// discard or Escape. The screen bitmap handed to the constructor becomes this form's to
    /// dispose.
    /// </summary>
    internal sealed class RegionSelectForm : Form
    {
        /// <summary>
        /// Idle means no selection and Drawing means the left button is down and sizing a new one.
        /// Ready means the selection is fixed and the toolbar and annotation tools are live. Once
        /// Ready is set, nothing in this class sets another phase, so the region can then only be
        /// moved.
        /// </summary>
        private enum Phase
        {
            Idle,
            Drawing,
            Ready
        }

        /// <summary>
        /// Each kind has its own reverse step in Undo and replay step in Redo.
        /// </summary>
        private enum HistoryActionType
        {
            DrawShape,
            AddText,
            RemoveText,
            ModifyText,
            MoveText
        }

        /// <summary>
        /// One struct serves every kind. DrawShape uses Tool, ShapeStart, ShapeEnd, DrawColor,
        /// ArrowStyle and ImageSnapshot, which holds the crop's pixels from just before the shape.
        /// The text kinds use TextIndex and TextAnnotation. MoveText also uses OldPosition, and its
        /// TextAnnotation holds only the new location. Snapshots belong to the history and are
        /// disposed when their entry is dropped.
        /// </summary>
        private struct HistoryAction
        {
            public HistoryActionType Type;
            public AnnotationTool Tool;
            public Point ShapeStart;
            public Point ShapeEnd;
            public Color DrawColor;
            public LineArrowStyle ArrowStyle;
            public TextAnnotation TextAnnotation;
            public int TextIndex;
            public Point OldPosition;
            public Bitmap ImageSnapshot;
        }

        /// <summary>
        /// A press on text turns into a drag only after the pointer moves this many pixels on
        /// either axis. Smaller movement counts as a click.
        /// </summary>
        private const int TextDragThreshold = 4;
        /// <summary>
        /// Smallest editor width. ClampTextLocation also reserves this much room at the selection's
        /// right edge.
        /// </summary>
        private const int InlineEditorMinWidth = 80;

        /// <summary>
        /// Same size as the canvas client area, so a canvas point is also a pixel coordinate in
        /// this bitmap.
        /// </summary>
        private readonly Bitmap _screenImage;
        /// <summary>
        /// Screen copy with the dim overlay painted on. It is drawn everywhere first, and the
        /// selection is then drawn bright over it.
        /// </summary>
        private readonly Bitmap _dimmedBase;
        private readonly Panel _canvas;
        private readonly Panel _toolbar;

        private Phase _phase;
        private Point _startPoint;
        private Point _currentPoint;
        /// <summary>
        /// Canvas coordinates. It is Empty when there is no selection.
        /// </summary>
        private Rectangle _selection = Rectangle.Empty;
        private bool _drawing;
        private bool _movingSelection;
        private Point _moveGrabOffset;
        /// <summary>
        /// Crop of the selection with finished shapes burned in, always the size of _selection. It
        /// is null outside Ready or when the selection is under 5 pixels.
        /// </summary>
        private Bitmap _workingImage;

        /// <summary>
        /// Move is both the initial tool and the tool restored after each new selection.
        /// </summary>
        private AnnotationTool _activeTool = AnnotationTool.MoveSelection;
        private Color _drawColor = AnnotationHelper.PresetColors[0];
        private bool _shapeDrawing;
        private Point _shapeStart;
        private Point _shapeCurrent;

        private IconButton _btnMove;
        private IconButton _btnRect;
        private IconButton _btnText;
        private IconButton _btnArrowNone;
        private IconButton _btnArrowOneWay;
        private IconButton _btnArrowBoth;
        private IconButton _btnColor;
        /// <summary>
        /// Kept across tool changes, but GetShapeLineArrow applies it only while the Line tool is
        /// active.
        /// </summary>
        private LineArrowStyle _lineArrowStyle = LineArrowStyle.None;
        /// <summary>
        /// Set only when HideToolbarForDrag hid the toolbar, so ShowToolbarAfterDrag never shows a
        /// toolbar that was hidden for another reason.
        /// </summary>
        private bool _toolbarHiddenForDrag;
        private Rectangle _toolbarBoundsBeforeDrag = Rectangle.Empty;

        /// <summary>
        /// Locations are relative to the selection's top-left, so texts move with the selection.
        /// History entries address texts by index, so the list order must match the order of
        /// recorded actions.
        /// </summary>
        private readonly List<TextAnnotation> _textAnnotations = new List<TextAnnotation>();
        /// <summary>
        /// -1 means no press on text. Otherwise it holds the pressed index from mouse-down on, even
        /// before _draggingText shows that the threshold was passed.
        /// </summary>
        private int _textDragIndex = -1;
        private bool _draggingText;
        private Point _textDragGrabOffset;
        private Point _textDragStartLocal;
        private Point _textDragOriginalPosition;

        private TextBox _inlineEditor;
        private Font _inlineEditorFont;
        /// <summary>
        /// -2 means no edit is open, -1 means a new text, and 0 or more is the index of the
        /// existing text being edited.
        /// </summary>
        private int _inlineEditIndex = -2;

        private readonly Stack<HistoryAction> _undoStack = new Stack<HistoryAction>();
        private readonly Stack<HistoryAction> _redoStack = new Stack<HistoryAction>();

        public RegionSelectForm(Bitmap screenImage, Rectangle screenBounds)
        {
            // The size check below makes canvas coordinates and bitmap pixels the same, which
            // paint and crop rely on.
            _screenImage = screenImage ?? throw new ArgumentNullException(nameof(screenImage));

            if (screenBounds.Width != screenImage.Width || screenBounds.Height != screenImage.Height)
            {
                throw new ArgumentException("截屏位图尺寸与屏幕区域不一致。", nameof(screenBounds));
            }

            _dimmedBase = CreateDimmedBase(_screenImage);
            // No automatic scaling, so the client area stays exactly the bitmap's size in pixels.
            AutoScaleMode = AutoScaleMode.None;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Location = screenBounds.Location;
            ClientSize = new Size(screenImage.Width, screenImage.Height);
            // The form sees keys before child controls do, so Escape and the undo shortcuts work
            // whatever has focus.
            KeyPreview = true;

            _canvas = new Panel
            {
                Dock = DockStyle.Fill,
                Cursor = Cursors.Cross,
                BackColor = Color.Black
            };
            // Repainting on every mouse move would flicker without double buffering.
            EnableDoubleBuffer(_canvas);
            _canvas.Paint += Canvas_Paint;
            _canvas.MouseDown += Canvas_MouseDown;
            _canvas.MouseMove += Canvas_MouseMove;
            _canvas.MouseUp += Canvas_MouseUp;
            _canvas.MouseDoubleClick += Canvas_MouseDoubleClick;

            // _canvas must already exist here, because BuildToolbar ends with SetActiveTool, which
            // sets the canvas cursor. The toolbar starts hidden until a selection is made.
            _toolbar = BuildToolbar();
            HideToolbar();

            Controls.Add(_canvas);
            // The toolbar is added after the docked canvas and brought to front, so it floats over
            // the canvas instead of taking layout space.
            Controls.Add(_toolbar);
            _toolbar.BringToFront();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Activating, focusing and forcing the window to the foreground lets keyboard input
            // such as Escape reach this form right away.
            Activate();
            Focus();
            _canvas.Focus();
            NativeMethods.SetForegroundWindow(Handle);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                // Escape undoes the innermost activity first: a shape being dragged, then an open
                // text edit, then a text press or drag. Only when none of these is in progress
                // does it close the form.
                if (_shapeDrawing)
                {
                    _shapeDrawing = false;
                    // The shape was never recorded or committed, so dropping the flag and
                    // repainting discards it.
                    InvalidateSelectionArea(Rectangle.Empty, _selection, false);
                    return;
                }

                if (IsInlineEditing())
                {
                    CancelInlineTextEdit();
                    InvalidateSelectionArea(Rectangle.Empty, _selection, false);
                    return;
                }

                if (_textDragIndex >= 0)
                {
                    // No move is recorded for a cancelled drag, so the text goes back to its start.
                    _textAnnotations[_textDragIndex].Location = _textDragOriginalPosition;
                    CancelTextDrag();
                    ShowToolbarAfterDrag();
                    InvalidateSelectionArea(Rectangle.Empty, _selection, false);
                    return;
                }

                // With nothing in progress, Escape closes the whole overlay as a cancel.
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            // An open edit or text drag holds an index into the texts, which undo and redo would
            // shift, so the history waits until it ends.
            if (IsInlineEditing() || _textDragIndex >= 0)
            {
                return;
            }

            // Ctrl+Shift+Z and Ctrl+Y redo and plain Ctrl+Z undoes. Handled is set so the keys go
            // no further.
            if (e.Control && e.KeyCode == Keys.Z)
            {
                e.Handled = true;
                if (e.Shift)
                {
                    Redo();
                    return;
                }
                Undo();
                return;
            }

            if (e.Control && e.KeyCode == Keys.Y)
            {
                e.Handled = true;
                Redo();
            }
        }

        /// <summary>
        /// Builds an auto-sizing shell with two rows stacked top to bottom: annotation tools with
        /// colors, then the output actions. Its size follows its content, which
        /// SetToolbarLocationOnly uses to place it next to the selection.
        /// </summary>
        private Panel BuildToolbar()
        {
            var shell = new Panel
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink
            };
            ScreenshotTheme.StyleToolbarPanel(shell);
            EnableDoubleBuffer(shell);

            var outer = new FlowLayoutPanel
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                BackColor = Color.Transparent
            };

            var toolbarRow = new FlowLayoutPanel
            {
                AutoSize = true,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false,
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                BackColor = Color.Transparent
            };

            var actionRow = new FlowLayoutPanel
            {
                AutoSize = true,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false,
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                BackColor = Color.Transparent
            };

            // A top margin separates the action row from the tool row.
            actionRow.Margin = new Padding(0, 6, 0, 0);

            var btnCopy = ScreenshotTheme.CreateToolbarButton(ToolbarActionKind.Copy);
            var btnSave = ScreenshotTheme.CreateToolbarButton(ToolbarActionKind.Save);
            var btnPin = ScreenshotTheme.CreateToolbarButton(ToolbarActionKind.Pin);
            var btnCancel = ScreenshotTheme.CreateToolbarButton(ToolbarActionKind.Discard);

            _btnMove = ScreenshotTheme.CreateToolbarToggleButton((IconChar)0xF047, 48);
            _btnRect = ScreenshotTheme.CreateToolbarToggleButton((IconChar)0xF0C8, 48);
            _btnText = ScreenshotTheme.CreateToolbarToggleButton((IconChar)0xF031, 44);
            _btnArrowNone = ScreenshotTheme.CreateToolbarToggleButton((IconChar)0xF068, 34);
            _btnArrowOneWay = ScreenshotTheme.CreateToolbarToggleButton((IconChar)0xF30B, 34);
            _btnArrowBoth = ScreenshotTheme.CreateToolbarToggleButton((IconChar)0xF362, 34);
            // All three line buttons choose the Line tool and differ only in arrow style.
            _btnArrowNone.Click += (s, e) => SetActiveToolWithArrow(AnnotationTool.Line, LineArrowStyle.None);
            _btnArrowOneWay.Click += (s, e) => SetActiveToolWithArrow(AnnotationTool.Line, LineArrowStyle.ArrowOneWay);
            _btnArrowBoth.Click += (s, e) => SetActiveToolWithArrow(AnnotationTool.Line, LineArrowStyle.Both);
            _btnColor = ScreenshotTheme.CreateColorPickerButton(_drawColor);
            // Clicking a preset in the strip calls OnColorPicked with that color.
            var colorStrip = ScreenshotTheme.CreateColorPresetStrip(OnColorPicked);

            _btnMove.Click += (_, __) => SetActiveTool(AnnotationTool.MoveSelection);
            _btnRect.Click += (_, __) => SetActiveTool(AnnotationTool.Rectangle);
            _btnText.Click += (_, __) => SetActiveTool(AnnotationTool.Text);
            _btnColor.Click += OnColorButtonClick;
            // The color button paints its own swatch of the current draw color on top of its icon.
            _btnColor.Paint += ColorButton_Paint;

            btnCopy.Click += OnCopyClick;
            btnSave.Click += OnSaveClick;
            btnPin.Click += OnPinClick;
            btnCancel.Click += OnDiscardClick;

            toolbarRow.Controls.Add(_btnMove);
            toolbarRow.Controls.Add(_btnRect);
            toolbarRow.Controls.Add(_btnText);
            toolbarRow.Controls.Add(_btnArrowOneWay);
            toolbarRow.Controls.Add(_btnArrowNone);
            toolbarRow.Controls.Add(_btnArrowBoth);
            toolbarRow.Controls.Add(ScreenshotTheme.CreateToolbarSeparator());
            toolbarRow.Controls.Add(_btnColor);
            toolbarRow.Controls.Add(colorStrip);

            actionRow.Controls.Add(btnCancel);
            actionRow.Controls.Add(btnSave);
            actionRow.Controls.Add(btnPin);
            actionRow.Controls.Add(ScreenshotTheme.CreateToolbarSeparator());
            actionRow.Controls.Add(btnCopy);

            outer.Controls.Add(toolbarRow);
            outer.Controls.Add(actionRow);
            shell.Controls.Add(outer);
            // The shell is laid out now, so its size is known when PositionToolbar first uses it.
            shell.PerformLayout();

            var tips = new ToolTip();
            tips.SetToolTip(btnCopy, Resources.ToolbarCopy);
            tips.SetToolTip(btnSave, Resources.ToolbarSave);
            tips.SetToolTip(btnPin, Resources.ToolbarPin);
            tips.SetToolTip(btnCancel, Resources.ToolbarDiscard);
            tips.SetToolTip(_btnMove, Resources.ToolbarMove);
            tips.SetToolTip(_btnRect, Resources.ToolbarRect);
            tips.SetToolTip(_btnText, Resources.ToolbarText);
            tips.SetToolTip(_btnColor, Resources.ToolbarColor);
            tips.SetToolTip(_btnArrowNone, Resources.ToolbarArrowNone);
            tips.SetToolTip(_btnArrowOneWay, Resources.ToolbarArrowOneWay);
            tips.SetToolTip(_btnArrowBoth, Resources.ToolbarArrowBoth);

            // Sets the first toggle state. The _toolbar field is not assigned yet, but this call
            // touches only the buttons and the canvas cursor.
            SetActiveTool(AnnotationTool.MoveSelection);
            return shell;
        }

        /// <summary>
        /// Chooses a non-line tool. Any shape in progress is abandoned and all three arrow toggles
        /// are cleared. _lineArrowStyle stays as it was.
        /// </summary>
        private void SetActiveTool(AnnotationTool tool)
        {
            _activeTool = tool;
            _shapeDrawing = false;
            ScreenshotTheme.SetToolbarToggleChecked(_btnMove, tool == AnnotationTool.MoveSelection);
            ScreenshotTheme.SetToolbarToggleChecked(_btnRect, tool == AnnotationTool.Rectangle);
            ScreenshotTheme.SetToolbarToggleChecked(_btnText, tool == AnnotationTool.Text);
            ScreenshotTheme.SetToolbarToggleChecked(_btnArrowNone, false);
            ScreenshotTheme.SetToolbarToggleChecked(_btnArrowOneWay, false);
            ScreenshotTheme.SetToolbarToggleChecked(_btnArrowBoth, false);
            UpdateCanvasCursor();
        }

        /// <summary>
        /// Chooses the Line tool with an arrow style. Exactly one arrow toggle is checked and the
        /// other tool toggles are cleared.
        /// </summary>
        private void SetActiveToolWithArrow(AnnotationTool tool, LineArrowStyle arrowStyle)
        {
            _activeTool = tool;
            _shapeDrawing = false;
            ScreenshotTheme.SetToolbarToggleChecked(_btnMove, false);
            ScreenshotTheme.SetToolbarToggleChecked(_btnRect, false);
            ScreenshotTheme.SetToolbarToggleChecked(_btnText, false);
            ScreenshotTheme.SetToolbarToggleChecked(_btnArrowNone, arrowStyle == LineArrowStyle.None);
            ScreenshotTheme.SetToolbarToggleChecked(_btnArrowOneWay, arrowStyle == LineArrowStyle.ArrowOneWay);
            ScreenshotTheme.SetToolbarToggleChecked(_btnArrowBoth, arrowStyle == LineArrowStyle.Both);
            _lineArrowStyle = arrowStyle;
            UpdateCanvasCursor();
        }

        /// <summary>
        /// Arrow style to record with a shape. For example, with the Rectangle tool active and
        /// _lineArrowStyle set to Both, it returns None.
        /// </summary>
        private LineArrowStyle GetShapeLineArrow()
        {
            if (_activeTool != AnnotationTool.Line)
            {
                return LineArrowStyle.None;
            }
            return _lineArrowStyle;
        }

        private void SetDrawColor(Color color)
        {
            _drawColor = color;
            _btnColor.Invalidate();
        }

        /// <summary>
        /// Picking a color while the Move tool is active switches to Rectangle so the color has a
        /// use. Line and Text keep their tool.
        /// </summary>
        private void EnsureShapeToolForColor()
        {
            if (_activeTool != AnnotationTool.Rectangle && _activeTool != AnnotationTool.Line && _activeTool != AnnotationTool.Text)
                SetActiveTool(AnnotationTool.Rectangle);
        }

        /// <summary>
        /// Also recolors the open text editor, so a text that is being typed takes the new color
        /// when committed.
        /// </summary>
        private void OnColorPicked(Color color)
        {
            EnsureShapeToolForColor();
            SetDrawColor(color);
            if (IsInlineEditing())
            {
                _inlineEditor.ForeColor = color;
            }
        }

        private static bool IsShapeDrawTool(AnnotationTool tool)
        {
            return tool == AnnotationTool.Rectangle || tool == AnnotationTool.Line;
        }

        /// <summary>
        /// Returns the index of the text under a selection-local point, or -1. A canvas Graphics is
        /// created only to measure the text.
        /// </summary>
        private int HitTestTextLocal(Point localPoint)
        {
            if (_textAnnotations.Count == 0)
            {
                return -1;
            }

            using (var g = _canvas.CreateGraphics())
            {
                return AnnotationHelper.HitTestText(g, _textAnnotations, localPoint);
            }
        }

        private bool IsInlineEditing()
        {
            return _inlineEditor != null && _inlineEditor.Visible;
        }

        /// <summary>
        /// Opens the editor for a new text at localPoint (editIndex -1) or for an existing text
        /// (editIndex 0 or more). An existing text brings its own content, color and location. It
        /// does nothing unless the phase is Ready and the selection is at least 5 pixels wide.
        /// </summary>
        private void BeginInlineTextEdit(Point localPoint, int editIndex)
        {
            if (_phase != Phase.Ready || _selection.Width < 5)
            {
                return;
            }

            CommitInlineTextEdit();
            _inlineEditIndex = editIndex;

            var text = editIndex >= 0 ? _textAnnotations[editIndex].Text : string.Empty;
            var color = editIndex >= 0 ? _textAnnotations[editIndex].Color : _drawColor;
            var location = editIndex >= 0 ? _textAnnotations[editIndex].Location : localPoint;

            EnsureInlineEditor();
            // Each edit gets a fresh font. The previous one is disposed because the editor is
            // moved onto the new font right after.
            _inlineEditorFont?.Dispose();
            _inlineEditorFont = AnnotationHelper.CreateTextFont();
            _inlineEditor.Font = _inlineEditorFont;
            _inlineEditor.ForeColor = color;
            _inlineEditor.Text = text ?? string.Empty;
            LayoutInlineEditor(location);
            _inlineEditor.Visible = true;

            // HideInlineEditor removes the editor from the canvas, so each edit adds it again.
            if (!_canvas.Controls.Contains(_inlineEditor))
            {
                _canvas.Controls.Add(_inlineEditor);
            }

            _inlineEditor.BringToFront();
            _inlineEditor.Focus();
            // An empty editor gets the caret at the end. An existing text is fully selected so
            // typing replaces it.
            if (string.IsNullOrEmpty(text))
            {
                _inlineEditor.SelectionStart = _inlineEditor.Text.Length;
            }
            else
            {
                _inlineEditor.SelectAll();
            }

            InvalidateSelectionArea(Rectangle.Empty, _selection, false);
        }

        /// <summary>
        /// Creates the editor once and reuses it for every edit, so its handlers are attached only
        /// once.
        /// </summary>
        private void EnsureInlineEditor()
        {
            if (_inlineEditor != null)
            {
                return;
            }

            _inlineEditor = new TextBox
            {
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.FromArgb(40, 40, 44),
                Multiline = true,
                AcceptsReturn = true,
                WordWrap = true,
                ScrollBars = ScrollBars.None,
                TabStop = true
            };
            _inlineEditor.KeyDown += InlineEditor_KeyDown;
            _inlineEditor.LostFocus += InlineEditor_LostFocus;
            _inlineEditor.TextChanged += InlineEditor_TextChanged;
        }

        /// <summary>
        /// Clamps the location so the editor fits the selection, then converts it to canvas
        /// coordinates because the editor is a child of the canvas.
        /// </summary>
        private void LayoutInlineEditor(Point localPoint)
        {
            localPoint = ClampTextLocation(localPoint, _inlineEditor?.Text ?? string.Empty);
            var canvasLocation = new Point(_selection.X + localPoint.X, _selection.Y + localPoint.Y);
            var size = MeasureInlineEditorSize(_inlineEditor.Text, localPoint.X);
            _inlineEditor.Location = canvasLocation;
            _inlineEditor.Size = size;
        }

        /// <summary>
        /// Keeps the text's top-left inside the selection, leaving at least the text's width, and
        /// never less than 80 pixels, at the right. Example: selection width 300 and measured width
        /// 50 give maxX = 300 - 80 = 220, so X = 250 becomes 220. A selection smaller than the text
        /// clamps to 0.
        /// </summary>
        private Point ClampTextLocation(Point localPoint, string text)
        {
            using (var g = _canvas.CreateGraphics())
            {
                var bounds = AnnotationHelper.GetTextBounds(g, text ?? " ", localPoint);
                var maxX = Math.Max(0, _selection.Width - Math.Max(bounds.Width, InlineEditorMinWidth));
                var maxY = Math.Max(0, _selection.Height - bounds.Height);
                localPoint.X = Math.Max(0, Math.Min(localPoint.X, maxX));
                localPoint.Y = Math.Max(0, Math.Min(localPoint.Y, maxY));
            }
            return localPoint;
        }

        /// <summary>
        /// Width is the measured text plus 14 pixels, but no less than 80 and no more than the room
        /// to the selection's right edge minus 8. If that room is under 80, 80 is used. Example:
        /// selection width 300 and localX 250 give 300 - 250 - 8 = 42, so maxWidth and the width
        /// are both 80. Height is the measured height plus 10, at least 28.
        /// </summary>
        private Size MeasureInlineEditorSize(string text, int localX)
        {
            var maxWidth = Math.Max(InlineEditorMinWidth, _selection.Width - localX - 8);
            using (var g = _canvas.CreateGraphics())
            using (var font = AnnotationHelper.CreateTextFont())
            {
                // A blank string is measured as one space, so an empty editor still gets a line's
                // height.
                var measureText = string.IsNullOrEmpty(text) ? " " : text;
                var measured = g.MeasureString(measureText, font, maxWidth, AnnotationHelper.TextStringFormat);
                return new Size(
                    Math.Min(maxWidth, Math.Max(InlineEditorMinWidth, (int)Math.Ceiling(measured.Width) + 14)),
                    Math.Max(28, (int)Math.Ceiling(measured.Height) + 10));
            }
        }

        /// <summary>
        /// Applies the open edit and records it for undo. Nothing happens when no edit is open.
        /// </summary>
        private void CommitInlineTextEdit()
        {
            if (!IsInlineEditing())
            {
                return;
            }

            var text = _inlineEditor.Text?.Trim();
            // The location is read back from the editor, which LayoutInlineEditor may have
            // clamped, so committing an edited text can shift it slightly.
            var location = new Point(_inlineEditor.Left - _selection.X, _inlineEditor.Top - _selection.Y);

            if (_inlineEditIndex >= 0)
            {
                // An existing text that was emptied is removed, and its index is recorded so undo
                // can put it back in place.
                if (string.IsNullOrWhiteSpace(text))
                {
                    var removed = _textAnnotations[_inlineEditIndex];
                    RecordRemoveText(_inlineEditIndex, removed);
                    _textAnnotations.RemoveAt(_inlineEditIndex);
                }
                else
                {
                    // A copy of the old state is stored before the live object changes, so undo
                    // can swap it back.
                    var previous = new TextAnnotation
                    {
                        Text = _textAnnotations[_inlineEditIndex].Text,
                        Location = _textAnnotations[_inlineEditIndex].Location,
                        Color = _textAnnotations[_inlineEditIndex].Color
                    };
                    RecordModifyText(_inlineEditIndex, previous);
                    var annotation = _textAnnotations[_inlineEditIndex];
                    annotation.Text = text;
                    annotation.Location = location;
                    annotation.Color = _inlineEditor.ForeColor;
                }
            }
            else if (_inlineEditIndex == -1 && !string.IsNullOrWhiteSpace(text))
            {
                var added = new TextAnnotation
                {
                    Location = location,
                    Text = text,
                    Color = _drawColor
                };
                // The recorded index is Count before Add, which is the new text's index at the end
                // of the list.
                RecordAddText(added, _textAnnotations.Count);
                _textAnnotations.Add(added);
            }

            HideInlineEditor();
            InvalidateSelectionArea(Rectangle.Empty, _selection, false);
        }

        /// <summary>
        /// Closes the editor without applying anything. An existing text remains as it was.
        /// </summary>
        private void CancelInlineTextEdit()
        {
            HideInlineEditor();
            InvalidateSelectionArea(Rectangle.Empty, _selection, false);
        }

        private void HideInlineEditor()
        {
            if (_inlineEditor == null)
            {
                return;
            }

            _inlineEditor.Visible = false;
            _canvas.Controls.Remove(_inlineEditor);
            // Focus leaves the removed editor, so Ctrl+Z and the rest reach the form again.
            _canvas.Focus();
            // Resets to the no-edit state, so DrawTextAnnotations draws every text again.
            _inlineEditIndex = -2;
            _inlineEditorFont?.Dispose();
            _inlineEditorFont = null;
        }

        private void InlineEditor_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits and Shift+Enter falls through to the multiline box as a new line.
            // SuppressKeyPress stops the committing Enter from also inserting a line break.
            if (e.KeyCode == Keys.Return && !e.Shift)
            {
                e.SuppressKeyPress = true;
                CommitInlineTextEdit();
                return;
            }

            if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                CancelInlineTextEdit();
            }
        }

        /// <summary>
        /// Focus moving anywhere else, such as to a toolbar button, commits the text.
        /// </summary>
        private void InlineEditor_LostFocus(object sender, EventArgs e)
        {
            if (IsInlineEditing())
            {
                CommitInlineTextEdit();
            }
        }

        /// <summary>
        /// Resizes the editor to the text as it is typed, keeping its top-left fixed.
        /// </summary>
        private void InlineEditor_TextChanged(object sender, EventArgs e)
        {
            if (!IsInlineEditing())
            {
                return;
            }

            var local = new Point(_inlineEditor.Left - _selection.X, _inlineEditor.Top - _selection.Y);
            var size = MeasureInlineEditorSize(_inlineEditor.Text, local.X);
            _inlineEditor.Size = size;
        }

        /// <summary>
        /// Starts a press on text. The grab offset keeps the same point of the text under the
        /// cursor. The original position lets Escape restore it and lets MouseUp record a move.
        /// Capture keeps mouse events coming to the canvas while the press lasts.
        /// </summary>
        private void BeginTextDrag(int index, Point localPoint)
        {
            var annotation = _textAnnotations[index];
            _textDragIndex = index;
            _draggingText = false;
            _textDragGrabOffset = new Point(localPoint.X - annotation.Location.X, localPoint.Y - annotation.Location.Y);
            _textDragStartLocal = localPoint;
            _textDragOriginalPosition = annotation.Location;
            _canvas.Capture = true;
        }

        /// <summary>
        /// Clears only the press state and leaves the text where it is.
        /// </summary>
        private void CancelTextDrag()
        {
            _textDragIndex = -1;
            _draggingText = false;
        }

        /// <summary>
        /// Moves the pressed text, clamped so its measured bounds stay inside the selection.
        /// Example: selection width 300 and text width 60 give maxX 240, so X = 270 becomes 240 and
        /// X = -5 becomes 0.
        /// </summary>
        private void MoveTextTo(Point newTopLeftLocal)
        {
            if (_textDragIndex < 0 || _textDragIndex >= _textAnnotations.Count)
            {
                return;
            }

            var annotation = _textAnnotations[_textDragIndex];
            using (var g = _canvas.CreateGraphics())
            {
                var bounds = AnnotationHelper.GetTextBounds(g, annotation.Text, newTopLeftLocal);
                var maxX = Math.Max(0, _selection.Width - bounds.Width);
                var maxY = Math.Max(0, _selection.Height - bounds.Height);
                newTopLeftLocal.X = Math.Max(0, Math.Min(newTopLeftLocal.X, maxX));
                newTopLeftLocal.Y = Math.Max(0, Math.Min(newTopLeftLocal.Y, maxY));
            }
            annotation.Location = newTopLeftLocal;
        }

        /// <summary>
        /// Example with a threshold of 4: (10,10) to (13,12) is still a click, and (10,10) to
        /// (14,10) is a drag.
        /// </summary>
        private static bool ExceedsDragThreshold(Point a, Point b)
        {
            return Math.Abs(a.X - b.X) >= TextDragThreshold || Math.Abs(a.Y - b.Y) >= TextDragThreshold;
        }

        /// <summary>
        /// Draws each text at the selection origin plus its local location, clipped to the
        /// selection. The clip is restored afterward so later drawing is not cut.
        /// </summary>
        private void DrawTextAnnotations(Graphics g, Rectangle selectionRect)
        {
            if (_textAnnotations.Count == 0)
            {
                return;
            }

            var previousClip = g.Clip;
            g.SetClip(selectionRect);
            try
            {
                for (var i = 0; i < _textAnnotations.Count; i++)
                {
                    // The text being edited is skipped because the editor box already shows it.
                    if (IsInlineEditing() && i == _inlineEditIndex)
                    {
                        continue;
                    }

                    var annotation = _textAnnotations[i];
                    var location = new Point(selectionRect.X + annotation.Location.X, selectionRect.Y + annotation.Location.Y);
                    AnnotationHelper.DrawText(g, annotation.Text, location, annotation.Color);
                }
            }
            finally
            {
                g.Clip = previousClip;
            }
        }

        private void OnColorButtonClick(object sender, EventArgs e)
        {
            // Ensures a color-using tool first, then opens the system color dialog seeded with the
            // current color. Cancelling the dialog leaves the color as it was.
            EnsureShapeToolForColor();
            using (var dialog = new ColorDialog { Color = _drawColor, FullOpen = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SetDrawColor(dialog.Color);
                    if (IsInlineEditing())
                    {
                        _inlineEditor.ForeColor = _drawColor;
                    }
                }
            }
        }

        /// <summary>
        /// Paints a 6-pixel-high bar in the current color near the button's bottom, inset 8 pixels
        /// at each side, with a translucent white outline. For a 48 by 40 button the bar is (8, 29,
        /// 32, 6).
        /// </summary>
        private void ColorButton_Paint(object sender, PaintEventArgs e)
        {
            var btn = (IconButton)sender;
            var swatch = new Rectangle(8, btn.Height - 11, btn.Width - 16, 6);
            using (var brush = new SolidBrush(_drawColor))
            {
                e.Graphics.FillRectangle(brush, swatch);
            }
            using (var pen = new Pen(Color.FromArgb(120, 255, 255, 255)))
            {
                e.Graphics.DrawRectangle(pen, swatch);
            }
        }

        /// <summary>
        /// Before Ready every press starts a selection, so the cursor is always a cross. In Ready
        /// the Move tool shows the move cursor.
        /// </summary>
        private void UpdateCanvasCursor()
        {
            if (_phase != Phase.Ready)
            {
                _canvas.Cursor = Cursors.Cross;
                return;
            }
            _canvas.Cursor = _activeTool == AnnotationTool.MoveSelection ? Cursors.SizeAll : Cursors.Cross;
        }

        /// <summary>
        /// Also moves the hidden toolbar to negative coordinates, outside the canvas. Unlike
        /// HideToolbarForDrag, it does not remember where the toolbar was.
        /// </summary>
        private void HideToolbar()
        {
            _toolbar.Visible = false;
            _toolbar.Location = new Point(-20000, -20000);
        }

        /// <summary>
        /// Re-crops the selection from the screen bitmap and then replays the recorded shapes onto
        /// it. This runs on every mouse move while the selection is dragged. Selections under 5
        /// pixels on either side leave no working image.
        /// </summary>
        private void RefreshWorkingImage()
        {
            _workingImage?.Dispose();
            if (_selection.Width < 5 || _selection.Height < 5)
            {
                _workingImage = null;
                return;
            }
            _workingImage = ScreenCaptureHelper.Crop(_screenImage, _selection);

            // A moved selection keeps its shapes: they are drawn again, oldest first, on the new
            // crop, and each undo snapshot takes the new pixels from before its shape.
            var history = _undoStack.ToArray();
            Array.Reverse(history);
            foreach (var action in history)
            {
                if (action.Type != HistoryActionType.DrawShape)
                {
                    continue;
                }

                using (var g = Graphics.FromImage(action.ImageSnapshot))
                {
                    g.DrawImage(_workingImage, new Rectangle(Point.Empty, _workingImage.Size));
                }
                AnnotationHelper.CommitShape(_workingImage, action.Tool, action.ShapeStart, action.ShapeEnd, action.DrawColor, action.ArrowStyle);
            }
        }

        /// <summary>
        /// Takes canvas coordinates.
        /// </summary>
        private bool IsInSelection(Point canvasPoint)
        {
            return _selection.Contains(canvasPoint);
        }

        /// <summary>
        /// Converts canvas coordinates to selection-local ones. For example, (150,120) with the
        /// selection at (100,100) gives (50,20).
        /// </summary>
        private Point ToLocal(Point canvasPoint)
        {
            return new Point(canvasPoint.X - _selection.X, canvasPoint.Y - _selection.Y);
        }

        /// <summary>
        /// Left button only. In Ready, the first rule that matches the press wins, so pressing on a
        /// text drags it whatever tool is active. Outside Ready, a press always starts a new
        /// selection.
        /// </summary>
        private void Canvas_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (IsInlineEditing())
            {
                // A press inside the editor belongs to the TextBox. A press anywhere else commits
                // the edit and is then handled normally.
                if (_inlineEditor.Bounds.Contains(e.Location))
                {
                    return;
                }
                CommitInlineTextEdit();
            }

            if (_phase == Phase.Ready)
            {
                var local = ToLocal(e.Location);
                var hitIndex = HitTestTextLocal(local);
                if (hitIndex >= 0)
                {
                    BeginTextDrag(hitIndex, local);
                    return;
                }

                if (_activeTool == AnnotationTool.Text && IsInSelection(e.Location))
                {
                    BeginInlineTextEdit(local, -1);
                    return;
                }

                if (IsShapeDrawTool(_activeTool) && IsInSelection(e.Location))
                {
                    _shapeDrawing = true;
                    _shapeStart = _shapeCurrent = ToLocal(e.Location);
                    _canvas.Capture = true;
                    InvalidateSelectionArea(Rectangle.Empty, _selection, true);
                    return;
                }

                // The offset between the pointer and the selection's corner keeps the selection
                // from jumping to the cursor.
                if (_activeTool == AnnotationTool.MoveSelection && _selection.Contains(e.Location))
                {
                    _movingSelection = true;
                    _moveGrabOffset = new Point(e.X - _selection.X, e.Y - _selection.Y);
                    _canvas.Cursor = Cursors.SizeAll;
                    _canvas.Capture = true;
                    HideToolbarForDrag();
                    return;
                }

                // In Ready, a press that matches nothing, such as one outside the selection, does
                // nothing and cannot start a new region.
                return;
            }

            // A new selection discards the previous crop, texts and history.
            _phase = Phase.Drawing;
            _drawing = true;
            HideToolbar();
            DisposeWorkingImage();
            _textAnnotations.Clear();
            _startPoint = _currentPoint = e.Location;
            _selection = Rectangle.Empty;
            _canvas.Cursor = Cursors.Cross;
            _canvas.Capture = true;
            // Both rectangles are empty, so the whole canvas is repainted and the old selection
            // disappears.
            InvalidateSelectionArea(Rectangle.Empty, Rectangle.Empty, false);
        }

        /// <summary>
        /// Handles the same states in the same priority as MouseUp: shape drag, text press,
        /// selection move, selection sizing, and finally hover feedback in Ready.
        /// </summary>
        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            _currentPoint = e.Location;

            if (_shapeDrawing)
            {
                _shapeCurrent = ToLocal(e.Location);
                InvalidateSelectionArea(Rectangle.Empty, _selection, true);
                return;
            }

            if (_textDragIndex >= 0)
            {
                var local = ToLocal(e.Location);
                // Until the threshold is passed, nothing moves and the toolbar stays visible.
                if (!_draggingText && ExceedsDragThreshold(local, _textDragStartLocal))
                {
                    _draggingText = true;
                    HideToolbarForDrag();
                }

                if (_draggingText)
                {
                    MoveTextTo(new Point(local.X - _textDragGrabOffset.X, local.Y - _textDragGrabOffset.Y));
                    InvalidateSelectionArea(Rectangle.Empty, _selection, true);
                }
                return;
            }

            if (_movingSelection)
            {
                // The pointer minus the grab offset is the new top-left. A re-crop follows so the
                // bright area and the replayed shapes track the move.
                MoveSelectionTo(e.Location - (Size)_moveGrabOffset, fast: true);
                RefreshWorkingImage();
                return;
            }

            if (_drawing)
            {
                // The old rectangle is repainted too, so the area the selection shrinks away from
                // turns dim again.
                var previous = _selection;
                _selection = NormalizeRect(_startPoint, _currentPoint);
                InvalidateSelectionArea(previous, _selection, true);
                return;
            }

            if (_phase == Phase.Ready)
            {
                // Over the toolbar, its own buttons set the cursor.
                if (_toolbar.Visible && _toolbar.Bounds.Contains(e.Location))
                {
                    return;
                }

                var local = ToLocal(e.Location);
                if (HitTestTextLocal(local) >= 0)
                {
                    _canvas.Cursor = Cursors.SizeAll;
                    return;
                }

                if (_activeTool == AnnotationTool.Text && IsInSelection(e.Location))
                {
                    _canvas.Cursor = Cursors.Cross;
                    return;
                }

                if (_activeTool == AnnotationTool.MoveSelection && IsInSelection(e.Location))
                {
                    _canvas.Cursor = Cursors.SizeAll;
                    return;
                }

                if (IsShapeDrawTool(_activeTool) && IsInSelection(e.Location))
                {
                    _canvas.Cursor = Cursors.Cross;
                    return;
                }

                _canvas.Cursor = Cursors.Cross;
            }
        }

        /// <summary>
        /// Capture is released for every button before anything else, so no drag keeps the mouse.
        /// </summary>
        private void Canvas_MouseUp(object sender, MouseEventArgs e)
        {
            _canvas.Capture = false;

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (_shapeDrawing)
            {
                _shapeDrawing = false;
                _shapeCurrent = ToLocal(e.Location);
                // Shapes that AnnotationHelper.IsValidShape rejects are dropped unrecorded. The
                // action is recorded before CommitShape so its snapshot holds the pixels from
                // before the shape.
                if (_workingImage != null && AnnotationHelper.IsValidShape(_activeTool, _shapeStart, _shapeCurrent))
                {
                    RecordDrawAction(_activeTool, _shapeStart, _shapeCurrent, _drawColor, GetShapeLineArrow());
                    AnnotationHelper.CommitShape(_workingImage, _activeTool, _shapeStart, _shapeCurrent, _drawColor, GetShapeLineArrow());
                }
                // The toolbar stays where it was during a shape drag, so this only lays it out
                // again and keeps it in front.
                PositionToolbar();
                InvalidateSelectionArea(Rectangle.Empty, _selection, false);
                return;
            }

            if (_movingSelection)
            {
                _movingSelection = false;
                ShowToolbarAfterDrag();
                InvalidateSelectionArea(Rectangle.Empty, _selection, false);
                UpdateCanvasCursor();
                return;
            }

            if (_textDragIndex >= 0)
            {
                var index = _textDragIndex;
                var wasDragging = _draggingText;
                // A press that never passed the threshold, or a drag that ended at its start,
                // records no move.
                if (wasDragging && _textDragOriginalPosition != _textAnnotations[index].Location)
                {
                    RecordMoveText(index, _textDragOriginalPosition);
                }

                CancelTextDrag();
                if (wasDragging)
                {
                    ShowToolbarAfterDrag();
                    InvalidateSelectionArea(Rectangle.Empty, _selection, false);
                }
                UpdateCanvasCursor();
                return;
            }

            if (!_drawing)
            {
                return;
            }

            _drawing = false;
            _selection = NormalizeRect(_startPoint, e.Location);

            // A selection under 5 pixels on either side is dropped and the phase goes back to
            // Idle. For example, a drag from (10,10) to (13,200) is 3 pixels wide.
            if (_selection.Width < 5 || _selection.Height < 5)
            {
                _phase = Phase.Idle;
                _selection = Rectangle.Empty;
                DisposeWorkingImage();
                _canvas.Invalidate(true);
                return;
            }

            _phase = Phase.Ready;
            RefreshWorkingImage();
            _toolbar.Visible = true;
            PositionToolbar();
            // Each new selection starts with the Move tool checked.
            SetActiveTool(AnnotationTool.MoveSelection);
            InvalidateSelectionArea(Rectangle.Empty, _selection, false);
        }

        /// <summary>
        /// Paints the dimmed screen, either the whole image or just the invalidated clip copied
        /// 1:1. It then draws the bright selection, the texts and any shape preview, and finally
        /// the frame and size badge.
        /// </summary>
        private void Canvas_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            var canvasRect = _canvas.ClientRectangle;
            var clip = e.ClipRectangle;
            // True during any drag. The frame is drawn in its drag style and the size badge is
            // hidden.
            var movingSelection = _drawing || _movingSelection || _shapeDrawing || _draggingText;

            if (clip.IsEmpty)
            {
                g.DrawImage(_dimmedBase, 0, 0);
            }
            else
            {
                g.DrawImage(_dimmedBase, clip, clip.X, clip.Y, clip.Width, clip.Height, GraphicsUnit.Pixel);
            }

            if (_selection.Width > 0 && _selection.Height > 0)
            {
                var selectionRect = _selection;

                // In Ready the working crop, with its shapes, is drawn. While sizing, the same
                // rectangle serves as source and destination in the screen bitmap, because canvas
                // and bitmap coordinates match.
                if (_phase == Phase.Ready && _workingImage != null)
                {
                    g.DrawImage(_workingImage, selectionRect);
                }
                else
                {
                    g.DrawImage(_screenImage, selectionRect, selectionRect, GraphicsUnit.Pixel);
                }

                DrawTextAnnotations(g, selectionRect);

                // The preview is not committed yet. It is drawn from local points shifted by the
                // selection origin and clipped so it cannot spill outside.
                if (_shapeDrawing && IsShapeDrawTool(_activeTool))
                {
                    var previousClip = g.Clip;
                    g.SetClip(selectionRect);
                    AnnotationHelper.DrawShape(g, _activeTool,
                        new Point(selectionRect.X + _shapeStart.X, selectionRect.Y + _shapeStart.Y),
                        new Point(selectionRect.X + _shapeCurrent.X, selectionRect.Y + _shapeCurrent.Y),
                        _drawColor, GetShapeLineArrow());
                    g.Clip = previousClip;
                }

                ScreenshotTheme.DrawSelectionFrame(g, selectionRect, movingSelection);

                if (!movingSelection && (_drawing || _phase == Phase.Ready))
                {
                    // Shows the selection's pixel size, for example "320 × 180".
                    ScreenshotTheme.DrawSizeBadge(g, selectionRect, canvasRect, $"{selectionRect.Width} × {selectionRect.Height}");
                }
            }
        }

        /// <summary>
        /// Keeps the whole selection on the canvas. Example: canvas width 1920 and selection width
        /// 200 limit left to 1720, so X = 1800 becomes 1720 and X = -30 becomes 0.
        /// </summary>
        private void MoveSelectionTo(Point newLocation, bool fast)
        {
            var previous = _selection;
            var canvas = _canvas.ClientRectangle;
            var left = Math.Max(0, Math.Min(newLocation.X, canvas.Width - _selection.Width));
            var top = Math.Max(0, Math.Min(newLocation.Y, canvas.Height - _selection.Height));

            _selection = new Rectangle(left, top, _selection.Width, _selection.Height);
            InvalidateSelectionArea(previous, _selection, fast);
        }

        /// <summary>
        /// Hides the toolbar while something is dragged and remembers its bounds so that area is
        /// repainted with canvas content. If the toolbar was already hidden, nothing is set.
        /// </summary>
        private void HideToolbarForDrag()
        {
            if (!_toolbar.Visible)
            {
                return;
            }

            _toolbarHiddenForDrag = true;
            _toolbarBoundsBeforeDrag = _toolbar.Bounds;
            _toolbar.Visible = false;
            _toolbar.Location = new Point(-20000, -20000);
            if (!_toolbarBoundsBeforeDrag.IsEmpty)
            {
                _canvas.Invalidate(_toolbarBoundsBeforeDrag);
            }
        }

        /// <summary>
        /// Shows the toolbar again only if HideToolbarForDrag hid it, then places it against the
        /// current selection.
        /// </summary>
        private void ShowToolbarAfterDrag()
        {
            if (!_toolbarHiddenForDrag)
            {
                return;
            }

            _toolbarHiddenForDrag = false;
            _toolbar.Visible = true;
            PositionToolbar();
            _toolbar.BringToFront();
        }

        /// <summary>
        /// Repaints the padded union of the old and new selection areas. When both are empty, the
        /// whole canvas is repainted.
        /// </summary>
        private void InvalidateSelectionArea(Rectangle previous, Rectangle current, bool fast)
        {
            var region = GetInvalidateRegion(previous, fast);

            if (!current.IsEmpty)
            {
                var currentRegion = GetInvalidateRegion(current, fast);
                region = region.IsEmpty ? currentRegion : Rectangle.Union(region, currentRegion);
            }

            if (region.IsEmpty)
            {
                _canvas.Invalidate();
                return;
            }

            _canvas.Invalidate(region);
        }

        /// <summary>
        /// Pads by 4 pixels while dragging and by 8 otherwise. The slower case grows 14 more pixels
        /// above and below to cover the badge area. Example: (100,100,50,40) with fast false gives
        /// (92,78,66,84). An empty or negative size gives Empty.
        /// </summary>
        private static Rectangle GetInvalidateRegion(Rectangle selection, bool fast)
        {
            if (selection.Width <= 0 || selection.Height <= 0)
            {
                return Rectangle.Empty;
            }

            var region = selection;
            region.Inflate(fast ? 4 : 8, fast ? 4 : 8);

            if (!fast)
            {
                region.Height += 28;
                region.Y -= 14;
            }

            return region;
        }

        /// <summary>
        /// Centers the toolbar 8 pixels below the selection, moves it above when it would come
        /// within 4 pixels of the bottom, then clamps it 4 pixels inside the canvas. Example:
        /// selection (100,100,200,100), toolbar 300 by 80 and canvas 1920 by 1080 give x 50 and y
        /// 208.
        /// </summary>
        private void SetToolbarLocationOnly()
        {
            if (!_toolbar.Visible || _selection.IsEmpty)
            {
                return;
            }

            var tw = _toolbar.Width;
            var th = _toolbar.Height;
            // Before the first layout the size can be zero, so layout runs here to get real
            // dimensions.
            if (tw <= 0 || th <= 0)
            {
                _toolbar.PerformLayout();
                tw = _toolbar.Width;
                th = _toolbar.Height;
            }
            const int toolbarGap = 8;
            var x = _selection.Left + (_selection.Width - tw) / 2;
            var y = _selection.Bottom + toolbarGap;

            if (y + th > _canvas.ClientSize.Height - 4)
            {
                y = _selection.Top - toolbarGap - th;
            }

            x = Math.Max(4, Math.Min(x, _canvas.ClientSize.Width - tw - 4));
            y = Math.Max(4, Math.Min(y, _canvas.ClientSize.Height - th - 4));

            _toolbar.Location = new Point(x, y);
            _toolbarBoundsBeforeDrag = _toolbar.Bounds;
        }

        /// <summary>
        /// Returns a new bitmap that the caller owns. The source is left unchanged.
        /// </summary>
        private static Bitmap CreateDimmedBase(Bitmap screen)
        {
            var dimmed = (Bitmap)screen.Clone();
            using (var g = Graphics.FromImage(dimmed))
            using (var dim = new SolidBrush(ScreenshotTheme.DimOverlay))
            {
                g.FillRectangle(dim, 0, 0, dimmed.Width, dimmed.Height);
            }
            return dimmed;
        }

        private static void EnableDoubleBuffer(Control control)
        {
            // DoubleBuffered is a protected property of Control, so reflection is used to set it
            // on a panel from outside.
            typeof(Control).InvokeMember(
                "DoubleBuffered",
                BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic,
                null,
                control,
                new object[] { true });
        }

        /// <summary>
        /// Layout runs first so the size used for placement is current.
        /// </summary>
        private void PositionToolbar()
        {
            if (!_toolbar.Visible || _selection.IsEmpty)
            {
                return;
            }

            _toolbar.PerformLayout();
            SetToolbarLocationOnly();
            _toolbar.BringToFront();
        }

        /// <summary>
        /// In Ready, a double-click on a text reopens it for editing, and a double-click elsewhere
        /// in the selection copies and closes. Double-clicks during an edit, outside the selection
        /// or with a selection under 5 pixels do nothing.
        /// </summary>
        private void Canvas_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (_phase != Phase.Ready)
            {
                return;
            }

            if (_selection.Width < 5 || _selection.Height < 5)
            {
                return;
            }

            if (!_selection.Contains(e.Location))
            {
                return;
            }

            if (IsInlineEditing())
            {
                return;
            }

            var local = ToLocal(e.Location);
            var hitIndex = HitTestTextLocal(local);
            if (hitIndex >= 0)
            {
                // The press that began the double-click may have started a text press, and it is
                // cleared before editing.
                CancelTextDrag();
                BeginInlineTextEdit(_textAnnotations[hitIndex].Location, hitIndex);
                return;
            }

            _movingSelection = false;
            _shapeDrawing = false;
            _drawing = false;

            CopySelectionAndClose();
        }

        private void OnCopyClick(object sender, EventArgs e)
        {
            CopySelectionAndClose();
        }

        /// <summary>
        /// Any failure, such as an invalid selection or a clipboard error, shows a message and
        /// leaves the form open.
        /// </summary>
        private void CopySelectionAndClose()
        {
            try
            {
                using (var cropped = CropSelection())
                {
                    ScreenshotImageActions.CopyToClipboard(cropped);
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, Resources.CopyFailed + ex.Message, Resources.ErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnPinClick(object sender, EventArgs e)
        {
            try
            {
                using (var cropped = CropSelection())
                {
                    // The canvas point of the selection's corner in screen coordinates, so the
                    // pinned image appears where the region was.
                    var screenPos = _canvas.PointToScreen(new Point(_selection.X, _selection.Y));
                    ScreenshotImageActions.Pin(cropped, screenPos);
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, Resources.PinFailed + ex.Message, Resources.ErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnSaveClick(object sender, EventArgs e)
        {
            try
            {
                using (var cropped = CropSelection())
                {
                    // When Save returns false, the form stays open for more work.
                    if (ScreenshotImageActions.Save(cropped, this))
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, Resources.SaveFailed + ex.Message, Resources.ErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnDiscardClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Returns the screen that shares the most area with the selection, or the screen under the
        /// cursor when there is no selection.
        /// </summary>
        private Screen GetSelectionScreen()
        {
            if (_selection.Width > 0 && _selection.Height > 0)
            {
                return Screen.FromRectangle(_canvas.RectangleToScreen(_selection));
            }
            return ScreenCaptureHelper.GetScreenAtCursor();
        }

        /// <summary>
        /// Returns a new bitmap that the caller must dispose. The text is burned only into this
        /// copy, so the live texts stay editable if the form remains open. It throws when the
        /// selection is under 5 pixels on either side.
        /// </summary>
        private Bitmap CropSelection()
        {
            if (_selection.Width < 5 || _selection.Height < 5)
            {
                throw new InvalidOperationException("选区无效");
            }

            Bitmap result;
            if (_workingImage != null)
            {
                result = (Bitmap)_workingImage.Clone();
            }
            else
            {
                result = ScreenCaptureHelper.Crop(_screenImage, _selection);
            }

            if (_textAnnotations.Count > 0)
            {
                AnnotationHelper.CommitAllText(result, _textAnnotations);
            }

            return result;
        }

        /// <summary>
        /// Texts and history are tied to the current crop, so they are dropped with it.
        /// </summary>
        private void DisposeWorkingImage()
        {
            _workingImage?.Dispose();
            _workingImage = null;
            _textAnnotations.Clear();
            ClearHistory();
        }

        /// <summary>
        /// Snapshots belong to the history, so each is disposed as its entry is discarded.
        /// </summary>
        private void ClearHistory()
        {
            while (_undoStack.Count > 0)
            {
                _undoStack.Pop().ImageSnapshot?.Dispose();
            }

            while (_redoStack.Count > 0)
            {
                _redoStack.Pop().ImageSnapshot?.Dispose();
            }
        }

        /// <summary>
        /// Any new action clears the redo stack and, as in ClearHistory, frees its snapshots.
        /// </summary>
        private void PushUndoAction(HistoryAction action)
        {
            while (_redoStack.Count > 0)
            {
                _redoStack.Pop().ImageSnapshot?.Dispose();
            }
            _undoStack.Push(action);
        }

        /// <summary>
        /// Reverses the newest action and moves it to the redo stack. Actions are undone strictly
        /// newest first, so a stored index points at the same slot it had when recorded.
        /// </summary>
        private void Undo()
        {
            if (_undoStack.Count == 0)
            {
                return;
            }

            var action = _undoStack.Pop();
            _redoStack.Push(action);

            switch (action.Type)
            {
                case HistoryActionType.DrawShape:
                    // RestoreImageSnapshot clones the snapshot, so the entry keeps its own bitmap
                    // for Redo and RefreshWorkingImage.
                    RestoreImageSnapshot(action.ImageSnapshot);
                    break;
                case HistoryActionType.AddText:
                    _textAnnotations.RemoveAt(action.TextIndex);
                    break;
                case HistoryActionType.RemoveText:
                    _textAnnotations.Insert(action.TextIndex, action.TextAnnotation);
                    break;
                case HistoryActionType.ModifyText:
                    // ModifyText stores a copy of the old annotation. Undo and redo swap its
                    // content with the live one's, so the stored copy always holds the other state.
                    SwapTextContent(_textAnnotations[action.TextIndex], action.TextAnnotation);
                    break;
                case HistoryActionType.MoveText:
                    _textAnnotations[action.TextIndex].Location = action.OldPosition;
                    break;
            }

            InvalidateSelectionArea(Rectangle.Empty, _selection, false);
        }

        /// <summary>
        /// Replays the newest undone action and moves it back onto the undo stack.
        /// </summary>
        private void Redo()
        {
            if (_redoStack.Count == 0)
            {
                return;
            }

            var action = _redoStack.Pop();
            _undoStack.Push(action);

            switch (action.Type)
            {
                case HistoryActionType.DrawShape:
                    // The shape is drawn again instead of restoring a stored after-image. Only the
                    // before-snapshot is kept.
                    AnnotationHelper.CommitShape(_workingImage, action.Tool, action.ShapeStart, action.ShapeEnd, action.DrawColor, action.ArrowStyle);
                    break;
                case HistoryActionType.AddText:
                    _textAnnotations.Insert(action.TextIndex, action.TextAnnotation);
                    break;
                case HistoryActionType.RemoveText:
                    _textAnnotations.RemoveAt(action.TextIndex);
                    break;
                case HistoryActionType.ModifyText:
                    SwapTextContent(_textAnnotations[action.TextIndex], action.TextAnnotation);
                    break;
                case HistoryActionType.MoveText:
                    // For MoveText, TextAnnotation holds only the position after the move.
                    _textAnnotations[action.TextIndex].Location = action.TextAnnotation.Location;
                    break;
            }

            InvalidateSelectionArea(Rectangle.Empty, _selection, false);
        }

        /// <summary>
        /// Swaps all three fields at once. Example: live "A" at (10,10) and stored "B" at (40,30)
        /// become live "B" at (40,30) and stored "A" at (10,10).
        /// </summary>
        private static void SwapTextContent(TextAnnotation live, TextAnnotation stored)
        {
            (live.Text, live.Location, live.Color, stored.Text, stored.Location, stored.Color) =
                (stored.Text, stored.Location, stored.Color, live.Text, live.Location, live.Color);
        }

        /// <summary>
        /// Replaces the working image with a copy, leaving the snapshot owned by its history entry.
        /// It does nothing when either bitmap is missing.
        /// </summary>
        private void RestoreImageSnapshot(Bitmap snapshot)
        {
            if (snapshot == null || _workingImage == null)
            {
                return;
            }

            _workingImage.Dispose();
            _workingImage = (Bitmap)snapshot.Clone();
        }

        /// <summary>
        /// Returns null when there is no working image, and RestoreImageSnapshot later skips a null
        /// snapshot.
        /// </summary>
        private Bitmap TakeImageSnapshot()
        {
            if (_workingImage == null)
            {
                return null;
            }
            return (Bitmap)_workingImage.Clone();
        }

        /// <summary>
        /// Must run before the shape is committed, so the snapshot holds the pixels from before it.
        /// Recording clears the redo stack.
        /// </summary>
        private void RecordDrawAction(AnnotationTool tool, Point start, Point end, Color color, LineArrowStyle arrowStyle)
        {
            var snapshot = TakeImageSnapshot();
            PushUndoAction(new HistoryAction
            {
                Type = HistoryActionType.DrawShape,
                Tool = tool,
                ShapeStart = start,
                ShapeEnd = end,
                DrawColor = color,
                ArrowStyle = arrowStyle,
                ImageSnapshot = snapshot
            });
        }

        private void RecordAddText(TextAnnotation annotation, int index)
        {
            PushUndoAction(new HistoryAction
            {
                Type = HistoryActionType.AddText,
                TextAnnotation = annotation,
                TextIndex = index
            });
        }

        private void RecordRemoveText(int index, TextAnnotation annotation)
        {
            PushUndoAction(new HistoryAction
            {
                Type = HistoryActionType.RemoveText,
                TextIndex = index,
                TextAnnotation = annotation
            });
        }

        private void RecordModifyText(int index, TextAnnotation oldAnnotation)
        {
            PushUndoAction(new HistoryAction
            {
                Type = HistoryActionType.ModifyText,
                TextIndex = index,
                TextAnnotation = oldAnnotation
            });
        }

        /// <summary>
        /// Reads the text's current location as the position after the move, so it must run after
        /// the drag has moved the text.
        /// </summary>
        private void RecordMoveText(int index, Point oldPosition)
        {
            PushUndoAction(new HistoryAction
            {
                Type = HistoryActionType.MoveText,
                TextIndex = index,
                OldPosition = oldPosition,
                TextAnnotation = new TextAnnotation { Location = _textAnnotations[index].Location }
            });
        }

        protected override void Dispose(bool disposing)
        {
            // The screen bitmap given to the constructor is disposed here along with this form's
            // own bitmaps, editor and history.
            if (disposing)
            {
                HideInlineEditor();
                _inlineEditor?.Dispose();
                DisposeWorkingImage();
                _dimmedBase?.Dispose();
                _screenImage?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a rectangle from two corners in any order. Example: (10,50) and (4,20) give
        /// (4,20,6,30).
        /// </summary>
        private static Rectangle NormalizeRect(Point a, Point b)
        {
            var left = Math.Min(a.X, b.X);
            var top = Math.Min(a.Y, b.Y);
            return new Rectangle(left, top, Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
        }
    }
}
