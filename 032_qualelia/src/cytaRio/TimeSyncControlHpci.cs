using System.Collections.Generic;
using qualelia;
using qualelia.IoConfiguration;

namespace cytaRio
{
    /// <summary>
    /// The HPCi page of the time sync panel: the HPCi card's time sync switch and UTC/local choice
    /// (TimeSyncControlDGM, an iomamh) under the readable names of the panel's pages.
    /// </summary>
    internal class TimeSyncControlHpci : qualelia.Controls.TimeSynchronization.TimeSyncControlDGM, ITimeSyncControl
    {
        // The mode the panel files the page under (the panel lists this page under TimeSyncMode.HPCi; the page's own ionk names the
        // mode its diagnosis reports): a failed change of source returns to it.
        public TimeSyncMode TimeSyncMode => TimeSyncMode.HPCi;
        public void OnSetConfig(CIoConfig config) => iots(config);
        public void OnSetObject(iocagx cfgw) => iott(cfgw);
        public void OnSaveObject(iocagx cfgw) => iotu(cfgw);
        public void AddDiagRequests(List<DiagnoseRequest> diag_requests) => iotv(diag_requests);
        public void OnReceiveDiagnose(object[] diag_values) => iotw(diag_values);
    }
}
