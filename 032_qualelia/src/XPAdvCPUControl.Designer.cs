using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.XPAdv;
using qualelia.Utility;

public partial class XPAdvCPUControl
{
    private System.ComponentModel.IContainer components = null;
    private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private Crownwood.DotNetMagic.Controls.TabPage tabCPU;
    private Crownwood.DotNetMagic.Controls.TabPage tabRack;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TextBox tbTime;
    private System.Windows.Forms.TextBox tbNrReqSig;
    private System.Windows.Forms.TextBox tbAgVersion;
    private System.Windows.Forms.TextBox tbAgLoad;
    private System.Windows.Forms.TextBox tbCpuLoad;
    private System.Windows.Forms.TextBox tbT1;
    private System.Windows.Forms.TextBox tbRes;
    private System.Windows.Forms.TextBox tbSymbols;
    private System.Windows.Forms.TextBox tbFullName;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.GroupBox groupBox3;
    private DevExpress.XtraGrid.GridControl gridControl1;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView gridView1;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
    private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colXPType;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colXPOffset;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colXPSize;
    private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPCItf;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPCOffset;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPCSize;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
    private System.Windows.Forms.TextBox tbDataStatus;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.TextBox tbWDResp;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbIPStatus;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox tbReqResp;
    private System.Windows.Forms.TextBox tbReq;
    private System.Windows.Forms.TextBox tbDiscResp;
    private System.Windows.Forms.TextBox tbDisc;
    private System.Windows.Forms.TextBox tbWD;
    private System.Windows.Forms.TextBox tbSeq;
    private System.Windows.Forms.TextBox tbRecv;
    private System.Windows.Forms.TextBox tbSend;
    private System.Windows.Forms.TextBox tbPortNr;
    private System.Windows.Forms.TextBox tbIPAddr;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.Label label18;
    private System.Windows.Forms.Label label19;
    private System.Windows.Forms.Label label20;
    private System.Windows.Forms.Label label21;
    private System.Windows.Forms.Label label22;
    private System.Windows.Forms.Label label23;
    private System.Windows.Forms.Label label24;
    private System.Windows.Forms.Label label25;
    private System.Windows.Forms.Label label26;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPCSwap;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
    private System.Windows.Forms.ImageList imageList1;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XPAdvCPUControl));
        this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
        this.tabCPU = new Crownwood.DotNetMagic.Controls.TabPage();
        this.groupBox3 = new System.Windows.Forms.GroupBox();
        this.gridControl1 = new DevExpress.XtraGrid.GridControl();
        this.gridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
        this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
        this.colXPType = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
        this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.colXPOffset = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
        this.colXPSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
        this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
        this.colPCItf = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
        this.colPCOffset = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
        this.colPCSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
        this.colPCSwap = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
        this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
        this.imageList1 = new System.Windows.Forms.ImageList(this.components);
        this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.tbDataStatus = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.groupBox2 = new System.Windows.Forms.GroupBox();
        this.tbWDResp = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.tbIPStatus = new System.Windows.Forms.TextBox();
        this.label6 = new System.Windows.Forms.Label();
        this.tbReqResp = new System.Windows.Forms.TextBox();
        this.tbReq = new System.Windows.Forms.TextBox();
        this.tbDiscResp = new System.Windows.Forms.TextBox();
        this.tbDisc = new System.Windows.Forms.TextBox();
        this.tbWD = new System.Windows.Forms.TextBox();
        this.tbSeq = new System.Windows.Forms.TextBox();
        this.tbRecv = new System.Windows.Forms.TextBox();
        this.tbSend = new System.Windows.Forms.TextBox();
        this.tbPortNr = new System.Windows.Forms.TextBox();
        this.tbIPAddr = new System.Windows.Forms.TextBox();
        this.label16 = new System.Windows.Forms.Label();
        this.label18 = new System.Windows.Forms.Label();
        this.label19 = new System.Windows.Forms.Label();
        this.label20 = new System.Windows.Forms.Label();
        this.label21 = new System.Windows.Forms.Label();
        this.label22 = new System.Windows.Forms.Label();
        this.label23 = new System.Windows.Forms.Label();
        this.label24 = new System.Windows.Forms.Label();
        this.label25 = new System.Windows.Forms.Label();
        this.label26 = new System.Windows.Forms.Label();
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.tbTime = new System.Windows.Forms.TextBox();
        this.tbNrReqSig = new System.Windows.Forms.TextBox();
        this.tbAgVersion = new System.Windows.Forms.TextBox();
        this.tbAgLoad = new System.Windows.Forms.TextBox();
        this.tbCpuLoad = new System.Windows.Forms.TextBox();
        this.tbT1 = new System.Windows.Forms.TextBox();
        this.tbRes = new System.Windows.Forms.TextBox();
        this.tbSymbols = new System.Windows.Forms.TextBox();
        this.tbFullName = new System.Windows.Forms.TextBox();
        this.label13 = new System.Windows.Forms.Label();
        this.label11 = new System.Windows.Forms.Label();
        this.label10 = new System.Windows.Forms.Label();
        this.label9 = new System.Windows.Forms.Label();
        this.label8 = new System.Windows.Forms.Label();
        this.label7 = new System.Windows.Forms.Label();
        this.label5 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.tabRack = new Crownwood.DotNetMagic.Controls.TabPage();
        this.tabControl1.SuspendLayout();
        this.tabCPU.SuspendLayout();
        this.groupBox3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
        this.groupBox2.SuspendLayout();
        this.groupBox1.SuspendLayout();
        this.SuspendLayout();
        // 
        // tabControl1
        // 
        resources.ApplyResources(this.tabControl1, "tabControl1");
        this.tabControl1.MediaPlayerDockSides = false;
        this.tabControl1.Name = "tabControl1";
        this.tabControl1.OfficeDockSides = false;
        this.tabControl1.PositionTop = true;
        this.tabControl1.SelectedIndex = 0;
        this.tabControl1.ShowDropSelect = false;
        this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabCPU,
            this.tabRack});
        this.tabControl1.TextTips = true;
        // 
        // tabCPU
        // 
        this.tabCPU.Controls.Add(this.groupBox3);
        this.tabCPU.Controls.Add(this.groupBox2);
        this.tabCPU.Controls.Add(this.groupBox1);
        this.tabCPU.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabCPU.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabCPU.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabCPU, "tabCPU");
        this.tabCPU.Name = "tabCPU";
        this.tabCPU.SelectBackColor = System.Drawing.Color.Empty;
        this.tabCPU.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabCPU.SelectTextColor = System.Drawing.Color.Empty;
        this.tabCPU.ToolTip = qualelia.Client.IOManagerResources.EmptyText;
        // 
        // groupBox3
        // 
        resources.ApplyResources(this.groupBox3, "groupBox3");
        this.groupBox3.Controls.Add(this.gridControl1);
        this.groupBox3.Controls.Add(this.tbDataStatus);
        this.groupBox3.Controls.Add(this.label2);
        this.groupBox3.Name = "groupBox3";
        this.groupBox3.TabStop = false;
        // 
        // gridControl1
        // 
        resources.ApplyResources(this.gridControl1, "gridControl1");
        // 
        // gridControl1.EmbeddedNavigator
        // 
        this.gridControl1.EmbeddedNavigator.Name = qualelia.Client.IOManagerResources.EmptyText;
        this.gridControl1.MainView = this.gridView1;
        this.gridControl1.Name = "gridControl1";
        this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEdit2,
            this.repositoryItemTextEdit3,
            this.repositoryItemCheckEdit1});
        this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
        // 
        // gridView1
        // 
        this.gridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand1,
            this.gridBand3});
        this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colXPType,
            this.colXPOffset,
            this.colXPSize,
            this.colPCItf,
            this.colPCOffset,
            this.colPCSize,
            this.colPCSwap});
        this.gridView1.GridControl = this.gridControl1;
        this.gridView1.Images = this.imageList1;
        this.gridView1.Name = "gridView1";
        this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
        this.gridView1.OptionsBehavior.AutoUpdateTotalSummary = false;
        this.gridView1.OptionsBehavior.Editable = false;
        this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.gridView1.OptionsCustomization.AllowFilter = false;
        this.gridView1.OptionsDetail.AllowZoomDetail = false;
        this.gridView1.OptionsDetail.EnableMasterViewMode = false;
        this.gridView1.OptionsFilter.AllowFilterEditor = false;
        this.gridView1.OptionsNavigation.AutoMoveRowFocus = false;
        this.gridView1.OptionsView.RowAutoHeight = true;
        this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridView1.OptionsView.ShowGroupPanel = false;
        this.gridView1.OptionsView.ShowIndicator = false;
        // 
        // gridBand1
        // 
        resources.ApplyResources(this.gridBand1, "gridBand1");
        this.gridBand1.Columns.Add(this.colXPType);
        this.gridBand1.Columns.Add(this.colXPOffset);
        this.gridBand1.Columns.Add(this.colXPSize);
        // 
        // colXPType
        // 
        resources.ApplyResources(this.colXPType, "colXPType");
        this.colXPType.ColumnEdit = this.repositoryItemTextEdit1;
        this.colXPType.FieldName = "Name";
        this.colXPType.Name = "colXPType";
        this.colXPType.OptionsColumn.AllowEdit = false;
        this.colXPType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colXPType.OptionsColumn.ReadOnly = true;
        this.colXPType.OptionsColumn.ShowInCustomizationForm = false;
        // 
        // repositoryItemTextEdit1
        // 
        resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
        this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
        // 
        // colXPOffset
        // 
        resources.ApplyResources(this.colXPOffset, "colXPOffset");
        this.colXPOffset.ColumnEdit = this.repositoryItemTextEdit1;
        this.colXPOffset.FieldName = "XPOffset";
        this.colXPOffset.Name = "colXPOffset";
        this.colXPOffset.OptionsColumn.AllowEdit = false;
        this.colXPOffset.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colXPOffset.OptionsColumn.ReadOnly = true;
        this.colXPOffset.OptionsColumn.ShowInCustomizationForm = false;
        // 
        // colXPSize
        // 
        resources.ApplyResources(this.colXPSize, "colXPSize");
        this.colXPSize.ColumnEdit = this.repositoryItemTextEdit1;
        this.colXPSize.FieldName = "XPSize";
        this.colXPSize.Name = "colXPSize";
        this.colXPSize.OptionsColumn.AllowEdit = false;
        this.colXPSize.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colXPSize.OptionsColumn.ReadOnly = true;
        this.colXPSize.OptionsColumn.ShowInCustomizationForm = false;
        // 
        // gridBand3
        // 
        resources.ApplyResources(this.gridBand3, "gridBand3");
        this.gridBand3.Columns.Add(this.colPCItf);
        this.gridBand3.Columns.Add(this.colPCOffset);
        this.gridBand3.Columns.Add(this.colPCSize);
        this.gridBand3.Columns.Add(this.colPCSwap);
        // 
        // colPCItf
        // 
        resources.ApplyResources(this.colPCItf, "colPCItf");
        this.colPCItf.ColumnEdit = this.repositoryItemTextEdit1;
        this.colPCItf.FieldName = "PCItf";
        this.colPCItf.Name = "colPCItf";
        this.colPCItf.OptionsColumn.AllowEdit = false;
        this.colPCItf.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colPCItf.OptionsColumn.ReadOnly = true;
        this.colPCItf.OptionsColumn.ShowInCustomizationForm = false;
        // 
        // colPCOffset
        // 
        resources.ApplyResources(this.colPCOffset, "colPCOffset");
        this.colPCOffset.ColumnEdit = this.repositoryItemTextEdit1;
        this.colPCOffset.FieldName = "PCOffset";
        this.colPCOffset.Name = "colPCOffset";
        this.colPCOffset.OptionsColumn.AllowEdit = false;
        this.colPCOffset.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colPCOffset.OptionsColumn.ReadOnly = true;
        this.colPCOffset.OptionsColumn.ShowInCustomizationForm = false;
        // 
        // colPCSize
        // 
        resources.ApplyResources(this.colPCSize, "colPCSize");
        this.colPCSize.ColumnEdit = this.repositoryItemTextEdit1;
        this.colPCSize.FieldName = "PCSize";
        this.colPCSize.Name = "colPCSize";
        this.colPCSize.OptionsColumn.AllowEdit = false;
        this.colPCSize.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        this.colPCSize.OptionsColumn.ReadOnly = true;
        this.colPCSize.OptionsColumn.ShowInCustomizationForm = false;
        // 
        // colPCSwap
        // 
        this.colPCSwap.ColumnEdit = this.repositoryItemCheckEdit1;
        this.colPCSwap.FieldName = "PCSwap";
        resources.ApplyResources(this.colPCSwap, "colPCSwap");
        this.colPCSwap.Name = "colPCSwap";
        this.colPCSwap.OptionsColumn.AllowEdit = false;
        this.colPCSwap.OptionsColumn.FixedWidth = true;
        this.colPCSwap.OptionsColumn.ReadOnly = true;
        this.colPCSwap.OptionsColumn.ShowCaption = false;
        this.colPCSwap.OptionsColumn.ShowInCustomizationForm = false;
        // 
        // repositoryItemCheckEdit1
        // 
        resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
        this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
        // 
        // imageList1
        // 
        this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
        this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
        this.imageList1.Images.SetKeyName(0, "swap.png");
        // 
        // repositoryItemTextEdit2
        // 
        this.repositoryItemTextEdit2.Appearance.Options.UseTextOptions = true;
        this.repositoryItemTextEdit2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
        this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
        // 
        // repositoryItemTextEdit3
        // 
        resources.ApplyResources(this.repositoryItemTextEdit3, "repositoryItemTextEdit3");
        this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
        // 
        // tbDataStatus
        // 
        resources.ApplyResources(this.tbDataStatus, "tbDataStatus");
        this.tbDataStatus.Name = "tbDataStatus";
        this.tbDataStatus.ReadOnly = true;
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // groupBox2
        // 
        resources.ApplyResources(this.groupBox2, "groupBox2");
        this.groupBox2.Controls.Add(this.tbWDResp);
        this.groupBox2.Controls.Add(this.label3);
        this.groupBox2.Controls.Add(this.tbIPStatus);
        this.groupBox2.Controls.Add(this.label6);
        this.groupBox2.Controls.Add(this.tbReqResp);
        this.groupBox2.Controls.Add(this.tbReq);
        this.groupBox2.Controls.Add(this.tbDiscResp);
        this.groupBox2.Controls.Add(this.tbDisc);
        this.groupBox2.Controls.Add(this.tbWD);
        this.groupBox2.Controls.Add(this.tbSeq);
        this.groupBox2.Controls.Add(this.tbRecv);
        this.groupBox2.Controls.Add(this.tbSend);
        this.groupBox2.Controls.Add(this.tbPortNr);
        this.groupBox2.Controls.Add(this.tbIPAddr);
        this.groupBox2.Controls.Add(this.label16);
        this.groupBox2.Controls.Add(this.label18);
        this.groupBox2.Controls.Add(this.label19);
        this.groupBox2.Controls.Add(this.label20);
        this.groupBox2.Controls.Add(this.label21);
        this.groupBox2.Controls.Add(this.label22);
        this.groupBox2.Controls.Add(this.label23);
        this.groupBox2.Controls.Add(this.label24);
        this.groupBox2.Controls.Add(this.label25);
        this.groupBox2.Controls.Add(this.label26);
        this.groupBox2.Name = "groupBox2";
        this.groupBox2.TabStop = false;
        // 
        // tbWDResp
        // 
        resources.ApplyResources(this.tbWDResp, "tbWDResp");
        this.tbWDResp.Name = "tbWDResp";
        this.tbWDResp.ReadOnly = true;
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // tbIPStatus
        // 
        resources.ApplyResources(this.tbIPStatus, "tbIPStatus");
        this.tbIPStatus.Name = "tbIPStatus";
        this.tbIPStatus.ReadOnly = true;
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // tbReqResp
        // 
        resources.ApplyResources(this.tbReqResp, "tbReqResp");
        this.tbReqResp.Name = "tbReqResp";
        this.tbReqResp.ReadOnly = true;
        // 
        // tbReq
        // 
        resources.ApplyResources(this.tbReq, "tbReq");
        this.tbReq.Name = "tbReq";
        this.tbReq.ReadOnly = true;
        // 
        // tbDiscResp
        // 
        resources.ApplyResources(this.tbDiscResp, "tbDiscResp");
        this.tbDiscResp.Name = "tbDiscResp";
        this.tbDiscResp.ReadOnly = true;
        // 
        // tbDisc
        // 
        resources.ApplyResources(this.tbDisc, "tbDisc");
        this.tbDisc.Name = "tbDisc";
        this.tbDisc.ReadOnly = true;
        // 
        // tbWD
        // 
        resources.ApplyResources(this.tbWD, "tbWD");
        this.tbWD.Name = "tbWD";
        this.tbWD.ReadOnly = true;
        // 
        // tbSeq
        // 
        resources.ApplyResources(this.tbSeq, "tbSeq");
        this.tbSeq.Name = "tbSeq";
        this.tbSeq.ReadOnly = true;
        // 
        // tbRecv
        // 
        resources.ApplyResources(this.tbRecv, "tbRecv");
        this.tbRecv.Name = "tbRecv";
        this.tbRecv.ReadOnly = true;
        // 
        // tbSend
        // 
        resources.ApplyResources(this.tbSend, "tbSend");
        this.tbSend.Name = "tbSend";
        this.tbSend.ReadOnly = true;
        // 
        // tbPortNr
        // 
        resources.ApplyResources(this.tbPortNr, "tbPortNr");
        this.tbPortNr.Name = "tbPortNr";
        this.tbPortNr.ReadOnly = true;
        // 
        // tbIPAddr
        // 
        resources.ApplyResources(this.tbIPAddr, "tbIPAddr");
        this.tbIPAddr.Name = "tbIPAddr";
        this.tbIPAddr.ReadOnly = true;
        // 
        // label16
        // 
        resources.ApplyResources(this.label16, "label16");
        this.label16.Name = "label16";
        // 
        // label18
        // 
        resources.ApplyResources(this.label18, "label18");
        this.label18.Name = "label18";
        // 
        // label19
        // 
        resources.ApplyResources(this.label19, "label19");
        this.label19.Name = "label19";
        // 
        // label20
        // 
        resources.ApplyResources(this.label20, "label20");
        this.label20.Name = "label20";
        // 
        // label21
        // 
        resources.ApplyResources(this.label21, "label21");
        this.label21.Name = "label21";
        // 
        // label22
        // 
        resources.ApplyResources(this.label22, "label22");
        this.label22.Name = "label22";
        // 
        // label23
        // 
        resources.ApplyResources(this.label23, "label23");
        this.label23.Name = "label23";
        // 
        // label24
        // 
        resources.ApplyResources(this.label24, "label24");
        this.label24.Name = "label24";
        // 
        // label25
        // 
        resources.ApplyResources(this.label25, "label25");
        this.label25.Name = "label25";
        // 
        // label26
        // 
        resources.ApplyResources(this.label26, "label26");
        this.label26.Name = "label26";
        // 
        // groupBox1
        // 
        resources.ApplyResources(this.groupBox1, "groupBox1");
        this.groupBox1.Controls.Add(this.tbTime);
        this.groupBox1.Controls.Add(this.tbNrReqSig);
        this.groupBox1.Controls.Add(this.tbAgVersion);
        this.groupBox1.Controls.Add(this.tbAgLoad);
        this.groupBox1.Controls.Add(this.tbCpuLoad);
        this.groupBox1.Controls.Add(this.tbT1);
        this.groupBox1.Controls.Add(this.tbRes);
        this.groupBox1.Controls.Add(this.tbSymbols);
        this.groupBox1.Controls.Add(this.tbFullName);
        this.groupBox1.Controls.Add(this.label13);
        this.groupBox1.Controls.Add(this.label11);
        this.groupBox1.Controls.Add(this.label10);
        this.groupBox1.Controls.Add(this.label9);
        this.groupBox1.Controls.Add(this.label8);
        this.groupBox1.Controls.Add(this.label7);
        this.groupBox1.Controls.Add(this.label5);
        this.groupBox1.Controls.Add(this.label4);
        this.groupBox1.Controls.Add(this.label1);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.TabStop = false;
        // 
        // tbTime
        // 
        resources.ApplyResources(this.tbTime, "tbTime");
        this.tbTime.Name = "tbTime";
        this.tbTime.ReadOnly = true;
        // 
        // tbNrReqSig
        // 
        resources.ApplyResources(this.tbNrReqSig, "tbNrReqSig");
        this.tbNrReqSig.Name = "tbNrReqSig";
        this.tbNrReqSig.ReadOnly = true;
        // 
        // tbAgVersion
        // 
        resources.ApplyResources(this.tbAgVersion, "tbAgVersion");
        this.tbAgVersion.Name = "tbAgVersion";
        this.tbAgVersion.ReadOnly = true;
        // 
        // tbAgLoad
        // 
        resources.ApplyResources(this.tbAgLoad, "tbAgLoad");
        this.tbAgLoad.Name = "tbAgLoad";
        this.tbAgLoad.ReadOnly = true;
        // 
        // tbCpuLoad
        // 
        resources.ApplyResources(this.tbCpuLoad, "tbCpuLoad");
        this.tbCpuLoad.Name = "tbCpuLoad";
        this.tbCpuLoad.ReadOnly = true;
        // 
        // tbT1
        // 
        resources.ApplyResources(this.tbT1, "tbT1");
        this.tbT1.Name = "tbT1";
        this.tbT1.ReadOnly = true;
        // 
        // tbRes
        // 
        resources.ApplyResources(this.tbRes, "tbRes");
        this.tbRes.Name = "tbRes";
        this.tbRes.ReadOnly = true;
        // 
        // tbSymbols
        // 
        resources.ApplyResources(this.tbSymbols, "tbSymbols");
        this.tbSymbols.Name = "tbSymbols";
        this.tbSymbols.ReadOnly = true;
        // 
        // tbFullName
        // 
        resources.ApplyResources(this.tbFullName, "tbFullName");
        this.tbFullName.Name = "tbFullName";
        this.tbFullName.ReadOnly = true;
        // 
        // label13
        // 
        resources.ApplyResources(this.label13, "label13");
        this.label13.Name = "label13";
        // 
        // label11
        // 
        resources.ApplyResources(this.label11, "label11");
        this.label11.Name = "label11";
        // 
        // label10
        // 
        resources.ApplyResources(this.label10, "label10");
        this.label10.Name = "label10";
        // 
        // label9
        // 
        resources.ApplyResources(this.label9, "label9");
        this.label9.Name = "label9";
        // 
        // label8
        // 
        resources.ApplyResources(this.label8, "label8");
        this.label8.Name = "label8";
        // 
        // label7
        // 
        resources.ApplyResources(this.label7, "label7");
        this.label7.Name = "label7";
        // 
        // label5
        // 
        resources.ApplyResources(this.label5, "label5");
        this.label5.Name = "label5";
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // tabRack
        // 
        this.tabRack.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabRack.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabRack.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabRack, "tabRack");
        this.tabRack.Name = "tabRack";
        this.tabRack.SelectBackColor = System.Drawing.Color.Empty;
        this.tabRack.Selected = false;
        this.tabRack.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabRack.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // XPAdvCPUControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tabControl1);
        this.Name = "XPAdvCPUControl";
        this.tabControl1.ResumeLayout(false);
        this.tabCPU.ResumeLayout(false);
        this.groupBox3.ResumeLayout(false);
        this.groupBox3.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
        this.groupBox2.ResumeLayout(false);
        this.groupBox2.PerformLayout();
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.ResumeLayout(false);

    }
}
