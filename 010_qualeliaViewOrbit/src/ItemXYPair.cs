/*
 * Samples two channels as X/Y pairs over successive time windows and keeps the most recent pairs
 * for drawing as a trail. AdvanceTime reads the X, Y and optional enable and reset channels
 * between the previous and current time. It steps through that window on a grid anchored at the
 * last used sample time and appends each enabled pair through AddPair. While the manager is
 * paused, new pairs go to a separate list that UnPause later replays into the visible one, and
 * both lists are capped at TrackedPairs by dropping the oldest. Paint maps the visible pairs
 * through the base and value axis scales, joins them with lines and marks the newest with a dot;
 * channel references are taken in SetChannels and released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using qualelia.Data;
using qualelia.Client.Data;
using qualelia.View.Interfaces;
using qualelia.View.Data;
using qualelia.View.Orbit.Settings;

using qualelia.View.Orbit.Properties;

namespace qualelia.View.Orbit
{
    struct Pair
    {
        /// <summary>
        /// Raw channel values, not pixels; Paint converts X with the base axis scale and Y with the
        /// value axis scale.
        /// </summary>
        public float X, Y;
        /// <summary>
        /// Paint reads this flag on the newer point of each segment, so false suppresses the line
        /// from the previous point to this one, not the line to the next point.
        /// </summary>
        public bool ConnectToNextPoint;

        public Pair(float x, float y, bool bConnectToNextPoint)
        {
            X = x;
            Y = y;
            ConnectToNextPoint = bConnectToNextPoint;
        }
    }
    class ItemXYPair : IItem, IDisposable
    {
        public static string InitialName = Resources.XYPairString;

        private Manager manager;
        private ItemXYPairSettings settings;

        private IChannelInfo triggerChannelInfo;
        private IChannelInfo resetChannelInfo;
        private IChannelInfo xSignalInfo;
        private IChannelInfo ySignalInfo;
        /// <summary>
        /// True when the latest sampling step in AdvanceTime found the enable channel off; in
        /// trajectory mode it makes the next added pair start a new stroke. ClearPaintData resets
        /// it.
        /// </summary>
        private bool bPreviousEnableFalse;

        /// <summary>
        /// End of the last processed time window; -1 means there is no window yet, so the next
        /// AdvanceTime only initializes.
        /// </summary>
        private long previousTime = -1;
        /// <summary>
        /// Time of the last pair actually added; AdvanceTime anchors its sampling grid here, so
        /// steps stay evenly spaced across calls and across disabled stretches.
        /// </summary>
        private long lastUsedX = -1;

        /// <summary>
        /// Visible trail, oldest first; AddPair keeps it at no more than TrackedPairs entries.
        /// </summary>
        private LinkedList<Pair> pairValues;
        /// <summary>
        /// Pairs collected while manager.Paused is set, kept apart so the painted trail stays
        /// frozen until UnPause.
        /// </summary>
        private LinkedList<Pair> pausedPairValues;

        public ItemXYPair(Manager manager, ItemXYPairSettings settings)
        {
            this.manager = manager;
            this.settings = settings;
            this.pairValues = new LinkedList<Pair>();
            this.pausedPairValues = new LinkedList<Pair>();
            
            // Until channels resolve here (or later in ApplySettings), the info fields are null
            // and AdvanceTime samples nothing.
            SetChannels();
        }

        public ItemXYPairSettings CreateSettings()
        {
            // Returns a copy, so the caller can edit it and pass it back to ApplySettings without
            // touching the live settings.
            return (ItemXYPairSettings)settings.Clone();
        }

        private void SetChannels()
        {
            AddChannel(settings.XSignalID, ref xSignalInfo);
            AddChannel(settings.YSignalID, ref ySignalInfo);
            AddChannel(settings.EnableID, ref triggerChannelInfo);
            AddChannel(settings.ResetId, ref resetChannelInfo);
        }

        /// <summary>
        /// Keeps the current reference when its Id already matches; otherwise it releases that
        /// reference before asking the provider for the new id. If the provider returns null or an
        /// empty array, the field stays null and the channel is then skipped by AdvanceTime and
        /// GetChannels.
        /// </summary>
        private void AddChannel(string id, ref IChannelInfo channel)
        {
            if (channel != null && channel.Id == id)
                return;

            if (channel != null)
                RemoveChannelReference(ref channel);

            IChannelInfo[] infos = manager.View.Provider.AddReferences(new string[] { id });
            if (infos != null && infos.Length > 0)
                channel = infos[0];
        }

        private void RemoveChannelReference(ref IChannelInfo channel)
        {
            if (channel == null)
                return;
            manager.View.Provider.RemoveReferences(new string[] { channel.Id });
            channel = null;
        }
        #region Public properties
        public Manager Manager
        {
            get { return manager; }
        }

        public int ColorIndex
        {
            get { return settings.ColorIndex; }
            set { settings.ColorIndex = value; }
        }

        public int DrawPosition
        {
            get { return settings.DrawPosition; }
        }

        public string Name
        {
            get { return settings.Name; }
        }

        public int XAxis
        {
            get { return settings.XAxis; }
            set { settings.XAxis = value; }
        }

        public int YAxis
        {
            get { return settings.YAxis; }
            set { settings.YAxis = value; }
        }
        #endregion

        #region IItem Implementation
        public bool LicenseRequired
        {
            get { return false; }
        }

        public Bitmap Bitmap
        {
            get { return Resources.XYPair; }
        }

        public cytaRio.Shared.ProfileBaseType ProfileType
        {
            get { return cytaRio.Shared.ProfileBaseType.IBD; }
        } 
        
        public bool IsActive()
        {
            return true;
        }

        /// <summary>
        /// A change of sampling method or period sets maxPairs to 0 and empties both lists, so no
        /// pairs taken on the old grid remain. Otherwise the lists are only trimmed from the oldest
        /// end to the new TrackedPairs; for example, 10 stored pairs and a new limit of 4 drops the
        /// first 6. The settings are copied, so later edits by the caller do not reach the item.
        /// </summary>
        public void ApplySettings(ItemXYPairSettings newSettings, SettingsActions actions)
        {
            int maxPairs = newSettings.TrackedPairs;
            if (settings.SamplingMethod != newSettings.SamplingMethod ||
                settings.SamplingPeriod != newSettings.SamplingPeriod)
                maxPairs = 0;

            settings = (ItemXYPairSettings)newSettings.Clone();

            while (pairValues.Count > maxPairs)
            {
                pairValues.RemoveFirst();
            }

            while (pausedPairValues.Count > maxPairs)
            {
                pausedPairValues.RemoveFirst();
            }

            SetChannels();
        }

        /// <summary>
        /// Replays paused pairs oldest first into the visible list with bPaused false, so the
        /// TrackedPairs cap still applies and only the newest survive. The count is taken before
        /// the loop, and the paused list is cleared afterwards.
        /// </summary>
        public void UnPause()
        {
            var enumerator = pausedPairValues.GetEnumerator();
            for (int i = 0, nm = pausedPairValues.Count; i < nm; ++i)
            {
                enumerator.MoveNext();
                Pair p = enumerator.Current;
                AddPair(p, false);
            }
            pausedPairValues.Clear();
        }

        public void Paint(Graphics gfx, int zIndex)
        {
            // The trail is painted only for the last plane index, PlaneCount - 1; calls for every
            // other plane return at once.
            if (zIndex != manager.LayoutManager.PlaneCount - 1)
                return;

            int ds = settings.DotSize;
            int tw = settings.TrackWidth;

            Brush brush = manager.ResManager.ManagedBrush(manager.Res.colorPool[settings.ColorIndex], false);
            Pen pen = manager.ResManager.ManagedPen(manager.Res.colorPool[settings.ColorIndex], tw);

            AxisValue valueAxis = manager.AcManager.GetValueAxis(this);
            AxisBase baseAxis = manager.AbManager.GetBaseAxis(this);

            ScaleDouble scaleV = valueAxis.CurrentScale;
            ScaleDouble scaleB = baseAxis.CurrentScale;

            // The state is saved so that the antialiasing switched on below is undone by Restore
            // at the end.
            System.Drawing.Drawing2D.GraphicsState savestate = gfx.Save();
            gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Point prevPoint = new Point();
            Point currPoint = new Point();

            // With a vertical base alignment, the two pixel offsets are swapped, so X runs along
            // the vertical axis.
            bool bHorizontal = manager.LayoutManager.BaseAlign == Alignment.Horizontal;

            // Both arguments are the same count, so this is simply the number of visible pairs.
            int nItems = Math.Min(pairValues.Count, this.pairValues.Count);
            var enumerator = this.pairValues.GetEnumerator();

            for (int i = 0; i < nItems; ++i)
            {
                enumerator.MoveNext();
                Pair op = enumerator.Current;
                int ofsX = scaleB.TransformToPixel(op.X);
                int ofsY = scaleV.TransformToPixel(op.Y);

                if(bHorizontal)
                    currPoint = new Point(ofsX, ofsY);
                else
                    currPoint = new Point(ofsY, ofsX);

                // A segment needs a previous point, a nonzero track width, distinct pixel
                // positions and the newer point's flag. With the default TrackedPairs of 1 there
                // is never a previous point, so only the dot is drawn.
                if (i > 0 && prevPoint != currPoint && tw > 0 && op.ConnectToNextPoint)
                {
                    gfx.DrawLine(pen, prevPoint, currPoint);
                }

                // Only the newest pair gets a dot, centred on it with diameter DotSize; for
                // example, DotSize 8 at (100, 40) fills the 8x8 box starting at (96, 36).
                if (i == nItems - 1 && ds > 0)
                {
                    gfx.FillEllipse(brush, currPoint.X - ds / 2, currPoint.Y - ds / 2, ds, ds);
                }

                prevPoint = currPoint;
            }
            gfx.Restore(savestate);
        }

        public void Paint(IntPtr hdc, int zIndex)
        {
        }

        public void SaveToXml(qualelia.Client.View.IViewHost3 viewHost, System.Xml.XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("XYPair");
            settings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        public void AdvanceTime(long timeRef)
        {
            // On the first call, after time moves backwards, or after ResetAdvanceParameters, the
            // method just records the start point and samples nothing.
            if (previousTime < 0 || timeRef < previousTime || lastUsedX < 0)
            {
                previousTime = timeRef;
                lastUsedX = timeRef;
                return;
            }

            // Each read gets its own range because Read takes it by ref and may change it; all
            // four ranges start from the same bounds.
            TimeRange previousRange = new TimeRange(previousTime, timeRef);
            TimeRange xTimeRange = new TimeRange(previousTime, timeRef);
            TimeRange yTimeRange = new TimeRange(previousTime, timeRef);
            TimeRange resetTimeRange = new TimeRange(previousTime, timeRef);

            IChannelDataIterator triggerIt = null;
            if (triggerChannelInfo != null && triggerChannelInfo.Data != null)
                triggerIt = triggerChannelInfo.Data.Read(ref previousRange);

            IChannelDataIterator resetChannelIt = null;
            if (resetChannelInfo != null && resetChannelInfo.Data != null)
                resetChannelIt = resetChannelInfo.Data.Read(ref resetTimeRange);

            if (xSignalInfo != null && ySignalInfo != null)
            {
                IChannelData xChannel = xSignalInfo.Data;
                IChannelData yChannel = ySignalInfo.Data;

                // With no enable channel configured, every grid step counts as enabled; if one is
                // configured but could not be read (triggerIt null), nothing is sampled.
                bool nullEnable = string.IsNullOrEmpty(settings.EnableID);

                if (xChannel != null && yChannel != null)
                {
                    long itStep = GetAdvancePeriod();

                    IChannelDataIterator xIt = xChannel.Read(ref xTimeRange);
                    IChannelDataIterator yIt = yChannel.Read(ref yTimeRange);

                    // Sampling is limited to the overlap of the X, Y and enable windows as
                    // returned by Read.
                    long endX = Math.Min(yTimeRange.End, Math.Min(previousRange.End, xTimeRange.End));
                    long beginX = Math.Max(yTimeRange.Begin, Math.Max(previousRange.Begin, xTimeRange.Begin));

                    // Gives the first grid point at or after beginX, counting from lastUsedX in
                    // steps of itStep. It returns -1 when beginX is not past lastUsedX, and this
                    // call then samples nothing.
                    long offset = GetNext(lastUsedX, beginX, itStep);
                    if (offset >= 0 && offset < endX && (nullEnable || triggerIt != null))
                    {
                        // Each pass handles one grid point; besides end of buffer, the loop stops
                        // as soon as offset reaches endX.
                        while (!xIt.IsEob() && !yIt.IsEob())
                        {
                            bool bReset = false;
                            if (resetChannelIt != null)
                            {
                                // A nonzero reset value at this time clears the visible trail
                                // instead of adding a pair; the paused list is left as it is.
                                resetChannelIt.GotoX(offset);
                                if (resetChannelIt.CurrentFloat != 0.0)
                                    bReset = true;  
                            }

                            if (bReset)
                            {
                                ClearPaintData();
                            }
                            else
                            { 
                                bool bEnabled = nullEnable;
                                if (!bEnabled)
                                {
                                    triggerIt.GotoX(offset);
                                    if (triggerIt.CurrentFloat != 0.0f)
                                        bEnabled = true;
                                }

                                if (bEnabled)
                                {
                                    xIt.GotoX(offset);
                                    yIt.GotoX(offset);
                                    float newValueX = xIt.CurrentFloat;
                                    float newValueY = yIt.CurrentFloat;

                                    // Outside trajectory mode, every pair connects. In trajectory
                                    // mode, a pair taken right after a disabled step is not joined
                                    // to the previous one, which breaks the trail at gaps.
                                    bool bConnectToNextPoint = !settings.TrajectoryMode || !bPreviousEnableFalse;
                                    Pair p2 = new Pair(newValueX, newValueY, bConnectToNextPoint);
                                    AddPair(p2);
                                    // The grid anchor moves only when a pair is added, so disabled
                                    // steps do not shift later grid points.
                                    lastUsedX = offset;
                                }
                                bPreviousEnableFalse = !bEnabled;
                            }
                            

                            offset += itStep;
                            if (offset >= endX)
                                break;
                        }
                    }
                }
            }
            previousTime = timeRef;
        }

        private void AddPair(Pair p)
        {
            AddPair(p, manager.Paused);
        }

        private void AddPair(Pair p, bool bPaused)
        {
            if (bPaused)
                AddPair(p, pausedPairValues);
            else
                AddPair(p, pairValues); 
        }

        private void AddPair(Pair p, LinkedList<Pair> list)
        {
            list.AddLast(p);

            // Only one entry is removed per add, so a list already longer than the cap shrinks to
            // it only through ApplySettings. With TrackedPairs 0, the new pair is dropped at once.
            if (list.Count > settings.TrackedPairs)
                list.RemoveFirst();
        }

        /// <summary>
        /// Returns the grid step for AdvanceTime: the X channel's timebase for EverySample,
        /// otherwise SamplingPeriod in milliseconds with a floor of 1. For example, the default 50
        /// gives 50 * 10000 = 500000 ticks, and 0 gives 10000.
        /// </summary>
        private long GetAdvancePeriod()
        {
            // Initial values
            if (xSignalInfo == null || ySignalInfo == null)
                return 1;

            if (settings.SamplingMethod == XYSamplingMethod.EverySample)
                return xSignalInfo.Channel.Timebase;
            else
                return Math.Max(1, settings.SamplingPeriod) * TimeSpan.TicksPerMillisecond; // must convert from ms to 100ns
        }

        /// <summary>
        /// Returns the smallest reference + k * period, with k of at least 1, that is not below
        /// bound. For reference 100, bound 250 and period 50: amul = 149 / 50 = 2, so the result is
        /// 100 + 150 = 250. A bound of 251 gives amul 3 and a result of 300.
        /// </summary>
        private long GetNext(long reference, long bound, long period)
        {
            if (bound <= reference)
                return -1;

            long amul = (bound - (reference + 1)) / period;
            return reference + period * (amul + 1);
        }

        /// <summary>
        /// Makes the next AdvanceTime start over at its time argument without sampling.
        /// </summary>
        public void ResetAdvanceParameters()
        {
            previousTime = -1;
            lastUsedX = -1;
        }

        /// <summary>
        /// Clears only the visible trail; pairs held while paused are kept and appear after
        /// UnPause.
        /// </summary>
        public void ClearPaintData()
        {
            pairValues.Clear();
            bPreviousEnableFalse = false;
        }

        /// <summary>
        /// Appends the ids of resolved channels only, in X, Y, enable, reset order.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            if (xSignalInfo != null)
            {
                channels.Add(xSignalInfo.Id);
            }

            if (ySignalInfo != null)
            {
                channels.Add(ySignalInfo.Id);
            }

            if (triggerChannelInfo != null)
            {
                channels.Add(triggerChannelInfo.Id);
            }

            if (resetChannelInfo != null)
            {
                channels.Add(resetChannelInfo.Id);
            }
        }

        public void ThrowAwayUnnecessaryData(int nrPlanes)
        {
        }

        /// <summary>
        /// Releases every provider reference taken by AddChannel and nulls the fields, so a second
        /// call does nothing more.
        /// </summary>
        public void Dispose()
        {
            RemoveChannelReference(ref triggerChannelInfo);
            RemoveChannelReference(ref resetChannelInfo);
            RemoveChannelReference(ref xSignalInfo);
            RemoveChannelReference(ref ySignalInfo);
        }

        /// <summary>
        /// Only the Y values of the visible pairs count; with no pairs, vMin stays +infinity and
        /// vMax stays -infinity.
        /// </summary>
        public void GetVisibleExtremes(out double vMin, out double vMax)
        {
            vMax = double.NegativeInfinity;
            vMin = double.PositiveInfinity;

            foreach (Pair p in this.pairValues)
            {
                vMin = Math.Min(vMin, p.Y);
                vMax = Math.Max(vMax, p.Y);
            }
        }
        
        #endregion
    }
}
