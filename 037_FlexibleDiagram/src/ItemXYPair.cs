/*
 * Plots pairs of X and Y signal values as a track on the diagram. AdvanceTime reads each channel
 * between the previous and current advance stamps and samples X and Y on a fixed period grid
 * anchored at the last used sample time. An optional enable channel gates the sampling, an
 * optional reset channel clears it, and each Pair goes into a list capped at TrackedPairs. While
 * the manager is paused, pairs go to a second list that UnPause merges back. Paint maps the stored
 * pairs through the item's axis scales on the top plane, drawing connecting lines and a dot on the
 * newest point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.Manager;
using qualelia.Client.View;

namespace FlexibleDiagram
{
    /// <summary>
    /// Summary description for ItemXYPair.
    /// </summary>
    struct Pair
    {
        public double X;
        public double Y;
        /// <summary>
        /// When false, Paint draws no line from the previous point to this one; AdvanceTime sets it
        /// false after a gap in the enable signal in trajectory mode.
        /// </summary>
        public bool ConnectToNextPoint;

        public Pair(double x, double y, bool bConnectToNextPoint)
        {
            X = x;
            Y = y;
            ConnectToNextPoint = bConnectToNextPoint;
        }
    }

    internal class ItemXYPair : IItem
    {
        //_________________________________________________________
        //                          Field

        Manager manager;
        ItemXYPairSettings settings;

        /// <summary>
        /// Resolved from EnableID; when EnableID is set, samples are taken only where this channel
        /// is nonzero.
        /// </summary>
        IChannelInfo2 triggerChannelInfo;
        /// <summary>
        /// Resolved from ResetId; a nonzero value at a sample time clears the visible pairs.
        /// </summary>
        IChannelInfo2 resetChannelInfo;
        IChannelInfo2 xSignalInfo;
        IChannelInfo2 ySignalInfo;

        /// <summary>
        /// Set when the enable signal was zero at a skipped sample, so the next stored pair can
        /// start a new track segment; cleared after each stored pair and by ClearPaintData.
        /// </summary>
        bool bPreviousEnableFalse = false;


        /// <summary>
        /// Oldest first; AddPair drops from the front once the count exceeds TrackedPairs.
        /// </summary>
        LinkedList<Pair> pairValues;
        /// <summary>
        /// Pairs gathered while the manager is paused; capped the same way and moved into
        /// pairValues by UnPause.
        /// </summary>
        LinkedList<Pair> pausedPairValues;

        //_________________________________________________________
        //                          Constructors
        //

        public ItemXYPair(Manager manager, ItemXYPairSettings settings)
        {
            this.manager = manager;
            // Stores the caller's object itself; ApplySettings later replaces it with a clone.
            this.settings = settings;

            pairValues = new LinkedList<Pair>();
            pausedPairValues = new LinkedList<Pair>();
            
            SetChannels();
        }

		public static string InitialName = Properties.Resources.XYPairString;

		//_________________________________________________________
		//                          Functions

        public ItemXYPairSettings CreateSettings()
		{
			return (ItemXYPairSettings) settings.Clone();
		}

       


        private void SetChannels()
        {
            AddChannel(settings.XSignalID, ref xSignalInfo);

            AddChannel(settings.YSignalID, ref ySignalInfo);

            AddChannel(settings.EnableID, ref triggerChannelInfo);

            AddChannel(settings.ResetId, ref resetChannelInfo);
        }

        /// <summary>
        /// Keeps the current reference when it already points at the requested id. Otherwise it
        /// releases the old one and asks the provider for a new one, leaving the field null if the
        /// provider returns none.
        /// </summary>
        private void AddChannel(string id, ref IChannelInfo2 channel)
        {
            if (channel != null && channel.Id == id)
                return;
            
            if (channel != null)
                RemoveChannelReference(ref channel);

            IChannelInfo2 [] channels = null;
            manager.View.Provider.AddReferencesEx(new string[] { id}, out channels);
            if (channels != null && channels.Length > 0)
                channel = channels[0];
        }

        private void RemoveChannelReference(ref IChannelInfo2 channel)
        {
            if (channel == null)
                return;
            manager.View.Provider.RemoveReferences(new[] { channel.Id });
            // Nulling the field makes the null checks in AddChannel, AdvanceTime and GetChannels
            // treat the channel as absent.
            channel = null;
        }

        //_________________________________________________________
        //                          IItem implementation

        public Manager Manager
        {
            get
            {
                return manager;
            }
        }

        public int ColorIndex
		{
			get
			{
				return settings.ColorIndex;
			}
			set
			{
				settings.ColorIndex = value;
			}
		}

        public int DrawPosition
        {
            get
            {
                return settings.DrawPosition;
            }
        }

        public string Name
        {
            get
            {
                return settings.Name;
            }
        }

        public int XAxis
		{
            get { return settings.XAxis; }
			set{settings.XAxis = value;}
		}

		public int YAxis
		{
			get{ return settings.YAxis;}
			set{settings.YAxis = value;}
		}

        // for license-check of Advanced/PQUEX-Diagram-Component
        public bool LicenseRequired
        {
            get { return true; }
        }

		/// <summary>
		/// Always true; the item counts as active even with no channels resolved.
		/// </summary>
		public bool IsActive() { return true; }

        public void ApplySettings(ItemXYPairSettings newSettings, SettingsActions actions)
        {
            // Both lists are trimmed from the oldest end to the new limit: 10 stored pairs with
            // TrackedPairs 3 drop the first 7.
            int NewMaxCount = newSettings.TrackedPairs;

            if (settings.SamplingMethod != newSettings.SamplingMethod ||
                settings.SamplingPeriod != newSettings.SamplingPeriod)
            {
                // A change of sampling method or period discards every stored pair, so no pair
                // sampled under the old spacing remains in either list.
                NewMaxCount = 0;
            }

            settings = (ItemXYPairSettings)newSettings.Clone();

            while (pairValues.Count > NewMaxCount)
                pairValues.RemoveFirst();

            while (pausedPairValues.Count > NewMaxCount)
                pausedPairValues.RemoveFirst();

            // Re-resolves channels after the new settings are in place; unchanged ids keep their
            // references.
            SetChannels();
        }

        public void UnPause()
        {
            IEnumerator<Pair> pairValueEnumerator = pausedPairValues.GetEnumerator();
            int count = pausedPairValues.Count;
            for (int i = 0; i < count; i++)
            {
                pairValueEnumerator.MoveNext();
                Pair pv = pairValueEnumerator.Current;

                // Goes through the capped add, so merging more pairs than TrackedPairs keeps only
                // the newest.
                AddPair(pv,false);
            }

            pausedPairValues.Clear();
        }

        public void Paint(Graphics gfx, int zIndex)
        {
            // Draws only on the top plane, PlaneCount - 1.
            if (zIndex != manager.LayoutManager.PlaneCount - 1)
                return;
            //
			//Get resources
			//
            int dotSize = settings.DotSize;
            int trackWidth = settings.TrackWidth;
			Brush dotBrush = manager.ResManager.ManagedBrush(manager.Res.colorPool[settings.ColorIndex], false);
			Pen trackPen = manager.ResManager.ManagedPen(manager.Res.colorPool[settings.ColorIndex], trackWidth);

            //
            //Calculate
            //
            AxisValue yAxis = manager.AcManager.GetValueAxis(this);
            AxisBase xAxis = manager.AbManager.GetBaseAxis(this);

            ScaleDouble ys = yAxis.CurrentScale;
            ScaleDouble xs = xAxis.CurrentScale;
            //
            //Store graphics state
            //
            GraphicsState gfxState = gfx.Save();
            // Antialiasing is set after Save, so the Restore at the end puts back the caller's
            // smoothing mode.
            gfx.SmoothingMode = SmoothingMode.AntiAlias;
            //
            //Drawing the dot
            //
            Point lastPoint = new Point();
            // Stays false until the first non-NaN pair, so no line starts from the default point.
            bool bHasLastPoint = false;
            Point pt = new Point();
            // With horizontal base alignment, X maps to the horizontal pixel axis; otherwise the
            // two are swapped.
            bool bX = manager.LayoutManager.BaseAlign == Alignment.Horizontal;
            int count = pairValues.Count;
            IEnumerator<Pair> pairValueEnumerator = pairValues.GetEnumerator();
            for (int i = 0; i < count; i++)
            {
                pairValueEnumerator.MoveNext();
                Pair pv = pairValueEnumerator.Current;
                // NaN pairs are skipped without updating lastPoint, so the line goes from the last
                // valid point to the next valid one.
                if (Double.IsNaN(pv.X) || Double.IsNaN(pv.Y))
                    continue;

                int dispx = xs.TransformToPixel(pv.X);
                int dispy = ys.TransformToPixel(pv.Y);
                if (bX)
                    pt = new Point(dispx, dispy);
                else
                    pt = new Point(dispy, dispx);
                //
                //connecting line
                //
                if(bHasLastPoint && lastPoint != pt && trackWidth > 0 && pv.ConnectToNextPoint)
                    gfx.DrawLine(trackPen, lastPoint, pt);
                //
                //dot
                //
                if(i == count-1 && dotSize > 0)
                    gfx.FillEllipse(dotBrush, pt.X - dotSize/2, pt.Y - dotSize/2, dotSize, dotSize);
                // Only the newest pair (i == count - 1) gets a dot, centred on it: dotSize 8 at
                // (100, 50) fills the 8x8 box from (96, 46). If the newest pair is NaN, no dot is
                // drawn.
                lastPoint = pt;
                bHasLastPoint = true;
            }
            //
            //Restore graphics
            //
            gfx.Restore(gfxState);
        }
        public void Paint(IntPtr hdc, int zIndex)
        {
        }

        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("XYPair");
            settings.SaveToXml(xmlOut);	
            xmlOut.WriteEndElement();
        }

        //_________________________________________________________
        //                          IAdvanceable implementation

		private long lastUsedX = -1;
        /// <summary>
        /// Each prevT field holds the last valid advance stamp of its channel. A value of -1 means
        /// none has been seen yet, so the next advance only records a stamp without reading.
        /// </summary>
        private long prevTTrigger = -1;
        private long prevTReset = -1;
        private long prevTX = -1;
        private long prevTY = -1;
       
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // Every read range starts at the previous stamp; its end is moved only when that
            // channel is read during this call.
            TimeRange rangeReadTrig = new TimeRange(prevTTrigger, prevTTrigger);
            TimeRange rangeReadReset = new TimeRange(prevTReset, prevTReset);
            TimeRange rangeReadX = new TimeRange(prevTX, prevTX);
            TimeRange rangeReadY = new TimeRange(prevTY, prevTY);

            IChannelDataIterator triggerChannelIterator = null;
            IChannelDataIterator resetChannelIterator = null;
            IChannelData xChannelIterator;
            IChannelData yChannelIterator;

            if (triggerChannelInfo != null)
            {
                // Advance stamps are looked up per provider, indexed by the channel's ProviderId.
                long timeTrigger = advanceInfos[triggerChannelInfo.ProviderId].AdvanceTime;

                if (timeTrigger != AdvanceInfo.InvalidStamp)
                {
                    // Reads only when a previous stamp exists and time has not gone backwards. The
                    // stamp is stored even when no read happens, so after a backward jump reading
                    // restarts from the new stamp.
                    if (prevTTrigger >= 0 && timeTrigger >= prevTTrigger)
                    {
                        rangeReadTrig.End = timeTrigger;
                        triggerChannelIterator = triggerChannelInfo.Data != null ? triggerChannelInfo.Data.Read(ref rangeReadTrig) : null;
                    }
                    prevTTrigger = timeTrigger;
                }
            }
            if (resetChannelInfo != null)
            {
                long timeReset = advanceInfos[resetChannelInfo.ProviderId].AdvanceTime;

                if (timeReset != AdvanceInfo.InvalidStamp)
                {
                    if (prevTReset >= 0 && timeReset >= prevTReset)
                    {
                        rangeReadReset.End = timeReset;
                        resetChannelIterator = resetChannelInfo.Data != null ? resetChannelInfo.Data.Read(ref rangeReadReset) : null;
                    }
                    prevTReset = timeReset;
                }
            }

            // Trigger and reset stamps stay current even when the X or Y channel is missing.
            if (xSignalInfo == null || ySignalInfo == null)
                return;

            xChannelIterator = null;
            yChannelIterator = null;

            long timeX = advanceInfos[xSignalInfo.ProviderId].AdvanceTime;
            if (timeX != AdvanceInfo.InvalidStamp)
            {
				
				// lastUsedX anchors the sampling grid. The first call with a valid X stamp leaves
				// it at -1, because prevTX is still -1; the second sets it to the first stamp;
				// only the third reads X, so the grid starts at the first stamp rather than at
				// zero.
				if(lastUsedX < 0)
					lastUsedX = prevTX; //prevent ugly skip on first advance
                else if (prevTX >= 0 && timeX >= prevTX)
                {
                    rangeReadX.End = timeX;
                    xChannelIterator = xSignalInfo.Data;
                }
                prevTX = timeX;
            }
            long timeY = advanceInfos[ySignalInfo.ProviderId].AdvanceTime;
            if (timeY != AdvanceInfo.InvalidStamp)
            {
                if (prevTY >= 0 && timeY >= prevTY)
                {
                    rangeReadY.End = timeY;
                    yChannelIterator = ySignalInfo.Data;
                }
                prevTY = timeY;
            }

            // With no EnableID every grid point is sampled; otherwise the enable iterator must
            // exist and read nonzero.
            bool triggerIsEmpty = String.IsNullOrEmpty(settings.EnableID);

            if (xChannelIterator == null || yChannelIterator == null)
                return;

            long period = GetAdvancePeriod();

            IChannelDataIterator readX = xChannelIterator.Read(ref rangeReadX);
            IChannelDataIterator readY = yChannelIterator.Read(ref rangeReadY);
            // Samples are taken only inside the span that all read channels cover, from the latest
            // begin to the earliest end. Read takes its range by ref, so these values are the
            // ranges as returned.
            long end = Math.Min(rangeReadX.End, rangeReadY.End);
            if (triggerChannelInfo != null)
                end = Math.Min(end, rangeReadTrig.End);
            long begin = Math.Max(rangeReadX.Begin, rangeReadY.Begin);
            if (triggerChannelInfo != null)
                begin = Math.Max(begin, rangeReadTrig.Begin);

            
            // First grid point at or after begin; see GetNext.
            long readEnd = GetNext(lastUsedX, begin, period);

            if (readEnd < 0 || readEnd >= end)
                return;

            if(!triggerIsEmpty && triggerChannelIterator == null) //always hold the latest paint unti a valid enable signal is avaible
                return;

            // Stops at the end of any read buffer or once readEnd reaches end.
            for (; (triggerIsEmpty || !triggerChannelIterator.IsEob()) &&
                    !readX.IsEob() && !readY.IsEob();
                    readEnd += period)
            {
                if (readEnd >= end)
                    break;

                bool bClear = false;
                if (resetChannelIterator != null)
                {
                    resetChannelIterator.GotoX(readEnd);
                    // A nonzero reset value clears the visible pairs and skips that sample without
                    // moving lastUsedX.
                    if (resetChannelIterator.CurrentDouble != 0)
                        bClear = true;
                }
                if (bClear)
                {
                    ClearPaintData();
                    continue;
                }

                if (triggerIsEmpty)
                {
                    // Do not read trigger if empty
                }
                else  
                {
                    
                    triggerChannelIterator.GotoX(readEnd);
                    // Enable zero: the sample is skipped, lastUsedX is kept, and the next stored
                    // pair is marked as following a gap.
                    if (triggerChannelIterator.CurrentDouble == 0)
                    {
                        bPreviousEnableFalse = true;
                        continue; //no data to add
                    }
                }

                readX.GotoX(readEnd);
                readY.GotoX(readEnd);

                double x = readX.CurrentDouble;
                double y = readY.CurrentDouble;

                // Connected to the previous pair unless trajectory mode is on and enable was off
                // just before. Example: enable 1, 0, 1 in trajectory mode stores pairs at the
                // first and third samples, and the third has no connecting line.
                Pair pair = new Pair(x, y, !settings.TrajectoryMode || !bPreviousEnableFalse);
                AddPair(pair);

                // lastUsedX advances only for stored samples.
                lastUsedX = readEnd;
                bPreviousEnableFalse = false;
            }
        }

        private void AddPair(Pair p)
        {
            // Routes the pair by the manager's current pause state.
            AddPair(p, manager.Paused);
        }

        private void AddPair(Pair p,bool bPaused)
        {
            if(bPaused)
                AddPair(p, pausedPairValues);
            else
				AddPair(p, pairValues);
        }

        private void AddPair(Pair p, LinkedList<Pair> list)
        {
            list.AddLast(p);
            // Keeps at most TrackedPairs items by dropping the oldest; with TrackedPairs 0 the
            // list stays empty.
            if (list.Count > settings.TrackedPairs)
                list.RemoveFirst();
        }

        private long GetAdvancePeriod()
        {
            if (xSignalInfo == null || ySignalInfo == null)
                return 1;

            // EverySample steps by the X channel's timebase. Otherwise SamplingPeriod is
            // multiplied by 10000, with values below 1 raised to 1, so the default of 50 gives
            // 500000.
            if (settings.SamplingMethod == XYSamplingMethod.EverySample)
                return xSignalInfo.Channel.Timebase;
            else
                return Math.Max(1, settings.SamplingPeriod) * 10000; //frequency * X;
        }

        /// <summary>
        /// Returns the smallest reference plus m times period, with m at least 1, that is at or
        /// after bound, or -1 when bound is not past reference. Example: reference 100, period 50,
        /// bound 251 gives n = 3 and 300; bound 250 gives n = 2 and 250.
        /// </summary>
        private long GetNext(long reference, long bound, long period)
        {
            if (bound <= reference)
                return -1;
            long n = (bound - reference - 1) / period;
            return reference + ((n + 1) * period);
        }


		public void ResetAdvanceParameters()
		{
            // Sets every stamp back to -1, so the following advances repeat the warm-up in
            // AdvanceTime before any pair is read.
            lastUsedX = -1;
            prevTTrigger = -1;
            prevTReset = -1;
            prevTX = -1;
            prevTY = -1;
		}

        public void ClearPaintData()
        {
            // Only the visible list is cleared; pairs collected during a pause survive and return
            // on UnPause.
            pairValues.Clear();
            bPreviousEnableFalse = false;
        }

        //_________________________________________________________
        //                          IDisposable implementation
        public void Dispose()
        {
            RemoveChannelReference(ref triggerChannelInfo);
            RemoveChannelReference(ref resetChannelInfo);
            RemoveChannelReference(ref xSignalInfo);
            RemoveChannelReference(ref ySignalInfo);
        }

        public void GetVisibleExtremes(out double vMin, out double vMax)
        {
            // Only Y values are considered; with no pairs, vMin stays at positive infinity and
            // vMax at negative infinity.
            vMax = Double.NegativeInfinity;
            vMin = Double.PositiveInfinity;
            foreach (Pair pv in pairValues)
            {
                vMin = Math.Min(vMin, pv.Y);
                vMax = Math.Max(vMax, pv.Y);
            }
        }

        //_________________________________________________________

        public void GetChannels(List<string> channels)
        {
            // Only resolved channels are reported, in the order X, Y, enable, reset.
            if (xSignalInfo != null)
                channels.Add(xSignalInfo.Id);

            if (ySignalInfo != null)
                channels.Add(ySignalInfo.Id);

            if (triggerChannelInfo != null)
                channels.Add(triggerChannelInfo.Id);

            if (resetChannelInfo != null)
                channels.Add(resetChannelInfo.Id);
        }
    }
}
