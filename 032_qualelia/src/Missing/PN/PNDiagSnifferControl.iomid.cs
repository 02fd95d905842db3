using System.Collections.Generic;
using qualelia.Client.IoManager.Dpms;

namespace qualelia.Client
{
    // The PROFINET sniffer panel as the page of a PN master's TAP node (X42): handed the master (iomid), it asks for
    // the sniffer status of the master's TAP, addressed by the diagnose id the server gives the master's address, and
    // shows the answer to its own request (iomih).
    partial class PNDiagSnifferControl : iomid, iomih
    {
        private IocashPNInet master;
        private int requestId = -1;

        void iomid.iomax(object data, object context)
        {
            master = (data as IoConfigNode)?.Entry as IocashPNInet;
            ProcessDiagnosticsResults(null);
        }

        void iomid.iomay()
        {
        }

        void iomih.ionl(IDiagnoseProvider provider)
        {
            if (master == null || master.IsUninitialized())
                return;
            List<DiagnoseRequest> requests = new List<DiagnoseRequest>();
            FillDiagnosticsRequests(requests, qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(master.IpAddress, DpDiagDeviceType.PN, provider as IDiagnoseProvider3));
            requestId = provider.SetRequests(requests.ToArray(), 500);
        }

        void iomih.iomac(string name, int id, object[] results)
        {
            if (id == requestId)
                ProcessDiagnosticsResults(results);
        }
    }
}
