/*
 * Links the scope's horizontal axis to either a time scale or a value scale, as chosen by
 * AxisBaseSettings, which is read from the profile or XML and written back to them. AxisBase
 * builds both scales in its constructor and Scale returns one of them by base mode; the inherited
 * zoom stack holds clones of whichever scale was current. Trigger notifications, memory-length
 * changes and ApplySettings each re-anchor the time scale's extreme range, rerun the layout, and
 * either relayout the whole manager when the axis width changed or only repaint the axis control.
 * In value mode a channel curve supplies the pixel positions and the visible minimum and maximum
 * that auto scaling reads.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.Client.Data;
using System.Collections.Generic;

namespace qualelia.View.selleTro
{
    /// <summary>
    /// Class that represents settings for the base axis
    /// </summary>
    internal class AxisBaseSettings
    {
        #region Local constants

        /// <summary>
        /// Profile section name used by both registry methods; the XML methods use element names
        /// instead.
        /// </summary>
        private const string section = "AxisBase";

        #endregion

        /// <summary>
        /// If true, then the base axis is time centered.
        /// </summary>
        public bool timeCenter;
        /// <summary>
        /// Id of channel if base axis is configured in valuemode.
        /// </summary>
        public string channelId;
        /// <summary>
        /// Mode of the base axis.
        /// </summary>
        public AxisBaseMode baseMode;
        /// <summary>
        /// Mode when base axis is used as value axis.
        /// </summary>
        public AxisValueMode valueMode;
        /// <summary>
        /// Minimum setting when base axis is used as value axis.
        /// </summary>
        public double valueMin;
        /// <summary>
        /// Maximum setting when base axis is used as value axis.
        /// </summary>
        public double valueMax;
        /// <summary>
        /// Type of notation
        /// </summary>
        public AxisLayout.Notation valueNotation;
        /// <summary>
        /// Memory range of the time axis.
        /// </summary>
        public int memoryRange;
        /// <summary>
        /// Position of the base axis.
        /// </summary>
        public Position position;

		/// <summary>
		/// Lower limit of memory range (in milliseconds).
		/// </summary>
		public int memoryMin;
		/// <summary>
		/// Upper limit of memory range (in milliseconds).
		/// </summary>
		public int memoryMax;

		/// <summary>
		/// Memory length (in ticks)
		/// </summary>
		public long MemoryTicks	
		{
			// Converts milliseconds to 100 ns ticks, e.g. a memoryRange of 1000 gives 10,000,000
			// ticks (one second); the int is widened to long by the multiplication.
			get { return memoryRange * TimeSpan.TicksPerMillisecond; }
		}

        /// <summary>
        /// Private so instances come only from the load methods or Clone, which fill every field
        /// they need.
        /// </summary>
        private AxisBaseSettings()
        {
        }

        /// <summary>
        /// Persists only the time and value fields; channelId and baseMode are not written, and the
        /// position goes into the shared layout settings.
        /// </summary>
        public void SaveToRegistry()
        {
            Profiler profiler = ScopeViewPlugin.Profiler;
            profiler.WriteProfileBool(section, "timeCenter", timeCenter);
            profiler.WriteProfileInt(section, "memoryRange", memoryRange);
            profiler.WriteProfileInt(section, "valueNotation", (int)valueNotation);
            profiler.WriteProfileInt(section, "valueMode", (int)valueMode);
            profiler.WriteProfileDouble(section, "valueMin", valueMin);
            profiler.WriteProfileDouble(section, "valueMax", valueMax);
            // Loads the full layout settings first so that writing the position back keeps their
            // other fields unchanged.
            ScopeLayoutSettings laySettings = ScopeLayoutSettings.LoadFromRegistry();
            laySettings.baseAxisPosition = position;
            laySettings.SaveToRegistry();
        }

        /// <summary>
        /// The channel and base mode are not read from the profile: each registry load starts in
        /// time mode with an empty channel id.
        /// </summary>
        public static AxisBaseSettings LoadFromRegistry()
		{
            Profiler profiler = ScopeViewPlugin.Profiler;
            return new AxisBaseSettings()
			{
				channelId = "",
				baseMode = AxisBaseMode.Time,
                valueNotation = (AxisLayout.Notation)profiler.ReadProfileInt(section, "valueNotation", (int)AxisLayout.Notation.Auto),
                valueMode = (AxisValueMode)profiler.ReadProfileInt(section, "valueMode", (int)AxisValueMode.Manual),
                valueMin = profiler.ReadProfileDouble(section, "valueMin", -10),
                valueMax = profiler.ReadProfileDouble(section, "valueMax", 10),
                memoryMin = 100,    //100ms
                memoryMax = 100000, //100 sec
                timeCenter = profiler.ReadProfileBool(section, "timeCenter", true),
                memoryRange = profiler.ReadProfileInt(section, "memoryRange", 1000),
                position = ScopeLayoutSettings.LoadFromRegistry().baseAxisPosition
			};
        }

        /// <summary>
        /// Writes one AxisBaseSettings element; memoryMin and memoryMax are not part of it.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("AxisBaseSettings");
            XmlHelper.AddElement(xmlOut, "mode", (int)baseMode);
            XmlHelper.AddElement(xmlOut, "channelId", channelId);
            XmlHelper.AddElement(xmlOut, "timeCenter", timeCenter);
            XmlHelper.AddElement(xmlOut, "valueNotation", (int)valueNotation);
            XmlHelper.AddElement(xmlOut, "valueMode", (int)valueMode);
            XmlHelper.AddElement(xmlOut, "valueMin", valueMin);
            XmlHelper.AddElement(xmlOut, "valueMax", valueMax);
            XmlHelper.AddElement(xmlOut, "memoryRange", memoryRange);
            XmlHelper.AddElement(xmlOut, "position", (int)position);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Expects the node that contains the AxisBaseSettings element; every field has a default,
        /// so missing children fall back to time mode, centered time, a range of -10 to 10 and 1000
        /// ms.
        /// </summary>
        public static AxisBaseSettings LoadFromXml(System.Xml.XmlNode node)
        {
            node = node["AxisBaseSettings"];
            return new AxisBaseSettings()
			{
                channelId = XmlHelper.LoadElementString(node, "channelId", ""),
                timeCenter = XmlHelper.LoadElementBool(node, "timeCenter", true),
                baseMode = (AxisBaseMode)XmlHelper.LoadElementInt(node, "mode", (int)AxisBaseMode.Time),
                valueNotation = (AxisLayout.Notation)XmlHelper.LoadElementInt(node, "valueNotation", (int)AxisLayout.Notation.Auto),
                valueMode = (AxisValueMode)XmlHelper.LoadElementInt(node, "valueMode", (int)AxisValueMode.Manual),
                valueMin = XmlHelper.LoadElementDouble(node, "valueMin", -10),
                valueMax = XmlHelper.LoadElementDouble(node, "valueMax", 10),
                memoryRange = XmlHelper.LoadElementInt(node, "memoryRange", 1000),
                position = (Position)XmlHelper.LoadElementInt(node, "position", (int)Position.BottomRight)
			};
        }

        /// <summary>
        /// Member-wise copy, used by ApplySettings so that the caller's object is not shared with
        /// the axis.
        /// </summary>
        public AxisBaseSettings Clone()
        {
            return new AxisBaseSettings()
			{
                baseMode = baseMode,
                channelId = channelId,
                timeCenter = timeCenter,
                valueNotation = valueNotation,
                valueMode = valueMode,
                valueMin = valueMin,
                valueMax = valueMax,
                position = position,
                memoryRange = memoryRange,
                memoryMax = memoryMax,
                memoryMin = memoryMin
            };
        }

        /// <summary>
        /// Compares all persisted fields but not memoryMin or memoryMax, so a change that touches
        /// only those limits is not seen as a change by ApplySettings.
        /// </summary>
        public bool Equals(AxisBaseSettings s)
        {
            return (s.baseMode == baseMode &&
                s.channelId == channelId &&
                s.timeCenter == timeCenter &&
                s.valueMode == valueMode &&
                s.valueMin == valueMin &&
                s.valueMax == valueMax &&
                s.valueNotation == valueNotation &&
                s.position == position &&
                s.memoryRange == memoryRange);
        }
    }

	/// <summary>
	/// Class that represents the scales and layouts for the base axis
	/// </summary>
	internal class AxisBase : Axis
	{
        #region Local variables

        private ScopeManager manager;
		private AxisBaseSettings settings;
		private TimeScale timeScale;
		/// <summary>
		/// Curve of the channel named by settings.channelId; it feeds the value-mode pixels and the
		/// visible min and max.
		/// </summary>
		private CurveBase valueCurve;

		/// <summary>
		/// Number of samples represented by timescale(for statistics only)
		/// </summary>
		private int visValueSampleCount;

		/// <summary>
		/// Valuescale for Value mode
		/// </summary>
		private LinDoubleScale valueScale;
		/// <summary>
		/// Min of visible part of value curve
		/// </summary>
		private double valueVisMin;

		/// <summary>
		/// Max of visible part of value curve
		/// </summary>
		private double valueVisMax;

		private AxisLayout layout;
        private AxisControl control;
		/// <summary>
		/// Keeps about 500 ms of visible minima and maxima so that DynAuto scaling follows the
		/// largest swing in that window instead of each frame.
		/// </summary>
		private SlidingCalculator slider = new SlidingCalculator(500);

		/// <summary>
		/// Extremeoffset of Maxextreme
		/// </summary>
		private long oMaxExtreme;

        #endregion

        #region Construction

        /// <summary>
        /// Starts from the registry settings, then takes the position from the manager's layout
        /// settings; the time scale is anchored from the trigger's fraction of memory.
        /// </summary>
        public AxisBase(ScopeManager manager, ScopeTrigger trigger)
        {
            this.manager = manager;
            settings = AxisBaseSettings.LoadFromRegistry();

            control = new AxisControl(this);
            ScopeLayoutSettings laySet = manager.LaySettings;
            this.layout = new AxisLayout(this, laySet.baseAxisAlign, laySet.baseAxisPosition,
                laySet.baseAxisFlipped, settings.valueNotation, manager.Res, -1);
            settings.position = laySet.baseAxisPosition;
            // Part of the memory that lies before the right edge, e.g. FctMemLength 0.25 with
            // 10,000,000 memory ticks gives 2,500,000.
            long fctOffset = (long)(trigger.FctMemLength * settings.MemoryTicks);

            // Centered time is relative, with the extreme end at memory minus the trigger offset,
            // e.g. 7,500,000 in the example above; otherwise the scale ends at the current
            // wall-clock ticks.
            if (settings.timeCenter)
            {
                //Create TimeScale
                this.timeScale = new TimeScale(settings.MemoryTicks / 2, settings.MemoryTicks, settings.MemoryTicks - fctOffset, settings.MemoryTicks, settings.timeCenter);
            }
            else
            {
                //Create TimeScale
                long fakeUtcNow = System.DateTime.Now.Ticks;
                this.timeScale = new TimeScale(fakeUtcNow - settings.MemoryTicks + fctOffset + settings.MemoryTicks / 2,
                    settings.MemoryTicks, fakeUtcNow, settings.MemoryTicks, settings.timeCenter);
            }

            // Both scales exist in either mode, so switching the base mode later only changes
            // which scale Scale returns.
            valueCurve = new CurveBase(manager.AxisCurveManager, settings.channelId, false);
            valueScale = new LinDoubleScale(settings.valueMin, settings.valueMax);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Copies the value scale's current range into the settings before returning them, so
        /// ranges reached by auto scaling or zoom-free changes are the ones saved; the returned
        /// object is the axis's own instance.
        /// </summary>
        public AxisBaseSettings Settings
        {
            get
            {
                settings.valueMin = valueScale.Min;
                settings.valueMax = valueScale.Max;
                return settings;
            }
        }

        public AxisBaseMode Mode
        {
            get
            {
                return settings.baseMode;
            }
        }

        /// <summary>
        /// The zoom stack is filled with clones of CurrentScale, so in time mode its entries are
        /// TimeScale and in value mode LinDoubleScale, which the casts below rely on.
        /// </summary>
        public override AxisScale Scale
        {
            get
            {
				if (settings.baseMode == AxisBaseMode.Time)
					return timeScale;
				else
					return valueScale;
            }
        }

		public TimeScale TimeScale
		{
			get
			{
				return timeScale;
			}
		}

		public CurveBase ValueCurve
		{
			get
			{
				return valueCurve;
			}
		}

        public override AxisLayout Layout
        {
            get
            {
                return layout;
            }
        }

        public override AxisControl Control
        {
            get
            {
                return control;
            }
        }

        public override ScopeManager ScopeManager
        {
			get
            {
                return manager;
            }
        }

		/// <summary>
		/// Memory length in 10ths of microseconds.
		/// </summary>
		public long MemoryLength
		{
			get
			{
				return timeScale.ExtremeRange;
			}
			// Setting the same length does nothing; otherwise the extreme range is rebuilt,
			// centered mode moving its end to keep the trigger fraction and free-running mode
			// keeping the current end.
			set
			{
				if (value != timeScale.ExtremeRange)
				{
					if (settings.timeCenter)
						timeScale.SetExtremeRange(value, value - (long)(manager.Trigger.FctMemLength * value));
					else
						timeScale.SetExtremeRange(value, timeScale.MaxExtreme);
					// Layout is redone only when the time scale is the one shown; if the axis
					// width changes the whole manager is laid out again, otherwise only the axis
					// is repainted.
					if (settings.baseMode == AxisBaseMode.Time && !IsZoomed)
					{
						int oldWidth = control.LocalWidth;
						using (Graphics gfx = control.CreateGraphics())
						{
							int width = layout.DoLayout(gfx, CurrentScale);
							if (oldWidth != width)
								manager.DoLayout();
							else
								control.Invalidate();
						}
					}
				}
			}
		}

		/// <summary>
		/// Calculate memory range based on timebase(s)
		/// </summary>
		public void CalcAllowedMemRange()
		{
			// Derives the allowed memory limits from the smallest and largest channel timebase,
			// then stores them and the current length in milliseconds.
			long min, max;
			if (manager.CalcMinMaxTimebase(out min, out max))
			{
				// e.g. a largest timebase of 10,000 ticks times 150,000 gives 1,500,000,000, which
				// the clamp below lowers to 1,000,000,000 ticks, a memoryMax of 100,000 ms.
				min *= Curve.MIN_SAMPLES;
				max *= 150000;

				// Each bound is clamped on one side only: the minimum is raised to 50 ms and the
				// maximum lowered to 100 s.
				if (min < 500000)
					min = 500000; //50ms
				if (max > 1000000000)
					max = 1000000000; //100s
			}
			else
			{
				min = 500000; //50ms
				max = 1000000000; //100 sec
			}
			settings.memoryMin = (int)(min / TimeSpan.TicksPerMillisecond);
			settings.memoryMax = (int)(max / TimeSpan.TicksPerMillisecond);
			settings.memoryRange = (int)(MemoryLength / TimeSpan.TicksPerMillisecond);
		}

		/// <summary>
		/// In time mode these read the zoomed scale; in value mode CurrentScale is a
		/// LinDoubleScale, so the unzoomed time scale is used instead.
		/// </summary>
		public long ExtremeRange
		{
			get
			{
				if (settings.baseMode == AxisBaseMode.Time)
					return ((TimeScale)CurrentScale).ExtremeRange;
				return timeScale.ExtremeRange;
			}
		}

		public long MaxExtreme
		{
			get
			{
				if (settings.baseMode == AxisBaseMode.Time)
					return ((TimeScale)CurrentScale).MaxExtreme;
				return timeScale.MaxExtreme;
			}
		}

		public long VisibleRange
		{
			get
			{
				if (settings.baseMode == AxisBaseMode.Time)
					return ((TimeScale)CurrentScale).Range;
				return timeScale.Range;
			}
		}

		public long VisibleOffset
		{
			get
			{
				TimeScale s;
				if (settings.baseMode == AxisBaseMode.Time)
					s = (TimeScale)CurrentScale;
				else
					s = timeScale;
				// Distance from the right end of the visible window back to the end of the extreme
				// range, zero when the newest data is in view.
				return s.MaxExtreme - s.Max;
			}
		}

		/// <summary>
		/// Offset last passed to OnTriggerFired; it is added when pixels or sample indices are
		/// turned into trigger-relative offsets.
		/// </summary>
		public long MaxExtremeOffset
		{
			get { return oMaxExtreme; }
		}

        #endregion

        #region Notifications

		/// <summary>
		/// Called when a trigger read operation returned information on the base offset
		/// </summary>
		public bool OnTriggerFired(long maxExtreme, long oMaxExtreme)
		{
			// Stored in both modes, because the value-mode sample window and TransformToOffset use
			// it even when the time scale is not shown.
			this.oMaxExtreme = oMaxExtreme;
			bool needsLayout = false;
            if (settings.baseMode == AxisBaseMode.Time && !settings.timeCenter)
            {
                // Only the free-running time scale follows the trigger: it is panned by the gap
                // between the trigger's sample position, converted to system time, and its current
                // end.
                timeScale.PanExtreme(manager.Host.TimeSynchronizer.SampleToSystem(maxExtreme) - timeScale.MaxExtreme);
                // While zoomed or panning by hand the view is not moved on screen; a true result
                // tells the caller that the axis width changed and a manager layout is needed.
                if (!IsZoomed && !Control.IsPanning)
                {
                    using (Graphics gfx = control.CreateGraphics())
                        needsLayout = (layout.DoLayout(gfx, timeScale) != control.LocalWidth);
                    if (!needsLayout)
                        control.Invalidate();
                }
            }
			if (valueCurve.IsActive)
				valueCurve.UpdateVisualData();
			return needsLayout;
		}

		/// <summary>
		/// Helper function to update the timescale based on the current settings
		/// </summary>
		private void UpdateCenter(TimeScale s)
		{
			// Saves the visible width and its distance from the right end so the window keeps the
			// same place relative to the newest data after re-anchoring.
			long ts = s.Range;
			long to = s.MaxExtreme - s.Max;
			if (settings.timeCenter == true)
				s.SetExtremeRange(timeScale.ExtremeRange, (long)((1d - manager.Trigger.FctMemLength) * timeScale.ExtremeRange));
			else
				s.SetExtremeRange(timeScale.ExtremeRange, DateTime.Now.Ticks);
			// e.g. Range 2,000,000 and to 1,000,000 with a new MaxExtreme of 7,500,000 gives a
			// visible window ending at 6,500,000.
			s.SetRange(ts, s.MaxExtreme - to);
			s.Centered = settings.timeCenter;
		}

		/// <summary>
		/// Apply settings
		/// </summary>
		public void ApplySettings(AxisBaseSettings newSettings, ScopeSettingsActions actions)
		{
            // Work is done only when a persisted field differs; the follow-up steps are recorded
            // as flags on actions rather than run here.
            if (!settings.Equals(newSettings))
            {
                AxisBaseSettings oldSettings = settings;
                // From here on settings holds the new values and oldSettings the previous ones for
                // the comparisons below.
                settings = newSettings.Clone();

                if (oldSettings.position != settings.position)
                {
                    layout.Pos = settings.position;
                    control.Invalidate();
                    manager.OverlayManager.UpdateLayout();
                    actions.doManagerLayout = true;
                    actions.updateOverlays = true;
                }
                if (oldSettings.memoryRange != settings.memoryRange)
                {
                    // Goes through the MemoryLength setter, which re-anchors the time scale and
                    // relayouts it by itself.
                    MemoryLength = settings.MemoryTicks;
                    actions.checkMemLength = true;
                    actions.updateOverview = true;
                    actions.updateOverlays = true;
                    if (!IsZoomed)
                    {
                        actions.calcCurvePaintData = true;
                        actions.updateGridValues = true;
                        actions.invalidateChart = true;
                    }
                }
                if (oldSettings.valueNotation != settings.valueNotation)
                    layout.NumberNotation = settings.valueNotation;
                if (oldSettings.channelId != settings.channelId)
                {
                    valueCurve.Id = settings.channelId;
                    valueCurve.UpdateChannelInfo();
                    actions.checkMemLength = true;
                }
                // In Manual mode a changed min or max also counts, because the scale must take the
                // typed range even if the mode stayed the same.
                if (oldSettings.valueMode != settings.valueMode || (settings.valueMode == AxisValueMode.Manual &&
                                                                    (settings.valueMin != valueScale.Min ||
                                                                     settings.valueMax != valueScale.Max)))
                {
                    if (settings.valueMode == AxisValueMode.Manual)
                    {
                        valueScale.SetRange(settings.valueMin, settings.valueMax);
                        if (!IsZoomed)
                        {
                            using (Graphics gfx = control.CreateGraphics())
                            {
                                if ((control.LocalWidth != layout.DoLayout(gfx, valueScale)))
                                    actions.doManagerLayout = true;
                                else
                                    control.Invalidate();
                            }
                            actions.invalidateChart = true;
                            actions.calcCurvePaintData = true;
                        }
                    }
                    else
                    {
                        // DynAutoScale only uses the sliding window in DynAuto, so DynAutoInc is
                        // switched to DynAuto for this first fit and restored afterwards.
                        bool noMax = settings.valueMode == AxisValueMode.DynAutoInc;
                        settings.valueMode = AxisValueMode.DynAuto;
                        double min = valueScale.Min, max = valueScale.Max;
                        long now = DateTime.Now.Ticks;
                        if (DynAutoScale(now))
                            actions.doManagerLayout = true;
                        if (min != valueScale.Min || max != valueScale.Max)
                        {
                            actions.invalidateChart = true;
                            actions.calcCurvePaintData = true;
                        }
                        if (noMax)
                            settings.valueMode = AxisValueMode.DynAutoInc;
                    }
                }
                // A base-mode switch clears any zoom, since the zoom stack holds scales of the old
                // mode, then re-anchors, relayouts and returns, skipping the center and notation
                // checks below.
                if (oldSettings.baseMode != settings.baseMode)
                {
                    bool needsLayout = false;
                    if (IsZoomed)
                    {
                        needsLayout = true;
                        // Counted as a layout change because the clear puts the unzoomed scale
                        // back in view.
                        manager.ZoomClear(false);
                    }
                    UpdateCenter(timeScale);
                    Scale.UpdatePixelRatio(control.PixelMin, control.PixelMax);
                    using (Graphics gfx = control.CreateGraphics())
                    {
                        needsLayout |= (control.LocalWidth != this.layout.DoLayout(gfx, Scale));
                        OnBaseTriggerMoved(gfx);
                    }
                    if (needsLayout)
                    {
                        actions.doManagerLayout = true;
                        actions.invalidateManager = true;
                    }
                    else
                    {
                        control.Invalidate();
                        actions.invalidateChart = true;
                    }
                    actions.calcCurvePaintData = true;
                    actions.updateOverlays = true;
                    actions.updateOverview = true;
                    actions.updateGridColumns = true;
                    return;
                }
                bool needsNewLayout = false;

                // A change to centered time re-anchors the base scale and every zoom level so that
                // each keeps its visible window relative to the newest data.
                if (settings.baseMode == AxisBaseMode.Time)
                {
                    if (oldSettings.timeCenter != settings.timeCenter)
                    {
                        UpdateCenter(timeScale);

                        foreach (TimeScale s in zoomStack)
                            UpdateCenter(s);
                        needsNewLayout = true;
                    }
                }
                else if( oldSettings.valueNotation != settings.valueNotation )
                    needsNewLayout = true;
                // A changed axis width needs a manager layout and returns early; otherwise
                // repainting the axis and the chart is enough.
                if (needsNewLayout)
                {
                    int wide;
                    using (Graphics gfx = control.CreateGraphics())
                        wide = layout.DoLayout(gfx, CurrentScale);
                    if (control.LocalWidth != wide)
                    {
                        actions.doManagerLayout = true;
                        actions.invalidateManager = true;
                        actions.calcCurvePaintData = true;
                        return;
                    }
                    else
                    {
                        control.Invalidate();
                        actions.invalidateChart = true;
                    }
                }
            }
		}

        #endregion

        #region Transformations

        /// <summary>
        /// Only the control is disposed; the scales and the curve are left as they are.
        /// </summary>
        public override void Dispose()
		{
			control.Dispose();
		}

        #region Time
        public int TransformToPixel(long value)
        {
            return ((TimeScale)CurrentScale).TransformToPixel(value);
        } 
        #endregion

        #region Value

        public int TransformToPixel(double value)
        {
            return ((LinDoubleScale)CurrentScale).TransformToPixel(value);
        }

		/// <summary>
		/// Assumes time mode, since the cast fails when CurrentScale is a value scale.
		/// </summary>
		public void TransformToPixel(FastList<int> pixels, long start, int count, long timeBase)
		{
			((TimeScale)CurrentScale).TransformToPixel(pixels, start, count, timeBase);
		}

        /// <summary>
        /// Transform for DrawPoint class
        /// </summary>
        /// <param name="pixels">List to receive the tranformed values</param>
		public void TransformToPixel(FastList<int> pixels, out long oFirst, out long oLast)
		{
			// The outputs are reset first so that a curve that cannot be drawn, or a window past
			// the buffer end, yields no pixels and a zero sample count.
			pixels.Clear();
			oFirst = oLast = 0;
			visValueSampleCount = 0;
			if (valueCurve.IsDrawable)
			{
				long tb = valueCurve.ChannelInfo.Data.Timebase;
				// Sample index of the window start; e.g. with timebase 10,000 and a summed offset
				// of 50,000, start is 5, and a VisibleRange of 200,000 gives end 25.
				int start = (int)((MaxExtremeOffset + VisibleOffset - valueCurve.DrawTimeRefOffset) / tb);
				int end = start + (int)(VisibleRange / tb);
				// With a DrawBuffer of 20 samples the end in that example is clamped to 19; a
				// start at or after the last sample produces nothing.
				if (start < valueCurve.DrawBuffer.Count - 1)
				{
					if (end >= valueCurve.DrawBuffer.Count)
						end = valueCurve.DrawBuffer.Count - 1;
					if (start <= end)
					{
						// First and last returned as trigger-relative offsets of the samples kept;
						// the transform also stores the visible min and max that auto scaling
						// reads.
						oFirst = valueCurve.DrawBuffer.TimeRefOffset + start * tb;
						oLast = oFirst + (end - start) * tb;
						(CurrentScale as LinDoubleScale).TransformToPixel(pixels, valueCurve.DrawBuffer, start, end, 1, out valueVisMin, out valueVisMax);
						visValueSampleCount = pixels.Count;
					}
				}
			}
		}

		/// <summary>
		/// Reports zero in time mode, where the value-mode count is not in use.
		/// </summary>
		public int VisualValueSampleCount
		{
			get
			{
				if (Mode != AxisBaseMode.Time)
					return visValueSampleCount;
				return 0;
			}
		}

		public long TransformToTime(int pixValue)
		{
			return ((TimeScale)CurrentScale).TransformToScale(pixValue);
		}

		public double TransformToDouble(int pixValue)
		{
			return ((LinDoubleScale)CurrentScale).TransformToScale(pixValue);
		}

        #endregion

		#region Time/Value

		/// <summary>
		/// Maps a fraction of memory to a pixel; e.g. MaxExtreme 7,500,000, MemoryLength 10,000,000
		/// and 0.25 give the time 0. The position is taken from the base time scale's end even when
		/// a zoomed scale does the transform.
		/// </summary>
		public int TransformToPixel(float fctMemLength)
		{
			TimeScale s;
			if (settings.baseMode == AxisBaseMode.Time)
				s = (TimeScale)CurrentScale;
			else
				s = timeScale;
			return s.TransformToPixel(timeScale.MaxExtreme - (long)((1d - fctMemLength) * MemoryLength));
		}

        /// <summary>
        /// Transforms pixelvalue to timerefoffset (or sample offset in value mode)
        /// </summary>
        /// <param name="pixValue">value</param>
        public long TransformToOffset(int pixValue)
        {
            TimeScale s;
			if (settings.baseMode == AxisBaseMode.Time)
				s = (TimeScale)CurrentScale;
			else
				s = timeScale;
			// Inverts the time transform to a distance back from the scale's end and adds the
			// trigger offset, so the pixel at the right end maps to oMaxExtreme.
			return oMaxExtreme + s.MaxExtreme - s.TransformToScale(pixValue);
        }

        #endregion

		#endregion

        #region Zoom

        /// <summary>
        /// Set percentage of visible range to use as offset from right of extreme range
        /// </summary>
        /// <param name="value">0..1</param>
		public void SetPctMaxOffset(float value)
		{
			TimeScale s;
			if (settings.baseMode == AxisBaseMode.Time)
				s = (TimeScale)CurrentScale;
			else
				s = timeScale;
			// Keeps the visible width and ends the window the given fraction of the extreme range
			// before its end, e.g. 0.1 of 10,000,000 ticks puts it 1,000,000 before.
			s.SetRange(s.Range, s.MaxExtreme - (long)(value * s.ExtremeRange));

			// Check if repaint and/or layout update has to be done
			if (settings.baseMode == AxisBaseMode.Time)
			{
				bool layout;
				using (Graphics gfx = Control.CreateGraphics())
					layout = (Layout.DoLayout(gfx, s) != Control.LocalWidth);
				if (layout)
				{
					ScopeManager.DoLayout();
					ScopeManager.Invalidate(true);
				}
				else
				{
					Control.Invalidate();
					ScopeManager.Chart.Invalidate();
				}
			}

            // Optimize visual calc buffers
            ScopeManager.OverlayManager.EnterInteractionMode(this);
            // Paint data is recalculated in both modes, as the value-mode curve depends on the
            // time window too; the overlay manager is told that an interaction is under way while
            // it runs.
            ScopeManager.CalcCurvePaintData(this, false);
            ScopeManager.OverlayManager.LeaveInteractionMode();
        }

		#endregion

		#region Change event handlers

		public void OnBaseTriggerMoved(Graphics bAxisGfx)
		{
            // Only centered time is anchored to the trigger; free-running time follows through
            // OnTriggerFired instead.
            if (settings.baseMode == AxisBaseMode.Time && settings.timeCenter)
            {
				long range = VisibleRange;
				long offset = VisibleOffset;
				// Rebuilds the end from the new trigger fraction while the saved range and offset
				// keep the visible window in the same place relative to that end.
				timeScale.SetExtremeRange(MemoryLength, MemoryLength - (long)(manager.Trigger.FctMemLength * MemoryLength));
				timeScale.SetRange(range, timeScale.MaxExtreme - offset);
                if (settings.baseMode == AxisBaseMode.Time && !IsZoomed)
                {
                    Layout.DoLayout(bAxisGfx, timeScale);
                    Control.Invalidate();
                }
            }
		}

        #endregion

		#region Auto scale

		/// <summary>
		/// Only value mode can be auto scaled; time scales are set by memory length and zoom.
		/// </summary>
		public override bool IsAutoScaleable()
		{
			return Mode == AxisBaseMode.Value;
		}

		/// <summary>
		/// Uses the min and max found by the last value-mode pixel transform, so it reflects only
		/// the visible samples.
		/// </summary>
		public override bool AutoScale()
		{
			return (IsAutoScaleable() && ((LinDoubleScale)CurrentScale).AutoScale(valueVisMin, valueVisMax, 0.01f));
		}

		/// <summary>
		/// Returns true only when the fit changed the axis width; a changed range with the same
		/// width just repaints the axis control.
		/// </summary>
		public bool DynAutoScale(long timeRef)
		{
			bool needsLayout = false;
			long sysTime = manager.Host.TimeSynchronizer.SampleToSystem(timeRef);
            // Skipped in Manual mode, while zoomed, in time mode, or when the curve cannot be
            // drawn.
            if (Mode == AxisBaseMode.Value && settings.valueMode != AxisValueMode.Manual && !IsZoomed && valueCurve.IsDrawable)
            {
                // DynAutoInc only widens the scale to the visible extremes with 0.01; DynAuto fits
                // to the extremes over the slider window with 0.075.
                if (settings.valueMode == AxisValueMode.DynAutoInc)
                    needsLayout = valueScale.AutoIncreaseScale(valueVisMin, valueVisMax, 0.01f);
                else if (settings.valueMode == AxisValueMode.DynAuto)
                {
                    // Timestamps are system time so the slider's 500 ms window matches wall-clock
                    // time.
                    slider.Add(valueVisMin, valueVisMax, sysTime);
                    needsLayout = valueScale.AutoScale(slider.MinMin, slider.MaxMax, 0.075f);
                }
            }
			if (needsLayout)
			{
				using (Graphics gfx = control.CreateGraphics())
					needsLayout = (Layout.DoLayout(gfx, valueScale) != Control.LocalWidth);
				control.Invalidate();
			}
			return needsLayout;
		}

		#endregion

		#region Save/Load

        /// <summary>
        /// Expects the node that contains the AxisBase element; the settings, visible range and
        /// offset are nested inside it.
        /// </summary>
        public void LoadFromXml(System.Xml.XmlNode node)
        {
            node = node["AxisBase"];
            settings = AxisBaseSettings.LoadFromXml(node);
            layout.Pos = settings.position;
            // The visible window is restored relative to the re-anchored end, so a saved offset of
            // zero shows the newest data again.
            long visRange = (long)XmlHelper.LoadElementDouble(node, "VisibleRange");
            long visOffset = (long)XmlHelper.LoadElementDouble(node, "VisibleOffset");
            long fctOffset = (long)(manager.Trigger.FctMemLength * settings.MemoryTicks);
            if (settings.timeCenter)
            {
                //Create TimeScale
                timeScale.SetExtremeRange(settings.MemoryTicks, settings.MemoryTicks - fctOffset);
                timeScale.SetRange(visRange, timeScale.MaxExtreme - visOffset);
            }
            else
            {
                //Create TimeScale
                timeScale.SetExtremeRange(settings.MemoryTicks, DateTime.Now.Ticks);
                timeScale.SetRange(visRange, timeScale.MaxExtreme - visOffset);
            }
            timeScale.Centered = settings.timeCenter;
            valueScale.SetRange(settings.valueMin, settings.valueMax);
            valueCurve.Id = settings.channelId;
            valueCurve.UpdateChannelInfo();
        }

        /// <summary>
        /// Writes the settings followed by the current visible range and offset, the form
        /// LoadFromXml reads back.
        /// </summary>
        public void SaveToXml(System.Xml.XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("AxisBase");
            this.settings.SaveToXml(xmlOut);
            XmlHelper.AddElement(xmlOut, "VisibleRange", this.VisibleRange);
            XmlHelper.AddElement(xmlOut, "VisibleOffset", this.VisibleOffset);
            xmlOut.WriteEndElement();
        }

        #endregion
    }
}
