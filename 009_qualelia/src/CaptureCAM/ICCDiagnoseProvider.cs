/*
 * Defines the request type for the diagnose service and two WCF net.tcp clients for it on port
 * 14809. The first is a plain ClientBase proxy and the second a cached client built on
 * BaseCachedClient. Both send a list of DiagnoseRequest and receive a list of byte arrays.
 * SimpleDiagnoseRequestComparer treats requests as duplicates by type, RequestId and, for SNMP
 * object info, the Extra string. Both clients use the same binding settings, built once in their
 * static constructors.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;
using qualelia.CaptureCAM.Utility;
using qualelia.Logging;

namespace qualelia.CaptureCAM
{
    [DataContract]
    public class DiagnoseRequest
    {
        [DataMember]
        public CCDiagnoseType Type;//obsolete
        [DataMember]
        public string CameraId;
        [DataMember]
        public int Address;//for kram
        [DataMember]
        public int Size;//for Get snmp
        [DataMember]
        public int Period;//for PTPSync and SNMPGet
        /// <summary>
        /// The integer sent on the wire; RequestType is its typed view.
        /// </summary>
        [DataMember]
        public int requestType;
        [DataMember]
        public object Extra;//camera descriptor, package, or ptpSyncInfo, CCCameraProperties
        //Not passed in communication
        public int RequestId;//for CapturingStatus and ImageUpdatesSince

        public CCDiagnoseType RequestType
        {
            get { return (CCDiagnoseType)requestType; }
            set
            {
                // Setting RequestType is what keeps Type in step. Values above SNMP_Device_Setup
                // leave Type at its previous value, and writing requestType directly never touches
                // Type.
                requestType = (int) value;
                //Only the legacy types are also passed as obsolete type
                if (value <= CCDiagnoseType.SNMP_Device_Setup)
                    Type = value;
            }
        }

        public DiagnoseRequest()
        {
            // -1 stands for no id. The comparer treats it like any other id, so two requests of
            // the same type, both at -1, are equal.
            RequestId = -1;
        }

        public DiagnoseRequest(CCDiagnoseType type, int requestId=-1)
        {
            // Goes through the property so the obsolete Type field is filled as well.
            RequestType = type;
            RequestId = requestId;
        }
    }

    /// <summary>
    /// CameraId, Address, Size and Period are not compared, so two requests that differ only in
    /// those count as the same.
    /// </summary>
    public class SimpleDiagnoseRequestComparer : IEqualityComparer<DiagnoseRequest>
    {
        public bool Equals(DiagnoseRequest x, DiagnoseRequest y)
        {
            if (x == null && y == null)
                return true;
            if (x == null || y == null)
                return false;

            if (x.RequestType != y.RequestType)
                return false;
            if (x.RequestId != y.RequestId) // different RequestId, this will address RequestType = CapturingStatus, ImageUpdatesSince, and CameraCommand
                return false;
            if (x.RequestType == CCDiagnoseType.SNMPGetObjectInfo)
                return (x.Extra as string).Equals(y.Extra as string); // decide SNMPGetInfo request by SNMP OID
            else
                return true;
        }

        public int GetHashCode(DiagnoseRequest obj)
        {
            // The hash combines the same fields that Equals compares, so equal requests get equal
            // hashes. Different requests may still collide, since the parts are simply added.
            int hash = obj.RequestType.GetHashCode() + obj.RequestId.GetHashCode();
            if (obj.RequestType == CCDiagnoseType.SNMPGetObjectInfo)
                hash += (obj.Extra as string).GetHashCode();
            return hash;
        }
    }


    [ServiceBehavior(MaxItemsInObjectGraph = 1000000)]
    public class CCDiagnoseProvider : ClientBase<ICCDiagnoseProvider>, ICCDiagnoseProvider
    {
        static NetTcpBinding binding;
        static string endpoint;

        static CCDiagnoseProvider()
        {
            // The binding is shared by every instance. It uses no transport security, 10-second
            // open, send and receive timeouts and a 5-second close timeout.
            binding = new NetTcpBinding(SecurityMode.None, false);
            binding.OpenTimeout = TimeSpan.FromSeconds(10);
            binding.CloseTimeout = TimeSpan.FromSeconds(5);
            binding.ReceiveTimeout = TimeSpan.FromSeconds(10);
            binding.SendTimeout = TimeSpan.FromSeconds(10);
            // 20 * 1024 * 1024 = 20,971,520 bytes per message. MaxBufferSize is kept at the same
            // value because buffered transfer requires the two to match.
            binding.MaxReceivedMessageSize = 20 * 1024 * 1024;
            binding.MaxBufferSize = 20 * 1024 * 1024;
            binding.MaxBufferPoolSize = 4 * 1024 * 1024;
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            binding.MaxConnections = 100;
            endpoint = "net.tcp://{0}:14809/CCDiagnoseProvider";
        }

        public CCDiagnoseProvider() : this("localhost") { }

        public CCDiagnoseProvider(string address)
            : base(binding, new EndpointAddress(string.Format(endpoint, address)))
        {
        }

        public List<Byte[]> DoRequest(List<DiagnoseRequest> request)
        {
            // Channel exceptions reach the caller here, unlike in the cached client.
            return Channel.DoRequest(request);
        }
        public System.Threading.Tasks.Task<List<Byte[]>> DoRequestAsync(List<DiagnoseRequest> requests)
        {
            // Runs the blocking call on a thread-pool task, so a fault surfaces when the task is
            // observed.
            return System.Threading.Tasks.Task<List<Byte[]>>.Factory.StartNew(() =>
            {
                return DoRequest(requests);
            });
        }

        public void SafeClose()
        {
            try
            {
                // Close on a faulted channel throws, so a faulted channel is aborted instead. A
                // failed Close also falls back to Abort, and only exceptions of an unexpected type
                // are logged.
                if (this.InnerChannel.State != System.ServiceModel.CommunicationState.Faulted)
                {
                    this.InnerChannel.Close();
                }
                else
                {
                    this.InnerChannel.Abort();
                }
            }
            catch (System.ServiceModel.CommunicationException)
            {
                this.InnerChannel.Abort();
            }
            catch (System.TimeoutException)
            {
                this.InnerChannel.Abort();
            }
            catch (Exception ex)
            {
                this.InnerChannel.Abort();
                qualeliaLogger.DebugFormat("Unexpected exception in CCDiagnoseServer::SafeClose: {0}", ex);
            }
        }
    }

    //cached client
    public class CCDiagnoseProviderCached : BaseCachedClient<ICCDiagnoseProvider>, ICCDiagnoseProvider, IBaseCachedClient
    {
        static NetTcpBinding binding;
        static string endpoint;
        Guid _id;
        string _address;
        string _endpoint;
        NetTcpBinding _binding;

        static CCDiagnoseProviderCached()
        {
            binding = new NetTcpBinding(SecurityMode.None, false);
            binding.OpenTimeout = TimeSpan.FromSeconds(10);
            binding.CloseTimeout = TimeSpan.FromSeconds(5);
            binding.ReceiveTimeout = TimeSpan.FromSeconds(10);
            binding.SendTimeout = TimeSpan.FromSeconds(10);
            binding.MaxReceivedMessageSize = 20 * 1024 * 1024;
            binding.MaxBufferSize = 20 * 1024 * 1024;
            binding.MaxBufferPoolSize = 4 * 1024 * 1024;
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            binding.MaxConnections = 100;
            endpoint = "net.tcp://{0}:14809/CCDiagnoseProvider";
        }

        internal CCDiagnoseProviderCached(Guid id, string host)
        {
            // Each instance copies the static binding and endpoint, and the base class reads them
            // through the overrides below.
            _binding = binding;
            _endpoint = endpoint;

            _id = id;
            // When the binding or endpoint is missing, the constructor returns early and _address
            // stays null. An empty or null host becomes "localhost".
            if (Binding == null || string.IsNullOrEmpty(Endpoint))
                return;
            if (string.IsNullOrEmpty(host))
                host = "localhost";
            _address = host;
        }

        protected override System.ServiceModel.Channels.IChannelFactory<ICCDiagnoseProvider> Factory { get; set; }
        protected override ICCDiagnoseProvider Channel { get; set; }
        protected override Guid Id { get { return _id; } }
        protected override string Address { get { return _address; } }
        protected override string Endpoint { get { return _endpoint; } }
        protected override NetTcpBinding Binding { get { return _binding; } }
        protected override void ClearChannel()
        {
            // Only the Channel reference is dropped; Factory is left as it is.
            Channel = null;
        }

        public List<Byte[]> DoRequest(List<DiagnoseRequest> request)
        {
            // Any exception, including one from a Channel that was never built, is logged and
            // turned into null. Callers therefore detect a failure by checking for null.
            try
            {
                return Channel.DoRequest(request);
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Exception in CCDiagnoseServer::DoRequest: {0}", ex);
                return null;
            }
        }
        public System.Threading.Tasks.Task<List<Byte[]>> DoRequestAsync(List<DiagnoseRequest> requests)
        {
            return System.Threading.Tasks.Task<List<Byte[]>>.Factory.StartNew(() =>
            {
                return DoRequest(requests);
            });
        }

        public void CloseChannel()
        {
            InternalCloseChannel();
        }

        #region IBaseCachedClient Members
        public bool IsDisposed { get { return Disposed; } }
        public Type FactoryType { get { return typeof(ICCDiagnoseProvider); } }

        public bool Build()
        {
            // The object-graph limit is raised to 5,000,000 only after InternalBuild succeeds.
            bool res = InternalBuild();
            if (res)
                SetMaxItemsInObjectGraph(5000000);
            return res;
        }
        #endregion
    }
}
