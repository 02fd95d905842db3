/*
 * Drives a scrolling time x axis. The visible span comes from a dynamic range value, which may be
 * fixed or channel driven, in a selectable unit. A pause channel can freeze advancing. AdvanceTime
 * runs the pause check, then the dynamic range update, then the reference update. Each pixel maps
 * linearly to a timestamp in 100 ns ticks. SetScrollingMode swaps this axis for a FixedTimeAxis or
 * back, moving the graphs and settings across, and the XML load and save code round-trips the
 * range, unit, pause channel and zoom button options.
 */
using qualelia.HelperClasses;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using qualelia.Client.Data;
using qualelia.View.Utility;
using qualelia.View.GraphMan.Utility;
using qualelia.View.Dialogs.TimeConfigDlg;

namespace qualelia.View.GraphMan
{
	using TimeRange = qualelia.Client.Data.TimeRange;
	public class TimeAxis : XAxis, IHdAxis, IZoomButtonAxis
	{
		public enum RangeUnit { Seconds, Minutes, Hours, Days};
		/// <summary>
		/// Range as configured in dynamicScaleUnit; rangeValue evaluates it against time and
		/// provides CurrentValue.
		/// </summary>
		protected PrefDynamicValue rangeConfig;
		protected DynamicValue rangeValue;
		protected RangeUnit dynamicScaleUnit;
		/// <summary>
		/// Last time reference seen while not paused, updated by UpdatePaused.
		/// </summary>
		private long prevRefUnpaused;

		static double MaxSeconds = TimeSpan.FromDays(4383).TotalSeconds;
		/// <summary>
		/// Converts a value in the given unit to seconds and clamps it to [1, MaxSeconds]. For
		/// example, 2 Hours gives 7200 and 0.5 Seconds gives 1. On overflow, a negative input falls
		/// back to 1 and a positive one to MaxSeconds.
		/// </summary>
		public static double ToSeconds(double value, RangeUnit unit)
		{
			try
			{
				switch (unit)
				{
					case RangeUnit.Minutes:
						value = TimeSpan.FromMinutes(value).TotalSeconds;
						break;
					case RangeUnit.Hours:
						value = TimeSpan.FromHours(value).TotalSeconds;
						break;
					case RangeUnit.Days:
						value = TimeSpan.FromDays(value).TotalSeconds;
						break;
				}
			}
			catch (OverflowException)
			{
				value = value < 0.0 ? 1.0 : MaxSeconds;
			}
			return Math.Max(1.0, Math.Min(value, MaxSeconds));
		}
		/// <summary>
		/// Inverse of ToSeconds without clamping; only a value too large for TimeSpan is replaced,
		/// by 1 if negative or MaxSeconds otherwise.
		/// </summary>
		public static double FromSeconds(double value, RangeUnit unit)
		{
			TimeSpan span;
			try
			{
				span = TimeSpan.FromSeconds(value);
			}
			catch (OverflowException)
			{
				span = TimeSpan.FromSeconds(value < 0.0 ? 1.0 : MaxSeconds);
			}
			switch (unit)
			{
				case RangeUnit.Minutes:
					value = span.TotalMinutes;
					break;
				case RangeUnit.Hours:
					value = span.TotalHours;
					break;
				case RangeUnit.Days:
					value = span.TotalDays;
					break;
			}
			return value;
		}

		public TimeAxis(GraphManager manager, ScaleTime scale)
			: base(manager, scale)
		{
			PrefTimeAxis pref = GetPreferences();
			bShowDate = pref.ShowDate;
			dynamicScaleUnit = pref.Unit;
			bTwoDigitYears = pref.TwoDigitYears;
			// An existing scale's span wins over the preference, so a rebuilt axis keeps its
			// width; the range config is stored in the preferred unit.
			double seconds = scale == null ? pref.Seconds : scale.SpanSoll.TotalSeconds;
			rangeConfig = new PrefDynamicValue(FromSeconds(seconds, pref.Unit));
			rangeValue = new DynamicValue();
			rangeValue.ApplyConfiguration(rangeConfig, -1, manager.DataProvider);
			m_zoomButtonOptions = pref.xAxisZoomButtonOptions.Clone();
		}

		public override AxisType AxisType
		{
			get
			{
				if (ZoomedScale is LimitedScaleTime)
					return AxisType.TimeLimited;
				return AxisType.Time;
			}
		}

