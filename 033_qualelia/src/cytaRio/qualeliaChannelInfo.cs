/*
 * Supplies channel info objects and the time-sync logic they share. FavChannelInfo stands for an
 * id that has no channel or data. TimeBaseHandler keeps a system-to-sample offset, a drift
 * estimate and the last sample time handed out, and its subclasses supply reference management and
 * conversions. HdChannelInfo wraps an HD channel and picks a data container that matches the
 * channel kind. It loads data by passing LoadDataImpl to the channel, which appends only points
 * after those already stored and always reports through the callback. HdEventChannelInfo does the
 * same for event channels and can read one named field per event.
 */
using System;
using System.Linq;

using qualelia.Client.Data;

using qualelia.Plugins.Server.Hd;
using qualelia.Utility;

namespace cytaRio
{
    #region Favorite channel info implementation
    /// <summary>
    /// Placeholder info. Provider -1 matches neither handler slot, the info is never valid, the
    /// Valid setter is ignored, and there is no channel or data.
    /// </summary>
    class FavChannelInfo : IChannelInfo2
    {
        protected string m_id;

        public FavChannelInfo(string id)
        {
            m_id = id;
        }

        public int ProviderId
        {
            get { return -1; }
        }

        public string Id
        {
            get { return m_id; }
        }

        public global::qualelia.Client.Data.IChannel Channel
        {
            get { return null; }
        }

        public bool Valid
        {
            get { return false; }
            set { }
        }

        public global::qualelia.Client.Data.IChannelData Data
        {
            get { return null; }
        }

        public IChannelData CloneData()
        {
            return null;
        }
    }
    #endregion

    #region Base handler
    /// <summary>
    /// Common interface for two implementations of synchronizers (PDA and ACE/HD)
    /// </summary>
    abstract class TimeBaseHandler : ITimeSynchronizer, IDisposable
    {
        /// <summary>
        /// Set by the qualeliaTS handler setters; it stays null until the handler is placed in a slot.
        /// </summary>
        protected qualeliaTS m_owner;

        protected int m_index;

        /// <summary>
        /// Value telling if the client synchronization is on or off. The exact implementation
        /// depends on the implemented synchronizer
        /// </summary>
        protected bool m_bTimeSync = false;

        /// <summary>
        /// The time when the client started it's measurement.
        /// </summary>
        protected long m_clientStartTime = 0;

        /// <summary>
        /// Time difference between client and server stated when client started it's measurement
        /// </summary>
        protected TimeSpan m_postTransferDifference = TimeSpan.FromTicks(0);

        /// <summary>
        /// Estimated time difference between client and server stated during the whole measurement
        /// </summary>
        protected TimeSpan m_drift = TimeSpan.FromTicks(0);

        /// <summary>
        /// Index of last estimation
        /// </summary>
        protected int m_lastDriftEstimationIndex = 0;

        /// <summary>
        /// Current drift value, used for incremental drift estimation
        /// </summary>
        protected double m_currentDrift = 0;

        /// <summary>
        /// Pda playback data time difference between client and server stated when client started 
        /// it's measurement
        /// </summary>
        protected long m_postTransferOffset = 0;

        /// <summary>
        /// Multiplier of LocalTime() synchronized with remote machine used for speed manipulation
        /// </summary>
        protected double m_clientSpeedMultiplier = 0;

        /// <summary>
        /// Last system time returned by SystemToSample
        /// </summary>
        protected long m_lastSystemTimeInSample;

        #region ctor 
        /// <summary>
        /// The index is stored as given; qualeliaTS places the handler in its slot separately.
        /// </summary>
        public TimeBaseHandler(int index)
        {
            m_index = index;
            m_bTimeSync = false;
            m_clientStartTime = 0;
            m_postTransferDifference = TimeSpan.FromTicks(0);
            m_drift = TimeSpan.FromTicks(0);
            m_lastDriftEstimationIndex = 0;
            m_currentDrift = 0;
            m_postTransferOffset = 0;
            m_lastSystemTimeInSample = 0;
        }
        #endregion

