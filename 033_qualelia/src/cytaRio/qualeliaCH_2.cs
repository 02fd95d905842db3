/*
 * Holds float points for a channel as a step function, and coordinates two time-base handlers:
 * slot 0 for PDA data and slot 1 for HD data. qualeliaCH_Float answers each lookup with the latest
 * point at or before a time, and hands out iterators that walk the same list. qualeliaTS sends
 * each time conversion to the requested slot and falls back to slot 0. It splits reference
 * requests by provider id so that each handler gets only its own ids. While a defer count is open
 * it queues removals, and it replays them when the count returns to zero. SyncIsPointBegin/End and
 * SyncDeferBegin/End are meant to be called in pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.Data;
using qualelia.Data.cytaRio.Client.Interfaces;

using qualelia.Plugins.Server.Hd;

namespace cytaRio
{
    // for files of float, int, double etc.
    class qualeliaCH_Float : IChannelData
    {
        /// <summary>
        /// Points are kept in append order. The lookups and the iterator treat this list as sorted
        /// by ascending X, so callers of AddDot must add X values in increasing order.
        /// </summary>
        private DotList<BufferLocator> m_list;

        /// <summary>
        /// X of the most recent AddDot, or -1 before the first one. Loaders resume reading just
        /// after this value.
        /// </summary>
        private long m_XLastAdded = -1;

        private string m_id;

        public qualeliaCH_Float(DotList<BufferLocator> list, string hdId)
        {
            m_list = list;
            m_id = hdId;
        }

        public long XLastAdded
        {
            get { return m_XLastAdded; }
        }

        public int Timebase
        {
            get { return 1000; }
        }

        public long TimebaseL
        {
            get { return 1000; }
        }

        /// <summary>
        /// The last point is taken to last one timebase unit. Points at 5000 and 8000 give the
        /// range 5000 to 9000, and an empty list gives 0 to 0.
        /// </summary>
        public TimeRange AvailableTimeRange
        {
            get
            {
                if (m_list.Count == 0)
                {
                    return new TimeRange(0, 0);
                }
                return new TimeRange(m_list[0].X, m_list[m_list.Count - 1].X + TimebaseL);
            }
        }

        /// <summary>
        /// A missing value comes back as the NaN text of float.ToString.
        /// </summary>
        public String GetString(long index)
        {
            return GetFloat(index).ToString();
        }

        /// <summary>
        /// Returns null for an empty list, so callers must check before iterating. Otherwise the
        /// iterator starts at the point GotoX picks for range.Begin and stops before range.End. The
        /// range itself is not changed.
        /// </summary>
        public IChannelDataIterator Read(ref TimeRange range)
        {
            if (m_list.Count == 0)
            {
                return null;
            }
            return new FloatChannelIterator(this, range);
        }

        /// <summary>
        /// Step lookup. With points (1000, 2.5) and (3000, 4.0), index 500 gives NaN, 2000 gives
        /// 2.5 and 5000 gives 4.0. An empty list gives NaN.
        /// </summary>
        public float GetFloat(long index)
        {
            if (m_list.Count == 0)
            {
                return float.NaN;
            }

            // Checking the newest point first answers any index at or beyond it without a scan.
            var lastItem = m_list[m_list.Count - 1];
            if (lastItem.X <= index)
            {
                return lastItem.Y;
            }

            var firstItem = m_list[0];
            if (firstItem.X > index)
            {
                return float.NaN;
            }

            // The scan walks the list from the back and returns the first point with X not above index,
            // so between the ends it yields the latest point at or before index.
            for (int i = m_list.Count - 1; i >= 0; i--)
            {
                if(m_list[i].X <= index)
                {
                    return m_list[i].Y;
                }
            }
            
            // Reached only if no point qualifies, which the first-point check already rules out
            // for a sorted list.
            return float.NaN;
        }

        public double GetDouble(long index)
        {
            return GetFloat(index);
        }

        public long GetLong(long index)
        {
            // Truncates toward zero, so 2.9 becomes 2.
            return (long)GetFloat(index);
        }

        /// <summary>
        /// There is no order or duplicate check. A smaller X than the previous one breaks the
        /// sorted order the lookups rely on, and an equal X adds a second point at the same time.
        /// </summary>
        public void AddDot(long index, float f)
        {
            m_XLastAdded = index;
            m_list.Add(new BufferLocator(index, f));
        }

        /// <summary>
        /// Counts 8 per stored point, so 3 points report 24. The loop gives the same result as
        /// Count * 8.
        /// </summary>
        public int ConsumedSpace()
        {
            int cnt = 0;
            for (int i = 0; i < m_list.Count; i++)
            {
                cnt += 8;
            }

            return cnt;
        }

        /// <summary>
        /// Walks the owner's live list by position, so points added during iteration become
        /// visible. The Current getters read the list at the current position without a bounds
        /// check, so call them only while IsEob is false.
        /// </summary>
        class FloatChannelIterator : IChannelDataIterator
        {
            private qualeliaCH_Float m_data;
            private int m_actualIndex;
            private long m_lastIndex;

            public FloatChannelIterator(qualeliaCH_Float pData, TimeRange range)
            {
                m_data = pData;
                // Exclusive stop: IsEob turns true on the first point whose X reaches range.End.
                m_lastIndex = range.End;
                GotoX(range.Begin);
            }

            public long CurrentX
            {
                get { return m_data.m_list[m_actualIndex].X; }
            }

            public float CurrentValue
            {
                get { return m_data.m_list[m_actualIndex].Y; }
            }

            public long Timebase
            {
                get { return 1000; }
            }

            public bool CurrentBool
            {
                // Float points carry no boolean, so this is always false.
                get { return false; }
            }

            public float CurrentFloat
            {
                get { return m_data.m_list[m_actualIndex].Y; }
            }

            public double CurrentDouble
            {
                get { return m_data.m_list[m_actualIndex].Y; }
            }

            public long CurrentLong
            {
                get { return (long)m_data.m_list[m_actualIndex].Y; }
            }

            /// <summary>
            /// Positions on the latest point at or before index. An empty list, or an index before
            /// the first point, gives position 0; an index past the last point gives the last
            /// position. With points at 1000 and 3000, both GotoX(500) and GotoX(2000) land on the
            /// point at 1000.
            /// </summary>
            public void GotoX(long index)
            {
                if (m_data.m_list.Count == 0 || index < m_data.m_list[0].X)
                {
                    m_actualIndex = 0;
                    return;
                }
                if (index > m_data.m_list[m_data.m_list.Count - 1].X)
                {
                    m_actualIndex = m_data.m_list.Count - 1;
                    return;
                }
                for (int i = m_data.m_list.Count - 1; i >= 0; i--)
                {
                    if (m_data.m_list[i].X <= index)
                    {
                        m_actualIndex = i;
                        return;
                    }
                }
            }

            public void Next()
            {
                m_actualIndex += 1;
            }

            public bool IsEob()
            {
                if (m_actualIndex >= m_data.m_list.Count)
                {
                    return true;
                }

                // With an end of 3000, points at 1000 and 2000 are read and the point at 3000 is
                // not.
                return m_data.m_list[m_actualIndex].X >= m_lastIndex;
            }

            /// <summary>
            /// xDelta is compared with CurrentX as an absolute X. The loop advances to the first
            /// point at or after that X, or to the end of the buffer.
            /// </summary>
            public void NextX(long xDelta)
            {
                while (!IsEob() && CurrentX < xDelta)
                {
                    Next();
                }
            }

            public void NextPoint()
            {
                this.Next();
            }
        }
    }


    /// <summary>
    /// Synchronizes time for both, PDA and HD/ACE files
    /// </summary>
    partial class qualeliaTS : ITimeSynchronizer2, IDataProvider2, IDisposable
    {

        #region Members
        /// <summary>
        /// Changing this through StandAlone notifies every filled handler slot; empty slots are
        /// skipped.
        /// </summary>
        private bool m_bStandAlone;

        /// <summary>
        /// Two slots indexed by provider id: 0 holds the PDA handler and 1 the HD handler. Either
        /// slot can be null.
        /// </summary>
        private TimeBaseHandler[] m_baseHandlers;

        /// <summary>
        /// Lists of ids which are removed once deferring has ended
        /// </summary>
        private List<string> m_deferPointsIdsToRemove;
        private List<string> m_deferEventsIdsToRemove;
        
        /// <summary>
        /// True while no point synchronization is running. SyncIsPointBegin clears it and
        /// SyncIsPointEnd sets it again. While it is false, deferred removals go to the events
        /// list.
        /// </summary>
        private bool m_isPointSyncDeferred = true;
        /// <summary>
        /// Nesting depth of SyncDeferBegin calls. Removals are queued while it is above zero.
        /// </summary>
        private int m_deferCount = 0;
        #endregion



        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public qualeliaTS()
        {
            m_deferPointsIdsToRemove = new List<string>();
            m_deferEventsIdsToRemove = new List<string>();
            // Fixed at two slots. Handlers are placed by the PdaHandler and HdHandler setters.
            m_baseHandlers = new TimeBaseHandler[2];
        }
        #endregion

        #region Properties
        public bool StandAlone
        {
            get
            {
                return m_bStandAlone;
            }
            set
            {
                // Handlers are notified only when the value actually changes.
                if (m_bStandAlone == value)
                {
                    return;
                }
                m_bStandAlone = value;
                // An empty slot holds null and is skipped.
                foreach (var item in m_baseHandlers)
                {
                    item?.OnStandAloneChanged();
                }
            }
        }
        


        /// <summary>
        /// A read-only accessor for the base handlers
        /// </summary>
        public TimeBaseHandler[] BaseHandlers
        {
            // Returns the array itself, so a slot written through it skips the Owner assignment
            // that the setters make.
            get { return m_baseHandlers; }
        }
        

        public PdaTimeBaseHandler PdaHandler
        { 
            get
            {
                TimeBaseHandler pdaHandler;
                if (m_baseHandlers.TryGetValue(0, out pdaHandler))
                {
                    // A slot that holds some other TimeBaseHandler type yields null here.
                    return pdaHandler as PdaTimeBaseHandler;
                }
                return null;
            }
            set
            {
                TimeBaseHandler prevHandler;
                // Setting the same instance again does nothing.
                if (m_baseHandlers.TryGetValue(0, out prevHandler) && prevHandler == value)
                {
                    return;
                }

                // A replaced handler is neither disposed nor detached here. A null value clears
                // the slot.
                m_baseHandlers[0] = value;

                if (value != null)
                {
                    ((TimeBaseHandler)value).Owner = this;
                }
            }
        }

        public HdTimeBaseHandler HdHandler
        {
            get
            {
                TimeBaseHandler baseHandler;
                if (m_baseHandlers.TryGetValue(1, out baseHandler))
                {
                    return baseHandler as HdTimeBaseHandler;
                }
                return null;
            }

            set
            {
                TimeBaseHandler prevHandler;
                if (m_baseHandlers.TryGetValue(1, out prevHandler) && prevHandler == value)
                {
                    return;
                }

                m_baseHandlers[1] = value;

                if (value != null)
                {
                    ((TimeBaseHandler)value).Owner = this;
                }
            }
        }

        #endregion

        #region Public methods

        #region Sytem time synchronization
        public TimeRange SystemToSample(TimeRange range)
        {
            // The conversions without a slot argument use slot 0, the PDA handler.
            return SystemToSample(range, 0);
        }

        public long SystemToSample(long systemTime)
        {
            return SystemToSample(systemTime, 0);
        }

        public TimeRange SampleToSystem(TimeRange range)
        {
            return SampleToSystem(range, 0);
        }

        public long SampleToSystem(long sampleTime)
        {
            return SampleToSystem(sampleTime, 0);
        }

        /// <summary>
        /// Uses the handler in the requested slot and falls back to slot 0 when that slot is empty.
        /// For example, id 1 with no HD handler converts through the PDA handler. If both slots are
        /// empty it throws InvalidOperationException; the three overloads below follow the same
        /// rule.
        /// </summary>
        public TimeRange SystemToSample(TimeRange range, int baseHandlerId)
        {
            TimeBaseHandler pHandler;
            m_baseHandlers.TryGetValue(baseHandlerId, out pHandler);
            if (pHandler != null)
            {
                return pHandler.SystemToSample(range);
            }

            m_baseHandlers.TryGetValue(0, out pHandler);
            if (pHandler != null)
            {
                return pHandler.SystemToSample(range);
            }

            throw new InvalidOperationException("No time base handler available");
        }

        public long SystemToSample(long systemTime, int baseHandlerId)
        {
            TimeBaseHandler pHandler;
            m_baseHandlers.TryGetValue(baseHandlerId, out pHandler);
            if (pHandler != null)
            {
                return pHandler.SystemToSample(systemTime);
            }

            m_baseHandlers.TryGetValue(0, out pHandler);
            if (pHandler != null)
            {
                return pHandler.SystemToSample(systemTime);
            }

            throw new InvalidOperationException("No time base handler available");
        }

        public TimeRange SampleToSystem(TimeRange range, int baseHandlerId)
        {
            TimeBaseHandler pHandler;
            m_baseHandlers.TryGetValue(baseHandlerId, out pHandler);
            if (pHandler != null)
            {
                return pHandler.SampleToSystem(range);
            }

            m_baseHandlers.TryGetValue(0, out pHandler);
            if (pHandler != null)
            {
                return pHandler.SampleToSystem(range);
            }

            throw new InvalidOperationException("No time base handler available");
        }

        public long SampleToSystem(long sampleTime, int baseHandlerId)
        {
            TimeBaseHandler pHandler;
            m_baseHandlers.TryGetValue(baseHandlerId, out pHandler);
            if (pHandler != null)
            {
                return pHandler.SampleToSystem(sampleTime);
            }

            m_baseHandlers.TryGetValue(0, out pHandler);
            if (pHandler != null)
            {
                return pHandler.SampleToSystem(sampleTime);
            }

            throw new InvalidOperationException("No time base handler available");
        }
        #endregion

        #region References management
        public IChannelInfo[] AddReferences(string[] ids)
        {
            global::qualelia.Client.Data.IChannelInfo2[] items;

            AddReferencesEx(ids, out items);

            return items;        
        }

        public void RemoveReferences(string[] ids)
        {
            // If data are deferred remove just id
            if (m_deferCount > 0)
            {
                if (m_isPointSyncDeferred)
                {
                    m_deferPointsIdsToRemove.AddRange(ids);
                }
                else
                {
                    m_deferEventsIdsToRemove.AddRange(ids);
                }
                return;
            }

            // Stores lists of ids which will be removed from specific base handler
            var sortedIds = new Dictionary<int, List<string>>();

            // For each id determines BaseHandler which serves given id.
            foreach (string id in ids)
            {
                // Determines index of serving base handler
                int bhIndex = IdHelper.GetProviderId(id);

                // Gets list of ids for specific baseHandler
                List<string> bhItemsIds;
                if (!sortedIds.TryGetValue(bhIndex, out bhItemsIds))
                {
                    bhItemsIds = new List<string>();
                    sortedIds[bhIndex] = bhItemsIds;
                }

                bhItemsIds.Add(id);
            }

            // For each BaseHandler calls remove references implementation with the list of ids on its input
            foreach (var l in sortedIds)
            {
                TimeBaseHandler pHandler;
                // Ids whose provider slot is empty are dropped without an error.
                m_baseHandlers.TryGetValue(l.Key, out pHandler);
                if (pHandler != null)
                {
                    pHandler.RemoveReferences(l.Value.ToArray());
                }
            }
        }

        /// <summary>
        /// False when the id's provider slot is empty.
        /// </summary>
        public bool IsDigital(string id)
        {
            // Determines index of serving base handler
            int bhIndex = IdHelper.GetProviderId(id);
            TimeBaseHandler pH;
            m_baseHandlers.TryGetValue(bhIndex, out pH);
            return pH != null && pH.IsDigital(id);
        }

        /// <summary>
        /// Groups ids by their serving handler while remembering each id's position, so the result
        /// array lines up with ids. If all ids share one handler, the whole array goes to it in one
        /// call. For ids a(0), b(1), c(0), the lists become {a at 0, c at 2} and {b at 1}. infos
        /// then gets a and c from the first call and b from the second, so each handler must return
        /// infos in the order of its ids.
        /// </summary>
        public void AddReferencesEx(string[] ids, out global::qualelia.Client.Data.IChannelInfo2[] infos)
        {
            if (ids.Length == 0)
            {
                // Empty input gives an empty result without touching any handler.
                infos = new IChannelInfo2[0];
                return;
            }


            List<RefList> allReflists = null;
            
            RefList bRefList = null;
            TimeBaseHandler pActualHandler = null;
            
            m_baseHandlers.TryGetValue(IdHelper.GetProviderId(ids[0]), out pActualHandler);

            for (int i = 1; i < ids.Length; i++)
            {
                string id = ids[i];

                TimeBaseHandler curHanlder;
                m_baseHandlers.TryGetValue(IdHelper.GetProviderId(id), out curHanlder);

                if(curHanlder != pActualHandler)
                {
                    // Created on the first handler switch. The ids before that point all belong to
                    // the first handler and are copied in here.
                    if (allReflists == null)
                    {
                        //two items usually enaugh but full reallocation is expensive
                        allReflists = new List<RefList>(2);
                        // create new item for first serie of references
                        var newIter = new RefList(pActualHandler, ids.Length);

                        for (int j = 0; j < i; j++)
                        {
                            newIter.Ids.Add(ids[j]);
                            newIter.Indices.Add(j);
                        }

                        allReflists.Add(newIter);
                    }



                    // Returning to a handler seen before reuses its list instead of starting a
                    // second one.
                    bRefList = allReflists.FirstOrDefault(pred => pred.BaseHandler == curHanlder);

                    if (bRefList == null)
                    {
                        bRefList = new RefList(curHanlder, ids.Length - i);
                        allReflists.Add(bRefList);
                    }
                    bRefList.Ids.Add(id);
                    bRefList.Indices.Add(i);

                    pActualHandler = curHanlder;
                }
                else if (bRefList != null)
                {
                    // Consecutive ids for the same handler join the current list. Before the first
                    // switch nothing is recorded here, because the prefix copy picks those ids up
                    // later.
                    bRefList.Ids.Add(id);
                    bRefList.Indices.Add(i);
                }
            }

            // No switch happened, so every id shares the handler of ids[0].
            if (allReflists == null)
            {
                infos = pActualHandler.AddReferences(ids);
                return;
            }

            infos = new IChannelInfo2[ids.Length];

            foreach (var refs in allReflists)
            {
                var retInfos = refs.BaseHandler.AddReferences(refs.Ids.ToArray());

                for (int i = 0; i < retInfos.Length; i++)
                {
                    infos[refs.Indices[i]] = retInfos[i];
                }
            }
        }
        
        /// <summary>
        /// Keeps the ids whose provider id equals providerId, in input order. Returns an empty
        /// array when none match.
        /// </summary>
        public static string[] FilterIdsByBaseHandler(string[] ids, int providerId)
        {
            List<string> groupedIds = new List<string>();

            foreach (string id in ids)
            {
                int pId = IdHelper.GetProviderId(id);
                if (providerId == pId)            
                {
                    groupedIds.Add(id);
                }
            }

            return (groupedIds.ToArray());
        }
        #endregion

       
        /// <summary>
        /// Disposes all base handlers.
        /// </summary>
        public void Dispose()
        {
            // Slot 0 is only cleared and not disposed; slot 1 is disposed if set and then cleared.
            for (int i = 0; i < m_baseHandlers.Length; i++)
            {
                if (i != 0)
                {
                    m_baseHandlers[i]?.Dispose();
                }
                m_baseHandlers[i] = null;
            }
        }
        #endregion

        #region Internal methods (called from BaseHandler)

        #region Events/Points DeferMarkers

        public bool SyncIsPoint
        {
            get 
            {
                return m_isPointSyncDeferred;
            }
        }

        /// <summary>
        /// Returns true if the point flag was set and clears it.
        /// Call SyncIsPointEnd() after SyncIsPointBegin() in a way shown below:
        /// 
        ///     if (biTS.SyncIsPointBegin())
        ///     {
        ///         // Sychronize...
        ///     }
        ///     biTS.SyncIsPointEnd();
        /// </summary>
        public bool SyncIsPointBegin()
        {
            // Returns true only to the first caller. A nested Begin before End sees false and
            // skips its own synchronization.
            if (m_isPointSyncDeferred)
            {
                m_isPointSyncDeferred = false;
                return true;
            }

            return false;
        }


        /// <summary>
        /// Sets defer flag true.
        /// </summary>
        public void SyncIsPointEnd()
        {
            m_isPointSyncDeferred = true;
        }
        #endregion

        #region DeferSynchronization
        public void SyncDeferBegin()
        {
            // Each call needs a matching SyncDeferEnd. Removals stay queued until the count gets
            // back to zero.
            ++m_deferCount;
        }

        /// <summary>
        /// Removes the deferred references when the last defer has ended.
        /// </summary>
        public void SyncDeferEnd()
        {
            --m_deferCount;
            if (m_deferCount == 0)
            {
                // The point flag is set around each replay, so SyncIsPoint reports true for the
                // queued point ids and false for the queued event ids; the old value is restored
                // afterward. The count is already zero, so RemoveReferences goes straight to the
                // handlers instead of queueing again.
                bool lastIsPoint = m_isPointSyncDeferred;

                if (m_deferPointsIdsToRemove.Count > 0)
                {
                    m_isPointSyncDeferred = true;
                    RemoveReferences(m_deferPointsIdsToRemove.ToArray());
                    m_deferPointsIdsToRemove.Clear();
                }

                if (m_deferEventsIdsToRemove.Count > 0)
                {
                    m_isPointSyncDeferred = false;
                    RemoveReferences(m_deferEventsIdsToRemove.ToArray());
                    m_deferEventsIdsToRemove.Clear();
                }

                m_isPointSyncDeferred = lastIsPoint;
            }
        }
        #endregion
        internal void DataSyncAdd(string id, string[] ids)
        {
            var baseThis = PdaHandler;
            
            if (baseThis == null)
            {
                return;
            }

            List<string> stepsOrNoSync = new List<string>(ids.Length);
            foreach (string item in ids)
            {
                // Each id is checked on its own provider.
                if (IdHelper.GetProviderId(item) == 0)
                {
                    stepsOrNoSync.Add(item);
                }
            }

            // Nothing is forwarded when no id belongs to provider 0.
            if (stepsOrNoSync.Count > 0)
            {
                baseThis.DataSyncAdd(id, stepsOrNoSync.ToArray());
            }
        }

        internal void DataSyncRemove(string base_id)
        {
            var baseThis = PdaHandler;
            if (baseThis != null)
            {
                baseThis.DataSyncRemove(base_id);
            }
        }
        #endregion//Internal methods


        /// <summary>
        /// Calls every filled slot and skips an empty handler slot.
        /// </summary>
        public void SyncStepsOnly(bool enabled)
        {
            // TimeSyncSet recomputes each handler's offset from its drift, and adds the
            // post-transfer difference only when enabled is true.
            foreach (var baseHandler in m_baseHandlers)
            {
                baseHandler?.TimeSyncSet(enabled);
            }
        }

        public void OptimizeSync()
        {
            foreach (var handler in m_baseHandlers)
            {
                // TimeSyncInit resets each handler's last sample time to zero.
                handler?.TimeSyncInit();
            }
        }

        public void OptimizeSyncClear(int providerId)
        {
            // The provider id indexes the array directly, so only 0 and 1 are valid; any other
            // value throws IndexOutOfRangeException.
            m_baseHandlers[providerId]?.TimeSyncInit();
        }

        public void OptimizeSyncClear(int providerId, bool forPoints)
        {
            // forPoints is passed through as the enabled flag of TimeSyncSet.
            m_baseHandlers[providerId]?.TimeSyncSet(forPoints);
        }

        /// <summary>
        /// Ids for one handler together with their positions in the caller's array: Ids[k] sits at
        /// Indices[k].
        /// </summary>
        private class RefList
        {
            public TimeBaseHandler BaseHandler;
            public List<string> Ids;
            public List<int> Indices;

            public RefList(TimeBaseHandler baseHandler, int capacity)
            {
                BaseHandler = baseHandler;
                Ids = new List<string>(capacity);
                Indices = new List<int>(capacity);
            }
        }
    }
}
