/*
 * Feeds live data from an HD server reader into channel objects. The reader's Advance event passes
 * per-store times to OnAdvance, which stores them and wakes a background thread. That thread
 * splits each advance into steps of afi, moves the times forward on each step and calls
 * ProcessAdvance. ProcessAdvance turns the smallest time across the active sampled channels into a
 * time range, and LiveRequestTracker sends that range to every qualifying channel. When the last
 * reply arrives, OnRequestsCompleted records the result time and raises TimeResynchronized if the
 * time built from afg differs from local time by more than a second. ibabn and ibabo keep a
 * reference-counted channel list under a lock on channels and add or remove ids on the server in
 * batches.
 */
using qualelia.Client.Data;
using qualelia.Data;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace qualelia.Plugins
{
    class HdLiveDataProvider : ibaef
    {
        IHdReader reader = null;
        /// <summary>
        /// Guards advanceTimes, advanceStores, currentStep and stepsPerAdvance, which OnAdvance
        /// writes and AdvanceThreadProc reads.
        /// </summary>
        object advanceLock;

        /// <summary>
        /// Holds one time per entry of advanceStores, matched by index. OnAdvance replaces the
        /// whole list, and the advance thread moves its values forward in place.
        /// </summary>
        IList<long> advanceTimes;
        IList<string> advanceStores;
        IList<ibaeg> channels;

        int stepsPerAdvance;    // number of processing steps per advance message
        int currentStep;        // current processing step
        long lastAdvanceTime;   // last handled advance time

        ManualResetEvent advanceEvent;  // event for trigger processing OnAdvance data
        Thread advanceThread;           // thread for processing OnAdvance data
        bool stopThread;                // for ending processing thread

        object requestLock;             // for synchronizing asynchronous data requests

        LiveRequestTracker requestTracker;
        /// <summary>
        /// A pendingEnd of -1 means no range is waiting. Otherwise pendingEnd and pendingSpan hold
        /// the ranges that arrived while a request was still running, merged by
        /// LiveRequestTracker.Accumulate.
        /// </summary>
        long pendingEnd;
        long pendingSpan;
        /// <summary>
        /// Once set by OnRequestsCompleted it stays true, because each new value is ORed with the
        /// old one.
        /// </summary>
        bool timestampEvaluated;

        /// <summary>
        /// Subscribes to the reader's Advance event and starts the processing thread. afi is set to
        /// 200 ms, which is the step length used by OnAdvance and AdvanceThreadProc.
        /// </summary>
        public HdLiveDataProvider(IHdReader reader)
          : base(qualelia.Client.View.DataProviderType.Hd)
        {
            this.reader = reader;
            advanceLock = new object();
            afm = 4.0;

            requestTracker = new LiveRequestTracker(this);
            pendingEnd = -1;
            pendingSpan = 0;
            channels = new List<ibaeg>();
            reader.Advance += OnAdvance;
            afi = TimeSpan.FromMilliseconds(200);
            requestLock = new object();

            StartAdvanceThread();
        }
        #region ibaef members
        public IList<ibaeg> Channels { get { return channels; } }
        public IHdChannelManager ChannelManager
        {
            get
            {
                if (reader != null)
                    return reader.ChannelManager;
                return null;
            }
        }
        /// <summary>
        /// Converts both ends of a local range to server time through the reader's time
        /// synchronizer. SampleToSystem does the reverse.
        /// </summary>
        public override TimeRange SystemToSample(TimeRange range)
        {
            var begin = reader.TimeSynchronizer.LocalToServer(range.Begin);
            var end = reader.TimeSynchronizer.LocalToServer(range.End);
            return new TimeRange(begin, end);
        }

        public override long SystemToSample(long time)
        {
            return reader.TimeSynchronizer.LocalToServer(time);
        }

        public override TimeRange SampleToSystem(TimeRange range)
        {
            var begin = reader.TimeSynchronizer.ServerToLocal(range.Begin);
            var end = reader.TimeSynchronizer.ServerToLocal(range.End);
            return new TimeRange(begin, end);
        }

        public override long SampleToSystem(long time)
        {
            return reader.TimeSynchronizer.ServerToLocal(time);
        }

        public event EventHandler TimeResynchronized;

        protected void OnTimeResynchronized()
        {
            TimeResynchronized?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Stops any running thread first, so at most one advance thread exists. It then creates a
        /// fresh unsignaled event for the new thread.
        /// </summary>
        public void StartAdvanceThread()
        {
            StopAdvanceThread();

            advanceEvent = new ManualResetEvent(false);
            stopThread = false;
            advanceThread = new Thread(AdvanceThreadProc);
            advanceThread.Priority = ThreadPriority.AboveNormal;
            advanceThread.Name = "HD Live Data handling thread";
            // As a background thread, it does not keep the process alive on exit.
            advanceThread.IsBackground = true;
            advanceThread.Start();
        }

        /// <summary>
        /// Does nothing when no thread is running. stopThread is set before the event is signaled,
        /// so the woken thread sees the flag and leaves its loop. Join then blocks until the thread
        /// has exited.
        /// </summary>
        public void StopAdvanceThread()
        {
            if (advanceThread == null)
                return;
            stopThread = true;
            advanceEvent.Set();
            advanceThread.Join();
            advanceThread = null;
        }

        /// <summary>
        /// Ignores advances while the reader has no channel manager. Each time is moved back by afi
        /// plus one second before it is stored.
        /// </summary>
        private void OnAdvance(IList<string> stores, IList<long> times)
        {
            if (reader.ChannelManager == null)
                return;

            lock (advanceLock)
            {
                advanceStores = stores;
                // A new list is built instead of reusing the old one, so a list the advance thread
                // has already taken is not changed by this call.
                advanceTimes = new List<long>();
                foreach (long time in times)
                    advanceTimes.Add(time - afi.Ticks - TimeSpan.FromMilliseconds(1000).Ticks);

                currentStep = 0;
                // The advance span is divided into afi-long steps. With a one-second span and afi
                // of 200 ms, an advance at time T is stored as T - 1.2 s and gets five steps.
                stepsPerAdvance = (int)(reader.AdvanceSpan.TotalMilliseconds / afi.Milliseconds);
            }
            // Signaled outside the lock. The advance thread resets the event after waking and
            // restarts its step loop from currentStep 0.
            advanceEvent.Set();
        }
        /// <summary>
        /// Waits for an advance, then runs up to stepsPerAdvance steps. Step k starts no earlier
        /// than (k - 1) times afi after the wakeup. A new advance or a stop signal cuts the pacing
        /// wait short and returns to the outer loop, where the still-set event is consumed by
        /// WaitOne and Reset. Any exception is logged and ends the thread.
        /// </summary>
        private void AdvanceThreadProc()
        {
            qualeliaLogger.Log(Level.Debug, "HD Live Data handling thread is started");
            IList<long> times = null;
            IList<string> stores = null;
            Stopwatch StW = new Stopwatch();
            try
            {
                while (!stopThread)
                {
                    advanceEvent.WaitOne();
                    advanceEvent.Reset();
                    if (stopThread)
                        break;
                    StW.Restart();
                    bool lastInLoop;
                    int remaining;
                    do
                    {
                        lastInLoop = false;
                        lock (advanceLock)
                        {
                            currentStep++;
                            lastInLoop = currentStep >= stepsPerAdvance;
                            // times refers to the same list as advanceTimes, so the increment
                            // below is already applied when ProcessAdvance reads it. With five
                            // steps, an advance at T is processed at times from T - 1.0 s to T -
                            // 0.2 s.
                            times = advanceTimes;
                            stores = advanceStores;
                            // move the advance times forward by one processing interval
                            for (int i = 0; i < advanceTimes.Count; ++i)
                                advanceTimes[i] += afi.Ticks;
                        }
                        // ProcessAdvance runs outside advanceLock, so OnAdvance is not blocked
                        // while data is requested.
                        if (stores != null && times != null)
                            ProcessAdvance(stores, times);

                        if (lastInLoop)
                            break;

                        // Gives the milliseconds until the next step is due. For example, after
                        // step 2 with 150 ms elapsed, remaining is 250 and the loop waits that
                        // long unless the event is signaled. A zero or negative value runs the
                        // next step at once to catch up.
                        remaining = (currentStep * afi.Milliseconds) - (int)StW.ElapsedMilliseconds;
                    }
                    while (remaining <= 0 || !advanceEvent.WaitOne(remaining));
                }
            }
            catch (Exception e)
            {
                qualeliaLogger.DebugFormat("HD Live Data handling thread has encountered an error: {0}", e.ToString());
            }
            qualeliaLogger.Log(Level.Debug, "HD Live Data handling thread is stopped");
        }
        /// <summary>
        /// Returns the smallest time among the stores used by non-event channels that are valid and
        /// pass the ibaa check. Returns long.MaxValue when none of those channels matches a store
        /// in the list.
        /// </summary>
        long GetAdvanceTime(IList<string> stores, IList<long> times)
        {
            long advanceTime = long.MaxValue;
            lock (channels)
            {
                foreach (var channel in channels)
                {
                    HdChannelType type = HdId.GetType(channel.Id);
                    if (type == HdChannelType.Event)
                        continue;
                    if (!channel.Valid || !channel.ibaa)
                        continue;
                    int index = stores.IndexOf(HdId.GetStoreName(channel.Id));
                    if (index >= 0)
                        advanceTime = Math.Min(advanceTime, times[index]);
                }
                return advanceTime;
            }
        }

        /// <summary>
        /// Turns the newest advance time into a range that starts at lastAdvanceTime. The first
        /// advance, or a forward jump of more than one second, only moves lastAdvanceTime to the
        /// new time. Times not after lastAdvanceTime, including backward jumps, are skipped. In
        /// these cases no range is requested. For example, with lastAdvanceTime at 10.0 s, an
        /// advance of 10.2 s requests 10.0 to 10.2 s, while 11.5 s only moves the base to 11.5 s.
        /// </summary>
        private void ProcessAdvance(IList<string> stores, IList<long> times)
        {
            IHdChannelManager channelManager = reader.ChannelManager;
            if (channelManager == null)
                return;

            long advanceTime = GetAdvanceTime(stores, times);    // AdvanceTime (smallest among sampled signals)
            if (advanceTime == long.MaxValue)
                return;

            if (lastAdvanceTime == 0 || TimeSpan.FromTicks(advanceTime - lastAdvanceTime) > TimeSpan.FromSeconds(1))
                lastAdvanceTime = advanceTime;

            if (advanceTime <= lastAdvanceTime)
                return;

            // requestLock is taken before the channels lock, so the tracker state stays consistent
            // with OnRequestsCompleted, which also takes requestLock.
            lock (requestLock)
            {
                lock (channels)
                {
                    long span = advanceTime - lastAdvanceTime;

                    // While a request is still out, the new range is merged into pendingEnd and
                    // pendingSpan instead of starting another one. Accumulate grows the span only
                    // by how far the end moves forward.
                    if (requestTracker.IsRequesting)
                    {
                        if (pendingEnd == -1)
                        {
                            pendingEnd = advanceTime;
                            pendingSpan = span;
                        }
                        else
                            LiveRequestTracker.Accumulate(advanceTime, ref pendingEnd, ref pendingSpan);
                    }
                    else
                    {
                        if (pendingEnd == -1)
                            requestTracker.Start(advanceTime, span);
                        else
                        {
                            // A waiting range is sent first and then extended to the current time,
                            // so nothing that arrived during the busy period is lost. For example,
                            // a pending end of 10.4 s with a span of 0.4 s and an advance of 10.6
                            // s give one request for 10.0 to 10.6 s.
                            requestTracker.Start(pendingEnd, pendingSpan);
                            pendingEnd = -1;
                            pendingSpan = 0;
                            requestTracker.Extend(advanceTime);
                        }
                        // RequestData returns false when no channel qualified. Clearing
                        // IsRequesting then lets the next advance start a new request instead of
                        // accumulating.
                        if (!requestTracker.RequestData())
                            requestTracker.IsRequesting = false;
                    }

                }
            }
            // Updated for requested and accumulated ranges alike, so the next span starts where
            // this one ended.
            lastAdvanceTime = advanceTime;
        }

        /// <summary>
        /// LiveRequestTracker.OnData calls this when the last reply of a batch arrives. A
        /// ResultTime of long.MaxValue means no result was recorded, and afg is left unchanged.
        /// Clearing IsRequesting lets ProcessAdvance send the next batch, including anything
        /// accumulated in the meantime.
        /// </summary>
        public void OnRequestsCompleted()
        {
            lock (requestLock)
            {
                if (requestTracker.IsRequesting)
                {
                    if (requestTracker.ResultTime != Int64.MaxValue)
                    {
                        // store remaining time in member
                        afg = requestTracker.ResultTime;
                        timestampEvaluated = requestTracker.TimestampEvaluated | timestampEvaluated;
                    }
                    requestTracker.IsRequesting = false;
                }
            }
            // check need to resync with HD server
            bool resync = false;
            // The resync check runs on every call, even when no request was being tracked. It
            // compares local time with the DateTime built from ibab(afg).
            var now = DateTime.Now;
            var serverTime = new DateTime(ibab(afg));
            TimeSpan diff;
            if (now > serverTime)
                diff = now - serverTime;
            else
                diff = serverTime - now;

            // For a drift above one second, afl is set to local ticks minus afg and cut to whole
            // milliseconds, since 10,000 ticks make one millisecond. For example, 12,345,678
            // becomes 12,340,000.
            if (diff > TimeSpan.FromSeconds(1))
            {
                afl = now.Ticks - afg;
                afl = afl / 10000 * 10000;
                resync = true;
                qualeliaLogger.Log(Level.Info, $"Time resynchronization with HD server {reader.ServerHost}");
            }
            if (resync)
                OnTimeResynchronized();
        }

        /// <summary>
        /// Adds a reference for each id for which ibafg.ibaa returns 1 and leaves null in the
        /// result for the rest. Channels created in this call are registered with the server
        /// together in one RegisterChannels call, under the channels lock.
        /// </summary>
        public override IChannelInfo2[] ibabn(string[] ids)
        {
            IChannelInfo2[] result = new IChannelInfo2[ids.Length];

            lock (channels)
            {
                List<ibaeg> added = null;
                for (int i = 0; i < ids.Length; ++i)
                {
                    string id = ids[i];
                    if (ibafg.ibaa(id) == 1)         // otherwise we can't handle it
                        result[i] = AddReference(id, ref added);
                }
                if (added != null)
                    RegisterChannels(added, false);
            }
            return result;
        }

        /// <summary>
        /// Drops one reference for each accepted id. Ids whose channel reached zero references
        /// while valid are removed from the server's channel manager in a single call.
        /// </summary>
        public override void ibabo(string[] ids)
        {
            lock (channels)
            {
                List<string> removed = null;
                for (int i = 0; i < ids.Length; ++i)
                {
                    string s = ids[i];
                    if (ibafg.ibaa(s) == 1)
                        RemoveReference(s, ref removed);
                }
                if (removed != null && removed.Count > 0)
                {
                    var channelManager = reader == null ? null : reader.ChannelManager;
                    if (channelManager != null)
                        channelManager.RemoveReferences(removed.ToArray());
                }
            }
        }
        /// <summary>
        /// Does nothing unless afd.ibab is set, which is also the condition under which
        /// AddReference increments the count. A count below zero throws. The channel is taken out
        /// of the list before ibabm runs, so its Valid keeps its earlier value, and only a channel
        /// that was valid is reported for removal.
        /// </summary>
        internal void RemoveReference(string id, ref List<string> removed)
        {
            if (!afd.ibab)
                return;

            ibaeg channel = FindChannel(id);
            if (channel == null)
                return;

            --channel.ibab;
            if (channel.ibab < 0)
                throw new Exception("Remove signal reference: refcount becomes negative!!!");

            if (channel.ibab == 0)
            {
                channels.Remove(channel);
                ibabm();

                if (channel.Valid)
                {
                    if (removed == null)
                        removed = new List<string>();
                    removed.Add(id);
                }
            }
        }
        /// <summary>
        /// Indicates channel is valid for a time synchronized server
        /// </summary>
        public override bool ibabp(string id)
        {
            ChannelType type = ibafg.bde(id);
            return type == ChannelType.HD;
        }

        /// <summary>
        /// aff is true only when at least one channel exists and the reader is connected. It is
        /// copied to Valid on every listed channel, so all channels share one validity.
        /// </summary>
        public override void ibabm()
        {
            aff = channels.Count > 0 && reader != null && reader.IsConnected();
            lock (channels)
            {
                foreach (var channel in channels)
                    channel.Valid = aff;
            }
        }
        /// <summary>
        /// ibabn calls this under the channels lock. An existing channel is returned as is, and its
        /// count is raised when afd.ibab is set. A new channel's class is chosen from its HD type,
        /// and any other type returns null without changing the list. New channels get their Valid
        /// from ibabm and are collected in added, which is created on first use.
        /// </summary>
        internal IChannelInfo2 AddReference(string id, ref List<ibaeg> added)
        {
            var existing = FindChannel(id);
            if (existing != null)
            {
                if (afd.ibab)
                    ++existing.ibab;
                return existing;
            }
            var type = HdId.GetType(id);

            ibaeg channel = null;
            switch (type)
            {
                case HdChannelType.Analog:
                case HdChannelType.Digital:
                case HdChannelType.Text:
                case HdChannelType.AnalogLength:
                case HdChannelType.DigitalLength:
                case HdChannelType.Video:
                    channel = new ibaeg(id, reader.TimeSynchronizer);
                    break;
                case HdChannelType.Event:
                case HdChannelType.XML_Value:
                case HdChannelType.XML_Array:
                    channel = new ibaeh(id, reader.TimeSynchronizer);
                    break;
                case HdChannelType.Vector:
                case HdChannelType.Media:
                    channel = new HdVectorChannelInfo(id, reader.TimeSynchronizer);
                    break;
                default:
                    return null;
            }
            channels.Add(channel);
            ibabm();
            if (added == null)
            {
                added = new List<ibaeg>();
            }
            added.Add(channel);

            return channel;
        }

        /// <summary>
        /// Sends the new ids to the channel manager and pairs each returned HD channel with the
        /// entry at the same index in added. Channels the server reports as invalid go to ibag, and
        /// valid ones go to ibah. A missing manager, an empty list or a null reply leaves the
        /// channels unbound. Exceptions are only logged.
        /// </summary>
        private void RegisterChannels(List<ibaeg> added, bool refresh)
        {
            if (added.Count == 0)
                return;

            IHdChannelManager channelManager = reader == null ? null : reader.ChannelManager;
            if (channelManager == null)
                return;

            try
            {
                string[] ids = new string[added.Count];
                for (int i = 0; i < ids.Length; ++i)
                    ids[i] = added[i].Id;

                IHdChannel[] hdChannels = channelManager.AddReferences(ids);
                if (hdChannels == null)
                    return;

                for (int i = 0; i < hdChannels.Length; ++i)
                {
                    if (!hdChannels[i].Valid)
                        added[i].ibag(hdChannels[i]);
                    else
                        added[i].ibah(hdChannels[i]);
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Error adding signals to HD server " + reader.ServerHost + ": " + ex.Message);
            }
        }
        /// <summary>
        /// Linear search by Id that returns the first match or null. It reads channels without
        /// locking, and ibabn and ibabo reach it under the channels lock.
        /// </summary>
        protected ibaeg FindChannel(string id)
        {
            foreach (var d in channels)
                if (d.Id == id)
                    return d;
            return null;
        }
        #endregion

        /// <summary>
        /// Unsubscribes from Advance before stopping the thread, so no further advances wake the
        /// thread while it is being joined.
        /// </summary>
        public override void Dispose()
        {
            reader.Advance -= OnAdvance;
            StopAdvanceThread();
        }

        /// <summary>
        /// Tracks one batch of live data requests. Start or Extend sets the range, and RequestData
        /// sends it to every qualifying channel. OnData counts the replies and folds each one into
        /// ResultTime, and the last reply calls OnRequestsCompleted on the owner.
        /// </summary>
        protected class LiveRequestTracker
        {
            private HdLiveDataProvider owner;

            /// <summary>
            /// The requested range runs from rangeEnd - rangeSpan to rangeEnd.
            /// </summary>
            private long rangeEnd;
            private long rangeSpan;
            /// <summary>
            /// Number of replies still due for the current batch.
            /// </summary>
            private int activeRequests;
            private long maxRequestTimestamp;
            private long maxTimebase;
            private object syncRoot;
            private long lastTimestamp;
            public bool IsRequesting;
            /// <summary>
            /// Stays long.MaxValue until a reply sets it. Neither resultTime nor lastTimestamp is
            /// reset between batches, so ResultTime can hold a value from an earlier batch.
            /// </summary>
            private long resultTime;
            public LiveRequestTracker(HdLiveDataProvider owner)
            {
                this.owner = owner;
                activeRequests = 0;
                maxRequestTimestamp = 0;
                maxTimebase = 0;
                syncRoot = new object();
                rangeEnd = long.MaxValue;
                rangeSpan = 0;
                lastTimestamp = long.MaxValue;
                resultTime = long.MaxValue;
                IsRequesting = false;
            }

            public long ResultTime
            {
                get { return resultTime; }
            }

            /// <summary>
            /// Indicates that the HD Controller timestamp has been evaluated for at least 2 messages
            /// </summary>
            public bool TimestampEvaluated
            {
                // Both maxima start at 0, so this stays false until a requested channel's ibaa or
                // a reply's TimebaseL makes them differ.
                get { return maxRequestTimestamp != maxTimebase; }
            }

            public void Start(long end, long span)
            {
                this.rangeEnd = end;
                this.rangeSpan = span;
                IsRequesting = true;
            }

            /// <summary>
            /// When end is later than currentEnd, moves currentEnd to end and grows span by the
            /// same amount. An earlier end changes nothing. For example, currentEnd 10.2 s, span
            /// 0.2 s and end 10.4 s give 10.4 s and 0.4 s.
            /// </summary>
            public static void Accumulate(long end, ref long currentEnd, ref long span)
            {
                long delta = end - currentEnd;
                if (delta > 0)
                {
                    span += delta;
                }
                currentEnd = Math.Max(currentEnd, end);
            }

            public void Extend(long end)
            {
                Accumulate(end, ref this.rangeEnd, ref this.rangeSpan);
            }

            /// <summary>
            /// Counts the qualifying channels before sending any request, so a reply that arrives
            /// while later requests are still being sent cannot bring the count to zero too early.
            /// A vector channel counts once, because it calls back once for all its sub-channels.
            /// Returns false when no channel qualified.
            /// </summary>
            public bool RequestData()
            {
                // collect number of active requests
                activeRequests = 0;
                foreach (var channel in owner.Channels)
                {
                    if (channel != null && channel.Valid && channel.ibaa)
                        ++activeRequests;
                }

                // With rangeEnd 10.6 s and rangeSpan 0.6 s, this asks for 10.0 to 10.6 s.
                TimeRange range = new TimeRange(this.rangeEnd - this.rangeSpan, this.rangeEnd);

                // request data
                foreach (var channel in owner.Channels)
                {
                    if (channel != null && channel.Valid && channel.ibaa)
                    {
                        maxRequestTimestamp = Math.Max(maxRequestTimestamp, channel.ibaa);
                        channel.ibaj(range, true, OnData);
                    }
                }

                return activeRequests > 0;
            }
            /// <summary>
            /// Each reply decrements the count under syncRoot. The reply that brings the count to
            /// zero or below calls OnRequestsCompleted after the lock is released.
            /// </summary>
            private void OnData(ibaeg.bx result)
            {
                bool completed = false;
                lock (syncRoot)
                {
                    if ((--activeRequests) <= 0)
                        completed = true;

                    if (result.ibab != null)
                        maxTimebase = Math.Max(maxTimebase, result.ibab.TimebaseL);
                    if (result.ibaa > 0)
                        lastTimestamp = result.ibaa;
                    // Without a channel manager, the latest positive timestamp is taken as is.
                    // Otherwise only a reply from a channel the manager lists as active updates
                    // resultTime, capped at rangeEnd. For example, a timestamp of 10.8 s in a
                    // range ending at 10.6 s gives 10.6 s.
                    var channelManager = owner.ChannelManager;
                    if (channelManager == null)
                    {
                        resultTime = lastTimestamp;
                    }
                    else
                    {
                        if (result.ibab != null && channelManager.ContainsActive(new string[] { result.ibab.IdString }))
                            resultTime = Math.Min(rangeEnd, lastTimestamp);
                    }
                }
                if (completed)
                    owner.OnRequestsCompleted();
            }
        }
    }
}
