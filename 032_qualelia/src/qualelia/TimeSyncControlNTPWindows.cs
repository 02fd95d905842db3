/*
 * Shows read-only status for the Windows NTP time-sync mode; it has no settings of its own, so
 * SetIoConfig, LoadData and SaveData do nothing. The host first calls AddDiagnoseRequests, which
 * appends one request and remembers its position. It then passes the answers to UpdateDiagnostics,
 * which picks the result at that position and fills or clears the four text boxes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia {

internal partial class TimeSyncControlNTPWindows : UserControl, ITimeSyncControl
{
    /// <summary>
    /// Position of this control's request in the shared request list; the results array must come
    /// back in the same order for the lookup to hit the right entry.
    /// </summary>
    private int diagIndex;

    public TimeSyncControlNTPWindows()
    {
        InitializeComponent();
        Dock = DockStyle.Fill;
    }

    public TimeSyncMode Mode
    {
        get { return TimeSyncMode.NTPWindows; }
    }

    public void SetIoConfig(CIoConfig ioConfig)
    {
    }

    public void LoadData(TimeSyncConfig config)
    {
    }

    public void SaveData(TimeSyncConfig config)
    {
    }

    public void AddDiagnoseRequests(List<DiagnoseRequest> requests)
    {
        requests.Add(new DiagnoseRequest(DiagnoseRequestType.TimeSyncInfo));
        diagIndex = requests.Count - 1;
    }

    public void UpdateDiagnostics(object[] results)
    {
        CTimeSyncInfo info = null;
        // If results are missing or too short, info stays null and every field is cleared.
        if (results != null && diagIndex < results.Length)
            info = results[diagIndex] as CTimeSyncInfo;
        UpdateStatus(info);
    }

    private void UpdateStatus(CTimeSyncInfo info)
    {
        // A result reported for another mode is treated like no result, so stale values from that
        // mode are not shown.
        if (info == null || info.Mode != TimeSyncMode.NTPWindows)
        {
            TBHelper.Update(tbSyncStatus, "");
            TBHelper.UpdateBackColor(tbSyncStatus, SystemColors.Control);
            TBHelper.Update(tbServiceStatus, "");
            TBHelper.UpdateBackColor(tbServiceStatus, SystemColors.Control);
            TBHelper.Update(tbLastSync, "");
            TBHelper.Update(tbSource, "");
            return;
        }

        TBHelper.Update(tbSyncStatus, info.GetStatus());
        // Colour is set only while sync is active: lime when valid, red when not.
        if (info.Active)
            TBHelper.UpdateBackColor(tbSyncStatus, info.Valid ? Color.Lime : Color.Red);
        else
            TBHelper.UpdateBackColor(tbSyncStatus, SystemColors.Control);

        CNTPWindowsDiag diag = info.SourceDiag as CNTPWindowsDiag;
        if (diag != null)
        {
            TBHelper.Update(tbServiceStatus, diag.ServiceRunning ? IOManagerResources.ServiceRunning : IOManagerResources.ServiceStopped);
            TBHelper.UpdateBackColor(tbServiceStatus, diag.ServiceRunning ? Color.Lime : Color.Red);
            TBHelper.Update(tbLastSync, info.FormatTime(diag.LastSyncTime));
            TBHelper.Update(tbSource, diag.Source);
            return;
        }

        // Without NTP-specific detail the sync status stays shown, but the service, last-sync and
        // source fields are cleared.
        TBHelper.Update(tbServiceStatus, "");
        TBHelper.UpdateBackColor(tbServiceStatus, SystemColors.Control);
        TBHelper.Update(tbLastSync, "");
        TBHelper.Update(tbSource, "");
    }
}
}
