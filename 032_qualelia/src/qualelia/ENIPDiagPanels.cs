using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Diagnostics
{
    // The connection and stream panels of ENIPDiag.cs as detail panels of the EtherNet/IP diagnose page (iomarc): the
    // selected connection node (iomarh) or data node (iomari) becomes the panel's diagnose tree node, the requests go
    // after the device's request and the answers are read back (IDiagControl).
    partial class ENIPDiagTcpControl : iomarc
    {
        void iomarc.ioup(iomls node)
        {
            iomarh connection = (iomarh)node;
            SetControlObject(new ENIPDiagConnectionNode(connection.Owner, connection.iomaa, new ENIPDeviceInfo(connection.Device)));
        }

        void iomarc.iouq(List<DiagnoseRequest> requests, int requestId) => AddRequests(requests, requestId);

        void iomarc.iour(object[] data) => UpdateResults(data);
    }

    partial class ENIPDiagUdpControl : iomarc
    {
        void iomarc.ioup(iomls node)
        {
            iomari stream = (iomari)node;
            SetControlObject(new ENIPDiagStreamNode(stream.Owner, stream.ConnectionKey, stream.TargetToOriginator, new ENIPDeviceInfo(stream.ioma as iocem)));
        }

        void iomarc.iouq(List<DiagnoseRequest> requests, int requestId) => AddRequests(requests, requestId);

        void iomarc.iour(object[] data) => UpdateResults(data);
    }
}
namespace qualelia.diagPlugin.HelperDialog { } // imported by ENIPDiag.cs, holds none of the types it uses (marker)
