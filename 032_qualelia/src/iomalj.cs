/*
 * Provides an editor and a live diagnostic view for one link object, spread over a configuration
 * tab, a counter tab and a hex memory tab. iomax copies the link into the controls and fills the
 * adapter list, and iomay writes the controls back into the link. ionl builds one polling request
 * that depends on the selected tab, registers it with the provider and keeps the returned id in
 * requestId. iomac then handles only results that carry that id. Counter results update the fixed
 * rows of counterRows, which the grid groups by their Type.
 */
using System;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls;
using System.Net.NetworkInformation;

public class iomalj : UserControl, iomih, iomid, iomii
{
    /// <summary>
    /// Creates the hex viewer in code and hooks its view-change and write events, then seeds the
    /// counter rows the grid is bound to.
    /// </summary>
    public iomalj()
    {

        // This call is required by the Windows Form Designer
        InitializeComponent();

        memoryView = new HexViewer();
        memoryView.Location = new System.Drawing.Point(0, 3);
        // Placed at y 3 and made 6 pixels shorter than the tab, which leaves a 3 pixel margin
        // above and below; tabHex_Resize keeps this and centres the viewer horizontally.
        memoryView.Height = tabHex.Height - 6;
        memoryView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        memoryView.ViewChanged += memoryView_RefreshRequested;
        memoryView.WriteData += WriteMemory;
        tabHex.Controls.Add(memoryView);
        tabHex.Resize += tabHex_Resize;

        tabCfg.ImageIndex = 13; // Settings
        tabDiag.ImageIndex = 248; // Diagnostics
        tabHex.ImageIndex = 56;

        tabControl.ImageList = SignalTreeImageList.List;
        TabControlStyle.Style(tabControl);

        counterRows = new List<DGM200ECounterRow>();
        diagGridControl.DataSource = counterRows;
        // Types 0, 1 and 2 become the grid groups. The eleven rows must stay in this order,
        // because UpdateCounters writes them by index 0 to 10.
        counterRows.Add(new DGM200ECounterRow(iomf.ioma("OK"), 0));
        counterRows.Add(new DGM200ECounterRow(iomf.ioma("Dropped"), 0));
        counterRows.Add(new DGM200ECounterRow(iomf.ioma("OK"), 1));
        counterRows.Add(new DGM200ECounterRow(iomf.ioma("Dropped"), 1));
        counterRows.Add(new DGM200ECounterRow("DATA", 2));
        counterRows.Add(new DGM200ECounterRow("CONFIG", 2));
        counterRows.Add(new DGM200ECounterRow("SYNC", 2));
        counterRows.Add(new DGM200ECounterRow("ECHO", 2));
        counterRows.Add(new DGM200ECounterRow(iomf.ioma("ChecksumError"), 2));
        counterRows.Add(new DGM200ECounterRow(iomf.ioma("TypeMismatch"), 2));
        counterRows.Add(new DGM200ECounterRow(iomf.ioma("InvalidFrameType"), 2));
        // Group captions, indexed by the position of a group row as computed in
        // diagGridView_CustomColumnDisplayText.
        groupNames = new string[4];
        groupNames[0] = iomf.ioma("SentFrames");
        groupNames[1] = iomf.ioma("ReceivedFrames");
        groupNames[2] = iomf.ioma("DGM200EFrames");
        groupNames[3] = iomf.ioma("DGM200EDataFrames");
        diagGridView.RefreshData();
    }

    List<DGM200ECounterRow> counterRows;
    NetworkConfiguration networkConfig;
    /// <summary>
    /// Id returned by the last SetRequests call. It is -1 while no request is active, so no
    /// incoming result matches it.
    /// </summary>
    int requestId = -1;
    /// <summary>
    /// Single request reused for each poll; memoryView_RefreshRequested edits its offset and size
    /// in place.
    /// </summary>
    DiagnoseRequest[] requests = new DiagnoseRequest[1];
    iocbv link;
    protected HexViewer memoryView;
    /// <summary>
    /// True until a diagnostics result for an active link arrives; while it is set, the value
    /// column shows '?'.
    /// </summary>
    bool countersUnknown = true;

    const ushort TypeSent = 0;
    const ushort TypeReceived = 1;
    const ushort TypeFrames = 2;
    const ushort TypeDataFrames = 3;
    string[] groupNames;
    /// <summary>
    /// Set during iomax so that filling ckActive does not run the write-back in
    /// ckActive_CheckedChanged.
    /// </summary>
    bool loading = false;

