/*
 * Blends two Colors channel by channel with the same t. FromArgb with three arguments makes the
 * result fully opaque, whatever alpha the inputs had.
 */
using System.Drawing;

namespace qualelia.Client.View.Plr.Dynamics.Evaluate.Interpolation
{
    class ColorInterpolator : Interpolator
    {
        public object Interpolate(float t, object lower, object upper)
        {
            Color lowerColor = (Color) lower;
            Color upperColor = (Color) upper;

            return Color.FromArgb(
                InterpolateInt(t, lowerColor.R, upperColor.R),
                InterpolateInt(t, lowerColor.G, upperColor.G),
                InterpolateInt(t, lowerColor.B, upperColor.B)
                );
        }

        private int InterpolateInt(float t, int lower, int upper)
        {
            // The cast truncates, so t = 0.5 between 0 and 255 gives 127.
            return lower != upper ? (int) (t * (upper - lower) + lower) 
                : lower;
        }
    }
}
