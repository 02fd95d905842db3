namespace qualelia.Views.Zaldalin
{
	partial class DialogSignals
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogSignals));
			this.gbSpeed = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbSpeed = new System.Windows.Forms.TextBox();
			this.gbDiameters = new System.Windows.Forms.GroupBox();
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colLabel = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSignal = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gbSpeed.SuspendLayout();
			this.gbDiameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			this.SuspendLayout();
			// 
			// gbSpeed
			// 
			resources.ApplyResources(this.gbSpeed, "gbSpeed");
			this.gbSpeed.Controls.Add(this.label1);
			this.gbSpeed.Controls.Add(this.tbSpeed);
			this.gbSpeed.Name = "gbSpeed";
			this.gbSpeed.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbSpeed
			// 
			resources.ApplyResources(this.tbSpeed, "tbSpeed");
			this.tbSpeed.Name = "tbSpeed";
			// 
			// gbDiameters
			// 
			resources.ApplyResources(this.gbDiameters, "gbDiameters");
			this.gbDiameters.Controls.Add(this.gridControl);
			this.gbDiameters.Name = "gbDiameters";
			this.gbDiameters.TabStop = false;
			// 
			// gridControl
			// 
			resources.ApplyResources(this.gridControl, "gridControl");
			this.gridControl.MainView = this.gridView;
			this.gridControl.Name = "gridControl";
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView});
			// 
			// gridView
			// 
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colLabel,
			this.colSignal});
			this.gridView.GridControl = this.gridControl;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView.OptionsCustomization.AllowColumnMoving = false;
			this.gridView.OptionsCustomization.AllowFilter = false;
			this.gridView.OptionsCustomization.AllowGroup = false;
			this.gridView.OptionsCustomization.AllowSort = false;
			this.gridView.OptionsDetail.AllowZoomDetail = false;
			this.gridView.OptionsDetail.EnableMasterViewMode = false;
			this.gridView.OptionsDetail.ShowDetailTabs = false;
			this.gridView.OptionsDetail.SmartDetailExpand = false;
			this.gridView.OptionsFilter.AllowColumnMRUFilterList = false;
			this.gridView.OptionsFilter.AllowFilterEditor = false;
			this.gridView.OptionsFilter.AllowMRUFilterList = false;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.OptionsView.ShowIndicator = false;
			// 
			// colLabel
			// 
			resources.ApplyResources(this.colLabel, "colLabel");
			this.colLabel.FieldName = "Text";
			this.colLabel.Name = "colLabel";
			this.colLabel.OptionsColumn.AllowEdit = false;
			this.colLabel.OptionsColumn.AllowFocus = false;
			this.colLabel.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colLabel.OptionsColumn.AllowIncrementalSearch = false;
			this.colLabel.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			this.colLabel.OptionsColumn.AllowMove = false;
			this.colLabel.OptionsColumn.ReadOnly = true;
			// 
			// colSignal
			// 
			resources.ApplyResources(this.colSignal, "colSignal");
			this.colSignal.FieldName = "Diameter";
			this.colSignal.Name = "colSignal";
			this.colSignal.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colSignal.OptionsColumn.AllowIncrementalSearch = false;
			this.colSignal.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			this.colSignal.OptionsColumn.AllowMove = false;
			// 
			// DialogSignals
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbDiameters);
			this.Controls.Add(this.gbSpeed);
			this.Name = "DialogSignals";
			this.gbSpeed.ResumeLayout(false);
			this.gbSpeed.PerformLayout();
			this.gbDiameters.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.GroupBox gbSpeed;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbSpeed;
		private System.Windows.Forms.GroupBox gbDiameters;
		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraGrid.Columns.GridColumn colLabel;
		private DevExpress.XtraGrid.Columns.GridColumn colSignal;
	}
}
