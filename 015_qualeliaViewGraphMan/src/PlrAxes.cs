/*
 * Maps time or length to pixels for the X axis of the PLR mode and keeps the record of segments
 * that the segmented scales lay out. Each AdvanceTime reads the pause channel first, then updates
 * the segments, and only when not paused updates the span from the range channel, moves the scale
 * reference (scrolling or page by page) and redraws through UpdateView. PlrLengthAxis follows the
 * same path but builds its segments from the length channel and caches every displayed channel per
 * segment for painting and lookups by time. SetConfiguration replaces one axis type with the other
 * when the mode changes, moving the graphs across.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using qualelia.Client.Data;
using qualelia.View.GraphMan.Utility;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
	using TimeRange = qualelia.Client.Data.TimeRange;

	/// <summary>
	/// X axis of the PLR mode over time. The recorded time is kept as a row of segments: a segment
	/// runs while the pause channel is off and is finished when it turns on, so the paused time is
	/// left out and shown as a gap (SegmentedScaleTime lays the segments out). When Scrolling is off
	/// the axis moves by whole pages instead of following the newest data.
	/// </summary>
	public class PlrXAxis : XAxis, ISegmentedAxis
	{
		/// <summary>
		/// Capacity of the segment ring buffer; once reached, each new segment drops the oldest.
		/// The per-channel caches of PlrLengthAxis are trimmed to the same count.
		/// </summary>
		protected const int MaxSegments = 1000;

		protected PrefPlrXAxis config;
		/// <summary>
		/// Source of the span: a fixed default or a range channel, set up in ApplyConfiguration
		/// through RangeConfig.
		/// </summary>
		protected DynamicValue rangeValue = new DynamicValue();
		protected IChannelInfo2 pauseChannel;
		/// <summary>
		/// Last known pause state; it only changes on a non-NaN sample of the pause channel.
		/// </summary>
		protected bool isPaused;
		/// <summary>
		/// timeRef of the previous advance that reached the reference logic; 0 means none yet, and
		/// page mode then redraws from timeRef itself.
		/// </summary>
		protected long lastTimeRef;
		/// <summary>
		/// Index 0 is the oldest segment, the last index the open or newest one.
		/// </summary>
		protected readonly SimpleRingBuffer<XSegment> segmentBuffer = new SimpleRingBuffer<XSegment>(MaxSegments);

		/// <summary>
		/// Fixes the time axis to a SegmentedScaleTime; the protected constructor lets
		/// PlrLengthAxis pass its length scale.
		/// </summary>
		internal PlrXAxis(GraphManager manager, SegmentedScaleTime scale)
			: this(manager, (Scale)scale)
		{
		}

		protected PlrXAxis(GraphManager manager, Scale scale)
			: base(manager, scale)
		{
			config = Preferences.PlrXAxis.Clone();
		}

		#region Properties
		public PrefPlrXAxis Config { get { return config; } }
		public SimpleRingBuffer<XSegment> SegmentBuffer { get { return segmentBuffer; } }
		public bool ShowDate { get { return config.ShowDate; } }
		public bool TwoDigitYears { get { return config.TwoDigitYears; } }
		public bool IsPaused() { return isPaused; }

		public override AxisType AxisType { get { return AxisType.Time; } }

		/// <summary>
		/// The tick bounds below always follow whichever scale is zoomed in at the moment.
		/// </summary>
		protected IXScale XScale { get { return (IXScale)ZoomedScale; } }
		public override long XTicks { get { return XScale.XTicks; } }
		public override long YTicks { get { return XScale.YTicks; } }
		public override long LastPosition { get { return XScale.LastPosition; } }

		public override TimeRange Range
		{
			get { return new TimeRange(XTicks, YTicks); }
		}

		private SegmentedScaleTime TimeScale { get { return ZoomedScale as SegmentedScaleTime; } }
		#endregion

		#region Pixel mapping
		public override double TimestampToPixel(long val)
		{
			SegmentedScaleTime s = TimeScale;
			// Without a segmented time scale every timestamp maps to pixel 0.
			return s != null ? s.GetPixelAtTimestamp(val) : 0;
		}

		public override long PixelToTimestamp(double val)
		{
			SegmentedScaleTime s = TimeScale;
			// Without a segmented time scale every pixel maps to the first tick shown.
			return s != null ? s.GetTimestampAtPixel((int)Math.Round(val)) : XTicks;
		}

		public override void PixelToScalePosition(int pixel, out long timestamp, out double scalePos)
		{
			// -2 stands for the last position, -1 for no position.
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
			// The scale position is always derived from the chosen timestamp, including the two
			// special cases.
			scalePos = TimestampToScalePosition(timestamp);
		}

		public override double TimestampToScalePosition(long timestamp)
		{
			// Seconds after the first tick shown, with timestamps in 100 ns ticks: 25,000,000
			// ticks after XTicks gives 2.5.
			return (timestamp - XTicks) / 1e7;
		}
		#endregion

		#region Segments
		public bool HasSegments { get { return segmentBuffer.Count > 0; } }

		public virtual List<ScaleSegment> GetScaleSegments()
		{
			SegmentedScaleTime s = TimeScale;
			return s != null ? s.GetScaleSegments() : new List<ScaleSegment>();
		}

		/// <summary>The recorded time ranges shown: the part of each data segment on the axis.</summary>
		public List<TimeRange> GetRanges()
		{
			List<TimeRange> ranges = new List<TimeRange>();
			foreach (ScaleSegment ss in GetScaleSegments())
			{
				if (ss.xSegment == null)
					continue;
				// Intersects the shown part with the recorded part: a scale segment 100..200 over
				// data 150..300 yields 150..200; no overlap gives end < begin and no range.
				long begin = Math.Max(ss.xBegin, ss.xSegment.Begin);
				long end = Math.Min(ss.xEnd, ss.xSegment.End);
				if (end >= begin)
					ranges.Add(new TimeRange(begin, end));
			}
			return ranges;
		}

		protected XSegment LastSegment
		{
			// Null while no segment has been recorded.
			get { return segmentBuffer.Count > 0 ? segmentBuffer[segmentBuffer.Count - 1] : null; }
		}

		/// <summary>Extends the open segment to timeRef, finishes it while paused and opens a new one after a pause.</summary>
		protected virtual void UpdateSegments(long timeRef)
		{
			// Paused: the open segment is closed and nothing else happens. Running: a closed or
			// missing segment makes a new one start at timeRef, an open one is stretched to
			// timeRef. A new segment is opened only when timeRef lies past the last end, so a
			// repeated or older timeRef after a pause adds no overlapping segment.
			XSegment last = LastSegment;
			if (isPaused)
			{
				if (last != null)
					last.Finished = true;
				return;
			}
			if (last == null || last.Finished)
			{
				if (last == null || timeRef > last.End)
					segmentBuffer.Add(new XSegment(timeRef));
			}
			else if (timeRef > last.End)
				last.End = timeRef;
		}
		#endregion

		#region Pause channel
		protected void SetPauseChannel(string id)
		{
			// Setting the id already registered is a no-op; any other id, including null, first
			// unregisters the old channel.
			if (pauseChannel != null)
			{
				if (pauseChannel.Id == id)
					return;
				ChannelRef.UnregisterData(pauseChannel.Id, Manager.DataProvider);
				pauseChannel = null;
			}
			// Empty and invalid ids leave no pause channel, so UpdatePaused then reports running.
			if (!string.IsNullOrEmpty(id) && id != Util.InvalidId)
				pauseChannel = ChannelRef.RegisterData(id, Manager.DataProvider);
		}

		protected void UpdatePaused(long timeRef)
		{
			// An unused or unregistered pause channel, or one without data, always means running.
			if (!config.UsePauseChannel || pauseChannel?.Data == null)
			{
				isPaused = false;
				return;
			}
			// NaN keeps the previous state; any nonzero value pauses.
			double val = pauseChannel.Data.GetDouble(timeRef);
			if (!double.IsNaN(val))
				isPaused = val != 0;
		}
		#endregion

		#region Advance
		public override void AdvanceTime(long timeRef)
		{
			// The pause state is read before the segments are updated so the open segment is
			// closed at the first paused advance; while paused the scale is not moved and the view
			// stays still.
			UpdatePaused(timeRef);
			UpdateSegments(timeRef);
			if (isPaused)
				return;
			UpdateDynamicRange(timeRef);
			SegmentedScaleTime scale = TimeScale;
			if (scale == null)
				return;

			int ret;
			// Scrolling moves the reference to each new timeRef; SetReference returns the pixel
			// shift that UpdateView uses.
			if (config.Scrolling)
				ret = scale.SetReference(timeRef);
			else if (timeRef > scale.Reference)
				// Page mode: the axis jumps a whole span ahead when the data reach its end.
				ret = scale.SetReference(timeRef + scale.SpanSoll.Ticks) == 0 ? 0 : -PixelRange;
			else
			{
				// Within the page only the strip from the previous timeRef to the new one is
				// redrawn: from pixel 120 to 123.4 updates 120..124, the ceiling taking in the
				// partly reached pixel.
				long from = lastTimeRef == 0 ? timeRef : lastTimeRef;
				ret = 0;
				foreach (Graph gr in graphs)
					if (gr.Visible)
						gr.UpdateRange((int)TimestampToPixel(from), (int)Math.Ceiling(TimestampToPixel(timeRef)));
			}
			lastTimeRef = timeRef;
			UpdateView(timeRef, ret);
		}

		/// <summary>Redraws after the reference moved ret pixels (negative: all of it), as TimeAxis does.</summary>
		protected void UpdateView(long timeRef, int ret)
		{
			// Before the axis has a layout nothing is drawn.
			if (layout == null)
				return;
			// A shifted reference lays the axis out again, shifts or redraws each visible graph,
			// invalidates the axis controls, rescales the Y axes and moves the markers; otherwise
			// only a needed autoscale and the signal bars are updated.
			if (ret != 0)
			{
				using (Graphics g = Manager.CreateGraphics())
					layout.OnLayout(g, ZoomedScale);
				Manager.OnUpdateNonEquiDistantChannels(timeRef);
				foreach (Graph gr in graphs)
					if (gr.Visible)
						gr.UpdateContent(ret);
				foreach (AxisControl control in controls)
					control.Invalidate();
				UpdateDynamicScales(timeRef, false, true);
				Manager.RefreshMarkers();
			}
			else
			{
				if (CheckIfAutoscaleRequired())
					UpdateDynamicScales(timeRef, true, true);
				if (Manager.Config.ShowSignalBars)
					foreach (Graph gr in graphs)
						if (gr.Visible)
							gr.UpdateSignalBars();
			}
		}

		/// <summary>A range channel changes the span; true when it did (the view is then redrawn).</summary>
		protected virtual bool UpdateDynamicRange(long timeRef)
		{
			// UpdateValue returns false when the range value did not change, so the span is then
			// left alone.
			if (!rangeValue.UpdateValue(timeRef))
				return false;
			SetSpan(rangeValue.CurrentValue);
			OnChange();
			return true;
		}

		/// <summary>Sets the span of the unzoomed, zoomed and manual scales (seconds; lengths on a length axis).</summary>
		protected virtual void SetSpan(double value)
		{
			// The range value is taken in seconds for the time axis; PlrLengthAxis overrides this
			// and uses lengths as they are.
			TimeSpan span = TimeSpan.FromSeconds(TimeAxis.ToSeconds(value, TimeAxis.RangeUnit.Seconds));
			// Every scale on the zoom stack and the manual scale get the span, so zooming back out
			// keeps it.
			foreach (Scale s in scaleStack)
			{
				SegmentedScaleTime st = s as SegmentedScaleTime;
				if (st != null)
					st.SpanSoll = span;
			}
			SegmentedScaleTime m = manualScale as SegmentedScaleTime;
			if (m != null)
				m.SpanSoll = span;
		}

		/// <summary>
		/// The length axis overrides this with the length range.
		/// </summary>
		protected virtual PrefDynamicValue RangeConfig { get { return config.TimeRange; } }
		#endregion

		#region Configuration
		public virtual void ApplyConfiguration(PrefPlrXAxis newConfig)
		{
			config = newConfig.Clone();
			SetPauseChannel(config.UsePauseChannel ? config.PauseChannelId : null);
			if (!config.UsePauseChannel)
				isPaused = false;
			// The range value is set up again from LastPosition and the span applied at once, not
			// only at the next advance.
			rangeValue.ApplyConfiguration(RangeConfig, LastPosition, Manager.DataProvider);
			SetSpan(rangeValue.CurrentValue);
			OnChange();
		}

		/// <summary>Takes the span shown now into the configuration (the properties page starts from it).</summary>
		public virtual void UpdateConfiguration()
		{
			// A span driven by a range channel is not written back as the default.
			SegmentedScaleTime s = Unzoomed as SegmentedScaleTime;
			if (s != null && !config.TimeRange.UseChannel)
				config.TimeRange.DefaultValue = s.SpanSoll.TotalSeconds;
		}

		/// <summary>
		/// Applies pref to axis. A change between time and length mode needs the other axis type:
		/// it takes over the graphs and becomes the manager's X axis, and is returned.
		/// </summary>
		public static PlrXAxis SetConfiguration(PlrXAxis axis, PrefPlrXAxis pref)
		{
			// Same mode: the axis is reconfigured in place and returned unchanged.
			bool isLength = axis is PlrLengthAxis;
			if (isLength == (pref.Mode == PlrXAxisMode.Length))
			{
				axis.ApplyConfiguration(pref);
				return axis;
			}
			GraphManager manager = axis.Manager;
			PlrXAxis newAxis;
			if (pref.Mode == PlrXAxisMode.Length)
				newAxis = new PlrLengthAxis(manager, new SegmentedScaleLength(pref.LengthRange.DefaultValue));
			else
				newAxis = new PlrXAxis(manager, new SegmentedScaleTime(TimeSpan.FromSeconds(pref.TimeRange.DefaultValue)));
			foreach (Graph g in axis.graphs)
				newAxis.AddGraph(-1, g);
			// The graphs are cleared first so the old axis does not detach the moved graphs.
			axis.graphs.Clear();
			axis.OnRemove();
			manager.XAxis = newAxis;
			// Configured after becoming the manager's X axis, and laid out last so the layout sees
			// the new axis with its span set.
			newAxis.ApplyConfiguration(pref);
			manager.DoLayout();
			return newAxis;
		}

		public override Type GetPropertiesControlType()
		{
			return typeof(PlrXAxisPropertiesControl);
		}

		public override void GetAllChannels(List<string> channels)
		{
			base.GetAllChannels(channels);
			// The range and pause channels are reported along with the base channels so they are
			// counted among those in use.
			string id = rangeValue?.GetChannelId();
			if (id != null)
				channels.Add(id);
			if (pauseChannel != null)
				channels.Add(pauseChannel.Id);
		}

		public override ZoomPosition GetZoomPosition()
		{
			// Realtime views zoom anchored at the newest data, others around the centre.
			return Manager.Realtime ? ZoomPosition.Max : ZoomPosition.Center;
		}

		public override void OnRemove()
		{
			// Without a manager there is no data provider to unregister from, so only the base
			// removal runs.
			if (Manager != null)
			{
				rangeValue?.Remove(Manager.DataProvider);
				SetPauseChannel(null);
			}
			base.OnRemove();
		}

		protected override void InternalSaveToXml(XmlTextWriter xmlOut)
		{
			XmlHelper.AddElement(xmlOut, "Scrolling", config.Scrolling);
			XmlHelper.AddElement(xmlOut, "ShowDate", config.ShowDate);
			XmlHelper.AddElement(xmlOut, "TwoDigitYears", config.TwoDigitYears);
			Util.SaveChannel(xmlOut, "PauseChannel", config.PauseChannelId, config.UsePauseChannel);
			base.InternalSaveToXml(xmlOut);
		}

		protected override void InternalLoadFromXml(XmlNode axisNode, int version)
		{
			// Starts from the current settings so elements missing in the XML keep their present
			// values.
			PrefPlrXAxis pref = config.Clone();
			pref.Scrolling = XmlHelper.LoadElementBool(axisNode, "Scrolling", pref.Scrolling);
			pref.ShowDate = XmlHelper.LoadElementBool(axisNode, "ShowDate", pref.ShowDate);
			pref.TwoDigitYears = XmlHelper.LoadElementBool(axisNode, "TwoDigitYears", pref.TwoDigitYears);
			string chan = pref.PauseChannelId;
			bool bUse = pref.UsePauseChannel;
			Util.LoadChannel(axisNode, "PauseChannel", ref chan, ref bUse);
			pref.PauseChannelId = chan;
			pref.UsePauseChannel = bUse;
			// Applied before the base loads its part, so the pause channel and span are in place
			// first.
			ApplyConfiguration(pref);
			base.InternalLoadFromXml(axisNode, version);
		}
		#endregion
	}

	/// <summary>
	/// X axis of the PLR mode over length: the length channel gives the position of each sample.
	/// A segment (XLengthSegment) records, per whole length unit, the time the length reached it; a
	/// drop of the length by more than DiffLengthReset (a new piece) or a pause starts a new one.
	/// The channels are cached as length/value pairs per segment (CachedXYData) for painting,
	/// markers and values.
	/// </summary>
	internal class PlrLengthAxis : PlrXAxis
	{
		private IChannelInfo2 lengthChannel;
		/// <summary>
		/// Timestamp of the last length sample read; 0 means read from the start of the available
		/// data.
		/// </summary>
		private long lastLengthTime;
		/// <summary>
		/// Per channel, one cache per length segment, oldest first.
		/// </summary>
		private readonly Dictionary<ChannelRef, LinkedList<CachedXYData>> lengthBasedData = new Dictionary<ChannelRef, LinkedList<CachedXYData>>();
		/// <summary>
		/// The segment each cache was made for; a different newest segment tells
		/// UpdateLengthBasedData to start a new cache.
		/// </summary>
		private readonly Dictionary<CachedXYData, XSegment> dataSegments = new Dictionary<CachedXYData, XSegment>();

		public PlrLengthAxis(GraphManager manager, SegmentedScaleLength scale)
			: base(manager, scale)
		{
		}

		private SegmentedScaleLength LengthScale { get { return ZoomedScale as SegmentedScaleLength; } }

		protected override PrefDynamicValue RangeConfig { get { return config.LengthRange; } }

		public IChannelData GetLengthData()
		{
			return lengthChannel?.Data;
		}

		#region Pixel mapping
		/// <summary>The length reached at timestamp within segment, or NaN.</summary>
		private static double LengthAt(XLengthSegment segment, long timestamp)
		{
			// Timestamps[i] is the time the length reached BeginVal + i. The binary search finds
			// the last entry at or before timestamp; mid rounds up so lo = mid always moves on.
			// BeginVal 10, Timestamps 100, 140, 190 and timestamp 150 give lo = 1 and length 11;
			// at 500 lo = 2 gives 12, capped by EndVal.
			if (segment == null || segment.Timestamps.Count == 0 || timestamp < segment.Begin)
				return double.NaN;
			List<long> ts = segment.Timestamps;
			int lo = 0, hi = ts.Count - 1;
			while (lo < hi)
			{
				int mid = (lo + hi + 1) / 2;
				if (ts[mid] <= timestamp) lo = mid; else hi = mid - 1;
			}
			return Math.Min(segment.EndVal, segment.BeginVal + lo);
		}

		private LengthScaleSegment SegmentAt(long timestamp, out double length)
		{
			length = double.NaN;
			// The first scale segment whose length segment contains the timestamp wins.
			foreach (ScaleSegment ss in GetScaleSegments())
			{
				LengthScaleSegment ls = ss as LengthScaleSegment;
				if (ls == null || ls.lengthSegment == null || !ls.lengthSegment.Contains(timestamp))
					continue;
				length = LengthAt(ls.lengthSegment, timestamp);
				return ls;
			}
			return null;
		}

		public override double TimestampToPixel(long val)
		{
			double length;
			LengthScaleSegment ls = SegmentAt(val, out length);
			if (ls == null || double.IsNaN(length) || ls.lengthEnd == ls.lengthBegin)
				return val >= YTicks ? (Reverse ? 0 : PixelRange) : (Reverse ? PixelRange : 0);
			// Linear in length: lengths 100..200 on pixels 0..500 put length 150 at pixel 250.
			return ls.pixelBegin + (length - ls.lengthBegin) * (ls.pixelEnd - ls.pixelBegin) / (ls.lengthEnd - ls.lengthBegin);
		}

		public override long PixelToTimestamp(double val)
		{
			double l;
			long x;
			SegmentedScaleLength s = LengthScale;
			if (s == null || s.GetScaleSegments().Count == 0)
				return XTicks;
			// Only the timestamp is needed; the length found is dropped.
			s.GetLengthAndTimestampAt((int)Math.Round(val), out l, out x);
			return x;
		}

		public override void PixelToScalePosition(int pixel, out long timestamp, out double scalePos)
		{
			SegmentedScaleLength s = LengthScale;
			// The special pixels -1 and -2, and a scale with no segments, fall back to the time
			// handling of the base.
			if (pixel >= 0 && s != null && s.GetScaleSegments().Count > 0)
			{
				s.GetLengthAndTimestampAt(pixel, out scalePos, out timestamp);
				return;
			}
			base.PixelToScalePosition(pixel, out timestamp, out scalePos);
		}

		public override double TimestampToScalePosition(long timestamp)
		{
			double length;
			SegmentAt(timestamp, out length);
			// NaN when no shown segment contains the timestamp.
			return length;
		}

		public override List<ScaleSegment> GetScaleSegments()
		{
			SegmentedScaleLength s = LengthScale;
			return s != null ? s.GetScaleSegments() : new List<ScaleSegment>();
		}
		#endregion

		#region Advance
		protected override void UpdateSegments(long timeRef)
		{
			// Length segments are started by ReadLength, so here only a pause closes the newest
			// one.
			XSegment last = LastSegment;
			if (isPaused && last != null)
				last.Finished = true;
		}

		/// <summary>Reads the length channel up to timeRef into the length segments.</summary>
		private void ReadLength(long timeRef)
		{
			IChannelData data = GetLengthData();
			if (data == null)
				return;
			// Reads from just after the last sample read, so each sample is taken once:
			// lastLengthTime 5000 reads 5001..timeRef. An empty range means nothing new.
			TimeRange range = new TimeRange(lastLengthTime == 0 ? data.AvailableTimeRange.Begin : lastLengthTime + 1, timeRef);
			if (range.IsEmpty)
				return;
			IChannelDataIterator it = data.Read(ref range);
			if (it == null)
				return;
			// Stops at timeRef even when the channel holds later samples.
			while (!it.IsEob() && it.CurrentX <= timeRef)
			{
				double val = it.CurrentDouble;
				long x = it.CurrentX;
				if (!double.IsNaN(val))
				{
					XLengthSegment last = LastSegment as XLengthSegment;
					// A new segment starts when there is none, the last is closed or the length
					// drops more than DiffLengthReset below its end. With DiffLengthReset 5 and
					// EndVal 100: 103 extends it, 97 only moves its end time, 94 starts a new one.
					if (last == null || last.Finished || val < last.EndVal - config.DiffLengthReset)
					{
						if (last != null)
							last.Finished = true;
						segmentBuffer.Add(new XLengthSegment(x, val));
					}
					else if (val > last.EndVal)
						last.IncreaseLength(val, x);
					else
						last.End = x;
				}
				// Also advanced past NaN samples so they are not read again.
				lastLengthTime = x;
				it.NextPoint();
			}
		}

		public override void AdvanceTime(long timeRef)
		{
			UpdatePaused(timeRef);
			UpdateSegments(timeRef);
			if (isPaused)
				return;
			// Length and caches are brought up to timeRef before the span and reference are
			// updated from them.
			ReadLength(timeRef);
			UpdateLengthBasedData();
			UpdateDynamicRange(timeRef);
			SegmentedScaleLength scale = LengthScale;
			XLengthSegment last = LastSegment as XLengthSegment;
			// No length read yet: the scale is not moved.
			if (scale == null || last == null)
				return;
			scale.UpdateLastPosition(timeRef);
			int ret;
			if (config.Scrolling)
				ret = scale.SetReference(this, last.End, last.EndVal);
			else if (last.EndVal > scale.ReferenceLength || !last.Contains(scale.Reference))
				// Page mode: a whole span further when the length reaches the end of the axis.
				ret = scale.SetReference(this, last.End, last.EndVal + scale.SpanSoll) == 0 ? 0 : -PixelRange;
			else
			{
				// Within the page the time reference only moves forward and the visible graphs are
				// redrawn.
				scale.UpdateTimeReference(Math.Max(scale.Reference, last.End));
				ret = 0;
				foreach (Graph gr in graphs)
					if (gr.Visible)
						gr.UpdateContent(-1);
			}
			UpdateView(timeRef, ret);
		}

		protected override void SetSpan(double value)
		{
			foreach (Scale s in scaleStack)
			{
				SegmentedScaleLength sl = s as SegmentedScaleLength;
				if (sl != null)
					sl.SpanSoll = value;
			}
			SegmentedScaleLength m = manualScale as SegmentedScaleLength;
			if (m != null)
				m.SpanSoll = value;
		}
		#endregion

		#region Length based data
		private static CachedXYData CreateCache(ChannelRef channel)
		{
			// Text channels get text caches; the traversing vector type is tested before the
			// general vector case; dynamic colour or width needs styled samples; everything else a
			// plain cache.
			if (channel.IsText)
				return new CachedXTextColorData();
			VectorChannelRef vector = channel as VectorChannelRef;
			// A traversing vector fills the zones of its cache itself while it advances.
			if (channel is Traverse.LengthBased.TraverseVectorChannelRefLength)
				return new Traverse.LengthBased.CachedXYTraverseVectorData(vector.GetDimension());
			if (vector != null)
				return new CachedXYVectorData(vector.GetDimension());
			if (channel.IsUsingDynamicColor || channel.IsUsingDynamicWidth)
				return new CachedXYStyledData();
			return new CachedXYData();
		}

		/// <summary>Brings the cache of every channel up to the end of the newest segment.</summary>
		private void UpdateLengthBasedData()
		{
			// Only the newest segment is filled; caches of older segments are not updated again.
			XSegment segment = LastSegment;
			if (segment == null)
				return;
			IChannelData xData = GetLengthData();
			TimeRange range = new TimeRange(segment.Begin, segment.End);
			foreach (Graph g in graphs)
				foreach (YAxis y in g.yAxises)
					foreach (ChannelRef c in y.channelRefs)
					{
						LinkedList<CachedXYData> list;
						if (!lengthBasedData.TryGetValue(c, out list))
						{
							list = new LinkedList<CachedXYData>();
							lengthBasedData[c] = list;
						}
						CachedXYData data = list.Last != null ? list.Last.Value : null;
						XSegment dataSegment;
						// A channel gets a new cache when it has none or its newest cache belongs
						// to an older segment.
						if (data == null || !dataSegments.TryGetValue(data, out dataSegment) || dataSegment != segment)
						{
							data = CreateCache(c);
							list.AddLast(data);
							dataSegments[data] = segment;
							// Caches of segments no longer in the buffer are dropped.
							while (list.Count > MaxSegments)
							{
								dataSegments.Remove(list.First.Value);
								list.RemoveFirst();
							}
						}
						data.UpdateData(range, xData, c);
					}
		}

		public CachedXYData GetLengthBasedChannelData(ChannelRef channel, long timestamp)
		{
			LinkedList<CachedXYData> list;
			if (!lengthBasedData.TryGetValue(channel, out list))
				return null;
			// Searched newest first; the first cache whose time span holds the timestamp is
			// returned.
			for (LinkedListNode<CachedXYData> n = list.Last; n != null; n = n.Previous)
				if (timestamp >= n.Value.BeginTime && timestamp <= n.Value.EndTime)
					return n.Value;
			return null;
		}

		public LinkedList<CachedXYData> GetAllLengthBasedChannelData(ChannelRef channel)
		{
			LinkedList<CachedXYData> list;
			return lengthBasedData.TryGetValue(channel, out list) ? list : null;
		}

		public void RemoveLengthBasedData(ChannelRef channel)
		{
			LinkedList<CachedXYData> list;
			if (!lengthBasedData.TryGetValue(channel, out list))
				return;
			// The segment entries of the channel's caches are removed along with the caches.
			foreach (CachedXYData d in list)
				dataSegments.Remove(d);
			lengthBasedData.Remove(channel);
		}
		#endregion

		#region Configuration
		public override void ApplyConfiguration(PrefPlrXAxis newConfig)
		{
			string oldLength = lengthChannel?.Id;
			// A changed length channel id unregisters the old channel; the same id keeps channel
			// and recording.
			if (lengthChannel != null && oldLength != newConfig.LengthChannelId)
			{
				ChannelRef.UnregisterData(oldLength, Manager.DataProvider);
				lengthChannel = null;
			}
			if (lengthChannel == null && !string.IsNullOrEmpty(newConfig.LengthChannelId) && newConfig.LengthChannelId != Util.InvalidId)
			{
				lengthChannel = ChannelRef.RegisterData(newConfig.LengthChannelId, Manager.DataProvider);
				// A new length channel starts the recording afresh.
				segmentBuffer.Reset();
				lengthBasedData.Clear();
				dataSegments.Clear();
				lastLengthTime = 0;
			}
			// The base then sets up the pause channel, range value and span.
			base.ApplyConfiguration(newConfig);
		}

		public override void UpdateConfiguration()
		{
			SegmentedScaleLength s = Unzoomed as SegmentedScaleLength;
			// A span driven by a range channel is not written back as the default length.
			if (s != null && !config.LengthRange.UseChannel)
				config.LengthRange.DefaultValue = s.SpanSoll;
		}

		public override void GetAllChannels(List<string> channels)
		{
			base.GetAllChannels(channels);
			if (lengthChannel != null)
				channels.Add(lengthChannel.Id);
		}

		public override void OnRemove()
		{
			if (lengthChannel != null && Manager != null)
			{
				// The length channel is released first; the base then releases the range and pause
				// channels.
				ChannelRef.UnregisterData(lengthChannel.Id, Manager.DataProvider);
				lengthChannel = null;
			}
			base.OnRemove();
		}
		#endregion
	}
}
