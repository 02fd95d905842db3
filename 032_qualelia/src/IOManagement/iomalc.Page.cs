using System.Collections.Generic;
using qualelia;
using qualelia.Client.IoManager.Dpms;

namespace IOManagement
{
    // The DPMS overview page (its designer names it DPSnifferDiagnoseControl; no node opens it, a DPMS module's opens the device page): handed
    // the module (iomid), it asks for the device status (DiagnoseRequestType.DpmsDeviceStatus) by the module's diagnose id
    // and shows both lines' slaves and the device's state from the answer to its own request (iomih); no answer shows it
    // offline. The memory image overload draws a device memory image, which opens with the same status block.
    public partial class iomalc : iomid, iomih
    {
        private int requestId = -1;

        void iomid.iomax(object data, object context)
        {
            iomj = context as iocsd;
            ioma(null, false, null);
        }

        void iomid.iomay()
        {
        }

        void iomih.ionl(IDiagnoseProvider provider)
        {
            DpmsModule module = iomj as DpmsModule;
            if (module == null || module.IsDisabled())
                return;
            List<DiagnoseRequest> requests = new List<DiagnoseRequest>
            {
                new DiagnoseRequest
                {
                    RequestType = DiagnoseRequestType.DpmsDeviceStatus,
                    Id = qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(module.IpAddress, DpDiagDeviceType.DP, provider as IDiagnoseProvider3),
                },
            };
            requestId = provider.SetRequests(requests.ToArray(), 250);
        }

        void iomih.iomac(string name, int id, object[] results)
        {
            if (id != requestId)
                return;
            byte[] states = results != null && results.Length > 0 ? results[0] as byte[] : null;
            ioma(states, states != null, null);
        }

        /// <summary>Draws a memory image of the device: it opens with the status block, which is shown as the device's state.</summary>
        public void ioma(byte[] memory)
        {
            ioma(memory, true, null);
            dp_memory = memory;
        }
    }
}
