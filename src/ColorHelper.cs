using System.Windows.Media;

namespace LORRIRIA
{
    /// <summary>
    /// Colours packed into one number as red, green, blue and alpha bytes, highest byte first, the
    /// form they are saved in.
    /// </summary>
    public static class ColorHelper
    {
        public static int ToRgba32(Color color)
        {
            return color.R << 24 | color.G << 16 | color.B << 8 | color.A;
        }

        public static Color FromRgba32(int rgba)
        {
            return Color.FromArgb((byte)rgba, (byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8));
        }
    }
}
