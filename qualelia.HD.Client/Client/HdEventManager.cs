using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.Client
{
    /// <summary>
    /// The events of the HD server a reader is connected to: its event stores, the saved queries, query and
    /// live requests, acknowledgement and notes. Subsets and requests are kept here; a request sent is read
    /// from the server on a worker thread and answered once (Final), with the server's message as Error
    /// when it fails.
    /// </summary>
    public class HdEventManager : IHdEventManager
    {
        readonly HdReader reader;
        readonly Dictionary<int, EventStoreSubset> subsets = new Dictionary<int, EventStoreSubset>();
        readonly Dictionary<int, Func<IHdServer, List<EventReaderData>>> requests = new Dictionary<int, Func<IHdServer, List<EventReaderData>>>();
        int nextId;

        public HdEventManager(HdReader reader)
        {
            this.reader = reader;
        }

        /// <summary>The server while connected; a call without one fails as an unreachable server's does.</summary>
        IHdServer Server
        {
            get
            {
                IHdServer server = reader.Server;
                if (server == null) throw new InvalidOperationException("Not connected to an HD server");
                return server;
            }
        }

        public List<string> GetStoreNames()
        {
            lock (reader.Stores)
                return reader.Stores.Where(s => s.Type == HdStoreType.Event).Select(s => s.Id.StoreName).ToList();
        }

        public List<MultiEventQuery> GetQueries()
        {
            return Server.GetQueries();
        }

        public int SetQueries(List<MultiEventQuery> oldQueries, List<MultiEventQuery> newQueries, bool force)
        {
            try
            {
                return Server.SetQueries(oldQueries, newQueries, force);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public List<EventQuery.FieldExpression> GetQueryFields(string hdId)
        {
            return Signals(hdId).SelectMany(s => s.FloatFields.Select(f => new EventQuery.FieldExpression(EventQuery.FieldType.Float, f))
                .Concat(s.TextFields.Select(f => new EventQuery.FieldExpression(EventQuery.FieldType.Text, f)))).Distinct().ToList();
        }

        public HdSegmentText GetSignalText(string hdId)
        {
            EventWriterSignal signal = Signals(hdId).FirstOrDefault();
            return signal == null ? null : new HdSegmentText { Name = signal.Name, Comment1 = signal.Comment1, Comment2 = signal.Comment2 };
        }

        /// <summary>The definitions of an event (of every event of the store for the asterisk id); none for a store that holds no events.</summary>
        IEnumerable<EventWriterSignal> Signals(string hdId)
        {
            string store = HdId.GetStoreName(hdId), id = HdId.GetSubId(hdId);
            if (!GetStoreNames().Contains(store)) return Enumerable.Empty<EventWriterSignal>();
            return Server.GetEventSignals(store).Where(s => id == HdId.Asterisk || s.Id == id);
        }

        public int AddQueryRequest(MultiEventQuery query, int maxCount)
        {
            return AddRequest(server => server.QueryEvents(query, maxCount));
        }

        public int AddLiveRequest(int subsetId, TimeRangeUtc range, int maxCount)
        {
            EventStoreSubset subset;
            lock (subsets)
                subsets.TryGetValue(subsetId, out subset);
            return AddRequest(server =>
            {
                if (subset == null) throw new ArgumentException("No event subset " + subsetId);
                return server.ReadEvents(subset.StoreName, subset.EventIds, range, maxCount);
            });
        }

        int AddRequest(Func<IHdServer, List<EventReaderData>> read)
        {
            lock (requests)
            {
                requests.Add(++nextId, read);
                return nextId;
            }
        }

        public void SendRequest(int requestId, Action<EventResponse> response)
        {
            Func<IHdServer, List<EventReaderData>> read;
            lock (requests)
                if (requests.TryGetValue(requestId, out read))
                    requests.Remove(requestId);
            if (read == null) return;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                EventResponse answer = new EventResponse { RequestId = requestId, Final = true };
                try
                {
                    answer.Events = read(Server);
                    // the events name the server as this reader reaches it
                    foreach (EventReaderData data in answer.Events)
                        data.Server = reader.ServerHost;
                }
                catch (Exception ex)
                {
                    answer.Error = ex.Message;
                }
                response(answer);
            });
        }

        /// <summary>A request not yet sent is dropped; the answer of one sent still comes.</summary>
        public void CancelRequest(int requestId)
        {
            lock (requests)
                requests.Remove(requestId);
        }

        public void AddSubset(EventStoreSubset subset, Action<string, int> subsetIdAssigned)
        {
            int id;
            lock (subsets)
            {
                id = ++nextId;
                subsets.Add(id, subset);
            }
            subsetIdAssigned(subset.StoreName, id);
        }

        public void RemoveSubset(int subsetId)
        {
            lock (subsets)
                subsets.Remove(subsetId);
        }

        /// <summary>The server acknowledges the events; its report reaches the reader's Acknowledged.</summary>
        public bool Acknowledge(EventAckRequest request)
        {
            EventAckResponse response;
            try
            {
                response = Server.Acknowledge(request);
            }
            catch (Exception)
            {
                return false;
            }
            reader.OnAcknowledged(response);
            return true;
        }

        public bool Annotate(EventNoteRequest request)
        {
            try
            {
                return Server.Annotate(request);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The events come with their blob fields; nameField names the file, which the caller has chosen already.</summary>
        public bool GetBlob(EventReaderData data, string blobField, string nameField, Stream stream)
        {
            string text;
            float value;
            byte[] blob;
            if (!data.GetFieldValue(blobField, out text, out value, out blob) || blob == null) return false;
            stream.Write(blob, 0, blob.Length);
            return true;
        }

        public List<EventWriterSignal> GetWriterSignals(string storeName)
        {
            return Server.GetEventSignals(storeName);
        }
    }
}
