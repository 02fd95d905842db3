using System;
using System.Collections.Generic;
using qualelia.View.Utility;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// Class for time transformations.
	/// </summary>
	internal class TimeScale : AxisScale
	{
		/// <summary>
		/// Minimum extreme range.
		/// </summary>
		public const long MIN_EXTREME_RANGE = (long)500e+3;
		/// <summary>
		/// Maximum extreme range.
		/// </summary>
		public const long MAX_EXTREME_RANGE = (long)1e+9;
		/// <summary>
		/// Minimum range.
		/// </summary>
		public const long MIN_RANGE = 1000;

		private long max;
		private long range;
		private long maxExtreme;
		private long extremeRange;
		private double ratio;
		private int pixMax;
		private bool centered;

		private TimeScale()
		{
		}

		/// <summary>
		/// Creates a new time scale.
		/// </summary>
		/// <param name="max">Maximum time value.</param>
		/// <param name="requestedRange">Initial range of visible time.</param>
		/// <param name="maxExtreme">Extreme maximum, e.g. current time.</param>
		/// <param name="extremeRange">Maximum visible time span.</param>
		/// <param name="centered">False if the time scale is left-oriented,
		/// otherwise true if it is center-oriented.</param>
		public TimeScale(long max, long requestedRange, long maxExtreme, long extremeRange, bool centered)
		{
			this.maxExtreme = maxExtreme;
			this.extremeRange = extremeRange;
			ValidateExtremeRange();

			this.max = max;
            this.range = requestedRange;
			ValidateRange();

			this.centered = centered;
		}

		private void ValidateExtremeRange()
		{
			// The extreme span is never below MIN_EXTREME_RANGE.
			if(extremeRange < MIN_EXTREME_RANGE)
				extremeRange = MIN_EXTREME_RANGE;
		}
		private void ValidateRange()
		{
			// Range is clamped to [MIN_RANGE, extremeRange], then max is moved so the visible
			// window stays inside [maxExtreme - extremeRange, maxExtreme].
			if(range > extremeRange)
				range = extremeRange;
			else if(range < MIN_RANGE)
				range = MIN_RANGE;
			if(max > maxExtreme)
				max = maxExtreme;
			else if(max - range < maxExtreme - extremeRange)
				max = maxExtreme - extremeRange + range;

		}


		/// <summary>
		/// Updates this scales transformation function. Should be called after a call to
		/// <c>SetRange</c>.
		/// </summary>
		/// <param name="pixMin"></param>
		/// <param name="pixMax"></param>
		public override void UpdatePixelRatio(int pixMin, int pixMax)
		{
			this.pixMax = pixMax;
			ratio = (double)(pixMax - pixMin) / (double)range;
		}

		/// <summary>
		/// Gets the minimum possible time value.
		/// </summary>
		public long MinExtreme
		{
			get { return maxExtreme - extremeRange; }
		}

		/// <summary>
		/// Gets the maximum possible time value.
		/// </summary>
		public long MaxExtreme
		{
			get { return maxExtreme; }
		}
		/// <summary>
		/// Range between max and min extremes.
		/// </summary>
		public long ExtremeRange
		{
			get
			{
				return extremeRange;
			}
		}
		/// <summary>
		/// Sets new extremes. This function updates the maximum time value
		/// and maximum range to the new extreme.
		/// </summary>
		/// <param name="extremeRange"></param>
		/// <param name="maxExtreme"></param>
		public void SetExtremeRange(long extremeRange, long maxExtreme)
		{
			this.maxExtreme = maxExtreme;
			this.extremeRange = extremeRange;
			ValidateExtremeRange();
			double oldRatio = ratio * range;
			ValidateRange();
			ratio = oldRatio / range;
		}
		/// <summary>
		/// Gets the minimum visible time value.
		/// </summary>
		public long Min
		{
			get
			{ return max - range; }
		}

		/// <summary>
		/// Gets the maximum visible time value.
		/// </summary>
		public long Max
		{
			get
			{ return max; }
		}
		/// <summary>
		/// Gets the range between min and max time values.
		/// </summary>
		public long Range
		{
			get
			{ return range; }
		}

		/// <summary>
		/// Sets the range of visible time values. This function corrects
		/// the range in case it is too big or too small.
		/// </summary>
		/// <param name="newRange">New range.</param>
		/// <param name="newMax">New maximum time value.</param>
		public void SetRange(long newRange, long newMax)
		{
			double oldRatio = this.ratio * range;
			max = newMax;
			range = newRange;
			ValidateRange();
			ratio = oldRatio / range;
		}
		/// <summary>
		/// Converts a time value to a pixel value.
		/// </summary>
		/// <param name="scaleValue">Time value.</param>
		/// <returns>Pixel value.</returns>
		public int TransformToPixel(long scaleValue)
		{
			// Time runs right to left from pixMax. Ceiling keeps a sample from landing right of
			// its true pixel.
			return pixMax - (int)Math.Ceiling((max - scaleValue) * ratio);
		}

		/// <summary>
		/// Converts time values to pixel values for visible bins.
		/// </summary>
		/// <param name="pixels">Output: list of pixel values.</param>
		/// <param name="value">Maximum time value.</param>
		/// <param name="count">Number of bins.</param>
		/// <param name="timebase">Timebase between bins.</param>
		public void TransformToPixel(FastList<int> pixels, long value, int count, long timebase)
		{
			pixels.Clear();
			// The same as TransformToPixel(long) below 5000 bins. Above that, truncation is used.
			if (count < 5000)
			{
				for (int i = 0; i < count; i ++)
				{
					pixels.Add(pixMax - (int)Math.Ceiling((max - value) * ratio));
					value -= timebase;
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					pixels.Add(pixMax - (int)((max - value) * ratio));
					value -= timebase;
				}
			}
		}

		/// <summary>
		/// Makes a copy.
		/// </summary>
		/// <returns>The copy.</returns>
		public override AxisScale Clone()
		{
			TimeScale ret = new TimeScale();
			ret.max = max;
			ret.range = range;
			ret.maxExtreme = maxExtreme;
			ret.extremeRange = extremeRange;
			ret.ratio = ratio;
			ret.pixMax = pixMax;
			ret.centered = centered;
			return ret;
		}
		#region IConvertable Members

		/// <summary>
		/// Converts a pixel value to a time value.
		/// </summary>
		/// <param name="pixValue">Pixel value.</param>
		/// <returns>Time value.</returns>
		public long TransformToScale(int pixValue)
		{
		    // The 0.5 targets the pixel centre. The result is truncated to whole time units.
		    return max - (long)((0.5 + pixMax - pixValue) / ratio);
		}
		#endregion

		/// <summary>
		/// Enables or diables centered time scale.
		/// </summary>
		public bool Centered
		{
			get { return centered; }
			set { centered = value; }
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
			// range and max are treated as DateTime ticks (100 ns), so the time units here are
			// ticks.
			TimeSpan spanRange = TimeSpan.FromTicks(range);
			DateTime minTime = new DateTime(Math.Abs(max));
			string format = "HH:mm:ss";
			TimeSpan tickRange;
			DateTime startTime;

			// Picks a step of about 1/12 of the span, rounded up to a fixed set of steps, with
			// label precision matching the step.
			if (spanRange < TimeSpan.FromSeconds(12))
			{
				//this is the minimum number of ticks that will be draw
				double num = spanRange.TotalMilliseconds/12;	
				if (num <= 0.01 ) 
				{
					num = 0.01;
					format = centered ? "ss.ffffff" : "HH:mm:ss.ffffff";
				}
				else if (num <= 0.05)     
				{
					num = 0.05;
					format = centered ? "ss.fffff" : "HH:mm:ss.fffff";
				}
				else if (num <= 0.1)      
				{
					num = 0.1;
					format = centered ? "ss.ffff" : "HH:mm:ss.ffff";
				}
				else if (num <= 0.5)      
				{
					num = 0.5;
					format = centered ? "ss.ffff" : "HH:mm:ss.ffff";
				}
				else if (num <= 1) 
				{
					num = 1;
					format = centered ? "ss.fff" : "HH:mm:ss.fff";
				}
				else if (num <= 5) 
				{
					num = 5;
					format = centered ? "ss.fff" : "HH:mm:ss.fff";
				}
				else if (num <= 10) 
				{
					num = 10;
					format = centered ? "ss.ff" : "HH:mm:ss.ff";
				}
				else if (num <= 50) 
				{
					num = 50;
					format = centered ? "ss.ff" : "HH:mm:ss.ff";
				}
				else if (num <= 100) 
				{
					num = 100;
					format = centered ? "ss.f" : "HH:mm:ss.f";
				}
				else if (num <= 250) 
				{
					num = 250;
					format = centered ? "ss.ff" : "HH:mm:ss.ff";
				}
				else 
				{
					num = 500;
					format = centered ? "ss.f" : "HH:mm:ss.f";
				}

				startTime = new DateTime(minTime.Year,minTime.Month,minTime.Day,minTime.Hour,minTime.Minute,minTime.Second);
				int i = (int)num;
				
				if (i > 0)    
				{
					startTime = new DateTime(startTime.Ticks + minTime.Millisecond/i*i * TimeSpan.TicksPerMillisecond);
					tickRange = TimeSpan.FromMilliseconds(num);		//round down
				}
				else
				{
					// Sub-millisecond steps are aligned in microseconds. Example: num 0.05 gives j
					// 50 µs.
					int j = (int)(num * 1000);	//in micros
					long l = (minTime.Ticks - startTime.Ticks) / 10;  //in micros				
					startTime = new DateTime(startTime.Ticks + (l/j*j * 10));
					tickRange = TimeSpan.FromTicks((long)(num*10000));					//round down									
				}

			}
			else if(spanRange < TimeSpan.FromSeconds(360))
			{
				format = centered ? "mm:ss" : "HH:mm:ss";
				int nr = (int)(spanRange.TotalSeconds / 12);    //this is the minimum number of ticks that will be draw
				if (nr <= 1) 
					nr = 1;
				else if (nr <= 5) 
					nr = 5;
				else if (nr <= 10) 
					nr = 10;
				else 
					nr = 30;

				startTime = new DateTime(minTime.Year,minTime.Month,minTime.Day,minTime.Hour,minTime.Minute,minTime.Second/nr *nr );
				tickRange = TimeSpan.FromSeconds(nr);										//round down
			}
			else
			{
				int nr = (int)spanRange.TotalMinutes / 12;    //this is the minimum number of ticks that will be draw
				if (nr <= 1) 
					nr = 1;
				else if (nr <= 5) 
					nr = 5;
				else if (nr <= 10) 
					nr = 10;
				else 
					nr = 30;

				startTime = new DateTime(minTime.Year, minTime.Month, minTime.Day, minTime.Hour, minTime.Minute / nr * nr, 0);
				tickRange = TimeSpan.FromMinutes(nr);												//round down
			}

			tickPercentage = (double)tickRange.Ticks / (double)spanRange.Ticks;

			List<ScaleTick> ticks = new List<ScaleTick>();
			// Negative times are drawn with a "-" label built from the absolute value. When the
			// view straddles zero, ticks are built on each side of zero separately.
			if(max < 0)
			{
				DateTime endTime = new DateTime(-this.Min);
				if(startTime < minTime)
					startTime += tickRange;

				for(; startTime <= endTime; startTime += tickRange)
				{
					ticks.Add(new ScaleTick(TransformToPixel(-startTime.Ticks), "-" + startTime.ToString(format)));
				}
			}
			else if (this.Min < 0)
			{
				DateTime endTime = new DateTime(-this.Min);
				DateTime startTime2 = new DateTime(tickRange.Ticks);
				while (startTime >= startTime2)
				{
					ticks.Add(new ScaleTick(TransformToPixel(startTime.Ticks), startTime.ToString(format)));
					startTime -= tickRange;
				}
				if (startTime.Ticks == 0)
				{
					ticks.Add(new ScaleTick(TransformToPixel(startTime.Ticks), startTime.ToString(format)));
				}
				startTime = new DateTime(tickRange.Ticks - startTime.Ticks);
				while(startTime <= endTime)
				{
					ticks.Add(new ScaleTick(TransformToPixel(-startTime.Ticks), "-" + startTime.ToString(format)));
					startTime += tickRange;
				}
			}
			else
			{
				DateTime startTime2 = Min > tickRange.Ticks? new DateTime(Min) : new DateTime(tickRange.Ticks);
				while(startTime >= startTime2)
				{
					ticks.Add(new ScaleTick(TransformToPixel(startTime.Ticks), startTime.ToString(format)));
					startTime -= tickRange;
				}
			}

			// iStart is the index of the first tick inside the current second, millisecond or
			// minute unit. The integer division happens before Ceiling, so it always rounds down.
			if (tickRange.Ticks < 10000)
				iStart = (int)Math.Ceiling((double)((minTime.Ticks - (minTime.Ticks / 10000) * 10000)/ tickRange.Ticks));
			else if (tickRange.Milliseconds != 0)
				iStart = (int)Math.Ceiling((double)(minTime.Millisecond / tickRange.Milliseconds));
			else if (tickRange.Seconds != 0)
				iStart = (int)Math.Ceiling((double)(minTime.Second / tickRange.Seconds));
			else
				iStart = (int)Math.Ceiling((double)(minTime.Minute / tickRange.Minutes));
			
			return ticks.ToArray();
		}
		/// <summary>
		/// Zooms into a certain location by a certain factor.
		/// </summary>
		/// <param name="fctZoomCenter">Location, between 0 (right) and 1 (left), of center of zooming.</param>
		/// <param name="fctZoom">Zoom factor, between 0.5 (in) and 2 (out).</param>
		/// <returns>True if the visible range is changed.</returns>
		public override bool Zoom( double fctZoomCenter, double fctZoom)
		{
			if(fctZoomCenter < 0 || fctZoomCenter > 1 || fctZoom < 0.5 || fctZoom > 2)
				return false;
			long oldMax = max, oldRange = range;
            // The centre is counted from max. A factor of 1 is max and 0 is min.
            long center = max - (long)((1 - fctZoomCenter) * range);
			double oldRatio = ratio * range;
			range = (long)(fctZoom * range);
			if(range > extremeRange)
				range = extremeRange;
			else if(range < MIN_RANGE)
				range = MIN_RANGE;

			// After clamping the range, max is kept inside the extremes in the same way as
			// ValidateRange.
			max = center + range/2;
			if(max > maxExtreme)
				max = maxExtreme;
			else if(max - range < maxExtreme - extremeRange)
				max = maxExtreme - extremeRange + range;
			ratio = oldRatio / range;
			if(oldRange == range && oldMax == max)
				return false;
			return true;
		}
		public override void Zoom( int pixFrom, int pixTo)
		{
			long from = TransformToScale(pixFrom);
			long to = TransformToScale( pixTo);
			long oldMin = from < to ? from : to;
			long oldMax = from < to ? to : from;
			double oldRatio = ratio * range;
			range = oldMax - oldMin;
			if (range < MIN_RANGE)
				range = MIN_RANGE;
			ratio = oldRatio /range;
			max = oldMin + (oldMax - oldMin) / 2 + range / 2;
			if(max > maxExtreme)
				max = maxExtreme;
			else if(max - range < maxExtreme - extremeRange)
				max = maxExtreme - extremeRange + range;
		}
		public override bool Pan( int pixFrom, int pixTo)
		{
			long from = TransformToScale(pixFrom);
			long to = TransformToScale( pixTo);
			long oldMax = max, oldRange = range;
			SetRange( range, max + (from - to));
			if(oldRange == range && oldMax == max)
				return false;
			return true;
		}

		/// <summary>
		/// Pan the maximum extreme with a certain number of ticks.
		/// </summary>
		/// <param name="nrTicks">Number of ticks.</param>
		public void PanExtreme(long nrTicks)
		{
			// Moves the extreme and the view together, so the view keeps its position relative to
			// the current time.
			maxExtreme += nrTicks;
			max += nrTicks;
		}
		/// <summary>
		/// Pan the maximum extreme with a certain number of pixels.
		/// </summary>
		/// <param name="pixFrom">Origin of pan.</param>
		/// <param name="pixTo">Destination of pan.</param>
		public void PanExtreme(int pixFrom, int pixTo)
		{
            long nrTicks = TransformToScale(pixFrom) - TransformToScale(pixTo);
            PanExtreme(nrTicks);
        }

	}
}
