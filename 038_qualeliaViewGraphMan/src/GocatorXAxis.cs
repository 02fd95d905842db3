/*
 * Maps pixels to tick timestamps and back for a Gocator-type x axis, using a GocatorScale whose
 * limits come from a file range. The constructor seeds the scale stack with a scale limited to
 * -25..25. SetFileRange and ApplyConfiguration later reset the limits, span and reference from
 * fileRange. SetFileRange and OnNewSignalDataAvailable force a dynamic-scale update at the range
 * end and invalidate the manager.
 */
using System;
using qualelia.Client.Data;

namespace qualelia.View.GraphMan
{
	using TimeRange = qualelia.Client.Data.TimeRange;
	public class GocatorXAxis : XAxis
	{
        
		public override AxisType AxisType
		{
			get { return AxisType.Gocator; }
		}
		public override long XTicks
		{
			get { return ((GocatorScale)ZoomedScale).XTicks; }
		}
		public override long YTicks
		{
			get { return ((GocatorScale)ZoomedScale).YTicks; }
		}

		public override TimeRange Range
		{
			get { return new TimeRange(XTicks, YTicks); }
		}

        /// <summary>
        /// Last range passed to SetFileRange (or the constructor's default); ApplyConfiguration
        /// reapplies it to the unzoomed scale.
        /// </summary>
        TimeRange fileRange;

		public GocatorXAxis(GraphManager manager) : base(manager, null) 
		{
			fileRange = new TimeRange(-25, 25);
			GocatorScale s = new GocatorScale(TimeSpan.FromSeconds(50), manager);
			s.SetLimits(fileRange.Begin, fileRange.End);
			scaleStack.Add(s);
		}

		/// <summary>
		/// The gain is pixels per microsecond of visible range (ticks / 10): 1000 px over 5e6 ticks
		/// gives 1000 / 5e5 = 0.002. Right-to-left and bottom-to-top put XTicks at pixel 0. The
		/// other two layouts put XTicks at PixelRange with a negative gain, shifted by the bar area
		/// when bars are shown.
		/// </summary>
		protected override void UpdateScalingFactors()
		{
			double sec = (YTicks - XTicks) / 10.0;
			double pixelsPersec = PixelRange / sec;

			Graph graph = GetXAxisGraph();
			switch (Manager.LayoutType)
			{
				case LayoutType.RightToLeft:
					scaleOffset = 0;
					scaleGain = pixelsPersec;
					break;
				case LayoutType.LeftToRight:
					scaleOffset = PixelRange;
					if (graph != null && graph.rectBars.Width > 0)
					{
						scaleOffset += graph.rectInner.X - graph.rectBars.X;
					}
					scaleGain = -pixelsPersec;
					break;
				case LayoutType.TopToBottom:
					scaleOffset = PixelRange;
					if (graph != null && graph.rectBars.Height > 0)
					{
						scaleOffset += graph.rectXAxis.Y - graph.rectBars.Y;
					}
					scaleGain = -pixelsPersec;
					break;
				case LayoutType.BottomToTop:
					scaleOffset = 0;
					scaleGain = pixelsPersec;
					break;
			}
			return;
		}

		/// <summary>
		/// Pixel -2 and -1 are sentinels for the last position and for long.MinValue; any other
		/// pixel is converted. scalePos is seconds from XTicks at 1e7 ticks per second.
		/// </summary>
		public override void PixelToScalePosition(int pixel, out long timestamp, out double scalePos)
		{
			switch (pixel)
			{
				case -2:
					timestamp = LastPosition;
					break;
				case -1:
					timestamp = long.MinValue;
					break;
				default:
					timestamp = PixelToTimestamp(pixel);
					break;
			}
			scalePos = (timestamp - XTicks) / 1e7;

		}
		public override double TimestampToScalePosition(long timestamp)
		{
			return (timestamp - XTicks) / 1e7;
		}

		public override long PixelToTimestamp(double val)
		{
			double x = (val - scaleOffset) / scaleGain;  //positie op axis in usec
			return XTicks + (long)(x * 10.0);
		}
		public override double TimestampToPixel(long val)
		{
			double x = (val - XTicks) / 10.0; //time in usec
			return scaleGain * x + scaleOffset;
		}

		/// <summary>
		/// Every channel of every graph is flagged for autoscale, so the forced UpdateDynamicScales
		/// at the new end rescales all y axes.
		/// </summary>
		public void SetFileRange(TimeRange range)
		{
			fileRange = range;
			GocatorScale s = (GocatorScale)Unzoomed;
			s.SetLimits(range.Begin, range.End);
			s.SpanSoll = range.Range;
			s.SetReference(range.End);
			Unzoomed = s;
			foreach (Graph g in graphs)
			{
				foreach (YAxis y in g.yAxises)
					foreach (ChannelRef c in y.channelRefs)
						c.RequiresAutoscale = true;
			}
			UpdateDynamicScales(s.YTicks, true);
			Manager.Invalidate(true);
		}

		public void OnNewSignalDataAvailable()
		{
			UpdateDynamicScales(YTicks, true);
			Manager.Invalidate(true);
		}

		public void ApplyConfiguration(bool bLoading)
		{
			GocatorScale s = (GocatorScale)Unzoomed;
			s.SetLimits(fileRange.Begin, fileRange.End);
			s.SpanSoll = fileRange.Range;
			s.SetReference(fileRange.End);
			// While loading, the bottom of the scale stack is replaced directly instead of going
			// through the Unzoomed setter.
			if (bLoading)
				scaleStack[0] = s as Scale;
			else
				Unzoomed = s;
		}

		public override Type GetPropertiesControlType()
		{
			return null; //don't edit
		}

		public override long LastPosition //last from file
		{
			get { return YTicks; }
		}
	}
}
