using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using qualelia.Utility;
using qualelia.Data;
using qualelia.Data.Interfaces.Client;
using qualelia.CloudUploader;
using qualelia.Controls;
using qualelia.Processing;
using qualelia.Logging;
using DevExpress.XtraEditors.Repository;


namespace qualelia.Gui
{
	partial class MqttDiagGrid
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MqttDiagGrid));
			this.grid = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colSymbol = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDataType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colUnit = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colMessagesPerWrite = new DevExpress.XtraGrid.Columns.GridColumn();
			this.centeredTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			resources.ApplyResources(this.grid, "grid");
			this.grid.MainView = this.gridView;
			this.grid.Name = "grid";
			this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.readonlyTextEdit,
            this.centeredTextEdit});
			this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
			// 
			// gridView
			// 
			this.gridView.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.EvenRow.BackColor")));
			this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
			this.gridView.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.BackColor")));
			this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
			this.gridView.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.BackColor")));
			this.gridView.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.ForeColor")));
			this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView.Appearance.FocusedRow.Options.UseForeColor = true;
			this.gridView.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.BackColor")));
			this.gridView.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.ForeColor")));
			this.gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.gridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
			this.gridView.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.OddRow.BackColor")));
			this.gridView.Appearance.OddRow.Options.UseBackColor = true;
			this.gridView.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.Row.BackColor")));
			this.gridView.Appearance.Row.Options.UseBackColor = true;
			this.gridView.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.SelectedRow.BackColor")));
			this.gridView.Appearance.SelectedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.SelectedRow.ForeColor")));
			this.gridView.Appearance.SelectedRow.Options.UseBackColor = true;
			this.gridView.Appearance.SelectedRow.Options.UseForeColor = true;
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colSymbol,
            this.colDataType,
            this.colValue,
            this.colUnit,
            this.colTime,
            this.colMessagesPerWrite});
			this.gridView.DetailHeight = 1000;
			this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
			this.gridView.GridControl = this.grid;
			resources.ApplyResources(this.gridView, "gridView");
			this.gridView.IndicatorWidth = 28;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
			this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
			this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
			this.gridView.OptionsCustomization.AllowFilter = false;
			this.gridView.OptionsCustomization.AllowGroup = false;
			this.gridView.OptionsCustomization.AllowSort = false;
			this.gridView.OptionsDetail.EnableMasterViewMode = false;
			this.gridView.OptionsDetail.SmartDetailHeight = true;
			this.gridView.OptionsMenu.EnableColumnMenu = false;
			this.gridView.OptionsMenu.EnableFooterMenu = false;
			this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridView.OptionsPrint.ExpandAllDetails = true;
			this.gridView.OptionsPrint.PrintDetails = true;
			this.gridView.OptionsPrint.PrintFooter = false;
			this.gridView.OptionsPrint.PrintGroupFooter = false;
			this.gridView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
			this.gridView.OptionsView.RowAutoHeight = true;
			this.gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
			this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
			this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
			// 
			// colName
			// 
			resources.ApplyResources(this.colName, "colName");
			this.colName.ColumnEdit = this.readonlyTextEdit;
			this.colName.FieldName = "Name";
			this.colName.Name = "colName";
			this.colName.OptionsColumn.AllowFocus = false;
			this.colName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colName.OptionsColumn.ReadOnly = true;
			this.colName.OptionsColumn.ShowInCustomizationForm = false;
			this.colName.OptionsFilter.AllowFilter = false;
			// 
			// readonlyTextEdit
			// 
			resources.ApplyResources(this.readonlyTextEdit, "readonlyTextEdit");
			this.readonlyTextEdit.Name = "readonlyTextEdit";
			this.readonlyTextEdit.ReadOnly = true;
			// 
			// colSymbol
			// 
			resources.ApplyResources(this.colSymbol, "colSymbol");
			this.colSymbol.ColumnEdit = this.readonlyTextEdit;
			this.colSymbol.FieldName = "Symbol";
			this.colSymbol.Name = "colSymbol";
			this.colSymbol.OptionsColumn.AllowFocus = false;
			this.colSymbol.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colSymbol.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colSymbol.OptionsColumn.ReadOnly = true;
			this.colSymbol.OptionsColumn.ShowInCustomizationForm = false;
			this.colSymbol.OptionsFilter.AllowFilter = false;
			// 
			// colDataType
			// 
			resources.ApplyResources(this.colDataType, "colDataType");
			this.colDataType.ColumnEdit = this.readonlyTextEdit;
			this.colDataType.FieldName = "DataType";
			this.colDataType.Name = "colDataType";
			this.colDataType.OptionsColumn.AllowFocus = false;
			this.colDataType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colDataType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colDataType.OptionsColumn.ReadOnly = true;
			this.colDataType.OptionsColumn.ShowInCustomizationForm = false;
			this.colDataType.OptionsFilter.AllowFilter = false;
			// 
			// colValue
			// 
			this.colValue.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("colValue.AppearanceCell.BackColor")));
			this.colValue.AppearanceCell.Options.UseBackColor = true;
			this.colValue.AppearanceCell.Options.UseTextOptions = true;
			this.colValue.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colValue, "colValue");
			this.colValue.ColumnEdit = this.readonlyTextEdit;
			this.colValue.FieldName = "Value";
			this.colValue.Name = "colValue";
			this.colValue.OptionsColumn.AllowFocus = false;
			this.colValue.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colValue.OptionsColumn.ReadOnly = true;
			this.colValue.OptionsColumn.ShowInCustomizationForm = false;
			this.colValue.OptionsFilter.AllowFilter = false;
			// 
			// colUnit
			// 
			resources.ApplyResources(this.colUnit, "colUnit");
			this.colUnit.ColumnEdit = this.readonlyTextEdit;
			this.colUnit.FieldName = "Unit";
			this.colUnit.Name = "colUnit";
			this.colUnit.OptionsColumn.AllowFocus = false;
			this.colUnit.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colUnit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colUnit.OptionsColumn.ReadOnly = true;
			this.colUnit.OptionsColumn.ShowInCustomizationForm = false;
			this.colUnit.OptionsFilter.AllowFilter = false;
			// 
			// colTime
			// 
			resources.ApplyResources(this.colTime, "colTime");
			this.colTime.ColumnEdit = this.readonlyTextEdit;
			this.colTime.FieldName = "Timestamp";
			this.colTime.Name = "colTime";
			this.colTime.OptionsColumn.AllowFocus = false;
			this.colTime.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colTime.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colTime.OptionsColumn.ReadOnly = true;
			this.colTime.OptionsColumn.ShowInCustomizationForm = false;
			this.colTime.OptionsFilter.AllowFilter = false;
			// 
			// colMessagesPerWrite
			// 
			resources.ApplyResources(this.colMessagesPerWrite, "colMessagesPerWrite");
			this.colMessagesPerWrite.ColumnEdit = this.readonlyTextEdit;
			this.colMessagesPerWrite.FieldName = "MessagesPerWrite";
			this.colMessagesPerWrite.Name = "colMessagesPerWrite";
			this.colMessagesPerWrite.OptionsColumn.AllowFocus = false;
			this.colMessagesPerWrite.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colMessagesPerWrite.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colMessagesPerWrite.OptionsColumn.ReadOnly = true;
			this.colMessagesPerWrite.OptionsColumn.ShowInCustomizationForm = false;
			this.colMessagesPerWrite.OptionsFilter.AllowFilter = false;
			// 
			// centeredTextEdit
			// 
			this.centeredTextEdit.Appearance.Options.UseTextOptions = true;
			this.centeredTextEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.centeredTextEdit, "centeredTextEdit");
			this.centeredTextEdit.Name = "centeredTextEdit";
			this.centeredTextEdit.ReadOnly = true;
			// 
			// MqttDiagGrid
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grid);
			this.Name = "MqttDiagGrid";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.centeredTextEdit)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraGrid.GridControl grid;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraGrid.Columns.GridColumn colName;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;
		private DevExpress.XtraGrid.Columns.GridColumn colSymbol;
		private DevExpress.XtraGrid.Columns.GridColumn colDataType;
		private DevExpress.XtraGrid.Columns.GridColumn colValue;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit centeredTextEdit;
		private DevExpress.XtraGrid.Columns.GridColumn colUnit;
		private DevExpress.XtraGrid.Columns.GridColumn colTime;
		private DevExpress.XtraGrid.Columns.GridColumn colMessagesPerWrite;
	}
}
