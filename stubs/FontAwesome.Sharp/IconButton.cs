// Stand-in for FontAwesome.Sharp's IconButton: a Button that draws its IconChar as a glyph of
// the Font Awesome font installed by Debian's fonts-font-awesome.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;

namespace FontAwesome.Sharp
{
    public class IconButton : Button
    {
        private const string FontPath = "/usr/share/fonts/truetype/font-awesome/fontawesome-webfont.ttf";

        // Debian ships Font Awesome 4.7; Font Awesome 5 code points it lacks are drawn with
        // their 4.7 equivalents.
        private static readonly Dictionary<int, int> Fa4Equivalents = new Dictionary<int, int>
        {
            { 0xF30B, 0xF178 },
            { 0xF362, 0xF0EC }
        };

        private static readonly PrivateFontCollection Fonts = LoadFonts();

        private IconChar _iconChar;
        private Color _iconColor = Color.Black;
        private int _iconSize = 16;

        public IconChar IconChar
        {
            get => _iconChar;
            set { _iconChar = value; Invalidate(); }
        }

        public Color IconColor
        {
            get => _iconColor;
            set { _iconColor = value; Invalidate(); }
        }

        public int IconSize
        {
            get => _iconSize;
            set { _iconSize = value; Invalidate(); }
        }

        private static PrivateFontCollection LoadFonts()
        {
            var fonts = new PrivateFontCollection();
            if (File.Exists(FontPath))
            {
                fonts.AddFontFile(FontPath);
            }
            return fonts;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (_iconChar == IconChar.None || Fonts.Families.Length == 0)
            {
                return;
            }

            var code = (int)_iconChar;
            if (Fa4Equivalents.TryGetValue(code, out var fa4))
            {
                code = fa4;
            }

            // The family is named rather than passed: libgdiplus draws boxes for a font taken
            // from a PrivateFontCollection, and the installed font of that name draws right.
            using (var font = new Font(Fonts.Families[0].Name, _iconSize, GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(Enabled ? _iconColor : SystemColors.GrayText))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                pevent.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                pevent.Graphics.DrawString(char.ConvertFromUtf32(code), font, brush, ClientRectangle, format);
            }
        }
    }
}
