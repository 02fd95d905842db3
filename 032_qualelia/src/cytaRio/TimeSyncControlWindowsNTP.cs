using System.Collections.Generic;
using qualelia;
using qualelia.IoConfiguration;

namespace cytaRio
{
    /// <summary>
    /// The Windows NTP page of the time sync panel (qualelia.TimeSyncControlNTPWindows: the server's
    /// time service state; it keeps no settings) under the readable names of the panel's pages.
    /// </summary>
    internal class TimeSyncControlWindowsNTP : qualelia.TimeSyncControlNTPWindows, ITimeSyncControl
    {
        public TimeSyncMode TimeSyncMode => Mode;
        public void OnSetConfig(CIoConfig config) => SetIoConfig(config);
        public void OnSetObject(iocagx cfgw) => LoadData(new TimeSyncConfig());
        public void OnSaveObject(iocagx cfgw) => SaveData(new TimeSyncConfig());
        public void AddDiagRequests(List<DiagnoseRequest> diag_requests) => AddDiagnoseRequests(diag_requests);
        public void OnReceiveDiagnose(object[] diag_values) => UpdateDiagnostics(diag_values);
    }
}
