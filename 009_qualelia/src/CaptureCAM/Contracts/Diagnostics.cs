/*
 * WCF service contracts for camera server diagnostics over net.tcp on port 14809, plus a client
 * for the status and login contract. Every CCDiagnosticsClient shares one NetTcpBinding, built
 * once in the static constructor, and puts the caller's host name into the endpoint address. Each
 * client method forwards to the channel, so communication and timeout exceptions reach the caller.
 * SafeClose ends a client in any channel state; CamDiagnosticsHelper creates a client per poll and
 * calls it in finally.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml;
using qualelia.Logging;

namespace qualelia.CaptureCAM
{
    /// <summary>Diagnose requests to a camera server, endpoint net.tcp://host:14809/CCDiagnoseProvider; one reply per request.</summary>
    [ServiceContract]
    public interface ICCDiagnoseProvider
    {
        [OperationContract]
        List<byte[]> DoRequest(List<DiagnoseRequest> request);
    }

    /// <summary>Status and login checks of a camera server, endpoint net.tcp://host:14809/CCDiagnostics.</summary>
    [ServiceContract]
    public interface ICCDiagnostics
    {
        [OperationContract] CCStatus GetStatus();
        [OperationContract] CameraStatus GetCameraStatus(string cameraName);
        [OperationContract] LicenseInfo GetLicenseInfo();
        [OperationContract] List<ClientConnectionInfo> GetClientsInfo();
        [OperationContract] bool CheckUserPassword(string username, string password);
        [OperationContract] bool CheckUserPasswordV4(LoginData loginData);
    }

    /// <summary>Client of a camera server's ICCDiagnostics; the host is the server name the caller has configured.</summary>
    public class CCDiagnosticsClient : ClientBase<ICCDiagnostics>, ICCDiagnostics
    {
        /// <summary>
        /// Shared by every client instance, so changing a setting here affects all connections.
        /// </summary>
        static readonly NetTcpBinding binding;
        const string endpoint = "net.tcp://{0}:14809/CCDiagnostics";

        static CCDiagnosticsClient()
        {
            // SecurityMode.None sends without transport security or authentication; false turns
            // off reliable sessions.
            binding = new NetTcpBinding(SecurityMode.None, false);
            binding.OpenTimeout = TimeSpan.FromSeconds(10);
            binding.CloseTimeout = TimeSpan.FromSeconds(5);
            binding.ReceiveTimeout = TimeSpan.FromSeconds(20);
            // On the client side SendTimeout limits each request-reply call, so an unresponsive
            // server fails a call after 20 s.
            binding.SendTimeout = TimeSpan.FromSeconds(20);
            // 20 * 1024 * 1024 = 20,971,520 bytes; with buffered transfer WCF requires
            // MaxBufferSize to equal MaxReceivedMessageSize.
            binding.MaxReceivedMessageSize = 20 * 1024 * 1024;
            binding.MaxBufferSize = 20 * 1024 * 1024;
            // Maximum reader quotas keep large replies, such as long strings or arrays, from being
            // rejected below the message size limit.
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
        }

        public CCDiagnosticsClient(string host)
            : base(binding, new EndpointAddress(string.Format(endpoint, host)))
        {
        }

        public CCStatus GetStatus() { return Channel.GetStatus(); }
        public CameraStatus GetCameraStatus(string cameraName) { return Channel.GetCameraStatus(cameraName); }
        public LicenseInfo GetLicenseInfo() { return Channel.GetLicenseInfo(); }
        public List<ClientConnectionInfo> GetClientsInfo() { return Channel.GetClientsInfo(); }
        public bool CheckUserPassword(string username, string password) { return Channel.CheckUserPassword(username, password); }
        public bool CheckUserPasswordV4(LoginData loginData) { return Channel.CheckUserPasswordV4(loginData); }

        /// <summary>Closes the channel, aborting a faulted one or one that fails to close.</summary>
        public void SafeClose()
        {
            try
            {
                // Close on a faulted channel throws, so a faulted channel is aborted instead.
                if (State != CommunicationState.Faulted)
                    Close();
                else
                    Abort();
            }
            catch (Exception ex)
            {
                // Abort releases the channel after a failed Close; communication and timeout
                // errors are expected when a server has dropped, so only other exceptions are
                // logged.
                Abort();
                if (!(ex is CommunicationException) && !(ex is TimeoutException))
                    qualeliaLogger.DebugFormat("Unexpected exception in CCDiagnosticsClient::SafeClose: {0}", ex);
            }
        }
    }
}
