/*
 * Edits the PTP master settings (mode, domain, Ai, Ap, network interface) and shows the PTP status
 * and message counters. LoadData copies the settings into the controls and SaveData copies them
 * back. The adapter list is fetched on the first LoadData and cached: its Names fill the combo
 * box, and NdisNames, read at the same index, supply the value that is stored. Diagnostics use the
 * same two-step pattern: AddDiagnoseRequests records the request position, then UpdateDiagnostics
 * reads the result there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia {

internal partial class TimeSyncControlPTPMaster : UserControl, ITimeSyncControl
{
    /// <summary>
    /// Null until the first LoadData; SaveData leaves the interface untouched while it is null.
    /// </summary>
    private NdisAdaptersList adapters;
    private int diagIndex;

    public TimeSyncControlPTPMaster()
    {
        InitializeComponent();
        Dock = DockStyle.Fill;
    }

    public TimeSyncMode Mode
    {
        get { return TimeSyncMode.PTPMaster; }
    }

    public void SetIoConfig(CIoConfig ioConfig)
    {
    }

    public void LoadData(TimeSyncConfig config)
    {
        PTPSettings settings = config.PTP;
        // Index 1 of cbMode means alternate mode and 0 means the standard one; SaveData reverses
        // this mapping.
        cbMode.SelectedIndex = settings.UseAlternateMode ? 1 : 0;
        NumericUpDownHelper.SetIntValue(spDomain, settings.Domain);
        spAi.Value = Convert.ToDecimal(settings.Ai);
        spAp.Value = Convert.ToDecimal(settings.Ap);

        // Ai and Ap are shown only if Shift is held when the data loads, but their values are
        // loaded and saved either way.
        bool showExpert = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
        lbAi.Visible = showExpert;
        spAi.Visible = showExpert;
        lbAp.Visible = showExpert;
        spAp.Visible = showExpert;

        // The adapters are fetched only once; later loads reuse the cached list and combo items.
        if (adapters == null)
        {
            cbItf.Items.Clear();
            LoadAdapters();
            cbItf.Items.AddRange(adapters.Names);
        }

        // An unmatched interface falls back to the first adapter. For example, with NdisNames
        // {"A","B"} and a saved interface "B", index becomes 1.
        int index = 0;
        for (int i = 0; i < adapters.NdisNames.Length; i++)
        {
            if (adapters.NdisNames[i] == settings.Interface)
            {
                index = i;
                break;
            }
        }
        // With an empty adapter list, index 0 fails this check and the selection is left as it is.
        if (index < adapters.Names.Length)
        {
            cbItf.SelectedIndex = index;
            cbItf.Text = adapters.Names[index];
        }
    }

    public void SaveData(TimeSyncConfig config)
    {
        PTPSettings settings = config.PTP;
        settings.UseAlternateMode = cbMode.SelectedIndex == 1;
        settings.Domain = NumericUpDownHelper.GetIntValue(spDomain);
        settings.Ai = Convert.ToSingle(spAi.Value);
        settings.Ap = Convert.ToSingle(spAp.Value);

        if (adapters == null)
            return;

        // No selection, or an index beyond NdisNames, saves an empty interface.
        if (cbItf.SelectedIndex < 0 || cbItf.SelectedIndex >= adapters.NdisNames.Length)
        {
            settings.Interface = "";
            return;
        }
        settings.Interface = adapters.NdisNames[cbItf.SelectedIndex];
    }

    private void LoadAdapters()
    {
        // Without a suitable provider, or with an unexpected reply, the list is empty and the
        // combo shows no entries.
        IDiagnoseProvider3 provider = IOManagerApp.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider3;
        if (provider == null)
        {
            adapters = new NdisAdaptersList();
            return;
        }
        adapters = provider.DoCommandEx(DiagCommandType.GetNdisAdapters, null) as NdisAdaptersList;
        if (adapters == null)
            adapters = new NdisAdaptersList();
    }

    public void AddDiagnoseRequests(List<DiagnoseRequest> requests)
    {
        requests.Add(new DiagnoseRequest(DiagnoseRequestType.PTPDiag));
        diagIndex = requests.Count - 1;
    }

    public void UpdateDiagnostics(object[] results)
    {
        CPTPDiag diag = null;
        // If results are missing or too short, diag stays null and both status and counters are
        // cleared.
        if (results != null && diagIndex < results.Length)
            diag = results[diagIndex] as CPTPDiag;
        UpdateStatus(diag);
        UpdateCounters(diag);
    }

    private void UpdateStatus(CPTPDiag diag)
    {
        if (diag == null)
        {
            TBHelper.Update(tbStatus, "");
            return;
        }
        TBHelper.Update(tbStatus, diag.Status);
    }

    private void UpdateCounters(CPTPDiag diag)
    {
        if (diag == null)
        {
            TBHelper.Update(tbMsgSync, "");
            TBHelper.Update(tbMsgFollowUp, "");
            TBHelper.Update(tbMsgDelayReq, "");
            TBHelper.Update(tbMsgDelayResp, "");
            TBHelper.Update(tbMsgMan, "");
            TBHelper.Update(tbMsgAnnounce, "");
            TBHelper.Update(tbMsgPeer, "");
            return;
        }
        TBHelper.Update(tbMsgSync, diag.SyncMsgCounter);
        TBHelper.Update(tbMsgFollowUp, diag.FollowupMsgCounter);
        TBHelper.Update(tbMsgDelayReq, diag.DelayReqMsgCounter);
        TBHelper.Update(tbMsgDelayResp, diag.DelayRespMsgCounter);
        TBHelper.Update(tbMsgMan, diag.ManagementMsgCounter);
        TBHelper.Update(tbMsgAnnounce, diag.AnnounceMsgCounter);
        // The three peer-delay counters share one text box and are combined into a single value.
        TBHelper.Update(tbMsgPeer, diag.PeerDelayReqMsgCounter + diag.PeerDelayRespFollowupMsgCounter + diag.PeerDelayRespMsgCounter);
    }
}
}
