/*
 * Converts between axis values and pixel positions for the orbit view and builds labelled tick
 * lists. ScaleDouble.Create returns the single concrete scale, a linear one. It keeps the visible
 * range [Min, Max] within a minimum and maximum span and inside the extreme range. It also holds a
 * pixels-per-unit ratio, which UpdatePixelRatio sets from the axis control and which SetRange,
 * Zoom and Pan rescale so the pixel length stays fixed. CalcTicks produces tick pixels and values
 * and stores the step count in the list. FormatWithPrecision reads that count from the axis
 * layout's tick list to choose the notation and precision of each tick's FixedLabel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Maps one axis between values and pixels. The visible range [Min, Max] stays inside the
    /// extreme range; UpdatePixelRatio ties it to the pixels of the axis control (pixMax may be
    /// smaller than pixMin for axes that grow upward).
    /// </summary>
    internal abstract class ScaleDouble
    {
        /// <summary>
        /// MIN_RANGE and MAX_RANGE bound the visible span in value units. The pixel limits clamp
        /// TransformToPixel so that even huge values give integer coordinates within ±16000.
        /// </summary>
        public const double MIN_RANGE = 1.0E-6;
        public const double MAX_RANGE = 1.0E+12;
        public const int MAX_PIX_LIMIT = 16000;
        public const int MIN_PIX_LIMIT = -16000;

        /// <summary>
        /// The decimal separator of the culture that is current when the class is first used; both
        /// formatters search for it when trimming.
        /// </summary>
        static readonly NumberFormatInfo nfi = CultureInfo.CurrentCulture.NumberFormat;

        /// <summary>Fixed point without trailing zeros: 2.500 at precision 3 gives "2.5".</summary>
        public static string FormatStandard(double value, int precision)
        {
            // Example: 2.5 at precision 3 formats as "2.500" and is trimmed to "2.5"; 3 at
            // precision 2 gives "3.00", then "3.", then "3". A negative precision is treated as 0,
            // which produces no separator and so no trimming.
            string result = value.ToString("f" + Math.Max(0, precision));
            // Zeros are trimmed only after a separator; otherwise an integer result such as "100"
            // would be cut to "1".
            if (result.Contains(nfi.NumberDecimalSeparator))
            {
                result = result.TrimEnd('0');
                if (result.EndsWith(nfi.NumberDecimalSeparator))
                    result = result.Remove(result.Length - 1);
            }
            return result;
        }

        /// <summary>Scientific with trimmed mantissa and exponent: 1.50e+003 gives "1.5e+3".</summary>
        public static string FormatScientific(double value, int precision)
        {
            // For 1500 at precision 2, .NET gives "1.50e+003". The mantissa "1.50" trims to "1.5",
            // the sign character after 'e' is kept, and the exponent digits "003" trim to "3",
            // giving "1.5e+3".
            string result = value.ToString("e" + Math.Max(0, precision));
            int index = result.IndexOf('e');
            string mantissa = result.Substring(0, index).TrimEnd('0');
            if (mantissa.EndsWith(nfi.NumberDecimalSeparator))
                mantissa = mantissa.Remove(mantissa.Length - 1);
            // index + 2 skips the 'e' and the sign. An exponent of only zeros trims to empty and
            // is written back as "0", so 1.0 becomes "1e+0".
            string exponent = result.Substring(index + 2).TrimStart('0');
            return mantissa + "e" + result.Substring(index + 1, 1) + (exponent.Length == 0 ? "0" : exponent);
        }

        /// <summary>
        /// All three accepted types produce the same linear scale; any other ScaleType throws
        /// NotSupportedException.
        /// </summary>
        public static ScaleDouble Create(ScaleType type, double minExtreme, double maxExtreme, double min, double max)
        {
            // Every scale of the orbit view is linear; the circle scale differs only in how the
            // axes use it.
            if (type == ScaleType.Linear || type == ScaleType.LinearCircle || type == ScaleType.Relative)
                return new ScaleLin(minExtreme, maxExtreme, min, max);
            throw new NotSupportedException("ScaleType not supported.");
        }

        /// <summary>
        /// Raised from every ValidateRange call, including calls that leave the values unchanged.
        /// During construction no handler can be attached yet.
        /// </summary>
        public event EventHandler Scaled;
        protected void FireScaled() => Scaled?.Invoke(this, EventArgs.Empty);

        public abstract double Min { get; }
        public abstract double Max { get; }
        public abstract double MinExtreme { get; }
        public abstract double MaxExtreme { get; }
        public abstract ScaleDouble Clone();
        public abstract void SetRange(double min, double max);
        public abstract void SetExtremeRange(double min, double max);
        public abstract void UpdatePixelRatio(int pixMin, int pixMax);
        public abstract bool Zoom(double fctZoomCenter, double fctZoom);
        public abstract void Zoom(int pixFrom, int pixTo);
        public abstract bool Pan(int pixFrom, int pixTo);
        public abstract int TransformToPixel(double value);
        public abstract double TransformToContinuousPixel(double value);
        public abstract double TransformToScale(int pixValue);
        public abstract DoubleTickList CalcTicks(Axis axis);
        public abstract void FormatWithPrecision(Axis axis, int decimalPlaces);

        /// <summary>
        /// Decimal places -1 makes FormatWithPrecision derive the precision from the tick step.
        /// </summary>
        public void Format(Axis axis) => FormatWithPrecision(axis, -1);

        /// <summary>Shows exactly min..max (kept inside the extremes).</summary>
        public void ZoomByValues(double min, double max) => SetRange(Math.Min(min, max), Math.Max(min, max));

        /// <summary>
        /// ratio is pixels per value unit and pixMin is the pixel of min, so pixel = (value - min)
        /// * ratio + pixMin. All transforms and tick positions rest on this formula.
        /// </summary>
        class ScaleLin : ScaleDouble
        {
            /// <summary>
            /// Until UpdatePixelRatio runs, ratio is 1 and pixMin is 0, so each pixel equals the
            /// value's offset from min.
            /// </summary>
            double min, max, minExtreme, maxExtreme, ratio = 1;
            int pixMin;

            public ScaleLin(double minExtreme, double maxExtreme, double min, double max)
            {
                this.minExtreme = minExtreme;
                this.maxExtreme = maxExtreme;
                // The extremes are validated first because ValidateRange then moves the range
                // inside them.
                ValidateExtremes();
                this.min = min;
                this.max = max;
                ValidateRange();
            }

            void ValidateExtremes()
            {
                // NaN or infinite extremes are replaced by the widest finite doubles, which leaves
                // the range in effect unbounded.
                if (double.IsNaN(minExtreme) || double.IsInfinity(minExtreme)) minExtreme = double.MinValue;
                if (double.IsNaN(maxExtreme) || double.IsInfinity(maxExtreme)) maxExtreme = double.MaxValue;
                // A span below MIN_RANGE, including reversed extremes, is widened upward from
                // minExtreme. Only when minExtreme is already double.MaxValue is it widened
                // downward.
                if (maxExtreme - minExtreme < MIN_RANGE)
                {
                    if (minExtreme < double.MaxValue) maxExtreme = minExtreme + MIN_RANGE;
                    else minExtreme = maxExtreme - MIN_RANGE;
                }
            }

            /// <summary>Span clamped to [MIN_RANGE, MAX_RANGE] and moved back inside the extremes.</summary>
            void ValidateRange()
            {
                // A reversed or zero span becomes MIN_RANGE, and max is rebuilt from min. Example:
                // min 5 and max 3 give span 1e-6 and max 5.000001.
                double span = Math.Min(MAX_RANGE, Math.Max(MIN_RANGE, max - min));
                max = min + span;
                // When min is so large that adding the span is lost to rounding, max would equal
                // min; adding 1.0 guards the later divisions by max - min.
                if (max == min) max = min + 1.0;
                // The range is shifted rather than shrunk, and it keeps its span. Example: with
                // extremes 0..100, min 95 and max 110 have span 15 and become 85..100.
                if (min < minExtreme) { min = minExtreme; max = minExtreme + span; }
                else if (max > maxExtreme) { max = maxExtreme; min = maxExtreme - span; }
                FireScaled();
            }

            public override double Min => min;
            public override double Max => max;
            public override double MinExtreme => minExtreme;
            public override double MaxExtreme => maxExtreme;

            /// <summary>
            /// The pixel mapping is copied as well, so the clone transforms exactly like the
            /// original without another UpdatePixelRatio call.
            /// </summary>
            public override ScaleDouble Clone() => new ScaleLin(minExtreme, maxExtreme, min, max) { pixMin = pixMin, ratio = ratio };

            public override void SetRange(double newMin, double newMax)
            {
                // The pixel length of the axis is saved before the change and divided by the new
                // span, so the axis keeps its pixel extent. Example: 200 pixels over 0..10 (ratio
                // 20) set to 0..40 give ratio 5.
                double pixRange = ratio * (max - min);
                min = newMin;
                max = newMax;
                ValidateRange();
                ratio = pixRange / (max - min);
            }

            public override void SetExtremeRange(double newMin, double newMax)
            {
                double pixRange = ratio * (max - min);
                // New extremes can push the visible range, so both validations run; the same
                // pixel-length rule as in SetRange keeps the ratio matched to the control.
                minExtreme = newMin;
                maxExtreme = newMax;
                ValidateExtremes();
                ValidateRange();
                ratio = pixRange / (max - min);
            }

            /// <summary>
            /// pixMax may be below pixMin, which gives a negative ratio for axes that grow upward.
            /// The transforms use the values from the latest call.
            /// </summary>
            public override void UpdatePixelRatio(int pixMin, int pixMax)
            {
                this.pixMin = pixMin;
                ratio = (pixMax - pixMin) / (max - min);
            }

            /// <summary>Zooms by fctZoom (0.5..2) around the fraction fctZoomCenter of the range.</summary>
            public override bool Zoom(double fctZoomCenter, double fctZoom)
            {
                // Outside these bounds nothing changes, false is returned, and Scaled is not
                // raised.
                if (fctZoomCenter < 0 || fctZoomCenter > 1 || fctZoom < 0.5 || fctZoom > 2)
                    return false;
                // The new span is capped at the extreme width. Example: range 0..10 with fctZoom 2
                // and center 0.5 gives center value 5, span 20 and range -5..15. The value at the
                // centre fraction stays at the same fraction of the axis.
                double newRange = Math.Min((max - min) * fctZoom, maxExtreme - minExtreme);
                if (newRange < MIN_RANGE)
                    return false;
                double oldMin = min, oldMax = max;
                double center = min + (max - min) * fctZoomCenter;
                min = center - newRange * fctZoomCenter;
                max = min + newRange;
                ValidateRange();
                // Returns false when validation brought the range back to where it was, for
                // example when zooming out while the full extremes are already shown.
                if (oldMin == min && oldMax == max)
                    return false;
                // The ratio is scaled inversely to the span so the pixel length stays the same;
                // halving the span doubles the ratio.
                ratio *= (oldMax - oldMin) / (max - min);
                return true;
            }

            public override void Zoom(int pixFrom, int pixTo)
            {
                // Both pixel ends are converted before the range changes, because the conversion
                // uses the current min and ratio. The order of the two pixels does not matter.
                double a = TransformToScale(pixFrom), b = TransformToScale(pixTo);
                double pixRange = ratio * (max - min);
                min = Math.Min(a, b);
                max = Math.Max(a, b);
                ValidateRange();
                ratio = pixRange / (max - min);
            }

            public override bool Pan(int pixFrom, int pixTo)
            {
                double oldMin = min, oldMax = max;
                // shift is the value distance between the two pixels. Dragging from pixel 10 to
                // pixel 30 with ratio 2 moves the range by -10 units, so the content follows the
                // pointer. ValidateRange can stop the range at an extreme, and the return value
                // reports whether anything moved.
                double shift = TransformToScale(pixFrom) - TransformToScale(pixTo);
                min += shift;
                max += shift;
                ValidateRange();
                return min != oldMin || max != oldMax;
            }

            public override int TransformToPixel(double value)
            {
                // Floor puts each value into the pixel whose span contains it, while
                // TransformToScale adds 0.5 to return a pixel's centre. NaN maps to MIN_PIX_LIMIT,
                // and infinities are clamped to the limits.
                double d = Math.Floor((value - min) * ratio) + pixMin;
                if (double.IsNaN(d)) return MIN_PIX_LIMIT;
                return (int)Math.Max(MIN_PIX_LIMIT, Math.Min(MAX_PIX_LIMIT, d));
            }

            /// <summary>
            /// Neither rounded nor clamped, for drawing that needs sub-pixel positions.
            /// </summary>
            public override double TransformToContinuousPixel(double value) => (value - min) * ratio + pixMin;

            public override double TransformToScale(int pixValue) => min + (0.5 + pixValue - pixMin) / ratio;

            /// <summary>Ticks on a 1, 2.5 or 5 times power of ten step; labels come from FormatWithPrecision.</summary>
            public override DoubleTickList CalcTicks(Axis axis)
            {
                var li = new DoubleTickList();
                // An axis of zero pixels gets an empty list with linTickFct 0, which
                // FormatWithPrecision treats as step 0.
                if (axis.Control.PixelRange == 0)
                    return li;
                double range = max - min;
                // step starts as the power of ten at or below the span, and f is the span measured
                // in that unit. Range 3 gives f 3 and step 0.5; range 10 gives f 1 and step 1;
                // range 20 gives f 2 and step 2.5; range 7 keeps step 1.
                double step = Math.Pow(10, Math.Floor(Math.Log10(range)));
                double f = range / step;
                if (f <= 1.25) step *= 0.1;
                else if (f < 2.5) step *= 0.25;
                else if (f < 6) step *= 0.5;
                // The first tick is the first multiple of step at or above min. Tick values
                // accumulate rounding error, so values below a billionth of a step are stored as
                // exactly 0.
                double v = step * Math.Ceiling(min / step);
                // When step is below the resolution of v (very large values over a tiny span), v +
                // step equals v and the loop would never end. In that case only two ticks are
                // added, at v and at max.
                if (v + step == v)
                {
                    li.ticks.Add(new DoubleTick(TransformToPixel(v), v, ""));
                    li.ticks.Add(new DoubleTick(TransformToPixel(max), max, ""));
                }
                else
                    for (; v <= max; v += step)
                        li.ticks.Add(new DoubleTick(TransformToPixel(v), Math.Abs(v) < step * 1e-9 ? 0 : v, ""));
                // The step count is stored so FormatWithPrecision can recover the step as (max -
                // min) / linTickFct.
                li.linTickFct = range / step;
                return li;
            }

            /// <summary>
            /// Labels the axis' ticks; decimalPlaces -1 picks the precision from the tick step. A value
            /// axis showing a zero label writes it at 0.
            /// </summary>
            public override void FormatWithPrecision(Axis axis, int decimalPlaces)
            {
                DoubleTickList li = axis.Layout.TickList;
                // The step is recovered from the stored count. If no count was stored, step is 0
                // and the precision falls to 0.
                double step = li.linTickFct > 0 ? (max - min) / li.linTickFct : 0;
                // The index of the first tick as a multiple of step counted from zero, matching
                // the first tick value in CalcTicks.
                li.linStartIndex = step == 0 ? 0 : (int)Math.Ceiling(min / step);
                Notation notation = axis.Layout.Notation;
                // Automatic notation switches to scientific for magnitudes above 100000 or spans
                // below 0.0001. Standard and Scientific force their own form.
                bool expo = notation == Notation.Scientific ||
                    (notation != Notation.Standard && (Math.Max(Math.Abs(min), Math.Abs(max)) > 100000.0 || max - min < 0.0001));
                // The precision gives just enough digits to tell neighbouring ticks apart.
                // Standard: step 0.25 gives -floor(-0.6) + 1 = 2 places. Scientific: step 100 with
                // largest magnitude 1e6 gives -floor(-4) = 4 mantissa places.
                int precision = step <= 0 ? 0 : expo
                    ? -(int)Math.Floor(Math.Log10(step / Math.Max(Math.Abs(min), Math.Abs(max))))
                    : -(int)Math.Floor(Math.Log10(step)) + 1;
                precision = Math.Max(0, precision);
                AxisValue value = axis as AxisValue;
                // CreateSettings is called once per labelling pass to read bLabelZero; only value
                // axes can show the custom zero label.
                bool labelZero = value != null && value.CreateSettings().bLabelZero;
                foreach (DoubleTick t in li.ticks)
                {
                    // The zero label takes precedence, then a fixed decimal count, then the
                    // automatic format.
                    if (labelZero && t.RelativePosition == 0)
                        t.UpdateFixedLabel(value.labelZero);
                    else if (decimalPlaces >= 0)
                        t.UpdateFixedLabel(t.RelativePosition.ToString("f" + decimalPlaces));
                    else
                        t.UpdateFixedLabel(expo ? FormatScientific(t.RelativePosition, precision) : FormatStandard(t.RelativePosition, precision));
                }
            }
        }
    }

    /// <summary>
    /// One tick: its pixel on the axis, its value (RelativePosition) and its label. Base axis ticks
    /// keep a user label; FixedLabel is the text painted.
    /// </summary>
    internal class DoubleTick
    {
        /// <summary>
        /// The tick's pixel along the axis.
        /// </summary>
        public int pos;
        /// <summary>
        /// A tick with drawTick false still counts as Visible while it has label text.
        /// </summary>
        public bool drawTick = true;
        double relativePosition;
        UserString label;
        string fixedLabel;

        /// <summary>
        /// A null text is stored as an empty UserString.
        /// </summary>
        public DoubleTick(int pos, double relativePosition, string label)
            : this(pos, relativePosition, new UserString(label ?? "", false))
        {
        }

        public DoubleTick(int pos, double relativePosition, UserString label)
        {
            this.pos = pos;
            this.relativePosition = relativePosition;
            this.label = label ?? new UserString("", false);
            // The painted text starts as the user label's content and is replaced by
            // UpdateFixedLabel. A null content becomes an empty string so that Visible can read
            // its Length.
            fixedLabel = this.label.Content ?? "";
        }

        public double RelativePosition => relativePosition;
        public UserString Label => label;
        public string FixedLabel => fixedLabel;
        public bool Visible => drawTick || fixedLabel.Length > 0;

        public void UpdateFixedLabel(string text) => fixedLabel = text ?? "";

        /// <summary>
        /// The label is copied through its own Clone, and the painted text and the draw flag are
        /// carried over.
        /// </summary>
        public DoubleTick Clone() => new DoubleTick(pos, relativePosition, label.Clone()) { fixedLabel = fixedLabel, drawTick = drawTick };
    }

    internal class DoubleTickList
    {
        public List<DoubleTick> ticks = new List<DoubleTick>();
        /// <summary>Number of linear steps in the range, and the index of the first tick counted from 0.</summary>
        public double linTickFct;
        public int linStartIndex;

        /// <summary>
        /// Every tick is cloned, so the copy can be relabelled without changing the source list.
        /// </summary>
        public DoubleTickList Clone()
        {
            var res = new DoubleTickList { linTickFct = linTickFct, linStartIndex = linStartIndex };
            ticks.ForEach(t => res.ticks.Add(t.Clone()));
            return res;
        }
    }
}