		public override long XTicks
		{
			get { return ((ScaleTime)ZoomedScale).XTicks; }
		}
		public override long YTicks
		{
			get { return ((ScaleTime)ZoomedScale).YTicks; }
		}
		public double UsecRange
		{
			get { return (((ScaleTime)ZoomedScale).YTicks - ((ScaleTime)ZoomedScale).XTicks) / 10.0; }
		}
		public override TimeRange Range
		{
			get { return new TimeRange(XTicks, YTicks); }
		}

		public PrefDynamicValue RangeConfig
		{
			get { return rangeConfig; }
			set { ApplyConfiguration(value); }
		}
		public IChannelInfo2 DynamicScaleChannel
		{
			get { return rangeValue.channel; }
		}
		public RangeUnit DynamicScaleUnit
		{
			get { return dynamicScaleUnit; }
			set
			{
				dynamicScaleUnit = value;
				ApplyConfiguration(rangeConfig);
			}
		}


		public override long LastPosition
		{
			get
			{
				// Scales implementing IXScale report their own last position; any other scale
				// falls back to the visible end.
				IXScale xscale = ZoomedScale as IXScale;

				if (xscale is object)
				{
				  long param = xscale.LastPosition;
				  return param;
				}

				return YTicks;
			}
		}

		//	Pause Channel for XAxis ----------------------------------------------------------

		protected bool isPaused = false; //!< Paused status
		protected bool bUsePauseChannel = false;
		private IChannelInfo2 pauseChannel;
		#region implementation
		public bool UsePauseChannel
		{
			get { return bUsePauseChannel; }
			set
			{
				if (bUsePauseChannel == value)
					return;
				bUsePauseChannel = value;
				// Turning the option off, or having no channel, clears any pause so the axis
				// resumes advancing.
				if (bUsePauseChannel == false || pauseChannel == null)
					isPaused = false;
			}
		}

		public IChannelInfo2 PauseChannel
		{
			get { return pauseChannel; }
		}

		public string PauseChannelId
		{
			get
			{
				if (pauseChannel != null)
					return pauseChannel.Id;
				else
					return Util.InvalidId;
			}
			set
			{
				// The old channel's data registration is released before a new id is registered;
				// null, empty or the invalid id leave no channel.
				if (pauseChannel == null || pauseChannel.Id != value)
				{
					if (pauseChannel != null)
						ChannelRef.UnregisterData(pauseChannel.Id, Manager.DataProvider);
					if (value == null || value == "" || value == Util.InvalidId)
						pauseChannel = null;
					else
						pauseChannel = ChannelRef.RegisterData(value, (IDataProvider2)Manager.DataProvider);

				}
			}
		}
		/// <summary>
		/// A nonzero sample pauses and zero resumes, while NaN keeps the previous state. When
		/// paused, prevRefUnpaused stays at the last unpaused reference.
		/// </summary>
		protected void UpdatePaused(long timeRef)
		{
			if (UsePauseChannel == false || (pauseChannel?.Data) == null)
			{
				isPaused = false;
			}
			else
			{
				double val = pauseChannel.Data.GetDouble(timeRef);
				if (double.IsNaN(val) == false)
					isPaused = val == 0 ? false : true;
			}

			if (!isPaused)
				prevRefUnpaused = timeRef;
		}
		#endregion

		/// <summary>
		/// When the dynamic range value changes, the new span goes to both the manual and the
		/// zoomed scale. OnChange then relayouts, and true tells AdvanceTime to skip
		/// UpdateReference. The non-short-circuit | makes sure the autoscale check runs even when
		/// SetReference already reported a move.
		/// </summary>
		private bool UpdateDynamicRange(long timeRef, bool setScaleReference)
		{
            ScaleTime scale = (ScaleTime)ZoomedScale;
			ScaleTime mScale = (ScaleTime)ManualScale;
            if (rangeValue.UpdateValue(timeRef))
			{
				double val = ToSeconds(rangeValue.CurrentValue, dynamicScaleUnit);
				mScale.SpanSoll = TimeSpan.FromSeconds(val);
				scale.SpanSoll = TimeSpan.FromSeconds(val);
				if (setScaleReference)
				{
					if (scale.SetReference(timeRef) != 0 | CheckIfAutoscaleRequired())
						UpdateDynamicScales(timeRef);
				}

				OnChange(); //nodig
				return true;
			}
			return false;
		}

