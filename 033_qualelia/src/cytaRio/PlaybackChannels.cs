using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using qualelia.Client.Data;
using qualelia.Data;
using qualelia.HD.Client.Interfaces;

namespace cytaRio
{
    /// <summary>Sizes of the buffers of the playback channels (qualeliaChannelInfo.cs).</summary>
    internal static class DataBufferSettings
    {
        /// <summary>Samples of an equidistant channel buffer (rounded up to a power of two by the ring).</summary>
        public const int ChannelBufferSize = 65536;

        /// <summary>Initial capacity of a point list (text, events).</summary>
        public const int ListCapacity = 4096;
    }

    /// <summary>A float point of a non-equidistant channel: time stamp X and value Y.</summary>
    internal struct BufferLocator
    {
        public readonly long X;
        public readonly float Y;

        public BufferLocator(long x, float y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>A text point: time stamp X and text.</summary>
    internal struct TextDot
    {
        public readonly long X;
        public readonly string Text;

        public TextDot(long x, string text)
        {
            X = x;
            Text = text;
        }
    }

    /// <summary>Points of a channel in the order they were added (ascending time).</summary>
    internal class DotList<T>
    {
        private readonly List<T> dots;

        public DotList(int capacity)
        {
            dots = new List<T>(capacity);
        }

        private DotList(List<T> copy)
        {
            dots = copy;
        }

        public int Count => dots.Count;

        public T this[int index] => dots[index];

        public IEnumerable<T> Dots => dots;

        public void Add(T dot)
        {
            dots.Add(dot);
        }

        public DotList<T> Clone()
        {
            return new DotList<T>(new List<T>(dots));
        }
    }

    /// <summary>
    /// A playback buffer filled block by block from the HD reader: records of a leading repeat
    /// count and the value (as the server's data blocks), written for a time range.
    /// </summary>
    internal interface qualeliaDataCache
    {
        TimeRange AvailableTimeRange { get; }

        void Write(byte[] data, global::qualelia.TimeRange range);
    }

    /// <summary>Playback buffer of an analog channel (float ring, see ibafq).</summary>
    internal class qualeliaChannelPDA : ibafq, qualeliaDataCache
    {
        public qualeliaChannelPDA(string id, int timebase, int bufferSize)
            : base(id, bufferSize, 0)
        {
            TimebaseL = timebase;
        }

        public void Write(byte[] data, global::qualelia.TimeRange range)
        {
            ibaq(data, range);
        }
    }

    /// <summary>Playback buffer of a digital channel (2-bit ring, see ibafs).</summary>
    internal class qualeliaDigitalChannelPDA : ibafs, qualeliaDataCache
    {
        public qualeliaDigitalChannelPDA(string id, int timebase, int bufferSize)
            : base(id, bufferSize, 0)
        {
            TimebaseL = timebase;
        }

        public void Write(byte[] data, global::qualelia.TimeRange range)
        {
            ibaq(data, range);
        }
    }

    /// <summary>
    /// Playback buffer of a text channel: the texts with their time stamps; a text is valid
    /// until the next one. XLastAdded is the stamp added last (-1 before the first).
    /// </summary>
    internal class qualeliaTextChannelPDA : ITextChannelData, ICloneable
    {
        private readonly DotList<TextDot> list;
        private long xLastAdded = -1;

        public qualeliaTextChannelPDA(DotList<TextDot> list)
        {
            this.list = list;
        }

        public long XLastAdded => xLastAdded;

        public void AddText(long x, string text)
        {
            xLastAdded = x;
            list.Add(new TextDot(x, text));
        }

        public string GetValue(long time)
        {
            int index = IndexAt(time);
            return index >= 0 ? list[index].Text : null;
        }

        /// <summary>Last point at or before time; -1 when time is before the first.</summary>
        private int IndexAt(long time)
        {
            int lo = 0, hi = list.Count - 1, found = -1;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                if (list[mid].X <= time)
                {
                    found = mid;
                    lo = mid + 1;
                }
                else
                    hi = mid - 1;
            }
            return found;
        }

        public ITextChannelDataIterator Read(TimeRange range)
        {
            if (list.Count == 0)
                return null;
            return new Iterator(this, range);
        }

        public object Clone()
        {
            qualeliaTextChannelPDA copy = new qualeliaTextChannelPDA(list.Clone());
            copy.xLastAdded = xLastAdded;
            return copy;
        }

        /// <summary>Walks the texts from the one valid at the range's begin up to its end.</summary>
        private sealed class Iterator : ITextChannelDataIterator
        {
            private readonly qualeliaTextChannelPDA owner;
            private readonly long end;
            private int index;

            public Iterator(qualeliaTextChannelPDA owner, TimeRange range)
            {
                this.owner = owner;
                end = range.End;
                GotoX(range.Begin);
            }

            public long CurrentX => owner.list[index].X;

            public string CurrentValue => owner.list[index].Text;

            public void GotoX(long x)
            {
                index = Math.Max(0, owner.IndexAt(x));
            }

            public void Next()
            {
                index++;
            }

            public bool IsEob()
            {
                return index >= owner.list.Count || owner.list[index].X > end;
            }
        }
    }