    static readonly int memoryViewLength = iocbqt.ioccc;

    #region " Event handling "

    /// <summary>
    /// Centres the viewer: a 500 pixel tab and a 400 pixel viewer give x = 50.
    /// </summary>
    private void tabHex_Resize(object sender, EventArgs e)
    {
        if (memoryView is null) return;
        memoryView.Location = new System.Drawing.Point((tabHex.Width - memoryView.Width) / 2, 3);
        memoryView.Height = tabHex.Height - 6;
    }

    /// <summary>
    /// Request diagnostic information
    /// </summary>
    public void ionl(IDiagnoseProvider provider)
    {
        // Does nothing until iomax has set a link. The configuration tab needs no data, so its
        // polling is cleared and no new request id is taken.
        if (link is null || provider is null) return;
        try {
            if (tabControl.SelectedTab as object == tabCfg) {
                provider.ClearRequests();
                return;
            }
            else if (tabControl.SelectedTab as object == tabDiag) {
                // Link info is fetched at once through DoCommandEx. If the provider is not an
                // IDiagnoseProvider3 or returns no info, all three fields show '?'.
                DGM200ELinkInfo info = (provider as IDiagnoseProvider3)?.DoCommandEx(DiagCommandType.DGM200EGetLinkInfo, ((iocarf)link).ioca.LinkNr) as DGM200ELinkInfo;
                if (info is null) {
                    tbStatus.Text = "?";
                    tbName.Text = "?";
                    tbNdis.Text = "?";
                }
                else {
                    tbStatus.Text = info.Active ? iomf.ioma("Active") : iomf.ioma("Inactive");
                    tbName.Text = info.Name;
                    tbNdis.Text = info.NdisName;
                }
                // The counter box is enabled only for an active link.
                if (info is not null && info.Active) {
                    gbCounters.Enabled = true;
                    TBHelper.UpdateBackColor(tbStatus, Color.LimeGreen);
                }
                else {
                    gbCounters.Enabled = false;
                    TBHelper.UpdateBackColor(tbStatus, Color.Gainsboro);
                }
                // Offset and size 0 ask for the counter set; btReset_Click sends the same request
                // type with offset 1.
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.GetLinkDiag;
                requests[0].Id = ((iocarf)link).ioca.LinkNr;
                requests[0].Offset = 0;
                requests[0].Size = 0;
            }
            else if (tabControl.SelectedTab as object == tabHex) {
                int remote = (int)((iocarf)link).ioca;
                // The viewer is blanked, then filled from a direct read of the visible range; a
                // null read leaves it with null data.
                memoryView.SetData(null as byte[], memoryView.FirstVisibleAddress, memoryViewLength);
                byte[] m = provider.ReadMemory(remote, memoryView.FirstVisibleAddress, memoryView.VisibleByteCount);
                if (m is not null) {
                    memoryView.SetData(m, memoryView.FirstVisibleAddress, memoryViewLength);
                }
                else {
                    memoryView.SetData(m);
                }

                // The polled request covers the same visible window, so later results handled in
                // iomac refresh it.
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.Memory;
                requests[0].Id = remote;
                requests[0].Offset = memoryView.FirstVisibleAddress;
                requests[0].Size = memoryView.VisibleByteCount;
            }
            // Each poll replaces the previous request set, and the returned id filters results in
            // iomac. An exception from the provider is caught, which leaves requestId unchanged.
            requestId = provider.SetRequests(requests, 250);
        }
        catch (Exception) {
        }
    }

    /// <summary>
    /// Receives polled results. Results with an older id, such as those from before a tab change,
    /// are dropped. data[0] is read according to the tab that is selected now.
    /// </summary>
    public void iomac(string source, int id, object[] data)
    {
        if (id != requestId) return;

        if (tabControl.SelectedTab as object == tabCfg) {

        }
        else if (tabControl.SelectedTab as object == tabDiag) {
            // text fields for diag controls
            qualelia.Driver.DGM200ELinkDiag d = data[0] as qualelia.Driver.DGM200ELinkDiag;

            // The grid is redrawn only when a counter value or the known/unknown state has
            // changed.
            if (UpdateCounters(d)) {
                diagGridView.InvalidateRows();
            }
        }
        else if (tabControl.SelectedTab as object == tabHex) {
            byte[] bytes = data[0] as byte[];
            // Ignored when the hex tab is hidden or the payload is not a byte array.
            if (bytes is not null && tabHex.Visible) {
                memoryView.UpdateData(bytes, 0, bytes.Length, 0);
            }
        }
    }