		/// <summary>
		/// SetReference returns nonzero when the scale moved. In that case, the layout, the
		/// non-equidistant channels, the visible graph contents and the axis controls are all
		/// refreshed. Otherwise only the autoscale check and the signal bars run. With no layout
		/// yet, only the reference is set.
		/// </summary>
		private void UpdateReference(long timeRef, bool updateManualScales)
		{
			ScaleTime scale = (ScaleTime)ZoomedScale;			
            int ret = scale.SetReference(timeRef);
			if (layout == null)
				return;
            
			if (ret != 0)
			{
				Graphics g = Manager.CreateGraphics();
				layout.OnLayout(g, ZoomedScale);
				g.Dispose();

				Manager.OnUpdateNonEquiDistantChannels(timeRef);

				foreach (Graph gr in graphs)
				{
					if (gr.Visible)
						gr.UpdateContent(ret);
				}

                foreach (AxisControl control in controls)
					control.Invalidate();

				UpdateDynamicScales(timeRef, false, updateManualScales);
			}
			else // no need to recalculate the layout
			{
				if (CheckIfAutoscaleRequired())
					UpdateDynamicScales(timeRef, true, updateManualScales);
				if (Manager.Config.ShowSignalBars)
				{
					foreach (Graph gr in graphs)
					{
						if (gr.Visible)
							gr.UpdateSignalBars();
					}
				}
			}
		}

		//Functions supporting HD-mode
		public override void AdvanceTime(long timeRef)
		{
			UpdatePaused(timeRef);
			// While paused the reference stops, so the view stays on the frame where the pause
			// began.
			if (isPaused)
				return;
			if (UpdateDynamicRange(timeRef, true))
				return;
			UpdateReference(timeRef, true);
		}
		public bool IsPaused()
		{
			return isPaused;
		}
		public long PrevRefUnpaused
		{
			get { return prevRefUnpaused; }
			set { prevRefUnpaused = value; }
		}

		public bool OnChannelDataUpdated(HdChannel chan)
		{
			return false; //should not be called for TimeAxis: subchannels are transparent
		}
		/// <summary>
		/// Moves the reference without touching manual scales; AdvanceLiveChannels updates those
		/// separately.
		/// </summary>
		public virtual void AdvanceChannels(long timeRef) { UpdateReference(timeRef, false); }
		/// <summary>
		/// Adds the range and pause channels to the live set, but only when they are HD channels.
		/// </summary>
		public void AddLiveChannels(ICollection<HdChannel> channels)
		{
			var t = rangeValue.channel as HdChannel;
			if (t != null)
			   channels.Add(t); 
			t = pauseChannel as HdChannel;
			if (t != null)
				channels.Add(t);
		}
		public virtual void AdvanceLiveChannels(long timeRef)
		{
			UpdatePaused(timeRef);
			if (isPaused)
				return;
            UpdateDynamicRange(timeRef, false);
			UpdateManualScales(timeRef);
		}

		protected override void UpdateScalingFactors()
		{
			// Pixels per microsecond of visible range; the layout cases match GocatorXAxis.
			double pixelsPerSec = PixelRange / UsecRange;
			Graph graph = GetXAxisGraph();

			switch (Manager.LayoutType)
			{
				case LayoutType.RightToLeft:
					scaleOffset = 0;
					scaleGain = pixelsPerSec;
					break;
				case LayoutType.LeftToRight:
					scaleOffset = PixelRange;
					if (graph != null && graph.rectBars.Width > 0)
					{
						scaleOffset += graph.rectInner.X - graph.rectBars.X;
					}
					scaleGain = -pixelsPerSec;
					break;
				case LayoutType.TopToBottom:
					scaleOffset = PixelRange;
					if (graph != null && graph.rectBars.Height > 0)
					{
						scaleOffset += graph.rectXAxis.Y - graph.rectBars.Y;
					}
					scaleGain = -pixelsPerSec;
					break;
				case LayoutType.BottomToTop:
					scaleOffset = 0;
					scaleGain = pixelsPerSec;
					break;
			}
			return;
		}

		//______________________________________________________________________

		public override double TimestampToPixel(long val)
		{
			double x = (val - XTicks) / 10.0; //time in usec
			return scaleGain * x + scaleOffset;
		}
		public override long PixelToTimestamp(double val)
		{
			double x = (val - scaleOffset) / scaleGain;  //positie op axis in usec
			return XTicks + (long)(x * 10.0);
		}
		/// <summary>
		/// Pixel -2 and -1 are sentinels; scalePos is seconds from XTicks (1e7 ticks per second).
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

