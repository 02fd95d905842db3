namespace qualelia.Client
{
	partial class LoadAddressBooksForm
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadAddressBooksForm));
			this.btOk = new System.Windows.Forms.Button();
			this.lbInfo = new System.Windows.Forms.Label();
			this.picInfo = new System.Windows.Forms.PictureBox();
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.advBandedGridView1 = new DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView();
			this.bandName = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colSelected = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.bandProject = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colProjVer = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colProjSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.bandLoaded = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.gridBand5 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
			this.colLoadedVer = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.colLoadedSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.picInfo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.advBandedGridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// btOk
			// 
			resources.ApplyResources(this.btOk, "btOk");
			this.btOk.Name = "btOk";
			this.btOk.UseVisualStyleBackColor = true;
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// lbInfo
			// 
			resources.ApplyResources(this.lbInfo, "lbInfo");
			this.lbInfo.Name = "lbInfo";
			// 
			// picInfo
			// 
			resources.ApplyResources(this.picInfo, "picInfo");
			this.picInfo.Name = "picInfo";
			this.picInfo.TabStop = false;
			// 
			// gridControl1
			// 
			resources.ApplyResources(this.gridControl1, "gridControl1");
			this.gridControl1.MainView = this.advBandedGridView1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemCheckEdit1});
			this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.advBandedGridView1});
			// 
			// advBandedGridView1
			// 
			this.advBandedGridView1.Appearance.HeaderPanelBackground.BackColor = ((System.Drawing.Color)(resources.GetObject("advBandedGridView1.Appearance.HeaderPanelBackground.BackColor")));
			this.advBandedGridView1.Appearance.HeaderPanelBackground.Options.UseBackColor = true;
			this.advBandedGridView1.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
			this.bandName,
			this.gridBand3,
			this.bandProject,
			this.bandLoaded});
			this.advBandedGridView1.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
			this.colName,
			this.colSelected,
			this.colProjVer,
			this.colProjSize,
			this.colLoadedVer,
			this.colLoadedSize});
			this.advBandedGridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.advBandedGridView1.GridControl = this.gridControl1;
			this.advBandedGridView1.Name = "advBandedGridView1";
			this.advBandedGridView1.OptionsCustomization.AllowBandMoving = false;
			this.advBandedGridView1.OptionsCustomization.AllowChangeBandParent = true;
			this.advBandedGridView1.OptionsCustomization.AllowChangeColumnParent = true;
			this.advBandedGridView1.OptionsCustomization.AllowColumnMoving = false;
			this.advBandedGridView1.OptionsCustomization.AllowFilter = false;
			this.advBandedGridView1.OptionsCustomization.AllowGroup = false;
			this.advBandedGridView1.OptionsCustomization.AllowQuickHideColumns = false;
			this.advBandedGridView1.OptionsMenu.EnableColumnMenu = false;
			this.advBandedGridView1.OptionsMenu.EnableFooterMenu = false;
			this.advBandedGridView1.OptionsMenu.EnableGroupPanelMenu = false;
			this.advBandedGridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.advBandedGridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.advBandedGridView1.OptionsSelection.EnableAppearanceHideSelection = false;
			this.advBandedGridView1.OptionsView.ColumnAutoWidth = true;
			this.advBandedGridView1.OptionsView.ShowColumnHeaders = false;
			this.advBandedGridView1.OptionsView.ShowGroupPanel = false;
			this.advBandedGridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
			// 
			// bandName
			// 
			resources.ApplyResources(this.bandName, "bandName");
			this.bandName.Columns.Add(this.colName);
			this.bandName.VisibleIndex = 0;
			// 
			// colName
			// 
			resources.ApplyResources(this.colName, "colName");
			this.colName.FieldName = "Name";
			this.colName.Name = "colName";
			this.colName.OptionsColumn.AllowEdit = false;
			this.colName.RowCount = 2;
			// 
			// gridBand3
			// 
			resources.ApplyResources(this.gridBand3, "gridBand3");
			this.gridBand3.Columns.Add(this.colSelected);
			this.gridBand3.VisibleIndex = 1;
			// 
			// colSelected
			// 
			resources.ApplyResources(this.colSelected, "colSelected");
			this.colSelected.ColumnEdit = this.repositoryItemCheckEdit1;
			this.colSelected.FieldName = "SelectedForImport";
			this.colSelected.Name = "colSelected";
			this.colSelected.RowCount = 2;
			// 
			// repositoryItemCheckEdit1
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// bandProject
			// 
			resources.ApplyResources(this.bandProject, "bandProject");
			this.bandProject.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
			this.gridBand1});
			this.bandProject.VisibleIndex = 2;
			// 
			// gridBand1
			// 
			resources.ApplyResources(this.gridBand1, "gridBand1");
			this.gridBand1.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
			this.gridBand2});
			this.gridBand1.VisibleIndex = 0;
			// 
			// gridBand2
			// 
			resources.ApplyResources(this.gridBand2, "gridBand2");
			this.gridBand2.Columns.Add(this.colProjVer);
			this.gridBand2.Columns.Add(this.colProjSize);
			this.gridBand2.VisibleIndex = 0;
			// 
			// colProjVer
			// 
			resources.ApplyResources(this.colProjVer, "colProjVer");
			this.colProjVer.FieldName = "ProjectCreated";
			this.colProjVer.Name = "colProjVer";
			this.colProjVer.OptionsColumn.AllowEdit = false;
			// 
			// colProjSize
			// 
			resources.ApplyResources(this.colProjSize, "colProjSize");
			this.colProjSize.FieldName = "ProjectSize";
			this.colProjSize.Name = "colProjSize";
			this.colProjSize.OptionsColumn.AllowEdit = false;
			this.colProjSize.RowIndex = 1;
			// 
			// bandLoaded
			// 
			resources.ApplyResources(this.bandLoaded, "bandLoaded");
			this.bandLoaded.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
			this.gridBand4});
			this.bandLoaded.VisibleIndex = 3;
			// 
			// gridBand4
			// 
			resources.ApplyResources(this.gridBand4, "gridBand4");
			this.gridBand4.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
			this.gridBand5});
			this.gridBand4.VisibleIndex = 0;
			// 
			// gridBand5
			// 
			resources.ApplyResources(this.gridBand5, "gridBand5");
			this.gridBand5.Columns.Add(this.colLoadedVer);
			this.gridBand5.Columns.Add(this.colLoadedSize);
			this.gridBand5.VisibleIndex = 0;
			// 
			// colLoadedVer
			// 
			resources.ApplyResources(this.colLoadedVer, "colLoadedVer");
			this.colLoadedVer.FieldName = "LoadedCreated";
			this.colLoadedVer.Name = "colLoadedVer";
			this.colLoadedVer.OptionsColumn.AllowEdit = false;
			// 
			// colLoadedSize
			// 
			resources.ApplyResources(this.colLoadedSize, "colLoadedSize");
			this.colLoadedSize.FieldName = "LoadedSize";
			this.colLoadedSize.Name = "colLoadedSize";
			this.colLoadedSize.OptionsColumn.AllowEdit = false;
			this.colLoadedSize.RowIndex = 1;
			// 
			// btCancel
			// 
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// LoadAddressBooksForm
			// 
			this.AcceptButton = this.btOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.ControlBox = false;
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.gridControl1);
			this.Controls.Add(this.lbInfo);
			this.Controls.Add(this.picInfo);
			this.Controls.Add(this.btOk);
			this.Name = "LoadAddressBooksForm";
			((System.ComponentModel.ISupportInitialize)(this.picInfo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.advBandedGridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button btOk;
		private System.Windows.Forms.Label lbInfo;
		private System.Windows.Forms.PictureBox picInfo;
		private DevExpress.XtraGrid.GridControl gridControl1;
		private DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView advBandedGridView1;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colName;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colProjVer;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colProjSize;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colLoadedVer;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colLoadedSize;
		private System.Windows.Forms.Button btCancel;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSelected;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandName;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandProject;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandLoaded;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;
		private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand5;
	}
}
