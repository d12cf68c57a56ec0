using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using SaaS.OfficialWebSite.Screenshot.Properties;

namespace SaaS.OfficialWebSite.Screenshot
{
    internal static class ScreenshotImageActions
    {
        /// <summary>The clipboard gets its own copy, because callers dispose their bitmap right after.</summary>
        public static void CopyToClipboard(Bitmap image)
        {
            Clipboard.SetImage(new Bitmap(image));
        }

        /// <summary>Returns false when the user cancels the dialog.</summary>
        public static bool Save(Bitmap image, IWin32Window owner)
        {
            using (var dialog = new SaveFileDialog
            {
                Title = Resources.SaveDialogTitle,
                Filter = "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg;*.jpeg|BMP (*.bmp)|*.bmp",
                FileName = "Screenshot_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png",
                AddExtension = true,
                DefaultExt = "png"
            })
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }

                var extension = Path.GetExtension(dialog.FileName).ToLowerInvariant();
                var format = extension == ".jpg" || extension == ".jpeg" ? ImageFormat.Jpeg
                    : extension == ".bmp" ? ImageFormat.Bmp
                    : ImageFormat.Png;
                image.Save(dialog.FileName, format);
                return true;
            }
        }

        /// <summary>The pinned window owns a copy, so the caller may dispose its bitmap.</summary>
        public static void Pin(Bitmap image, Point screenLocation)
        {
            var form = new PinnedImageForm(new Bitmap(image), screenLocation);
            form.Show();
        }
    }
}