    /// <summary>
    /// Writes the controls back into the link. Without a loaded network configuration the adapter
    /// name is left as it was; with no adapter selected it is cleared.
    /// </summary>
    public void iomay()
    {
        if (link is null) return;

        link.iocf = ckActive.Checked;
        link.iocc = (int)nudPortNo.Value;
        if (networkConfig is null) return;
        NetworkAdapter adapter = cbItf.SelectedItem as NetworkAdapter;
        if (adapter is null) {
            link.ioca = "";
            return;
        }
        // Internal name pattern "\Device\TCPIP_{GUID}"
        link.ioca = "\\Device\\" + adapter.Id;
    }

    /// <summary>
    /// Loads the link into the controls while loading is set. The adapter id is the link name minus
    /// the \Device\ prefix that iomay adds; any other name gives an empty id.
    /// </summary>
    public void iomax(object data, object owner)
    {
        LoadNetworkConfiguration();

        link = data as iocbv;

        loading = true;
        ckActive.Checked = link.iocf;
        // Clamped to the control's range, so with the designer maximum of 19 a stored 25 shows as
        // 19.
        nudPortNo.Value = Math.Min(Math.Max(nudPortNo.Minimum, link.iocc), nudPortNo.Maximum);
        // get name
        string adapterId = link.ioca.StartsWith("\\Device\\") ? link.ioca.Substring("\\Device\\".Length) : "";

        if (networkConfig is null)
            LoadNetworkConfiguration();

        cbItf.Items.Clear();
        // Loopback adapters are not listed. The first adapter whose id matches is selected,
        // otherwise the first entry; with an empty list nothing is selected.
        if (networkConfig?.Adapters is not null) {
            int selected = -1;
            for (int i = 0; i < networkConfig.Adapters.Length; i++) {
                NetworkAdapter itf = networkConfig.Adapters[i];
                if (itf.ItfType != NetworkInterfaceType.Loopback) {
                    cbItf.Items.Add(itf);
                    if (selected == -1 && itf.Id == adapterId)
                        selected = cbItf.Items.Count - 1;
                }
            }
            if (selected == -1)
                selected = 0;
            if (selected < cbItf.Items.Count)
                cbItf.SelectedIndex = selected;
        }

        loading = false;
    }

    /// <summary>
    /// Setting Checked raises CheckedChanged when the value flips, so the toggle also reaches the
    /// link through ckActive_CheckedChanged.
    /// </summary>
    public void iombb()
    {
        ckActive.Checked = !ckActive.Checked;
    }

    /// <summary>
    /// Leaves networkConfig non-null in every case. It falls back to an empty configuration when no
    /// IDiagnoseProvider3 is available or the command returns something else.
    /// </summary>
    void LoadNetworkConfiguration()
    {
        using (new WaitCursor()) {
            // get nic list
            var conf = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
            if (conf is null) {
                networkConfig = new NetworkConfiguration();
                return;
            }

            networkConfig = conf.DoCommandEx(DiagCommandType.DGM200ELinkGetNics, null) as NetworkConfiguration;

            if (networkConfig is null) {
                networkConfig = new NetworkConfiguration();
            }
        }
    }

