using System;
using System.Collections.Generic;
using qualelia.Logging;

namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>The abstract class, ancestor of all scales.</summary>
    public abstract class ScaleDouble
    {
        public const double MIN_RANGE = 1e-06;
        public const double MAX_RANGE = 1e30;
        /// <summary>
        /// Pixel positions are clamped to ±16000, which keeps coordinates in a range GDI+ can draw.
        /// </summary>
        public const Int32 MAX_PIX_LIMIT = 16000;
        public const Int32 MIN_PIX_LIMIT = -16000;
        public const float FCT_CENTER_ZOOM = 0.9f;

        // formatting-stuff
        private static System.Globalization.NumberFormatInfo nfi = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat;

        public event EventHandler Scaled;

        #region StringFormatting
        //-----------------------------------------------------------------------------
        // STRING FORMATTING
        //-----------------------------------------------------------------------------
        public static string FormatStandard(double value, int precision)
        {
            // Fixed-point text with trailing zeros and a trailing separator removed: 2.50 with
            // precision 2 becomes "2.5", and 3.00 becomes "3".
            string sVal = value.ToString("f" + precision.ToString());
            if (sVal.Contains(nfi.NumberDecimalSeparator))
            {
                sVal = sVal.TrimEnd('0');
                if (sVal.EndsWith(nfi.NumberDecimalSeparator))
                    sVal = sVal.Remove(sVal.Length - 1);
            }
            return sVal;
        }


        //-----------------------------------------------------------------------------
        public static string FormatScientific(double value, int precision)
        {
            // NaN is shown as "?" instead of being formatted.
            if (double.IsNaN(value))
                return "?";
            try
            {
                
                // .NET's "e" format gives "1.2500e+003"; the mantissa is trimmed and the leading
                // zeros of the exponent dropped, giving "1.25e+3"; a zero exponent stays "0".
                string sVal = value.ToString("e" + precision.ToString());
                int ePos = sVal.IndexOf('e');
                string sMantissa = sVal.Substring(0, ePos).TrimEnd('0');
                if (sMantissa.EndsWith(nfi.NumberDecimalSeparator))
                    sMantissa = sMantissa.Remove(sMantissa.Length - 1);
                string sSign = sVal.Substring(ePos + 1, 1);
                string sExponent = sVal.Substring(ePos + 2).TrimStart('0');
                return sMantissa + "e" + sSign + (string.IsNullOrEmpty(sExponent) ? "0" : sExponent);
            }
            catch (Exception)
            {
                qualeliaLogger.DebugFormat(string.Format("!!! EXCEPTION IN FORMATSCIENTIFIC value {0} precision {1}", value, precision));
                throw;
            }
        }
        #endregion // StringFormatting


        #region Factory
        /// <summary>
        /// Without explicit extremes the full double range is allowed while zooming.
        /// </summary>
        public static ScaleDouble Create(ScaleType type, double min, double max)
        {
            return Create(type, double.MinValue, double.MaxValue, min, max);
        }

        public static ScaleDouble Create(ScaleType type, double minExtreme, double maxExtreme, double min, double max)
        {
            // Each ScaleType maps to one subclass; any other type throws NotSupportedException.
            if (type == ScaleType.Linear)
                return new ScaleLin(minExtreme, maxExtreme, min, max);
            else if (type == ScaleType.LinearInverted)
                return new ScaleLinInverted(minExtreme, maxExtreme, min, max);
            else if (type == ScaleType.Logarithmic)
                return new ScaleLog(minExtreme, maxExtreme, min, max);
            else if (type == ScaleType.LogarithmicInverted)
                return new ScaleLogInverted(minExtreme, maxExtreme, min, max);
            else if (type == ScaleType.DecibelAmpl)
                return new ScaleDecibel(minExtreme, maxExtreme, min, max);
            else
                throw new NotSupportedException("ScaleType not supported.");
        }
        #endregion // Factory


        protected ScaleDouble()
        {
        }

        protected void FireScaled()
        {
            // The delegate is copied first so a handler removed between the check and the call
            // cannot cause a null call.
            var s = Scaled;
            if (s != null)
                s(this, System.EventArgs.Empty);
        }

        //-----------------------------------------------------------------------------
        /// <summary>Update the pixel-range of the scale. In subclasses this method will recalculate internal variables</summary>
        /// <param name="pixMin">New minimal pixel-value.</param>
        /// <param name="pixMax">New maximal pixel-value.</param>
        public abstract void UpdatePixelRatio(int pixMin, int pixMax);

        public abstract DoubleTickList CalcTicks(Axis axis);

        public abstract void Format(Axis axis);


        //-----------------------------------------------------------------------------
        /// <summary>Zoom on scale, around a center point.</summary>
        /// <param name="fctZoomCenter">Center of zoom (pixel-units).</param>
        /// <param name="fctZoom">Zoom-factor. factor &gt; 1 means zoom out, factor = 1 means do nothing, factor &lt; 1 means zoom in.</param>
        /// <returns>true if a redraw of the scale and the traces is needed, false if only a redraw of the scale is needed.</returns>
        public abstract bool Zoom(double fctZoomCenter, double fctZoom);


        //-----------------------------------------------------------------------------
        /// <summary>Zoom towards center.</summary>
        /// <param name="fctZoom"></param>
        /// <returns></returns>
        public abstract bool Zoom(double fctZoom);


        //-----------------------------------------------------------------------------
        /// <summary>Zoom on scale in pixel-units.</summary>
        /// <param name="pixFrom">Start pixel of new range.</param>
        /// <param name="pixTo">End pixel of new range.</param>
        public abstract void Zoom(Int32 pixFrom, Int32 pixTo);


        //-----------------------------------------------------------------------------
        /// <summary>Zoom on scale in value-units.</summary>
        /// <param name="min">Minimum of range.</param>
        /// <param name="max">Maximum of range.</param>
        public abstract void ZoomByValues(double min, double max);


        //-----------------------------------------------------------------------------
        /// <summary>Pan on scale, between specified pixel-positions.</summary>
        /// <param name="pixFrom">The pixel to pan from.</param>
        /// <param name="pixTo">The pixel to pan to.</param>
        /// <returns>True when pan successful, false otherwise.</returns>
        public abstract bool Pan(Int32 pixFrom, Int32 pixTo);


        //-----------------------------------------------------------------------------
        /// <summary>Create deep clone of this object.</summary>
        /// <returns>The deep-cloned object.</returns>
        public abstract ScaleDouble Clone();


        //-----------------------------------------------------------------------------
        /// <summary>Compare Scale variables without type.</summary>
        /// <param name="scaleDouble">The scale to compare with.</param>
        /// <returns>True when equal, false otherwise.</returns>
        public abstract bool EqualsNotOverride(ScaleDouble scaleDouble);


        #region Properties
        //-----------------------------------------------------------------------------
        /// <summary>Type of the scale (linear, logarithmic, inverted).</summary>
        public abstract ScaleType Type { get; }


        //-----------------------------------------------------------------------------
        /// <summary>Minimum value of the scale</summary>
        public abstract double Min { get; }


        //-----------------------------------------------------------------------------
        /// <summary>Maximum value of the scale.</summary>
        public abstract double Max { get; }

        //-----------------------------------------------------------------------------
        /// <summary>Minimum extreme value of the scale</summary>
        public abstract double MinExtreme { get; }


        //-----------------------------------------------------------------------------
        /// <summary>Maximum extreme value of the scale.</summary>
        public abstract double MaxExtreme { get; }


        //-----------------------------------------------------------------------------
        /// <summary>Scale ratio. (Value range)/(Pixel range).</summary>
        public abstract double Ratio { get; }

        #endregion Properties


        #region Range
        //-----------------------------------------------------------------------------
        /// <summary>Sets extreme scale range. This is the range that can be displayed while zooming.</summary>
        /// <remarks>The min can never be bigger than the max. The maximum range (max - min) is 1*10^30.
        /// The minimum range (max -min) is 1*10^-6.</remarks>
        public abstract void SetExtremeRange(double min, double max);


        //-----------------------------------------------------------------------------
        /// <summary>Sets the range that can be displayed by the scale.</summary>
        /// <remarks>The min can never be bigger than the max. The maximum range (max - min) is 1*10^30.
        /// The minimum range (max -min) is 1*10^-6.</remarks>
        public abstract void SetRange(double min, double max);
        #endregion Range


        #region Transformation
        //-----------------------------------------------------------------------------
        /// <summary>Transforms a value from the scale into the pixelcoordinates.</summary>
        /// <remarks>
        /// Because of pixelrounding an entirely transformation-cycle gives not always the same value.
        /// </remarks>
        /// <param name="value">The value to transform.</param>
        /// <returns>Position in pixels, limited to -16000..16000.</returns>
        public abstract Int32 TransformToPixel(double value);


        //-----------------------------------------------------------------------------
        /// <summary>Transforms a value from the scale into the pixelcoordinates.</summary>
        /// <remarks>
        /// Because of pixelrounding an entirely transformation-cycle gives not always the same value.
        /// </remarks>
        /// <param name="value">The value to transform.</param>
        /// <returns>Position in pixels, not limited.</returns>
        public abstract Int32 TransformToPixelWithoutLimit(double value);


        //-----------------------------------------------------------------------------
        /// <summary>Transforms a value from the scale into continuous pixelcoordinates.</summary>
        /// <remarks>
        /// Because of pixelrounding an entirely transformation-cycle gives not always the same value.
        /// </remarks>
        /// <param name="value">The value to transform.</param>
        /// <returns>Position in pixels.</returns>
        public abstract double TransformToContinuousPixel(double value);


        //-----------------------------------------------------------------------------
        /// <summary>Transforms an array value from the scale into the pixelcoordinates.</summary>
        /// <remarks>
        /// Because of pixelrounding an entirely transformation-cycle gives not always the same value.
        /// </remarks>
        /// <param name="values">The values to transform.</param>
        /// <returns>Pixel values, limited to -16000..16000.</returns>
        public abstract int[] TransformToPixel(double[] values);


        //-----------------------------------------------------------------------------
        /// <summary>Transforms an array value from the scale into the pixelcoordinates.</summary>
        /// <remarks>
        /// Because of pixelrounding an entirely transformation-cycle gives not always the same value.
        /// </remarks>
        /// <param name="values">The values to transform.</param>
        /// <returns>Pixel values, not limited.</returns>
        public abstract int[] TransformToPixelWithoutLimit(double[] values);


        //-----------------------------------------------------------------------------
        /// <summary>Transforms a value from the pixelcoordinates into the scale.</summary>
        /// <remarks>
        /// Because of pixelrounding an entirely transformation-cycle gives not always the same value.
        /// </remarks>
        /// <param name="pixValue">The pixel to transform.</param>
        /// <returns>Scale value.</returns>
        public abstract double TransformToScale(Int32 pixValue);


        //-----------------------------------------------------------------------------
        /// <summary>Transforms a value from the continuous pixelcoordinates into the scale.</summary>
        /// <remarks>
        /// Because of pixelrounding an entirely transformation-cycle gives not always the same value.
        /// </remarks>
        /// <param name="pixValue">The pixel to transform.</param>
        /// <returns>Scale value.</returns>
        public abstract double TransformToScaleFromContinuousPixel(double pixValue);
        #endregion // Transformation
    }
}
