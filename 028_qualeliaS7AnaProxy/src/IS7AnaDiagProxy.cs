/*
 * Defines the session-based duplex WCF contract for diagnostics. Each of its operations can start
 * a session, and the service can report back through IS7AnaDiagProxyCallback.
 */
using qualelia.IoConfiguration;
using System.ServiceModel;

namespace qualelia.S7AnaProxy
{
    /// <summary>
    /// The callback contract requires clients to open a duplex channel that supplies an
    /// IS7AnaDiagProxyCallback implementation.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IS7AnaDiagProxyCallback)
                    ,SessionMode = SessionMode.Required)]
    public interface IS7AnaDiagProxy
    {
        [OperationContract(IsInitiating = true, IsTerminating = false)]
        void ProxyTestConnection(int deviceNr, CS7PCCPConfig config);

        [OperationContract(IsInitiating = true, IsTerminating = false)]
        void ProxyScanBus(int deviceNr, CS7PCCPConfig config);

        [OperationContract(IsInitiating = true, IsTerminating = false)]
        CS7PCCPAccessPoint[] ProxyGetPccpAccessPoints();
    }
}
