using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

namespace qualelia.S7AnaProxy
{
    partial class StatusForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusForm));
            this.tabControlMain = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabGeneral = new Crownwood.DotNetMagic.Controls.TabPage();
            this.gbDiagnostics = new System.Windows.Forms.GroupBox();
            this.gridRequests = new DevExpress.XtraGrid.GridControl();
            this.viewRequests = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colRequestModule = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRequestTotalSize = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pnlDiagGeneral = new System.Windows.Forms.Panel();
            this.lbConnectedPDAServer = new System.Windows.Forms.Label();
            this.tbConnectedHost = new System.Windows.Forms.TextBox();
            this.gbS7Settings = new System.Windows.Forms.GroupBox();
            this.btnConfPGPC = new System.Windows.Forms.Button();
            this.gbStatus = new System.Windows.Forms.GroupBox();
            this.lbServiceStatus = new System.Windows.Forms.Label();
            this.numPortNr = new System.Windows.Forms.NumericUpDown();
            this.ckAutoStart = new System.Windows.Forms.CheckBox();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.lbPort = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            this.tabLog = new Crownwood.DotNetMagic.Controls.TabPage();
            this.gridLog = new DevExpress.XtraGrid.GridControl();
            this.viewLog = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colLogLevel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLogStamp = new DevExpress.XtraGrid.Columns.GridColumn();
            this.stampEditLog = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colLogMessage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.memoEditLog = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.tabControlMain.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.gbDiagnostics.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRequests)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewRequests)).BeginInit();
            this.pnlDiagGeneral.SuspendLayout();
            this.gbS7Settings.SuspendLayout();
            this.gbStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPortNr)).BeginInit();
            this.tabLog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stampEditLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditLog)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControlMain
            // 
            this.tabControlMain.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            resources.ApplyResources(this.tabControlMain, "tabControlMain");
            this.tabControlMain.IDE2005HeaderBorder = true;
            this.tabControlMain.IDE2005PixelBorder = false;
            this.tabControlMain.MediaPlayerDockSides = false;
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.OfficeDockSides = false;
            this.tabControlMain.OfficePixelBorder = false;
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.ShowArrows = false;
            this.tabControlMain.ShowClose = false;
            this.tabControlMain.ShowDropSelect = false;
            this.tabControlMain.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2007;
            this.tabControlMain.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabGeneral,
            this.tabLog});
            this.tabControlMain.TextTips = true;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.gbDiagnostics);
            this.tabGeneral.Controls.Add(this.gbS7Settings);
            this.tabGeneral.Controls.Add(this.gbStatus);
            this.tabGeneral.Image = global::qualelia.S7AnaProxy.Properties.Resources.img_cog;
            this.tabGeneral.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabGeneral.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabGeneral.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.SelectBackColor = System.Drawing.Color.Empty;
            this.tabGeneral.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabGeneral.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // gbDiagnostics
            // 
            this.gbDiagnostics.Controls.Add(this.gridRequests);
            this.gbDiagnostics.Controls.Add(this.pnlDiagGeneral);
            resources.ApplyResources(this.gbDiagnostics, "gbDiagnostics");
            this.gbDiagnostics.Name = "gbDiagnostics";
            this.gbDiagnostics.TabStop = false;
            // 
            // gridRequests
            // 
            resources.ApplyResources(this.gridRequests, "gridRequests");
            this.gridRequests.EmbeddedNavigator.Name = "";
            this.gridRequests.MainView = this.viewRequests;
            this.gridRequests.Name = "gridRequests";
            this.gridRequests.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewRequests});
            // 
            // viewRequests
            // 
            this.viewRequests.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colRequestModule,
            this.colRequestTotalSize});
            this.viewRequests.GridControl = this.gridRequests;
            this.viewRequests.Name = "viewRequests";
            this.viewRequests.OptionsBehavior.AutoPopulateColumns = false;
            this.viewRequests.OptionsBehavior.AutoSelectAllInEditor = false;
            this.viewRequests.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.viewRequests.OptionsBehavior.Editable = false;
            this.viewRequests.OptionsBehavior.SmartVertScrollBar = false;
            this.viewRequests.OptionsCustomization.AllowColumnMoving = false;
            this.viewRequests.OptionsCustomization.AllowFilter = false;
            this.viewRequests.OptionsCustomization.AllowGroup = false;
            this.viewRequests.OptionsDetail.AllowZoomDetail = false;
            this.viewRequests.OptionsDetail.EnableMasterViewMode = false;
            this.viewRequests.OptionsDetail.ShowDetailTabs = false;
            this.viewRequests.OptionsDetail.SmartDetailExpand = false;
            this.viewRequests.OptionsFilter.AllowColumnMRUFilterList = false;
            this.viewRequests.OptionsFilter.AllowFilterEditor = false;
            this.viewRequests.OptionsFilter.AllowMRUFilterList = false;
            this.viewRequests.OptionsMenu.EnableColumnMenu = false;
            this.viewRequests.OptionsMenu.EnableFooterMenu = false;
            this.viewRequests.OptionsMenu.EnableGroupPanelMenu = false;
            this.viewRequests.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.viewRequests.OptionsSelection.UseIndicatorForSelection = false;
            this.viewRequests.OptionsView.RowAutoHeight = true;
            this.viewRequests.OptionsView.ShowDetailButtons = false;
            this.viewRequests.OptionsView.ShowGroupPanel = false;
            this.viewRequests.OptionsView.ShowIndicator = false;
            this.viewRequests.OptionsView.ShowPreviewRowLines = DevExpress.Utils.DefaultBoolean.False;
            // 
            // colRequestModule
            // 
            resources.ApplyResources(this.colRequestModule, "colRequestModule");
            this.colRequestModule.FieldName = "ModuleName";
            this.colRequestModule.Name = "colRequestModule";
            // 
            // colRequestTotalSize
            // 
            resources.ApplyResources(this.colRequestTotalSize, "colRequestTotalSize");
            this.colRequestTotalSize.FieldName = "TotalSize";
            this.colRequestTotalSize.Name = "colRequestTotalSize";
            // 
            // pnlDiagGeneral
            // 
            resources.ApplyResources(this.pnlDiagGeneral, "pnlDiagGeneral");
            this.pnlDiagGeneral.Controls.Add(this.lbConnectedPDAServer);
            this.pnlDiagGeneral.Controls.Add(this.tbConnectedHost);
            this.pnlDiagGeneral.Name = "pnlDiagGeneral";
            // 
            // lbConnectedPDAServer
            // 
            resources.ApplyResources(this.lbConnectedPDAServer, "lbConnectedPDAServer");
            this.lbConnectedPDAServer.Name = "lbConnectedPDAServer";
            // 
            // tbConnectedHost
            // 
            resources.ApplyResources(this.tbConnectedHost, "tbConnectedHost");
            this.tbConnectedHost.Name = "tbConnectedHost";
            this.tbConnectedHost.ReadOnly = true;
            // 
            // gbS7Settings
            // 
            this.gbS7Settings.Controls.Add(this.btnConfPGPC);
            resources.ApplyResources(this.gbS7Settings, "gbS7Settings");
            this.gbS7Settings.Name = "gbS7Settings";
            this.gbS7Settings.TabStop = false;
            // 
            // btnConfPGPC
            // 
            resources.ApplyResources(this.btnConfPGPC, "btnConfPGPC");
            this.btnConfPGPC.Name = "btnConfPGPC";
            this.btnConfPGPC.UseVisualStyleBackColor = true;
            this.btnConfPGPC.Click += new System.EventHandler(this.btConfPGPC_Click);
            // 
            // gbStatus
            // 
            this.gbStatus.Controls.Add(this.lbServiceStatus);
            this.gbStatus.Controls.Add(this.numPortNr);
            this.gbStatus.Controls.Add(this.ckAutoStart);
            this.gbStatus.Controls.Add(this.btnStop);
            this.gbStatus.Controls.Add(this.btnStart);
            this.gbStatus.Controls.Add(this.lbPort);
            this.gbStatus.Controls.Add(this.lbStatus);
            resources.ApplyResources(this.gbStatus, "gbStatus");
            this.gbStatus.Name = "gbStatus";
            this.gbStatus.TabStop = false;
            // 
            // lbServiceStatus
            // 
            this.lbServiceStatus.BackColor = System.Drawing.Color.Red;
            this.lbServiceStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lbServiceStatus, "lbServiceStatus");
            this.lbServiceStatus.Name = "lbServiceStatus";
            // 
            // numPortNr
            // 
            resources.ApplyResources(this.numPortNr, "numPortNr");
            this.numPortNr.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numPortNr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPortNr.Name = "numPortNr";
            this.numPortNr.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // ckAutoStart
            // 
            resources.ApplyResources(this.ckAutoStart, "ckAutoStart");
            this.ckAutoStart.Image = global::qualelia.S7AnaProxy.Properties.Resources.shield;
            this.ckAutoStart.Name = "ckAutoStart";
            this.ckAutoStart.UseVisualStyleBackColor = true;
            this.ckAutoStart.CheckedChanged += new System.EventHandler(this.OnAutoStartChanged);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.OnStopClick);
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.OnStartClick);
            // 
            // lbPort
            // 
            resources.ApplyResources(this.lbPort, "lbPort");
            this.lbPort.Name = "lbPort";
            // 
            // lbStatus
            // 
            resources.ApplyResources(this.lbStatus, "lbStatus");
            this.lbStatus.Name = "lbStatus";
            // 
            // tabLog
            // 
            this.tabLog.Controls.Add(this.gridLog);
            this.tabLog.Image = global::qualelia.S7AnaProxy.Properties.Resources.img_book;
            this.tabLog.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabLog.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabLog.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabLog, "tabLog");
            this.tabLog.Name = "tabLog";
            this.tabLog.SelectBackColor = System.Drawing.Color.Empty;
            this.tabLog.Selected = false;
            this.tabLog.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabLog.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // gridLog
            // 
            resources.ApplyResources(this.gridLog, "gridLog");
            this.gridLog.EmbeddedNavigator.Name = "";
            this.gridLog.MainView = this.viewLog;
            this.gridLog.Name = "gridLog";
            this.gridLog.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.stampEditLog,
            this.memoEditLog});
            this.gridLog.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewLog});
            // 
            // viewLog
            // 
            this.viewLog.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.viewLog.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colLogLevel,
            this.colLogStamp,
            this.colLogMessage});
            this.viewLog.GridControl = this.gridLog;
            this.viewLog.Name = "viewLog";
            this.viewLog.OptionsBehavior.AutoPopulateColumns = false;
            this.viewLog.OptionsBehavior.AutoSelectAllInEditor = false;
            this.viewLog.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.viewLog.OptionsBehavior.Editable = false;
            this.viewLog.OptionsCustomization.AllowColumnMoving = false;
            this.viewLog.OptionsCustomization.AllowFilter = false;
            this.viewLog.OptionsCustomization.AllowGroup = false;
            this.viewLog.OptionsDetail.AllowZoomDetail = false;
            this.viewLog.OptionsDetail.EnableMasterViewMode = false;
            this.viewLog.OptionsDetail.ShowDetailTabs = false;
            this.viewLog.OptionsDetail.SmartDetailExpand = false;
            this.viewLog.OptionsFilter.AllowColumnMRUFilterList = false;
            this.viewLog.OptionsFilter.AllowFilterEditor = false;
            this.viewLog.OptionsFilter.AllowMRUFilterList = false;
            this.viewLog.OptionsMenu.EnableColumnMenu = false;
            this.viewLog.OptionsMenu.EnableFooterMenu = false;
            this.viewLog.OptionsMenu.EnableGroupPanelMenu = false;
            this.viewLog.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.viewLog.OptionsSelection.UseIndicatorForSelection = false;
            this.viewLog.OptionsView.RowAutoHeight = true;
            this.viewLog.OptionsView.ShowDetailButtons = false;
            this.viewLog.OptionsView.ShowGroupPanel = false;
            this.viewLog.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.viewLog.OptionsView.ShowIndicator = false;
            this.viewLog.OptionsView.ShowPreviewRowLines = DevExpress.Utils.DefaultBoolean.False;
            this.viewLog.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.viewLog.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colLogStamp, DevExpress.Data.ColumnSortOrder.Descending)});
            this.viewLog.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridLogger_CustomDrawCell);
            // 
            // colLogLevel
            // 
            resources.ApplyResources(this.colLogLevel, "colLogLevel");
            this.colLogLevel.FieldName = "Type";
            this.colLogLevel.Name = "colLogLevel";
            this.colLogLevel.OptionsColumn.AllowFocus = false;
            // 
            // colLogStamp
            // 
            this.colLogStamp.AppearanceCell.Options.UseTextOptions = true;
            this.colLogStamp.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.colLogStamp.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            resources.ApplyResources(this.colLogStamp, "colLogStamp");
            this.colLogStamp.ColumnEdit = this.stampEditLog;
            this.colLogStamp.FieldName = "Stamp";
            this.colLogStamp.Name = "colLogStamp";
            this.colLogStamp.OptionsColumn.AllowFocus = false;
            // 
            // stampEditLog
            // 
            this.stampEditLog.DisplayFormat.FormatString = "G";
            this.stampEditLog.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.stampEditLog.Name = "stampEditLog";
            // 
            // colLogMessage
            // 
            resources.ApplyResources(this.colLogMessage, "colLogMessage");
            this.colLogMessage.ColumnEdit = this.memoEditLog;
            this.colLogMessage.FieldName = "Message";
            this.colLogMessage.Name = "colLogMessage";
            this.colLogMessage.OptionsColumn.AllowFocus = false;
            // 
            // memoEditLog
            // 
            this.memoEditLog.Name = "memoEditLog";
            this.memoEditLog.ScrollBars = System.Windows.Forms.ScrollBars.None;
            // 
            // StatusForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlMain);
            this.Name = "StatusForm";
            this.tabControlMain.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.gbDiagnostics.ResumeLayout(false);
            this.gbDiagnostics.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRequests)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewRequests)).EndInit();
            this.pnlDiagGeneral.ResumeLayout(false);
            this.pnlDiagGeneral.PerformLayout();
            this.gbS7Settings.ResumeLayout(false);
            this.gbStatus.ResumeLayout(false);
            this.gbStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPortNr)).EndInit();
            this.tabLog.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stampEditLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditLog)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Crownwood.DotNetMagic.Controls.TabControl tabControlMain;
        private Crownwood.DotNetMagic.Controls.TabPage tabGeneral;
        private GroupBox gbDiagnostics;
        private GroupBox gbStatus;
        private Label lbServiceStatus;
        private NumericUpDown numPortNr;
        private CheckBox ckAutoStart;
        private Button btnStop;
        private Button btnStart;
        private Label lbPort;
        private Label lbStatus;
        private Crownwood.DotNetMagic.Controls.TabPage tabLog;
        private Panel pnlDiagGeneral;
        private Label lbConnectedPDAServer;
        private TextBox tbConnectedHost;
        private DevExpress.XtraGrid.GridControl gridRequests;
        private DevExpress.XtraGrid.Views.Grid.GridView viewRequests;
        private DevExpress.XtraGrid.Columns.GridColumn colRequestModule;
        private DevExpress.XtraGrid.GridControl gridLog;
        private DevExpress.XtraGrid.Views.Grid.GridView viewLog;
        private DevExpress.XtraGrid.Columns.GridColumn colLogLevel;
        private DevExpress.XtraGrid.Columns.GridColumn colLogStamp;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit stampEditLog;
        private DevExpress.XtraGrid.Columns.GridColumn colLogMessage;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit memoEditLog;
        private DevExpress.XtraGrid.Columns.GridColumn colRequestTotalSize;
        private GroupBox gbS7Settings;
        private Button btnConfPGPC;

    }
}
