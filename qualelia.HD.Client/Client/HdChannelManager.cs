using System;
using System.Collections.Generic;
using qualelia.HD.Client.Interfaces;

namespace qualelia.HD.Client
{
    /// <summary>
    /// The reader's channel references: each id the views use is counted, and its channel is kept while it
    /// is referenced. Without a transport no HD server delivers signal definitions or data, so the channels
    /// stay invalid (error code -1) and none is active.
    /// </summary>
    public class HdChannelManager : IHdChannelManager
    {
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
                        channel = new HdReferencedChannel(ids[i]);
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

        /// <summary>A referenced channel of an HD id: its type from the id, no definition from a server.</summary>
        class HdReferencedChannel : IHdChannel
        {
            public HdReferencedChannel(string id)
            {
                Id = id;
                Name = HdId.IsHdId(id) ? HdId.GetSubId(id) : id;
                Type = HdId.IsHdId(id) ? HdId.GetType(id) : HdChannelType.Unknown;
            }

            public string Id { get; }
            public string Name { get; }
            public HdChannelType Type { get; }
            public bool Active { get { return false; } }
            public bool Valid { get { return false; } }
            public int ErrorCode { get { return -1; } }
            public double VisualMin { get { return 0; } }
            public double VisualMax { get { return 1; } }

            /// <summary>No server answers a request: its callback is never called.</summary>
            public void ExecuteRequest(int requestId)
            {
            }
        }
    }
}
