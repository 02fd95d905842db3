/// <summary>
/// Shows live diagnostics for IEC 61850 sampled-value connections in a read-only grid, one row per
/// connection. iomax stores the module and shows or hides the Duplicated and Skipped columns
/// depending on whether Shift is held. ionl registers one diagnose request and remembers its ID.
/// iomac accepts only results for that ID and either rebuilds the row wrappers or updates them in
/// place. Custom drawing numbers the rows and colours them by connection state. A double-click
/// reads a numeric ID from the trailing parentheses of the row name and passes the matching node to
/// iomjp.ape.iomcn. The reset button sends a counter-reset command.
/// </summary>
internal class Iec61850SVInterfaceControl : System.Windows.Forms.UserControl, iomid, iomih
{
    private System.Windows.Forms.Button btResetCounters;
    private DevExpress.XtraGrid.GridControl gridControl1;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView;
    private DevExpress.XtraGrid.Columns.GridColumn colName;
    private DevExpress.XtraGrid.Columns.GridColumn colUpdate;
    private DevExpress.XtraGrid.Columns.GridColumn colMsgCounter;
    private DevExpress.XtraGrid.Columns.GridColumn colDuplicated;
    private DevExpress.XtraGrid.Columns.GridColumn colSkipped;
    private DevExpress.XtraGrid.Columns.GridColumn colSrcMAC;
    private DevExpress.XtraGrid.Columns.GridColumn colMissing;
    private System.ComponentModel.IContainer components;
    private iocis ioModule;
    private int diagRequestId;
    private qualelia.Client.IoManager.IEC61850.Iec61850SVConnectionInfo[] connections;
    private System.Drawing.StringFormat indicatorFormat;