        public qualeliaTS Owner
        { 
            get { return m_owner; }
            set { m_owner = value; } 
        }

        public int Index
        {
            get { return m_index; }
        }

        public bool TimeSync
        {
            get { return m_bTimeSync; }
        }

        public long ClientStartTime
        {
            get { return m_clientStartTime; }
        }

        public TimeSpan PostTransferDifference
        {
            get { return m_postTransferDifference; }
            set { m_postTransferDifference = value; }
        }

        public TimeSpan Drift
        {
            get { return m_drift; }
        }

        public int LastDriftEstimationIndex
        {
            get { return m_lastDriftEstimationIndex; }
        }

        public double ClientSpeedMultiplier
        {
            get { return m_clientSpeedMultiplier; }
            set { m_clientSpeedMultiplier = value; }
        }

        /// <summary>
        /// Removes the offset set by TimeSyncSet: with an offset of 500, system time 10500 maps to
        /// sample 10000. SampleToSystemTime adds the offset back.
        /// </summary>
        public long SystemTimeToSample(long systemTime)
        {
            return systemTime - m_postTransferOffset;
        }

        public long SampleToSystemTime(long sampleTime)
        {
            return sampleTime + m_postTransferOffset;
        }

        /// <summary>
        /// Updates m_drift step by step. deltaInMiliseconds, the drift in ms divided by index,
        /// weights the running average m_currentDrift, so index must be non-zero for the values to
        /// stay finite. The observed drift is sampleTime minus actualSystemTime in ticks, divided
        /// by TicksPerMillisecond, so 20000 ticks give 2 ms.
        /// </summary>
        private void EstimateDrift(int index, long actualSystemTime, long sampleTime, TimeSpan deltaTime)
        {
            double deltaSinceBeginInMs = Drift.TotalMilliseconds;
            double deltaInMiliseconds = (deltaSinceBeginInMs / index);

            // Predicts Seconds/Interval between from start and last estimation
            double betterLocalTimeFromStart = (deltaSinceBeginInMs * (deltaInMiliseconds - 1) / 2 + index) /
                deltaInMiliseconds + PostTransferDifference.TotalMilliseconds;
            double currentDrift = (double)(((double)(sampleTime - actualSystemTime)) / TimeSpan.TicksPerMillisecond);

            // Running average with weight w. With w = 4, an average of 10 and an observation of
            // 14, it becomes (10 * 3 + 14) / 4 = 11.
            m_currentDrift = (m_currentDrift * (deltaInMiliseconds - 1) + currentDrift) / deltaInMiliseconds;

            // The drift grows by 2% of how far deltaTime in ms exceeds index. It shrinks by 1% of
            // how far the running average exceeds the predicted value.
            double newDrift = Drift.TotalMilliseconds + 0.02 * (deltaTime.TotalMilliseconds - index) - 0.01 *
                (m_currentDrift - betterLocalTimeFromStart);

            m_drift = TimeSpan.FromMilliseconds(newDrift);
        }

        #region Methods

