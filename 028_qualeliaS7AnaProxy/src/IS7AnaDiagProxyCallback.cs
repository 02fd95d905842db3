/*
 * Lets the diagnostic service push messages and completion to the client. Every operation is
 * one-way, so no reply is awaited.
 */
using System.ServiceModel;

namespace qualelia.S7AnaProxy
{
    [ServiceContract]
    public interface IS7AnaDiagProxyCallback
    {
        [OperationContract(IsOneWay = true)]
        void Finished();

        [OperationContract(IsOneWay = true)]
        void Report(qualeliaMessageType level, string message, bool bOverwrite);
    }
}