    public Iec61850SVInterfaceControl()
    {
        this.InitializeComponent();
        // Starts with an empty array so the grid binds to something and iomac can compare counts
        // on its first result.
        this.connections = new qualelia.Client.IoManager.IEC61850.Iec61850SVConnectionInfo[0];
        gridControl1.DataSource = this.connections;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Iec61850SVInterfaceControl));
        this.btResetCounters = new System.Windows.Forms.Button();
        this.gridControl1 = new DevExpress.XtraGrid.GridControl();
        this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSrcMAC = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colUpdate = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colMsgCounter = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colMissing = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colDuplicated = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colSkipped = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        ((System.ComponentModel.ISupportInitialize)this.gridControl1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.gridView).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.repositoryItemTextEdit1).BeginInit();
        this.SuspendLayout();
        // 
        // btResetCounters
        // 
        resources.ApplyResources(this.btResetCounters, "btResetCounters");
        this.btResetCounters.Name = "btResetCounters";
        this.btResetCounters.Click += new System.EventHandler(this.btResetCounters_Click);
        // 
        // gridControl1
        // 
        resources.ApplyResources(this.gridControl1, "gridControl1");
        this.gridControl1.MainView = this.gridView;
        this.gridControl1.Name = "gridControl1";
        this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
        this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
        // 
        // gridView
        // 
        this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colSrcMAC,
            this.colUpdate,
            this.colMsgCounter,
            this.colMissing,
            this.colDuplicated,
            this.colSkipped});
        this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        this.gridView.GridControl = this.gridControl1;
        this.gridView.IndicatorWidth = 28;
        this.gridView.Name = "gridView";
        this.gridView.OptionsBehavior.AutoPopulateColumns = false;
        this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
        this.gridView.OptionsBehavior.Editable = false;
        this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.gridView.OptionsCustomization.AllowColumnMoving = false;
        this.gridView.OptionsCustomization.AllowFilter = false;
        this.gridView.OptionsCustomization.AllowGroup = false;
        this.gridView.OptionsCustomization.AllowSort = false;
        this.gridView.OptionsMenu.EnableColumnMenu = false;
        this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
        this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridView.OptionsView.ShowGroupPanel = false;
        this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
        this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
        this.gridView.DoubleClick += new System.EventHandler(this.gridView_DoubleClick);
        // 
        // colName
        // 
        resources.ApplyResources(this.colName, "colName");
        this.colName.FieldName = "Name";
        this.colName.Name = "colName";
        // 
        // colSrcMAC
        // 
        resources.ApplyResources(this.colSrcMAC, "colSrcMAC");
        this.colSrcMAC.FieldName = "SrcMAC";
        this.colSrcMAC.Name = "colSrcMAC";
        // 
        // colUpdate
        // 
        resources.ApplyResources(this.colUpdate, "colUpdate");
        this.colUpdate.FieldName = "AvgUpdateTime";
        this.colUpdate.Name = "colUpdate";
        // 
        // colMsgCounter
        // 
        resources.ApplyResources(this.colMsgCounter, "colMsgCounter");
        this.colMsgCounter.FieldName = "MsgCounter";
        this.colMsgCounter.Name = "colMsgCounter";
        // 
        // colMissing
        // 
        resources.ApplyResources(this.colMissing, "colMissing");
        this.colMissing.FieldName = "Missing";
        this.colMissing.Name = "colMissing";
        // 
        // colDuplicated
        // 
        resources.ApplyResources(this.colDuplicated, "colDuplicated");
        this.colDuplicated.FieldName = "Duplicated";
        this.colDuplicated.Name = "colDuplicated";
        // 
        // colSkipped
        // 
        resources.ApplyResources(this.colSkipped, "colSkipped");
        this.colSkipped.FieldName = "Skipped";
        this.colSkipped.Name = "colSkipped";
        // 
        // repositoryItemTextEdit1
        // 
        resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
        this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.gridControl1);
        this.Controls.Add(this.btResetCounters);
        this.Name = "Iec61850SVInterfaceControl";
        ((System.ComponentModel.ISupportInitialize)this.gridControl1).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.gridView).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.repositoryItemTextEdit1).EndInit();
        this.ResumeLayout(false);

    }

    public void iomay()
    {
    }

    public void iomax(object data, object extra)
    {
        this.ioModule = data as iocis;
        // Whether Shift is held when iomax runs decides if the Duplicated and Skipped columns are
        // shown.
        bool shiftPressed = System.Windows.Forms.Control.ModifierKeys.HasFlag(System.Windows.Forms.Keys.Shift);
        // Visibility is touched only when it differs from the Shift state.
        if (this.colDuplicated.Visible != shiftPressed)
        {
            if (shiftPressed)
            {
                // A non-negative VisibleIndex makes a column visible. Indexes 5 and 6 place these
                // columns after the five default columns.
                this.colDuplicated.VisibleIndex = 5;
                this.colSkipped.VisibleIndex = 6;
            }
            else
            {
                this.colSkipped.Visible = false;
                this.colDuplicated.Visible = false;
            }
        }
    }

    public void ionl(qualelia.IDiagnoseProvider provider)
    {
        // Without a module or a provider, no request is registered.
        if (this.ioModule == null || provider == null)
        {
            return;
        }
        try
        {
            qualelia.DiagnoseRequest[] requests = new qualelia.DiagnoseRequest[1];
            requests[0] = new qualelia.DiagnoseRequest();
            requests[0].RequestType = qualelia.DiagnoseRequestType.DIAG_G_7_IEC61850SV;
            // The returned ID lets iomac ignore results for other requests. If SetRequests throws,
            // the error is swallowed and the previous ID is kept.
            this.diagRequestId = provider.SetRequests(requests, 250);
        }
        catch (System.Exception)
        {
        }
    }

    public void iomac(string source, int requestId, object[] results)
    {
        // Results for any other request ID are dropped.
        if (this.diagRequestId != requestId)
        {
            return;
        }
        // The first result must be a list of connection diagnostics; any other type is ignored.
        System.Collections.Generic.List<qualelia.IoConfiguration.CIec61850SVConnDiag> diagList = results[0] as System.Collections.Generic.List<qualelia.IoConfiguration.CIec61850SVConnDiag>;
        if (diagList == null)
        {
            return;
        }
        // A change in connection count rebuilds every wrapper and rebinds the grid. An unchanged
        // count updates the wrappers in place by position and only repaints. For example, going
        // from 3 to 4 entries rebuilds; 3 to 3 copies diagList[i] into wrapper i, matching rows by
        // index rather than by name.
        if (this.connections.Length != diagList.Count)
        {
            this.connections = new qualelia.Client.IoManager.IEC61850.Iec61850SVConnectionInfo[diagList.Count];
            for (int i = 0; i < this.connections.Length; i++)
            {
                this.connections[i] = new qualelia.Client.IoManager.IEC61850.Iec61850SVConnectionInfo(diagList[i]);
            }
            gridControl1.DataSource = this.connections;
            gridView.LayoutChanged();
        }
        else
        {
            for (int i = 0; i < this.connections.Length; i++)
            {
                this.connections[i].UpdateInfo(diagList[i]);
            }
            gridView.InvalidateRows();
        }
    }

    private void btResetCounters_Click(object sender, System.EventArgs e)
    {
        // The reset uses the provider from iomjp.ape.iomhb(false), not the one passed to ionl.
        // Failures are swallowed, and the new counts appear with the next result in iomac.
        qualelia.IDiagnoseProvider2 provider = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider2;
        if (provider == null)
        {
            return;
        }
        try
        {
            provider.DoCommand(qualelia.DiagCommandType.PDC_IEC61850SV_RESET_COUNTERS, null);
        }
        catch (System.Exception)
        {
        }
    }

    private void gridView_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
    {
        DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
        if (e.RowHandle == DevExpress.XtraGrid.GridControl.InvalidRowHandle || view == null)
        {
            return;
        }
        // Clears the default text and image so the painter draws only the indicator background.
        // The row number is drawn over it.
        e.Info.DisplayText = null;
        e.Info.ImageIndex = -1;
        e.Painter.DrawObject(e.Info);
        if (this.indicatorFormat == null)
        {
            // Created on first paint and reused. Far alignment right-aligns the number.
            this.indicatorFormat = new System.Drawing.StringFormat();
            this.indicatorFormat.Alignment = System.Drawing.StringAlignment.Far;
        }
        // Moves the text down 2 pixels and narrows it by 4, so the number sits clear of the right
        // edge.
        System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
        // Row handle 0 shows "1". Abs turns a negative handle such as -2 into 1 instead of a
        // negative number.
        e.Appearance.DrawString(e.Cache, System.Math.Abs(e.RowHandle + 1).ToString(), bounds, this.indicatorFormat);
        e.Handled = true;
    }

    private void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
    {
        DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
        if (view == null)
        {
            return;
        }
        qualelia.Client.IoManager.IEC61850.Iec61850SVConnectionInfo info = view.GetRow(e.RowHandle) as qualelia.Client.IoManager.IEC61850.Iec61850SVConnectionInfo;
        if (info == null)
        {
            return;
        }
        // The whole row is green while connected and red otherwise. Text is centred except in the
        // name column, which is left-aligned.
        e.Appearance.BackColor = info.Connected ? System.Drawing.Color.PaleGreen : System.Drawing.Color.Red;
        e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        if (e.Column == this.colName)
        {
            e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            e.DisplayText = info.Name;
        }
        else if (e.Column == this.colSrcMAC)
        {
            e.DisplayText = info.SrcMAC;
        }
        else if (e.Column == this.colMsgCounter)
        {
            e.DisplayText = info.MsgCounter.ToString();
        }
        else if (e.Column == this.colMissing)
        {
            e.DisplayText = info.Missing.ToString();
        }
        else if (e.Column == this.colUpdate)
        {
            e.DisplayText = info.AvgUpdateTime;
        }
        else if (e.Column == this.colDuplicated)
        {
            e.DisplayText = info.Duplicated.ToString();
        }
        else if (e.Column == this.colSkipped)
        {
            e.DisplayText = info.Skipped.ToString();
        }
    }

    void gridView_DoubleClick(object sender, System.EventArgs e)
    {
        // The cursor position is converted into grid coordinates to find the row under it. Clicks
        // outside a data row are ignored.
        System.Drawing.Point point = this.gridControl1.PointToClient(System.Windows.Forms.Cursor.Position);
        DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = this.gridView.CalcHitInfo(point);
        if (!hitInfo.IsValid || !hitInfo.InRow)
        {
            return;
        }
        qualelia.Client.IoManager.IEC61850.Iec61850SVConnectionInfo info = this.gridView.GetRow(hitInfo.RowHandle) as qualelia.Client.IoManager.IEC61850.Iec61850SVConnectionInfo;
        if (info == null)
        {
            return;
        }
        string name = info.Name;
        // The name must end with "(number)". For "SV1 (12)" the '(' is at 4, and Substring(5, 2)
        // gives "12". The last character is dropped without being checked.
        int start = name.LastIndexOf('(');
        // Requires at least two characters after '(': one digit and the closing character.
        if (start < 0 || start > name.Length - 3)
        {
            return;
        }
        int id = -1;
        if (!int.TryParse(name.Substring(start + 1, name.Length - start - 2), out id))
        {
            return;
        }
        // The parsed ID is looked up through the stored module. The lookup happens only when a
        // node is found, which assumes iomax has set the module.
        iocalv node = this.ioModule.ioca.ioca(id);
        if (node != null)
        {
            iomjp.ape.iomcn(node);
        }
    }
}

