namespace PhasorDiagram {
	partial class SymmetryTable {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymmetryTable));
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colArrow = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colFunction = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colEffU1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colPhaseU1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colEffU2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colPhaseU2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colEffU3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colPhaseU3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colRatios = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
			this.repositoryItemColorEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl
			// 
			this.gridControl.EmbeddedNavigator.Name = "";
			resources.ApplyResources(this.gridControl, "gridControl");
			this.gridControl.MainView = this.gridView;
			this.gridControl.Name = "gridControl";
			this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemCheckEdit1,
			this.repositoryItemSpinEdit1,
			this.repositoryItemColorEdit1,
			this.repositoryItemColorEdit2,
			this.repositoryItemTextEdit1});
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView});
			// 
			// gridView
			// 
			this.gridView.BestFitMaxRowCount = 2;
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colArrow,
			this.colFunction,
			this.colEffU1,
			this.colPhaseU1,
			this.colEffU2,
			this.colPhaseU2,
			this.colEffU3,
			this.colPhaseU3,
			this.colRatios});
			this.gridView.DetailHeight = 250;
			this.gridView.GridControl = this.gridControl;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView.OptionsCustomization.AllowColumnMoving = false;
			this.gridView.OptionsCustomization.AllowFilter = false;
			this.gridView.OptionsCustomization.AllowGroup = false;
			this.gridView.OptionsCustomization.AllowSort = false;
			this.gridView.OptionsFilter.AllowColumnMRUFilterList = false;
			this.gridView.OptionsFilter.AllowFilterEditor = false;
			this.gridView.OptionsFilter.AllowMRUFilterList = false;
			this.gridView.OptionsMenu.EnableColumnMenu = false;
			this.gridView.OptionsMenu.EnableFooterMenu = false;
			this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
			this.gridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
			this.gridView.OptionsView.ShowGroupPanel = false;
			// 
			// colArrow
			// 
			this.colArrow.Name = "colArrow";
			this.colArrow.OptionsColumn.AllowEdit = false;
			this.colArrow.OptionsColumn.AllowMove = false;
			this.colArrow.OptionsColumn.AllowSize = false;
			this.colArrow.OptionsColumn.FixedWidth = true;
			this.colArrow.OptionsColumn.ReadOnly = true;
			resources.ApplyResources(this.colArrow, "colArrow");
			// 
			// colFunction
			// 
			resources.ApplyResources(this.colFunction, "colFunction");
			this.colFunction.FieldName = "SymmetryValue";
			this.colFunction.Name = "colFunction";
			this.colFunction.OptionsColumn.AllowEdit = false;
			this.colFunction.OptionsColumn.AllowMove = false;
			this.colFunction.OptionsColumn.ReadOnly = true;
			// 
			// colEffU1
			// 
			resources.ApplyResources(this.colEffU1, "colEffU1");
			this.colEffU1.FieldName = "CurrentAmplitudeU1";
			this.colEffU1.Name = "colEffU1";
			this.colEffU1.OptionsColumn.AllowEdit = false;
			this.colEffU1.OptionsColumn.AllowMove = false;
			this.colEffU1.OptionsColumn.ReadOnly = true;
			// 
			// colPhaseU1
			// 
			resources.ApplyResources(this.colPhaseU1, "colPhaseU1");
			this.colPhaseU1.FieldName = "CurrentPhaseU1";
			this.colPhaseU1.Name = "colPhaseU1";
			this.colPhaseU1.OptionsColumn.AllowEdit = false;
			this.colPhaseU1.OptionsColumn.AllowMove = false;
			this.colPhaseU1.OptionsColumn.ReadOnly = true;
			// 
			// colEffU2
			// 
			resources.ApplyResources(this.colEffU2, "colEffU2");
			this.colEffU2.FieldName = "CurrentAmplitudeU2";
			this.colEffU2.Name = "colEffU2";
			this.colEffU2.OptionsColumn.AllowEdit = false;
			this.colEffU2.OptionsColumn.AllowMove = false;
			this.colEffU2.OptionsColumn.ReadOnly = true;
			// 
			// colPhaseU2
			// 
			resources.ApplyResources(this.colPhaseU2, "colPhaseU2");
			this.colPhaseU2.FieldName = "CurrentPhaseU2";
			this.colPhaseU2.Name = "colPhaseU2";
			this.colPhaseU2.OptionsColumn.AllowEdit = false;
			this.colPhaseU2.OptionsColumn.AllowMove = false;
			// 
			// colEffU3
			// 
			resources.ApplyResources(this.colEffU3, "colEffU3");
			this.colEffU3.FieldName = "CurrentAmplitudeU3";
			this.colEffU3.Name = "colEffU3";
			this.colEffU3.OptionsColumn.AllowEdit = false;
			this.colEffU3.OptionsColumn.AllowMove = false;
			this.colEffU3.OptionsColumn.ReadOnly = true;
			// 
			// colPhaseU3
			// 
			resources.ApplyResources(this.colPhaseU3, "colPhaseU3");
			this.colPhaseU3.FieldName = "CurrentPhaseU3";
			this.colPhaseU3.Name = "colPhaseU3";
			this.colPhaseU3.OptionsColumn.AllowEdit = false;
			this.colPhaseU3.OptionsColumn.AllowMove = false;
			this.colPhaseU3.OptionsColumn.ReadOnly = true;
			// 
			// colRatios
			// 
			resources.ApplyResources(this.colRatios, "colRatios");
			this.colRatios.FieldName = "CurrentSymmetryRatio";
			this.colRatios.Name = "colRatios";
			this.colRatios.OptionsColumn.AllowEdit = false;
			this.colRatios.OptionsColumn.AllowMove = false;
			this.colRatios.OptionsColumn.ReadOnly = true;
			// 
			// repositoryItemCheckEdit1
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			this.repositoryItemCheckEdit1.ReadOnly = true;
			// 
			// repositoryItemSpinEdit1
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
			this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEdit1.IsFloatValue = false;
			this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
			this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
			4,
			0,
			0,
			0});
			this.repositoryItemSpinEdit1.MinValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
			// 
			// repositoryItemColorEdit1
			// 
			resources.ApplyResources(this.repositoryItemColorEdit1, "repositoryItemColorEdit1");
			this.repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
			// 
			// repositoryItemColorEdit2
			// 
			resources.ApplyResources(this.repositoryItemColorEdit2, "repositoryItemColorEdit2");
			this.repositoryItemColorEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemColorEdit2.Name = "repositoryItemColorEdit2";
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// SymmetryTable
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridControl);
			this.Name = "SymmetryTable";
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit2;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn colEffU1;
		private DevExpress.XtraGrid.Columns.GridColumn colPhaseU1;
		private DevExpress.XtraGrid.Columns.GridColumn colArrow;
		private DevExpress.XtraGrid.Columns.GridColumn colFunction;
		private DevExpress.XtraGrid.Columns.GridColumn colEffU2;
		private DevExpress.XtraGrid.Columns.GridColumn colPhaseU2;
		private DevExpress.XtraGrid.Columns.GridColumn colEffU3;
		private DevExpress.XtraGrid.Columns.GridColumn colPhaseU3;
		private DevExpress.XtraGrid.Columns.GridColumn colRatios;
	}
}