    /// <summary>
    /// A channel of the HD reader as the playback sees it (IChannel over IHdChannel). Get gives the
    /// one object per reader channel. LoadNewRange asks the reader for a range; the reply is handed
    /// to the loader with the caller's callback (LoadResult).
    /// </summary>
    internal class HdChannel : IChannel
    {
        private static readonly ConditionalWeakTable<IHdChannel, HdChannel> channels = new ConditionalWeakTable<IHdChannel, HdChannel>();
        protected readonly IHdChannel channel;
        protected IHdIterator iterator;

        /// <summary>What a load hands the loader: the reply's iterator, the requested range and the caller's callback.</summary>
        public class LoadResult
        {
            public readonly IHdIterator m_iterator;
            public readonly TimeRange m_totalRange;
            public readonly object m_callback;

            public LoadResult(IHdIterator iterator, TimeRange totalRange, object callback)
            {
                m_iterator = iterator;
                m_totalRange = totalRange;
                m_callback = callback;
            }
        }

        protected HdChannel(IHdChannel channel)
        {
            this.channel = channel;
        }

        public static HdChannel Get(IHdChannel hdChannel)
        {
            return channels.GetValue(hdChannel, c => c.Type == HdChannelType.Event ? new HdEventChannel(c) : new HdChannel(c));
        }

        /// <summary>The reader knows the channel and it holds valid data.</summary>
        public bool Available => channel.Valid;

        public int ErrorCode => channel.ErrorCode;

        public string IdString => channel.Id;

        public string Name => iterator?.Details?.Name ?? channel.Name;

        public string Unit => iterator?.Details?.Unit ?? string.Empty;

        public bool Digital => channel.Type == HdChannelType.Digital || channel.Type == HdChannelType.DigitalLength;

        public bool IsText => channel.Type == HdChannelType.Text;

        public int ImageIndex => Digital ? 1 : 0;

        public int Timebase => (int)TimebaseL;

        /// <summary>The reply's fixed time base; 100 ms before a reply or for a variable time base.</summary>
        public long TimebaseL
        {
            get
            {
                IHdTimeIterator time = iterator as IHdTimeIterator;
                if (time != null && time.TimebaseFixed)
                    return time.Timebase;
                return TimeSpan.FromMilliseconds(100).Ticks;
            }
        }

        public string Comment1 => iterator?.Details?.Comment1 ?? string.Empty;

        public string Comment2 => iterator?.Details?.Comment2 ?? string.Empty;

        public int DataType => Digital ? 1 : IsText ? 2 : 0;

        /// <summary>
        /// Requests range. withMarks asks for the raw samples (level 0), every change of the value;
        /// without, the first reduced level is enough.
        /// </summary>
        public virtual void LoadNewRange(TimeRange range, bool withMarks, Action<LoadResult> loader, object callback)
        {
            Action<int, IHdIterator> done = (requestId, result) =>
            {
                iterator = result;
                loader(new LoadResult(result, range, callback));
            };
            int id;
            if (channel is IHdTimeChannel time)
                id = time.AddLevelRequest(range.Begin, range.End, withMarks ? 0 : 1, false, (r, it) => done(r, it));
            else if (channel is IHdLengthChannel length)
                id = length.AddTimeRequest(range.Begin, range.End, false, (r, it) => done(r, it));
            else
            {
                // A channel kind the playback cannot read: the loader reports an empty result.
                loader(new LoadResult(null, range, callback));
                return;
            }
            channel.ExecuteRequest(id);
        }
    }

    /// <summary>An event channel of the HD reader: its range request delivers the events (IHdEventIterator).</summary>
    internal class HdEventChannel : HdChannel
    {
        public HdEventChannel(IHdChannel channel)
            : base(channel)
        {
        }

        public override void LoadNewRange(TimeRange range, bool withMarks, Action<LoadResult> loader, object callback)
        {
            IHdEventChannel events = channel as IHdEventChannel;
            if (events == null)
            {
                loader(new LoadResult(null, range, callback));
                return;
            }
            int id = events.AddRequest(range.Begin, range.End, 0, false, (r, it) =>
            {
                iterator = it;
                loader(new LoadResult(it, range, callback));
            });
            channel.ExecuteRequest(id);
        }
    }

