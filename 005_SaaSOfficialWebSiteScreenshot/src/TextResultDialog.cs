/*
 * Defines the shape of the OCR service's JSON reply and a resizable window that shows the
 * extracted text. Json.NET fills OcrResponse and OcrDataItem in PinnedImageForm, which reads only
 * Status, Data and each item's Text. TextResultDialog puts the text in a scrolling text box that
 * fills the window, with all of it selected.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SaaS.OfficialWebSite.Screenshot
{
    internal class OcrResponse
    {
        public string Status { get; set; }
        public OcrDataItem[] Data { get; set; }
    }

    internal class OcrDataItem
    {
        public string Text { get; set; }
        public double Confidence { get; set; }
        public double[][] Bbox { get; set; }
    }

    internal class TextResultDialog : Form
    {
        public TextResultDialog(string text)
        {
            this.Text = SaaS.OfficialWebSite.Screenshot.Properties.Resources.TextResultTitle;
            this.Size = new Size(600, 400);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = true;
            this.Icon = TrayIconHelper.CreateApplicationIcon();

            var textBox = new TextBox
            {
                Dock = DockStyle.Fill,
                Multiline = true,
                ReadOnly = false,
                ScrollBars = ScrollBars.Both,
                Font = new Font("微软雅黑", 10),
                Text = text,
                Padding = new Padding(10)
            };

            textBox.SelectAll();
            this.Controls.Add(textBox);
        }
    }
}