        /// <summary>
        /// Returns long.MaxValue with both flags false unless sync is on and a client start time is
        /// set. Otherwise the local time, minus the post-transfer difference and the offset, is the
        /// system time, and the client start time is the sample time. A jump of more than one
        /// second from the last value counts as discontinuous. m_lastSystemTimeInSample never
        /// decreases here, and areSamplesExpired reports that it moved.
        /// </summary>
        public long EstimateSampleTime(DateTime localTime, int index, out bool isDiscontinuous, out bool areSamplesExpired)
        {
            long systemTime = long.MaxValue;
            long sampleTime = long.MaxValue;

            if (m_bTimeSync && m_clientStartTime > 0)
            {
                var delta = (localTime - PostTransferDifference).Ticks;
                systemTime = SystemTimeToSample(delta);
                sampleTime = m_clientStartTime;
            }


            if(sampleTime == long.MaxValue)
            {
                isDiscontinuous = false;
                areSamplesExpired = false;
                return sampleTime;
            }

            var distanceFromPrevSampletime = TimeSpan.FromTicks(systemTime - m_lastSystemTimeInSample);
            // One second is 10,000,000 ticks. After TimeSyncInit resets the last value to 0, the
            // next call is discontinuous for any system time above that.
            isDiscontinuous = distanceFromPrevSampletime > TimeSpan.FromSeconds(1);
            areSamplesExpired = false;

            if (isDiscontinuous)
            {
                // On a jump the value snaps forward to the client start time. If the start time is
                // not ahead, it is returned and the stored value stays unchanged.
                if (sampleTime > m_lastSystemTimeInSample)
                {
                    m_lastSystemTimeInSample = sampleTime;
                    areSamplesExpired = true;
                    return m_lastSystemTimeInSample;
                }
            }
            else
            {
                // Example: a last value of 100,000,000, a system time of 105,000,000 (half a
                // second later) and a client start of 200,000,000 give 105,000,000. That becomes
                // the new last value and is returned.
                var nonLockedSampleTime = Math.Min(systemTime, sampleTime);
                if(nonLockedSampleTime > m_lastSystemTimeInSample)
                {
                    m_lastSystemTimeInSample = nonLockedSampleTime;
                    areSamplesExpired = true;
                }

                // Drift is re-estimated only on continuous steps, with the step's length as
                // deltaTime.
                EstimateDrift(index, systemTime, sampleTime, distanceFromPrevSampletime);

                return m_lastSystemTimeInSample;
            }

            return sampleTime;
        }

        /// <summary>
        /// Switches current syncronisation mode between syncronizing and non-syncronizing modes
        /// </summary>
        public void TimeSyncSet(bool enabled)
        {

            // Resets the running average and recomputes the offset. A drift of 2 ms (20,000 ticks)
            // with a difference of 1 s gives 10,020,000 ticks when enabled and 20,000 when not.
            // The TimeSync flag itself is not changed.
            m_currentDrift = 0;
            m_postTransferOffset = (long)(m_drift.Ticks + (enabled ? m_postTransferDifference.Ticks : 0));
        }

        public void TimeSyncInit()
        {
            m_lastSystemTimeInSample = 0;
        }
        #endregion

        public abstract void OnStandAloneChanged();

        #region References management
        public abstract IChannelInfo2[] AddReferences(string[] ids);
        public abstract void RemoveReferences(string[] ids);
        public abstract bool IsDigital(string id);
        #endregion

        #region Interface ITimeSynchronizer
        public abstract TimeRange SystemToSample(TimeRange range);
        public abstract long SystemToSample(long systemTime);
        public abstract TimeRange SampleToSystem(TimeRange range);
        public abstract long SampleToSystem(long sampleTime);

        #endregion

        public abstract void Dispose();
    }
    #endregion


    #region Generic channel info implementation

    /// <summary>
    /// Per-id channel info for provider 1. It holds the HD channel and the data container that Init
    /// chooses, and refills that container through LoadData.
    /// </summary>
    class HdChannelInfo : IChannelInfo2, ITextChannelInfo3, IChannelErrorInfo
    {
        public int LoadFactor = 1;

        protected string m_id;
        protected HdChannel m_channel;
        /// <summary>
        /// Typed as object because Init may store a point cache, a text list or a float list here.
        /// </summary>
        protected object m_data;
        protected bool m_bValid;
        protected global::qualelia.HD.Client.Interfaces.IHdTimeSynchronizer m_ts;

        public HdChannelInfo(string id, global::qualelia.HD.Client.Interfaces.IHdTimeSynchronizer ts)
        {
            m_id = id;
            m_ts = ts;
            m_bValid = false;
        }

        public string Id
        {
            get { return m_id; }
        }

