/*
 * Lightens a color by moving its HSB brightness part of the way toward 1, keeping alpha, hue and
 * saturation.
 */
using System;
using System.Drawing;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public class ColorFading
    {
        public static Color Lighten(Color c, float fraction)
        {
            float hue = c.GetHue();
            float saturation = c.GetSaturation();
            float brightness = c.GetBrightness();
            // E.g. brightness 0.4 and fraction 0.5 add 0.3, giving 0.7.
            float increase = (1f - brightness) * fraction;
            brightness = Math.Min(1f, brightness + increase);
            return HsbColor.FromHsb(c.A, hue, saturation, brightness);
        }
    }
}
