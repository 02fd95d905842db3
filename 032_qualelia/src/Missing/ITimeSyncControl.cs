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