        public global::qualelia.Client.Data.IChannel Channel
        {
            get { return m_channel; }
        }

        public bool Valid
        {
            // Valid needs both the flag set by Init and a channel that reports itself available.
            get { return m_bValid && IsAvailable; }
            set { m_bValid = value;  }
        }

        public bool IsAvailable
        {
            get { return m_channel != null && m_channel.Available; }
        }

        public long Timebase
        {
            get
            {
                if (m_channel != null)
                {
                    return m_channel.TimebaseL;
                }
                // -1 marks that no channel is set.
                return -1;
            }
        }

        public virtual global::qualelia.Client.Data.IChannelData Data
        {
            get { return m_data as global::qualelia.Client.Data.IChannelData; }            
        }

        public virtual global::qualelia.Client.Data.IChannelData CloneData()
        {
            var cloneable = m_data as ICloneable;
            if (cloneable == null)
            {
                return null;
            }

            return cloneable.Clone() as global::qualelia.Client.Data.IChannelData;
        }

        public int ProviderId
        {
            // Matches slot 1 of qualeliaTS.
            get { return 1; }
        }

        public bool IsTextChannel
        {
            get
            {
                // Once data exists, its type decides. Before that, the base type encoded in the id
                // decides.
                if (m_data != null)
                {
                    return m_data is ITextChannelData;
                }
                else
                {
                    return IdHelper.GetBaseType(m_id) == global::qualelia.Client.Data.ChannelType.text;
                }
            }
        }
        public int MaxLength
        {
            get
            {
                return -1; // no limit                
            }
        }

        public global::qualelia.Client.Data.ITextChannelData GetTextData()
        {
            return m_data as ITextChannelData;                       
        }

        public ITextChannelData CloneTextData()
        {
            var cloneable = m_data as ICloneable;
            if (cloneable == null)
            {
                return null;
            }

            return cloneable.Clone() as global::qualelia.Client.Data.ITextChannelData;            
        }

        
        public int ErrorCode
        {
            get 
            {
                // 0 when there is no channel.
                return this.m_channel != null ? m_channel.ErrorCode : 0;
            }
        }


        /// <summary>
        /// Starts over. Validity and data are cleared so that the next Init builds a fresh
        /// container, and the id is updated from the new channel.
        /// </summary>
        public virtual void InitChannel(global::qualelia.HD.Client.Interfaces.IHdChannel hdChannel)
        {
            m_bValid = false;
            m_data = null;
            if (hdChannel == null)
            {
                m_channel = null;
            }
            else
            {
                m_channel = HdChannel.Get(hdChannel);
            }
            InitData(hdChannel);
        }

        /// <summary>
        /// Refreshes channel, keeping valid property, just refreshes channel and syncs
        /// </summary>
        /// <param name="hdChannel"></param>
        public virtual void RefreshChannel(global::qualelia.HD.Client.Interfaces.IHdChannel hdChannel)
        {
            // Unlike InitChannel, a non-null channel keeps the current container when it still
            // fits. Init runs before InitData here, so a container created in this call gets the
            // id held before the refresh.
            if (hdChannel == null)
            {
                m_channel = null;
                m_data = null;
                m_bValid = false;
            }
            else
            {
                m_channel = HdChannel.Get(hdChannel);
                Init();
            }
            InitData(hdChannel);
        }


