/*
 * This is the base of a one-axis coordinate system that maps data values to pixel positions and
 * back, plus the factory that picks the linear, logarithmic or relative implementation. Subclasses
 * must have UpdatePixelRatio called with the drawing extent before their transforms give useful
 * pixels. After that, CalcTicks builds the tick list and Format or FormatWithPrecision label it.
 * The shared FormatStandard and FormatScientific helpers produce compact number strings. Every
 * subclass range validation raises Scaled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

using qualelia.View.Utility;

namespace FlexibleDiagram
{
    //base class for a one-axis coordinate system
    internal abstract class ScaleDouble
    {
        #region Extreme Limits
        /// <summary>
        /// These limits bound the width of the visible window in the linear and relative scales;
        /// the logarithmic scale uses its own cap. The pixel limits clamp every integer transform
        /// result into ±16000.
        /// </summary>
        public const double MIN_RANGE = 1.0E-6;
        public const double MAX_RANGE = 1.0E+12;
        public const int MAX_PIX_LIMIT = 16000;
        public const int MIN_PIX_LIMIT = -16000;

        public const float FCT_CENTER_ZOOM = 0.9f;
        #endregion

        #region Line Terminator stuff
        //used for culture invariant number conversion
        private static NumberFormatInfo nfi = Thread.CurrentThread.CurrentCulture.NumberFormat;
        /// <summary>
        /// The separator comes from nfi, which is read from the thread culture when the type is
        /// first initialized, while ToString formats with the culture current at call time.
        /// Fixed-point output is trimmed of trailing zeros and then of a dangling separator. For
        /// example, 2.5 at precision 3 gives "2.500" and then "2.5", and 3.0 gives "3". Results
        /// without a separator, such as "100", keep their zeros.
        /// </summary>
        protected static string FormatStandard(double value, int precision)
        {
            string result = value.ToString("f" + precision.ToString());
            if (result.Contains(nfi.NumberDecimalSeparator))
            {
                result = result.TrimEnd('0');
                if (result.EndsWith(nfi.NumberDecimalSeparator))
                {
                    result = result.Remove(result.Length - 1);
                }
            }
            return result;
        }

        /// <summary>
        /// The "e" format always yields a sign and three exponent digits. With precision 3, 12345
        /// gives "1.235e+004", which becomes mantissa "1.235", sign "+" and exponent "4", so
        /// "1.235e+4". With precision 2, 1.0 becomes "1e+0" because an all-zero exponent trims to
        /// empty and is replaced by "0".
        /// </summary>
        protected static string FormatScientific(double value, int precision)
        {
            string result = value.ToString("e" + precision.ToString());
            int index = result.IndexOf('e');
            string mantissa = result.Substring(0, index).TrimEnd('0');
            if (mantissa.EndsWith(nfi.NumberDecimalSeparator))
            {
                mantissa = mantissa.Remove(mantissa.Length - 1);
            }
            string exponentSign = result.Substring(index + 1, 1);
            string exponent = result.Substring(index + 2).TrimStart('0');

            return mantissa + "e" + exponentSign + (String.IsNullOrEmpty(exponent) ? "0" : exponent);
        }
        #endregion

        #region Factory
        //create by the defined scale type
        public static ScaleDouble Create(ScaleType type, double min, double max)
        {
            // Passes Double.MinValue and Double.MaxValue as extremes, which means no outer limit.
            // The logarithmic scale turns these into exponents -9 and about 308.
            return Create(type, Double.MinValue, Double.MaxValue, min, max);
        }

        public static ScaleDouble Create(ScaleType type, double minExtreme, double maxExtreme, double min, double max)
        {
            if (type == ScaleType.Linear)
            {
                return new ScaleLin(minExtreme, maxExtreme, min, max);
            }
            else if (type == ScaleType.Logarithmic)
            {
                return new ScaleLog(minExtreme, maxExtreme, min, max);
            }
            else if (type == ScaleType.Relative)
            {
                return new ScaleRelative(minExtreme, maxExtreme, min, max);
            }
            else
            {
                // Any ScaleType other than the three handled above is rejected.
                throw new NotSupportedException("ScaleType not supported.");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// This sets the pixel origin and pixels per data unit, and it must be called again after
        /// the window changes size. Until it is first called, ratio is 0 in every subclass.
        /// </summary>
        public abstract void UpdatePixelRatio(int pixMin, int pixMax);

        /// <summary>
        /// Calculate positions for tickmarks, this will not yield labels.
        /// </summary>
        public abstract DoubleTickList CalcTicks(Axis axis);

        public abstract void FormatWithPrecision(Axis axis, int decimalPlaces);

        public abstract void Format(Axis axis);

        //zooming and panning
        public abstract bool Zoom(double fctZoomCenter, double fctZoom);

        public abstract void Zoom(int pixFrom, int pixTo);

        public abstract bool Pan(int pixFrom, int pixTo);

        public abstract ScaleDouble Clone();
        #endregion

        #region Properties
        public abstract ScaleType Type { get; }

        public abstract double Min { get; }

        public abstract double Max { get; }

        public abstract double MinExtreme { get; }

        public abstract double MaxExtreme { get; }
        #endregion

        #region Extremes
        public abstract void SetExtremeRange(double min, double max);

        public abstract void SetRange(double min, double max);
        #endregion

        #region range stuff
        public abstract int TransformToPixel(double value);

        public abstract double TransformToContinuousPixel(double value);

        public abstract int[] TransformToPixel(double[] values);

        public abstract int[] TransformToPixel(List<double> values, int iStart, int count);

        public abstract double TransformToScale(int pixValue);
        #endregion

        public event EventHandler Scaled;
        /// <summary>
        /// Raised synchronously with this scale as sender. Subclass constructors also call it, but
        /// a new instance has no subscribers yet.
        /// </summary>
        protected void FireScaled()
        {
            if (this.Scaled != null)
            {
                this.Scaled(this, EventArgs.Empty);
            }
        }
    }
}
