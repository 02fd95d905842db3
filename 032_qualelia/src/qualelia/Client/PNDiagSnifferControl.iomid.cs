using System.Collections.Generic;
using qualelia.Client.IoManager.Dpms;

namespace qualelia.Client
{
    // The PROFINET sniffer panel as the page of a PN master's TAP node (X42): handed the master (iomid), it asks for
    // the sniffer status of the master's TAP, addressed by the diagnose id the server gives the master's address, and
    // shows the answer to its own request (iomih); as a panel of the master's diagnostics page (IDiagnoseControl) it drops
    // its requests and reads the answers the same way.
    partial class PNDiagSnifferControl : iomid, iomih, IDiagnoseControl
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

        void IDiagnoseControl.ClearDiagnose(IDiagnoseProvider provider) => provider?.ClearRequests();

        void IDiagnoseControl.UpdateDiagnoseInfo(string text, int type, object[] args) => ((iomih)this).iomac(text, type, args);
    }
}
