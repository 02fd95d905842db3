using qualelia.Client.Data;
using System;
using System.Drawing;
using System.Xml;

namespace qualelia.View.GraphMan
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    /// <summary>
    /// Time axis limited to the loaded file's range. It can scroll, double or move to follow a live
    /// position, and uses length formatting when the manager is length-based.
    /// </summary>
    class OfflineXAxis : XAxis
    {
        TimeRange fileRange;
        /// <summary>
        /// The position of the live marker
        /// </summary>
        long livePos;

        OfflineXAxisConfig config;

        public OfflineXAxis(GraphManager manager)
            : base(manager,null)
        {
            config = new OfflineXAxisConfig();
            config.LoadFromRegistry();

            var embManager = manager as OfflineEmbeddedGraphManager;
            if (embManager != null)
            { 
                // Without a known file range, the axis falls back to 0..FixedRange seconds from
                // the stored config.
                if (!embManager.FileRange.IsEmpty)
                {
                    // we know our filerange already so use it
                    fileRange = embManager.FileRange;
                }
                else
                {
                    // we don't know our own filerange yet, but it is not empty. Therefore use the last known range to be safe
                    fileRange = new TimeRange(0, (long)(config.FixedRange * 10d * 1000 * 1000));
                } 
            }
            else
            {
                //dummy
                fileRange = new TimeRange(0, (long)(config.FixedRange * 10d * 1000 * 1000));
            }
            //start with a limitedscaletime
            //this scale has no of the unzoomed, zoomed interface. The best bet is currently to cast it here.
            var scale = (Scale)new OfflineLimitedScale(TimeSpan.FromSeconds(config.FixedRange), manager);
            //set the limits and bounds to filerange
            ((OfflineLimitedScale)scale).SetLimits(fileRange.Begin, fileRange.End);
            //add this scale to the axis
            scaleStack.Add(scale);

            // Zero keeps LastPosition at YTicks until AdvanceTime or SetFileRange sets a position.
            livePos = 0; //in effect use the last position of the file as liveposition. This has negated the need to register to a live position changed event
        }

        public const int AxisTypeOffline = 100;

        public override AxisType AxisType { get { return (AxisType)AxisTypeOffline; } }

        public OfflineXAxisConfig Config { get { return config; } }

        public bool IsLengthBased
        {
            // Throws if the manager is not an OfflineEmbeddedGraphManager.
            get { return (Manager as OfflineEmbeddedGraphManager).LengthBased; }
        }

        public override long LastPosition
        {
            get {
                var manager = OfflineManager;
                if (manager != null && manager.LivePosMarker.Visible)
                    return livePos;
                return YTicks;
            }
        }

        public OfflineEmbeddedGraphManager OfflineManager { get { return Manager as OfflineEmbeddedGraphManager; } }

        /// <summary>
        /// range from the starttime of the file to the time that is being currently (visibly) displayed (may be different when a second scale is used)
        /// </summary>
        public override TimeRange Range { get { return new TimeRange(XTicks, YTicks); } }

        /// <summary>
        /// value that maps to the first pixel along this axis adjusted for the current pan position
        /// </summary>
        public override long XTicks { get { return ((OfflineLimitedScale)ZoomedScale).XTicks; } }

        /// <summary>
        /// value that maps to the last pixel along this axis adjusted for the current pan position
        /// </summary>
        public override long YTicks { get { return ((OfflineLimitedScale)ZoomedScale).YTicks; } }


        public override void AdvanceTime(long timeRef)
        {
            // The live position is clamped into the file range.
            livePos = Math.Max(fileRange.Begin, Math.Min(fileRange.End, timeRef));
            bool bNeedsRedraw = Manager.Config.ShowSignalBars;

            if (config.RangeMode != OfflineXAxisRangeMode.Full)
            {
                var zoomed = (OfflineLimitedScale)ZoomedScale;

                //calculate the viewing position as a percentage
                double xPositionPercent = 100 * (livePos - zoomed.XTicks) / (double)zoomed.SpanSoll.Ticks;

                // Enter if the viewing position is outside the configured "scroll percentage" 
                // or if the viewing position is waaayy outside (for seeking and using timeslider)
                if (xPositionPercent >= config.ScrollPercentage ||
                    xPositionPercent < -0.5)
                {
                    long scrollPercentTime = (long)((double)config.ScrollPercentage * zoomed.SpanSoll.Ticks / 100);
                    long newreftime = zoomed.Reference;

                    switch (config.ScrollMode)
                    {
                    case OfflineXAxisScrollMode.Scroll:
                        {
                            // Places the right edge so the live position sits at ScrollPercentage
                            // of the span. For example, with 80% of a 10 s span, the edge is live
                            // + 2 s.
                            newreftime = livePos + zoomed.SpanSoll.Ticks - scrollPercentTime;
                        }
                        break;
                    case OfflineXAxisScrollMode.Double:
                        {
                            //double until current time is visible
                            while (true)
                            {
                                zoomed.SpanSoll = new TimeSpan(zoomed.SpanSoll.Ticks * 2);

                                if (zoomed.SpanSoll >= fileRange.Range)
                                {
                                    zoomed.SpanSoll = fileRange.Range;
                                    break;
                                }
                                else
                                {
                                    xPositionPercent = xPositionPercent / 2;
                                    if (xPositionPercent < config.ScrollPercentage)
                                        break;
                                }
                            }

                            //update scaling and dependent stuff
                            UpdateScalingFactors();

                            //put max on the end of time range
                            newreftime = Math.Min(zoomed.XTicks + zoomed.SpanSoll.Ticks, fileRange.End);

                        }
                        break;
                    case OfflineXAxisScrollMode.Move:
                        {
                            // Snaps to multiples of the scroll step, capped at the file end. A
                            // ScrollPercentage of 0 makes scrollPercentTime zero and this division
                            // throw.
                            newreftime = Math.Min((livePos / scrollPercentTime) * scrollPercentTime + zoomed.SpanSoll.Ticks, fileRange.End);
                        }
                        break;
                    }

                    //apply this reftime, but only if it is different then the current reference
                    int deltaPixels = zoomed.SetReference(newreftime);
                    if (deltaPixels != 0)
                    {
                        // A shifted axis redraws the graphs through UpdateAxis, so the separate
                        // signal bar refresh is skipped.
                        bNeedsRedraw = false;
                        UpdateAxis(deltaPixels);
                        base.UpdateDynamicScales(zoomed.YTicks, false, true);
                    }
                }
            }

            var offlineManager = OfflineManager;
            if (offlineManager != null)
                offlineManager.LivePosMarker.SetPosition(livePos, 0);

            if (bNeedsRedraw)
            {

                foreach (Graph graph in graphs)
                {
                    if (graph.Visible)
                        graph.UpdateSignalBars();
                }
            }
        }


        /// <summary>
        /// Apply a configuration to the xaxis (making the scaleTime the LimitedScaleTime
        /// </summary>
        /// <param name="newConfig">The specific config</param>
        public void ApplyConfiguration(OfflineXAxisConfig newConfig, bool bLoading)
        {
            config = newConfig;

            OfflineLimitedScale newUnzoomedScale = Unzoomed as OfflineLimitedScale;

            newUnzoomedScale.SetLimits(fileRange.Begin, fileRange.End);
            // Percentage and Fixed start at the file's beginning, and Full shows the whole file.
            switch (config.RangeMode)
            {
            case OfflineXAxisRangeMode.Full:
                newUnzoomedScale.SpanSoll = fileRange.Range;
                newUnzoomedScale.SetReference(fileRange.End);
                break;
            case OfflineXAxisRangeMode.Percentage:
                newUnzoomedScale.SpanSoll = TimeSpan.FromSeconds(fileRange.Range.TotalSeconds * config.RangePercentage / 100);
                newUnzoomedScale.SetReference(fileRange.Begin + newUnzoomedScale.SpanSoll.Ticks);
                break;
            case OfflineXAxisRangeMode.Fixed:
                newUnzoomedScale.SpanSoll = TimeSpan.FromSeconds(config.FixedRange);
                newUnzoomedScale.SetReference(fileRange.Begin + newUnzoomedScale.SpanSoll.Ticks);
                break;
            }

            // While loading, the scale is placed directly into the stack instead of going through
            // the Unzoomed setter.
            if (bLoading)
                scaleStack[0] = newUnzoomedScale;
            else
                Unzoomed = newUnzoomedScale;
        }


        public override Type GetPropertiesControlType() { return typeof(OfflineXAxisConfigControl); }


        /// <summary>
        /// Call to update the files
        /// </summary>
        public void OnNewSignalDataAvailable()
        {
            UpdateDynamicScales(YTicks, true, true);
            (Manager).Invalidate(true);
        }

        public override void PixelToScalePosition(int pixel, out long timestamp, out double scalePos)
        {
            // Pixel -2 means the last position and -1 means no timestamp.
            if (pixel == -2)
                timestamp = LastPosition;
            else if (pixel == -1)
                timestamp = long.MinValue;
            else
                timestamp = PixelToTimestamp(pixel);

            scalePos = (timestamp - XTicks) / 10000000.0;
        }

        public override long PixelToTimestamp(double val)
        {
            // One scale unit is 10 ticks, matching the /10.0 used in TimestampToPixel and
            // UpdateScalingFactors.
            double pos = ((((double)val) - scaleOffset) / scaleGain);
            return XTicks + (long)(pos * 10d);
        }

        public void SetFileRange(TimeRange range)
        {
            fileRange = range;

            OfflineLimitedScale lscale = Unzoomed as OfflineLimitedScale;
            lscale.SetLimits(range.Begin, range.End);
            switch (config.RangeMode)
            {
            case OfflineXAxisRangeMode.Full:
                lscale.SpanSoll = range.Range;
                lscale.SetReference(range.End);
                break;
            case OfflineXAxisRangeMode.Percentage:
                lscale.SpanSoll = TimeSpan.FromSeconds(range.Range.TotalSeconds * config.RangePercentage / 100);
                lscale.SetReference(range.Begin + lscale.SpanSoll.Ticks);
                break;
            case OfflineXAxisRangeMode.Fixed:
                lscale.SpanSoll = TimeSpan.FromSeconds(config.FixedRange);
                lscale.SetReference(range.Begin + lscale.SpanSoll.Ticks);
                break;
            }

            Unzoomed = lscale;

            // A new file resets the live position to its beginning.
            livePos = fileRange.Begin;
            OfflineManager.LivePosMarker.SetPosition(livePos, 0);

            //force the channel refs to rescale because the length of the file has changed
            foreach (var graph in graphs)
            {
                foreach (YAxis yaxis in graph.yAxises)
                {
                    foreach (ChannelRef cref in yaxis.channelRefs)
                    {
                        cref.RequiresAutoscale = true;
                    }
                }
            }
            UpdateDynamicScales(lscale.YTicks, true, true);
            Manager.Invalidate(true);
        }

        public override double TimestampToPixel(long val)
        {
            double pos = (val - XTicks) / 10.0;

            return scaleGain * pos + scaleOffset;
        }

        public override double TimestampToScalePosition(long timestamp)
        {
            return (timestamp - XTicks) / 10000000.0;
        }

        protected override void InternalLoadFromXml(XmlNode axisNode, int version)
        {
            config.LoadFromXml(axisNode);
            base.InternalLoadFromXml(axisNode, version);

            // The real file range is unknown at load time, so the configured fixed range stands in
            // until SetFileRange is called.
            fileRange = new TimeRange(0, (long)(config.FixedRange * 10000000d));
            ApplyConfiguration(config, true);
        }

        protected override void InternalSaveToXml(XmlTextWriter xmlOut)
        {
            config.SaveToXml(xmlOut);
            base.InternalSaveToXml(xmlOut);
        }

        protected override void UpdateScalingFactors()
        {
            //we use the xTicks, yTicks, PixelRange properties to perform the calculation
            //scalePos = time in sec.
            //timestamp = time in ticks * 10 * 1000 * 1000

            //calculate the range of timestamps that are reflected by the currently selected limited scale
            double range = (YTicks - XTicks) / 10.0;
            // Despite its name, this value is pixels per scale unit, where one unit is 10 ticks.
            double physicalsecondsPerPixel = PixelRange / range;

            var xAxisGraph = GetXAxisGraph();

            switch (Manager.LayoutType)
            {
            case LayoutType.Landscape:
                scaleOffset = 0;
                scaleGain = physicalsecondsPerPixel;
                break;
            case LayoutType.LandscapeUpsideDown:
                // Upside-down layouts run the axis from the far edge, hence the negative gain. The
                // offset is widened by the gap between the inner area and the signal bars.
                scaleOffset = PixelRange; //reversed so at the outside(pixelrange) is the time 0
                if (xAxisGraph != null && xAxisGraph.rectBars.Width > 0)
                {
                    scaleOffset += xAxisGraph.rectInner.X - xAxisGraph.rectBars.X;
                }
                scaleGain = -physicalsecondsPerPixel; //negative to 'reverse' the value
                break;
            case LayoutType.PortraitUpsideDown:

                scaleOffset = PixelRange;//reversed so at the outside(pixelrange) is the time 0
                if (xAxisGraph != null && xAxisGraph.rectBars.Height > 0)
                {
                    scaleOffset += xAxisGraph.rectXAxis.Y - xAxisGraph.rectBars.Y;
                }

                scaleGain = -physicalsecondsPerPixel; //negative to 'reverse' the value
                break;
            case LayoutType.Portrait:

                scaleOffset = 0;
                scaleGain = physicalsecondsPerPixel;

                break;
            }
        }

        private void UpdateAxis(int deltaPixels)
        {
            //Update the graphic context (scaling factors etc.)
            Graphics g = Manager.CreateGraphics();
            layout.OnLayout(g, ZoomedScale);
            g.Dispose();

            foreach (Graph graph in graphs)
            {
                if (graph.Visible)
                    graph.UpdateContent(deltaPixels);
            }

            foreach (AxisControl c in controls)
                c.Invalidate();
        }
    }
}
