/*
 * Shows a fixed grid of 16 LandScan connection rows with colour-coded status and timing values,
 * and two checkboxes bound to a settings object. The constructor binds the grid to 16
 * LandScanConnectionInfo rows. iomax loads the settings into the checkboxes and iomay writes them
 * back, so iomax must run before iomay. ionl registers one LandscanConnDiag request with the
 * diagnose provider and keeps the returned ID. iomac accepts only results carrying that ID,
 * updates the same row objects in place and repaints. The custom-draw handlers then colour and
 * format each cell, and the reset button sends a counter-reset command.
 */
using System;
using DevExpress.XtraGrid.Views.Grid;

internal class iomabk : System.Windows.Forms.UserControl, iomid, iomih
{
    #region Windows Form Designer generated code
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private DevExpress.XtraGrid.GridControl gridControl;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView;
    private DevExpress.XtraGrid.Columns.GridColumn colName;
    private DevExpress.XtraGrid.Columns.GridColumn colError;
    private DevExpress.XtraGrid.Columns.GridColumn colAct;
    private DevExpress.XtraGrid.Columns.GridColumn colMin;
    private DevExpress.XtraGrid.Columns.GridColumn colMax;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
    private System.Windows.Forms.Button btResetCounters;
    private DevExpress.XtraGrid.Columns.GridColumn colAvg;
    private System.Windows.Forms.CheckBox ckClear;
    private System.Windows.Forms.CheckBox ckAllowInaccessible;
    private DevExpress.XtraGrid.Columns.GridColumn collAddress;
    private DevExpress.XtraGrid.Columns.GridColumn colMode;
    protected DevExpress.Utils.ToolTipController toolTipController1;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }


    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomabk));
        this.gridControl = new DevExpress.XtraGrid.GridControl();
        this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.collAddress = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colError = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colMode = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colAct = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colAvg = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colMin = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colMax = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
        this.btResetCounters = new System.Windows.Forms.Button();
        this.ckClear = new System.Windows.Forms.CheckBox();
        this.ckAllowInaccessible = new System.Windows.Forms.CheckBox();
        ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
        this.SuspendLayout();
        // 
        // gridControl
        // 
        resources.ApplyResources(this.gridControl, "gridControl1");
        // 
        // gridControl.EmbeddedNavigator
        // 
        this.gridControl.EmbeddedNavigator.Name = qualelia.Client.IOManagerResources.iombbs;
        this.gridControl.MainView = this.gridView;
        this.gridControl.Name = "gridControl1";
        this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
        this.gridControl.ToolTipController = this.toolTipController1;
        this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
        // 
        // gridView
        // 
        this.gridView.ColumnPanelRowHeight = 40;
        this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.collAddress,
            this.colError,
            this.colMode,
            this.colAct,
            this.colAvg,
            this.colMin,
            this.colMax});
        this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        this.gridView.GridControl = this.gridControl;
        this.gridView.IndicatorWidth = 28;
        this.gridView.Name = "gridView1";
        this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
        this.gridView.OptionsBehavior.Editable = false;
        this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.gridView.OptionsCustomization.AllowColumnMoving = false;
        this.gridView.OptionsCustomization.AllowFilter = false;
        this.gridView.OptionsCustomization.AllowGroup = false;
        this.gridView.OptionsCustomization.AllowSort = false;
        this.gridView.OptionsMenu.EnableColumnMenu = false;
        this.gridView.OptionsMenu.EnableFooterMenu = false;
        this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
        this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
        this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridView.OptionsView.ShowGroupPanel = false;
        this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
        this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
        // 
        // colName
        // 
        resources.ApplyResources(this.colName, "colName");
        this.colName.FieldName = "Name";
        this.colName.Name = "colName";
        // 
        // collAddress
        // 
        resources.ApplyResources(this.collAddress, "collAddress");
        this.collAddress.FieldName = "Address";
        this.collAddress.Name = "collAddress";
        // 
        // colError
        // 
        this.colError.AppearanceCell.Options.UseTextOptions = true;
        this.colError.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colError, "colError");
        this.colError.FieldName = "Errors";
        this.colError.Name = "colError";
        // 
        // colMode
        // 
        resources.ApplyResources(this.colMode, "colMode");
        this.colMode.FieldName = "Mode";
        this.colMode.Name = "colMode";
        // 
        // colAct
        // 
        this.colAct.AppearanceCell.Options.UseTextOptions = true;
        this.colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colAct, "colAct");
        this.colAct.FieldName = "ActUpdateTime";
        this.colAct.Name = "colAct";
        // 
        // colAvg
        // 
        this.colAvg.AppearanceCell.Options.UseTextOptions = true;
        this.colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colAvg, "colAvg");
        this.colAvg.FieldName = "AvgUpdateTime";
        this.colAvg.Name = "colAvg";
        // 
        // colMin
        // 
        this.colMin.AppearanceCell.Options.UseTextOptions = true;
        this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colMin, "colMin");
        this.colMin.FieldName = "MinUpdateTime";
        this.colMin.Name = "colMin";
        // 
        // colMax
        // 
        this.colMax.AppearanceCell.Options.UseTextOptions = true;
        this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colMax, "colMax");
        this.colMax.FieldName = "MaxUpdateTime";
        this.colMax.Name = "colMax";
        // 
        // repositoryItemTextEdit1
        // 
        resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
        this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
        // 
        // toolTipController1
        // 
        this.toolTipController1.InitialDelay = 1;
        this.toolTipController1.ReshowDelay = 1;
        this.toolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
        this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
        // 
        // btResetCounters
        // 
        resources.ApplyResources(this.btResetCounters, "btResetCounters");
        this.btResetCounters.Name = "btResetCounters";
        this.toolTipController1.SetSuperTip(this.btResetCounters, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btResetCounters.SuperTip"))));
        this.btResetCounters.Click += new System.EventHandler(this.button1_Click);
        // 
        // ckClear
        // 
        resources.ApplyResources(this.ckClear, "ckClear");
        this.ckClear.Name = "ckClear";
        this.toolTipController1.SetSuperTip(this.ckClear, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckClear.SuperTip"))));
        this.ckClear.UseVisualStyleBackColor = true;
        // 
        // ckAllowInaccessible
        // 
        resources.ApplyResources(this.ckAllowInaccessible, "ckAllowInaccessible");
        this.ckAllowInaccessible.Name = "ckAllowInaccessible";
        this.toolTipController1.SetSuperTip(this.ckAllowInaccessible, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckAllowInaccessible.SuperTip"))));
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.ckAllowInaccessible);
        this.Controls.Add(this.ckClear);
        this.Controls.Add(this.btResetCounters);
        this.Controls.Add(this.gridControl);
        this.Name = "LandScanInterfaceControl";
        this.toolTipController1.SetSuperTip(this, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("$this.SuperTip"))));
        ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
    #endregion

    /// <summary>
    /// Set by iomax; iomay dereferences it without a check, and ionl does nothing while it is null.
    /// </summary>
    private iocain param;
    /// <summary>
    /// The grid's data source; iomac updates these same instances in place, so a repaint shows the
    /// new values without rebinding.
    /// </summary>
    private qualelia.Client.IoManager.LandScan.LandScanConnectionInfo[] infos;

    public iomabk()
    {
        InitializeComponent();
        // init the datasource of the table
        infos = new qualelia.Client.IoManager.LandScan.LandScanConnectionInfo[16];
        for (int i = 0; i < infos.Length; i++)
            infos[i] = new qualelia.Client.IoManager.LandScan.LandScanConnectionInfo();
        gridControl.DataSource = infos;

        // Resource captions hold the literal characters backslash-r-backslash-n; turning them into
        // real line breaks lets captions wrap inside the 40-pixel header row.
        foreach (DevExpress.XtraGrid.Columns.GridColumn col in gridView.Columns)
            col.Caption = col.Caption.Replace(@"\r\n", "\r\n");
    }

    #region iomid Members
    public void iomay()
    {
        param.ioca = ckClear.Checked;
        param.iocbu = ckAllowInaccessible.Checked;
    }

    public void iomax(
        object param, 
        object treenode)
    {
        // The "as" cast yields null for any other type.
        this.param = param as iocain;
        ckClear.Checked = this.param.ioca;
        ckAllowInaccessible.Checked = this.param.iocbu;
    }

    /// <summary>
    /// Starts at 0 and is replaced on each successful ionl; iomac compares it with incoming request
    /// IDs.
    /// </summary>
    private int _subRequestID;
    public void ionl(qualelia.IDiagnoseProvider diagProv)
    {
        if (param == null || diagProv == null)
            return;

        try
        {
            qualelia.DiagnoseRequest[] requests = new qualelia.DiagnoseRequest[1];
            requests[0] = new qualelia.DiagnoseRequest();
            requests[0].RequestType = qualelia.DiagnoseRequestType.LandscanConnDiag;

            // If building or sending the request throws, the exception is swallowed and the
            // previous ID stays in place.
            _subRequestID = diagProv.SetRequests(requests, 250);
        }
        catch (Exception)
        { }
    }

    public void iomac(
        string name,
        int requestID,
        object[] a)
    {
        // Results that belong to any other subscription are dropped here.
        if (_subRequestID != requestID)
            return;

        // Only the first payload element is read, and anything other than a list of
        // CLandScanConnDiag is ignored.
        var info = a[0] as System.Collections.Generic.List<qualelia.IoConfiguration.CLandScanConnDiag>;
        if (info == null)
            return;

        // With 3 entries, rows 0 to 2 get data and rows 3 to 15 get null, so they turn
        // unconfigured and show "?".
        for(int i = 0; i < infos.Length; i++)
        {
            if (i < info.Count)
                infos[i].UpdateInfo(info[i]);
            else
                infos[i].UpdateInfo(null);
        }

        // The repaint runs gridView_CustomDrawCell, which reads the updated rows.
        gridView.Invalidate();
    }

    #endregion

    private void button1_Click(object sender, System.EventArgs e)
    {
        // If the returned object is not an IDiagnoseProvider2, the click does nothing.
        qualelia.IDiagnoseProvider2 diagProv = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider2;
        if(diagProv != null)
        {
			try
			{
				// Any failure of the command is swallowed, so the click gives no feedback.
				diagProv.DoCommand(qualelia.DiagCommandType.LandscanResetCounters, null);
			}
			catch (Exception)
			{
			}
        }
    }

	/// <summary>
	/// Created on the first indicator paint and reused for every later one.
	/// </summary>
	System.Drawing.StringFormat _stringFormat;
    private void gridView_CustomDrawRowIndicator(
        object sender, 
        DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
    {
		GridView viewLocal = sender as GridView;
		// Negative handles, such as the header indicator, keep the default drawing.
		if (e.RowHandle < 0 || viewLocal == null)
			return;
		// The default text and image are cleared and the background is painted, which leaves an
		// empty indicator for the row number.
		e.Info.DisplayText = null;
		e.Info.ImageIndex = -1;
		e.Painter.DrawObject(e.Info);
		if (_stringFormat == null)
		{
			_stringFormat = new System.Drawing.StringFormat();
			_stringFormat.Alignment = System.Drawing.StringAlignment.Far;
		}
		// The text is drawn 2 px lower and ends 4 px short of the right edge; with Far alignment
		// the number is right-aligned. Handles are zero-based, so the first row shows 0.
		var r = new System.Drawing.Rectangle(e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);
		e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), r, _stringFormat);
		// Setting Handled suppresses the default indicator drawing.
		e.Handled = true;
    }

    private void gridView_CustomDrawCell(
        object sender, 
        DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
    {
        GridView viewLocal = sender as GridView;
        if (viewLocal == null)
            return;
        
        qualelia.Client.IoManager.LandScan.LandScanConnectionInfo row =
            viewLocal.GetRow(e.RowHandle)
                as qualelia.Client.IoManager.LandScan.LandScanConnectionInfo;
        if (row == null)
            return;

        // Configured and connected rows are green, configured but disconnected rows are red, and
        // unconfigured rows are grey.
        if(row.Configured)
            e.Appearance.BackColor = 
                row.Connected ? 
                    System.Drawing.Color.PaleGreen : 
                    System.Drawing.Color.Red;
        else
            e.Appearance.BackColor = 
                System.Drawing.Color.Gainsboro;

        e.Appearance.TextOptions.HAlignment = 
            DevExpress.Utils.HorzAlignment.Center;

        // Unconfigured rows show "?" in every column, whatever the bound value.
        if (!row.Configured)
        {
            e.DisplayText = "?";
            return;
        }
        // The cases follow the column order from InitializeComponent; column moving is disabled,
        // but hiding a column would shift these indices.
        int col = e.Column.VisibleIndex;

        switch (col)
        {
            case 0:
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                e.DisplayText = row.Name;
                break;
            case 1:
                e.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                e.DisplayText = row.Address;
                break;
            case 2:
                e.DisplayText = row.Errors.ToString();
                break;
            case 3:
                e.DisplayText = row.Mode;
                break;
            case 4:
                // "f1" keeps one decimal in the current culture; for example 12.345 becomes "12.3
                // ms".
                e.DisplayText = row.ActUpdateTime.ToString("f1") + " ms";
                break;
            case 5:
                e.DisplayText = row.AvgUpdateTime.ToString("f1") + " ms";
                break;
            case 6:
                e.DisplayText = row.MinUpdateTime.ToString("f1") + " ms";
                break;
            case 7:
                e.DisplayText = row.MaxUpdateTime.ToString("f1") + " ms";
                break;
        }
    }

    private void toolTipController1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
		
    }
}
