/*
 * Turns a position channel and a value channel into a vector that is split into a fixed number of
 * position zones, each holding its own time series. AdvanceTime reads every new sample since the
 * previous call and maps each position reading to a zone. Consecutive values in the same zone are
 * averaged into one point, which is appended to that zone's ring buffer. It returns how many
 * pixels must be redrawn. Each zone is exposed as a channel whose data can be read through an
 * iterator, and this iterator can add one virtual point at the end.
 */
using System;
using System.Linq;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.GraphMan.Traverse.LengthBased;

namespace qualelia.View.GraphMan.Traverse.TimeBased
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    /// <summary>
    /// Time-based traverse channel. ApplyConfiguration must run before AdvanceTime, because only it
    /// creates the zone array.
    /// </summary>
    internal class TraverseVectorChannelRefTime : TraverseVectorChannelRefBase
    {
        /// <summary>
        /// Adapter that hands the parent's state to the view; it holds no data of its own and reads
        /// everything through the parent field set in the constructor.
        /// </summary>
        private class TraverseVectorChannelInfo : IVectorChannelInfo2
        {
            public TraverseVectorChannelRefTime parent;

            public IChannel Channel => parent.valueChannel?.Channel;

            /// <summary>
            /// Reports the first zone's data as the vector's data; CloneData returns the same
            /// instance rather than a copy.
            /// </summary>
            public IChannelData Data => parent.zones?[0].Data;

            public string Id => parent.Id;

            public int ProviderId => parent.valueChannel?.ProviderId ?? -1;

            /// <summary>
            /// Array covariance lets the zone array be returned directly as IChannelInfo2[], so
            /// callers get the live zone array, not a snapshot.
            /// </summary>
            public IChannelInfo2[] SubChannels
            {
                get
                {
                    var result = (IChannelInfo2[]) parent.zones;
                    return result;
                }
            }

            public bool Valid
            {
                get => parent.Valid;
                // Validity follows the parent, so assignments here are ignored.
                set { }
            }

            public IChannelData CloneData()
            {
                return parent.zones?[0].Data;
            }
        }

        private int avgCount = 0;

        /// <summary>
        /// Index of the zone whose average is still pending, or -1 when nothing is pending;
        /// ClearCalculatedData sets it to -1.
        /// </summary>
        private int avgLastZoneIndex = 0;

        /// <summary>
        /// Timestamps of the first and last samples in the pending average, used to place the
        /// averaged point at their midpoint.
        /// </summary>
        private long avgMaxTime;

        private long avgMinTime;

        private double avgSum = 0;

        /// <summary>
        /// Position timestamp reached by the last AdvanceTime, used by CheckForRestart to notice
        /// that the position data has been replaced.
        /// </summary>
        private long lastUsedPosTimestamp = 0;
        private TraverseVectorZoneTime[] zones;

        /// <summary>
        /// Only the channel info is linked back to this instance here; the zones stay null until
        /// ApplyConfiguration is called.
        /// </summary>
        public TraverseVectorChannelRefTime(string id, IViewHost3 viewHost) : base(id,
            new TraverseVectorChannelInfo(), viewHost)
        {
            // set default as a multi colored
            colorIndex = 0;
            config = new TraverseVectorConfig();
            ((TraverseVectorChannelInfo)channelInfo).parent = this;
        }

        /// <summary>
        /// The prefix marks traverse ids. CreateCompatibleId adds it once, and NormalizeId strips
        /// it, so "{traverse}a" normalizes to "a".
        /// </summary>
        public const string IdPrefix = "{traverse}";

        public static string CreateCompatibleId(string id)
        {
            if (!IsCompatibleId(id))
                return IdPrefix + id;
            return id;
        }

        public static bool IsCompatibleId(string id)
        {
            return id.StartsWith(IdPrefix);
        }

        public static string NormalizeId(string id)
        {
            if (!id.StartsWith(IdPrefix))
                return id;
            return id.Substring(IdPrefix.Length);
        }

        /// <summary>
        /// Processes all samples between prevTimestamp and refTimestamp and returns the pixel width
        /// that changed, or 0 when there is nothing new.
        /// </summary>
        public override int AdvanceTime(long refTimestamp)
        {
            if (!Valid) return 0;

            CheckForRestart();

            // On the first call, or after a clear, reading starts two visible axis ranges before
            // the reference time.
            if (prevTimestamp == 0)
            {
                prevTimestamp = refTimestamp - 2 * xAxis.Range.Range.Ticks;
            }
            else if (prevTimestamp == refTimestamp)
            {
                return 0;
            }

            var posRange = new TimeRange(prevTimestamp, refTimestamp);
            // Read narrows the range it is given, so posRange and valueRange end up holding what
            // each channel actually delivered.
            var posData = positionChannel.Data?.Read(ref posRange);

            var valueRange = new TimeRange(prevTimestamp, refTimestamp);
            var valueData = valueChannel.Data?.Read(ref valueRange);

            var resetRange = new TimeRange(prevTimestamp, refTimestamp);
            var resetData = resetChannel?.Data?.Read(ref resetRange);

            long prevPrevTimestamp = prevTimestamp;
            // The next call resumes where the shorter of the two channels stopped. This happens
            // before the null check, so the window advances even when nothing can be plotted.
            prevTimestamp = Math.Min(posRange.End, valueRange.End);

            // can we plot anything
            if (posData == null || valueData == null)
                return 0;

            // Tracks the earliest timestamp touched by an insert, which sets the start of the
            // redraw. A value of refTimestamp means nothing changed.
            var newPrevTimeStamp = refTimestamp;
            lastUsedPosTimestamp = posRange.End;
            var prevPos = double.NaN;
            int curZoneIndex = 0;

            // do we have a reset channel
            bool bResetChannel = resetData != null;
            if (!bResetChannel)
                inReset = false;

            IChannelDataIterator posCurs;
            IChannelDataIterator valCurs;

            // The channel with the smaller timebase drives the loop; the other cursor is moved
            // with NextX to each driver timestamp. With equal timebases, position drives.
            if (valueChannel.Channel.TimebaseL == positionChannel.Channel.TimebaseL)
            {
                posCurs = posData;
                valCurs = valueData;
            }
            else if (valueChannel.Channel.TimebaseL < positionChannel.Channel.TimebaseL)
            {
                posCurs = valueData;
                valCurs = posData;
            }
            else
            {
                posCurs = posData;
                valCurs = valueData;
            }

            // Each pass handles one driver sample; the positions and values themselves are always
            // read from posData and valueData, whichever cursor drives.
            while (!posCurs.IsEob() && !valCurs.IsEob())
            {
                if (posCurs.CurrentX > posRange.End)
                    break;

                // Skips samples that are older than the previous window, outside the position
                // range, or not yet matched by the other cursor, but still records their position
                // so zone lookup can be skipped when it repeats.
                if (posCurs.CurrentX < prevPrevTimestamp || posCurs.CurrentX < posRange.Begin ||
                    valCurs.CurrentX > posCurs.CurrentX)
                {
                    prevPos = posData.CurrentDouble;
                    posCurs.Next();
                    valCurs.NextX(posCurs.CurrentX);
                    continue;
                }

                // The reset cursor is moved up to the current position time, and only a change of
                // its state counts.
                if (bResetChannel)
                {
                    if (!resetData.IsEob() && resetData.CurrentX < posData.CurrentX)
                        resetData.NextX(posData.CurrentX);
                    if (!resetData.IsEob() && resetData.CurrentBool != inReset)
                    {
                        if (resetData.CurrentBool)
                        {
                            inReset = true;

                            // Entering reset first flushes the pending average, so it is not
                            // merged with samples taken after the reset.
                            if (avgLastZoneIndex != -1)
                            {
                                newPrevTimeStamp = Math.Min(CalculateAverageLastZoneIndex(), newPrevTimeStamp);
                                avgLastZoneIndex = -1;
                            }

                            // insert nan at current reset position
                            long time = resetData.CurrentX;
                            // A NaN point in every zone marks a gap at the moment of the reset.
                            foreach (var z in zones)
                                z.AddData(time, double.NaN);
                        }
                        else
                            inReset = false;
                    }
                }

                if (!inReset)
                {
                    // The zone is looked up only when the position changes. prevPos starts as NaN,
                    // which never compares equal, so the first sample is always looked up.
                    if (posData.CurrentDouble != prevPos)
                        curZoneIndex = GetZoneIndex(posData.CurrentDouble);

                    // A negative zone index means the position lies outside the configured range;
                    // the pending average is then flushed and closed.
                    if (curZoneIndex >= 0)
                    {
                        // we have to average data if more than one item fall into one zone
                        var res = AveragedInsert(curZoneIndex, valueData.CurrentDouble, valueData.CurrentX);
                        // AveragedInsert returns long.MaxValue while it is still accumulating, so
                        // only flushed points lower the redraw start.
                        newPrevTimeStamp = Math.Min(res, newPrevTimeStamp);
                    }
                    else if (avgLastZoneIndex != -1)
                    {
                        newPrevTimeStamp = Math.Min(CalculateAverageLastZoneIndex(), newPrevTimeStamp);
                        avgLastZoneIndex = -1;
                    }
                }

                prevPos = posData.CurrentDouble;
                posCurs.Next();
                valCurs.NextX(posCurs.CurrentX);
            }

            // Without interpolation, each zone's last value is extended to the reference time as a
            // virtual end point; with interpolation, no virtual point is added.
            long virtualTime = config.Interpolation ? 0 : refTimestamp;
            foreach (var z in zones)
                z.ZoneData.VirtualEndTime = virtualTime;

            if (newPrevTimeStamp >= refTimestamp)
                return 0;

            double xEnd = xAxis.TimestampToPixel(refTimestamp);
            double xStart = xAxis.TimestampToPixel(newPrevTimeStamp);
            // Example: if the earliest change maps to pixel 310.2 and refTimestamp maps to pixel
            // 400, then ceiling(89.8) gives 90 pixels.
            return Math.Abs((int)Math.Ceiling(xEnd - xStart));
        }

        /// <summary>
        /// Rebinds the three channels and rebuilds the zones from scratch, which discards all
        /// calculated data.
        /// </summary>
        public override void ApplyConfiguration(TraverseVectorConfig newConfig)
        {
            config = newConfig;
            var prov = DataProvider;
            UpdateChannel(config.PositionChannelId, prov, ref positionChannel);
            UpdateChannel(config.ValueChannelId, prov, ref valueChannel);
            UpdateChannel(config.ResetChannelId, prov, ref resetChannel);

            // Zone middles are evenly spaced from Min to Max. With Min 0, Max 10 and 5 zones, the
            // width is 2.5 and the half width 1.25.
            zoneWidth = (config.Max - config.Min) / (config.NrZones - 1);
            zoneHalfWidth = zoneWidth / 2;
            double currentEnd = config.Min;
            this.zones = new TraverseVectorZoneTime[config.NrZones];
            // With those numbers, zone 0 spans 0 to 1.25 with its middle at 0, zone 1 spans 1.25
            // to 3.75 with its middle at 2.5, and zone 4 spans 8.75 to 10 with its middle at 10.
            // The end zones are therefore half wide.
            for (int i = 0; i < zones.Length; i++)
            {
                TraverseVectorZoneTime zone = new TraverseVectorZoneTime(this, i, valueChannel);
                zone.ZoneStart = currentEnd;
                if (i > 0)
                    currentEnd += zoneHalfWidth;
                zone.ZoneMiddle = currentEnd;
                if (i < zones.Length - 1)
                    currentEnd += zoneHalfWidth;
                zone.ZoneEnd = currentEnd;
                zones[i] = zone;
            }

            ClearCalculatedData();
            RequiresAutoscale = true;
        }

        /// <summary>
        /// Empties every zone and resets the reading window, so the next AdvanceTime starts again
        /// two axis ranges back.
        /// </summary>
        public override void ClearCalculatedData()
        {
            if (zones != null)
            {
                foreach (var zone in zones)
                    zone.Clear();
            }

            prevTimestamp = 0;
            avgLastZoneIndex = -1;
            lastUsedPosTimestamp = 0;
            clonedSubChannels = null;

            inReset = false;

            base.ClearCalculatedData();
        }

        /// <summary>
        /// The copy gets a cloned configuration and fresh zones; calculated data is not carried
        /// over.
        /// </summary>
        public override ChannelRef Clone()
        {
            var result = new TraverseVectorChannelRefTime(Id, host);
            result.ApplyConfiguration(Config.Clone());
            return result;
        }

        /// <summary>
        /// Merges consecutive samples in the same zone. A change of zone flushes the previous
        /// zone's average and returns the redraw time from that flush.
        /// </summary>
        private long AveragedInsert(int zoneIndex, double value, long timestamp)
        {
            if (avgLastZoneIndex == zoneIndex)
            {
                avgSum += value;
                avgCount++;
                avgMaxTime = timestamp;
                return long.MaxValue;
            }

            long minTime = long.MaxValue;
            if (avgLastZoneIndex != -1)
                minTime = CalculateAverageLastZoneIndex();

            avgSum = value;
            avgCount = 1;
            avgMinTime = avgMaxTime = timestamp;
            avgLastZoneIndex = zoneIndex;

            return minTime;
        }

        /// <summary>
        /// Appends the mean of the pending samples at the midpoint of their times. Example: values
        /// 2, 4 and 6 at times 100, 110 and 130 give 4 at time 115.
        /// </summary>
        private long CalculateAverageLastZoneIndex()
        {
            double avg = avgSum / avgCount;
            long timeOff = avgMinTime + (avgMaxTime - avgMinTime) / 2;

            return zones[avgLastZoneIndex].AddData(timeOff, avg);
        }

        /// <summary>
        /// If the last position time used has dropped out of the position channel's available
        /// range, everything is cleared and rebuilt.
        /// </summary>
        private void CheckForRestart()
        {
            if ((lastUsedPosTimestamp == 0) || (positionChannel.Data == null))
                return;

            if (lastUsedPosTimestamp < positionChannel.Data.AvailableTimeRange.Begin)
                ClearCalculatedData();
        }

        /// <summary>
        /// Returns the zone whose start to end span holds pos, or -1 when pos lies below Min or
        /// above the last zone's end.
        /// </summary>
        private int GetZoneIndex(double pos)
        {
            // Truncation only gives an estimate. With the numbers above, pos 3 gives 0.7, so 0;
            // zone 0 ends at 1.25, so the search moves up to zone 1, which ends at 3.75 and is
            // returned.
            int zoneIndex = (int)((pos - config.Min - zoneHalfWidth) / zoneWidth);
            zoneIndex = Math.Max(0, Math.Min(zones.Length - 1, zoneIndex));

            if (pos < zones[zoneIndex].ZoneStart)
            {
                zoneIndex--;

                // A position below Min always has the estimate 0, so it decrements to -1 and is
                // returned as out of range.
                for (; zoneIndex > 0 && pos < zones[zoneIndex].ZoneStart; zoneIndex--) ;
                return zoneIndex;
            }
            else if (pos > zones[zoneIndex].ZoneEnd)
            {
                zoneIndex++;

                for (; zoneIndex < zones.Length && pos > zones[zoneIndex].ZoneEnd; zoneIndex++) ;
                // The search ran past the last zone, so the position lies above Max.
                if (zoneIndex >= zones.Length)
                    return -1;
                return zoneIndex;
            }

            return zoneIndex;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
                GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// A single zone that acts both as channel info and as channel, so the view can treat each zone
    /// as an ordinary sub-channel.
    /// </summary>
    internal class TraverseVectorZoneTime : IChannelInfo2, IChannel
    {
        public double ZoneStart;

        public double ZoneMiddle;

        public double ZoneEnd;

        private ITraverseVectorChannelRef parent;

        // used for ticks of the data, must be the ticks of the calculated vector (value)
        private TraverseVectorZoneDataTime data;

        private IChannelInfo2 valueChannel;

        private int zoneIndex;

        public TraverseVectorZoneTime(ITraverseVectorChannelRef parent, int zoneIndex, IChannelInfo2 valueChannel)
        {
            this.parent = parent;
            this.zoneIndex = zoneIndex;
            this.valueChannel = valueChannel;
            // The zone uses the value channel's timebase, or 10000 when that is unavailable.
            data = new TraverseVectorZoneDataTime(valueChannel?.Channel?.TimebaseL ?? 10000);
        }

        public int ProviderId => parent.ProviderId;

        /// <summary>
        /// Example: a parent id "v" gives zone ids "v[0]", "v[1]" and so on.
        /// </summary>
        public string Id => $"{parent.Id}[{zoneIndex}]";

        public IChannel Channel => this;

        public bool Valid
        {
            get => parent.Valid;
            set { }
        }

        public IChannelData Data => data;
        public IChannelData CloneData()
        {
            return data.Clone();
        }

        internal TraverseVectorZoneDataTime ZoneData => data;

        public string IdString => Id;

        public string Name => parent != null ? parent.Config.Name : string.Empty;

        public string Unit => valueChannel?.Channel?.Unit ?? string.Empty;

        public bool Digital => false;

        public bool IsText => false;

        public int ImageIndex => 112;

        public int Timebase => data.Timebase;

        public long TimebaseL => data.TimebaseL;

        public string Comment1 => valueChannel?.Channel?.Comment1 ?? string.Empty;

        public string Comment2 => valueChannel?.Channel?.Comment2 ?? string.Empty;

        public int DataType => 3;

        public long AddData(long x, double y)
        {
            return data.AddData(x, y);
        }
        /// <summary>
        /// Clear empties the buffer but leaves VirtualEndTime as it is.
        /// </summary>
        public void Clear() => data.Data.Reset();

        public int ZoneIndex => zoneIndex;
    }

    internal struct XYData
    {
        public XYData(long x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public long X;

        public double Y;

        /// <summary>
        /// X is read as DateTime ticks; values outside the DateTime range throw, and the raw number
        /// is printed instead.
        /// </summary>
        public override string ToString()
        {
            try
            {
                var dt = new DateTime(X);
                return $"X={dt.ToString("HH:mm:ss.ffffff")} Y={Y}";
            }
            catch (Exception)
            {
                return $"X={X} Y={Y}";
            }
        }
    }

    /// <summary>
    /// Time-ordered points of one zone, held in a ring buffer of 5000 entries.
    /// </summary>
    internal class TraverseVectorZoneDataTime : IChannelData
    {
        private readonly SimpleRingBuffer<XYData> data;

        private readonly long timebase;

        public TraverseVectorZoneDataTime(long timebase)
        {
            this.timebase = timebase;
            data = new SimpleRingBuffer<XYData>(5000);
        }

        /// <summary>
        /// Appends a point and returns the earliest time whose drawing changes. That is the
        /// previous last X, because the segment leading to the new point changes, or x itself for
        /// the first point. A point older than the last is dropped and long.MaxValue is returned.
        /// </summary>
        public long AddData(long x, double y)
        {
            if (data.Count > 0 && x < data[data.Count - 1].X)
                return long.MaxValue;

            data.Add(new XYData(x, y));

            if (data.Count > 1)
                return data[data.Count - 2].X;

            return x;
        }

        public int Timebase => (int)timebase;

        public long TimebaseL => timebase;

        /// <summary>
        /// The range runs from the first point to the later of the last point and VirtualEndTime. A
        /// single point is widened by one timebase, and an empty buffer gives a default TimeRange.
        /// </summary>
        public TimeRange AvailableTimeRange
        {
            get
            {
                if (data.Count > 1)
                    return new TimeRange(data[0].X, Math.Max(VirtualEndTime, data[data.Count - 1].X));

                if (data.Count == 1)
                    return new TimeRange(data[0].X, Math.Max(VirtualEndTime, data[0].X + timebase));

                return new TimeRange();
            }
        }

        public long VirtualEndTime { get; set; }

        public double GetDouble(long timestamp)
        {
            int index = FindIndex(timestamp);

            if (index < 0)
                return double.NaN;

            return data[index].Y;
        }

        public float GetFloat(long timestamp)
        {
            return (float)GetDouble(timestamp);
        }

        public long GetLong(long timestamp)
        {
            var res = GetDouble(timestamp);
            if (!double.IsNaN(res))
                return (long)res;

            // NaN, meaning no data, is reported as 0.
            return 0;
        }

        /// <summary>
        /// Returns the index of the last point with X at or below timestamp, -1 before the range,
        /// or -2 after it.
        /// </summary>
        internal int FindIndex(long timestamp)
        {
            var availableTime = AvailableTimeRange;
            if (timestamp < availableTime.Begin)
                return -1;

            if (timestamp > availableTime.End)
                return -2;

            // The search starts from a guess proportional to the timestamp's position in the
            // range. Example: range 0 to 100 with 11 points and timestamp 47 gives floor(4.7) = 4.
            int index = Math.Max(0, Math.Min(data.Count - 1,
                (int)Math.Floor((timestamp - availableTime.Begin) / (double)(availableTime.End - availableTime.Begin) *
                                (data.Count - 1))));

            XYData currentdata = data[index];
            if (currentdata.X == timestamp)
            {
                return index;
            }
            else if (currentdata.X > timestamp)
            {
                // Walks back until X no longer exceeds timestamp. Index 0 is valid as a result,
                // because timestamp is at least the first X.
                do
                {
                    index--;
                } while (index > 0 && data[index].X > timestamp);

                return index;
            }
            else
            {
                // Walks forward and returns the last point not after timestamp. Inside the virtual
                // tail, this is the final point.
                do
                {
                    index++;
                } while (index < data.Count && data[index].X <= timestamp);

                return index - 1;
            }
        }

        internal SimpleRingBuffer<XYData> Data => data;

        /// <summary>
        /// Clips the caller's range to the data, so the caller sees the narrowed range, and returns
        /// null when nothing overlaps.
        /// </summary>
        public IChannelDataIterator Read(ref TimeRange requestedRange)
        {
            requestedRange.Intersect(AvailableTimeRange);
            if (requestedRange.IsEmpty)
                return null;

            return new TraverseVectorZoneDataIterator(this, requestedRange);
        }

        public TraverseVectorZoneDataTime Clone() => new TraverseVectorZoneDataTime(this);

        protected TraverseVectorZoneDataTime(TraverseVectorZoneDataTime src)
        {
            timebase = src.timebase;
            data = src.Data.Clone();
            VirtualEndTime = src.VirtualEndTime;
        }
    }

    /// <summary>
    /// Cursor over a zone's points. It returns points up to the first one past the requested end
    /// and can then add one virtual point.
    /// </summary>
    internal class TraverseVectorZoneDataIterator : IChannelDataIterator
    {
        public TraverseVectorZoneDataIterator(TraverseVectorZoneDataTime zoneDataTime, TimeRange requestedRange)
        {
            this.zoneDataTime = zoneDataTime;
            this.requestedRange = requestedRange;
            GotoX(requestedRange.Begin);
        }

        public long Timebase => zoneDataTime.TimebaseL;

        public long CurrentX => curData.X;

        public bool CurrentBool => curData.Y > 0.5;

        public float CurrentValue => (float)curData.Y;

        public float CurrentFloat => (float)curData.Y;

        public double CurrentDouble => curData.Y;

        public long CurrentLong => (long)curData.Y;

        /// <summary>
        /// Clamps to the first or last point when x lies outside the data; an empty zone ends at
        /// once with a NaN value.
        /// </summary>
        public void GotoX(long x)
        {
            bEob = false;
            bInVirtualPoint = false;
            index = zoneDataTime.FindIndex(x);
            if (index < 0)
            {
                if (zoneDataTime.Data.Count == 0)
                {
                    curData = new XYData(x, Double.NaN);
                    bEob = true;
                    return;
                }

                if (index == -2)
                {
                    curData = zoneDataTime.Data[zoneDataTime.Data.Count - 1];
                    index = zoneDataTime.Data.Count - 1;
                }
                else
                {
                    curData = zoneDataTime.Data[0];
                    index = 0;
                }
            }
            else
                curData = zoneDataTime.Data[index];
        }

        public bool IsEob()
        {
            return bEob;
        }

        public void Next()
        {
            NextPoint();
        }

        /// <summary>
        /// End of buffer is decided from the point being left, so the first point past the
        /// requested end is still returned.
        /// </summary>
        public void NextPoint()
        {
            index++;
            if (index < zoneDataTime.Data.Count)
            {
                bEob = curData.X > requestedRange.End;
                curData = zoneDataTime.Data[index];
            }
            else
            {
                // After the last real point, one extra point is emitted that repeats the last Y at
                // VirtualEndTime, as long as the requested end has not been passed.
                if (!bInVirtualPoint && zoneDataTime.VirtualEndTime > 0)
                {
                    if (curData.X < requestedRange.End)
                    {
                        bInVirtualPoint = true;
                        curData.X = zoneDataTime.VirtualEndTime;
                    }
                    else
                    {
                        bEob = true;
                        // Past the end, the cursor reports NaN at one timebase beyond the
                        // requested end, so CurrentX stays greater than that end.
                        curData = new XYData(requestedRange.End + Timebase, Double.NaN);
                    }
                }
                else
                {
                    bEob = true;
                    curData = new XYData(requestedRange.End + Timebase, Double.NaN);
                }
            }
        }

        /// <summary>
        /// Unlike Next, this repositions with a full search and clears the end flag, so it can also
        /// move backwards.
        /// </summary>
        public void NextX(long x)
        {
            GotoX(x);
        }

        #region private fields

        private TraverseVectorZoneDataTime zoneDataTime;

        private TimeRange requestedRange;

        private int index;

        private XYData curData;

        private bool bEob;

        private bool bInVirtualPoint;

        #endregion
    }
}
