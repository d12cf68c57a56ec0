// Stand-in for FontAwesome.Sharp's IconChar: only the members 005 uses, valued by their
// Font Awesome code points.
namespace FontAwesome.Sharp
{
    public enum IconChar
    {
        None = 0,
        Times = 0xF00D,
        Copy = 0xF0C5,
        Save = 0xF0C7,
        Thumbtack = 0xF08D,
        PaintBrush = 0xF1FC
    }
}
