/*
 * A diagnostics panel for one slave CPU that shows its status, connection counters, a grid of data
 * interfaces and a rack picture. Data arrives by two routes that end in the same place. SetRack
 * sends one online request itself when the slave number changes. AddCommands and
 * UpdateFromResponses form a batch pair: the control puts its request into a shared list,
 * remembers where it went, and later reads the response at that same position. Both routes pass
 * the reply to UpdateCpuInfo and UpdateRack. currentSlave is shared state, and CreateRequest reads
 * it at the moment it is called.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.IoManager.XPAdv;
using qualelia.Client;
using qualelia.Utility;

public partial class XPAdvCPUControl : UserControl, IDiagnosticsControl
{
    /// <summary>
    /// -1 means no slave chosen yet, so the first SetRack call with any other number always loads
    /// data. A request built before SetRack carries Id -1.
    /// </summary>
    protected int currentSlave = -1;

    public XPAdvCPUControl()
    {
        InitializeComponent();
        // An empty array rather than null gives the grid a valid source at once.
        // UpdateDataInterfaces also compares DataSource against this reference to decide between
        // refreshing and rebinding.
        dataInterfaces = new XPAdvDataInterfaceItem[0];

        gridControl1.DataSource = dataInterfaces;

        cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);

        // Must follow InitializeComponent, because it adds the rack control to tabRack and hooks
        // that tab's Resize event.
        InitializeRack();
    }
    
    /// <summary>
    /// Sets the rack that is displayed to a new rack.
    /// </summary>
    /// <param name="slavenumber">The new rack.</param>
    /// <param name="diagnoseprovider">The diagnose provider.</param>
    public void SetRack(int slavenumber, qualelia.IDiagnoseProvider diagnoseprovider)
    {
        // Repeating the current slave number returns without querying, so this method does not
        // refresh the display. Periodic refresh comes from the AddCommands/UpdateFromResponses
        // pair.
        if (slavenumber == currentSlave)
            return;

        currentSlave = slavenumber;

        // If the reply is not an XPAdvCpuInfo, xpadvinfo is null, and the null-conditional calls
        // below clear both the CPU panel and the rack.
        qualelia.XPAdvCpuInfo xpadvinfo = (diagnoseprovider as qualelia.IDiagnoseProvider3).DoCommandEx(qualelia.DiagCommandType.Online, CreateRequest()) as qualelia.XPAdvCpuInfo;

        UpdateCpuInfo(xpadvinfo?.CpuInfo);
        UpdateRack(xpadvinfo?.RackInfo);
    }

    /// <summary>
    /// currentSlave is read when the request is built, so it has to be set before this is called,
    /// as SetRack does.
    /// </summary>
    protected qualelia.DiagnoseRequest CreateRequest() => new qualelia.DiagnoseRequest()
    {
        RequestType = qualelia.DiagnoseRequestType.XPAdvInfo,
        Id = currentSlave
    };

    /// <summary>
    /// A null info blanks every field. The data status box still ends up showing 0/0 on red,
    /// because UpdateDataInterfaces(null) runs after the box is cleared.
    /// </summary>
    protected void UpdateCpuInfo(qualelia.CHPCiFullCPUInfo info)
    {
        if (info == null)
        {
            qualelia.Utility.TBHelper.Update(tbFullName, "");
            qualelia.Utility.TBHelper.Update(tbIPStatus, "");
            qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, SystemColors.Control);
            qualelia.Utility.TBHelper.Update(tbDataStatus, "");
            qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, SystemColors.Control);
            qualelia.Utility.TBHelper.Update(tbSymbols, "");
            qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, SystemColors.Control);
            qualelia.Utility.TBHelper.Update(tbRes, "");
            qualelia.Utility.TBHelper.Update(tbT1, "");
            qualelia.Utility.TBHelper.Update(tbCpuLoad, "");
            qualelia.Utility.TBHelper.Update(tbAgLoad, "");
            qualelia.Utility.TBHelper.Update(tbAgVersion, "");
            qualelia.Utility.TBHelper.Update(tbNrReqSig, "");
            qualelia.Utility.TBHelper.Update(tbTime, "");

            qualelia.Utility.TBHelper.Update(tbIPAddr, "");
            qualelia.Utility.TBHelper.Update(tbPortNr, "");

            qualelia.Utility.TBHelper.Update(tbSend, "");
            qualelia.Utility.TBHelper.Update(tbRecv, "");
            qualelia.Utility.TBHelper.Update(tbSeq, "");
            qualelia.Utility.TBHelper.Update(tbWD, "");
            qualelia.Utility.TBHelper.Update(tbWDResp, "");
            qualelia.Utility.TBHelper.Update(tbDisc, "");
            qualelia.Utility.TBHelper.Update(tbDiscResp, "");
            qualelia.Utility.TBHelper.Update(tbReq, "");
            qualelia.Utility.TBHelper.Update(tbReqResp, "");

            UpdateDataInterfaces(null);
        }
        else
        {
            qualelia.Utility.TBHelper.Update(tbFullName, info.FullName);
            var connected = IoManagerText.GetString("Connected");
            var disconnected = IoManagerText.GetString("Disconnected");
            bool ok = false;
            // The cases match whole status values exactly, so a flag combination that is not
            // listed, such as RunMode with ResListError, matches no case. Only cases that set ok
            // fill the numeric fields and the grid.
            switch (info.Status)
            {
                case qualelia.HPCiCPUStatusEnum.Enabled:
                    qualelia.Utility.TBHelper.Update(tbIPStatus, disconnected);
                    qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, Color.Red);
                    qualelia.Utility.TBHelper.Update(tbSymbols, IoManagerText.GetString("strLoaded"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, Color.Lime);
                    break;
                case qualelia.HPCiCPUStatusEnum.NoResources:
                    qualelia.Utility.TBHelper.Update(tbIPStatus, disconnected);
                    qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, Color.Red);
                    qualelia.Utility.TBHelper.Update(tbSymbols, IoManagerText.GetString("strNotLoaded"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, Color.Red);
                    break;
                case qualelia.HPCiCPUStatusEnum.ResListError:
                    qualelia.Utility.TBHelper.Update(tbIPStatus, connected);
                    qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, Color.Lime);
                    // The text written to the data status box here and in the RunMode cases is
                    // replaced later. When ok is true, UpdateDataInterfaces writes its found/total
                    // count into the same box.
                    qualelia.Utility.TBHelper.Update(tbDataStatus, IoManagerText.GetString("error"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, Color.Red);
                    qualelia.Utility.TBHelper.Update(tbSymbols, IoManagerText.GetString("strLoaded"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, Color.Lime);
                    ok = true;
                    break;
                case qualelia.HPCiCPUStatusEnum.NoResources | qualelia.HPCiCPUStatusEnum.ResListError:
                    qualelia.Utility.TBHelper.Update(tbIPStatus, connected);
                    qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, Color.Lime);
                    qualelia.Utility.TBHelper.Update(tbDataStatus, IoManagerText.GetString("error"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, Color.Red);
                    qualelia.Utility.TBHelper.Update(tbSymbols, IoManagerText.GetString("strNotLoaded"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, Color.Red);
                    ok = true;
                    break;
                case qualelia.HPCiCPUStatusEnum.RunMode:
                case qualelia.HPCiCPUStatusEnum.RunMode | qualelia.HPCiCPUStatusEnum.NoDelta:
                    qualelia.Utility.TBHelper.Update(tbIPStatus, connected);
                    qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, Color.Lime);
                    qualelia.Utility.TBHelper.Update(tbDataStatus, "OK");
                    qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, Color.Lime);
                    qualelia.Utility.TBHelper.Update(tbSymbols, IoManagerText.GetString("strLoaded"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, Color.Lime);
                    ok = true;
                    break;
                // In these two cases the symbols box finishes showing not-loaded on red, while the
                // connection and data boxes show green.
                case qualelia.HPCiCPUStatusEnum.RunMode | qualelia.HPCiCPUStatusEnum.NoResources:
                case qualelia.HPCiCPUStatusEnum.RunMode | qualelia.HPCiCPUStatusEnum.NoResources | qualelia.HPCiCPUStatusEnum.NoDelta:
                    qualelia.Utility.TBHelper.Update(tbIPStatus, connected);
                    qualelia.Utility.TBHelper.UpdateBackColor(tbIPStatus, Color.Lime);
                    qualelia.Utility.TBHelper.Update(tbDataStatus, "OK");
                    qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, Color.Lime);
                    qualelia.Utility.TBHelper.Update(tbSymbols, IoManagerText.GetString("strLoaded"));
                    qualelia.Utility.TBHelper.Update(tbSymbols, IoManagerText.GetString("strNotLoaded"));
                    qualelia.Utility.TBHelper.UpdateBackColor(tbSymbols, Color.Red);
                    ok = true;
                    break;
            }
            if (ok)
            {
                qualelia.Utility.TBHelper.Update(tbRes, info.NrOfResources);
                // The first cycle value is divided by 1000 and labelled ms, so 2500 shows as 2.5
                // ms. The decimal separator follows the current culture.
                qualelia.Utility.TBHelper.Update(tbT1, ((double)info.TimeClassCycle[0] / 1000).ToString() + " ms");
                // "f2" keeps two decimals, so a load of 12.3 shows as 12.30%.
                qualelia.Utility.TBHelper.Update(tbCpuLoad, info.CpuLoad.ToString("f2") + '%');
                qualelia.Utility.TBHelper.Update(tbAgLoad, info.AgentLoad.ToString("f2") + '%');
                // The top three bytes of VersionNr become the dotted version and the lowest byte
                // is dropped. For example, 0x01020300 shows as 1.2.3.
                qualelia.Utility.TBHelper.Update(tbAgVersion, ((byte)(info.VersionNr >> 24)).ToString() + "."
                    + ((byte)(info.VersionNr >> 16)).ToString() + "." + ((byte)(info.VersionNr >> 8)).ToString());
                qualelia.Utility.TBHelper.Update(tbNrReqSig, info.NrOfRequestedSignals);
                // HH gives a 24-hour clock, so a time of 14:05:09 shows as 14:05:09 rather than
                // 02:05:09.
                qualelia.Utility.TBHelper.Update(tbTime, info.HPCiTime.ToString("HH:mm:ss"));
                qualelia.Utility.TBHelper.Update(tbIPAddr, info.IPAddress);
                qualelia.Utility.TBHelper.Update(tbPortNr, info.IPPortNr);

                qualelia.Utility.TBHelper.Update(tbSend, info.MessageDiag.SendCount);
                qualelia.Utility.TBHelper.Update(tbRecv, info.MessageDiag.RecvCount);
                qualelia.Utility.TBHelper.Update(tbSeq, info.MessageDiag.SeqErrors);
                qualelia.Utility.TBHelper.Update(tbWD, info.MessageDiag.WatchdogCount);
                qualelia.Utility.TBHelper.Update(tbWDResp, info.MessageDiag.WatchdogRespCount);
                qualelia.Utility.TBHelper.Update(tbDisc, info.MessageDiag.DiscCount);
                qualelia.Utility.TBHelper.Update(tbDiscResp, info.MessageDiag.DiscRespCount);
                qualelia.Utility.TBHelper.Update(tbReq, info.MessageDiag.ReqCount);
                qualelia.Utility.TBHelper.Update(tbReqResp, info.MessageDiag.ReqRespCount);

                UpdateDataInterfaces(info.DataInterfaces);
            }
            else
            {
                qualelia.Utility.TBHelper.Update(tbRes, "");
                qualelia.Utility.TBHelper.Update(tbT1, "");
                qualelia.Utility.TBHelper.Update(tbCpuLoad, "");
                qualelia.Utility.TBHelper.Update(tbAgLoad, "");
                qualelia.Utility.TBHelper.Update(tbAgVersion, "");
                qualelia.Utility.TBHelper.Update(tbNrReqSig, "");
                qualelia.Utility.TBHelper.Update(tbTime, "");

                qualelia.Utility.TBHelper.Update(tbIPAddr, "");
                qualelia.Utility.TBHelper.Update(tbPortNr, "");

                qualelia.Utility.TBHelper.Update(tbSend, "");
                qualelia.Utility.TBHelper.Update(tbRecv, "");
                qualelia.Utility.TBHelper.Update(tbSeq, "");
                qualelia.Utility.TBHelper.Update(tbWD, "");
                qualelia.Utility.TBHelper.Update(tbWDResp, "");
                qualelia.Utility.TBHelper.Update(tbDisc, "");
                qualelia.Utility.TBHelper.Update(tbDiscResp, "");
                qualelia.Utility.TBHelper.Update(tbReq, "");
                qualelia.Utility.TBHelper.Update(tbReqResp, "");

                UpdateDataInterfaces(null);
            }
        }
    }

    /// <summary>
    /// The position of this control's request in the shared command list. It stays 0 if AddCommands
    /// has not run.
    /// </summary>
    private int commandIndex;

    /// <summary>
    /// Adds the calls to start the API commands to the arraylist.
    /// </summary>
    /// <param name="commands">The array list.</param>
    public void AddCommands(ArrayList commands)
    {
        // Count is read before Add, so it equals the index the new request takes. The responses
        // array must keep the same order as this list.
        commandIndex = commands.Count;
        commands.Add(CreateRequest());
    }

    /// <summary>
    /// Updates the display from the responses in the array.
    /// </summary>
    /// <param name="responses">The array of responses.</param>
    public void UpdateFromResponses(object[] responses)
    {
        // If the response array is shorter than expected, nothing is updated and the display keeps
        // its previous values.
        if (commandIndex < responses.Length)
        {
            qualelia.XPAdvCpuInfo xpadvinfo = responses[commandIndex] as qualelia.XPAdvCpuInfo;
            UpdateCpuInfo(xpadvinfo?.CpuInfo);
            UpdateRack(xpadvinfo?.RackInfo);
        }
    }

    internal qualelia.Client.IoManager.XPAdv.XPAdvDataInterfaceItem[] dataInterfaces;

    /// <summary>
    /// Existing item objects are updated in place. The grid is rebound or refreshed only when an
    /// item is new or reports a change, which keeps repeated polls cheap.
    /// </summary>
    protected void UpdateDataInterfaces(qualelia.CHPCiFullCPUInfo.CHPCiCPUDataInterface[] infos)
    {
        if (infos == null || infos.Length == 0)
        {
            // The array is replaced only when it still holds items, so repeated empty replies do
            // not rebind the grid each time. Focus is cleared before and after binding so that no
            // row is left focused.
            if (dataInterfaces != null && dataInterfaces.Length > 0)
            {
                dataInterfaces = new XPAdvDataInterfaceItem[0];
                gridView1.FocusedRowHandle = int.MinValue;
                gridControl1.DataSource = dataInterfaces;
                gridView1.FocusedRowHandle = int.MinValue;
            }
            qualelia.Utility.TBHelper.Update(tbDataStatus, "0/0");
            qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, Color.Red);
            return;
        }
        // A change in count creates a fresh array of nulls. Every slot is then rebuilt, which sets
        // reload, and the new reference makes the grid rebind below.
        if (dataInterfaces == null || dataInterfaces.Length != infos.Length)
            dataInterfaces = new XPAdvDataInterfaceItem[infos.Length];

        int numberfound = 0;

        XPAdvDatabaseParser db = XPAdvDatabaseManager.Instance.Parser;
        bool reload = false;
        for (int i = 0; i < infos.Length; ++i)
        {
            var item = dataInterfaces[i];
            if (item == null)
            {
                item = new XPAdvDataInterfaceItem(infos[i]);
                dataInterfaces[i] = item;
                reload = true;
            }
            // A true result from Update is treated as needing a grid refresh. New items also go
            // through Update once after they are constructed.
            reload |= item.Update(infos[i], db);

            // An interface counts as found when its PCItf text is non-empty.
            if (item.PCItf.Length > 0)
                ++numberfound;
        }
        if (reload)
        {
            gridView1.FocusedRowHandle = int.MinValue;
            // The same array reference only needs a refresh. A replaced array, after a count
            // change or an earlier empty reply, must be bound as the new DataSource.
            if (gridControl1.DataSource == dataInterfaces)
                gridControl1.RefreshDataSource();
            else
                gridControl1.DataSource = dataInterfaces;

            gridView1.FocusedRowHandle = int.MinValue;
            gridView1.BestFitColumns();
        }
        // For example, 3 found out of 5 shows 3/5 on yellow, 5/5 shows lime and 0/5 shows red.
        qualelia.Utility.TBHelper.Update(tbDataStatus, numberfound.ToString() + '/' + dataInterfaces.Length.ToString());
        if (numberfound == dataInterfaces.Length)
            qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, Color.Lime);
        else if (numberfound > 0)
            qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, Color.Yellow);
        else
            qualelia.Utility.TBHelper.UpdateBackColor(tbDataStatus, Color.Red);
    }

    /// <summary>
    /// Created once in InitializeRack and kept for the control's lifetime. Only UpdateRack changes
    /// what it shows.
    /// </summary>
    XPAdvRackControl rackControl;

    private void InitializeRack()
    {
        rackControl = new XPAdvRackControl();

        // The control is centred once before it is added. The Resize handler keeps it centred
        // afterwards.
        OnRackTabResize(null, new EventArgs());

        tabRack.Controls.Add(rackControl);

        tabRack.Resize += OnRackTabResize;
    }

    private void OnRackTabResize(object sender, EventArgs e)
    {
        // Integer division centres the control. A tab 400 wide with a control 300 wide gives x =
        // 200 - 150 = 50. A tab smaller than the control gives a negative offset.
        rackControl.Location = new Point(tabRack.Width / 2 - rackControl.Width / 2, tabRack.Height / 2 - rackControl.Height / 2);
    }

    //rack to graphic
    private void UpdateRack(qualelia.CHPCiSlotInfo[] info)
    {
        // info can be null when no XPAdvCpuInfo reply was received; it is passed on unchanged.
        rackControl.UpdateSlots(info);
    }
}
