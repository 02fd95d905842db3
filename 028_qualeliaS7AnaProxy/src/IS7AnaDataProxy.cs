/*
 * Defines the session-based WCF contract for reading data. Connect is the only initiating
 * operation, so WCF rejects any other call until Connect has opened a session. Disconnect is
 * terminating and ends that session.
 */
using qualelia.IoConfiguration;
using System.ServiceModel;

namespace qualelia.S7AnaProxy
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IS7AnaDataProxy
    {
        [OperationContract(IsInitiating = true, IsTerminating = false)]
        bool Connect(int deviceNr, string hostName);

        /// <summary>
        /// Once this call completes, the session closes and the same channel accepts no more
        /// operations.
        /// </summary>
        [OperationContract(IsInitiating = false, IsTerminating = true)]
        void Disconnect();

        [OperationContract(IsInitiating = false, IsTerminating = false)]
        void Ping();

        [OperationContract(IsInitiating = false, IsTerminating = false)]
        ProxyMLFBNumber ProxyGetMLFB(CS7PCCPConfig config);

        /// <summary>
        /// This takes a module name, request blocks and a total size.
        /// </summary>
        [OperationContract(IsInitiating = false, IsTerminating = false)]
        bool ProxySetupRequest(string moduleName, AGLinkRequestBlock[] requests, int totalSize);

        [OperationContract(IsInitiating = false, IsTerminating = false)]
        AGLinkData ProxyReadMixedData();

        [OperationContract(IsInitiating = false, IsTerminating = false)]
        AGLinkData ProxyReadSingleBlock(AGLinkRequestBlock requestBlock);
    }
}
