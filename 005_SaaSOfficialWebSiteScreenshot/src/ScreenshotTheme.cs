/*
 * Builds the overlay's look: shared colours, flat icon buttons for the toolbar, a row of colour
 * swatches, separators, and the painting of the selection frame and its size badge. Every toolbar
 * button goes through CreateFlatIconButton, so size, hover colour and the unchecked background are
 * the same everywhere, and SetToolbarToggleChecked only switches the background between Accent and
 * that default. The drawing methods take a Graphics from the caller and dispose only the pens,
 * brushes and fonts they create themselves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace SaaS.OfficialWebSite.Screenshot
{
    internal static class ScreenshotTheme
    {
        /// <summary>
        /// Toolbar button height; the separator's height is derived from it so separators line up
        /// with the buttons.
        /// </summary>
        private const int ToolbarButtonHeight = 34;
        private const int HandleSize = 6;

        public static readonly Color Accent = Color.FromArgb(24, 144, 255);
        public static readonly Color SurfaceCard = Color.FromArgb(36, 36, 40);
        /// <summary>
        /// Alpha 120 of 255 gives a black that is a little under half opaque.
        /// </summary>
        public static readonly Color DimOverlay = Color.FromArgb(120, 0, 0, 0);
        private static readonly Color IconForeground = Color.FromArgb(235, 235, 235);
        private static readonly Color Divider = Color.FromArgb(80, 80, 86);

        /// <summary>
        /// Returns a new Font on every call, so the caller owns it and must dispose it, as
        /// DrawSizeBadge does with its using.
        /// </summary>
        public static Font CreateUiFont()
        {
            return new Font("Microsoft YaHei UI", 9f);
        }

        public static void StyleToolbarPanel(Panel panel)
        {
            panel.BackColor = SurfaceCard;
            panel.Padding = new Padding(6);
        }

        public static IconButton CreateToolbarButton(ToolbarActionKind kind)
        {
            IconChar icon;
            switch (kind)
            {
                case ToolbarActionKind.Copy: icon = IconChar.Copy; break;
                case ToolbarActionKind.Save: icon = IconChar.Save; break;
                case ToolbarActionKind.Pin: icon = IconChar.Thumbtack; break;
                // Any kind other than Copy, Save and Pin gets the Times icon.
                default: icon = IconChar.Times; break;
            }

            // 44 px is the same width the colour picker button uses.
            var button = CreateFlatIconButton(icon, 44);
            // Copy is the main action, so it alone carries the accent colour.
            if (kind == ToolbarActionKind.Copy)
            {
                button.BackColor = Accent;
                button.IconColor = Color.White;
            }
            return button;
        }

        public static IconButton CreateToolbarToggleButton(IconChar icon, int width)
        {
            return CreateFlatIconButton(icon, width);
        }

        public static IconButton CreateColorPickerButton(Color color)
        {
            var button = CreateFlatIconButton(IconChar.PaintBrush, 44);
            button.IconColor = color;
            return button;
        }

        public static FlowLayoutPanel CreateColorPresetStrip(Action<Color> onPicked)
        {
            var strip = new FlowLayoutPanel
            {
                AutoSize = true,
                WrapContents = false,
                Margin = new Padding(4, 7, 0, 0),
                Padding = Padding.Empty,
                BackColor = Color.Transparent
            };

            foreach (var color in AnnotationHelper.PresetColors)
            {
                var swatch = new Panel
                {
                    Size = new Size(20, 20),
                    Margin = new Padding(2),
                    BackColor = color,
                    BorderStyle = BorderStyle.FixedSingle,
                    Cursor = Cursors.Hand
                };
                // Each click handler reports the colour of its own swatch.
                var picked = color;
                swatch.Click += (s, e) => onPicked(picked);
                strip.Controls.Add(swatch);
            }
            return strip;
        }

        public static Control CreateToolbarSeparator()
        {
            // 34 - 10 gives a 24 px line, and the 5 px top and bottom margins bring the total back
            // to the 34 px button height.
            return new Panel
            {
                Size = new Size(1, ToolbarButtonHeight - 10),
                Margin = new Padding(6, 5, 6, 5),
                BackColor = Divider
            };
        }

        public static void SetToolbarToggleChecked(IconButton button, bool isChecked)
        {
            // Unchecked goes back to SurfaceCard, the background CreateFlatIconButton starts with,
            // so an untoggled button looks like a plain one.
            button.BackColor = isChecked ? Accent : SurfaceCard;
        }

        /// <summary>While the selection is dragged the frame is lighter and has no handles.</summary>
        public static void DrawSelectionFrame(Graphics g, Rectangle selection, bool moving)
        {
            // A moving frame uses Accent at alpha 150 with a 1 px pen; a still frame uses solid
            // Accent with a 2 px pen.
            using (var pen = new Pen(moving ? Color.FromArgb(150, Accent) : Accent, moving ? 1f : 2f))
            {
                g.DrawRectangle(pen, selection);
            }

            if (moving)
            {
                return;
            }

            using (var brush = new SolidBrush(Accent))
            {
                // Three columns and three rows of handle centres; for a selection at (10,10) sized
                // 200×150 they are x 10, 110, 210 and y 10, 85, 160.
                var xs = new[] { selection.Left, selection.Left + selection.Width / 2, selection.Right };
                var ys = new[] { selection.Top, selection.Top + selection.Height / 2, selection.Bottom };
                foreach (var x in xs)
                {
                    foreach (var y in ys)
                    {
                        // Skips only the centre point, leaving four corner and four edge handles.
                        if (x != xs[1] || y != ys[1])
                        {
                            // Each square is centred on its point: with HandleSize 6 the handle
                            // for (10,10) is filled at (7,7), 6×6.
                            g.FillRectangle(brush, x - HandleSize / 2, y - HandleSize / 2, HandleSize, HandleSize);
                        }
                    }
                }
            }
        }

        /// <summary>The badge sits just above the selection, or inside it at the top when there is no room, and never leaves the canvas.</summary>
        public static void DrawSizeBadge(Graphics g, Rectangle selection, Rectangle canvas, string text)
        {
            using (var font = CreateUiFont())
            using (var background = new SolidBrush(Color.FromArgb(200, 20, 20, 20)))
            {
                var size = g.MeasureString(text, font);
                // Adds 8 px of padding to the measured text width; the height is capped at 20.
                var width = (int)Math.Ceiling(size.Width) + 8;
                var height = Math.Min(20, (int)Math.Ceiling(size.Height) + 2);
                var y = selection.Top - height - 2;
                if (y < canvas.Top)
                {
                    // Example: a selection at top 10 with a 20 px badge gives 10 - 22 = -12, above
                    // a canvas starting at 0, so the badge moves inside the selection to y 14.
                    y = selection.Top + 4;
                }
                // For a 60 px badge on a 300 px canvas, a selection starting at x 280 puts the
                // badge at 240; a badge wider than the canvas lands on canvas.Left because Max is
                // applied last.
                var x = Math.Max(canvas.Left, Math.Min(selection.Left, canvas.Right - width));
                y = Math.Max(canvas.Top, Math.Min(y, canvas.Bottom - height));

                g.FillRectangle(background, x, y, width, height);
                TextRenderer.DrawText(g, text, font, new Rectangle(x, y, width, height), Color.White,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        /// <summary>
        /// Common base for every toolbar button; TabStop is off so Tab never moves focus onto one.
        /// </summary>
        private static IconButton CreateFlatIconButton(IconChar icon, int width)
        {
            var button = new IconButton
            {
                IconChar = icon,
                IconColor = IconForeground,
                IconSize = 18,
                Size = new Size(width, ToolbarButtonHeight),
                Margin = new Padding(1, 0, 1, 0),
                FlatStyle = FlatStyle.Flat,
                BackColor = SurfaceCard,
                Cursor = Cursors.Hand,
                TabStop = false
            };
            // Removes the flat border, leaving the background colour as the button's only outline.
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseOverBackColor = Color.FromArgb(60, 60, 66);
            return button;
        }
    }
}
