using System;
using System.ServiceModel;
using System.Threading;
using qualelia.CaptureCAM;

namespace CaptureCAM.Collection.DuplexInterfaces.Management
{
    /// <summary>Messages a camera server pushes to a management client.</summary>
    [ServiceContract]
    public interface ICCManagementCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnMessage(CCManagementMessageType type, string message);
    }

    /// <summary>A management callback that also learns the ids DuplexClientFactory gave its client.</summary>
    public interface ICCManagementMonitor : ICCManagementCallback
    {
        Guid ClientId { get; set; }
        int ClientIdAsInt { get; set; }
    }

    /// <summary>Tells a configuration session client that the server closed its session.</summary>
    [ServiceContract]
    public interface ICCConfigSessionCallback
    {
        [OperationContract(IsOneWay = true)]
        void SessionClosed(string reason);
    }

    /// <summary>Management endpoint of a camera server, net.tcp://host:14809/CCManagementDuplex.</summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(ICCManagementCallback))]
    public interface ICCManagementDuplex
    {
        [OperationContract]
        void Ping();
    }

    /// <summary>Configuration session endpoint of a camera server, net.tcp://host:14809/CCConfigSessionDuplex.</summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(ICCConfigSessionCallback))]
    public interface ICCConfigSessionDuplex
    {
        [OperationContract]
        void Ping();
    }

    public static class CCManagementDuplexClientFactory
    {
        static int lastCallbackId;

        /// <summary>A new id for a management client, unique in this process.</summary>
        public static int GenerateCallbackId()
        {
            return Interlocked.Increment(ref lastCallbackId);
        }
    }

    /// <summary>Duplex management client of one camera server; Ping keeps the connection watched.</summary>
    public class CCManagementDuplexClient : qualeliaDuplexClient<ICCManagementDuplex>
    {
        public CCManagementDuplexClient(string host, ICCManagementCallback callback)
            : base(host, "CCManagementDuplex", "Ping")
        {
            CreateChannel(address, callback);
        }

        public CCManagementDuplexClient(string host, ICCManagementMonitor monitor)
            : this(host, (ICCManagementCallback)monitor)
        {
        }
    }

    /// <summary>Duplex configuration session client of one camera server.</summary>
    public class CCConfigSessionDuplexClient : qualeliaDuplexClient<ICCConfigSessionDuplex>
    {
        public CCConfigSessionDuplexClient(string host, ICCConfigSessionCallback callback)
            : base(host, "CCConfigSessionDuplex", "Ping")
        {
            CreateChannel(address, callback);
        }

    }
}
