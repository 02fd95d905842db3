using System.Drawing;

namespace qualelia.Utility.Controls
{
    /// <summary>Colour helpers of the owner-drawn controls.</summary>
    internal static class ColorUtil
    {
        /// <summary>A Windows COLORREF (0x00bbggrr) of the three components.</summary>
        public static int RGB(int r, int g, int b)
        {
            return (r & 0xFF) | ((g & 0xFF) << 8) | ((b & 0xFF) << 16);
        }

        /// <summary>Background of a pressed item in the flat toolbar look: the highlight colour mixed into the window colour.</summary>
        public static Color VSNetPressedColor
        {
            get { return Blend(SystemColors.Highlight, SystemColors.Window, 0.4); }
        }

        /// <summary>The colour a, weighted by share, mixed with b.</summary>
        static Color Blend(Color a, Color b, double share)
        {
            return Color.FromArgb((int)(a.R * share + b.R * (1 - share)), (int)(a.G * share + b.G * (1 - share)), (int)(a.B * share + b.B * (1 - share)));
        }
    }
}
