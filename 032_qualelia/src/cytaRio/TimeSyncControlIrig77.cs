using System.Collections.Generic;
using qualelia;
using qualelia.IoConfiguration;

namespace cytaRio
{
    /// <summary>
    /// The "IEC 1131" page of the time sync panel: the controller's time signals (iomamk: the UNIX time
    /// and microsecond signals, UTC or local time) under the readable names of the panel's pages.
    /// </summary>
    internal class TimeSyncControlIrig77 : iomamk, ITimeSyncControl
    {
        // The mode the panel files the page under (the panel lists this page as "IEC 1131" under TimeSyncMode.IRIG; the page's own ionk names the
        // mode its diagnosis reports): a failed change of source returns to it.
        public TimeSyncMode TimeSyncMode => TimeSyncMode.IRIG;
        public void OnSetConfig(CIoConfig config) => iots(config);
        public void OnSetObject(iocagx cfgw) => iott(cfgw);
        public void OnSaveObject(iocagx cfgw) => iotu(cfgw);
        public void AddDiagRequests(List<DiagnoseRequest> diag_requests) => iotv(diag_requests);
        public void OnReceiveDiagnose(object[] diag_values) => iotw(diag_values);
    }
}