        /// <summary>
        /// Picks the container by channel kind, checked in this order: digital, text, event, then
        /// any other kind. A matching container is reused, but digital and plain containers are
        /// rebuilt when the channel's timebase has changed. Without a channel nothing changes and
        /// m_bValid is not set.
        /// </summary>
        protected void Init()
        {
            if (m_channel == null)
            {
                return;
            }
            
            if (m_channel.Digital)
            {
                if (m_data == null || !(m_data is qualeliaDigitalChannelPDA) || ((qualeliaDigitalChannelPDA)m_data).Timebase != m_channel.Timebase)
                {
                    m_data = new qualeliaDigitalChannelPDA(m_id, m_channel.Timebase, DataBufferSettings.ChannelBufferSize);
                }
            }
            else if (m_channel.IsText)
            {
                if (m_data == null || !(m_data is qualeliaTextChannelPDA))
                {
                    m_data = new qualeliaTextChannelPDA(new DotList<TextDot>(DataBufferSettings.ListCapacity));
                }
            }
            else if (m_channel is HdEventChannel)
            {
                // Event channels of type qualelia_evm store float points; other event channels store
                // text.
                if (global::qualelia.HD.Client.HdId.GetType(m_id) == global::qualelia.HD.Client.HdIdType.qualelia_evm)
                {
                    if (m_data == null || !(m_data is qualeliaCH_Float))
                    {
                        m_data = new qualeliaCH_Float(new DotList<BufferLocator>(DataBufferSettings.ListCapacity), m_id);
                    }
                }
                else if (m_data == null || !(m_data is qualeliaTextChannelPDA))
                {
                    m_data = new qualeliaTextChannelPDA(new DotList<TextDot>(DataBufferSettings.ListCapacity));
                }
            }
            else
            {
                if (m_data == null || !(m_data is qualeliaChannelPDA) || ((qualeliaChannelPDA)m_data).Timebase != m_channel.Timebase)
                {
                    m_data = new qualeliaChannelPDA(m_id, m_channel.Timebase, DataBufferSettings.ChannelBufferSize);
                }
            }
            m_bValid = true;
        }

        /// <summary>
        /// Refreshes id to correspond with new version of channel (for example after initialization)
        /// </summary>
        protected virtual void InitData(global::qualelia.HD.Client.Interfaces.IHdChannel hdChannel)
        {
            if (hdChannel != null)
            {
                m_id = hdChannel.Id;
            }
        }

        /// <summary>
        /// Without a channel, the result callback runs at once with a null channel and LastX -1.
        /// </summary>
        public virtual void LoadData(global::qualelia.Client.Data.TimeRange newRange, bool withMarks, Action<PlaybackDataLoadResult> result)
        {
            if (m_channel != null)
            {
                m_channel.LoadNewRange(newRange, withMarks, LoadDataImpl, result);
            }
            else
            {
                result.Invoke(new PlaybackDataLoadResult(null, -1));
            }
        }

