using System;
using System.Windows.Forms;

public class GenTcpOutputInterfaceControl : UserControl, iomih, iomid
{
	protected DevExpress.XtraGrid.GridControl gridControl;
	protected DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository;
	protected DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit;

	DevExpress.XtraGrid.Views.BandedGrid.BandedGridView gridView;
	DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
	DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colModule;
	DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDestination;
	DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
	DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMsgCounter;
	DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMsgSize;
	DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
	DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMinTime;
	DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMaxTime;
	DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAvgTime;

	private System.ComponentModel.IContainer components;
	
    protected iocarg config;

	int diagReqId = -1;
	qualelia.IoConfiguration.CTcpOutputDiag tcpOutputDiag;

	public GenTcpOutputInterfaceControl()
	{
		InitializeComponent();

		object[] dummy = new object[64];
		for (int i=0; i < dummy.Length; i++)  dummy[i] = new object();
		
		gridControl.DataSource = dummy;
	}


	protected override void Dispose(bool disposing)
	{
		if(disposing)
		{
			gridControl.Dispose();
			if(components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Component Designer generated code
	void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenTcpOutputInterfaceControl));
		this.gridControl = new DevExpress.XtraGrid.GridControl();
		this.persistentRepository = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
		this.repositoryItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		this.gridView = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
		this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colModule = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.colDestination = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colMsgCounter = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.colMsgSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.colMinTime = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.colMaxTime = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.colAvgTime = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
		this.SuspendLayout();
        resources.ApplyResources(this.gridControl, "gridControl1");
        this.gridControl.EmbeddedNavigator.Name = qualelia.Client.IOManagerResources.iombbs;
        this.gridControl.ExternalRepository = this.persistentRepository;
        this.gridControl.Name = "gridControl1";
		this.gridControl.MainView = this.gridView;
		this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
		                                                                               	this.gridView});
		// 
		// persistentRepository1
		// 
		this.persistentRepository.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
		                                                                                   	this.repositoryItemTextEdit});
		// 
		// repositoryItemTextEdit1
		// 
        resources.ApplyResources(this.repositoryItemTextEdit, "repositoryItemTextEdit1");
        this.repositoryItemTextEdit.Name = "repositoryItemTextEdit1";
        this.repositoryItemTextEdit.ReadOnly = true;
        // 
        // gridView
        // 
        this.gridView.Appearance.Row.BackColor = System.Drawing.Color.Gainsboro;
        this.gridView.Appearance.Row.Options.UseBackColor = true;
        this.gridView.Appearance.Row.Options.UseTextOptions = true;
        this.gridView.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        this.gridView.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
        	this.gridBand1,
        	this.gridBand2,
        	this.gridBand3});
        this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
        	this.colModule,
        	this.colDestination,
        	this.colMsgCounter,
        	this.colMsgSize,
        	this.colAvgTime,
        	this.colMinTime,
        	this.colMaxTime});
        this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        this.gridView.GridControl = gridControl;
        this.gridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
        this.gridView.IndicatorWidth = 24;
        this.gridView.Name = "gridView";
        this.gridView.OptionsBehavior.AutoPopulateColumns = false;
        this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
        this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
        this.gridView.OptionsBehavior.Editable = false;
        this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.gridView.OptionsCustomization.AllowColumnMoving = false;
        this.gridView.OptionsCustomization.AllowFilter = false;
        this.gridView.OptionsCustomization.AllowGroup = false;
        this.gridView.OptionsCustomization.AllowSort = false;
        this.gridView.OptionsDetail.AllowZoomDetail = false;
        this.gridView.OptionsDetail.EnableMasterViewMode = false;
        this.gridView.OptionsMenu.EnableColumnMenu = false;
        this.gridView.OptionsMenu.EnableFooterMenu = false;
        this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
        this.gridView.OptionsNavigation.AutoMoveRowFocus = false;
        this.gridView.OptionsNavigation.UseTabKey = false;
        this.gridView.OptionsPrint.AutoWidth = false;
        this.gridView.OptionsPrint.ExpandAllGroups = false;
        this.gridView.OptionsPrint.PrintFooter = false;
        this.gridView.OptionsPrint.PrintGroupFooter = false;
        this.gridView.OptionsPrint.PrintHeader = false;
        this.gridView.OptionsPrint.PrintHorzLines = false;
        this.gridView.OptionsPrint.PrintVertLines = false;
        this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
        this.gridView.OptionsView.ShowDetailButtons = false;
        this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridView.OptionsView.ShowGroupPanel = false;
        this.gridView.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveHorzScroll;
        this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
        this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
        // 
        // gridBand1
        // 
        resources.ApplyResources(this.gridBand1, "gridBand1");
        this.gridBand1.Columns.Add(this.colModule);
        this.gridBand1.Columns.Add(this.colDestination);
        // 
        // colModule
        // 
        resources.ApplyResources(this.colModule, "colModule");
        this.colModule.FieldName = "colModule";
        this.colModule.Name = "colModule";
        this.colModule.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // colDestination
        // 
        resources.ApplyResources(this.colDestination, "colDestination");
        this.colDestination.FieldName = "colDestination";
        this.colDestination.Name = "colDestination";
        this.colDestination.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // gridBand2
        // 
        resources.ApplyResources(this.gridBand2, "gridBand2");
        this.gridBand2.Columns.Add(this.colMsgCounter);
        this.gridBand2.Columns.Add(this.colMsgSize);
        // 
        // colMsgCounter
        // 
        resources.ApplyResources(this.colMsgCounter, "colMsgCounter");
        this.colMsgCounter.FieldName = "colMsgCounter";
        this.colMsgCounter.Name = "colMsgCounter";
        this.colMsgCounter.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // colMsgSize
        // 
        resources.ApplyResources(this.colMsgSize, "colMsgSize");
        this.colMsgSize.FieldName = "colMsgSize";
        this.colMsgSize.Name = "colMsgSize";
        this.colMsgSize.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // gridBand3
        // 
        resources.ApplyResources(this.gridBand3, "gridBand3");
        this.gridBand3.Columns.Add(this.colMinTime);
        this.gridBand3.Columns.Add(this.colMaxTime);
        this.gridBand3.Columns.Add(this.colAvgTime);
        // 
        // colMinTime
        // 
        resources.ApplyResources(this.colMinTime, "colMinTime");
        this.colMinTime.FieldName = "colMinTime";
        this.colMinTime.Name = "colMinTime";
        this.colMinTime.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // colMaxTime
        // 
        resources.ApplyResources(this.colMaxTime, "colMaxTime");
        this.colMaxTime.FieldName = "colMaxTime";
        this.colMaxTime.Name = "colMaxTime";
        this.colMaxTime.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
        // colAvgTime
        // 
        resources.ApplyResources(this.colAvgTime, "colAvgTime");
        this.colAvgTime.FieldName = "colAvgTime";
        this.colAvgTime.Name = "colAvgTime";
        this.colAvgTime.UnboundType = DevExpress.Data.UnboundColumnType.String;
        // 
		// GenTcpOutputInterfaceControl
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.gridControl);
		this.Name = "GenTcpOutputInterfaceControl";
		((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
		this.ResumeLayout(false);
	}
	#endregion

    public void ionl(qualelia.IDiagnoseProvider dp)
    {
        if (config == null || dp == null) return;
        try
        {
            // Start requests
            diagReqId = dp.SetRequests(
                new qualelia.DiagnoseRequest[] { new qualelia.DiagnoseRequest { RequestType = qualelia.DiagnoseRequestType.TcpOutputConnections } },
                250);
        }
        catch (Exception)
        {
        }
    }

	public void iomac(string moduleName, int reqId, object[] results)
	{
        if (reqId != diagReqId) return;
        if (results.Length != 1) return;
        tcpOutputDiag = results[0] as qualelia.IoConfiguration.CTcpOutputDiag;
        gridView.Invalidate();
	}

    #region iEditorControl members
    public virtual void iomay()
    {
    }

    public virtual void iomax(object config, object ioconfig)
    {
        this.config = config as iocarg;
    }
    #endregion

	#region gridView handlers
	private void gridView_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
	{
		DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;

		if (e.RowHandle < 0 || view == null)  
			return;

		e.Info.DisplayText = null;
		e.Info.ImageIndex = -1;
		e.Painter.DrawObject(e.Info);

		if (sf == null)
		{
			sf = new System.Drawing.StringFormat();
			sf.Alignment = System.Drawing.StringAlignment.Far;
		}
        
		System.Drawing.Rectangle textBounds = new System.Drawing.Rectangle(
			e.Bounds.Left, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height);

		e.Appearance.DrawString(e.Cache, e.RowHandle.ToString(), textBounds, sf);
		e.Handled = true;
	}


	private void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
	{
		if (tcpOutputDiag == null || e.RowHandle < 0 || e.RowHandle >= tcpOutputDiag.Connections.Count)  return;

		qualelia.IoConfiguration.CTcpOutputConnectionDiag conn = tcpOutputDiag.Connections[e.RowHandle];

		// paint green when connected, or gray when disconnected
		e.Appearance.BackColor = conn.Connected ? System.Drawing.Color.PaleGreen : System.Drawing.Color.Gainsboro;

		switch (e.Column.AbsoluteIndex)
		{
			case 0:	// module name
				e.DisplayText = conn.Source;
				break;

            case 1: // destination
                e.DisplayText = conn.Destination;
                break;

            case 2: // msg count
                e.DisplayText = conn.MsgCount.ToString();
                break;

            case 3: // msg size
                e.DisplayText = conn.MsgSize.ToString();
                break;

			case 4: // average time
                e.DisplayText = conn.Connected ?
				    conn.AvgTime.ToString("f1") + " ms" : "";
				break;

			case 5: // min time
                e.DisplayText = conn.Connected ?
					conn.MinTime.ToString("f1") + " ms" : "";
				break;

			case 6: // max time
                e.DisplayText = conn.Connected ?
					conn.MaxTime.ToString("f1") + " ms" : "";
				break;
		}
	}
	#endregion

	System.Drawing.StringFormat sf;
}
