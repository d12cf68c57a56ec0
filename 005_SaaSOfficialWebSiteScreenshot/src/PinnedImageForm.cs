/*
 * Shows a captured bitmap as a borderless, always-on-top window that can be moved, resized with
 * its proportions kept, saved, copied or sent to an OCR service. The form owns the bitmap it is
 * given and disposes of it along with itself. The picture box fills the window except for a
 * BorderWidth frame painted in the form's back color. Dragging is handled on the picture box, and
 * resizing by the form's own mouse handlers on that frame. Both modes share _dragOffset, whose
 * meaning depends on which mode is active. Text extraction posts the image as PNG, joins the
 * returned lines, copies them to the clipboard and opens a TextResultDialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using SaaS.OfficialWebSite.Screenshot.Properties;

namespace SaaS.OfficialWebSite.Screenshot
{
    internal sealed class PinnedImageForm : Form
    {
        /// <summary>
        /// Width in pixels of the accent frame on each side of the picture box; the client area is
        /// the image size plus twice this.
        /// </summary>
        private const int BorderWidth = 2;
        /// <summary>
        /// Distance in pixels from a client edge within which the pointer counts as being over a
        /// resize grip.
        /// </summary>
        private const int ResizeBorder = 8;
        private readonly Bitmap _image;
        private readonly PictureBox _pictureBox;
        private readonly ContextMenuStrip _contextMenu;
        /// <summary>
        /// While dragging, this is the pointer's offset from the window's top-left corner in screen
        /// pixels. While resizing, it is the client point the resize delta is measured from.
        /// </summary>
        private Point _dragOffset;
        private bool _dragging = false;

        private bool _resizing = false;
        /// <summary>
        /// Grip cursor chosen when the button was pressed. ResizeWindow reads it to decide which
        /// dimension drives the new size; null means no grip.
        /// </summary>
        private Cursor _resizeCursor;

        public PinnedImageForm(Bitmap image, Point? location = null)
        {
            _image = image ?? throw new ArgumentNullException(nameof(image));
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.StartPosition = FormStartPosition.Manual;
            // The back color shows only in the BorderWidth strip left around the picture box, and
            // that strip is what draws the frame.
            this.BackColor = ScreenshotTheme.Accent;
            // KeyPreview lets OnKeyDown see Escape before child controls do.
            this.KeyPreview = true;
            this.DoubleBuffered = true;

            int displayWidth = _image.Width;
            int displayHeight = _image.Height;

            // For a 300×200 bitmap the client size becomes 304×204, so the picture box starts at
            // one-to-one scale.
            int totalWidth = displayWidth + BorderWidth * 2;
            int totalHeight = displayHeight + BorderWidth * 2;
            this.ClientSize = new Size(totalWidth, totalHeight);

            if (location.HasValue)
            {
                this.Location = location.Value;
            }
            else
            {
                // With no explicit location, the window is centred in the working area of the
                // screen under the cursor, using the size set just above.
                Screen screen = ScreenCaptureHelper.GetScreenAtCursor();
                var workingArea = screen.WorkingArea;
                int centerX = workingArea.Left + (workingArea.Width - this.Width) / 2;
                int centerY = workingArea.Top + (workingArea.Height - this.Height) / 2;
                this.Location = new Point(centerX, centerY);
            }

            // Zoom keeps the image's proportions when ResizeWindow later changes the size of the
            // box.
            _pictureBox = new PictureBox
            {
                Location = new Point(BorderWidth, BorderWidth),
                Size = new Size(displayWidth, displayHeight),
                SizeMode = PictureBoxSizeMode.Zoom,
                Image = _image,
                BackColor = ScreenshotTheme.SurfaceCard,
                Cursor = Cursors.SizeAll
            };
            // The picture box covers almost the whole form, so it handles the moving drag; a
            // double click closes the window.
            _pictureBox.MouseDown += OnDragMouseDown;
            _pictureBox.MouseMove += OnDragMouseMove;
            _pictureBox.MouseUp += OnDragMouseUp;
            _pictureBox.DoubleClick += (s,e) => Close();

            _contextMenu = BuildContextMenu();
            _pictureBox.ContextMenuStrip = _contextMenu;
            // The same menu is attached to the form, so a right click on the frame opens it too.
            this.ContextMenuStrip = _contextMenu;

            this.Controls.Add(_pictureBox);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Turning TopMost off and on again re-asserts the topmost Z-order once the window is
            // visible.
            this.BringToFront();
            TopMost = false;
            TopMost = true;
        }

        private ContextMenuStrip BuildContextMenu()
        {
            // Each item uses the collection-initializer overload taking text, image and click
            // handler, with no image.
            var menu = new ContextMenuStrip
            {
                Font = ScreenshotTheme.CreateUiFont(),
                Items =
                {
                    { Resources.MenuSave,        null, OnMenuSave },
                    { Resources.MenuCopy,        null, OnMenuCopy },
                    { Resources.MenuExtractText, null, OnMenuExtractText },
                    new ToolStripSeparator(),
                    { Resources.MenuClose,       null, (s,e) => Close() }
                }
            };
            return menu;
        }

        private void OnMenuSave(object sender, EventArgs e)
        {
            try
            {
                // Save errors are shown in a message box owned by this window instead of leaving
                // the event handler.
                ScreenshotImageActions.Save(_image, this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "保存失败：" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnMenuCopy(object sender, EventArgs e)
        {
            try
            {
                // A clone is handed to the clipboard helper and disposed when the call returns, so
                // _image itself is never passed out.
                using (var clone = (Bitmap)_image.Clone())
                {
                    ScreenshotImageActions.CopyToClipboard(clone);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "复制失败：" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async void OnMenuExtractText(object sender, EventArgs e)
        {
            // A semi-transparent label covers the centre of the image while the request runs. The
            // finally block removes it whatever the outcome.
            var tipLabel = new Label
            {
                Text = Resources.ExtractingText,
                ForeColor = Color.White,
                BackColor = Color.FromArgb(128, 0, 0, 0),
                Padding = new Padding(10, 5, 10, 5),
                AutoSize = true,
                Font = ScreenshotTheme.CreateUiFont()
            };
            tipLabel.Location = new Point((ClientSize.Width - tipLabel.Width) / 2, (ClientSize.Height - tipLabel.Height) / 2);
            this.Controls.Add(tipLabel);
            tipLabel.BringToFront();

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // The await keeps the UI thread free, and the continuation resumes on it, so the
                // clipboard and the new dialog are used from the UI thread.
                string extractedText = await CallOcrServiceAsync(_image);

                if (!string.IsNullOrEmpty(extractedText))
                {
                    // Non-empty text is both put on the clipboard and shown in a separate,
                    // non-modal TextResultDialog.
                    Clipboard.SetText(extractedText);
                    var textForm = new TextResultDialog(extractedText)
                    {
                        TopMost = true
                    };
                    textForm.Show();
                }
                else
                {
                    // An empty result lands here, including a successful reply whose items all had
                    // empty text.
                    MessageBox.Show(this, Resources.NoTextExtracted, Resources.Tip, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Because this handler is async void, every failure (HTTP error, timeout, failed
                // OCR status) is caught and reported here rather than thrown out of the event.
                MessageBox.Show(this, "提取文本失败：" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                this.Controls.Remove(tipLabel);
                tipLabel.Dispose();
            }
        }

        private async Task<string> CallOcrServiceAsync(Bitmap image)
        {
            // Both the client and the PNG buffer exist only for this one request.
            using (var client = new HttpClient())
            using (var memoryStream = new System.IO.MemoryStream())
            {
                // A timeout surfaces as an exception, which OnMenuExtractText catches.
                client.Timeout = TimeSpan.FromMinutes(5);
                image.Save(memoryStream, ImageFormat.Png);
                // The stream is rewound after encoding so StreamContent reads the PNG from the
                // start; without this the upload would be empty.
                memoryStream.Position = 0;

                using (var content = new MultipartFormDataContent())
                {
                    var fileContent = new StreamContent(memoryStream);
                    fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("image/png");
                    // The image goes in a multipart field named "file" with the file name
                    // "screenshot.png".
                    content.Add(fileContent, "file", "screenshot.png");

                    // The endpoint comes from application settings.
                    var response = await client.PostAsync(Settings.Default.OcrServiceUrl, content);

                    // A non-success status throws, with the status code and the response body in
                    // the message.
                    if (!response.IsSuccessStatusCode)
                    {
                        var errorContent = await response.Content.ReadAsStringAsync();
                        throw new Exception($"OCR服务返回错误: {response.StatusCode} - {errorContent}");
                    }

                    var responseContent = await response.Content.ReadAsStringAsync();
                    var ocrResponse = JsonConvert.DeserializeObject<OcrResponse>(responseContent);

                    // Only a Status of exactly "success" with a non-null Data array is accepted.
                    // Anything else, including a null deserialization result, throws below.
                    if (ocrResponse?.Status == "success" && ocrResponse.Data != null)
                    {
                        // Items with empty text are skipped, the rest are joined one per line, and
                        // the result is trimmed. Texts "Hello", "" and "World" give "Hello" and
                        // "World" on two lines with no trailing newline.
                        var extractedText = new StringBuilder();
                        foreach (var item in ocrResponse.Data)
                        {
                            if (!string.IsNullOrEmpty(item.Text))
                            {
                                extractedText.AppendLine(item.Text);
                            }
                        }
                        return extractedText.ToString().Trim();
                    }
                    else
                    {
                        throw new Exception("OCR服务返回失败状态: " + ocrResponse?.Status);
                    }
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape) Close();
        }

        protected override void Dispose(bool disposing)
        {
            // The form owns the bitmap passed to its constructor, so it disposes of it here along
            // with the menu.
            if (disposing)
            {
                _contextMenu?.Dispose();
                _image?.Dispose();
                _pictureBox.Image = null;
            }
            base.Dispose(disposing);
        }

        private void OnDragMouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag; the right button is left to the context menu.
            if (e.Button == MouseButtons.Left)
            {
                _dragging = true;
                var pb = (Control)sender;
                // The press point is turned into screen coordinates and stored relative to the
                // window's top-left. A press at screen (150,130) on a window at (100,100) stores
                // (50,30).
                _dragOffset = pb.PointToScreen(e.Location);
                _dragOffset = new Point(_dragOffset.X - this.Left, _dragOffset.Y - this.Top);
                // Capture keeps move and up events coming to the picture box even when a fast drag
                // leaves it.
                pb.Capture = true;
            }
        }

        private void OnDragMouseMove(object sender, MouseEventArgs e)
        {
            if (!_dragging) return;
            var pb = (Control)sender;
            var currentScreenPos = pb.PointToScreen(e.Location);
            // Continuing the example, a pointer at screen (200,180) puts the window at (150,150),
            // so the grabbed pixel stays under the cursor.
            this.Location = new Point(currentScreenPos.X - _dragOffset.X, currentScreenPos.Y - _dragOffset.Y);
        }

        private void OnDragMouseUp(object sender, MouseEventArgs e)
        {
            _dragging = false;
            var pb = (Control)sender;
            pb.Capture = false;
        }

        /// <summary>
        /// The form gets these events only where the picture box does not cover it, that is the
        /// BorderWidth frame, or while the form holds capture during a resize.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // A picture-box drag takes precedence over both resizing and cursor updates.
            if (_dragging)
                return;

            if (_resizing && _resizeCursor != null)
            {
                ResizeWindow(e.Location);
                return;
            }

            // When idle, the cursor changes to the grip shape under the pointer, showing where a
            // resize would start.
            Cursor resizeCursor = GetResizeCursor(e.Location);

            if (resizeCursor != null)
            {
                this.Cursor = resizeCursor;
                _resizeCursor = resizeCursor;
            }
            else
            {
                if (_pictureBox.ClientRectangle.Contains(e.Location))
                    this.Cursor = Cursors.SizeAll;
                else
                    this.Cursor = Cursors.Default;
                _resizeCursor = null;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                // A resize starts only if the press lands inside a grip zone. The press point
                // becomes the reference for the first delta, and capture keeps moves arriving
                // outside the window.
                Cursor resizeCursor = GetResizeCursor(e.Location);
                if (resizeCursor != null)
                {
                    _resizing = true;
                    _resizeCursor = resizeCursor;
                    _dragOffset = e.Location;
                    this.Capture = true;
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Releasing any button ends a resize.
            _resizing = false;
            _resizeCursor = null;
            this.Capture = false;
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);

            // If capture is taken away without a mouse-up, the resize state is cleared so the next
            // move does not go on resizing.
            if (!this.Capture)
            {
                _resizing = false;
                _resizeCursor = null;
            }
        }

        /// <summary>
        /// Corners are checked before edges, so a point near both the left and top edges gets the
        /// diagonal cursor. For a 304×204 client, (3,3) gives SizeNWSE, (300,100) gives SizeWE, and
        /// interior points give null.
        /// </summary>
        private Cursor GetResizeCursor(Point clientPoint)
        {
            bool isLeft = clientPoint.X <= ResizeBorder;
            bool isRight = clientPoint.X >= ClientSize.Width - ResizeBorder;
            bool isTop = clientPoint.Y <= ResizeBorder;
            bool isBottom = clientPoint.Y >= ClientSize.Height - ResizeBorder;

            if (isLeft && isTop) return Cursors.SizeNWSE;
            if (isRight && isBottom) return Cursors.SizeNWSE;
            if (isRight && isTop) return Cursors.SizeNESW;
            if (isLeft && isBottom) return Cursors.SizeNESW;
            if (isLeft || isRight) return Cursors.SizeWE;
            if (isTop || isBottom) return Cursors.SizeNS;

            return null;
        }

        private void ResizeWindow(Point currentMouse)
        {
            if (_resizeCursor == null) return;

            // The window never shrinks below 100×100 pixels, which also bounds the derived
            // dimension.
            int minWidth = 100;
            int minHeight = 100;

            // A left or top grip moves with the window, so its client point stays where it was
            // pressed, and dragging it outward grows the window.
            bool left = _dragOffset.X <= ResizeBorder;
            bool top = _dragOffset.Y <= ResizeBorder;
            // For right or bottom grips the delta is the pointer's travel since the previous call,
            // because _dragOffset is moved forward at the end of each call.
            int deltaX = left ? _dragOffset.X - currentMouse.X : currentMouse.X - _dragOffset.X;
            int deltaY = top ? _dragOffset.Y - currentMouse.Y : currentMouse.Y - _dragOffset.Y;

            // The ratio comes from the source bitmap, and the other dimension is always derived
            // from it; a 400×200 image gives 2.0.
            double aspectRatio = (double)_image.Width / _image.Height;

            int newWidth = this.Width;
            int newHeight = this.Height;
            int newX = Location.X;
            int newY = Location.Y;

            if (_resizeCursor == Cursors.SizeWE)
            {
                // Horizontal grips drive the width and derive the height. With ratio 2.0, a window
                // 404 wide dragged 50 pixels to the right becomes 454 wide and 227 high.
                newWidth = Math.Max(minWidth, this.Width + deltaX);
                newHeight = Math.Max(minHeight, (int)(newWidth / aspectRatio));
            }
            else if (_resizeCursor == Cursors.SizeNS)
            {
                // Vertical grips drive the height and derive the width from it.
                newHeight = Math.Max(minHeight, this.Height + deltaY);
                newWidth = Math.Max(minWidth, (int)(newHeight * aspectRatio));
            }
            else if (_resizeCursor == Cursors.SizeNWSE || _resizeCursor == Cursors.SizeNESW)
            {
                // Corner grips use only the horizontal delta: vertical pointer movement is ignored
                // and the height follows the width.
                newWidth = Math.Max(minWidth, this.Width + deltaX);
                newHeight = Math.Max(minHeight, (int)(newWidth / aspectRatio));
            }
            // The edge opposite a left or top grip stays put.
            if (left || top)
            {
                if (left)
                {
                    // A window at X 100 and 404 wide that grows to 454 moves to X 50, so its right
                    // edge stays at 504.
                    newX = Location.X + this.Width - newWidth;
                }
                if (top)
                {
                    newY = Location.Y + this.Height - newHeight;
                }
            }

            this.Size = new Size(newWidth, newHeight);
            this.Location = new Point(newX, newY);
            // The picture box is refitted to the new client area minus the frame, and Zoom scales
            // the image inside it.
            _pictureBox.Size = new Size(ClientSize.Width - BorderWidth * 2, ClientSize.Height - BorderWidth * 2);

            // Right and bottom references move on to the current pointer so the next delta counts
            // only new travel; left and top references stay at the press point.
            _dragOffset = new Point(left ? _dragOffset.X : currentMouse.X, top ? _dragOffset.Y : currentMouse.Y);
        }
    }
}