        /// <summary>
        /// Appends iterator data after what the container already holds. The finally block reports
        /// LastX to the callback on every path, including a null iterator or an early return, and
        /// reports -1 when nothing was written. Containers that are neither a qualeliaDataCache nor
        /// text, such as the float list, get nothing here; the event subclass overrides this
        /// method.
        /// </summary>
        public virtual unsafe void LoadDataImpl(HdChannel.LoadResult loadResult)
        {
            var iterator = loadResult.m_iterator;

            long lastValue = -1;
            try
            {
                if (iterator == null)
                {
                    return;
                }
                Init();

                if (m_data is qualeliaDataCache)
                {

                    var dataCache = (qualeliaDataCache)m_data;

                    // Resumes at the end of the cached range so that earlier data are not written
                    // again.
                    long index = dataCache.AvailableTimeRange.End;
                    // Moves iterator to the last data
                    iterator.GotoX(index);
                    if (iterator.IsEob())
                    {
                        return;
                    }

                    if (m_channel.Digital)
                    {
                        // Each record is a leading 1 followed by a byte chosen by the boolean
                        // value.
                        var data = new byte[1 + sizeof(Boolean)];
                        data[0] = 1;
                        global::qualelia.TimeRange itRange = new global::qualelia.TimeRange();
                        // Each write covers the span from this point to the next one. Points at 0,
                        // 1000 and 2000 with XStop 2000 write 0 to 1000 and 1000 to 2000, and
                        // leave LastX at 2000.
                        while (iterator.X < iterator.XStop && !iterator.IsEob())
                        {
                            itRange.Begin = iterator.X;
                            data[1] = (byte)(iterator.Y.BoolValue ? 192 : 64);
                            iterator.Next();
                            itRange.End = iterator.X;
                            dataCache.Write(data, itRange);
                            lastValue = itRange.End;
                        }
                    }
                    else
                    {
                        // Same record layout, with a 4-byte float after the leading 1.
                        var data = new byte[1 + sizeof(float)];
                        data[0] = 1;
                        global::qualelia.TimeRange itRange = new global::qualelia.TimeRange();
                        while (iterator.X < iterator.XStop && !iterator.IsEob())
                        {
                            itRange.Begin = iterator.X;
                            // Pinning lets the float be stored directly into the byte array at
                            // offset 1.
                            fixed (byte* ptr = &data[1])
                            {
                                var ptrFloat = (float*)ptr;
                                *ptrFloat = iterator.Y.FloatValue;
                                iterator.Next();
                                itRange.End = iterator.X;
                                dataCache.Write(data, itRange);
                                lastValue = itRange.End;
                            }
                        }
                    }
                    return;
                }

                var text = m_data as qualeliaTextChannelPDA;
                if (text != null)
                {
                    // Skips a point exactly at the last added X so it is not added twice. Unlike
                    // the cache path, this loop runs until the end of the buffer rather than
                    // stopping at XStop.
                    long index = text.XLastAdded;
                    iterator.GotoX(index);
                    if (iterator.X == index)
                    {
                        iterator.Next();
                    }

                    while (!iterator.IsEob())
                    {
                        text.AddText(iterator.X, iterator.Y.StringValue);
                        iterator.Next();
                        lastValue = text.XLastAdded;
                    }

                    // Covers the case where no point was added but the stored data already lie
                    // beyond the requested range. LastX then reports the last stored X instead of
                    // -1.
                    if (text.XLastAdded > loadResult.m_totalRange.End) { lastValue = text.XLastAdded; }
                }
            }
            finally
            {
                if (loadResult.m_callback != null)
                {
                    (loadResult.m_callback as Action<PlaybackDataLoadResult>).Invoke(new PlaybackDataLoadResult(m_channel, lastValue));
                }
            }
        }

        /// <summary>
        /// LastX is the end of the written data, or -1 when nothing was written or no channel was
        /// set.
        /// </summary>
        public struct PlaybackDataLoadResult
        {
            public long LastX;
            public HdChannel Channel;

            public PlaybackDataLoadResult(HdChannel channel, long lastX)
            {
                Channel = channel;
                LastX = lastX;
            }
        }
    }



    /// <summary>
    /// Info for an event channel, optionally bound to one field of each event. For qualelia_evm ids
    /// the field's numeric value is used.
    /// </summary>
    class HdEventChannelInfo : HdChannelInfo
    {
        protected string m_eventField;

        /// <summary>
        /// True for qualelia_evm ids. It decides whether the field's float value or string value is
        /// used.
        /// </summary>
        protected bool m_isMda;

        public HdEventChannelInfo(string id, global::qualelia.HD.Client.Interfaces.IHdTimeSynchronizer ts)
            :base(id, ts) // for channels where no eventField is given, id is event column id
        {
            m_id = id;
            //get event field name and type from id            
            m_eventField = global::qualelia.HD.Client.HdId.GetEventFieldName(id);
            m_isMda = global::qualelia.HD.Client.HdId.GetType(id) == global::qualelia.HD.Client.HdIdType.qualelia_evm;
        }