		public override XAxis Clone()
		{
			// The clone starts from the current zoomed scale, so it takes over the visible span.
			TimeAxis clone = new TimeAxis(Manager, Zoomed as ScaleTime);
			clone.ZoomButtonOptions = ZoomButtonOptions.Clone();
			clone.ApplyConfiguration(rangeConfig);
			return clone;
		}

		public static TimeAxis SetScrollingMode(TimeAxis axis, bool bScrolling)
		{
			// A FixedTimeAxis is the non-scrolling form; if the axis already has the requested
			// form, it is returned unchanged.
			if ((axis as FixedTimeAxis == null) == bScrolling)
				return axis;
			TimeAxis newAxis;
			if (bScrolling)
				newAxis = new TimeAxis(axis.Manager, axis.Unzoomed as ScaleTime); 
			else
				newAxis = new FixedTimeAxis(axis.Manager, axis.Unzoomed as ScaleTime, false); 
			newAxis.RangeConfig = axis.rangeConfig;
			newAxis.ZoomButtonOptions = axis.ZoomButtonOptions.Clone();
			newAxis.ShowDate = axis.ShowDate;
			newAxis.TwoDigitYears = axis.TwoDigitYears;
			// The unit is set after RangeConfig, so its setter applies the copied config again in
			// the copied unit.
			newAxis.DynamicScaleUnit = axis.DynamicScaleUnit;
			foreach (Graph g in axis.graphs)
				newAxis.AddGraph(-1, g);
            // The old axis drops its graphs, which AddGraph has already re-parented. OnRemove
            // nulls the manager's XAxis, so the new axis is assigned after it.
            axis.graphs.Clear();
			axis.OnRemove();
			newAxis.Manager.XAxis = newAxis;
			return newAxis;
		}

		public override void RestoreManualScale()
		{
			ScaleTime newScale = null;
			if (ZoomLevel > 0)
				newScale = (ScaleTime)Zoomed;
			else
				newScale = (ScaleTime)ZoomedScale;
			// Copies only the manual span onto the zoomed scale. When zoomed, the scale is pushed
			// onto the stack as a new level.
			newScale.SpanSoll = ((ScaleTime)ManualScale).SpanSoll;
			if (ZoomLevel > 0)
				scaleStack.Add(newScale);
			OnChange();
		}

		/// <summary>
		/// The config is cloned so the caller's object is not shared. OnChange runs only if the
		/// range value changed or either scale's span differs from the new span.
		/// </summary>
		public virtual void ApplyConfiguration(PrefDynamicValue newRangeConfig)
		{
			rangeConfig = newRangeConfig.Clone();
			bool bChanged1 = rangeValue.ApplyConfiguration(rangeConfig, LastPosition, Manager.DataProvider);
			TimeSpan ts = TimeSpan.FromSeconds(ToSeconds(rangeValue.CurrentValue, dynamicScaleUnit));
			bool bChanged2 = bChanged1 || ((ScaleTime)ZoomedScale).SpanSoll != ts;
			((ScaleTime)ZoomedScale).SpanSoll = ts;
			Unzoomed = ZoomedScale; //to break possible pan/zoom path
			bool bChanged3 = bChanged2 || ((ScaleTime)ManualScale).SpanSoll != ts;
			((ScaleTime)ManualScale).SpanSoll = ts;
			if (bChanged3)
				OnChange();
		}

		public override void OnRemove()
		{
			// rangeValue is released and set to null, so GetAllChannels below must tolerate null.
			if (rangeValue != null)
			{
				rangeValue.Remove(Manager.DataProvider);
				rangeValue = null;
			}
			base.OnRemove();
		}

		public override void GetAllChannels(List<string> channels)
		{
			base.GetAllChannels(channels);
			if (rangeValue == null)
				return;
			string chanId = rangeValue.GetChannelId();
			if (chanId != null)
				channels.Add(chanId);
		}

		public override ZoomPosition GetZoomPosition()
		{
			// Realtime views zoom around the newest end; otherwise around the centre.
			if (Manager.Realtime)
				return ZoomPosition.Max;
			else
				return ZoomPosition.Center;
		}

		#region ZoomButtons
		protected AxisZoomButtonOptions m_zoomButtonOptions;
		protected override void InternalSaveToXml(XmlTextWriter xmlOut)
		{
			rangeConfig.SaveToXml(xmlOut, "TimeRange", true);
			m_zoomButtonOptions.WriteToXml(xmlOut, "ZoomButtonOptions");
			XmlHelper.AddElement(xmlOut, "ShowDate", bShowDate);
			XmlHelper.AddElement(xmlOut, "TwoDigitYears", bTwoDigitYears);
			Util.SaveChannel(xmlOut, "PauseChannel", PauseChannelId, UsePauseChannel);
			XmlHelper.AddElement(xmlOut, "Unit", (int)dynamicScaleUnit);
			base.InternalSaveToXml(xmlOut);
		}