    /// <summary>
    /// Sends the reset directly with DoCommandEx rather than through the polling set; the cleared
    /// counters arrive with the next polled result.
    /// </summary>
    private void btReset_Click(object sender, EventArgs e)
    {
        IDiagnoseProvider3 d = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
        if (d is null) return;

        DiagnoseRequest req = new DiagnoseRequest();
        req.RequestType = DiagnoseRequestType.GetLinkDiag;
        req.Id = ((iocarf)link).ioca.LinkNr;
        req.Offset = 1; // reset
        req.Size = 0;
        d.DoCommandEx(DiagCommandType.DiagnoseRequest, req);
    }
    /// <summary>
    /// Runs on the viewer's ViewChanged event. It reads the new window at once, then moves the
    /// polled request to that window.
    /// </summary>
    private void memoryView_RefreshRequested(object sender, EventArgs e)
    {
        IDiagnoseProvider d = iomjp.ape.iomhb(false);
        if (d is not null && requests is not null && requests[0] is not null) {
            // Cleared first so that results for the old window are ignored until the new id is
            // stored.
            requestId = -1;
            byte[] m = d.ReadMemory(requests[0].Id, memoryView.FirstVisibleAddress, memoryView.VisibleByteCount);
            if (m is not null) {
                memoryView.ReplaceData(m, 0, m.Length, 0, memoryView.FirstVisibleAddress);
            }
            requests[0].Offset = memoryView.FirstVisibleAddress;
            requests[0].Size = memoryView.VisibleByteCount;
            requestId = d.SetRequests(requests, 250);
        }
    }
    /// <summary>
    /// Handler for the viewer's WriteData event; null or empty data is not sent.
    /// </summary>
    private void WriteMemory(int offset, byte[] data)
    {
        IDiagnoseProvider d = iomjp.ape.iomhb(false);
        if (d is not null && data is not null && data.Length > 0) {
            int remote = (int)((iocarf)link).ioca;
            d.WriteMemory(remote, offset, data);
        }
    }

    /// <summary>
    /// Copies the driver counters into the fixed rows by index and returns whether the grid needs
    /// redrawing.
    /// </summary>
    bool UpdateCounters(qualelia.Driver.DGM200ELinkDiag diag)
    {
        // For a missing or inactive link, only the switch into the unknown state reports a change,
        // so repeated inactive results do not redraw the grid.
        if (diag is null || !diag.IsActive) {
            TBHelper.Update(tbStatus, diag is null ? "?" : iomf.ioma("Inactive"));
            TBHelper.UpdateBackColor(tbStatus, Color.Gainsboro);
            if (!countersUnknown) {
                countersUnknown = true;
                return true;
            }
            else
                return false;
        }
        // An active link whose adapter is not open is shown in red.
        if (diag.IsOpen) {
            TBHelper.Update(tbStatus, iomf.ioma("OK"));
            TBHelper.UpdateBackColor(tbStatus, Color.LimeGreen);
        }
        else {
            TBHelper.Update(tbStatus, iomf.ioma("NDISAdapterNotOpen"));
            TBHelper.UpdateBackColor(tbStatus, Color.Red);
        }

        countersUnknown = false;
        bool ret = false;
        // Indices follow the order the rows were added in the constructor: 0–1 sent, 2–3 received,
        // 4–10 frame counters.
        if (counterRows[0].Value != diag.SndOK) { counterRows[0].Value = diag.SndOK; ret = true; }
        if (counterRows[1].Value != diag.SndDropped) { counterRows[1].Value = diag.SndDropped; ret = true; }
        if (counterRows[2].Value != diag.RecOK) { counterRows[2].Value = diag.RecOK; ret = true; }
        if (counterRows[3].Value != diag.RecDropped) { counterRows[3].Value = diag.RecDropped; ret = true; }
        if (counterRows[4].Value != diag.RecData) { counterRows[4].Value = diag.RecData; ret = true; }
        if (counterRows[5].Value != diag.RecConfig) { counterRows[5].Value = diag.RecConfig; ret = true; }
        if (counterRows[6].Value != diag.RecSync) { counterRows[6].Value = diag.RecSync; ret = true; }
        if (counterRows[7].Value != diag.RecEcho) { counterRows[7].Value = diag.RecEcho; ret = true; }
        if (counterRows[8].Value != diag.ChecksumError) { counterRows[8].Value = diag.ChecksumError; ret = true; }
        if (counterRows[9].Value != diag.TypeMismatch) { counterRows[9].Value = diag.TypeMismatch; ret = true; }
        if (counterRows[10].Value != diag.InvalidFrameType) { counterRows[10].Value = diag.InvalidFrameType; ret = true; }
        return ret;
    }



