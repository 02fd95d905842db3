/*
 * Provides an X axis scaled in length units instead of time. It converts between pixels, lengths
 * and timestamps by moving each valid length channel's iterator to the nearest sample, and
 * reserves a fixed-width pixel strip at every gap position the channels report. Gaps and product
 * ranges are kept per channel id, then merged into sorted lists; a change to them recomputes the
 * scaling factors and the gap pixel positions. AdvanceChannels drives live updates: it maps the
 * time reference to a length, moves the zoomed and manual scales by scroll mode, refreshes channel
 * gaps, and then repaints. An optional pause channel can stop span and manual-scale updates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.Linq;

using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;

using qualelia.Utility;
using qualelia.Client.Data;

using qualelia.View.GraphMan.Utility;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
	using TimeRange = qualelia.Client.Data.TimeRange;
internal class HdLengthAxis : XAxis, IHdAxis, IZoomButtonAxis
{
	public HdLengthAxis(HdGraphManager manager, HdLengthScale scale)
		: base(manager, scale)
	{
		gaps = new List<long>();
		gapsPx = new List<double>();

		dictGaps = new Dictionary<string, List<long>>();

		productRanges = new List<ProductRangeInfo>();
		dictProductRanges = new Dictionary<string, List<ProductRangeInfo>>();

		unit = Preferences.HdAxis.LengthUnit;
		scrollMode = Preferences.HdAxis.ScrollMode;
		lengthIncrement = Preferences.HdAxis.LengthIncrement;
		gapWidthPx = Preferences.HdAxis.LengthGapPx;

		// Uses a clone of the preference's button options rather than the preference object
		// itself.
		zoomButtonOptions = Preferences.HdAxis.LengthButtonOptions.Clone();

		isPaused = false;
		pauseChannel = null;
		usePauseChannel = false;

		spanValue = new DynamicValue();
		// The span preference is divided by 1000 here, and CurrentValue is multiplied by 1000
		// wherever a span is set on a scale, so a preference of 5000 gives 5.0 and then a span of
		// 5000.
		spanConfig = new PrefDynamicValue(Preferences.HdAxis.LengthSpan / 1000.0);
		spanValue.ApplyConfiguration(spanConfig, -1, manager.DataProvider);
	}

	public override XAxis Clone()
	{
		// The object initializer goes through the SpanConfig setter, which already clones and
		// applies the span; ApplySpanConfig is then called once more on the copy.
		var newAx = new HdLengthAxis(Manager as HdGraphManager, ZoomedLengthScale)
		{
			ZoomButtonOptions = ZoomButtonOptions.Clone(),
			SpanConfig = SpanConfig.Clone()
		};
			
		newAx.ApplySpanConfig();
		return newAx;
	}

	#region Flipped/Offset

	/// <summary>
	/// Flipped layouts run pixels against increasing length, which is why UpdateScalingFactors
	/// makes scaleGain negative and the gap code compares in the opposite direction.
	/// </summary>
	public bool Flipped
	{
		get { return Manager.LayoutType == LayoutType.RightToLeft || Manager.LayoutType == LayoutType.TopToBottom; }
	}

	/// <summary>
	/// Only flipped layouts shift pixels, by the x-axis graph's bar rectangle width or height; the
	/// result is 0 when not flipped or when there is no x-axis graph.
	/// </summary>
	private int BarOffset
	{
		get
		{
			if (!Flipped) return 0;

			var xgraph = GetXAxisGraph();
			if (xgraph == null) return 0;

			switch (Manager.LayoutType)
			{
				case LayoutType.RightToLeft:
				case LayoutType.LeftToRight:
					return xgraph.rectBars.Width;
				case LayoutType.BottomToTop:
				case LayoutType.TopToBottom:
					return xgraph.rectBars.Height;
			}

			return 0;
		}
	}

	#endregion Flipped/Offset

	#region Zoom

	private HdLengthScale ManualLengthScale { get { return manualScale as HdLengthScale; } }

	public HdLengthScale ZoomedLengthScale { get { return ZoomedScale as HdLengthScale; } }

	private HdLengthScale UnzoomedLengthScale { get { return Unzoomed as HdLengthScale; } }

	#endregion

	#region Properties

	string unit;
	
	public string Unit
	{
		get { return unit; }
		set { unit = value; }
	}

	PlrLengthScrollMode scrollMode;
	
	public PlrLengthScrollMode ScrollMode
	{
		get { return scrollMode; }
		set { scrollMode = value; }
	}

	double lengthIncrement;
	public double LengthIncrement
	{
		get { return lengthIncrement; }
		set { lengthIncrement = value; }
	}

	/// <summary>
	/// Accepts an id only if its type is a length type and some current length channel shares its
	/// store and location; any exception during the lookup yields false.
	/// </summary>
	public bool AllowChannelId(string id)
	{
		if (!HdChannelTypeEnum.IsLength(HdId.GetType(id))) return false;
		string store = HdId.GetStoreName(id);
		string location = HdId.GetLocationName(id);
		try
		{
			var chans = ((HdGraphManager)Manager).GetHdChannels(false, true);
			foreach (var chan in chans)
			{
				if (chan is HdLengthChannel
					&& store == HdId.GetStoreName(chan.Id)
					&& location == HdId.GetLocationName(chan.Id))
					return true;
			}
		}
		catch { }
		return false;
	}

	private int gapWidthPx;
	
	public int GapWidthPx
	{
		get { return gapWidthPx; }
		set { gapWidthPx = value; }
	}

	List<long> gaps;

	public List<long> Gaps
	{
		get { return gaps; }
	}

	List<double> gapsPx;

	/// <summary>
	/// Pixels left for data after each gap takes gapWidthPx, e.g. 1000 px with 3 gaps of 10 px
	/// leaves 970.
	/// </summary>
	private int GaplessPixelRange
	{
		get { return PixelRange - gaps.Count*gapWidthPx; }
	}

	Dictionary<string, List<long>> dictGaps;

	List<ProductRangeInfo> productRanges;

	public List<ProductRangeInfo> ProductRanges
	{
		get { return productRanges; }
	}

	Dictionary<string, List<ProductRangeInfo>> dictProductRanges;

	/// <summary>
	/// Relies on gaps being sorted ascending (UpdateGaps sorts them) and counts every gap at or
	/// before stamp; with gaps [100,500] and width 10, stamp 300 gives 10 and stamp 500 gives 20,
	/// negated when flipped.
	/// </summary>
	int GapOffsetAtLength(long stamp)
	{
		int res = 0;
		for (int i = 0; i < gaps.Count && gaps[i] <= stamp; i++)
			res += gapWidthPx;
		if (Flipped) res = -res;
		return res;
	}

	/// <summary>
	/// Pixel counterpart of GapOffsetAtLength over gapsPx; when flipped, gap pixels decrease with
	/// length, so it counts those at or right of the pixel and subtracts.
	/// </summary>
	int GapOffsetAtPixel(double pixel)
	{
		int res = 0;
		if (Flipped)
		{
			for (int i = 0; i < gapsPx.Count && gapsPx[i] >= pixel; i++)
				res -= gapWidthPx;
		}
		else
		{
			for (int i = 0; i < gapsPx.Count && gapsPx[i] <= pixel; i++)
				res += gapWidthPx;
		}
		return res;
	}

	/// <summary>
	/// Removes every gap strip from the clip of each graph; the strip ends at the gap pixel
	/// normally and starts there when flipped, spanning the full inner height for horizontal
	/// layouts and the full width otherwise.
	/// </summary>
	public void ExcludeClip(Graphics gfx)
	{
		foreach (float gap in gapsPx)
		{
			float g = (float)(Flipped ? gap : gap - gapWidthPx);
			foreach (Graph graph in graphs)
			{
				RectangleF rect;
				if (Manager.LayoutType == LayoutType.RightToLeft
				|| Manager.LayoutType == LayoutType.LeftToRight)
					rect = new RectangleF(g, 0, gapWidthPx - 1, graph.rectInner.Height);
				else
					rect = new RectangleF(0, g, graph.rectInner.Width, gapWidthPx - 1);
				gfx.ExcludeClip(new Region(rect));
			}
		}
	}

	/// <summary>
	/// Linear map (stamp - Start) * scaleGain + scaleOffset, plus bar offset and gaps; with Start
	/// 0, gain 0.5, offset 0, gap width 10 and gaps [100], stamp 200 maps to 100 + 10 = 110.
	/// </summary>
	public float LengthToPixel(long stamp, HdLengthScale scale = null, bool useBarOffset = true)
	{
		if (scale == null) scale = ZoomedLengthScale;
		float res = (float)((((stamp - scale.Start) * scaleGain) + scaleOffset));
		if (useBarOffset) res += BarOffset;
		int gap = GapOffsetAtLength(stamp);
		res += gap;
		return res;
	}

	/// <summary>
	/// A pixel inside a gap strip snaps to the strip's data-side edge: unflipped, with gap pixel
	/// 110 and width 10, pixel 105 returns 100; a pixel outside every strip is only truncated.
	/// </summary>
	public int ShiftPixelInGap(double pixel)
	{
		int index;
		if (Flipped)
		{
			index = gapsPx.FindIndex(gapPx => gapPx + gapWidthPx >= pixel && gapPx < pixel);
		}
		else
		{
			index = gapsPx.FindIndex(gapPx => gapPx - gapWidthPx <= pixel && gapPx > pixel);
		}
		if (index >= 0)
			return (int)gapsPx[index] + (Flipped ? gapWidthPx : -gapWidthPx);
		else
			return (int)pixel;
	}

	/// <summary>
	/// Inverse of LengthToPixel: snap out of gaps, remove gap and bar offsets, undo the linear map;
	/// pixel 110 in the LengthToPixel example loses 10 for the gap and gives 100 / 0.5 = 200.
	/// </summary>
	private long PixelToLength(double px, bool useBarOffset = true)
	{
		px = ShiftPixelInGap(px);
		int gap = GapOffsetAtPixel(px);
		px -= gap;
		if (useBarOffset) px -= BarOffset;
		return ZoomedLengthScale.Start + (long)((px - scaleOffset) / scaleGain);
	}

	/// <summary>
	/// Moves each valid length channel's iterator to the length and keeps the timestamp of the
	/// channel that landed closest; with exact, a candidate counts only when its distance is below
	/// that iterator's Lengthbase. Negative input becomes 0, and -1 means no channel matched.
	/// </summary>
	long LengthToTime(long lStamp, bool exact)
	{
		if (lStamp < 0) lStamp = 0;

		long bestTime = -1;
		long bestLength = long.MaxValue;

		var chans = ((HdGraphManager)Manager).GetHdChannels(false, true);
		foreach (HdChannel chan in chans)
		{

			var hdChan = chan as HdLengthChannel;

			if (hdChan == null || !hdChan.Valid)
				continue;

			IHdLengthIterator hdIter = hdChan.HdLengthData.HdLengthIterator;

			if (hdIter != null)
			{
				hdIter.GotoL((long)lStamp);
				if (Math.Abs(hdIter.L - lStamp) < Math.Abs(bestLength - lStamp))
				{
					bool use = !exact;
					if (exact)
					{
						if (Math.Abs(hdIter.L - lStamp) < hdIter.Lengthbase)
						{
							use = true;
						}
					}
					if (use)
					{
						bestLength = hdIter.L;
						bestTime = hdIter.X;
					}
				}
			}
		}

		return bestTime;
	}

	/// <summary>
	/// Reverse lookup from time to length; channels whose data share a Lengthbase already tried are
	/// skipped, so each Lengthbase value is queried once. Returns -1 when no valid channel exists.
	/// </summary>
	public long TimeToLength(long xStamp)
	{
		if (xStamp < 0) xStamp = 0;

		long bestLength = -1;
		long bestTime = long.MaxValue;
		var checkedInstances = new HashSet<int>();

		var chans = ((HdGraphManager)Manager).GetHdChannels(false, true);
		foreach (HdChannel chan in chans)
		{

			var hdChan = chan as HdLengthChannel;

			if (hdChan == null || !hdChan.Valid)
				continue;

			if (!checkedInstances.Add(hdChan.HdLengthData.Lengthbase))
				continue;

			IHdLengthIterator hdIter = hdChan.HdLengthData.HdLengthIterator;

			if (hdIter != null)
			{
				hdIter.GotoX(xStamp);
				if (Math.Abs(hdIter.X - xStamp) < Math.Abs(bestTime - xStamp))
				{
					bestLength = hdIter.L;
					bestTime = hdIter.X;
				}
			}
		}

		return bestLength;
	}

	#endregion

	#region Properties

	#region IAxis Members

	public override Type GetPropertiesControlType()
	{
		return typeof(XAxisPropertiesTab);
	}

	AxisZoomButtonOptions zoomButtonOptions;

	public AxisZoomButtonOptions ZoomButtonOptions
	{
		get { return zoomButtonOptions; }
		set { zoomButtonOptions = value; }
	}

	/// <summary>
	/// Stops at the first channel with both names non-empty; if none qualifies, the outputs hold
	/// whatever the last non-null channel gave, or null when there are no channels.
	/// </summary>
	public void GetChannelStoreLocation(out string store, out string location)
	{
		store = null;
		location = null;
		var chans = ((HdGraphManager)Manager).GetHdChannels(false, true);
		foreach (var chan in chans)
		{
			if (chan == null) continue;
			store = HdId.GetStoreName(chan.Id);
			location = HdId.GetLocationName(chan.Id);
			if (!string.IsNullOrEmpty(store) && !string.IsNullOrEmpty(location))
				return;
		}
	}

	#endregion IAxis Members

	public override ZoomPosition GetZoomPosition()
	{
		if (!Manager.Realtime) return ZoomPosition.Center;

		return ZoomPosition.Max;
	}

	public override void GetScalingFactors(out double gain, out double offset)
	{
		gain = scaleGain;
		offset = scaleOffset;
	}

	public override double ScaleToPixel(double val)
	{
		return LengthToPixel((long)val, null, true);
	}

	public override double PixelToScale(double val)
	{
		return PixelToLength(val, true);
	}

	public override AxisType AxisType { get { return AxisType.HdLength; } }

	public long XLength
	{
		get { return ZoomedLengthScale.Start; }
	}

	public long YLength
	{
		get { return ZoomedLengthScale.Stop; }
	}

	/// <summary>
	/// When no channel can map the start length, a value near the largest ticks is returned, so
	/// with YTicks' matching fallback the Range is inverted and TimestampToScalePosition rejects
	/// every timestamp.
	/// </summary>
	public override long XTicks {
		get {
			long timeStamp = LengthToTime(ZoomedLengthScale.Start, false);
			if (timeStamp < 0)
				return DateTime.MaxValue.Ticks - 1;
			return timeStamp;
		}
	}

	public override long YTicks {
		get {
			long timeStamp = LengthToTime(ZoomedLengthScale.Stop, false);
			if (timeStamp < 0)
				return DateTime.MinValue.Ticks + 1;
			return timeStamp;
		}
	}

	public override TimeRange Range {
		get { return new TimeRange(XTicks, YTicks); }
	}

	public override long LastPosition {
		get { return YTicks; }
	}

	/// <summary>
	/// Each gap pixel is computed through LengthToPixel, so it already includes the offsets of that
	/// gap and all earlier ones; it must be rerun whenever gaps or scaling change.
	/// </summary>
	void UpdateGapsPx()
	{
		gapsPx.Clear();
		for (int i = 0; i < gaps.Count; i++)
			gapsPx.Add(LengthToPixel(gaps[i], null, true));
	}

	/// <summary>
	/// With 970 gapless pixels and a span of 1940 the gain is 0.5; when flipped, negating the gain
	/// and setting offset to PixelRange maps Start to the far edge.
	/// </summary>
	protected override void UpdateScalingFactors()
	{
		scaleOffset = 0;
		scaleGain = (double)GaplessPixelRange / ZoomedLengthScale.Span;
		if (Flipped)
		{
			scaleGain = -scaleGain;
			scaleOffset = PixelRange;
		}
		UpdateGapsPx();
	}

	#region times = pixels

	public override double TimestampToPixel(long val)
	{
		long length = TimeToLength(val);
		return LengthToPixel(length, null, true);
	}

	public override long PixelToTimestamp(double val)
	{
		long length = PixelToLength(val, true);
		return LengthToTime(length, false);
	}

	/// <summary>
	/// Pixel -2 means the current length reference and -1 means long.MinValue, which LengthToTime
	/// clamps to 0; the time lookup is exact, and no match gives timestamp 0.
	/// </summary>
	public override void PixelToScalePosition(int pixel, out long timestamp, out double scalePos)
	{
		long length;
		switch (pixel)
		{
			case -2: length = lengthRef; break;
			case -1: length = long.MinValue; break;
			default: length = PixelToLength(pixel); break;
		}

		timestamp = LengthToTime(length, true);
		if (timestamp < 0) timestamp = 0;
		scalePos = length - ZoomedLengthScale.Start;
	}

	public override double TimestampToScalePosition(long timestamp)
	{
		if (timestamp < XTicks || timestamp > YTicks) return double.NegativeInfinity;
		long length = TimeToLength(timestamp);
		return (length - ZoomedLengthScale.Start);
	}

	#endregion

	#endregion

	/// <summary>
	/// Refreshes every channel's gaps and product ranges for the current scale before the base
	/// change handling.
	/// </summary>
	public override void OnChange()
	{
		var chans = ((HdGraphManager)Manager).GetHdChannels(false, true);
		foreach (HdChannel chan in chans)
		{
			OnChannelDataUpdated(chan);
		}

		base.OnChange();
	}

	#region HdLengthAxis_spanstuff

	PrefDynamicValue spanConfig;

	public PrefDynamicValue SpanConfig
	{
		get { return spanConfig; }
		// Stores a clone of the assigned config and applies it at once, so later edits to the
		// caller's object have no effect here.
		set
		{
			spanConfig = value.Clone();
			ApplySpanConfig();
		}
	}

	/// <summary>
	/// Evaluates the span at LastPosition, sets it on the zoomed scale keeping the center, makes
	/// that the unzoomed scale, and repeats on the manual scale; OnChange runs only if the dynamic
	/// value reported a change or either span moved.
	/// </summary>
	void ApplySpanConfig()
	{
		bool r1 = spanValue.ApplyConfiguration(spanConfig, LastPosition, Manager.DataProvider);

		long span = (long)(spanValue.CurrentValue * 1000);
		long oldSpan = ZoomedLengthScale.Span;
		ZoomedLengthScale.SetSpan(span, HdLengthAlign.MaintainCenter);

		bool fit = r1 || !(ZoomedLengthScale.Span == oldSpan);
		Unzoomed = ZoomedScale;

		oldSpan = ManualLengthScale.Span;
		ManualLengthScale.SetSpan(span, HdLengthAlign.MaintainCenter);
		fit = fit || !(ManualLengthScale.Span == oldSpan);

		if (fit)
			OnChange();
	}

	DynamicValue spanValue;

	#endregion

	#region HdLengthAxis_pauseChannel

	bool isPaused;

	bool usePauseChannel;

	public bool UsePauseChannel
	{
		get { return usePauseChannel; }
		set { usePauseChannel = value; }
	}

	long prevRefUnpaused;

	public long PrevRefUnpaused
	{
		get { return prevRefUnpaused; }
		set { prevRefUnpaused = value; }
	}

	IChannelInfo2 pauseChannel;

	public IChannelInfo2 PauseChannel { get { return pauseChannel; } }

	public string PauseChannelId
	{
		get
		{
			return pauseChannel != null ? pauseChannel.Id : Util.InvalidId;
		}

		set
		{
			// Acts only on a different id: unregisters the old channel before registering the new
			// one, and an empty or invalid id just clears it.
			if (pauseChannel == null || pauseChannel.Id != value)
			{
				if (pauseChannel != null)
					ChannelRef.UnregisterData(pauseChannel.Id, Manager.DataProvider);
				if (string.IsNullOrEmpty(value) || value == Util.InvalidId)
					pauseChannel = null;
				else
					pauseChannel = ChannelRef.RegisterData(value, Manager.DataProvider);
			}
		}
	}



	/// <summary>
	/// Paused only when the feature is on, data exists and the value at timeRef is nonzero; a NaN
	/// value keeps the previous state, and every unpaused call records timeRef in prevRefUnpaused.
	/// </summary>
	protected void UpdatePaused(long timeRef)
	{
		if (!usePauseChannel || pauseChannel?.Data == null)
			isPaused = false;
		else
		{
			double trigValue = pauseChannel.Data.GetDouble(timeRef);
			if (!double.IsNaN(trigValue))
				isPaused = trigValue == 0 ? false : true;
		}
		if (!isPaused)
			prevRefUnpaused = timeRef;
	}

	public bool IsPaused()
	{
		return isPaused;
	}

	#endregion HdLengthAxis_pauseChannel

	#region Gaps

	private HashSet<long> tempGaps = new HashSet<long>();

	private HashSet<ProductRangeInfo> tempProductRanges = new HashSet<ProductRangeInfo>();

	/// <summary>
	/// Merges all per-channel gap lists through a set, so a gap reported by two channels counts
	/// once, then sorts them as GapOffsetAtLength requires.
	/// </summary>
	private void UpdateGaps()
	{
		gaps.Clear();
		tempGaps.Clear();
		foreach (var chanKeyVal in dictGaps)
		{
			foreach (long gapPos in chanKeyVal.Value)
			{
				tempGaps.Add(gapPos);
			}
		}
		gaps.AddRange(tempGaps);
		gaps.Sort();
	}

	/// <summary>
	/// Duplicates are dropped using ProductRangeInfo's own equality, and the result is ordered by
	/// Start.
	/// </summary>
	private void UpdateProductRanges()
	{
		productRanges.Clear();
		tempProductRanges.Clear();
		foreach (var chanKeyVal in dictProductRanges)
		{
			foreach (var prodRange in chanKeyVal.Value)
			{
				tempProductRanges.Add(prodRange);
			}
		}
		productRanges.AddRange(tempProductRanges);
		productRanges.Sort((a, b) => a.Start.CompareTo(b.Start));
	}


	#endregion

	#region Updating

	/// <summary>
	/// True when counts differ or any aligned pair compares nonzero; for product ranges the
	/// comparer looks only at Start, so ranges differing only in other fields count as unchanged.
	/// </summary>
	private static bool ListChanged<T>(List<T> first, List<T> second, Comparison<T> comparer) where T:struct
	{
		bool result = false;
		if (first.Count == second.Count)
		{
			for (int i = 0; i < first.Count; i++)
			{
				if (comparer.Invoke(first[i], second[i]) != 0)
				{
					result = true;
					break;
				}
			}
		}
		else
			result = true;
		return result;
	}

	/// <summary>
	/// Scratch lists refilled for each channel; after a change they are swapped with the channel's
	/// stored lists instead of being copied.
	/// </summary>
	private List<long> newGaps = new List<long>();

	private List<ProductRangeInfo> newProductRanges = new List<ProductRangeInfo>();

	/// <summary>
	/// Keeps stored gaps and product ranges only for channels still present, then rebuilds the
	/// merged lists; scaling factors are not recomputed here.
	/// </summary>
	public void OnChannelsUpdated(List<HdChannel> chans)
	{
		var newDictGaps = new Dictionary<string, List<long>>();
		foreach (var chanKeyVal in dictGaps)
		{
			if (chans.Exists(ch => ch.Id == chanKeyVal.Key))
			{
				newDictGaps.Add(chanKeyVal.Key, chanKeyVal.Value);
			}
		}
		dictGaps = newDictGaps;
		UpdateGaps();
		var newDictProdRanges = new Dictionary<string, List<ProductRangeInfo>>();
		foreach (var chanKeyVal in dictProductRanges)
		{
			if (chans.Exists(ch => ch.Id == chanKeyVal.Key))
			{
				newDictProdRanges.Add(chanKeyVal.Key, chanKeyVal.Value);
			}
		}
		dictProductRanges = newDictProdRanges;
		UpdateProductRanges();
	}

	/// <summary>
	/// Collects the channel's gaps and product ranges between the scale's start and stop; a channel
	/// with no stored entry always counts as changed. Non-length channels return false before span
	/// validation.
	/// </summary>
	public bool OnChannelDataUpdated(HdChannel chan)
	{
		bool result = false;
		if (!(chan is HdLengthChannel))
			return false;
		newGaps.Clear();
		newProductRanges.Clear();
		if (chan.HdData?.HdIterator != null)
		{
			IHdLengthIterator hdIt = chan.HdData.HdIterator as IHdLengthIterator;
			if (hdIt != null)
			{
				hdIt.AddGapsL(newGaps, XLength, YLength);
				hdIt.AddProductRangesL(newProductRanges, XLength, YLength);
			}
		}
		bool listGapChanged = true;
		bool listPrRangeChanged = true;
		List<long> gapList;
		if (dictGaps.TryGetValue(chan.Id, out gapList))
		{
			listGapChanged = ListChanged(gapList, newGaps, (a,b) => a.CompareTo(b));
		}
		else
			gapList = new List<long>();
		List<ProductRangeInfo> prRangeList;
		if (dictProductRanges.TryGetValue(chan.Id, out prRangeList))
		{
			listPrRangeChanged = ListChanged(prRangeList, newProductRanges, (a, b) => a.Start.CompareTo(b.Start));
		}
		else
			prRangeList = new List<ProductRangeInfo>();

		if (listGapChanged | listPrRangeChanged)
		{
			// The new lists go into the dictionaries and the old ones, or fresh empty lists,
			// become scratch, so the dictionaries never share a list with the scratch fields.
			dictGaps[chan.Id] = newGaps;
			newGaps = gapList;
			dictProductRanges[chan.Id] = newProductRanges;
			newProductRanges = prRangeList;
			UpdateGaps();
			UpdateProductRanges();
			// Recomputed after the merge because the gap count changes the gapless pixel range and
			// the gap pixel positions.
			UpdateScalingFactors();
			result = true;
		}


		ValidateSpan();

		return result;
	}

	/// <summary>
	/// Passes the smallest and largest Lengthbase of all length channels to the zoomed scale,
	/// keeping the center in realtime and rounding otherwise; with no length channels nothing
	/// happens.
	/// </summary>
	void ValidateSpan()
	{
		int lengthMin = int.MaxValue;
		int lengthMax = int.MinValue;

		var chans = ((HdGraphManager)Manager).GetHdChannels(false, true);
		foreach (var chan in chans)
		{
			var hdChan = chan as HdLengthChannel;
			if (hdChan != null)
			{
				lengthMin = Math.Min(lengthMin, hdChan.Lengthbase);
				lengthMax = Math.Max(lengthMax, hdChan.Lengthbase);
			}
		}
		if (lengthMin != int.MaxValue && lengthMax != int.MinValue)
		{
			if (ZoomedLengthScale.ValidateSpan(lengthMin, lengthMax, Manager.Realtime ? HdLengthAlign.MaintainCenter : HdLengthAlign.RoundToClosest))
			{
				OnChange();
			}
		}
	}

	/// <summary>
	/// Scrolling repaints when deltaPixels is nonzero, otherwise when the pixel range is non-empty;
	/// the multiple-scan call passes -1 so it always takes the repaint path.
	/// </summary>
	void AdvancePaint(long timeRef, int deltaPixels, int pixelStart, int pixelStop, bool scrolling)
	{
		if (scrolling ? deltaPixels != 0 : pixelStart != pixelStop)
		{
			Graphics gfx;

			// update layout
			gfx = ((Control)Manager).CreateGraphics();
			layout.OnLayout(gfx, ZoomedScale);
			gfx.Dispose();


			// paint
			foreach (var graph in graphs)
			{
				if (graph.Visible)
				{
					if (scrolling) graph.UpdateContent(deltaPixels);
					else graph.UpdateRange(pixelStart, pixelStop);
				}
			}
			foreach (AxisControl ctrl in controls) ctrl.Invalidate();

			UpdateDynamicScales(timeRef, false, false);

		}
		else
		{
			// Nothing moved, so only autoscaling and signal bars are refreshed.
			if (CheckIfAutoscaleRequired())
				UpdateDynamicScales(timeRef, true, false);
			if (Manager.Config.ShowSignalBars)
			{
				foreach (var graph in graphs)
				{
					if (graph.Visible) graph.UpdateSignalBars();
				}
			}
		}
	}

	public bool IsScrolling() { return Manager.Realtime && scrolling; }

	public long LengthReference
	{
		// A reference that is not positive reads as long.MaxValue.
		get { return lengthRef > 0 ? lengthRef : long.MaxValue; }
	}

	public void AdvanceChannels(long timeRef)
	{
		if (layout == null) return;

		int currentGaps = gaps.Count;
		long prevGapPos = (gaps.Count > 0) ? gaps[gaps.Count - 1] : -1;
		lengthRef = TimeToLength(timeRef);
		// Truncates the length to a whole pixel step: with gain 0.5, length 203 gives 101 pixels
		// and then 202.
		lengthRef = (long)((long)(lengthRef * scaleGain) / scaleGain);

		// Without an exact sample near the rounded length the call returns before prevLengthRef is
		// updated.
		timeRef = LengthToTime(lengthRef, true);
		if (timeRef < 0) return;

		scrolling = false;
		bool change = false;

		bool multipleScans = false;

		// A reference moving backward is treated as multiple scans and held at the previous value,
		// so the scale never moves back.
		if (lengthRef < prevLengthRef)
		{
			multipleScans = true;
			lengthRef = prevLengthRef;
		}
		
		// Scroll always advances; the other modes act only once the reference passes Stop.
		// FixedClear jumps so the new window starts at the old Stop; FixedIncrease doubles the
		// span; FixedIncrement adds lengthIncrement * 1000. With more than one gap, both growing
		// modes advance instead and reset to the configured span.
		if (scrollMode == PlrLengthScrollMode.Scroll)
		{
			scrolling = true;
			ZoomedLengthScale.Advance(lengthRef);
			ManualLengthScale.Advance(lengthRef);
		}
		else if (lengthRef > ZoomedLengthScale.Stop)
		{
			if (scrollMode == PlrLengthScrollMode.FixedScroll)
			{
				scrolling = true;
				ZoomedLengthScale.Advance(lengthRef);
				ManualLengthScale.Advance(lengthRef);
			}
			else if (scrollMode == PlrLengthScrollMode.FixedClear)
			{
				multipleScans = true;
				ZoomedLengthScale.Goto(ZoomedLengthScale.Stop, HdLengthAlign.MaintainLeft);
				ManualLengthScale.Goto(ManualLengthScale.Stop, HdLengthAlign.MaintainLeft);
			}
			else if (scrollMode == PlrLengthScrollMode.FixedIncrease)
			{
				change = true;
				if (currentGaps > 1)
				{
					long centerspan = (long)(spanValue.CurrentValue * 1000);
					ZoomedLengthScale.Advance(lengthRef);
					ManualLengthScale.Advance(lengthRef);
					ZoomedLengthScale.SetSpan(centerspan, HdLengthAlign.MaintainCenter);
					ManualLengthScale.SetSpan(centerspan, HdLengthAlign.MaintainCenter);
				}
				else
				{
					long span = ZoomedLengthScale.Span * 2;
					ZoomedLengthScale.SetSpan(span, HdLengthAlign.MaintainLeft);
					ManualLengthScale.SetSpan(span, HdLengthAlign.MaintainLeft);
				}
			}
			else if (scrollMode == PlrLengthScrollMode.FixedIncrement)
			{
				change = true;
				if (currentGaps > 1)
				{
					long centerspan = (long)(spanValue.CurrentValue * 1000);
					ZoomedLengthScale.Advance(lengthRef);
					ManualLengthScale.Advance(lengthRef);
					ZoomedLengthScale.SetSpan(centerspan, HdLengthAlign.MaintainCenter);
					ManualLengthScale.SetSpan(centerspan, HdLengthAlign.MaintainCenter);
				}
				else
				{
					long span = ZoomedLengthScale.Span + (long)(lengthIncrement * 1000);
					ZoomedLengthScale.SetSpan(span, HdLengthAlign.MaintainLeft);
					ManualLengthScale.SetSpan(span, HdLengthAlign.MaintainLeft);
				}
			}
		}

		// Gaps are collected between XLength and YLength, so they must be refreshed after the
		// scales have moved.
		var chans = ((HdGraphManager)Manager).GetHdChannels(false, true);
		foreach (HdChannel chan in chans)
		{
			OnChannelDataUpdated(chan);
		}

		if (currentGaps != gaps.Count)
			multipleScans = true;

		// Outside Scroll mode, a newly reported last gap restarts the window just after it with
		// the configured span, e.g. a gap at 5000 puts Start at 5001.
		if (scrollMode != PlrLengthScrollMode.Scroll && gaps.Count > 0)
		{
			long gap = gaps[gaps.Count - 1];
			if (prevGapPos != gap)
			{
				ZoomedLengthScale.Goto(gap + 1, HdLengthAlign.MaintainLeft);
				ManualLengthScale.Goto(gap + 1, HdLengthAlign.MaintainLeft);
				ZoomedLengthScale.SetSpan((long)(spanValue.CurrentValue * 1000), HdLengthAlign.MaintainLeft);
				ManualLengthScale.SetSpan((long)(spanValue.CurrentValue * 1000), HdLengthAlign.MaintainLeft);
				change = true;
			}
		}

		UpdateGapsPx();

		// A change triggers a full redraw, multiple scans trigger a full scroll repaint, and plain
		// scrolling shifts by whole pixels; the fixed modes redraw only the band between the old
		// and new reference.
		if (change)
			OnChange();
		else if (multipleScans)
		{
			prevDeltaPixels = 0;
			AdvancePaint(timeRef, -1, 0, 0, true);
		}
		else if (scrolling)
		{
			// Fractional pixels carry over: with gain 0.3, a step of 5 gives 1.5, so it moves 1 px
			// and keeps 0.5; the next step of 5 then gives 2.0, which moves 2 px.
			double scalepos = (lengthRef - prevLengthRef) * scaleGain;
			scalepos = scalepos + prevDeltaPixels;
			int deltaPixels = (int)scalepos;
			prevDeltaPixels = scalepos - deltaPixels;
			AdvancePaint(timeRef, deltaPixels, 0, 0, true);
		}
		else
		{
			int pixelStart = (int)LengthToPixel(prevLengthRef);
			int pixelStop = (int)LengthToPixel(lengthRef);
			AdvancePaint(timeRef, 0, pixelStart, pixelStop, false);
		}

		prevLengthRef = lengthRef;
	}

	public void AddLiveChannels(
		System.Collections.Generic.ICollection<HdChannel> channels)
	{
		// Adds the span's dynamic-value channel and the pause channel when each is an HdChannel.
		var c = spanValue.channel as HdChannel;
		if (c != null) channels.Add(c);

		c = pauseChannel as HdChannel;
		if (c != null) channels.Add(c);
	}

	void UpdateDynamicRange(long timeRef)
	{
		// Applies a changed dynamic span to both scales keeping their centers and redraws.
		if (spanValue.UpdateValue(timeRef))
		{
			long span = (long)(spanValue.CurrentValue * 1000);
			ManualLengthScale.SetSpan(span, HdLengthAlign.MaintainCenter);
			ZoomedLengthScale.SetSpan(span, HdLengthAlign.MaintainCenter);
			OnChange();
		}
	}

	/// <summary>
	/// The pause check runs first; while paused, neither the dynamic span nor the manual scales
	/// advance.
	/// </summary>
	public void AdvanceLiveChannels(long timeRef)
	{
		UpdatePaused(timeRef);
		if (isPaused) return;
		UpdateDynamicRange(timeRef);
		UpdateManualScales(timeRef);
	}

	double prevDeltaPixels = 0;
	long lengthRef;
	long prevLengthRef;

	bool scrolling;

	#endregion

	#region Zooming

	public ITimeScale ZoomedTimeScale
	{
		get { return Zoomed as ITimeScale; }
		set { Zoomed = value as HdLengthScale; }
	}

	/// <summary>
	/// Any pan leaves realtime. An absolute step is multiplied by 1000 and scaled to pixels, e.g.
	/// step 2 with span 10000 over 800 px gives 160 px; relative panning shifts both zoom bounds by
	/// the factor.
	/// </summary>
	public void ButtonPan(bool back, bool fast)
	{
		if (ZoomButtonOptions == null) return;

		Manager.Realtime = false;
		if (ZoomButtonOptions.IsAbsolute(fast))
		{
			int deltaPx = (int)((double)((fast ? ZoomButtonOptions.PanLargeStep : ZoomButtonOptions.PanStep) * 1000)
				/ ZoomedLengthScale.Span * PixelRange);
			if (ZoomedScale.Drag(back ? deltaPx : -deltaPx, PixelRange))
				OnChange();
		}
		else
		{
			double factor = fast ? ZoomButtonOptions.PanLargeFactor : ZoomButtonOptions.PanFactor;
			if (back) Zoomed = Zoomed.Zoom(-factor, 1 - factor);
			else Zoomed = Zoomed.Zoom(factor, 1 + factor);
		}
	}

	/// <summary>
	/// Zooming in uses the reciprocal factor. Realtime keeps the right end, so factor 2 zooming out
	/// gives bounds -1..1; otherwise it stays centered, giving -0.5..1.5.
	/// </summary>
	public void ButtonZoom(bool zoomout)
	{
		if (ZoomButtonOptions == null) return;

		double factor = ZoomButtonOptions.ZoomFactor;
		if (!zoomout)
		{
			factor = 1f / factor;
		}
		if (Manager.Realtime)
		{
			Zoomed = ZoomedLengthScale.Zoom(1 - factor, 1, ZoomPosition.Max);
		}
		else
		{
			Zoomed = ZoomedLengthScale.Zoom(0.5 * (1 - factor), 0.5 * (1 + factor), ZoomPosition.Center);
		}
	}

	#endregion Zooming

	#region XML

	/// <summary>
	/// Axis-specific settings are written first and the base settings last.
	/// </summary>
	protected override void InternalSaveToXml(XmlTextWriter xmlOut)
	{
		Util.SaveChannel(xmlOut, "PauseChannel", PauseChannelId, UsePauseChannel);
		zoomButtonOptions.WriteToXml(xmlOut, "ZoomButtonOptions");
		spanConfig.SaveToXml(xmlOut, "SpanConfig", true);
		XmlHelper.AddElement(xmlOut, "Unit", unit);
		XmlHelper.AddElement(xmlOut, "GapWidthPx", gapWidthPx);
		XmlHelper.AddElement(xmlOut, "ScrollMode", (int)scrollMode);
		XmlHelper.AddElement(xmlOut, "LengthIncrement", lengthIncrement);
		base.InternalSaveToXml(xmlOut);
	}

	protected override void InternalLoadFromXml(XmlNode axisNode, int version)
	{
		string chan = string.Empty;
		Util.LoadChannel(axisNode, "PauseChannel", ref chan, ref usePauseChannel);
		// Goes through the setter so the loaded pause channel is registered with the data
		// provider.
		PauseChannelId = chan;
		zoomButtonOptions.LoadFromXml(axisNode, "ZoomButtonOptions", version);
		spanConfig.LoadFromXml(axisNode, "SpanConfig");
		unit = XmlHelper.LoadElementString(axisNode, "Unit", unit);
		gapWidthPx = XmlHelper.LoadElementInt(axisNode, "GapWidthPx", gapWidthPx);
		scrollMode = (PlrLengthScrollMode)XmlHelper.LoadElementInt(axisNode, "ScrollMode", (int)scrollMode);
		lengthIncrement = XmlHelper.LoadElementDouble(axisNode, "LengthIncrement", lengthIncrement);

		// Applies the loaded span configuration before the base class loads its own settings.
		ApplySpanConfig();

		base.InternalLoadFromXml(axisNode, version);
	}

	#endregion

}

}
