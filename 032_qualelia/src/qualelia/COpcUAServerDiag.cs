using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>
    /// The OPC UA server's state as the server reports it (DiagCommandType.GetOpcUAServer, shown on the
    /// diagnostics tab of the server's page iomanr): running or not, its error text, the update time,
    /// and its client sessions and subscriptions.
    /// </summary>
    [Serializable]
    public class COpcUAServerDiag
    {
        public bool IsRunning { get; set; }
        public string ErrorMsg { get; set; }
        /// <summary>Update time in ms (0: none).</summary>
        public int UpdateTime { get; set; }
        public List<COpcUAServerSessionDiag> Sessions { get; set; }
        public List<COpcUAServerSubscriptionDiag> Subscriptions { get; set; }
    }

    /// <summary>A client session of the OPC UA server: who, since when, and how it logged on.</summary>
    [Serializable]
    public class COpcUAServerSessionDiag
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public DateTime LastContactTime { get; set; }
        public OpcUAAuthenticationMode LogonPolicy { get; set; }
        public OpcUAMsgSecurity MessageSecurity { get; set; }
        public string SecurityPolicy { get; set; }
    }

    /// <summary>A subscription of a session (SessionId) of the OPC UA server.</summary>
    [Serializable]
    public class COpcUAServerSubscriptionDiag
    {
        public uint Id { get; set; }
        public string SessionId { get; set; }
        public uint MonitoredItemCount { get; set; }
        public uint NextSequenceNumber { get; set; }
        public double PublishingInterval { get; set; }
    }

    /// <summary>The current value of a tag of the OPC UA server (its tags tab); an array for array tags.</summary>
    [Serializable]
    public class COpcUATagInfo
    {
        public object Value { get; set; }
    }
}
