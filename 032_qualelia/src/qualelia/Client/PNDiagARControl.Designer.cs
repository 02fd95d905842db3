namespace qualelia.Client
{
    partial class PNDiagARControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PNDiagARControl));
            this.label5 = new System.Windows.Forms.Label();
            this.tbStatus = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbCtrlMac = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbArType = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbCreationTime = new System.Windows.Forms.TextBox();
            this.gridCR = new DevExpress.XtraGrid.GridControl();
            this.crContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.gridViewCR = new DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView();
            this.bandType = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colType = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandFrameId = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colFrameId = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandCycleCount = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colCycleCount = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandDataStatus = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colDataStatus = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandTransferStatus = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colTransferStatus = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandDataLength = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colDataLength = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandCycleTime = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.bandCycleConf = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colSendCycle = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandCycleMin = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colCycleMin = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandCycleAvg = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colCycleAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandCycleMax = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colCycleMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandWatchdog = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colWatchdog = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.gridSlots = new DevExpress.XtraGrid.GridControl();
            this.gridViewSlots = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSlot = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSlotProp = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModuleID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInputLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOutputLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lbDataHeader = new System.Windows.Forms.Label();
            this.lbData = new System.Windows.Forms.Label();
            this.pnlSlots = new System.Windows.Forms.Panel();
            this.pnlData = new System.Windows.Forms.Panel();
            this.btCreateDiag = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridCR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSlots)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSlots)).BeginInit();
            this.pnlSlots.SuspendLayout();
            this.pnlData.SuspendLayout();
            this.SuspendLayout();
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbStatus
            // 
            resources.ApplyResources(this.tbStatus, "tbStatus");
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbCtrlMac
            // 
            resources.ApplyResources(this.tbCtrlMac, "tbCtrlMac");
            this.tbCtrlMac.Name = "tbCtrlMac";
            this.tbCtrlMac.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbArType
            // 
            resources.ApplyResources(this.tbArType, "tbArType");
            this.tbArType.Name = "tbArType";
            this.tbArType.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbCreationTime
            // 
            resources.ApplyResources(this.tbCreationTime, "tbCreationTime");
            this.tbCreationTime.Name = "tbCreationTime";
            this.tbCreationTime.ReadOnly = true;
            // 
            // gridCR
            // 
            resources.ApplyResources(this.gridCR, "gridCR");
            this.gridCR.ContextMenuStrip = this.crContextMenu;
            this.gridCR.MainView = this.gridViewCR;
            this.gridCR.Name = "gridCR";
            this.gridCR.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridCR.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewCR});
            // 
            // crContextMenu
            // 
            this.crContextMenu.Name = "crContextMenu";
            resources.ApplyResources(this.crContextMenu, "crContextMenu");
            // 
            // gridViewCR
            // 
            this.gridViewCR.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewCR.Appearance.EvenRow.BackColor")));
            this.gridViewCR.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewCR.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewCR.Appearance.OddRow.BackColor")));
            this.gridViewCR.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewCR.Appearance.Row.Options.UseTextOptions = true;
            this.gridViewCR.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridViewCR.Appearance.Row.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.gridViewCR.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.bandType,
            this.bandFrameId,
            this.bandCycleCount,
            this.bandDataStatus,
            this.bandTransferStatus,
            this.bandDataLength,
            this.bandCycleTime,
            this.bandWatchdog});
            this.gridViewCR.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colType,
            this.colFrameId,
            this.colCycleCount,
            this.colDataStatus,
            this.colTransferStatus,
            this.colDataLength,
            this.colSendCycle,
            this.colCycleMin,
            this.colCycleAvg,
            this.colCycleMax,
            this.colWatchdog});
            this.gridViewCR.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewCR.GridControl = this.gridCR;
            resources.ApplyResources(this.gridViewCR, "gridViewCR");
            this.gridViewCR.Name = "gridViewCR";
            this.gridViewCR.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewCR.OptionsBehavior.Editable = false;
            this.gridViewCR.OptionsCustomization.AllowBandMoving = false;
            this.gridViewCR.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewCR.OptionsCustomization.AllowFilter = false;
            this.gridViewCR.OptionsCustomization.AllowGroup = false;
            this.gridViewCR.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewCR.OptionsCustomization.AllowSort = false;
            this.gridViewCR.OptionsMenu.EnableColumnMenu = false;
            this.gridViewCR.OptionsMenu.EnableFooterMenu = false;
            this.gridViewCR.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewCR.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewCR.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewCR.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewCR.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewCR.OptionsView.ColumnAutoWidth = true;
            this.gridViewCR.OptionsView.ShowColumnHeaders = false;
            this.gridViewCR.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewCR.OptionsView.ShowGroupPanel = false;
            this.gridViewCR.PreviewLineCount = 1;
            this.gridViewCR.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridViewCR_RowStyle);
            this.gridViewCR.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewCR_FocusedRowChanged);
            // 
            // bandType
            // 
            resources.ApplyResources(this.bandType, "bandType");
            this.bandType.Columns.Add(this.colType);
            this.bandType.VisibleIndex = 0;
            // 
            // colType
            // 
            resources.ApplyResources(this.colType, "colType");
            this.colType.FieldName = "Type";
            this.colType.Name = "colType";
            // 
            // bandFrameId
            // 
            resources.ApplyResources(this.bandFrameId, "bandFrameId");
            this.bandFrameId.Columns.Add(this.colFrameId);
            this.bandFrameId.VisibleIndex = 1;
            // 
            // colFrameId
            // 
            resources.ApplyResources(this.colFrameId, "colFrameId");
            this.colFrameId.FieldName = "FrameId";
            this.colFrameId.Name = "colFrameId";
            // 
            // bandCycleCount
            // 
            resources.ApplyResources(this.bandCycleCount, "bandCycleCount");
            this.bandCycleCount.Columns.Add(this.colCycleCount);
            this.bandCycleCount.VisibleIndex = 2;
            // 
            // colCycleCount
            // 
            resources.ApplyResources(this.colCycleCount, "colCycleCount");
            this.colCycleCount.FieldName = "CycleCount";
            this.colCycleCount.Name = "colCycleCount";
            // 
            // bandDataStatus
            // 
            resources.ApplyResources(this.bandDataStatus, "bandDataStatus");
            this.bandDataStatus.Columns.Add(this.colDataStatus);
            this.bandDataStatus.VisibleIndex = 3;
            // 
            // colDataStatus
            // 
            resources.ApplyResources(this.colDataStatus, "colDataStatus");
            this.colDataStatus.FieldName = "DataStatus";
            this.colDataStatus.Name = "colDataStatus";
            // 
            // bandTransferStatus
            // 
            resources.ApplyResources(this.bandTransferStatus, "bandTransferStatus");
            this.bandTransferStatus.Columns.Add(this.colTransferStatus);
            this.bandTransferStatus.VisibleIndex = 4;
            // 
            // colTransferStatus
            // 
            resources.ApplyResources(this.colTransferStatus, "colTransferStatus");
            this.colTransferStatus.FieldName = "TransferStatus";
            this.colTransferStatus.Name = "colTransferStatus";
            // 
            // bandDataLength
            // 
            resources.ApplyResources(this.bandDataLength, "bandDataLength");
            this.bandDataLength.Columns.Add(this.colDataLength);
            this.bandDataLength.VisibleIndex = 5;
            // 
            // colDataLength
            // 
            resources.ApplyResources(this.colDataLength, "colDataLength");
            this.colDataLength.FieldName = "DataLength";
            this.colDataLength.Name = "colDataLength";
            // 
            // bandCycleTime
            // 
            resources.ApplyResources(this.bandCycleTime, "bandCycleTime");
            this.bandCycleTime.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.bandCycleConf,
            this.bandCycleMin,
            this.bandCycleAvg,
            this.bandCycleMax});
            this.bandCycleTime.VisibleIndex = 6;
            // 
            // bandCycleConf
            // 
            resources.ApplyResources(this.bandCycleConf, "bandCycleConf");
            this.bandCycleConf.Columns.Add(this.colSendCycle);
            this.bandCycleConf.VisibleIndex = 0;
            // 
            // colSendCycle
            // 
            resources.ApplyResources(this.colSendCycle, "colSendCycle");
            this.colSendCycle.FieldName = "CycleTime";
            this.colSendCycle.Name = "colSendCycle";
            // 
            // bandCycleMin
            // 
            resources.ApplyResources(this.bandCycleMin, "bandCycleMin");
            this.bandCycleMin.Columns.Add(this.colCycleMin);
            this.bandCycleMin.VisibleIndex = 1;
            // 
            // colCycleMin
            // 
            resources.ApplyResources(this.colCycleMin, "colCycleMin");
            this.colCycleMin.FieldName = "CycleMin";
            this.colCycleMin.Name = "colCycleMin";
            // 
            // bandCycleAvg
            // 
            resources.ApplyResources(this.bandCycleAvg, "bandCycleAvg");
            this.bandCycleAvg.Columns.Add(this.colCycleAvg);
            this.bandCycleAvg.VisibleIndex = 2;
            // 
            // colCycleAvg
            // 
            resources.ApplyResources(this.colCycleAvg, "colCycleAvg");
            this.colCycleAvg.FieldName = "CycleAvg";
            this.colCycleAvg.Name = "colCycleAvg";
            // 
            // bandCycleMax
            // 
            resources.ApplyResources(this.bandCycleMax, "bandCycleMax");
            this.bandCycleMax.Columns.Add(this.colCycleMax);
            this.bandCycleMax.VisibleIndex = 3;
            // 
            // colCycleMax
            // 
            resources.ApplyResources(this.colCycleMax, "colCycleMax");
            this.colCycleMax.FieldName = "CycleMax";
            this.colCycleMax.Name = "colCycleMax";
            // 
            // bandWatchdog
            // 
            resources.ApplyResources(this.bandWatchdog, "bandWatchdog");
            this.bandWatchdog.Columns.Add(this.colWatchdog);
            this.bandWatchdog.VisibleIndex = 7;
            // 
            // colWatchdog
            // 
            resources.ApplyResources(this.colWatchdog, "colWatchdog");
            this.colWatchdog.FieldName = "Watchdog";
            this.colWatchdog.Name = "colWatchdog";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // gridSlots
            // 
            resources.ApplyResources(this.gridSlots, "gridSlots");
            this.gridSlots.MainView = this.gridViewSlots;
            this.gridSlots.Name = "gridSlots";
            this.gridSlots.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewSlots});
            // 
            // gridViewSlots
            // 
            this.gridViewSlots.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewSlots.Appearance.EvenRow.BackColor")));
            this.gridViewSlots.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewSlots.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewSlots.Appearance.FocusedRow.BackColor")));
            this.gridViewSlots.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridViewSlots.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewSlots.Appearance.OddRow.BackColor")));
            this.gridViewSlots.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewSlots.Appearance.Row.Options.UseTextOptions = true;
            this.gridViewSlots.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridViewSlots.Appearance.Row.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.gridViewSlots.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSlot,
            this.colSlotProp,
            this.colModuleID,
            this.colInputLength,
            this.colOutputLength});
            this.gridViewSlots.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewSlots.GridControl = this.gridSlots;
            resources.ApplyResources(this.gridViewSlots, "gridViewSlots");
            this.gridViewSlots.Name = "gridViewSlots";
            this.gridViewSlots.OptionsBehavior.Editable = false;
            this.gridViewSlots.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewSlots.OptionsCustomization.AllowFilter = false;
            this.gridViewSlots.OptionsCustomization.AllowGroup = false;
            this.gridViewSlots.OptionsCustomization.AllowSort = false;
            this.gridViewSlots.OptionsMenu.EnableColumnMenu = false;
            this.gridViewSlots.OptionsMenu.EnableFooterMenu = false;
            this.gridViewSlots.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewSlots.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewSlots.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewSlots.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewSlots.OptionsView.RowAutoHeight = true;
            this.gridViewSlots.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewSlots.OptionsView.ShowGroupPanel = false;
            this.gridViewSlots.PreviewLineCount = 1;
            this.gridViewSlots.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewSlots_FocusedRowChanged);
            // 
            // colSlot
            // 
            resources.ApplyResources(this.colSlot, "colSlot");
            this.colSlot.FieldName = "Slot";
            this.colSlot.Name = "colSlot";
            // 
            // colSlotProp
            // 
            resources.ApplyResources(this.colSlotProp, "colSlotProp");
            this.colSlotProp.FieldName = "Properties";
            this.colSlotProp.Name = "colSlotProp";
            // 
            // colModuleID
            // 
            resources.ApplyResources(this.colModuleID, "colModuleID");
            this.colModuleID.FieldName = "ModuleID";
            this.colModuleID.Name = "colModuleID";
            // 
            // colInputLength
            // 
            resources.ApplyResources(this.colInputLength, "colInputLength");
            this.colInputLength.FieldName = "InputLength";
            this.colInputLength.Name = "colInputLength";
            // 
            // colOutputLength
            // 
            resources.ApplyResources(this.colOutputLength, "colOutputLength");
            this.colOutputLength.FieldName = "OutputLength";
            this.colOutputLength.Name = "colOutputLength";
            // 
            // lbDataHeader
            // 
            resources.ApplyResources(this.lbDataHeader, "lbDataHeader");
            this.lbDataHeader.Name = "lbDataHeader";
            // 
            // lbData
            // 
            resources.ApplyResources(this.lbData, "lbData");
            this.lbData.Name = "lbData";
            // 
            // pnlSlots
            // 
            this.pnlSlots.Controls.Add(this.label6);
            this.pnlSlots.Controls.Add(this.gridSlots);
            resources.ApplyResources(this.pnlSlots, "pnlSlots");
            this.pnlSlots.Name = "pnlSlots";
            // 
            // pnlData
            // 
            this.pnlData.Controls.Add(this.lbDataHeader);
            this.pnlData.Controls.Add(this.lbData);
            resources.ApplyResources(this.pnlData, "pnlData");
            this.pnlData.Name = "pnlData";
            // 
            // btCreateDiag
            // 
            resources.ApplyResources(this.btCreateDiag, "btCreateDiag");
            this.btCreateDiag.Name = "btCreateDiag";
            this.btCreateDiag.UseVisualStyleBackColor = true;
            this.btCreateDiag.Click += new System.EventHandler(this.CreateDiagbuttonClick);
            // 
            // PNDiagARControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btCreateDiag);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.gridCR);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbCreationTime);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbArType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbCtrlMac);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbStatus);
            this.Controls.Add(this.pnlSlots);
            this.Controls.Add(this.pnlData);
            this.Name = "PNDiagARControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridCR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSlots)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSlots)).EndInit();
            this.pnlSlots.ResumeLayout(false);
            this.pnlSlots.PerformLayout();
            this.pnlData.ResumeLayout(false);
            this.pnlData.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbCtrlMac;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbArType;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbCreationTime;
        private DevExpress.XtraGrid.GridControl gridCR;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private DevExpress.XtraGrid.GridControl gridSlots;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewSlots;
        private DevExpress.XtraGrid.Columns.GridColumn colSlot;
        private DevExpress.XtraGrid.Columns.GridColumn colSlotProp;
        private DevExpress.XtraGrid.Columns.GridColumn colModuleID;
        private DevExpress.XtraGrid.Columns.GridColumn colInputLength;
        private DevExpress.XtraGrid.Columns.GridColumn colOutputLength;
        private System.Windows.Forms.ContextMenuStrip crContextMenu;
        private DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView gridViewCR;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colType;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colFrameId;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colCycleCount;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDataStatus;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colTransferStatus;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDataLength;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSendCycle;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colCycleMin;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colCycleAvg;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colCycleMax;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colWatchdog;
        private System.Windows.Forms.Label lbDataHeader;
        private System.Windows.Forms.Label lbData;
        private System.Windows.Forms.Panel pnlSlots;
        private System.Windows.Forms.Panel pnlData;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandType;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandFrameId;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandCycleCount;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandDataStatus;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandTransferStatus;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandDataLength;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandCycleTime;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandCycleConf;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandCycleMin;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandCycleAvg;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandCycleMax;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandWatchdog;
        private System.Windows.Forms.Button btCreateDiag;
    }
}