namespace qualelia.Client.IoManager.IEC61850
{
    /// <summary>
    /// Wraps one connection's diagnostics for grid binding. The MAC string and average update time
    /// are computed once per update, so painting does not redo them.
    /// </summary>
    class Iec61850SVConnectionInfo
    {
        qualelia.IoConfiguration.CIec61850SVConnDiag diag;
        string srcMAC;
        string avgUpdateTime;

        public Iec61850SVConnectionInfo(qualelia.IoConfiguration.CIec61850SVConnDiag diag) { UpdateInfo(diag); }

        public void UpdateInfo(qualelia.IoConfiguration.CIec61850SVConnDiag newDiag)
        {
            diag = newDiag;
            srcMAC = global::iocas.ioca(diag.SrcMac);
            // Divides the frame interval by the ASDU count, treating 0 as 1 to avoid dividing by
            // zero. For example, 1000 with NrAsdu 4 gives "250.0 μs".
            avgUpdateTime = FormatTime(diag.AvgTimeBetweenFrames / System.Math.Max(diag.NrAsdu, 1));
        }

        public bool Connected { get { return diag.Connected; } }
        public string Name { get { return diag.Name; } }
        public string SrcMAC { get { return srcMAC; } }
        public uint MsgCounter { get { return diag.Received; } }
        public uint Missing { get { return diag.Missing; } }
        public uint Duplicated { get { return diag.BufDuplicated; } }
        public uint Skipped { get { return diag.BufSkipped; } }
        public string AvgUpdateTime { get { return avgUpdateTime; } }

        private string FormatTime(float valInUs)
        {
            // One decimal place in the current culture, followed by the microsecond unit.
            return valInUs.ToString("f1") + " \u03bcs";
        }
    }
}
