/*
 * Blends two FillColor values. When both are solid, their solid colors are blended RGB-wise. Every
 * other pairing is treated as gradients: the two stop lists are merged into one, colors are
 * blended at each merged stop, and the gradient lacking a stop there is sampled by linear
 * interpolation. The result takes the lower value's gradient direction and is padded so its stops
 * start at 0 and end at 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using qualelia.Client.View.Plr.ViewObjects.Shape;

namespace qualelia.Client.View.Plr.Dynamics.Evaluate.Interpolation
{
    class FillColorInterpolator : Interpolator
    {
        /// <summary>
        /// This method checks the input colors and uses
        /// the InterpolateGradientFillColor or the
        /// InterpolateSolidFillColor accordingly.
        /// </summary>
        public object Interpolate(float t, object lower, object upper)
        {
            FillColor lowerFillColor = (FillColor) lower;
            FillColor upperFillColor = (FillColor) upper;

            // A solid paired with a gradient also takes the gradient path below.
            if (lowerFillColor.FillColorType == FillColorType.Solid
            && upperFillColor.FillColorType == FillColorType.Solid)
            {
                return InterpolateSolidFillColor(t, lowerFillColor, upperFillColor);
            }
            
            return InterpolateGradientFillColor(t, lowerFillColor, upperFillColor);
        }

        private object InterpolateSolidFillColor(float t, FillColor lowerFillColor, FillColor upperFillColor)
        {
            return new FillColor
            {
                SolidColor = InterpolateColor(t, lowerFillColor.SolidColor, upperFillColor.SolidColor)
            };
        }

        private object InterpolateGradientFillColor(float t, FillColor lowerFillColor, FillColor upperFillColor)
        {
            var fromBlend = lowerFillColor.ColorBlend;
            var toBlend = upperFillColor.ColorBlend;

            int i = 0;
            int j = 0;
            var positions = new List<float>();
            var colors = new List<Color>();

            // Walks both stop lists in position order, like merging two sorted lists; each step
            // advances one side or both.
            while (i < fromBlend.Colors.Length && j < toBlend.Colors.Length)
            {
                float fromPosition = fromBlend.Positions[i];
                float toPosition = toBlend.Positions[j];
                Color fromColor = fromBlend.Colors[i];
                Color toColor = toBlend.Colors[j];

                // Stops closer than 0.05 collapse into one at their midpoint. For example, 0.30
                // and 0.33 become 0.315, with their two colors blended directly.
                if (Math.Abs(fromPosition - toPosition) < 0.05)
                {
                    positions.Add((fromPosition + toPosition) / 2);
                    colors.Add(InterpolateColor(t, fromColor, toColor));

                    i++;
                    j++;
                }
                else if (fromPosition < toPosition)
                {
                    // The target gradient has no stop at fromPosition, so it is sampled there and
                    // both colors come from the same position.
                    toColor = GetColorFromBlend(toBlend, fromPosition);
                    positions.Add(fromPosition);
                    colors.Add(InterpolateColor(t, fromColor, toColor));

                    i++;
                }
                else if (toPosition < fromPosition)
                {
                    fromColor = GetColorFromBlend(fromBlend, toPosition);
                    positions.Add(toPosition);
                    colors.Add(InterpolateColor(t, fromColor, toColor));

                    j++;
                }
            }

            // Leftover stops after the other list ends. Sampling past the other gradient's last
            // stop returns its last color.
            while (i < fromBlend.Colors.Length)
            {
                float position = fromBlend.Positions[i];
                Color fromColor = fromBlend.Colors[i];
                Color toColor = GetColorFromBlend(toBlend, position);

                positions.Add(position);
                colors.Add(InterpolateColor(t, fromColor, toColor));

                i++;
            }

            while (j < toBlend.Colors.Length)
            {
                float position = toBlend.Positions[j];
                Color toColor = toBlend.Colors[j];
                Color fromColor = GetColorFromBlend(fromBlend, position);

                positions.Add(position);
                colors.Add(InterpolateColor(t, fromColor, toColor));

                j++;
            }

            // With both blends empty, positions is empty and this index is -1, so the indexing
            // below throws.
            int length = positions.Count - 1;

            // Padding example: merged stops 0.2 and 0.8 become 0, 0.2, 0.8, 1, with the end colors
            // repeated.
            if (positions[length] != 1)
            {
                colors.Add(colors[length]);
                positions.Add(1);
            }

            if (positions[0] != 0)
            {
                colors.Insert(0, colors[0]);
                positions.Insert(0, 0);
            }

            return new FillColor
            {
                ColorBlend = new ColorBlend
                {
                    Colors = colors.ToArray(),
                    Positions = positions.ToArray()
                },
                GradientDirection = lowerFillColor.GradientDirection
            };
        }

        /// <summary>
        /// This method determines what the color is for t using 
        /// linear interpolation.
        /// </summary>
        private Color GetColorFromBlend(ColorBlend colorBlend, float t)
        {
            // get the first position higher than t
            int i = 0;
            // Finds the first position strictly greater than t, so a t equal to a stop lands on
            // the segment that starts at that stop.
            for (; i < colorBlend.Positions.Length; i++)
            {
                if (colorBlend.Positions[i] > t)
                {
                    break;
                }
            }

            // if t is smaller than any position of the color blend return the smallest color
            if (i == 0)
            {
                return colorBlend.Colors[0];
            }

            // if t is larger than any position of the color blend return the largest color
            if (i == colorBlend.Colors.Length)
            {
                return colorBlend.Colors.Last();
            }
            
            // otherwise t is between two colors; do linear interpolation
            
            float positionLower = colorBlend.Positions[i - 1];
            float positionHigher = colorBlend.Positions[i];

            // For positions 0, 0.5, 1 and t = 0.25: i = 1, tInterpolate = 0.25 / 0.5 = 0.5, which
            // is halfway between colors 0 and 1. For t = 0.5: i = 2, tInterpolate = 0, which
            // returns the stop color itself.
            float tInterpolate = (t - positionLower) / (positionHigher - positionLower);

            return InterpolateColor(tInterpolate, colorBlend.Colors[i - 1], colorBlend.Colors[i]);
        }

        private Color InterpolateColor(float t, Color lower, Color upper)
        {
            return Color.FromArgb(
                InterpolateInt(t, lower.R, upper.R),
                InterpolateInt(t, lower.G, upper.G),
                InterpolateInt(t, lower.B, upper.B)
            );
        }

        private int InterpolateInt(float t, int lower, int upper)
        {
            // Truncates toward zero, as in ColorInterpolator.
            return lower != upper ? (int)(t * (upper - lower) + lower)
                : lower;
        }
    }
}
