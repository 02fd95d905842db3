using System;
using System.Drawing;

/// <summary>Colour helper of the board pages: iomb brightens a colour by a factor (1.15: 15 % brighter), keeping its alpha.</summary>
internal static class iomaik
{
    public static Color iomb(Color color, double factor)
    {
        Func<int, int> scale = c => Math.Max(0, Math.Min(255, (int)Math.Round(c * factor)));
        return Color.FromArgb(color.A, scale(color.R), scale(color.G), scale(color.B));
    }
}
