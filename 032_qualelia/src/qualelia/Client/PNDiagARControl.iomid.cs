using System.Collections.Generic;
using qualelia.Client.IoManager.Dpms;

namespace qualelia.Client
{
    // The AR page as the page of a PN master's AR node (iomjp.Data under X42): handed the node (iomid), it asks with
    // the diagnose id the server gives the master's address (iomih) and shows the answers to its own requests.
    partial class PNDiagARControl : iomid, iomih
    {
        private int requestId = -1;

        void iomid.iomax(object data, object context)
        {
            SetData(data as iomjp.Data);
        }

        void iomid.iomay()
        {
        }

        void iomih.ionl(IDiagnoseProvider provider)
        {
            IocashPNInet master = pnio?.Device.Module;
            if (master == null || master.IsUninitialized())
                return;
            List<DiagnoseRequest> requests = new List<DiagnoseRequest>();
            SetDiagRequests(requests, qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(master.IpAddress, DpDiagDeviceType.PN, provider as IDiagnoseProvider3));
            requestId = provider.SetRequests(requests.ToArray(), 500);
        }

        void iomih.iomac(string name, int id, object[] results)
        {
            if (id == requestId)
                SetDiagResults(results);
        }
    }
}
