using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using qualelia.Logging;
using qualelia.Client.IoManager.qualeliaNetE;
using cytaRio.Shared.Gui.Controls;

namespace qualelia.Utility
{
    public partial class iomaqr : UserControl
    {
		private System.ComponentModel.IContainer components = null;
		private Button btSearch;
		private DevExpress.XtraGrid.GridControl gridDevices;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewDevices;
		private DevExpress.XtraGrid.Columns.GridColumn colNetName;
		private DevExpress.XtraGrid.Columns.GridColumn colProductName;
		private DevExpress.XtraGrid.Columns.GridColumn colIP;
		private DevExpress.XtraGrid.Columns.GridColumn colSubnet;
		private DevExpress.XtraGrid.Columns.GridColumn colGateway;
		private DevExpress.XtraGrid.Columns.GridColumn colDHCP;
		private DevExpress.XtraGrid.Columns.GridColumn colOrderNumber;
		private DevExpress.XtraGrid.Columns.GridColumn colSerialNumber;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repItemCheckEdit;
		private DevExpress.XtraGrid.Columns.GridColumn colBlink;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repItemButtonBlink;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repItemButtonEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemIpAddressEdit;
		private System.Windows.Forms.RichTextBox rtbDebug;
		private System.Windows.Forms.Button btDbgClear;
		private System.Windows.Forms.Timer tmDebug;
		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private Crownwood.DotNetMagic.Controls.TabPage tabConnections;
		private Crownwood.DotNetMagic.Controls.TabPage tabDiscovery;
		private Crownwood.DotNetMagic.Controls.TabPage tabDebug;
		private System.Windows.Forms.CheckBox ckDebugActive;
		private System.Windows.Forms.CheckBox ckDbgCh07;
		private System.Windows.Forms.CheckBox ckDbgCh00;
		private System.Windows.Forms.CheckBox ckDbgCh06;
		private System.Windows.Forms.CheckBox ckDbgCh01;
		private System.Windows.Forms.CheckBox ckDbgCh05;
		private System.Windows.Forms.CheckBox ckDbgCh02;
		private System.Windows.Forms.CheckBox ckDbgCh04;
		private System.Windows.Forms.CheckBox ckDbgCh03;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbItfsDummy;
		private DevExpress.XtraGrid.GridControl gridCtrlConns;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewConns;
		private DevExpress.XtraGrid.Columns.GridColumn colModule;
		private DevExpress.XtraGrid.Columns.GridColumn colDest;
		private DevExpress.XtraGrid.Columns.GridColumn colConnType;
		private DevExpress.XtraGrid.Columns.GridColumn colDirection;
		private DevExpress.XtraGrid.Columns.GridColumn colMessages;
		private DevExpress.XtraGrid.Columns.GridColumn colReactionTime;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn colAdd;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repItemAddDevice;
    	protected DevExpress.Utils.ToolTipController toolTipController;
	    private DevExpress.XtraGrid.Columns.GridColumn colEdit;
        private Button btDebugDriftCalc;


		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
            base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaqr));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            this.gridDevices = new DevExpress.XtraGrid.GridControl();
            this.gridViewDevices = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colNetName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProductName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIP = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSubnet = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGateway = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDHCP = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colOrderNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSerialNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEdit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.colBlink = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemButtonBlink = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.colAdd = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemAddDevice = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repItemIpAddressEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.btSearch = new System.Windows.Forms.Button();
            this.btDbgClear = new System.Windows.Forms.Button();
            this.rtbDebug = new System.Windows.Forms.RichTextBox();
            this.tmDebug = new System.Windows.Forms.Timer(this.components);
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabConnections = new Crownwood.DotNetMagic.Controls.TabPage();
            this.gridCtrlConns = new DevExpress.XtraGrid.GridControl();
            this.gridViewConns = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colModule = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDest = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colConnType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDirection = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMessages = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReactionTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.ckNoDataClearValues = new System.Windows.Forms.CheckBox();
            this.ckStopOnBrokenConn = new System.Windows.Forms.CheckBox();
            this.tabDiscovery = new Crownwood.DotNetMagic.Controls.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.cbItfsDummy = new System.Windows.Forms.ComboBox();
            this.tabDebug = new Crownwood.DotNetMagic.Controls.TabPage();
            this.gbDebugStack = new System.Windows.Forms.GroupBox();
            this.btDebugDriftCalc = new System.Windows.Forms.Button();
            this.ckDebugActive = new System.Windows.Forms.CheckBox();
            this.ckDbgCh07 = new System.Windows.Forms.CheckBox();
            this.ckDbgCh00 = new System.Windows.Forms.CheckBox();
            this.ckDbgCh06 = new System.Windows.Forms.CheckBox();
            this.ckDbgCh01 = new System.Windows.Forms.CheckBox();
            this.ckDbgCh05 = new System.Windows.Forms.CheckBox();
            this.ckDbgCh02 = new System.Windows.Forms.CheckBox();
            this.ckDbgCh04 = new System.Windows.Forms.CheckBox();
            this.ckDbgCh03 = new System.Windows.Forms.CheckBox();
            this.gbDebugLic = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tbLicUnkServId = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbLicNoSign = new System.Windows.Forms.TextBox();
            this.tbLicSizeError = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbLicImgCntError = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbLicNoResp = new System.Windows.Forms.TextBox();
            this.tbLicTooShort = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemButtonBlink)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemAddDevice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemIpAddressEdit)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabConnections.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCtrlConns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewConns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.tabDiscovery.SuspendLayout();
            this.tabDebug.SuspendLayout();
            this.gbDebugStack.SuspendLayout();
            this.gbDebugLic.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridDevices
            // 
            resources.ApplyResources(this.gridDevices, "gridDevices");
            this.gridDevices.MainView = this.gridViewDevices;
            this.gridDevices.Name = "gridDevices";
            this.gridDevices.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemCheckEdit,
            this.repItemButtonEdit,
            this.repItemButtonBlink,
            this.repItemIpAddressEdit,
            this.repItemAddDevice});
            this.gridDevices.ToolTipController = this.toolTipController;
            this.gridDevices.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDevices});
            // 
            // gridViewDevices
            // 
            this.gridViewDevices.ColumnPanelRowHeight = 25;
            this.gridViewDevices.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colNetName,
            this.colProductName,
            this.colIP,
            this.colSubnet,
            this.colGateway,
            this.colDHCP,
            this.colOrderNumber,
            this.colSerialNumber,
            this.colBlink,
            this.colEdit,
            this.colAdd});
            this.gridViewDevices.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewDevices.GridControl = this.gridDevices;
            this.gridViewDevices.IndicatorWidth = 10;
            this.gridViewDevices.Name = "gridViewDevices";
            this.gridViewDevices.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridViewDevices.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridViewDevices.OptionsBehavior.ReadOnly = true;
            this.gridViewDevices.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewDevices.OptionsCustomization.AllowFilter = false;
            this.gridViewDevices.OptionsCustomization.AllowSort = false;
            this.gridViewDevices.OptionsMenu.EnableColumnMenu = false;
            this.gridViewDevices.OptionsMenu.EnableFooterMenu = false;
            this.gridViewDevices.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewDevices.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridViewDevices.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewDevices.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewDevices.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewDevices.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gridViewDevices.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewDevices.OptionsView.ShowGroupPanel = false;
            this.gridViewDevices.OptionsView.ShowIndicator = false;
            // 
            // colNetName
            // 
            resources.ApplyResources(this.colNetName, "colNetName");
            this.colNetName.FieldName = "NetName";
            this.colNetName.Name = "colNetName";
            // 
            // colProductName
            // 
            this.colProductName.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("colProductName.AppearanceCell.ForeColor")));
            resources.ApplyResources(this.colProductName, "colProductName");
            this.colProductName.FieldName = "ProductName";
            this.colProductName.Name = "colProductName";
            // 
            // colIP
            // 
            resources.ApplyResources(this.colIP, "colIP");
            this.colIP.FieldName = "IpAddress";
            this.colIP.Name = "colIP";
            // 
            // colSubnet
            // 
            resources.ApplyResources(this.colSubnet, "colSubnet");
            this.colSubnet.FieldName = "SubnetMask";
            this.colSubnet.Name = "colSubnet";
            // 
            // colGateway
            // 
            resources.ApplyResources(this.colGateway, "colGateway");
            this.colGateway.FieldName = "Gateway";
            this.colGateway.Name = "colGateway";
            // 
            // colDHCP
            // 
            resources.ApplyResources(this.colDHCP, "colDHCP");
            this.colDHCP.ColumnEdit = this.repItemCheckEdit;
            this.colDHCP.FieldName = "UseDHCP";
            this.colDHCP.Name = "colDHCP";
            // 
            // repItemCheckEdit
            // 
            resources.ApplyResources(this.repItemCheckEdit, "repItemCheckEdit");
            this.repItemCheckEdit.Name = "repItemCheckEdit";
            // 
            // colOrderNumber
            // 
            this.colOrderNumber.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("colOrderNumber.AppearanceCell.ForeColor")));
            resources.ApplyResources(this.colOrderNumber, "colOrderNumber");
            this.colOrderNumber.FieldName = "OrderNumber";
            this.colOrderNumber.Name = "colOrderNumber";
            // 
            // colSerialNumber
            // 
            this.colSerialNumber.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("colSerialNumber.AppearanceCell.ForeColor")));
            resources.ApplyResources(this.colSerialNumber, "colSerialNumber");
            this.colSerialNumber.FieldName = "SerialNumber";
            this.colSerialNumber.Name = "colSerialNumber";
            // 
            // colEdit
            // 
            this.colEdit.ColumnEdit = this.repItemButtonEdit;
            this.colEdit.MaxWidth = 32;
            this.colEdit.MinWidth = 32;
            this.colEdit.Name = "colEdit";
            this.colEdit.OptionsColumn.AllowSize = false;
            resources.ApplyResources(this.colEdit, "colEdit");
            // 
            // repItemButtonEdit
            // 
            resources.ApplyResources(this.repItemButtonEdit, "repItemButtonEdit");
            this.repItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemButtonEdit.Buttons"))), resources.GetString("repItemButtonEdit.Buttons1"), ((int)(resources.GetObject("repItemButtonEdit.Buttons2"))), ((bool)(resources.GetObject("repItemButtonEdit.Buttons3"))), ((bool)(resources.GetObject("repItemButtonEdit.Buttons4"))), ((bool)(resources.GetObject("repItemButtonEdit.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repItemButtonEdit.Buttons6"))), ((System.Drawing.Image)(qualelia.Client.IOManagerResources.iomaat)), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("repItemButtonEdit.Buttons7"), resources.GetObject("repItemButtonEdit.Buttons8"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repItemButtonEdit.Buttons9"))), ((bool)(resources.GetObject("repItemButtonEdit.Buttons10"))))});
            this.repItemButtonEdit.Name = "repItemButtonEdit";
            this.repItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repItemButtonEdit_ButtonClick);
            // 
            // colBlink
            // 
            this.colBlink.ColumnEdit = this.repItemButtonBlink;
            this.colBlink.MaxWidth = 32;
            this.colBlink.MinWidth = 32;
            this.colBlink.Name = "colBlink";
            this.colBlink.OptionsColumn.AllowSize = false;
            resources.ApplyResources(this.colBlink, "colBlink");
            // 
            // repItemButtonBlink
            // 
            resources.ApplyResources(this.repItemButtonBlink, "repItemButtonBlink");
            this.repItemButtonBlink.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemButtonBlink.Buttons"))), resources.GetString("repItemButtonBlink.Buttons1"), ((int)(resources.GetObject("repItemButtonBlink.Buttons2"))), ((bool)(resources.GetObject("repItemButtonBlink.Buttons3"))), ((bool)(resources.GetObject("repItemButtonBlink.Buttons4"))), ((bool)(resources.GetObject("repItemButtonBlink.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repItemButtonBlink.Buttons6"))), ((System.Drawing.Image)(qualelia.Client.IOManagerResources.iomaaz)), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("repItemButtonBlink.Buttons7"), resources.GetObject("repItemButtonBlink.Buttons8"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repItemButtonBlink.Buttons9"))), ((bool)(resources.GetObject("repItemButtonBlink.Buttons10"))))});
            this.repItemButtonBlink.Name = "repItemButtonBlink";
            this.repItemButtonBlink.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repItemButtonBlink.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repItemButtonBlink_ButtonClick);
            // 
            // colAdd
            // 
            this.colAdd.ColumnEdit = this.repItemAddDevice;
            this.colAdd.MaxWidth = 32;
            this.colAdd.MinWidth = 32;
            this.colAdd.Name = "colAdd";
            this.colAdd.OptionsColumn.AllowShowHide = false;
            resources.ApplyResources(this.colAdd, "colAdd");
            // 
            // repItemAddDevice
            // 
            resources.ApplyResources(this.repItemAddDevice, "repItemAddDevice");
            this.repItemAddDevice.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemAddDevice.Buttons"))), resources.GetString("repItemAddDevice.Buttons1"), ((int)(resources.GetObject("repItemAddDevice.Buttons2"))), ((bool)(resources.GetObject("repItemAddDevice.Buttons3"))), ((bool)(resources.GetObject("repItemAddDevice.Buttons4"))), ((bool)(resources.GetObject("repItemAddDevice.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repItemAddDevice.Buttons6"))), ((System.Drawing.Image)(qualelia.Client.IOManagerResources.iomn)), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("repItemAddDevice.Buttons7"), resources.GetObject("repItemAddDevice.Buttons8"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repItemAddDevice.Buttons9"))), ((bool)(resources.GetObject("repItemAddDevice.Buttons10"))))});
            this.repItemAddDevice.Name = "repItemAddDevice";
            this.repItemAddDevice.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repItemAddDevice.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repItemAddDevice_ButtonClick);
            // 
            // repItemIpAddressEdit
            // 
            resources.ApplyResources(this.repItemIpAddressEdit, "repItemIpAddressEdit");
            this.repItemIpAddressEdit.Name = "repItemIpAddressEdit";
            // 
            // toolTipController
            // 
            this.toolTipController.InitialDelay = 1;
            this.toolTipController.ReshowDelay = 1;
            this.toolTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.gridViewDevices_GetActiveObjectInfo);
            // 
            // btSearch
            // 
            resources.ApplyResources(this.btSearch, "btSearch");
            this.btSearch.Name = "btSearch";
            this.btSearch.UseVisualStyleBackColor = true;
            this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
            // 
            // btDbgClear
            // 
            resources.ApplyResources(this.btDbgClear, "btDbgClear");
            this.btDbgClear.Name = "btDbgClear";
            this.btDbgClear.UseVisualStyleBackColor = true;
            this.btDbgClear.Click += new System.EventHandler(this.btDbgClear_Click);
            // 
            // rtbDebug
            // 
            resources.ApplyResources(this.rtbDebug, "rtbDebug");
            this.rtbDebug.Name = "rtbDebug";
            this.rtbDebug.ReadOnly = true;
            // 
            // tmDebug
            // 
            this.tmDebug.Interval = 1000;
            this.tmDebug.Tick += new System.EventHandler(this.tmDebug_Tick);
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowArrows = false;
            this.tabControl1.ShowClose = false;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabConnections,
            this.tabDiscovery,
            this.tabDebug});
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
            // 
            // tabConnections
            // 
            this.tabConnections.Controls.Add(this.gridCtrlConns);
            this.tabConnections.Controls.Add(this.ckNoDataClearValues);
            this.tabConnections.Controls.Add(this.ckStopOnBrokenConn);
            this.tabConnections.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabConnections.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabConnections.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabConnections, "tabConnections");
            this.tabConnections.Name = "tabConnections";
            this.tabConnections.SelectBackColor = System.Drawing.Color.Empty;
            this.tabConnections.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabConnections.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // gridCtrlConns
            // 
            resources.ApplyResources(this.gridCtrlConns, "gridCtrlConns");
            this.gridCtrlConns.MainView = this.gridViewConns;
            this.gridCtrlConns.Name = "gridCtrlConns";
            this.gridCtrlConns.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridCtrlConns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewConns});
            // 
            // gridViewConns
            // 
            this.gridViewConns.ColumnPanelRowHeight = 40;
            this.gridViewConns.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colModule,
            this.colDest,
            this.colConnType,
            this.colDirection,
            this.colMessages,
            this.colReactionTime});
            this.gridViewConns.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewConns.GridControl = this.gridCtrlConns;
            this.gridViewConns.IndicatorWidth = 28;
            this.gridViewConns.Name = "gridViewConns";
            this.gridViewConns.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridViewConns.OptionsBehavior.Editable = false;
            this.gridViewConns.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridViewConns.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewConns.OptionsCustomization.AllowFilter = false;
            this.gridViewConns.OptionsCustomization.AllowGroup = false;
            this.gridViewConns.OptionsCustomization.AllowSort = false;
            this.gridViewConns.OptionsMenu.EnableColumnMenu = false;
            this.gridViewConns.OptionsMenu.EnableFooterMenu = false;
            this.gridViewConns.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewConns.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewConns.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewConns.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewConns.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewConns.OptionsView.ShowGroupPanel = false;
            this.gridViewConns.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridViewDevices_CustomDrawRowIndicator);
            this.gridViewConns.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewConns_CustomDrawCell);
            // 
            // colModule
            // 
            resources.ApplyResources(this.colModule, "colModule");
            this.colModule.FieldName = "Module";
            this.colModule.Name = "colModule";
            // 
            // colDest
            // 
            resources.ApplyResources(this.colDest, "colDest");
            this.colDest.FieldName = "DestAddress";
            this.colDest.Name = "colDest";
            // 
            // colConnType
            // 
            resources.ApplyResources(this.colConnType, "colConnType");
            this.colConnType.FieldName = "ConnType";
            this.colConnType.Name = "colConnType";
            // 
            // colDirection
            // 
            resources.ApplyResources(this.colDirection, "colDirection");
            this.colDirection.FieldName = "Direction";
            this.colDirection.Name = "colDirection";
            // 
            // colMessages
            // 
            resources.ApplyResources(this.colMessages, "colMessages");
            this.colMessages.FieldName = "Messages";
            this.colMessages.Name = "colMessages";
            // 
            // colReactionTime
            // 
            resources.ApplyResources(this.colReactionTime, "colReactionTime");
            this.colReactionTime.FieldName = "ReactionTime";
            this.colReactionTime.Name = "colReactionTime";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // ckNoDataClearValues
            // 
            resources.ApplyResources(this.ckNoDataClearValues, "ckNoDataClearValues");
            this.ckNoDataClearValues.Name = "ckNoDataClearValues";
            // 
            // ckStopOnBrokenConn
            // 
            resources.ApplyResources(this.ckStopOnBrokenConn, "ckStopOnBrokenConn");
            this.ckStopOnBrokenConn.Name = "ckStopOnBrokenConn";
            // 
            // tabDiscovery
            // 
            this.tabDiscovery.Controls.Add(this.label1);
            this.tabDiscovery.Controls.Add(this.cbItfsDummy);
            this.tabDiscovery.Controls.Add(this.gridDevices);
            this.tabDiscovery.Controls.Add(this.btSearch);
            this.tabDiscovery.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabDiscovery.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabDiscovery.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabDiscovery, "tabDiscovery");
            this.tabDiscovery.Name = "tabDiscovery";
            this.tabDiscovery.SelectBackColor = System.Drawing.Color.Empty;
            this.tabDiscovery.Selected = false;
            this.tabDiscovery.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabDiscovery.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbItfsDummy
            // 
            resources.ApplyResources(this.cbItfsDummy, "cbItfsDummy");
            this.cbItfsDummy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbItfsDummy.FormattingEnabled = true;
            this.cbItfsDummy.Name = "cbItfsDummy";
            // 
            // tabDebug
            // 
            this.tabDebug.Controls.Add(this.gbDebugStack);
            this.tabDebug.Controls.Add(this.gbDebugLic);
            this.tabDebug.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabDebug.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabDebug.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabDebug, "tabDebug");
            this.tabDebug.Name = "tabDebug";
            this.tabDebug.SelectBackColor = System.Drawing.Color.Empty;
            this.tabDebug.Selected = false;
            this.tabDebug.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabDebug.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // gbDebugStack
            // 
            this.gbDebugStack.Controls.Add(this.btDebugDriftCalc);
            this.gbDebugStack.Controls.Add(this.ckDebugActive);
            this.gbDebugStack.Controls.Add(this.rtbDebug);
            this.gbDebugStack.Controls.Add(this.btDbgClear);
            this.gbDebugStack.Controls.Add(this.ckDbgCh07);
            this.gbDebugStack.Controls.Add(this.ckDbgCh00);
            this.gbDebugStack.Controls.Add(this.ckDbgCh06);
            this.gbDebugStack.Controls.Add(this.ckDbgCh01);
            this.gbDebugStack.Controls.Add(this.ckDbgCh05);
            this.gbDebugStack.Controls.Add(this.ckDbgCh02);
            this.gbDebugStack.Controls.Add(this.ckDbgCh04);
            this.gbDebugStack.Controls.Add(this.ckDbgCh03);
            resources.ApplyResources(this.gbDebugStack, "gbDebugStack");
            this.gbDebugStack.Name = "gbDebugStack";
            this.gbDebugStack.TabStop = false;
            // 
            // btDebugDriftCalc
            // 
            resources.ApplyResources(this.btDebugDriftCalc, "btDebugDriftCalc");
            this.btDebugDriftCalc.Name = "btDebugDriftCalc";
            this.btDebugDriftCalc.UseVisualStyleBackColor = true;
            this.btDebugDriftCalc.Click += new System.EventHandler(this.btDebugDriftCalc_Click);
            // 
            // ckDebugActive
            // 
            resources.ApplyResources(this.ckDebugActive, "ckDebugActive");
            this.ckDebugActive.Name = "ckDebugActive";
            this.ckDebugActive.UseVisualStyleBackColor = true;
            // 
            // ckDbgCh07
            // 
            resources.ApplyResources(this.ckDbgCh07, "ckDbgCh07");
            this.ckDbgCh07.Name = "ckDbgCh07";
            this.ckDbgCh07.UseVisualStyleBackColor = true;
            this.ckDbgCh07.CheckedChanged += new System.EventHandler(this.ckDbgCh_CheckedChanged);
            // 
            // ckDbgCh00
            // 
            resources.ApplyResources(this.ckDbgCh00, "ckDbgCh00");
            this.ckDbgCh00.Name = "ckDbgCh00";
            this.ckDbgCh00.UseVisualStyleBackColor = true;
            this.ckDbgCh00.CheckedChanged += new System.EventHandler(this.ckDbgCh_CheckedChanged);
            // 
            // ckDbgCh06
            // 
            resources.ApplyResources(this.ckDbgCh06, "ckDbgCh06");
            this.ckDbgCh06.Name = "ckDbgCh06";
            this.ckDbgCh06.UseVisualStyleBackColor = true;
            this.ckDbgCh06.CheckedChanged += new System.EventHandler(this.ckDbgCh_CheckedChanged);
            // 
            // ckDbgCh01
            // 
            resources.ApplyResources(this.ckDbgCh01, "ckDbgCh01");
            this.ckDbgCh01.Name = "ckDbgCh01";
            this.ckDbgCh01.UseVisualStyleBackColor = true;
            this.ckDbgCh01.CheckedChanged += new System.EventHandler(this.ckDbgCh_CheckedChanged);
            // 
            // ckDbgCh05
            // 
            resources.ApplyResources(this.ckDbgCh05, "ckDbgCh05");
            this.ckDbgCh05.Name = "ckDbgCh05";
            this.ckDbgCh05.UseVisualStyleBackColor = true;
            this.ckDbgCh05.CheckedChanged += new System.EventHandler(this.ckDbgCh_CheckedChanged);
            // 
            // ckDbgCh02
            // 
            resources.ApplyResources(this.ckDbgCh02, "ckDbgCh02");
            this.ckDbgCh02.Name = "ckDbgCh02";
            this.ckDbgCh02.UseVisualStyleBackColor = true;
            this.ckDbgCh02.CheckedChanged += new System.EventHandler(this.ckDbgCh_CheckedChanged);
            // 
            // ckDbgCh04
            // 
            resources.ApplyResources(this.ckDbgCh04, "ckDbgCh04");
            this.ckDbgCh04.Name = "ckDbgCh04";
            this.ckDbgCh04.UseVisualStyleBackColor = true;
            this.ckDbgCh04.CheckedChanged += new System.EventHandler(this.ckDbgCh_CheckedChanged);
            // 
            // ckDbgCh03
            // 
            resources.ApplyResources(this.ckDbgCh03, "ckDbgCh03");
            this.ckDbgCh03.Name = "ckDbgCh03";
            this.ckDbgCh03.UseVisualStyleBackColor = true;
            this.ckDbgCh03.CheckedChanged += new System.EventHandler(this.ckDbgCh_CheckedChanged);
            // 
            // gbDebugLic
            // 
            this.gbDebugLic.Controls.Add(this.label5);
            this.gbDebugLic.Controls.Add(this.label6);
            this.gbDebugLic.Controls.Add(this.tbLicUnkServId);
            this.gbDebugLic.Controls.Add(this.label7);
            this.gbDebugLic.Controls.Add(this.tbLicNoSign);
            this.gbDebugLic.Controls.Add(this.tbLicSizeError);
            this.gbDebugLic.Controls.Add(this.label4);
            this.gbDebugLic.Controls.Add(this.label3);
            this.gbDebugLic.Controls.Add(this.tbLicImgCntError);
            this.gbDebugLic.Controls.Add(this.label2);
            this.gbDebugLic.Controls.Add(this.tbLicNoResp);
            this.gbDebugLic.Controls.Add(this.tbLicTooShort);
            resources.ApplyResources(this.gbDebugLic, "gbDebugLic");
            this.gbDebugLic.Name = "gbDebugLic";
            this.gbDebugLic.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbLicUnkServId
            // 
            resources.ApplyResources(this.tbLicUnkServId, "tbLicUnkServId");
            this.tbLicUnkServId.Name = "tbLicUnkServId";
            this.tbLicUnkServId.ReadOnly = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbLicNoSign
            // 
            resources.ApplyResources(this.tbLicNoSign, "tbLicNoSign");
            this.tbLicNoSign.Name = "tbLicNoSign";
            this.tbLicNoSign.ReadOnly = true;
            // 
            // tbLicSizeError
            // 
            resources.ApplyResources(this.tbLicSizeError, "tbLicSizeError");
            this.tbLicSizeError.Name = "tbLicSizeError";
            this.tbLicSizeError.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbLicImgCntError
            // 
            resources.ApplyResources(this.tbLicImgCntError, "tbLicImgCntError");
            this.tbLicImgCntError.Name = "tbLicImgCntError";
            this.tbLicImgCntError.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbLicNoResp
            // 
            resources.ApplyResources(this.tbLicNoResp, "tbLicNoResp");
            this.tbLicNoResp.Name = "tbLicNoResp";
            this.tbLicNoResp.ReadOnly = true;
            // 
            // tbLicTooShort
            // 
            resources.ApplyResources(this.tbLicTooShort, "tbLicTooShort");
            this.tbLicTooShort.Name = "tbLicTooShort";
            this.tbLicTooShort.ReadOnly = true;
            // 
            // iomaqr
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "qualeliaNetEInterfaceControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemButtonBlink)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemAddDevice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemIpAddressEdit)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabConnections.ResumeLayout(false);
            this.tabConnections.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCtrlConns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewConns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.tabDiscovery.ResumeLayout(false);
            this.tabDiscovery.PerformLayout();
            this.tabDebug.ResumeLayout(false);
            this.gbDebugStack.ResumeLayout(false);
            this.gbDebugStack.PerformLayout();
            this.gbDebugLic.ResumeLayout(false);
            this.gbDebugLic.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.CheckBox ckNoDataClearValues;
		private System.Windows.Forms.CheckBox ckStopOnBrokenConn;
        private System.Windows.Forms.GroupBox gbDebugStack;
        private System.Windows.Forms.GroupBox gbDebugLic;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbLicUnkServId;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbLicNoSign;
        private System.Windows.Forms.TextBox tbLicSizeError;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbLicImgCntError;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbLicNoResp;
        private System.Windows.Forms.TextBox tbLicTooShort;
	}
}
