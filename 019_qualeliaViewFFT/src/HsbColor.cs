using System;
using System.Drawing;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Builds colours from hue, saturation and brightness as Color.GetHue, GetSaturation and
    /// GetBrightness return them (hue 0..360, the others 0..1), so the round trip gives the colour back.
    /// </summary>
    public static class HsbColor
    {
        public static Color FromHsb(int alpha, float hue, float saturation, float brightness)
        {
            if (saturation <= 0f)
            {
                int grey = (int)Math.Round(brightness * 255f);
                return Color.FromArgb(alpha, grey, grey, grey);
            }
            float q = brightness < 0.5f ? brightness * (1f + saturation) : brightness + saturation - brightness * saturation;
            float p = 2f * brightness - q;
            float h = hue / 360f;
            return Color.FromArgb(alpha, Channel(p, q, h + 1f / 3f), Channel(p, q, h), Channel(p, q, h - 1f / 3f));
        }

        static int Channel(float p, float q, float t)
        {
            if (t < 0f) t += 1f;
            if (t > 1f) t -= 1f;
            float v = t < 1f / 6f ? p + (q - p) * 6f * t
                : t < 0.5f ? q
                : t < 2f / 3f ? p + (q - p) * (2f / 3f - t) * 6f
                : p;
            return Math.Max(0, Math.Min(255, (int)Math.Round(v * 255f)));
        }
    }
}
