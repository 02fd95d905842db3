using System;
using System.Collections.Generic;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.Client
{
    /// <summary>
    /// The reader's channel references: each id the views use is counted, and its channel is kept while it
    /// is referenced. A channel is valid and active while the reader is connected to a server whose store
    /// holds its signal; its time requests read the values from the server. Other channels stay invalid
    /// (error code -1).
    /// </summary>
    public class HdChannelManager : IHdChannelManager
    {
        readonly HdReader reader;

        public HdChannelManager(HdReader reader)
        {
            this.reader = reader;
        }

        readonly Dictionary<string, HdReferencedChannel> channels = new Dictionary<string, HdReferencedChannel>();
        readonly Dictionary<string, int> references = new Dictionary<string, int>();

        public HdNumericDataMode NumericDataMode { get; set; }

        public event EventHandler ReferencesChanged;

        public IHdChannel[] AddReferences(string[] ids)
        {
            if (ids == null)
                return new IHdChannel[0];
            IHdChannel[] result = new IHdChannel[ids.Length];
            lock (channels)
            {
                for (int i = 0; i < ids.Length; i++)
                {
                    HdReferencedChannel channel;
                    if (!channels.TryGetValue(ids[i], out channel))
                    {
                        channel = new HdReferencedChannel(ids[i], reader);
                        channels.Add(ids[i], channel);
                        references.Add(ids[i], 0);
                    }
                    references[ids[i]]++;
                    result[i] = channel;
                }
            }
            ReferencesChanged?.Invoke(this, EventArgs.Empty);
            return result;
        }

        public void RemoveReferences(string[] ids)
        {
            if (ids == null)
                return;
            lock (channels)
            {
                foreach (string id in ids)
                {
                    int count;
                    if (!references.TryGetValue(id, out count))
                        continue;
                    if (count > 1)
                        references[id] = count - 1;
                    else
                    {
                        references.Remove(id);
                        channels.Remove(id);
                    }
                }
            }
            ReferencesChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool ContainsActive(string[] ids)
        {
            if (ids == null)
                return false;
            lock (channels)
            {
                foreach (string id in ids)
                {
                    HdReferencedChannel channel;
                    if (channels.TryGetValue(id, out channel) && channel.Active)
                        return true;
                }
            }
            return false;
        }

        /// <summary>A referenced channel of an HD id: its type from the id, its signal from the connected server's store.</summary>
        class HdReferencedChannel : IHdTimeChannel
        {
            static int lastRequestId;
            readonly HdReader reader;
            readonly Dictionary<int, Request> requests = new Dictionary<int, Request>();

            class Request
            {
                public long Begin, End;
                public int MaxCount;
                public Action<int, IHdTimeIterator> Callback;
            }

            public HdReferencedChannel(string id, HdReader reader)
            {
                Id = id;
                this.reader = reader;
                Type = HdId.IsHdId(id) ? HdId.GetType(id) : HdChannelType.Unknown;
            }

            HdReaderSignal Signal { get { return reader.FindSignal(Id); } }

            public string Id { get; }
            public string Name { get { HdReaderSignal s = Signal; return s != null ? s.Name : HdId.IsHdId(Id) ? HdId.GetSubId(Id) : Id; } }
            public HdChannelType Type { get; }
            public bool Active { get { return Signal != null; } }
            public bool Valid { get { return Signal != null; } }
            public int ErrorCode { get { return Valid ? 0 : -1; } }
            public double VisualMin { get { return 0; } }
            public double VisualMax { get { return 1; } }

            public int AddRequest(long begin, long end, int pixelRange, bool scroll, Action<int, IHdTimeIterator> callback)
            {
                return Add(new Request { Begin = begin, End = end, MaxCount = pixelRange > 0 ? 2 * pixelRange : 4000, Callback = callback });
            }

            public int AddLevelRequest(long begin, long end, int level, bool live, Action<int, IHdTimeIterator> callback)
            {
                return Add(new Request { Begin = begin, End = end, MaxCount = 4000, Callback = callback });
            }

            int Add(Request request)
            {
                int id = System.Threading.Interlocked.Increment(ref lastRequestId);
                lock (requests)
                    requests.Add(id, request);
                return id;
            }

            /// <summary>Reads the values of the request from the server; without a server (or signal) its callback gets no values.</summary>
            public void ExecuteRequest(int requestId)
            {
                Request request;
                lock (requests)
                {
                    if (!requests.TryGetValue(requestId, out request))
                        return;
                    requests.Remove(requestId);
                }
                IHdTimeIterator values = reader.ReadValues(Id, request.Begin, request.End, request.MaxCount);
                // without a server (or signal) the request is answered with no values: who waits for it goes on
                if (request.Callback != null)
                    request.Callback(requestId, values ?? new HdValueIterator(new HdReaderSignal { Name = Name }, null, request.Begin, 1));
            }
        }
    }
}
