using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia
{
    /// <summary>Settings page of a time synchronisation mode (PTP master, NTP, ...) in the time sync panel.</summary>
    public interface ITimeSyncControl
    {
        TimeSyncMode Mode { get; }
        void SetIoConfig(CIoConfig ioConfig);
        void LoadData(TimeSyncConfig config);
        void SaveData(TimeSyncConfig config);
        void AddDiagnoseRequests(List<DiagnoseRequest> requests);
        void UpdateDiagnostics(object[] results);
    }
}

namespace cytaRio
{
    /// <summary>Settings page of a time synchronisation source (DCF77, IRIG, ...) of a FOB clock.</summary>
    public interface ITimeSyncControl
    {
        global::qualelia.IoConfiguration.TimeSyncMode TimeSyncMode { get; }
        void OnSetConfig(global::qualelia.IoConfiguration.CIoConfig config);
        void OnSetObject(iocagx cfgw);
        void OnSaveObject(iocagx cfgw);
        void AddDiagRequests(List<global::qualelia.DiagnoseRequest> diag_requests);
        void OnReceiveDiagnose(object[] diag_values);
    }
}