        protected override void InitData(global::qualelia.HD.Client.Interfaces.IHdChannel hdChannel)
        {
            if (hdChannel != null)
            {
                // With a field name, the id is rebuilt from the channel id's server, store and sub
                // id plus the field, so it names that field. Otherwise the channel id is taken as
                // it is.
                if (m_eventField != "")
                {
                    m_id = global::qualelia.HD.Client.HdId.GetEventFieldId(global::qualelia.HD.Client.HdId.GetServerName(hdChannel.Id),
                        global::qualelia.HD.Client.HdId.GetStoreName(hdChannel.Id),
                        global::qualelia.HD.Client.HdId.GetSubId(hdChannel.Id), m_isMda, m_eventField);
                }
                else
                {
                    m_id = hdChannel.Id;
                }
            }
        }

        public string EventField
        {
            get
            {
                return m_eventField;
            }
        }

        

        /// <summary>
        /// Uses the same resume-after-last-X scheme as the base, but reads events. A named field is
        /// fetched for each event through the event iterator, and the result depends on which
        /// container Init chose. LastX reaches the callback from the finally block on every path.
        /// </summary>
        public override unsafe void LoadDataImpl(HdChannel.LoadResult loadResult)
        {
            var iterator = loadResult.m_iterator;

            long lastValue = -1;
            try
            {
                if (iterator == null)
                {
                    return;
                }
                Init();

                qualeliaTextChannelPDA text = m_data as qualeliaTextChannelPDA;
                global::qualelia.HD.Client.Interfaces.IHdEventIterator eventIterator = iterator as global::qualelia.HD.Client.Interfaces.IHdEventIterator;
                if (text != null)
                {
                    long index = text.XLastAdded;
                    iterator.GotoX(index);
                    if (iterator.X == index)
                    {
                        iterator.Next();
                    }

                    string str = null;
                    float floatValue = 0;
                    byte[] guid = null;
                    while (!iterator.IsEob())
                    {
                        if (m_eventField != "")
                        {
                            // str, floatValue and guid are all filled, and m_isMda picks which of
                            // the first two is stored.
                            eventIterator.GetFieldValue(m_eventField, out str, out floatValue, out guid);

                            // Event data of type qualelia_evm gives floats, which become text here;
                            // other types use the string field.
                            if (m_isMda)
                            {
                                text.AddText(eventIterator.X, floatValue.ToString());
                            }
                            else
                            {
                                text.AddText(eventIterator.X, str);
                            }
                        }
                        else
                        {
                            // Without a field name, the event's own string value is used.
                            text.AddText(eventIterator.X, eventIterator.Y.StringValue);
                        }
                        iterator.Next();
                        lastValue = text.XLastAdded;
                    }

                    if (text.XLastAdded > loadResult.m_totalRange.End) { lastValue = text.XLastAdded; }
                    return;
                }

                var floatList = m_data as qualeliaCH_Float;
                if (floatList != null)
                {
                    long index = floatList.XLastAdded;
                    iterator.GotoX(index);
                    // Skipping a point at the last added X avoids a duplicate. A float list that
                    // has never been added to has a last X of -1, so all points are read.
                    if (iterator.X == index)
                    {
                        iterator.Next();
                    }


                    string str = null;
                    float floatValue = 0;
                    byte[] guid = null;
                    while (!iterator.IsEob())
                    {
                        if (m_eventField != "")
                        {
                            eventIterator.GetFieldValue(m_eventField, out str, out floatValue, out guid);

                            if (m_isMda)
                            {
                                // Float lists fill only from a named field on qualelia_evm data; other
                                // points are stepped past without adding.
                                floatList.AddDot(eventIterator.X, floatValue);
                            }
                        }

                        iterator.Next();
                        // Read even when this event added nothing, so LastX can repeat the last X
                        // stored before this load, or -1.
                        lastValue = floatList.XLastAdded;
                    }

                    if (floatList.XLastAdded > loadResult.m_totalRange.End) { lastValue = floatList.XLastAdded; }
                }

            }
            finally
            {
                if (loadResult.m_callback != null)
                {
                    (loadResult.m_callback as Action<PlaybackDataLoadResult>).Invoke(new PlaybackDataLoadResult(m_channel, lastValue));
                }
            }
        }
    }
    #endregion // Generic channel info implementation
}
