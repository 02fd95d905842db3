using System;
using qualelia.HD.Client.Interfaces;

namespace qualelia.HD.Client
{
    /// <summary>The id kinds HdId.GetType reports for multi-event (MDA) signals.</summary>
    public static class HdIdType
    {
        public const HdChannelType qualelia_evm = HdChannelType.SignalEvent;
    }

    /// <summary>
    /// Builds and parses HD signal ids: "HD|type|server|store|subId" with an optional "|field" for an
    /// event field and "|location" for a measuring location. "*" as subId names all events of a store.
    /// </summary>
    public static class HdId
    {
        public const string Prefix = "HD";
        const char Sep = '|';
        public const string Asterisk = "*";

        /// <summary>Provider ids of the graphs: all, local results, global signals, data model.</summary>
        public const int AllProviders = -1;
        public const int LocalProviderId = 0;
        public const int GlobalProviderId = 1;
        public const int DataModelId = 2;

        /// <summary>When set, ids compare and display without their server part.</summary>
        public static bool IgnoreServerName;

        public static string Create(HdChannelType type, string server, string store, string subId, string field = null, string location = null)
        {
            string id = Prefix + Sep + type + Sep + (server ?? "") + Sep + (store ?? "") + Sep + (subId ?? "");
            if (!string.IsNullOrEmpty(field) || !string.IsNullOrEmpty(location)) id += Sep + (field ?? "");
            if (!string.IsNullOrEmpty(location)) id += Sep + location;
            return id;
        }

        static string[] Split(string id)
        {
            if (id == null || !id.StartsWith(Prefix + Sep, StringComparison.Ordinal)) return null;
            string[] p = id.Split(Sep);
            return p.Length >= 5 ? p : null;
        }

        static string Part(string id, int index)
        {
            string[] p = Split(id);
            return p != null && p.Length > index ? p[index] : string.Empty;
        }

        public static bool IsHdId(string id)
        {
            return Split(id) != null;
        }

        public static HdChannelType GetType(string id)
        {
            HdChannelType t;
            // an id of the client's own (local) data is a result channel
            if (!IsHdId(id)) return HdChannelType.Result;
            return Enum.TryParse(Part(id, 1), out t) ? t : HdChannelType.Unknown;
        }

        public static string GetServerName(string id) { return Part(id, 2); }

        public static string GetStoreName(string id) { return Part(id, 3); }

        public static string GetSubId(string id) { return Part(id, 4); }

        public static string GetEventFieldName(string id) { return Part(id, 5); }

        public static string GetLocationName(string id) { return Part(id, 6); }

        public static string GetEventId(string server, string store, string eventId)
        {
            return Create(HdChannelType.hdceEvent, server, store, eventId);
        }

        /// <summary>The id standing for every event of a store.</summary>
        public static string GetAsteriskId(string server, string store)
        {
            return Create(HdChannelType.hdceEvent, server, store, Asterisk);
        }

        public static string GetEventFieldId(string server, string store, string eventId, bool isMda, string field)
        {
            return Create(isMda ? HdIdType.qualelia_evm : HdChannelType.HdEventField, server, store, eventId, field);
        }
    }
}
