using System;
using qualelia.View.Utility;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// Linear scale for double values.
	/// </summary>
	internal class LinDoubleScale : AxisScale
	{
		/// <summary>
		/// Minimum range of the scale.
		/// </summary>
		public const double MIN_RANGE = 0.000001;

		/// <summary>
		/// Maximum range of the scale.
		/// </summary>
		public const double MAX_RANGE = 1e30;

		/// <summary>
		/// Maximum size in pixels for any graph.
		/// </summary>
		public const int PIXEL_LIMIT = 16384;

		private int pixMin;
		private double ratio;
		private double min;
		private double max;

		/// <summary>
		/// Creates a new linear scale for double values.
		/// </summary>
		/// <param name="min">Minimum value in this axisScale.</param>
		/// <param name="max">Maximum value in this axisScale.</param>
		public LinDoubleScale(double min, double max)
		{
			this.min = min;
			this.max = max;
			ValidateRange();
		}

		/// <summary>
		/// Expand or shrink scale to ensure <c>min</c>, <c>max</c> and <c>newMax</c>
		/// fit inside the axis, with a certain percentage for visibility.
		/// </summary>
		/// <param name="newMin"></param>
		/// <param name="newMax"></param>
		/// <param name="toll"></param>
		/// <returns></returns>
		public bool AutoScale(double newMin, double newMax, float toll)
		{
			double dif;
		    dif = (max - min) * toll;
            if (newMax <= max && newMax >= max - dif && newMin >= min && newMin <= min + dif)
			{
				return false;
			}

            // A flat signal would give a zero range, so it is widened by 10 on each side.
            if (newMin == newMax)
            {
                newMin -= 10;
                newMax += 10; // otherwise scale becomes 0 and everything will be 0
            }

			dif = (newMax - newMin) * toll;
			SetRange(newMin - dif, newMax + dif);
			return true;
		}

		/// <summary>
		/// Expand the minimum and maximum of this scale, to contain a range
		/// outside the current range. With one extra on both sides.
		/// </summary>
		/// <param name="newMin"></param>
		/// <param name="newMax"></param>
		/// <returns></returns>
		public bool AutoIncreaseScale(double newMin, double newMax, float toll)
		{
			// newMax is widened using the already lowered newMin, so its margin is slightly larger
			// than newMin's.
			newMin -= (newMax - newMin) * toll;
			newMax += (newMax - newMin) * toll;

			if (min <= newMin && max >= newMax)
				return false;
			if (min < newMin)
				newMin = min;
			if (max > newMax)
				newMax = max;
			SetRange(newMin, newMax);

			return true;
		}

		/// <summary>
		/// Minimum range value in this axisScale.
		/// </summary>
		public double Min
		{
			get { return min; }
		}
		/// <summary>
		/// Maximum range value in this axisScale.
		/// </summary>
		public double Max
		{
			get { return max; }
		}

		public void ValidateRange()
		{
			// Clamps the span into [MIN_RANGE, MAX_RANGE] by moving max only. min stays fixed.
			if (max - min < MIN_RANGE)
			{
				max = min + MIN_RANGE;
				return;
			}
			if (max - min > MAX_RANGE)
			{
				max = min + MAX_RANGE;
				return;
			}			
		}

		/// <summary>
		/// Updates this scales transformation function. Should be called after a call to
		/// <c>SetRange</c>.
		/// </summary>
		/// <param name="pixMin"></param>
		/// <param name="pixMax"></param>
		public override void UpdatePixelRatio(int pixMin, int pixMax)
		{
			this.pixMin = pixMin;
			ratio = (double)(pixMax - pixMin) / (max - min);
		}

		/// <summary>
		/// Sets the minimum and maximum of the visible range of this scale.
		/// Corrects the range if the position is outside the bound of the extreme range.
		/// </summary>
		/// <param name="newMin">Minimum range value.</param>
		/// <param name="newMax">Maximum range value.</param>
		public void SetRange(double newMin, double newMax)
		{
			// oldRatio is the pixel span. Keeping it fixed lets the ratio follow the new range
			// without calling UpdatePixelRatio again.
			double oldRatio = ratio * (max - min);
			
			min = newMin; max = newMax;
			ValidateRange();
			
			ratio = oldRatio / (max - min);
		}
		private string RemoveZeros(string str)
		{
			// Removes leading zeros from the exponent. A zero exponent ("1.5e+000") drops the
			// exponent entirely, giving "1.5". "1.5e+005" becomes "1.5e+5".
			int eIndex = str.IndexOf("e");
			if (eIndex >=0)
			{
				int iend = eIndex + 1;
				for (; (iend < str.Length -1) && (str[iend + 1] == '0'); iend ++);
				if (iend == (str.Length - 1) )
				{
					return str.Substring(0, eIndex);
				}
				else if (iend > eIndex + 1)
				{
					return str.Remove(eIndex + 2, iend - eIndex -1);
				}
			}
			return str;
		}
		/// <summary>
		/// Calculates the smallest number of ticks required to span 75% of the axis's range.
		/// </summary>
		/// <param name="axis"></param>
		/// <param name="iStart"></param>
		/// <returns></returns>
		public override ScaleTick[] CalculateTicks(Axis axis, out int iStart, out double tickPercentage)
		{
			if(axis.Control.PixelRange == 0)
			{
				iStart = 0;
				tickPercentage = 0;
				return new ScaleTick[0];
			}
			tickPercentage = 1;
			System.Collections.Generic.List<ScaleTick> ticks = new System.Collections.Generic.List<ScaleTick>();
			
			double div = 1;

			double oldRange = max - min;

			// Splits the range into mantissa and power of ten. Example: range 37 gives digs 1,
			// mant 3.7, div 10. The mantissa then picks a step of div*0.1, 0.25, 0.5 or 1, here 5.
			int digs = (int)Math.Floor(Math.Log10(oldRange));
			double mant = oldRange/Math.Pow(10,digs);
			div *= oldRange/mant;

			bool useExponent;
			if (axis.Layout.NumberNotation == AxisLayout.Notation.Scientific)
				useExponent = true;
			else if (axis.Layout.NumberNotation == AxisLayout.Notation.Standard)
				useExponent = false;
			else
				useExponent = Math.Abs(min) > 100000 || Math.Abs(max) > 100000 || (oldRange < 0.0001);

			int nrDigs = 1 - digs;
			if (useExponent)
			{
				double temp = Math.Max(Math.Abs(min), Math.Abs(max));
				// In exponent notation the digit count depends on the step relative to the largest
				// shown magnitude, not on the range alone.
				nrDigs = -(int)Math.Floor(Math.Log10(div / temp));
			}

							
			if(mant<=1.25)
			{
				div*= .1;	
			}
			else if (mant < 2.5)
			{
				div *= .25;
				nrDigs ++;
			}
			else if (mant<6)
			{
				div *= .5;
			}
			else nrDigs--;
			nrDigs = Math.Max(0,nrDigs);//number of digital after the decimal dot
					
			// The first tick is the smallest multiple of div at or above min.
			double temp2 = div * Math.Ceiling(min/div);
			tickPercentage = (float)(div/oldRange);
			string fmt = useExponent ?
				String.Format("{{0:e{0}}}", nrDigs) :
				String.Format("{{0:f{0}}}", nrDigs);
			for(double pos = temp2; pos <= max; pos += div)
			{				
				ticks.Add(new ScaleTick(TransformToPixel(pos), RemoveZeros (String.Format(fmt, pos))));
				if (pos + div == pos)
					break;
			}
			if(div != 
				0)
				iStart = (int)Math.Ceiling(this.min/div);
			else
				iStart = 0;
			
			return ticks.ToArray();
		}

		/// <summary>
		/// Transforms a scale value to a pixel value.
		/// </summary>
		/// <param name="scaleValue">Value in double format relative to this scale.</param>
		/// <returns>Value in pixels.</returns>
		/// <seealso cref="TransformToScale(int)"/>
		public int TransformToPixel(double scaleValue)
		{
			// Clamped to ±PIXEL_LIMIT so far off-scale values don't overflow the drawing
			// coordinates.
			return ClampToPixelLimit(Math.Floor((scaleValue - min) * ratio) + pixMin);
		}
		/// <summary>
		/// Clamps a pixel offset to ±PIXEL_LIMIT before the cast, so a value far off the scale
		/// cannot overflow the int.
		/// </summary>
		private static int ClampToPixelLimit(double pixel)
		{
			return (int)Math.Min(PIXEL_LIMIT, Math.Max(pixel, -PIXEL_LIMIT));
		}
		/// <summary>
		/// More efficient way to do multiple transformations from scale values to pixel values.
		/// </summary>
		/// <param name="pixels">Output list.</param>
		/// <param name="buffer">Input list.</param>
		/// <param name="iFrom">Start index relative to the buffer.</param>
		/// <param name="iTo">End index relative to the buffer.</param>
		/// <param name="iSkip">Increment in the input list for each iteration.</param>
		/// <param name="minValue">Output.</param>
		/// <param name="maxValue">Output.</param>
		public void TransformToPixel(FastList<int> pixels, SampleBuffer buffer, int iFrom, int iTo, int iSkip, out double minValue, out double maxValue)
		{
			pixels.Clear();
			minValue = Double.MaxValue;
			maxValue = Double.MinValue;
			// Below 5000 points the value is floored, matching the single-value TransformToPixel.
			// Above that it is truncated toward zero, which differs only for negative offsets.
			if (iTo - iFrom + 1 < 5000)
			{
				for(int i = iFrom; i <= iTo; i += iSkip)
				{
					if (buffer[i] < minValue)
						minValue = buffer[i];
					if (buffer[i] > maxValue)
						maxValue = buffer[i];
					pixels.Add(pixMin + ClampToPixelLimit(Math.Floor((buffer[i] - min) * ratio)));
				}
			}
			else
			{
				for (int i = iFrom; i <= iTo; i += iSkip)
				{
					if (buffer[i] < minValue)
						minValue = buffer[i];
					if (buffer[i] > maxValue)
						maxValue = buffer[i];
					pixels.Add(pixMin + ClampToPixelLimit((buffer[i] - min) * ratio));
				}
			}
		}
		/// <summary>
		/// More efficient way to do multiple transformations from scale values to pixel values.
		/// This is used to draw the last batch of trend data.
		/// </summary>
		/// <param name="pixels">Output list.</param>
		/// <param name="buffer"></param>
		/// <param name="oFirst">Begin time in timeframe of buffer.</param>
		/// <param name="oLast">End time in timeframe of buffer</param>
		/// <param name="tbBase">Smallest timebase used.</param>
		/// <param name="tbCurve">Timebase of this curve.</param>
		/// <param name="minValue"></param>
		/// <param name="maxValue"></param>
		public void TransformToPixel(FastList<int> pixels, SampleBuffer buffer,
			long oFirst, long oLast, long tbBase, long tbCurve,
			out double minValue, out double maxValue)
		{
			pixels.Clear();
			minValue = Double.MaxValue;
			maxValue = Double.MinValue;
			// Shifts the time window by the buffer's latency. oLast also loses one curve timebase,
			// so i1 - 1 stays inside the buffer.
			oFirst -= buffer.TimeRefOffset;
			oLast -= buffer.TimeRefOffset + tbCurve;
			double v;
			int i1;
			for (long pos = oFirst; pos <= oLast; pos += tbBase)
			{
				i1 = (int)(pos / tbCurve) + 1;
				// Linear interpolation between neighbouring samples. Index 0 is the newest sample
				// and i1 is the one older. Example: tbCurve 10, pos 15 gives i1 2 and a weight of
				// 0.5 on each.
				v = buffer[i1] + (i1 * tbCurve - pos) / (double)tbCurve * (buffer[i1 - 1] - buffer[i1]);
				if (v < minValue)
					minValue = v;
				if (v > maxValue)
					maxValue = v;
				pixels.Add(this.pixMin + ClampToPixelLimit((v - min) * ratio));
			}
		}

		/// <summary>
		/// Transforms a pixel value to a scale value.
		/// </summary>
		/// <param name="pixValue">Value in pixels.</param>
		/// <returns>Scale value.</returns>
		/// <seealso cref="TransformToPixel(double)"/>
		public double TransformToScale(int pixValue)
		{
			// The 0.5 maps to the centre of the pixel.
			return min + (0.5 + pixValue - pixMin) / ratio;
		}

		/// <summary>
		/// Zooms into a certain location by a certain factor.
		/// </summary>
		/// <param name="fctZoomCenter">Location, between 0 (bottom) and 1 (top), of center of zooming.</param>
		/// <param name="fctZoom">Zoom factor, between 0.5 (in) and 2 (out).</param>
		/// <returns>True if the visible range is changed.</returns>
		public override bool Zoom( double fctZoomCenter, double fctZoom)
		{
			if(fctZoomCenter < 0 || fctZoomCenter > 1 || fctZoom < 0.5 || fctZoom > 2)
				return false;
			// A centre of 0 is min and 1 is max. Spans are clamped to [MIN_RANGE, MAX_RANGE]
			// around that centre.
			double center = min + (max - min) * fctZoomCenter;
			double range = (max - min) * fctZoom;
			double newMin, newMax;
			if(range < MIN_RANGE)
			{
				newMin = center - 0.5e-6;
				newMax = center + 0.5e-6;
			}
			else if(range > MAX_RANGE)
			{
				newMin = center - 0.5e30;
				newMax = center + 0.5e30;
			}
			else
			{
				newMin = center - range / 2;
				newMax = center + range / 2;
			}
			if(newMin == min && newMax == max)
				return false;
			// Scales the ratio so the pixel span stays the same.
			ratio *= (max - min) / (newMax - newMin);
			min = newMin;
			max = newMax;
			return true;
		}
		public override void Zoom( int pixFrom, int pixTo)
		{
			double from = TransformToScale(pixFrom);
			double to = TransformToScale( pixTo);
			double oldRatio = ratio * (max - min);
			min = from < to ? from : to;
			max = from < to ? to : from;
			// Below MIN_RANGE the range is recentred around the selection.
			if(max - min < MIN_RANGE)
			{
				min = min + (max - min - MIN_RANGE) / 2;
				max = min + (max - min + MIN_RANGE) / 2;
			}
			ratio = oldRatio / (max - min);
		}
		public override bool Pan( int pixFrom, int pixTo)
		{
			double from = TransformToScale(pixFrom);
			double to = TransformToScale( pixTo);
			// Shifts both ends by the value distance between the two pixels, keeping the span.
			min += from - to;
			max += from - to;
			return true;
		}
		#region ICloneable Members

		/// <summary>
		/// Makes a copy.
		/// </summary>
		/// <returns>The copy.</returns>
		public override AxisScale Clone()
		{
			LinDoubleScale ret = new LinDoubleScale(min, max);
			ret.pixMin = pixMin;
			ret.ratio = ratio;
			return ret;
		}
		#endregion
	}
}