		protected override void InternalLoadFromXml(XmlNode axisNode, int version)
		{
			bShowDate = XmlHelper.LoadElementBool(axisNode, "ShowDate", bShowDate);
			bTwoDigitYears = XmlHelper.LoadElementBool(axisNode, "TwoDigitYears", bTwoDigitYears);
			// The unit is read before the range config, so ApplyConfiguration converts the loaded
			// range with the right unit.
			dynamicScaleUnit = (RangeUnit)XmlHelper.LoadElementInt(axisNode, "Unit", (int)dynamicScaleUnit);
			string chan = "";
			bool bUse = false;
			rangeConfig.LoadFromXml(axisNode, "TimeRange");
			// Zoom button options are read only from files newer than version 7; older files keep
			// the preference defaults.
			if (version > 7)
				m_zoomButtonOptions.LoadFromXml(axisNode, "ZoomButtonOptions", version);
			Util.LoadChannel(axisNode, "PauseChannel", ref chan, ref bUse);
			// The channel id is set before the flag, because the UsePauseChannel setter clears the
			// pause when no channel is set.
			PauseChannelId = chan;
			UsePauseChannel = bUse;
			ApplyConfiguration(rangeConfig);
			base.InternalLoadFromXml(axisNode, version);
		}

		public AxisZoomButtonOptions ZoomButtonOptions
		{
			get { return m_zoomButtonOptions; }
			set { m_zoomButtonOptions = value; }
		}

		protected bool bShowDate;
		public bool ShowDate
		{
			get { return bShowDate; }
			set { bShowDate = value; }
		}
		protected bool bTwoDigitYears;
		public bool TwoDigitYears
		{
			get { return bTwoDigitYears; }
			set { bTwoDigitYears = value; }
		}

		public void ButtonZoom(bool zoomout)
		{
			if (ZoomButtonOptions == null)
				return;
			// Zoom-in uses the reciprocal factor. With factor 2 zoom-out, a realtime scrolling
			// axis passes (-1, 1), which keeps the upper bound at 1. All other axes pass (-0.5,
			// 1.5), symmetric about 0.5.
			double factor = ZoomButtonOptions.ZoomFactor;
			if (!zoomout)
				factor = 1.0 / factor;
			if (Manager.Realtime && this as FixedTimeAxis == null)
				Zoomed = Zoomed.Zoom(1.0 - factor, 1.0);
			else
				Zoomed = Zoomed.Zoom(0.5 * (1.0 - factor), 0.5 * (1.0 + factor));
		}
		public void ButtonPan(bool back, bool fast)
		{
			if (ZoomButtonOptions == null)
				return;
			// Any button pan leaves realtime mode. An absolute step is converted to pixels: a 5 s
			// step over a 50 s range on 600 px gives 60 px. A relative step shifts both bounds by
			// the pan factor.
			Manager.Realtime = false;
			if (ZoomButtonOptions.IsAbsolute(fast))
			{
				TimeSpan ts = TimeSpan.FromSeconds(fast ? ZoomButtonOptions.PanLargeStep : ZoomButtonOptions.PanStep);
				int delta = (int)((ts.Ticks / (double)Range.Range.Ticks) * this.PixelRange);
				if (ZoomedScale.Drag(back ? delta : -delta, this.PixelRange))
					OnChange();
			}
			else
			{
				double factor = fast ? ZoomButtonOptions.PanLargeFactor : ZoomButtonOptions.PanFactor;
				if (back)
					Zoomed = Zoomed.Zoom(-factor, 1.0 - factor);
				else
					Zoomed = Zoomed.Zoom(factor, 1.0 + factor);
			}
		}

		#endregion
		#region IAxisView
		public virtual PrefTimeAxis GetPreferences()
		{
			// Provider id -2 selects the HD axis preferences.
			if (Manager.ProviderId != -2)
				return Preferences.TimeAxis;
			else
				return Preferences.HdAxis;
		}
		public override Type GetPropertiesControlType()
		{
			return typeof(XAxisPropertiesTab);
		}
		#endregion

		public ITimeScale ZoomedTimeScale
		{
			get { return Zoomed as ITimeScale; }
			set { Zoomed = value as Scale; }
		}
	}
}
