using System.Collections.Generic;
using qualelia;
using qualelia.IoConfiguration;

namespace cytaRio
{
    /// <summary>
    /// The cytaRio timestamp page of the time sync panel: the timestamp module's clock and the restart
    /// switch (iomaml, an iomamh) under the readable names of the panel's pages.
    /// </summary>
    internal class TimeSyncControlCytaRioTimestamp : iomaml, ITimeSyncControl
    {
        public TimeSyncMode TimeSyncMode => ionk;
        public void OnSetConfig(CIoConfig config) => iots(config);
        public void OnSetObject(iocagx cfgw) => iott(cfgw);
        public void OnSaveObject(iocagx cfgw) => iotu(cfgw);
        public void AddDiagRequests(List<DiagnoseRequest> diag_requests) => iotv(diag_requests);
        public void OnReceiveDiagnose(object[] diag_values) => iotw(diag_values);
    }
}
