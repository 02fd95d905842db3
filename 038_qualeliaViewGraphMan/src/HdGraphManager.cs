/*
 * Drives a high-definition trend graph from a data reader that it looks up from the view host on
 * each access. The reader's Advance event feeds the newest per-store timestamps into a 200 ms
 * timer. That timer pushes the stamps forward and hands the oldest relevant one to scroll
 * updaters, which fetch data for the live and the scrolling channels. Each updater reports back
 * through ScrollUpdateCallback, storing a response time. A second timer, refTimer, moves the axes
 * smoothly toward that response time and applies the deferred channel refreshes. Annotation,
 * auto-zoom, length-axis jumps and toolbar or master commands act on the same axes and grid
 * markers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Skins;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Dialogs;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.SafeInvoke;
using qualelia.View.GraphMan.Utility;
using DevExpress.XtraEditors;
using qualelia.View.GraphMan.PropGrid;
using qualelia.View.Properties;
using ErrorProvider = System.Windows.Forms.ErrorProvider;
using Timer = System.Windows.Forms.Timer;

namespace qualelia.View.GraphMan
{
    public partial class HdGraphManager : GraphManager, ICommandableView, ILicensedView
    {
        public const string HdPluginViewType = "HdTrendGraph";
        /// <summary>
        /// Gates all real-time advancing in InternalAdvanceData; it is set only through the
        /// Licensed property.
        /// </summary>
        private bool licensed = true;

        /// <summary>
        /// Paints the axes on the UI thread; it is enabled only while the view is in real time, and
        /// SetActualRealTime re-enables it.
        /// </summary>
        private Timer refTimer;
        /// <summary>
        /// Last reference time passed to the updaters, used to hold small backward steps in
        /// InternalAdvanceData.
        /// </summary>
        private long prevTimeRef;
        /// <summary>
        /// Measured duration of the last refTimer tick, not the configured interval; GetRefTime
        /// steps by this amount.
        /// </summary>
        private TimeSpan refTimerSpan;
        private Stopwatch refTimerWatch;
        /// <summary>
        /// prevTime/responseTime drive the scrolling channels and livePrevTime/liveResponseTime
        /// drive the live ones; each prev value is the last time painted and each response value is
        /// the latest time an updater reported.
        /// </summary>
        private long prevTime;
        private long responseTime;
        /// <summary>
        /// Set when a finished scrolling updater reports MaxChanBaseChanged, and consumed by the
        /// next refTimer tick, which re-lays out every graph.
        /// </summary>
        private bool responseBaseChanged;
        private long livePrevTime;
        private long liveResponseTime;
        /// <summary>
        /// True while no Advance data has arrived for more than AdvanceSpan plus one second; it
        /// starts true so the first advance forces a full update.
        /// </summary>
        private bool pseudoPaused;
        private DateTime tPseudoPaused;
        /// <summary>
        /// Guards the four updater references and the updatedHdChannels2/3 hand-over shared between
        /// InternalAdvanceData and ScrollUpdateCallback.
        /// </summary>
        private object updaterLock;
        /// <summary>
        /// current* is the updater that is running now; next* collects the newest request while
        /// current* is busy and is promoted once current* is cleared.
        /// </summary>
        private HdScrollUpdater currentUpdater;
        private HdScrollUpdater nextUpdater;
        private HdScrollUpdater currentLiveUpdater;
        private HdScrollUpdater nextLiveUpdater;
        /// <summary>
        /// Number of 200 ms ticks the advance timer may extrapolate after one Advance event, and
        /// the ticks already done.
        /// </summary>
        private int advanceDataMax;
        private int advanceDataCount;
        private Timer advanceDataTimer;
        /// <summary>
        /// When true, UpdateHdChannels returns immediately; it is toggled through
        /// AllowUpdateHdChannels around zoom changes.
        /// </summary>
        private bool ignoreUpdateHdChannels;
        /// <summary>
        /// Three-stage refresh flag: stage 1 forces a full updater request; stage 2 (length axis)
        /// waits for the scrolling updater to finish; stage 3 makes refTimer_Tick rebuild every
        /// graph's transform and content.
        /// </summary>
        private bool updatedHdChannels;
        private bool updatedHdChannels2;
        private bool updatedHdChannels3;
        /// <summary>
        /// Guards the advance stamps, stores, counter and timer reference, because Advance may be
        /// raised on a non-UI thread while the timer ticks on the UI thread.
        /// </summary>
        private object advanceDataLock;
        /// <summary>
        /// Parallel lists: advanceDataStamps[i] is the current time stamp for the store named
        /// advanceDataStores[i].
        /// </summary>
        private IList<long> advanceDataStamps;
        private IList<string> advanceDataStores;
        private Timer dynamicVisibilityTimer;

        public HdGraphManager(bool bPlrMode, IViewHost3 viewHost)
            : base(bPlrMode, -2, viewHost)
        {
            ViewName = Resources.Recorder_HD_Description;
            // dataProvider is set before the reader events are hooked, so it exists before the
            // first Advance callback arrives.
            dataProvider = new HdGraphManDataProvider(viewHost);

            updaterLock = new object();

            refTimer = new Timer();
            refTimer.Interval = (int)Config.UpdateTime.TotalMilliseconds;
            refTimer.Tick += refTimer_Tick;
            // The timer runs only in real time; refTimer_Tick re-checks bRealTime on every tick
            // and stops itself otherwise.
            refTimer.Enabled = bRealTime;

            refTimerWatch = new Stopwatch();
            // Seeds the step size with the configured interval until the first tick measures the
            // real one.
            refTimerSpan = TimeSpan.FromMilliseconds(refTimer.Interval);

            dynamicVisibilityTimer = new Timer();
            dynamicVisibilityTimer.Interval = (int)Config.UpdateTime.TotalMilliseconds;
            dynamicVisibilityTimer.Tick += dynamicVisibilityTimer_Tick;
            dynamicVisibilityTimer.Enabled = true;

            pseudoPaused = true;
            tPseudoPaused = DateTime.UtcNow;

            advanceDataStamps = null;
            advanceDataStores = null;
            advanceDataLock = new object();
            advanceDataTimer = new Timer();
            // Fixed 200 ms step; AdvanceTime derives both the stamp back-off and the tick budget
            // from this interval.
            advanceDataTimer.Interval = 200;
            advanceDataTimer.Tick += AdvanceDataTick;

            // HdReader is null when there is no host or the host offers no reader; in that case
            // the view never receives Advance or SignalDataUpdated events.
            IHdReader reader = HdReader;
            if (reader != null)
            {
                reader.Advance += AdvanceTime;
                reader.SignalDataUpdated += SignalDataUpdated;
            }
        }

        /// <summary>
        /// Zoomed X scale saved by AutoZoomXY before it leaves real time; the Realtime setter
        /// restores it when real time is switched back on.
        /// </summary>
        private Scale preAutoScale;

        protected override void Dispose(bool disposing)
        {
            if (disposing && !bDisposed)
            {
                // refTimer is disposed without a null check, so the bDisposed guard keeps this
                // block from running twice.
                refTimer.Enabled = false;
                refTimer.Dispose();
                refTimer = null;

                dynamicVisibilityTimer?.Dispose();
                dynamicVisibilityTimer = null;

                IHdReader reader = HdReader;
                if (reader != null)
                {
                    reader.Advance -= AdvanceTime;
                    reader.SignalDataUpdated -= SignalDataUpdated;
                }

                // The advance timer is nulled under the lock so that an AdvanceTime or
                // AdvanceDataTick still running on another thread sees null and returns instead of
                // starting a disposed timer.
                lock (advanceDataLock)
                {
                    advanceDataTimer.Enabled = false;
                    advanceDataTimer.Dispose();
                    advanceDataTimer = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Looked up from the view host on every access and not cached, so it follows the host's
        /// current service and yields null without a host.
        /// </summary>
        public IHdReader HdReader
        {
            get
            {
                IHdReader reader = null;
                var host = ViewHost;
                if (host != null)
                    reader = host.GetService(typeof(IHdReader)) as IHdReader;
                return reader;
            }
        }

        public IHdChannelManager HdChannelManager
        {
            get
            {
                IHdReader reader = HdReader;
                IHdChannelManager manager = null;
                if (reader != null)
                    manager = reader.ChannelManager;
                return manager;
            }
        }

        public IHdTimeSynchronizer TimeSynchronizer
        {
            get
            {
                IHdReader reader = HdReader;
                IHdTimeSynchronizer sync = null;
                if (reader != null)
                    sync = reader.TimeSynchronizer;
                return sync;
            }
        }

        public IUserInfoProvider UserInfoProvider
        {
            get
            {
                var host = ViewHost;
                if (host != null)
                    return host.GetService(typeof(IUserInfoProvider)) as IUserInfoProvider;
                return null;
            }
        }

        /// <summary>
        /// Collects only text channel references from every Y axis of every graph, in graph and
        /// axis order.
        /// </summary>
        internal List<HdTextChannelRef> GetHdTextChannelRefs()
        {
            List<HdTextChannelRef> channelRefs = new List<HdTextChannelRef>();

            foreach (Graph g in Graphs)
            {
                foreach (var yAxis in g.yAxises)
                {
                    foreach (ChannelRef cRef in yAxis.channelRefs)
                    {
                        HdTextChannelRef tcRef = cRef as HdTextChannelRef;
                        if (tcRef != null)
                            channelRefs.Add(tcRef);
                    }
                }
            }
            return channelRefs;
        }

        /// <summary>
        /// Builds one list from up to four sources: the X axis live channels first, then per graph
        /// the Graph2D zone channels and per Y axis the dynamic min/max channels and the
        /// channel-reference channels. addLiveChannels and addPaintChannels select which sources
        /// are included, and duplicates are not removed.
        /// </summary>
        internal List<HdChannel> GetHdChannels(bool addLiveChannels, bool addPaintChannels)
        {
            List<HdChannel> hdChannels = new List<HdChannel>();

            if (addLiveChannels)
            {
                IHdAxis hdAxis = XAxis as IHdAxis;
                if (hdAxis != null)
                    hdAxis.AddLiveChannels(hdChannels);
            }

            foreach (Graph graph in Graphs)
            {
                if (addPaintChannels)
                {
                    Graph2D graph2D = graph as Graph2D;
                    if (graph2D != null)
                    {
                        HdChannel ch = graph2D.BeginZone as HdChannel;
                        if (ch != null)
                            hdChannels.Add(ch);

                        ch = graph2D.EndZone as HdChannel;
                        if (ch != null)
                            hdChannels.Add(ch);
                    }
                }

                foreach (YAxis yAxis in graph.yAxises)
                {
                    if (addLiveChannels)
                    {
                        HdChannel ch = yAxis.DynamicMinChannel as HdChannel;
                        if (ch != null)
                            hdChannels.Add(ch);

                        ch = yAxis.DynamicMaxChannel as HdChannel;
                        if (ch != null)
                            hdChannels.Add(ch);
                    }

                    if (addPaintChannels)
                    {
                        foreach (ChannelRef cRef in yAxis.channelRefs)
                        {
                            IHdChannelRef hcRef = cRef as IHdChannelRef;
                            if (hcRef != null && hcRef is IHdChannelRef)
                                hcRef.AddChannels(hdChannels, true);
                        }
                    }
                }
            }
            return hdChannels;
        }

        /// <summary>
        /// Only a length axis needs this: after a reference is removed it is given the remaining
        /// paint channels, without the live ones.
        /// </summary>
        internal void OnChannelRefRemoved()
        {
            HdLengthAxis hdLengthAxis = XAxis as HdLengthAxis;
            if (hdLengthAxis != null)
            {
                List<HdChannel> hdChannels = GetHdChannels(false, true);
                hdLengthAxis.OnChannelsUpdated(hdChannels);
            }
        }

        public override void OnChannelsUpdated()
        {
            base.OnChannelsUpdated();
            UpdateHdChannels();
        }

        public bool AllowUpdateHdChannels
        {
            set { ignoreUpdateHdChannels = !value; }
        }

        /// <summary>
        /// A null ids list is passed on unchanged to every graph; SignalDataUpdated passes a single
        /// id to refresh one channel.
        /// </summary>
        public void UpdateHdChannels(List<string> ids = null)
        {
            if (ignoreUpdateHdChannels)
                return;

            foreach (Graph g in Graphs)
                g.UpdateHdChannels(ids);
        }


        public bool UpdatedHdChannels
        {
            set { updatedHdChannels = value; }
        }


        void SignalDataUpdated(string id)
        {
            // The reader can raise this event off the UI thread, so the call is re-queued
            // asynchronously with BeginInvoke before any graph is touched.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SignalDataUpdated), id);
            }
            else
            {
                List<string> ids = new List<string>() { id };
                UpdateHdChannels(ids);
            }
        }

        /// <summary>
        /// Falls back to two seconds when no reader is present; this span sets the extrapolation
        /// budget, the pseudo-pause timeout and the back-step tolerance.
        /// </summary>
        public TimeSpan AdvanceSpan
        {
            get
            {
                IHdReader reader = HdReader;
                if (reader == null)
                    return TimeSpan.FromSeconds(2);
                return reader.AdvanceSpan;
            }
        }

        /// <summary>
        /// Handles the reader's Advance event. The stamps are stored 200 ms early and the tick
        /// budget is reset, so each Advance restarts extrapolation from fresh data. Example with a
        /// 2 s AdvanceSpan: advanceDataMax = 2000 / 200 = 10 ticks. The first tick moves a stamp t
        /// - 200 ms back to t, and the tenth moves it to t + 1800 ms.
        /// </summary>
        private void AdvanceTime(IList<string> stores, IList<long> stamps)
        {
            if (HdChannelManager == null)
                return;

            try
            {
                lock (advanceDataLock)
                {
                    if (advanceDataTimer == null)
                        return;
                    advanceDataStores = stores;
                    // A new list is created rather than reusing the old one, so a list already
                    // handed to InternalAdvanceData is not changed by a later Advance.
                    advanceDataStamps = new List<long>();
                    foreach (long t in stamps)
                        advanceDataStamps.Add(t - (TimeSpan.FromMilliseconds(200).Ticks));// advance 200 ms before last stamp
                    advanceDataCount = 0;
                    advanceDataMax = (int)(AdvanceSpan.TotalMilliseconds / advanceDataTimer.Interval);
                }

                // A Windows Forms timer has to be started on the UI thread, so off-thread events
                // start it through a synchronous Invoke.
                if (InvokeRequired)
                {
                    Invoke(new Action(() => { advanceDataTimer.Start(); }));
                }
                else
                    advanceDataTimer.Start();
            }
            catch
            { }
        }

        /// <summary>
        /// Runs on the UI thread. Each tick inside the budget moves every stamp forward by one
        /// interval and passes the same list, already moved, to InternalAdvanceData. When the
        /// budget is used up the timer stops until the next Advance event.
        /// </summary>
        private void AdvanceDataTick(object sender, EventArgs e)
        {
            IList<long> stamps = null;
            IList<string> stores = null;
            lock (advanceDataLock)
            {
                if (advanceDataTimer != null)
                {
                    if (advanceDataCount < advanceDataMax)
                    {
                        ++advanceDataCount;
                        stamps = advanceDataStamps;
                        stores = advanceDataStores;
                        for (int i = 0; i < advanceDataStamps.Count; ++i)
                            advanceDataStamps[i] += TimeSpan.FromMilliseconds(advanceDataTimer.Interval).Ticks;
                    }
                    else
                        advanceDataTimer.Stop();
                }
            }
            // The data is processed outside the lock so that a concurrent AdvanceTime is not
            // blocked by the updater work.
            if (stores != null && stamps != null)
                InternalAdvanceData(stores, stamps);
        }

        /// <summary>
        /// Returns the oldest stamp among the stores that feed a valid, active, non-text channel,
        /// so the graph never moves past the slowest store it shows. Channels whose store is not in
        /// the list are ignored, and long.MaxValue means that nothing matched.
        /// </summary>
        private long MinAdvanceData(IList<string> stores, IList<long> stamps, ICollection<HdChannel> hdChannels)
        {
            long minStamp = long.MaxValue;
            int storeIdx;
            foreach (HdChannel channel in hdChannels)
            {
                if (HdId.GetType(channel.Id) == HdChannelType.Text)
                    continue;
                if (!channel.Valid || !channel.Active)
                    continue;

                // stores and stamps are matched by index, so both lists must have the same order
                // and length.
                storeIdx = stores.IndexOf(HdId.GetStoreName(channel.Id));
                if (storeIdx >= 0)
                    minStamp = Math.Min(minStamp, stamps[storeIdx]);
            }
            return minStamp;
        }

        private void InternalAdvanceData(IList<string> stores, IList<long> stamps)
        {
            if (HdChannelManager == null)
                return;
            long minStamp = MinAdvanceData(stores, stamps, GetHdChannels(true, true));
            // long.MaxValue means that no channel matched, and no advance is made.
            if (minStamp < long.MaxValue)
                InternalAdvanceData(minStamp);
        }

        /// <summary>
        /// Issues a data request at timeRef, keeping at most one running updater (current) and one
        /// pending updater (next) per kind. When current is busy, the request only creates or
        /// refreshes next, so bursts of advances collapse into one pending request. A hidden view
        /// is skipped unless force is set.
        /// </summary>
        private void AdvanceUpdaters(ref HdScrollUpdater current, ref HdScrollUpdater next, long timeRef, bool isLive, bool force)
        {
            if (hidden && !force)
                return;

            long lengthRef = -1;
            // The request window defaults to the visible X range, or to 8 s when that range is
            // empty.
            long resAxis = XAxis.Range.IsEmpty ? TimeSpan.FromSeconds(8).Ticks : XAxis.Range.Range.Ticks;
            if (XAxis is HdLengthAxis)
            {
                if (XAxis.Range.IsEmpty || updatedHdChannels)
                {
                    // length window reset from scratch
                    HdLengthAxis hdLengthAxis = (HdLengthAxis)XAxis;
                    lengthRef = hdLengthAxis.ZoomedLengthScale.Span;
                }
                else
                    resAxis = timeRef - XAxis.Range.Begin;  // set actual time window
            }
            // Adds a 5 s margin to the window; for example, a 60 s time range requests 65 s of
            // data.
            resAxis += TimeSpan.FromSeconds(5).Ticks;

            if (current == null)
            {
                if (next == null)
                    current = new HdScrollUpdater(this, timeRef, resAxis, lengthRef, isLive);
                else
                    current = next;
                // next is cleared here because its request has been taken over by current.
                next = null;

                current.Update(timeRef, resAxis, lengthRef);

                // A failed start leaves current null, so the next advance creates or promotes an
                // updater again.
                if (!current.Start())
                    current = null;
            }
            else
            {
                if (next == null)
                    next = new HdScrollUpdater(this, timeRef, resAxis, lengthRef, isLive);
                else
                    next.Update(timeRef, resAxis, lengthRef);
            }
        }

        /// <summary>
        /// Common entry for all data-driven advancing: it records that data arrived, leaves
        /// pseudo-pause, damps small backward jumps and then, under updaterLock, issues the live
        /// and scrolling updater requests.
        /// </summary>
        void InternalAdvanceData(long timeRef)
        {
            tPseudoPaused = DateTime.UtcNow;
            if (pseudoPaused)
            {
                pseudoPaused = false;
                updatedHdChannels = true; // always force full data update the first time
                SetWaitIndicator(false, true);
            }

            // Small backward steps are held at the previous time, while large ones pass through.
            // Example with a 2 s AdvanceSpan: with prevTimeRef at 100 s, 97 s is above 96 s and
            // stays at 100 s, while 95 s is used as given.
            if (timeRef < prevTimeRef)
            {
                if (timeRef > prevTimeRef - AdvanceSpan.Ticks * 2)
                    timeRef = prevTimeRef;
            }

            if (bRealTime && licensed)
            {
                if (this.XAxis != null && this.XAxis.PixelRange > 0)
                {
                    lock (updaterLock)
                    {
                        // Live channels are always requested with force set, even while the view
                        // is hidden.
                        AdvanceUpdaters(ref currentLiveUpdater, ref nextLiveUpdater, timeRef, true, true);

                        IHdAxis hdAxis = XAxis as IHdAxis;
                        bool force = false;
                        // While the axis is paused, the scrolling updater gets a single catch-up
                        // request at the time it was paused, and PrevRefUnpaused is then cleared
                        // so the request is not repeated.
                        if (hdAxis.IsPaused())
                        {
                            if (hdAxis.PrevRefUnpaused > 0)
                            {
                                AdvanceUpdaters(ref currentUpdater, ref nextUpdater, hdAxis.PrevRefUnpaused, false, true);
                                hdAxis.PrevRefUnpaused = 0;
                            }
                        }
                        else
                        {
                            AdvanceUpdaters(ref currentUpdater, ref nextUpdater, timeRef, false, force);
                        }

                        if (updatedHdChannels)
                        {
                            updatedHdChannels = false;
                            // only update the HD channels after the last scrolling (!!) HD data update call
                            if (XAxis is HdLengthAxis)
                                updatedHdChannels2 = true;
                            else
                                updatedHdChannels3 = true;
                        }
                    }

                    // Only reached when the axis has a pixel range, so prevTimeRef is not moved by
                    // advances that were not drawn.
                    prevTimeRef = timeRef;
                }
            }
        }

        /// <summary>
        /// Clears the finished updater's slot so the next advance can promote or create one, and
        /// keeps its response time unless that time is long.MaxValue. For scrolling updaters it
        /// also combines the base-changed flag and moves a pending length-axis refresh from stage 2
        /// to stage 3.
        /// </summary>
        public void ScrollUpdateCallback(bool isLive)
        {
            lock (updaterLock)
            {
                if (isLive)
                {
                    if (currentLiveUpdater != null)
                    {
                        if (currentLiveUpdater.ResponseTime != long.MaxValue)
                            liveResponseTime = currentLiveUpdater.ResponseTime;
                    }
                    currentLiveUpdater = null;
                }
                else
                {
                    if (currentUpdater != null)
                    {
                        if (currentUpdater.ResponseTime != long.MaxValue)
                        {
                            responseTime = currentUpdater.ResponseTime;
                            responseBaseChanged = currentUpdater.MaxChanBaseChanged || responseBaseChanged;
                        }
                    }
                    currentUpdater = null;

                    if (updatedHdChannels2)
                    {
                        updatedHdChannels2 = false;
                        updatedHdChannels3 = true;
                    }
                }
            }
        }

        /// <summary>
        /// Computes a smooth paint time that follows responseTime. With no history it jumps
        /// straight to responseTime. Ahead of responseTime it snaps back. Otherwise it steps
        /// forward by the measured tick span but never past responseTime. If it lags by more than 5
        /// s, it jumps to 2.5 s behind. Example: prev = R - 10 s and a 100 ms tick gives R - 9.9 s,
        /// so the result is R - 2.5 s. The caller, not this method, stores the result as the new
        /// prev.
        /// </summary>
        private long GetRefTime(ref long prevTime, long responseTime)
        {
            long timeRef;

            if (prevTime == 0 || responseTime == 0)
                timeRef = responseTime;
            else if (prevTime > responseTime)
                timeRef = responseTime;
            else
            {
                timeRef = prevTime + refTimerSpan.Ticks;

                long limit = TimeSpan.FromSeconds(5).Ticks;
                if (timeRef > responseTime)
                    timeRef = responseTime;
                else if (timeRef < responseTime - limit)
                    timeRef = responseTime - (limit / 2);
            }
            return timeRef;
        }

        private void dynamicVisibilityTimer_Tick(object sender, EventArgs e)
        {
            HandleDynamicVisibility();
        }

        private void refTimer_Tick(object sender, EventArgs e)
        {
            refTimer.Enabled = bRealTime;

            // The real elapsed time between ticks is used as the step, so painting keeps pace even
            // when ticks arrive late.
            refTimerSpan = refTimerWatch.Elapsed;
            refTimerWatch.Restart();

            // The view pauses itself once no advance has arrived within AdvanceSpan plus one
            // second.
            if (!pseudoPaused)
            {
                TimeSpan span = DateTime.UtcNow - tPseudoPaused;
                if (span.Duration() > AdvanceSpan + TimeSpan.FromSeconds(1))
                    pseudoPaused = true;
            }
            // Zeroing all four times makes GetRefTime restart from the response time once data
            // flows again.
            if (HdChannelManager == null || !bRealTime || pseudoPaused)
            {
                liveResponseTime = 0;
                livePrevTime = 0;
                responseTime = 0;
                prevTime = 0;
                return;
            }

            long liveTimeRef = GetRefTime(ref livePrevTime, liveResponseTime);
            long timeRef = GetRefTime(ref prevTime, responseTime);

            // A reference time of zero means no updater has reported yet, and nothing is advanced.
            if (liveTimeRef > 0)
                AdvanceLiveChannels(liveTimeRef);
            if (timeRef > 0)
            {
                IHdAxis hdAxis = XAxis as IHdAxis;
                if (hdAxis != null && !hdAxis.IsPaused())
                {
                    AdvanceChannels(timeRef);
                }
            }

            if (responseBaseChanged)
            {
                responseBaseChanged = false;

                foreach (Graph graph in Graphs)
                    graph.OnEndLayout();
            }

            livePrevTime = liveTimeRef;
            prevTime = timeRef;

            // Stage 3 of the refresh hand-over: every graph is rebuilt once, after the scrolling
            // data that belongs to the new channels has been applied.
            if (updatedHdChannels3)
            {
                updatedHdChannels3 = false;
                foreach (Graph g in Graphs)
                {
                    g.UpdateTransform();
                    g.UpdateContent(-1);
                }
            }
        }

        /// <summary>
        /// Left empty because advancing is driven by the reader's Advance event and refTimer, not
        /// by the base class's time calls.
        /// </summary>
        public override void AdvanceTime(long timeRef, bool bResync)
        {
        }

        public void AdvanceLiveChannels(long timeRef)
        {
            if (!bRealTime)
                return;

            if (this.XAxis == null || this.XAxis.PixelRange <= 0)
                return;

            IHdAxis hdAxis = this.XAxis as IHdAxis;
            if (hdAxis != null)
                hdAxis.AdvanceLiveChannels(timeRef);

            if (RelayoutNeeded)
                DoLayout();
        }

        public void AdvanceChannels(long timeRef)
        {
            // This notification is sent before the real-time and axis checks, so it happens even
            // when nothing is advanced.
            OnBeforeXAxisAdvanceTime(timeRef);

            if (!bRealTime)
                return;

            if (this.XAxis == null || this.XAxis.PixelRange <= 0)
                return;

            IHdAxis hdAxis = this.XAxis as IHdAxis;
            if (hdAxis != null)
                hdAxis.AdvanceChannels(timeRef);

            if (RelayoutNeeded)
                DoLayout();

            if (Hidden)
                return;

            // progress only when the graph is visible
            AdvanceLegend(timeRef);
            AdvanceMarkerGrid(timeRef);
        }

        // Toolbar
        ToolStripButton btAnnotate;
        Marker markerAnnotate;

        /// <summary>
        /// Adds a checkable annotation button; checking it places a marker and unchecking it
        /// removes the marker.
        /// </summary>
        protected override void InitializeToolbar()
        {
            base.InitializeToolbar();

            btAnnotate = new ToolStripButton(Resources.AnnotationNew, Resources.img_annotation_new_large, btAnnotate_Click);
            btAnnotate.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btAnnotate.CheckOnClick = true;
            toolBar.Items.Add(btAnnotate);

            UpdateToolBarButtons();
        }

        public override void UpdateToolBarButtons()
        {
            // The button is null until InitializeToolbar has run, and it is enabled only when
            // there is at least one graph and interaction is allowed.
            if (btAnnotate != null)
                btAnnotate.Enabled = Graphs.Count > 0 && AllowInteraction;
            base.UpdateToolBarButtons();
        }

        /// <summary>
        /// Real time is suspended while the marker is shown, so the marker's timestamp stays fixed;
        /// unchecking removes the marker and resumes real time.
        /// </summary>
        private void btAnnotate_Click(object sender, EventArgs e)
        {
            if (btAnnotate.Checked)
            {
                SuspendRealTime();
                markerAnnotate = AddCustomMarker("HdAnnotationMarker");
                markerAnnotate.SetImages(0, null, null, Color.Gold);
                markerAnnotate.Interactive = false;
                markerAnnotate.Visible = true;
            }
            else
            {
                RemoveCustomMarker(markerAnnotate);
                markerAnnotate = null;
                ResumeRealTime();
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Escape cancels annotation mode by clicking the checked button, which runs the
            // unchecking branch of btAnnotate_Click.
            if (e.KeyCode == Keys.Escape && btAnnotate.Checked)
                btAnnotate.PerformClick();
            base.OnKeyUp(e);
        }

        protected override PrefGraphMan GetPreferences()
        {
            return PlrMode ? Preferences.PlrHdGraphMan : Preferences.HdGraphMan;
        }

        public override string ViewType
        {
            get { return HdPluginViewType; }
        }

        /// <summary>
        /// Time graph types get a scrolling or fixed time axis according to the preferences; length
        /// graph types get a length axis whose span is the preference value divided by 1000. Any
        /// other graph type gets null.
        /// </summary>
        public override XAxis CreateDefaultXAxis(GraphType graphType)
        {
            XAxis axis = null;

            if (graphType == GraphType.T || graphType == GraphType.T2D)
            {
                if (Preferences.HdAxis.Scrolling)
                    axis = new TimeAxis(this, new ScaleTime(Preferences.HdAxis.Range, this));
                else
                    axis = new FixedTimeAxis(this, new ScaleTime(Preferences.HdAxis.Range, this));
            }
            else if (graphType == GraphType.YL || graphType == GraphType.L2D)
            {
                axis = new HdLengthAxis(this, new HdLengthScale(Preferences.HdAxis.LengthSpan / 1000.0));
            }
            return axis;
        }

        /// <summary>
        /// When leaving real time the stopwatch is restarted and the wait indicator is cleared;
        /// when entering it refTimer is re-enabled, because its own tick disables it outside real
        /// time.
        /// </summary>
        protected override void SetActualRealTime(bool realTime)
        {
            base.SetActualRealTime(realTime);

            if (bRealTime)
            {
                if (refTimer != null)
                    refTimer.Enabled = true;
            }
            else
            {
                if (refTimerWatch != null)
                    refTimerWatch.Restart();

                SetWaitIndicator(false, true);
            }
        }

        public override bool Realtime
        {
            get
            {
                return base.Realtime;
            }
            set
            {
                // When real time is switched back on, the scale saved by AutoZoomXY is restored
                // before the base class resumes scrolling, and it is used only once.
                if (value && !base.Realtime && XAxis != null && preAutoScale != null)
                {
                    XAxis.Unzoomed = preAutoScale;
                    preAutoScale = null;
                }
                base.Realtime = value;
            }
        }

        /// <summary>
        /// Accepts an id only if it fits the current X axis. With no axis any id is accepted, a
        /// TimeAxis needs a time channel type, and a length axis decides for itself. Any other axis
        /// type rejects the id. Vector channels are accepted only in PLR mode.
        /// </summary>
        public override void AddChannel(string id)
        {
            bool valid = false;
            HdChannelType type = HdId.GetType(id);

            // do not allow to add hdVectorChannels as channels to recorder;
            if (!PlrMode && HdChannelTypeEnum.IsVector(type))
                return;

            if (XAxis == null)
                valid = true;
            else if (XAxis is TimeAxis)
                valid = HdChannelTypeEnum.IsTime(type);
            else
            {
                HdLengthAxis hdLengthAxis = XAxis as HdLengthAxis;
                if (hdLengthAxis != null)
                    valid = hdLengthAxis.AllowChannelId(id);
            }
            if (valid)
                base.AddChannel(id);
        }

        /// <summary>
        /// Left empty, so the caller's list is returned unchanged.
        /// </summary>
        public override void GetChannels(List<string> channels)
        {
        }

        #region Annotation

        public bool AllowAnnotate
        {
            get => btAnnotate.Visible;
            set => btAnnotate.Visible = value;
        }

        /// <summary>
        /// Uses the marker's timestamp when annotation mode placed one, otherwise the current UTC
        /// time. The last event id and browse folder are read from and written back to the profile.
        /// The note is sent only if the user has the notes right, and any failure shows an error
        /// box.
        /// </summary>
        public void Annotate()
        {
            IUserInfoProvider userInfoProvider = UserInfoProvider;
            if (userInfoProvider == null)
                return;

            DateTime tStamp = DateTime.UtcNow;
            if (markerAnnotate != null)
                tStamp = new DateTime(markerAnnotate.Timestamp, DateTimeKind.Utc);

            IHdReader reader = ViewHost.GetService(typeof(IHdReader)) as IHdReader;
            using (FormNote form = new FormNote(reader))
            {
                var profile = Util.Profiler;
                string section = @"Preferences\HdGraphManager";

                form.Stamp = tStamp;
                form.EventId = profile.ReadProfileString(section, "AnnotationId", string.Empty);
                form.BrowseDir = profile.ReadProfileString(section, "AnnotationDir", string.Empty);
                form.AllowConfig = userInfoProvider.HasRight(UserRights.HdEventsConfig);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    bool ok;
                    string errorString;
                    if (userInfoProvider.HasRight(UserRights.HdEventsNotes))
                    {
                        EventNoteRequest request = form.Request;
                        // The request records the operating-system machine and user, plus the
                        // server and user for each client connection.
                        request.UserOs = Environment.MachineName + "/" + Environment.UserName;
                        request.UserHd = userInfoProvider.CurrentServerHd + "/" + userInfoProvider.CurrentUserHd.Name;
                        request.UserClient = userInfoProvider.CurrentServerPda + "/" + userInfoProvider.CurrentUserPda.Name;
                        // A missing reader or event manager counts as a failure and leads to the
                        // error message.
                        ok = reader?.EventManager?.Annotate(request) ?? false;
                        errorString = Resources.ErrorAnnotation;
                    }
                    else
                    {
                        ok = false;
                        errorString = Resources.NoClientRights;
                    }
                    if (!ok)
                        MessageBox.Show(this, errorString, Resources.ErrorOccurred, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Only non-empty values are saved, so cancelling with empty fields keeps the
                // earlier profile entries.
                if (!string.IsNullOrEmpty(form.EventId))
                    profile.WriteProfileString(section, "AnnotationId", form.EventId);
                if (!string.IsNullOrEmpty(form.BrowseDir))
                    profile.WriteProfileString(section, "AnnotationDir", form.BrowseDir);
            }
            // Leaves annotation mode after the dialog, which removes the marker and resumes real
            // time.
            if (btAnnotate.Checked)
                btAnnotate.PerformClick();
        }

        #endregion

        /// <summary>
        /// Zooms a time axis to cover all stored data of the valid paint channels, using the first
        /// and last segments. It leaves real time and saves the current zoom so that returning to
        /// real time restores it. Grid markers 0 and 1 are moved to the data bounds, and the Y axes
        /// are rescaled after a delay.
        /// </summary>
        private void AutoZoomXY()
        {
            if (!(this.XAxis is TimeAxis))
                return;

            try
            {
                if (Realtime)
                {
                    preAutoScale = XAxis.ZoomedScale;
                    Realtime = false;
                }

                long maxStamp = long.MinValue, minStamp = long.MaxValue;

                List<HdChannel> channels = GetHdChannels(false, true);
                IHdReader hdReader = ViewHost.GetService(typeof(IHdReader)) as IHdReader;
                foreach (HdChannel channel in channels)
                {
                    if (channel.Valid)
                    {
                        string subId = HdId.GetSubId(channel.Id);
                        TimeSegmentRequest request = new TimeSegmentRequest(HdId.GetStoreName(channel.Id), subId, 0, TimeRangeUtc.Infinite);
                        HdSegmentInfo inf1 = hdReader.GetSegmentFirst(request);
                        HdSegmentInfo inf2 = hdReader.GetSegmentLast(request);
                        if (inf1 != null && inf2 != null)
                        {
                            minStamp = Math.Min(minStamp, inf1.Start.Ticks);
                            maxStamp = Math.Max(maxStamp, inf2.Stop.Ticks);
                        }
                    }
                }

                if (minStamp != long.MaxValue && maxStamp != long.MinValue)
                {
                    // A single instant would give a zero-width range, so it is widened by 30 s on
                    // each side.
                    if (minStamp == maxStamp)
                    {
                        minStamp -= TimeSpan.FromSeconds(30).Ticks;
                        maxStamp += TimeSpan.FromSeconds(30).Ticks;
                    }

                    // Pads the range by a fifth on each side; for example, data from 0 s to 100 s
                    // gives a scale from -20 s to 120 s, a span of 140 s.
                    long start = minStamp - ((maxStamp - minStamp) / 5);
                    long stop = maxStamp + ((maxStamp - minStamp) / 5);

                    // The bounds come from the segments as local stamps and are converted to
                    // server time before the scale and markers use them.
                    minStamp = hdReader.TimeSynchronizer.LocalToServer(minStamp);
                    maxStamp = hdReader.TimeSynchronizer.LocalToServer(maxStamp);
                    start = hdReader.TimeSynchronizer.LocalToServer(start);
                    stop = hdReader.TimeSynchronizer.LocalToServer(stop);

                    ScaleTime scale = new ScaleTime(TimeSpan.FromTicks(stop - start), this);
                    scale.SetReference(stop);

                    XAxis.Unzoomed = scale;

                    if (minStamp != long.MaxValue)
                    {
                        if (gridMarkers.Length > 0 && gridMarkers[0] != null)
                            gridMarkers[0].SetPosition(minStamp, 0);
                    }

                    if (maxStamp != long.MinValue)
                    {
                        if (gridMarkers.Length > 1 && gridMarkers[1] != null)
                            gridMarkers[1].SetPosition(maxStamp, 0);
                    }

                    // The Y rescale waits a second on a pool thread so the newly requested data
                    // can arrive, then runs on the UI thread; disposal during the wait is
                    // tolerated.
                    ThreadPool.QueueUserWorkItem(delegate (object state)
                    {
                        Thread.Sleep(1000);
                        if (IsDisposed || !IsHandleCreated)
                            return;
                        try
                        {
                        BeginInvoke(new Action(() =>
                        {
                            foreach (Graph graph in Graphs)
                            {
                                foreach (YAxis axis in graph.yAxises)
                                {
                                    if (axis.ScaleMode == ScaleModeEnum.Auto)
                                        axis.AutoScale();
                                    else
                                        axis.UpdateDynamicScale(scale.YTicks);
                                }
                            }
                            DoLayout();
                        }));
                        }
                        catch (ObjectDisposedException)
                        { }
                        catch (InvalidOperationException)
                        { }
                    });
                }
            }
            catch
            { }
        }

        // internal class HdLengthAxisJumpHandler
        #region

        private class HdLengthAxisJumpHandler
        {
            private DateTime tStamp;
            private HdLengthAlign align;
            private TimeRangeUtc tRange;
            private HdGraphManager manager;


            /// <summary>
            /// tRange is used only when valid; the other constructor sets it to invalid so that the
            /// timestamp and alignment are used instead.
            /// </summary>
            public HdLengthAxisJumpHandler(HdGraphManager manager, DateTime tStamp, TimeRangeUtc tRange)
            {
                this.manager = manager;
                this.tStamp = tStamp;
                this.tRange = tRange;
            }

            public HdLengthAxisJumpHandler(HdGraphManager manager, DateTime tStamp, HdLengthAlign align)
            {
                this.tRange = TimeRangeUtc.Invalid;
                this.manager = manager;
                this.tStamp = tStamp;
                this.align = align;
            }

            public void OnCallback(HdChannel.CallbackInfo info)
            {
                if (manager == null)
                    return;

                // The channel callback can arrive off the UI thread, so it is re-posted to the
                // manager's thread.
                if (manager.InvokeRequired)
                {
                    manager.BeginInvoke(new Action<HdChannel.CallbackInfo>(OnCallback), info);
                    return;
                }

                HdLengthAxis lengthAxis = manager.XAxis as HdLengthAxis;
                if (lengthAxis == null)
                    return;
                HdLengthChannel hdLenChannel = info.Channel as HdLengthChannel;
                if (hdLenChannel == null)
                    return;

                try
                {
                    // A cloned scale is edited, so the axis's current scale is not changed before
                    // the complete new value is assigned.
                    HdLengthScale zoomScale = lengthAxis.ZoomedScale.Clone() as HdLengthScale;
                    if (tRange.IsValid())
                    {
                        LengthRange lenRange = LengthRange.Invalid;
                        lenRange.Start = lengthAxis.TimeToLength(tRange.StartTicks);
                        lenRange.Stop = lengthAxis.TimeToLength(tRange.StopTicks);
                        // If either end cannot be converted to a length, the cloned scale keeps
                        // the current zoom.
                        if (lenRange.IsValid())
                        {
                            zoomScale.Start = lenRange.Start;
                            zoomScale.Stop = lenRange.Stop;
                        }
                    }
                    else
                        zoomScale.SetReferenceLocalTime(manager, tStamp, align);

                    // Channel updates are ignored while the zoom is assigned, so only the explicit
                    // OnChannelDataUpdated call below refreshes the data.
                    manager.AllowUpdateHdChannels = false;
                    lengthAxis.Zoomed = zoomScale;
                    manager.AllowUpdateHdChannels = true;
                    HdChannelRefHelper.OnChannelDataUpdated(hdLenChannel, manager);

                    if (manager.gridMarkers.Length > 0 && manager.gridMarkers[0] != null)
                    {
                        long refStamp = ScaleTime.LocalToServer(manager, tStamp.Ticks);
                        // The marker's X value is measured from the start of the new zoom window.
                        long xVal = lengthAxis.TimeToLength(refStamp) - zoomScale.Start;
                        manager.gridMarkers[0].SetPosition(refStamp, xVal);
                    }

                    // Same delayed Y rescale as in AutoZoomXY, but here the scale's Stop value is
                    // passed to axes that are not auto-scaled.
                    ThreadPool.QueueUserWorkItem(delegate (object state)
                    {
                        Thread.Sleep(1000);
                        manager.BeginInvoke(new Action(() =>
                        {
                            foreach (Graph graph in manager.Graphs)
                            {
                                foreach (YAxis axis in graph.yAxises)
                                {
                                    if (axis.ScaleMode == ScaleModeEnum.Auto)
                                        axis.AutoScale();
                                    else
                                        axis.UpdateDynamicScale(zoomScale.Stop);
                                }
                            }
                        }));
                    });
                }
                catch
                { }
            }
        }

        #endregion


        #region ICommandableView Members

        public ViewCommandType SupportedCommandTypes
        {
            get
            {
                return ViewCommandType.HD_Master | ViewCommandType.EventRow;
            }
        }

        /// <summary>
        /// Maps toolbar-style master commands to whichever axis type is present; a command that
        /// does not fit the axis type does nothing.
        /// </summary>
        private void ExecuteMasterCommand(HDTimeAxisCommand command, XAxis axis)
        {
            TimeAxis timeAxis = axis as TimeAxis;
            HdLengthAxis lengthAxis = axis as HdLengthAxis;

            switch (command.Command)
            {
                case HDTimeAxisCommandType.ZoomIn:
                    if (timeAxis != null)
                        timeAxis.ButtonZoom(true);
                    else if (lengthAxis != null)
                        lengthAxis.ButtonZoom(true);
                    break;
                case HDTimeAxisCommandType.ZoomOut:
                    if (timeAxis != null)
                        timeAxis.ButtonZoom(false);
                    else if (lengthAxis != null)
                        lengthAxis.ButtonZoom(false);
                    break;
                case HDTimeAxisCommandType.AutoZoomXY:
                    AutoZoomXY();
                    break;
                case HDTimeAxisCommandType.FullRange:
                    ZoomOutAll();
                    RestoreManualScale();
                    break;
                case HDTimeAxisCommandType.RealTime:
                    // Real time is switched off and back on so the setter sees an off-to-on
                    // change, which restores any scale saved by AutoZoomXY after the manual scale.
                    Realtime = false;
                    if (axis != null)
                        axis.RestoreManualScale();
                    Realtime = true;
                    break;
                case HDTimeAxisCommandType.Pause:
                    Realtime = false;
                    break;
                case HDTimeAxisCommandType.MoveLeft:
                    if (timeAxis != null)
                        timeAxis.ButtonPan(true, true);
                    else if (lengthAxis != null)
                        lengthAxis.ButtonPan(true, true);
                    break;
                case HDTimeAxisCommandType.MoveRight:
                    if (timeAxis != null)
                        timeAxis.ButtonPan(true, false);
                    else if (lengthAxis != null)
                        lengthAxis.ButtonPan(true, false);
                    break;
                case HDTimeAxisCommandType.MovePrevGrid:
                    if (timeAxis != null)
                        timeAxis.ButtonPan(false, false);
                    else if (lengthAxis != null)
                        lengthAxis.ButtonPan(false, false);
                    break;
                case HDTimeAxisCommandType.MoveNextGrid:
                    if (timeAxis != null)
                        timeAxis.ButtonPan(false, true);
                    else if (lengthAxis != null)
                        lengthAxis.ButtonPan(false, true);
                    break;
                case HDTimeAxisCommandType.ShowGrid:
                    bManualMarkerGridVisible = true;
                    DoLayout();
                    break;
                case HDTimeAxisCommandType.HideGrid:
                    bManualMarkerGridVisible = false;
                    DoLayout();
                    break;
            }
        }

        #endregion

        #region ILicensedView Members

        public int RequiredLicense
        {
            get
            {
                return PlrMode ? 40 : -1;
            }
        }

        /// <summary>
        /// Clearing this stops InternalAdvanceData from issuing any updater requests while the
        /// timers keep running.
        /// </summary>
        public bool Licensed
        {
            get
            {
                return licensed;
            }
            set
            {
                licensed = value;
            }
        }

        #endregion
    }
}