    /// <summary>
    /// Formats the value column itself, showing '?' while countersUnknown is set, and paints every
    /// data row grey.
    /// </summary>
    private void diagGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        GridView view = sender as GridView;
        int rowHandle = e.RowHandle;
        if (view.IsDataRow(rowHandle)) {
            // The grid groups and sorts the rows, so the row handle is mapped back to the index in
            // counterRows before the value is read.
            rowHandle = view.GetDataSourceRowIndex(rowHandle);
            ulong value = counterRows[rowHandle].Value;
            if (e.Column == colValue) {
                if (countersUnknown) {
                    e.DisplayText = "?";
                }
                else {
                    e.DisplayText = value.ToString();
                }
            }
            e.Appearance.BackColor = Color.Gainsboro;
        }
    }


    /// <summary>
    /// Replaces the colType caption of a group row with a name from groupNames.
    /// </summary>
    private void diagGridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
    {
        if (e.Column == colType && e.Column.GroupIndex >= 0 && e.IsForGroupRow) {
            int groupIndex = e.GroupRowHandle;
            // Group row handles are negative and start at -1, so -1 maps to index 0, -2 to 1 and
            // -3 to 2. With the ascending sort on Type, these are types 0, 1 and 2.
            groupIndex = Math.Abs(groupIndex) - 1;
            e.DisplayText = groupNames[groupIndex];
        }
    }


    /// <summary>
    /// Skipped while iomax is loading, so that filling the controls does not write back or restart
    /// the link.
    /// </summary>
    private void ckActive_CheckedChanged(object sender, EventArgs e)
    {
        if (loading)
            return;
        if (link is not null) {
            link.iocf = ckActive.Checked;
            // assume that we always have to restart
            iomjp.ape.iomci(link, false);
        }
    }

    /// <summary>
    /// Re-issues the polling request so that it fits the newly selected tab.
    /// </summary>
    private void tabControl_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
    {
        ionl(iomjp.ape.iomhb(false));
    }

    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer components;
    private Crownwood.DotNetMagic.Controls.TabControl tabControl;
    private Crownwood.DotNetMagic.Controls.TabPage tabDiag;
    private System.Windows.Forms.GroupBox gbLink;
    private System.Windows.Forms.TextBox tbName;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox tbStatus;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox tbNdis;
    private System.Windows.Forms.GroupBox gbCounters;
    private System.Windows.Forms.Button btReset;
    private Crownwood.DotNetMagic.Controls.TabPage tabHex;
    protected DevExpress.XtraGrid.GridControl diagGridControl;
    /// <summary>
    /// Grouped by colType (GroupCount 1, ascending sort), which produces the group rows whose
    /// captions come from groupNames.
    /// </summary>
    protected DevExpress.XtraGrid.Views.Grid.GridView diagGridView;
    protected DevExpress.XtraGrid.Columns.GridColumn colName;
    protected DevExpress.XtraGrid.Columns.GridColumn colValue;
    protected DevExpress.XtraGrid.Columns.GridColumn colType;
    private Crownwood.DotNetMagic.Controls.TabPage tabCfg;
    private System.Windows.Forms.ComboBox cbItf;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.CheckBox ckActive;
    private System.Windows.Forms.Label label4;
    /// <summary>
    /// The designer maximum is 19; iomax clamps stored values into this range.
    /// </summary>
    private System.Windows.Forms.NumericUpDown nudPortNo;

    // NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.  
    // Do not modify it using the code editor.
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomalj));
        this.tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
        this.tabCfg = new Crownwood.DotNetMagic.Controls.TabPage();
        this.cbItf = new System.Windows.Forms.ComboBox();
        this.label3 = new System.Windows.Forms.Label();
        this.ckActive = new System.Windows.Forms.CheckBox();
        this.tabDiag = new Crownwood.DotNetMagic.Controls.TabPage();
        this.gbCounters = new System.Windows.Forms.GroupBox();
        this.diagGridControl = new DevExpress.XtraGrid.GridControl();
        this.diagGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
        this.btReset = new System.Windows.Forms.Button();
        this.gbLink = new System.Windows.Forms.GroupBox();
        this.tbName = new System.Windows.Forms.TextBox();
        this.label1 = new System.Windows.Forms.Label();
        this.tbStatus = new System.Windows.Forms.TextBox();
        this.label6 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.tbNdis = new System.Windows.Forms.TextBox();
        this.tabHex = new Crownwood.DotNetMagic.Controls.TabPage();
        this.nudPortNo = new System.Windows.Forms.NumericUpDown();
        this.label4 = new System.Windows.Forms.Label();
        this.tabControl.SuspendLayout();
        this.tabCfg.SuspendLayout();
        this.tabDiag.SuspendLayout();
        this.gbCounters.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.diagGridControl)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.diagGridView)).BeginInit();
        this.gbLink.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nudPortNo)).BeginInit();
        this.SuspendLayout();
        // 
        // tabControl
        // 
        resources.ApplyResources(this.tabControl, "tabControl");
        this.tabControl.MediaPlayerDockSides = false;
        this.tabControl.Name = "tabControl";
        this.tabControl.OfficeDockSides = false;
        this.tabControl.PositionTop = true;
        this.tabControl.SelectedIndex = 0;
        this.tabControl.ShowDropSelect = false;
        this.tabControl.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabCfg,
            this.tabDiag,
            this.tabHex});
        this.tabControl.TextTips = true;
        this.tabControl.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl_SelectionChanged);
        // 
        // tabCfg
        // 
        this.tabCfg.Controls.Add(this.label4);
        this.tabCfg.Controls.Add(this.nudPortNo);
        this.tabCfg.Controls.Add(this.cbItf);
        this.tabCfg.Controls.Add(this.label3);
        this.tabCfg.Controls.Add(this.ckActive);
        this.tabCfg.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabCfg.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabCfg.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabCfg, "tabCfg");
        this.tabCfg.Name = "tabCfg";
        this.tabCfg.SelectBackColor = System.Drawing.Color.Empty;
        this.tabCfg.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabCfg.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // cbItf
        // 
        this.cbItf.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.cbItf, "cbItf");
        this.cbItf.Name = "cbItf";
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // ckActive
        // 
        resources.ApplyResources(this.ckActive, "ckActive");
        this.ckActive.Name = "ckActive";
        this.ckActive.CheckedChanged += new System.EventHandler(this.ckActive_CheckedChanged);
        // 
        // tabDiag
        // 
        this.tabDiag.Controls.Add(this.gbCounters);
        this.tabDiag.Controls.Add(this.gbLink);
        this.tabDiag.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabDiag.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabDiag.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabDiag, "tabDiag");
        this.tabDiag.Name = "tabDiag";
        this.tabDiag.SelectBackColor = System.Drawing.Color.Empty;
        this.tabDiag.Selected = false;
        this.tabDiag.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabDiag.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // gbCounters
        // 
        this.gbCounters.Controls.Add(this.diagGridControl);
        this.gbCounters.Controls.Add(this.btReset);
        resources.ApplyResources(this.gbCounters, "gbCounters");
        this.gbCounters.Name = "gbCounters";
        this.gbCounters.TabStop = false;
        // 
        // diagGridControl
        // 
        resources.ApplyResources(this.diagGridControl, "diagGridControl");
        this.diagGridControl.MainView = this.diagGridView;
        this.diagGridControl.Name = "diagGridControl";
        this.diagGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.diagGridView});
        // 
        // diagGridView
        // 
        this.diagGridView.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("diagGridView.Appearance.Row.BackColor")));
        this.diagGridView.Appearance.Row.Options.UseBackColor = true;
        this.diagGridView.Appearance.Row.Options.UseTextOptions = true;
        this.diagGridView.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        this.diagGridView.ColumnPanelRowHeight = 40;
        this.diagGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colValue,
            this.colType});
        this.diagGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        this.diagGridView.GridControl = this.diagGridControl;
        this.diagGridView.GroupCount = 1;
        resources.ApplyResources(this.diagGridView, "diagGridView");
        this.diagGridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
        this.diagGridView.IndicatorWidth = 24;
        this.diagGridView.Name = "diagGridView";
        this.diagGridView.OptionsBehavior.AutoExpandAllGroups = true;
        this.diagGridView.OptionsBehavior.AutoPopulateColumns = false;
        this.diagGridView.OptionsBehavior.AutoSelectAllInEditor = false;
        this.diagGridView.OptionsBehavior.AutoUpdateTotalSummary = false;
        this.diagGridView.OptionsBehavior.Editable = false;
        this.diagGridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.diagGridView.OptionsCustomization.AllowColumnMoving = false;
        this.diagGridView.OptionsCustomization.AllowFilter = false;
        this.diagGridView.OptionsCustomization.AllowSort = false;
        this.diagGridView.OptionsDetail.AllowZoomDetail = false;
        this.diagGridView.OptionsDetail.EnableMasterViewMode = false;
        this.diagGridView.OptionsMenu.EnableColumnMenu = false;
        this.diagGridView.OptionsMenu.EnableFooterMenu = false;
        this.diagGridView.OptionsMenu.EnableGroupPanelMenu = false;
        this.diagGridView.OptionsNavigation.AutoMoveRowFocus = false;
        this.diagGridView.OptionsNavigation.UseTabKey = false;
        this.diagGridView.OptionsPrint.AutoWidth = false;
        this.diagGridView.OptionsPrint.ExpandAllGroups = false;
        this.diagGridView.OptionsPrint.PrintFooter = false;
        this.diagGridView.OptionsPrint.PrintGroupFooter = false;
        this.diagGridView.OptionsPrint.PrintHeader = false;
        this.diagGridView.OptionsPrint.PrintHorzLines = false;
        this.diagGridView.OptionsPrint.PrintVertLines = false;
        this.diagGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.diagGridView.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.diagGridView.OptionsSelection.EnableAppearanceHideSelection = false;
        this.diagGridView.OptionsView.ShowColumnHeaders = false;
        this.diagGridView.OptionsView.ShowDetailButtons = false;
        this.diagGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.diagGridView.OptionsView.ShowGroupPanel = false;
        this.diagGridView.OptionsView.ShowIndicator = false;
        this.diagGridView.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
        this.diagGridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colType, DevExpress.Data.ColumnSortOrder.Ascending)});
        this.diagGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.diagGridView_CustomDrawCell);
        this.diagGridView.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.diagGridView_CustomColumnDisplayText);
        // 
        // colName
        // 
        resources.ApplyResources(this.colName, "colName");
        this.colName.FieldName = "Name";
        this.colName.Name = "colName";
        this.colName.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // colValue
        // 
        resources.ApplyResources(this.colValue, "colValue");
        this.colValue.FieldName = "Value";
        this.colValue.Name = "colValue";
        this.colValue.OptionsColumn.FixedWidth = true;
        this.colValue.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // colType
        // 
        this.colType.FieldName = "Type";
        this.colType.Name = "colType";
        this.colType.OptionsColumn.AllowEdit = false;
        this.colType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
        resources.ApplyResources(this.colType, "colType");
        // 
        // btReset
        // 
        resources.ApplyResources(this.btReset, "btReset");
        this.btReset.Name = "btReset";
        this.btReset.Click += new System.EventHandler(this.btReset_Click);
        // 
        // gbLink
        // 
        this.gbLink.Controls.Add(this.tbName);
        this.gbLink.Controls.Add(this.label1);
        this.gbLink.Controls.Add(this.tbStatus);
        this.gbLink.Controls.Add(this.label6);
        this.gbLink.Controls.Add(this.label2);
        this.gbLink.Controls.Add(this.tbNdis);
        resources.ApplyResources(this.gbLink, "gbLink");
        this.gbLink.Name = "gbLink";
        this.gbLink.TabStop = false;
        // 
        // tbName
        // 
        resources.ApplyResources(this.tbName, "tbName");
        this.tbName.Name = "tbName";
        this.tbName.ReadOnly = true;
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // tbStatus
        // 
        resources.ApplyResources(this.tbStatus, "tbStatus");
        this.tbStatus.Name = "tbStatus";
        this.tbStatus.ReadOnly = true;
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // tbNdis
        // 
        resources.ApplyResources(this.tbNdis, "tbNdis");
        this.tbNdis.Name = "tbNdis";
        this.tbNdis.ReadOnly = true;
        // 
        // tabHex
        // 
        this.tabHex.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabHex.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabHex.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabHex, "tabHex");
        this.tabHex.Name = "tabHex";
        this.tabHex.SelectBackColor = System.Drawing.Color.Empty;
        this.tabHex.Selected = false;
        this.tabHex.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabHex.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // nudPortNo
        // 
        resources.ApplyResources(this.nudPortNo, "nudPortNo");
        this.nudPortNo.Maximum = new decimal(new int[] {
            19,
            0,
            0,
            0});
        this.nudPortNo.Name = "nudPortNo";
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // DGM200EInterfaceLinkControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tabControl);
        this.Name = "DGM200EInterfaceLinkControl";
        this.tabControl.ResumeLayout(false);
        this.tabCfg.ResumeLayout(false);
        this.tabCfg.PerformLayout();
        this.tabDiag.ResumeLayout(false);
        this.gbCounters.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.diagGridControl)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.diagGridView)).EndInit();
        this.gbLink.ResumeLayout(false);
        this.gbLink.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.nudPortNo)).EndInit();
        this.ResumeLayout(false);
    }
}
