using System;
using System.Collections.Generic;
using System.Linq;

namespace qualelia.HD.Common
{
    /// <summary>Name and comments of a signal in a store segment.</summary>
    [Serializable]
    public class HdSegmentText
    {
        public string Name = "";
        public string Comment1 = "";
        public string Comment2 = "";
    }

    /// <summary>The configuration an event signal carries (style, trend signals, ...), as named info arrays.</summary>
    [Serializable]
    public class EventReaderSignal
    {
        public string Id = "";
        public Dictionary<string, int[]> InfoInts = new Dictionary<string, int[]>();
        public Dictionary<string, string[]> InfoStrings = new Dictionary<string, string[]>();

        public int[] GetInfoInts(string key)
        {
            int[] v;
            return InfoInts.TryGetValue(key, out v) ? v : null;
        }

        public string[] GetInfoStrings(string key)
        {
            string[] v;
            return InfoStrings.TryGetValue(key, out v) ? v : null;
        }
    }

    /// <summary>One event read from an event store, with its fields and acknowledgement.</summary>
    [Serializable]
    public class EventReaderData : IComparable<EventReaderData>
    {
        public string Server = "";
        public string Store { get; set; } = "";
        public string Folder { get; set; } = "";
        public string Id = "";
        public long UtcTicks;
        /// <summary>Duration in ticks; 0 for a single-stamp event.</summary>
        public long Duration;
        public int Priority { get; set; }
        public bool TriggerIn;
        public bool TriggerOut;
        public string Message { get; set; } = "";
        public HdSegmentText Text = new HdSegmentText();
        public EventReaderSignal Signal;
        public bool Ack;
        /// <summary>0 not to acknowledge, 1 unacknowledged, 2 acknowledged.</summary>
        public int AckState { get; set; }
        public long AckUtcTicks;
        public string AckComment { get; set; }
        public string UserClient { get; set; } = "";
        public string UserHd { get; set; } = "";
        public string UserOs { get; set; } = "";
        public List<KeyValuePair<string, float>> FloatFields = new List<KeyValuePair<string, float>>();
        public List<KeyValuePair<string, string>> TextFields = new List<KeyValuePair<string, string>>();
        public List<KeyValuePair<string, byte[]>> BlobFields = new List<KeyValuePair<string, byte[]>>();

        /// <summary>Oldest first; events of one stamp are told apart by server, store and id.</summary>
        public int CompareTo(EventReaderData other)
        {
            if (other == null) return 1;
            int c = UtcTicks.CompareTo(other.UtcTicks);
            if (c == 0) c = string.CompareOrdinal(Server, other.Server);
            if (c == 0) c = string.CompareOrdinal(Store, other.Store);
            if (c == 0) c = string.CompareOrdinal(Id, other.Id);
            return c;
        }

        // The event table's grid binds its columns to the properties by name.
        public string Name { get { return Text.Name; } }
        public string Comment1 { get { return Text.Comment1; } }
        public string Comment2 { get { return Text.Comment2; } }

        /// <summary>Local time of the event.</summary>
        public DateTime Stamp { get { return new DateTime(UtcTicks, DateTimeKind.Utc).ToLocalTime(); } }

        public DateTime AckStamp { get { return AckUtcTicks == 0 ? DateTime.MinValue : new DateTime(AckUtcTicks, DateTimeKind.Utc).ToLocalTime(); } }

        /// <summary>Trigger direction as text: "in", "out" or "in/out".</summary>
        public string Trigger { get { return TriggerIn && TriggerOut ? "in/out" : TriggerIn ? "in" : TriggerOut ? "out" : ""; } }

        /// <summary>A note is an event written by a user, not by a trigger.</summary>
        public bool IsNote()
        {
            return !TriggerIn && !TriggerOut && !string.IsNullOrEmpty(UserClient);
        }

        public bool GetFieldValue(string name, out string text, out float value, out byte[] data)
        {
            text = null; value = float.NaN; data = null;
            foreach (var f in FloatFields) if (f.Key == name) { value = f.Value; return true; }
            foreach (var f in TextFields) if (f.Key == name) { text = f.Value; return true; }
            foreach (var f in BlobFields) if (f.Key == name) { data = f.Value; return true; }
            return false;
        }

        public string GetTextValue(string name)
        {
            foreach (var f in TextFields) if (f.Key == name) return f.Value;
            return null;
        }

        public string[] GetTexts() { return TextFields.Select(f => f.Value).ToArray(); }

        public float[] GetFloats() { return FloatFields.Select(f => f.Value).ToArray(); }

        /// <summary>Adds the names of the chosen kinds of field that are not yet in the list.</summary>
        public void AddFieldNames(List<string> names, bool floats, bool texts, bool blobs)
        {
            IEnumerable<string> all = Enumerable.Empty<string>();
            if (floats) all = all.Concat(FloatFields.Select(f => f.Key));
            if (texts) all = all.Concat(TextFields.Select(f => f.Key));
            if (blobs) all = all.Concat(BlobFields.Select(f => f.Key));
            foreach (string n in all) if (!names.Contains(n)) names.Add(n);
        }
    }

    /// <summary>The answer to an event request; several answers may come before the Final one.</summary>
    public class EventResponse
    {
        public int RequestId;
        public bool Final;
        public string Error;
        public List<EventReaderData> Events;
    }

    /// <summary>The event ids a live request of one store follows.</summary>
    public class EventStoreSubset
    {
        public string StoreName;
        public List<string> EventIds;

        public EventStoreSubset(string storeName, List<string> eventIds)
        {
            StoreName = storeName;
            EventIds = eventIds;
        }
    }

    [Serializable]
    public class EventAckItem
    {
        public string EventId;
        public long Stamp;
    }

    /// <summary>Acknowledges events of one store.</summary>
    [Serializable]
    public class EventAckRequest
    {
        public string StoreName;
        public long AckStamp;
        public string RawComment = "";
        public string UserClient = "";
        public string UserHd = "";
        public string UserOs = "";
        public List<EventAckItem> Items = new List<EventAckItem>();

        public int ItemCount { get { return Items.Count; } }

        public void Add(EventReaderData data)
        {
            if (string.IsNullOrEmpty(StoreName)) StoreName = data.Store;
            Items.Add(new EventAckItem { EventId = data.Id, Stamp = data.UtcTicks });
        }
    }

    /// <summary>The server's report of acknowledged events.</summary>
    [Serializable]
    public class EventAckResponse
    {
        public string StoreName;
        public long AckStamp;
        public string AckComment;
        public string UserClient;
        public string UserHd;
        public string UserOs;
        public EventAckItem[] Items;
    }
}

namespace qualelia.HD.Common
{
    /// <summary>A note event a user writes into an event store, optionally with a file attached.</summary>
    [Serializable]
    public class EventNoteRequest
    {
        public string StoreName = "";
        public string EventId = "";
        public long UtcTicks;
        public string Text = "";
        public string FileName;
        public byte[] FileData;
        public string UserClient = "";
        public string UserHd = "";
        public string UserOs = "";
    }

    /// <summary>Asks for the segments of a signal (store, sub id and level) in a range.</summary>
    [Serializable]
    public class TimeSegmentRequest
    {
        public string StoreName;
        public string SubId;
        public int Level;
        public TimeRangeUtc Range;

        public TimeSegmentRequest(string storeName, string subId, int level, TimeRangeUtc range)
        {
            StoreName = storeName;
            SubId = subId;
            Level = level;
            Range = range;
        }
    }
}
