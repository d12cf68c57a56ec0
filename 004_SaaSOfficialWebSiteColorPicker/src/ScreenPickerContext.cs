/*
 * Runs one on-screen color-picking session. After Start, a 16 ms WinForms timer polls the cursor
 * and the mouse and Escape key states, samples an 11×11 pixel block around the cursor, and redraws
 * a cached HUD bitmap holding a zoomed magnifier and color readouts. Clicks and Escape are ignored
 * until ArmInput is called. After that, a left-button release picks, and a right-button release or
 * Escape cancels; only the first of these per Start raises Picked or Cancelled. Overlay forms call
 * Render while painting and GetInvalidateBounds to learn what to repaint after Updated; both do
 * nothing for an overlay whose target screen is not the one under the cursor.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using WinForms = System.Windows.Forms;

namespace SaaS.OfficialWebSite.ColorPicker
{
    /// <summary>
    /// The WinForms timer raises Tick on the thread running the message loop, so every state change
    /// here happens on that thread.
    /// </summary>
    internal sealed class ScreenPickerContext : IDisposable
    {
        /// <summary>
        /// An odd size gives the grid a single center cell: 11 / 2 = 5.
        /// </summary>
        private const int SampleGridSize = 11;
        /// <summary>
        /// Each sampled pixel is drawn as a 10×10 block, so the magnifier is 11 × 10 = 110 px
        /// square.
        /// </summary>
        private const int PixelZoom = 10;
        private const int InfoPanelHeight = 140;
        /// <summary>
        /// Margin between the HUD bitmap's edge and the magnifier; the HUD rectangle starts this
        /// far above and left of the desired magnifier position.
        /// </summary>
        private const int HudPadding = 6;
        private const string HintText = "单击左键取色（松开确认）| 右键或 Esc 取消";

        /// <summary>
        /// Indexed [x, y]; RebuildHudBitmap reads it as [column, row].
        /// </summary>
        private readonly Color[,] _sampleGrid = new Color[SampleGridSize, SampleGridSize];
        private readonly WinForms.Timer _refreshTimer = new WinForms.Timer();
        private readonly Font _infoFont;
        private readonly Font _liveFont;
        private readonly Font _hintFont;
        private readonly SolidBrush _panelBackdropBrush;
        private readonly SolidBrush _liveBackdropBrush;
        private readonly SolidBrush _hintBackdropBrush;
        private readonly SolidBrush _textBrush;
        /// <summary>
        /// Shared by every magnifier cell and the swatch by changing its Color, so no brush is
        /// created per cell.
        /// </summary>
        private readonly SolidBrush _swatchBrush;
        private readonly Pen _magnifierBorderPen;
        private readonly Pen _panelBorderPen;
        private readonly Pen _swatchBorderPen;
        private readonly Pen _centerPen;

        /// <summary>
        /// Rebuilt only when the sample changes and reallocated only when its size changes; Render
        /// just copies it onto the overlay.
        /// </summary>
        private Bitmap _hudBitmap;
        private Color _currentColor = Color.Black;
        private Point _cursorScreenPoint;
        /// <summary>
        /// Starts at int.MinValue on both axes so it differs from a real cursor position until the
        /// first sample is taken.
        /// </summary>
        private Point _lastCursorScreenPoint = new Point(int.MinValue, int.MinValue);
        private WinForms.Screen _activeScreen;
        /// <summary>
        /// Both rectangles are relative to the active screen's physical bounds; the previous one
        /// lets the spot the HUD just left be repainted.
        /// </summary>
        private Rectangle _lastHudBounds = Rectangle.Empty;
        private Rectangle _previousHudBounds = Rectangle.Empty;
        private string _coordText = string.Empty;
        private string _rgbText = string.Empty;
        private string _hexText = string.Empty;
        private string _hslText = string.Empty;
        private string _liveText = string.Empty;
        private string _screenLabel = string.Empty;
        private bool _previousLeftButtonDown;
        private bool _previousRightButtonDown;
        /// <summary>
        /// Set by the first PickAt or Cancel after Start, so Picked or Cancelled is raised at most
        /// once per session.
        /// </summary>
        private bool _pickHandled;
        /// <summary>
        /// PickAt and Cancel return at once while this is false; ArmInput sets it, and a pick or
        /// cancel clears it again.
        /// </summary>
        private bool _inputArmed;
        private bool _hasCursorPoint;

        /// <summary>
        /// Raised from the timer tick only after the cursor moved or changed screen and the sample
        /// was refreshed.
        /// </summary>
        public event Action Updated;
        /// <summary>
        /// Carries the center pixel's color and the clamped screen point it was sampled at.
        /// </summary>
        public event Action<Color, Point> Picked;
        public event Action Cancelled;

        public ScreenPickerContext()
        {
            _infoFont = new Font("Consolas", 10f, FontStyle.Regular);
            _liveFont = new Font("Consolas", 11f, FontStyle.Regular);
            _hintFont = new Font("Microsoft YaHei UI", 11f, FontStyle.Regular);
            _panelBackdropBrush = new SolidBrush(Color.FromArgb(230, 30, 30, 30));
            _liveBackdropBrush = new SolidBrush(Color.FromArgb(210, 20, 20, 20));
            _hintBackdropBrush = new SolidBrush(Color.FromArgb(180, 0, 0, 0));
            _textBrush = new SolidBrush(Color.White);
            _swatchBrush = new SolidBrush(Color.Black);
            _magnifierBorderPen = new Pen(Color.White, 2f);
            _panelBorderPen = new Pen(Color.White, 1f);
            _swatchBorderPen = new Pen(Color.White, 1f);
            _centerPen = new Pen(Color.Red, 2f);
            // About 60 polls per second.
            _refreshTimer.Interval = 16;
            _refreshTimer.Tick += RefreshTimer_Tick;
        }

        public WinForms.Screen ActiveScreen
        {
            get { return _activeScreen; }
        }

        public Color CurrentColor
        {
            get { return _currentColor; }
        }

        public Point CursorScreenPoint
        {
            get { return _cursorScreenPoint; }
        }

        public Rectangle LastHudBounds
        {
            get { return _lastHudBounds; }
        }

        public Rectangle PreviousHudBounds
        {
            get { return _previousHudBounds; }
        }

        public bool IsInputArmed
        {
            get { return _inputArmed; }
        }

        /// <summary>
        /// Resets the per-session flags and samples once at the current cursor with force, so a HUD
        /// bitmap exists before the first tick. Polling then starts with input still disarmed.
        /// </summary>
        public void Start()
        {
            _pickHandled = false;
            _inputArmed = false;
            _hasCursorPoint = false;
            _previousLeftButtonDown = false;
            _previousRightButtonDown = false;
            _cursorScreenPoint = MultiScreenHelper.ClampToVirtualScreen(MultiScreenHelper.GetCursorPhysicalPoint());
            _activeScreen = MultiScreenHelper.GetScreenFromPoint(_cursorScreenPoint);
            _hasCursorPoint = true;
            UpdateSample(true);
            _refreshTimer.Start();
        }

        /// <summary>
        /// Seeds the previous button states with the current ones, so only a release seen by a
        /// later tick counts. A button already held at this moment is recorded as down, so its
        /// release will pick or cancel.
        /// </summary>
        public void ArmInput()
        {
            _previousLeftButtonDown = IsKeyPressed(WinForms.Keys.LButton);
            _previousRightButtonDown = IsKeyPressed(WinForms.Keys.RButton);
            _inputArmed = true;
        }

        /// <summary>
        /// Only halts polling; the armed and handled flags are left unchanged.
        /// </summary>
        public void Stop()
        {
            _refreshTimer.Stop();
        }

        /// <summary>
        /// The point is clamped and resampled with force, so the reported color belongs to the
        /// final position rather than to the last tick's sample.
        /// </summary>
        public void PickAt(Point screenPoint)
        {
            if (!_inputArmed || _pickHandled)
            {
                return;
            }

            _pickHandled = true;
            _inputArmed = false;
            _refreshTimer.Stop();
            _cursorScreenPoint = MultiScreenHelper.ClampToVirtualScreen(screenPoint);
            _activeScreen = MultiScreenHelper.GetScreenFromPoint(_cursorScreenPoint);
            _hasCursorPoint = true;
            UpdateSample(true);

            if (Picked != null)
            {
                Picked(_currentColor, _cursorScreenPoint);
            }
        }

        /// <summary>
        /// Uses the same guard as PickAt, so a cancel after a pick, or a second cancel, does
        /// nothing.
        /// </summary>
        public void Cancel()
        {
            if (!_inputArmed || _pickHandled)
            {
                return;
            }

            _pickHandled = true;
            _inputArmed = false;
            _refreshTimer.Stop();

            if (Cancelled != null)
            {
                Cancelled();
            }
        }

        /// <summary>
        /// The hint and the live bar are drawn on every paint over the copied HUD bitmap rather
        /// than being baked into it.
        /// </summary>
        public void Render(MonitorOverlayForm overlay, Graphics graphics)
        {
            if (_activeScreen == null || overlay.TargetScreen.DeviceName != _activeScreen.DeviceName)
            {
                return;
            }

            if (!_hasCursorPoint || _hudBitmap == null)
            {
                return;
            }

            // Measured with the real Graphics here; GetInvalidateBounds passes null and gets the
            // fixed estimate instead.
            Rectangle hintBounds = GetHintBounds(overlay.ClientSize, graphics);
            Rectangle liveBarBounds = GetLiveBarBounds(overlay.ClientSize, _liveText);

            graphics.DrawImageUnscaled(_hudBitmap, _lastHudBounds.Location);
            graphics.FillRectangle(_hintBackdropBrush, hintBounds);
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            graphics.DrawString(HintText, _hintFont, _textBrush, hintBounds.X + 12, hintBounds.Y + 6);
            graphics.FillRectangle(_liveBackdropBrush, liveBarBounds);
            graphics.DrawString(_liveText, _liveFont, _textBrush, liveBarBounds.X + 16, liveBarBounds.Y + 8);
        }

        public Rectangle GetInvalidateBounds(MonitorOverlayForm overlay)
        {
            if (_activeScreen == null || overlay.TargetScreen.DeviceName != _activeScreen.DeviceName)
            {
                return Rectangle.Empty;
            }

            // Covers both the current and the previous HUD position, so the old image is erased
            // when the HUD moves.
            Rectangle bounds = Rectangle.Union(_lastHudBounds, _previousHudBounds);
            bounds = Rectangle.Union(bounds, GetHintBounds(overlay.ClientSize, null));
            bounds = Rectangle.Union(bounds, GetLiveBarBounds(overlay.ClientSize, _liveText));
            // Grows the area by 8 px on every side, e.g. a 320×266 HUD alone becomes 336×282.
            bounds.Inflate(8, 8);
            return bounds;
        }

        public void Dispose()
        {
            Stop();
            _refreshTimer.Dispose();

            if (_hudBitmap != null)
            {
                _hudBitmap.Dispose();
            }

            _infoFont.Dispose();
            _liveFont.Dispose();
            _hintFont.Dispose();
            _panelBackdropBrush.Dispose();
            _liveBackdropBrush.Dispose();
            _hintBackdropBrush.Dispose();
            _textBrush.Dispose();
            _swatchBrush.Dispose();
            _magnifierBorderPen.Dispose();
            _panelBorderPen.Dispose();
            _swatchBorderPen.Dispose();
            _centerPen.Dispose();
        }

        /// <summary>
        /// Escape ends the tick early. Mouse releases are handled before movement, so a pick or
        /// cancel stops the timer within this same tick.
        /// </summary>
        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            if (_inputArmed && IsEscapePressed())
            {
                Cancel();
                return;
            }

            CheckMouseButtons();

            Point currentCursorPoint = MultiScreenHelper.ClampToVirtualScreen(MultiScreenHelper.GetCursorPhysicalPoint());
            WinForms.Screen currentScreen = MultiScreenHelper.GetScreenFromPoint(currentCursorPoint);
            bool screenChanged = _activeScreen == null || _activeScreen.DeviceName != currentScreen.DeviceName;

            // Nothing moved, so there is no resample and no Updated event.
            if (currentCursorPoint == _cursorScreenPoint && !screenChanged)
            {
                return;
            }

            // After a screen change the old bounds belong to another overlay, so none are kept
            // here. RebuildHudBitmap, reached through UpdateSample, assigns _previousHudBounds
            // again from _lastHudBounds.
            _previousHudBounds = screenChanged ? Rectangle.Empty : _lastHudBounds;
            _cursorScreenPoint = currentCursorPoint;
            _activeScreen = currentScreen;
            UpdateSample(false);

            if (Updated != null)
            {
                Updated();
            }
        }

        /// <summary>
        /// With force false, an unchanged point is skipped; Start and PickAt pass true so they
        /// always resample.
        /// </summary>
        private void UpdateSample(bool force)
        {
            if (!_hasCursorPoint)
            {
                return;
            }

            if (!force && _cursorScreenPoint == _lastCursorScreenPoint)
            {
                return;
            }

            ScreenCaptureHelper.CaptureGrid(_cursorScreenPoint.X, _cursorScreenPoint.Y, SampleGridSize, _sampleGrid);
            int centerIndex = SampleGridSize / 2;
            // Cell [5, 5] is the pixel under the cursor, and its color becomes the reported one.
            _currentColor = _sampleGrid[centerIndex, centerIndex];
            _lastCursorScreenPoint = _cursorScreenPoint;
            _screenLabel = MultiScreenHelper.GetScreenLabel(_activeScreen);
            _coordText = string.Format("X: {0}, Y: {1}", _cursorScreenPoint.X, _cursorScreenPoint.Y);
            _rgbText = ColorFormats.ToRgb(_currentColor);
            _hexText = ColorFormats.ToCssHex(_currentColor);
            _hslText = ColorFormats.ToHsl(_currentColor);
            // One-line summary shown in the bottom bar: screen label, coordinates, RGB and hex.
            _liveText = string.Format("{0}  |  坐标 ({1}, {2})  |  {3}  |  {4}", _screenLabel, _cursorScreenPoint.X, _cursorScreenPoint.Y, _rgbText, _hexText);
            RebuildHudBitmap();
        }

        private void RebuildHudBitmap()
        {
            if (_activeScreen == null)
            {
                return;
            }

            // Converts the cursor to coordinates relative to the active screen's physical bounds,
            // the space the HUD bounds are kept in.
            Point localCursorPoint = new Point(
                _cursorScreenPoint.X - MultiScreenHelper.GetPhysicalBounds(_activeScreen).X,
                _cursorScreenPoint.Y - MultiScreenHelper.GetPhysicalBounds(_activeScreen).Y
            );

            int magnifierSize = SampleGridSize * PixelZoom;
            // By default the HUD sits 24 px right of and below the pointer.
            int desiredLeft = localCursorPoint.X + 24;
            int desiredTop = localCursorPoint.Y + 24;

            Rectangle screenBounds = MultiScreenHelper.GetPhysicalBounds(_activeScreen);
            int screenWidth = screenBounds.Width;
            int screenHeight = screenBounds.Height;

            int panelContentWidth = 320;

            // When the HUD would pass the right or bottom edge, it flips to the other side of the
            // pointer; the later clamps to 4 keep it from going off the top or left after
            // flipping. Across, the HUD is as wide as its info panel, not the magnifier.
            if (desiredLeft + panelContentWidth + 20 > screenWidth)
            {
                // Example: on a 1920 px wide screen with the cursor at local x 1700, 1724 + 320 +
                // 20 = 2044 > 1920, so desiredLeft becomes 1700 − 320 − 24 = 1356.
                desiredLeft = localCursorPoint.X - panelContentWidth - 24;
            }

            if (desiredTop + magnifierSize + InfoPanelHeight + 20 > screenHeight)
            {
                // Flips above the pointer: the HUD then ends 24 px above it, 110 + 140 = 250 px of
                // content.
                desiredTop = localCursorPoint.Y - magnifierSize - InfoPanelHeight - 24;
            }

            if (desiredLeft < 4)
            {
                desiredLeft = 4;
            }

            if (desiredTop < 4)
            {
                desiredTop = 4;
            }

            // max(110 + 12, 320) = 320 px wide and 110 + 140 + 16 = 266 px high.
            int hudWidth = Math.Max(magnifierSize + (HudPadding * 2), panelContentWidth);
            int hudHeight = magnifierSize + InfoPanelHeight + 16;
            // Shifted up and left by HudPadding, so the magnifier drawn at (6, 6) inside the
            // bitmap lands at desiredLeft and desiredTop.
            Rectangle newHudBounds = new Rectangle(desiredLeft - HudPadding, desiredTop - HudPadding, hudWidth, hudHeight);

            // The size is constant, so after the first call the same bitmap is reused.
            if (_hudBitmap == null || _hudBitmap.Width != hudWidth || _hudBitmap.Height != hudHeight)
            {
                if (_hudBitmap != null)
                {
                    _hudBitmap.Dispose();
                }

                // Alpha is kept so the uncovered corners stay see-through when Render copies the
                // bitmap.
                _hudBitmap = new Bitmap(hudWidth, hudHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            }

            using (Graphics graphics = Graphics.FromImage(_hudBitmap))
            {
                // Needed because the bitmap is reused; old pixels would otherwise show through the
                // transparent areas.
                graphics.Clear(Color.Transparent);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                // With no smoothing and a half-pixel offset, the 10 px cells keep hard edges.
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                Rectangle magnifierBounds = new Rectangle(HudPadding, HudPadding, magnifierSize, magnifierSize);
                graphics.FillRectangle(_panelBackdropBrush, magnifierBounds.X - 4, magnifierBounds.Y - 4, magnifierBounds.Width + 8, magnifierBounds.Height + 8);
                graphics.DrawRectangle(_magnifierBorderPen, magnifierBounds);

                for (int row = 0; row < SampleGridSize; row++)
                {
                    for (int column = 0; column < SampleGridSize; column++)
                    {
                        // [column, row] is [x, y], so grid column 0 is the leftmost magnified
                        // pixel.
                        _swatchBrush.Color = _sampleGrid[column, row];
                        graphics.FillRectangle(_swatchBrush, magnifierBounds.X + (column * PixelZoom), magnifierBounds.Y + (row * PixelZoom), PixelZoom, PixelZoom);
                    }
                }

                int centerIndex = SampleGridSize / 2;
                // Red outline around cell (5, 5), drawn 50 px in from the magnifier's corner: the
                // pixel whose color is reported.
                graphics.DrawRectangle(
                    _centerPen,
                    magnifierBounds.X + (centerIndex * PixelZoom),
                    magnifierBounds.Y + (centerIndex * PixelZoom),
                    PixelZoom,
                    PixelZoom
                );

                // The panel starts 8 px below the magnifier, at y = 6 + 110 + 8 = 124.
                DrawInfoPanel(graphics, new Point(HudPadding, magnifierBounds.Bottom + 8), magnifierSize);
            }

            // Runs after drawing succeeded, keeping the old position for GetInvalidateBounds.
            _previousHudBounds = _lastHudBounds.IsEmpty ? Rectangle.Empty : _lastHudBounds;
            _lastHudBounds = newHudBounds;
        }

        /// <summary>
        /// The width is max(110 + 12, 288) = 288 px and the panel starts 4 px left of the given
        /// point, at x = 2. With y = 124 and a height of 140 it ends at 264, inside the 266 px
        /// bitmap.
        /// </summary>
        private void DrawInfoPanel(Graphics graphics, Point location, int magnifierSize)
        {
            int panelWidth = Math.Max(magnifierSize + 12, 288);
            Rectangle panelBounds = new Rectangle(location.X - 4, location.Y, panelWidth, InfoPanelHeight);
            graphics.FillRectangle(_panelBackdropBrush, panelBounds);
            graphics.DrawRectangle(_panelBorderPen, panelBounds);

            // A 40×40 swatch inset 10 px from the panel's corner.
            Rectangle swatchBounds = new Rectangle(panelBounds.X + PixelZoom, panelBounds.Y + PixelZoom, 40, 40);
            _swatchBrush.Color = _currentColor;
            graphics.FillRectangle(_swatchBrush, swatchBounds);
            graphics.DrawRectangle(_swatchBorderPen, swatchBounds);

            float textLeft = swatchBounds.Right + 14;
            float textTop = panelBounds.Y + 12;
            float lineHeight = 22f;

            graphics.DrawString("坐标: " + _coordText, _infoFont, _textBrush, textLeft, textTop);
            graphics.DrawString("RGB: " + _rgbText, _infoFont, _textBrush, textLeft, textTop + lineHeight);
            graphics.DrawString("HEX: " + _hexText, _infoFont, _textBrush, textLeft, textTop + (lineHeight * 2));
            graphics.DrawString("HSL: " + _hslText, _infoFont, _textBrush, textLeft, textTop + (lineHeight * 3));
        }

        /// <summary>
        /// Without a Graphics it falls back to 360×36. The width is kept between 280 and the client
        /// width minus 16 (but never below 280), and the bar is centered with at least 8 px on the
        /// left, 16 px from the top.
        /// </summary>
        private Rectangle GetHintBounds(Size clientSize, Graphics graphics)
        {
            int hintWidth = 360;
            int hintHeight = 36;

            if (graphics != null)
            {
                SizeF hintSize = graphics.MeasureString(HintText, _hintFont);
                hintWidth = (int)Math.Ceiling(hintSize.Width) + 24;
                hintHeight = (int)Math.Ceiling(hintSize.Height) + 12;
            }

            hintWidth = Math.Min(Math.Max(hintWidth, 280), Math.Max(clientSize.Width - 16, 280));
            return new Rectangle(Math.Max(8, (clientSize.Width - hintWidth) / 2), 16, hintWidth, hintHeight);
        }

        private Rectangle GetLiveBarBounds(Size clientSize, string liveText)
        {
            // Roughly 8 px per character, at least 480 and at most the client width minus 16.
            // Example: 70 characters give 560 px, placed at x = (1920 − 560) / 2 = 680 on a 1920
            // px overlay, 52 px above the bottom.
            int width = Math.Min(clientSize.Width - 16, Math.Max(480, liveText.Length * 8));
            int height = 36;
            return new Rectangle(Math.Max(8, (clientSize.Width - width) / 2), clientSize.Height - height - 16, width, height);
        }

        private void CheckMouseButtons()
        {
            if (!_inputArmed)
            {
                return;
            }

            bool leftButtonDown = IsKeyPressed(WinForms.Keys.LButton);
            bool rightButtonDown = IsKeyPressed(WinForms.Keys.RButton);

            // Acts on the release edge (down last tick, up now), so holding the button does
            // nothing until it is let go.
            if (!leftButtonDown && _previousLeftButtonDown)
            {
                PickAt(MultiScreenHelper.GetCursorPhysicalPoint());
            }

            // If both buttons are released in one tick, PickAt has already set _pickHandled, so
            // this Cancel returns at once.
            if (!rightButtonDown && _previousRightButtonDown)
            {
                Cancel();
            }

            _previousLeftButtonDown = leftButtonDown;
            _previousRightButtonDown = rightButtonDown;
        }

        private static bool IsKeyPressed(WinForms.Keys key)
        {
            // GetAsyncKeyState sets the high bit (0x8000) while the key is down at the moment of
            // the call.
            return (GetAsyncKeyState(key) & 0x8000) != 0;
        }

        private static bool IsEscapePressed()
        {
            return IsKeyPressed(WinForms.Keys.Escape);
        }

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(WinForms.Keys vKey);
    }
}
