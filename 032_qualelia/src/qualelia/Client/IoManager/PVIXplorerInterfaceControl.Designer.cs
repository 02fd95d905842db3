namespace qualelia.Client.IoManager
{
	partial class PVIXplorerInterfaceControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PVIXplorerInterfaceControl));
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.bandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
			this.colName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colError = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colDataSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colUpdateAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colMin = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
			this.btResetCounters = new System.Windows.Forms.Button();
			this.ckClear = new System.Windows.Forms.CheckBox();
			this.ckAllowInaccessible = new System.Windows.Forms.CheckBox();
			this.ckAllowInaccessibleSymbols = new System.Windows.Forms.CheckBox();
			this.btOpenLogFile = new System.Windows.Forms.Button();
			this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand10 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand6 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand7 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand8 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand9 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl1
			// 
			resources.ApplyResources(this.gridControl1, "gridControl1");
			this.gridControl1.MainView = this.bandedGridView1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemTextEdit1});
			this.gridControl1.ToolTipController = this.toolTipController1;
			this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.bandedGridView1});
			// 
			// bandedGridView1
			// 
			this.bandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
			this.gridBand1,
			this.gridBand2,
			this.gridBand5,
			this.gridBand10,
			this.gridBand4});
			this.bandedGridView1.ColumnPanelRowHeight = 40;
			this.bandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
			this.colName,
			this.colError,
			this.colUpdateAct,
			this.colAct,
			this.colAvg,
			this.colMin,
			this.colMax,
			this.colDataSize});
			this.bandedGridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.bandedGridView1.GridControl = this.gridControl1;
			this.bandedGridView1.IndicatorWidth = 28;
			this.bandedGridView1.Name = "bandedGridView1";
			this.bandedGridView1.OptionsBehavior.AutoSelectAllInEditor = false;
			this.bandedGridView1.OptionsBehavior.Editable = false;
			this.bandedGridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
			this.bandedGridView1.OptionsCustomization.AllowColumnMoving = false;
			this.bandedGridView1.OptionsCustomization.AllowFilter = false;
			this.bandedGridView1.OptionsCustomization.AllowGroup = false;
			this.bandedGridView1.OptionsCustomization.AllowSort = false;
			this.bandedGridView1.OptionsMenu.EnableColumnMenu = false;
			this.bandedGridView1.OptionsMenu.EnableFooterMenu = false;
			this.bandedGridView1.OptionsMenu.EnableGroupPanelMenu = false;
			this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.bandedGridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.bandedGridView1.OptionsSelection.EnableAppearanceHideSelection = false;
			this.bandedGridView1.OptionsView.ShowColumnHeaders = false;
			this.bandedGridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.bandedGridView1.OptionsView.ShowGroupPanel = false;
			this.bandedGridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.bandedGridView1_CustomDrawRowIndicator);
			this.bandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.bandedGridView1_CustomDrawCell);
			// 
			// colName
			// 
			resources.ApplyResources(this.colName, "colName");
			this.colName.FieldName = "Name";
			this.colName.Name = "colName";
			// 
			// colError
			// 
			this.colError.AppearanceCell.Options.UseTextOptions = true;
			this.colError.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colError, "colError");
			this.colError.FieldName = "NrErrors";
			this.colError.Name = "colError";
			// 
			// colDataSize
			// 
			this.colDataSize.AppearanceCell.Options.UseTextOptions = true;
			this.colDataSize.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colDataSize, "colDataSize");
			this.colDataSize.FieldName = "DataSize";
			this.colDataSize.Name = "colDataSize";
			// 
			// colUpdateAct
			// 
			this.colUpdateAct.AppearanceCell.Options.UseTextOptions = true;
			this.colUpdateAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colUpdateAct, "colUpdateAct");
			this.colUpdateAct.FieldName = "ActUpdateTime";
			this.colUpdateAct.Name = "colUpdateAct";
			// 
			// colAct
			// 
			this.colAct.AppearanceCell.Options.UseTextOptions = true;
			this.colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colAct, "colAct");
			this.colAct.FieldName = "ActRespTime";
			this.colAct.Name = "colAct";
			// 
			// colAvg
			// 
			this.colAvg.AppearanceCell.Options.UseTextOptions = true;
			this.colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colAvg, "colAvg");
			this.colAvg.FieldName = "AvgRespTime";
			this.colAvg.Name = "colAvg";
			// 
			// colMin
			// 
			this.colMin.AppearanceCell.Options.UseTextOptions = true;
			this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colMin, "colMin");
			this.colMin.FieldName = "MinRespTime";
			this.colMin.Name = "colMin";
			// 
			// colMax
			// 
			this.colMax.AppearanceCell.Options.UseTextOptions = true;
			this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colMax, "colMax");
			this.colMax.FieldName = "MaxRespTime";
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
			this.toolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
			this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.bandedGridView1_GetActiveObjectInfo);
			// 
			// btResetCounters
			// 
			resources.ApplyResources(this.btResetCounters, "btResetCounters");
			this.btResetCounters.Name = "btResetCounters";
			this.btResetCounters.Click += new System.EventHandler(this.btResetCounters_Click);
			// 
			// ckClear
			// 
			resources.ApplyResources(this.ckClear, "ckClear");
			this.ckClear.Name = "ckClear";
			this.ckClear.UseVisualStyleBackColor = true;
			// 
			// ckAllowInaccessible
			// 
			resources.ApplyResources(this.ckAllowInaccessible, "ckAllowInaccessible");
			this.ckAllowInaccessible.Name = "ckAllowInaccessible";
			// 
			// ckAllowInaccessibleSymbols
			// 
			resources.ApplyResources(this.ckAllowInaccessibleSymbols, "ckAllowInaccessibleSymbols");
			this.ckAllowInaccessibleSymbols.Name = "ckAllowInaccessibleSymbols";
			// 
			// btOpenLogFile
			// 
			resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
			this.btOpenLogFile.Name = "btOpenLogFile";
			this.btOpenLogFile.UseVisualStyleBackColor = true;
			this.btOpenLogFile.Click += new System.EventHandler(this.btOpenLogFile_Click);
			// 
			// gridBand1
			// 
			resources.ApplyResources(this.gridBand1, "gridBand1");
			this.gridBand1.Columns.Add(this.colName);
			this.gridBand1.OptionsBand.AllowMove = false;
			this.gridBand1.VisibleIndex = 0;
			// 
			// gridBand2
			// 
			resources.ApplyResources(this.gridBand2, "gridBand2");
			this.gridBand2.Columns.Add(this.colError);
			this.gridBand2.OptionsBand.AllowMove = false;
			this.gridBand2.VisibleIndex = 1;
			// 
			// gridBand5
			// 
			resources.ApplyResources(this.gridBand5, "gridBand5");
			this.gridBand5.Columns.Add(this.colDataSize);
			this.gridBand5.OptionsBand.AllowMove = false;
			this.gridBand5.VisibleIndex = 2;
			// 
			// gridBand10
			// 
			resources.ApplyResources(this.gridBand10, "gridBand10");
			this.gridBand10.Columns.Add(this.colUpdateAct);
			this.gridBand10.OptionsBand.AllowMove = false;
			this.gridBand10.VisibleIndex = 3;
			// 
			// gridBand4
			// 
			resources.ApplyResources(this.gridBand4, "gridBand4");
			this.gridBand4.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
			this.gridBand6,
			this.gridBand7,
			this.gridBand8,
			this.gridBand9});
			this.gridBand4.OptionsBand.AllowMove = false;
			this.gridBand4.VisibleIndex = 4;
			// 
			// gridBand6
			// 
			resources.ApplyResources(this.gridBand6, "gridBand6");
			this.gridBand6.Columns.Add(this.colAct);
			this.gridBand6.OptionsBand.AllowMove = false;
			this.gridBand6.VisibleIndex = 0;
			// 
			// gridBand7
			// 
			resources.ApplyResources(this.gridBand7, "gridBand7");
			this.gridBand7.Columns.Add(this.colAvg);
			this.gridBand7.OptionsBand.AllowMove = false;
			this.gridBand7.VisibleIndex = 1;
			// 
			// gridBand8
			// 
			resources.ApplyResources(this.gridBand8, "gridBand8");
			this.gridBand8.Columns.Add(this.colMin);
			this.gridBand8.OptionsBand.AllowMove = false;
			this.gridBand8.VisibleIndex = 2;
			// 
			// gridBand9
			// 
			resources.ApplyResources(this.gridBand9, "gridBand9");
			this.gridBand9.Columns.Add(this.colMax);
			this.gridBand9.OptionsBand.AllowMove = false;
			this.gridBand9.VisibleIndex = 3;
			// 
			// PVIXplorerInterfaceControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btOpenLogFile);
			this.Controls.Add(this.ckAllowInaccessibleSymbols);
			this.Controls.Add(this.ckAllowInaccessible);
			this.Controls.Add(this.ckClear);
			this.Controls.Add(this.btResetCounters);
			this.Controls.Add(this.gridControl1);
			this.Name = "PVIXplorerInterfaceControl";
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bandedGridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private DevExpress.XtraGrid.GridControl gridControl1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private System.Windows.Forms.Button btResetCounters;
		private System.Windows.Forms.CheckBox ckClear;
		private System.Windows.Forms.CheckBox ckAllowInaccessible;
		private System.Windows.Forms.CheckBox ckAllowInaccessibleSymbols;
		protected DevExpress.Utils.ToolTipController toolTipController1;
		private System.Windows.Forms.Button btOpenLogFile;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bandedGridView1;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colName;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colError;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAct;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colAvg;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMin;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colMax;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colDataSize;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colUpdateAct;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand5;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand10;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand6;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand7;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand8;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand9;
	}
}
