using System;
using System.Collections.Generic;

namespace qualelia.HD.Common
{
    public enum HdStoreType { Time, Length, Event }

    public enum HdUserType { PdaClient }

    /// <summary>Features an HD reader may support; the server reports the set it has.</summary>
    [Flags]
    public enum ReaderFeature
    {
        None = 0, ComputedValue = 1, PdaClient = 2, UpdateLocalization = 4, TextSearch = 8,
        All = ComputedValue | PdaClient | UpdateLocalization | TextSearch
    }

    [Flags]
    public enum WriterFeature { None = 0, Time = 1, Length = 2, Event = 4, ComputedValue = 8, UpdateLocalization = 16 }

    /// <summary>Names a store: the server (host and port) and the store's name on it.</summary>
    [Serializable]
    public class HdStoreId
    {
        public string ServerHost;
        public int ServerPort;
        public string StoreName;

        public HdStoreId(string serverHost, int serverPort, string storeName)
        {
            ServerHost = serverHost ?? "";
            ServerPort = serverPort;
            StoreName = storeName ?? "";
        }

        public override bool Equals(object obj)
        {
            HdStoreId o = obj as HdStoreId;
            return o != null && string.Equals(o.ServerHost, ServerHost, StringComparison.OrdinalIgnoreCase)
                && o.ServerPort == ServerPort && o.StoreName == StoreName;
        }

        public override int GetHashCode()
        {
            return ServerHost.ToLowerInvariant().GetHashCode() ^ ServerPort ^ StoreName.GetHashCode();
        }

        public override string ToString()
        {
            return StoreName + " (" + ServerHost + ":" + ServerPort + ")";
        }
    }

    /// <summary>A store with the credentials to reach it.</summary>
    [Serializable]
    public class HdStoreConnection
    {
        public HdStoreId HdStoreId;
        public string Username;
        public string Password;

        public HdStoreConnection(HdStoreId id, string username, string password)
        {
            HdStoreId = id;
            Username = username ?? "";
            Password = password ?? "";
        }

        public HdStoreConnection(string serverHost, int serverPort, string storeName, string username, string password)
            : this(new HdStoreId(serverHost, serverPort, storeName), username, password)
        {
        }

        public override bool Equals(object obj)
        {
            HdStoreConnection o = obj as HdStoreConnection;
            return o != null && Equals(o.HdStoreId, HdStoreId) && o.Username == Username && o.Password == Password;
        }

        public override int GetHashCode()
        {
            return HdStoreId == null ? 0 : HdStoreId.GetHashCode();
        }

        public override string ToString()
        {
            return HdStoreId == null ? "" : HdStoreId.StoreName;
        }
    }

    /// <summary>A store the reader can read from (the HD server sends it with its signals).</summary>
    [Serializable]
    public class HdReaderStore
    {
        public HdStoreId Id;
        public HdStoreType Type;
        public bool Hidden;
        public bool Valid = true;
        /// <summary>The measuring locations of a length store by id.</summary>
        public SortedDictionary<int, string> MeasuringLocations = new SortedDictionary<int, string>();
        /// <summary>The signals recorded in the store.</summary>
        public List<HdReaderSignal> Signals = new List<HdReaderSignal>();

        public HdReaderStore(HdStoreId id, HdStoreType type)
        {
            Id = id;
            Type = type;
        }

        public override string ToString()
        {
            return Id.StoreName;
        }
    }

    /// <summary>A signal of an HD store as the signal tree shows it (node tag), beside HdReaderStore.</summary>
    [Serializable]
    public class HdReaderSignal
    {
        /// <summary>The signal's HD id (the server sends only the id within the store; the reader makes the HD id).</summary>
        public string Id;
        public string Name;
        public string Comment1;
        public string Comment2;
        public qualelia.HD.Client.Interfaces.HdChannelType Type;
    }

    /// <summary>A store holding events.</summary>
    [Serializable]
    public class EventReaderStore : HdReaderStore
    {
        public EventReaderStore(HdStoreId id) : base(id, HdStoreType.Event) { }
    }
}
