using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager.ModbusMaster;

namespace qualelia.Client.IoManager.ModbusMaster
{
	partial class ModbusMasterInterfaceControl : UserControl, IDealWithConfigData, IModbusMasterDiagnoseData
	{
		private System.ComponentModel.Container components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The column order in gridView1.Columns must match the VisibleIndex cases in
		/// gridView1_CustomDrawCell.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusMasterInterfaceControl));
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colError = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colMsgPerCycle = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colUpdateTime = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAct = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAvg = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colMin = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colMax = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.btOpenLog = new System.Windows.Forms.Button();
			this.btResetCounters = new System.Windows.Forms.Button();
			this.ckClear = new System.Windows.Forms.CheckBox();
			this.ckAllowInaccessible = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl1
			// 
			resources.ApplyResources(this.gridControl1, "gridControl1");
			this.gridControl1.EmbeddedNavigator.Name = "";
			this.gridControl1.MainView = this.gridView1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
			this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.Appearance.HeaderPanel.Options.UseTextOptions = true;
			this.gridView1.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			this.gridView1.ColumnPanelRowHeight = 40;
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colError,
            this.colMsgPerCycle,
            this.colUpdateTime,
            this.colAct,
            this.colAvg,
            this.colMin,
            this.colMax});
			this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView1.GridControl = this.gridControl1;
			this.gridView1.IndicatorWidth = 24;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
			this.gridView1.OptionsBehavior.Editable = false;
			this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
			this.gridView1.OptionsCustomization.AllowFilter = false;
			this.gridView1.OptionsCustomization.AllowGroup = false;
			this.gridView1.OptionsCustomization.AllowSort = false;
			this.gridView1.OptionsMenu.EnableColumnMenu = false;
			this.gridView1.OptionsMenu.EnableFooterMenu = false;
			this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
			this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView1_CustomDrawRowIndicator);
			this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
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
			this.colError.FieldName = "ReadErrors";
			this.colError.Name = "colError";
			// 
			// colMsgPerCycle
			// 
			resources.ApplyResources(this.colMsgPerCycle, "colMsgPerCycle");
			this.colMsgPerCycle.FieldName = "MsgPerCycle";
			this.colMsgPerCycle.Name = "colMsgPerCycle";
			// 
			// colUpdateTime
			// 
			resources.ApplyResources(this.colUpdateTime, "colUpdateTime");
			this.colUpdateTime.FieldName = "UpdateTime";
			this.colUpdateTime.Name = "colUpdateTime";
			// 
			// colAct
			// 
			this.colAct.AppearanceCell.Options.UseTextOptions = true;
			this.colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colAct, "colAct");
			this.colAct.FieldName = "ActCycleTime";
			this.colAct.Name = "colAct";
			// 
			// colAvg
			// 
			this.colAvg.AppearanceCell.Options.UseTextOptions = true;
			this.colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colAvg, "colAvg");
			this.colAvg.FieldName = "AvgCycleTime";
			this.colAvg.Name = "colAvg";
			// 
			// colMin
			// 
			this.colMin.AppearanceCell.Options.UseTextOptions = true;
			this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colMin, "colMin");
			this.colMin.FieldName = "MinCycleTime";
			this.colMin.Name = "colMin";
			// 
			// colMax
			// 
			this.colMax.AppearanceCell.Options.UseTextOptions = true;
			this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colMax, "colMax");
			this.colMax.FieldName = "MaxCycleTime";
			this.colMax.Name = "colMax";
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// btOpenLog
			// 
			resources.ApplyResources(this.btOpenLog, "btOpenLog");
			this.btOpenLog.Name = "btOpenLog";
			this.btOpenLog.Click += new System.EventHandler(this.btOpenLog_Click);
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
			// ModbusMasterInterfaceControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ckAllowInaccessible);
			this.Controls.Add(this.ckClear);
			this.Controls.Add(this.btResetCounters);
			this.Controls.Add(this.btOpenLog);
			this.Controls.Add(this.gridControl1);
			this.Name = "ModbusMasterInterfaceControl";
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private DevExpress.XtraGrid.GridControl gridControl1;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private System.Windows.Forms.Button btOpenLog;
		private DevExpress.XtraGrid.Columns.GridColumn colName;
		private DevExpress.XtraGrid.Columns.GridColumn colError;
		private DevExpress.XtraGrid.Columns.GridColumn colMsgPerCycle;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private System.Windows.Forms.Button btResetCounters;
		private DevExpress.XtraGrid.Columns.GridColumn colUpdateTime;
		private System.Windows.Forms.CheckBox ckClear;
		private System.Windows.Forms.CheckBox ckAllowInaccessible;
		private DevExpress.XtraGrid.Columns.GridColumn colAct;
		private DevExpress.XtraGrid.Columns.GridColumn colAvg;
		private DevExpress.XtraGrid.Columns.GridColumn colMin;
		private DevExpress.XtraGrid.Columns.GridColumn colMax;
	}
}