    /// <summary>
    /// Time base of the PDA data (provider slot 0 of qualeliaTS): references go to the PDA data
    /// provider; times pass the provider's synchronizer and the client's synchronisation offset.
    /// DataSyncAdd keeps the step channels of a synchronised channel referenced until DataSyncRemove.
    /// </summary>
    internal class PdaTimeBaseHandler : TimeBaseHandler
    {
        private readonly IDataProvider2 provider;
        private readonly ITimeSynchronizer synchronizer;
        private readonly Dictionary<string, string[]> dataSync = new Dictionary<string, string[]>();

        public PdaTimeBaseHandler(IDataProvider2 provider, ITimeSynchronizer synchronizer)
            : base(0)
        {
            this.provider = provider;
            this.synchronizer = synchronizer;
        }

        public override void OnStandAloneChanged()
        {
            // Client and data source clocks relate anew; the estimate starts over.
            TimeSyncInit();
        }

        public override IChannelInfo2[] AddReferences(string[] ids)
        {
            IChannelInfo2[] infos;
            provider.AddReferencesEx(ids, out infos);
            return infos;
        }

        public override void RemoveReferences(string[] ids)
        {
            provider.RemoveReferences(ids);
        }

        public override bool IsDigital(string id)
        {
            return provider.IsDigital(id);
        }

        public void DataSyncAdd(string id, string[] ids)
        {
            lock (dataSync)
            {
                string[] old;
                if (dataSync.TryGetValue(id, out old))
                    provider.RemoveReferences(old);
                provider.AddReferences(ids);
                dataSync[id] = ids;
            }
        }

        public void DataSyncRemove(string id)
        {
            lock (dataSync)
            {
                string[] ids;
                if (!dataSync.TryGetValue(id, out ids))
                    return;
                dataSync.Remove(id);
                provider.RemoveReferences(ids);
            }
        }

        public override TimeRange SystemToSample(TimeRange range)
        {
            return new TimeRange(SystemToSample(range.Begin), SystemToSample(range.End));
        }

        public override long SystemToSample(long systemTime)
        {
            return synchronizer.SystemToSample(SystemTimeToSample(systemTime));
        }

        public override TimeRange SampleToSystem(TimeRange range)
        {
            return new TimeRange(SampleToSystem(range.Begin), SampleToSystem(range.End));
        }

        public override long SampleToSystem(long sampleTime)
        {
            return SampleToSystemTime(synchronizer.SampleToSystem(sampleTime));
        }

        public override void Dispose()
        {
            lock (dataSync)
            {
                foreach (string[] ids in dataSync.Values)
                    provider.RemoveReferences(ids);
                dataSync.Clear();
            }
        }
    }

    /// <summary>
    /// Time base of the HD reader's data (provider slot 1 of qualeliaTS): references go to the HD live data
    /// provider, whose channels fill with the reader's values at each of its advances; times pass the reader's
    /// clock (server time) and the client's synchronisation offset.
    /// </summary>
    internal class HdTimeBaseHandler : TimeBaseHandler
    {
        private readonly ibaef provider;
        private readonly IHdTimeSynchronizer synchronizer;

        public HdTimeBaseHandler(ibaef provider, IHdTimeSynchronizer synchronizer)
            : base(1)
        {
            this.provider = provider;
            this.synchronizer = synchronizer;
        }

        public override void OnStandAloneChanged()
        {
            TimeSyncInit();
        }

        public override IChannelInfo2[] AddReferences(string[] ids)
        {
            return provider.ibabn(ids);
        }

        public override void RemoveReferences(string[] ids)
        {
            provider.ibabo(ids);
        }

        public override bool IsDigital(string id)
        {
            HdChannelType type = global::qualelia.HD.Client.HdId.GetType(id);
            return type == HdChannelType.Digital || type == HdChannelType.DigitalLength;
        }

        public override TimeRange SystemToSample(TimeRange range)
        {
            return new TimeRange(SystemToSample(range.Begin), SystemToSample(range.End));
        }

        public override long SystemToSample(long systemTime)
        {
            return synchronizer.LocalToServer(SystemTimeToSample(systemTime));
        }

        public override TimeRange SampleToSystem(TimeRange range)
        {
            return new TimeRange(SampleToSystem(range.Begin), SampleToSystem(range.End));
        }

        public override long SampleToSystem(long sampleTime)
        {
            return SampleToSystemTime(synchronizer.ServerToLocal(sampleTime));
        }

        public override void Dispose()
        {
            provider.Dispose();
        }
    }
}
