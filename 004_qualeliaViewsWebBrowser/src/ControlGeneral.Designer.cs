using System;
namespace qualelia.Views.WebBrowser
{
	partial class ControlGeneral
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
			if (disposing && (components != null))
			{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlGeneral));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbAddBarReadOnly = new System.Windows.Forms.CheckBox();
			this.cbToolbarShow = new System.Windows.Forms.CheckBox();
			this.cbAddbarShow = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.nudMinimumTimeBetweenLoads = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.tbTriggerDummy = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.nudSeconds = new System.Windows.Forms.NumericUpDown();
			this.radioNew = new System.Windows.Forms.RadioButton();
			this.radioTrigger = new System.Windows.Forms.RadioButton();
			this.radioPeriodically = new System.Windows.Forms.RadioButton();
			this.radioNoRefresh = new System.Windows.Forms.RadioButton();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.tbPass = new System.Windows.Forms.TextBox();
			this.tbUser = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.cbMonitorSubdirectories = new System.Windows.Forms.CheckBox();
			this.lbPass = new System.Windows.Forms.Label();
			this.lbUser = new System.Windows.Forms.Label();
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colId = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSignal = new DevExpress.XtraGrid.Columns.GridColumn();
			this.spinEditWidth = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.checkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.spinEditId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tbDirectory = new System.Windows.Forms.TextBox();
			this.tbAddress = new System.Windows.Forms.TextBox();
			this.radioDynamicAddress = new System.Windows.Forms.RadioButton();
			this.radioMonitoredAddress = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimumTimeBetweenLoads)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSeconds)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditId)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.cbAddBarReadOnly);
			this.groupBox1.Controls.Add(this.cbToolbarShow);
			this.groupBox1.Controls.Add(this.cbAddbarShow);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// cbAddBarReadOnly
			// 
			resources.ApplyResources(this.cbAddBarReadOnly, "cbAddBarReadOnly");
			this.cbAddBarReadOnly.Name = "cbAddBarReadOnly";
			this.cbAddBarReadOnly.UseVisualStyleBackColor = true;
			// 
			// cbToolbarShow
			// 
			resources.ApplyResources(this.cbToolbarShow, "cbToolbarShow");
			this.cbToolbarShow.Name = "cbToolbarShow";
			this.cbToolbarShow.UseVisualStyleBackColor = true;
			// 
			// cbAddbarShow
			// 
			resources.ApplyResources(this.cbAddbarShow, "cbAddbarShow");
			this.cbAddbarShow.Name = "cbAddbarShow";
			this.cbAddbarShow.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.nudMinimumTimeBetweenLoads);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.tbTriggerDummy);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.nudSeconds);
			this.groupBox2.Controls.Add(this.radioNew);
			this.groupBox2.Controls.Add(this.radioTrigger);
			this.groupBox2.Controls.Add(this.radioPeriodically);
			this.groupBox2.Controls.Add(this.radioNoRefresh);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// nudMinimumTimeBetweenLoads
			// 
			resources.ApplyResources(this.nudMinimumTimeBetweenLoads, "nudMinimumTimeBetweenLoads");
			this.nudMinimumTimeBetweenLoads.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMinimumTimeBetweenLoads.Name = "nudMinimumTimeBetweenLoads";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tbTriggerDummy
			// 
			resources.ApplyResources(this.tbTriggerDummy, "tbTriggerDummy");
			this.tbTriggerDummy.Name = "tbTriggerDummy";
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
			// nudSeconds
			// 
			resources.ApplyResources(this.nudSeconds, "nudSeconds");
			this.nudSeconds.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
			this.nudSeconds.Name = "nudSeconds";
			// 
			// radioNew
			// 
			resources.ApplyResources(this.radioNew, "radioNew");
			this.radioNew.Name = "radioNew";
			this.radioNew.TabStop = true;
			this.radioNew.UseVisualStyleBackColor = true;
			this.radioNew.CheckedChanged += new System.EventHandler(this.radioNew_CheckedChanged);
			// 
			// radioTrigger
			// 
			resources.ApplyResources(this.radioTrigger, "radioTrigger");
			this.radioTrigger.Name = "radioTrigger";
			this.radioTrigger.TabStop = true;
			this.radioTrigger.UseVisualStyleBackColor = true;
			this.radioTrigger.CheckedChanged += new System.EventHandler(this.radioTrigger_CheckedChanged);
			// 
			// radioPeriodically
			// 
			resources.ApplyResources(this.radioPeriodically, "radioPeriodically");
			this.radioPeriodically.Name = "radioPeriodically";
			this.radioPeriodically.TabStop = true;
			this.radioPeriodically.UseVisualStyleBackColor = true;
			this.radioPeriodically.CheckedChanged += new System.EventHandler(this.radioPeriodically_CheckedChanged);
			// 
			// radioNoRefresh
			// 
			resources.ApplyResources(this.radioNoRefresh, "radioNoRefresh");
			this.radioNoRefresh.Name = "radioNoRefresh";
			this.radioNoRefresh.TabStop = true;
			this.radioNoRefresh.UseVisualStyleBackColor = true;
			this.radioNoRefresh.CheckedChanged += new System.EventHandler(this.radioNoRefresh_CheckedChanged);
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.tbPass);
			this.groupBox3.Controls.Add(this.tbUser);
			this.groupBox3.Controls.Add(this.button1);
			this.groupBox3.Controls.Add(this.cbMonitorSubdirectories);
			this.groupBox3.Controls.Add(this.lbPass);
			this.groupBox3.Controls.Add(this.lbUser);
			this.groupBox3.Controls.Add(this.gridControl);
			this.groupBox3.Controls.Add(this.tbDirectory);
			this.groupBox3.Controls.Add(this.tbAddress);
			this.groupBox3.Controls.Add(this.radioDynamicAddress);
			this.groupBox3.Controls.Add(this.radioMonitoredAddress);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// tbPass
			// 
			resources.ApplyResources(this.tbPass, "tbPass");
			this.tbPass.Name = "tbPass";
			// 
			// tbUser
			// 
			resources.ApplyResources(this.tbUser, "tbUser");
			this.tbUser.Name = "tbUser";
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.btBrowseDir_Click);
			// 
			// cbMonitorSubdirectories
			// 
			resources.ApplyResources(this.cbMonitorSubdirectories, "cbMonitorSubdirectories");
			this.cbMonitorSubdirectories.Name = "cbMonitorSubdirectories";
			this.cbMonitorSubdirectories.UseVisualStyleBackColor = true;
			// 
			// lbPass
			// 
			resources.ApplyResources(this.lbPass, "lbPass");
			this.lbPass.Name = "lbPass";
			// 
			// lbUser
			// 
			resources.ApplyResources(this.lbUser, "lbUser");
			this.lbUser.Name = "lbUser";
			// 
			// gridControl
			// 
			this.gridControl.AllowDrop = true;
			resources.ApplyResources(this.gridControl, "gridControl");
			this.gridControl.MainView = this.gridView;
			this.gridControl.Name = "gridControl";
			this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.spinEditWidth,
            this.checkEdit,
            this.spinEditId});
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
			// 
			// gridView
			// 
			this.gridView.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.BackColor")));
			this.gridView.Appearance.FocusedCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.ForeColor")));
			this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
			this.gridView.Appearance.FocusedCell.Options.UseForeColor = true;
			this.gridView.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.BackColor")));
			this.gridView.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedRow.ForeColor")));
			this.gridView.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gridView.Appearance.FocusedRow.Options.UseForeColor = true;
			this.gridView.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.BackColor")));
			this.gridView.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.HideSelectionRow.ForeColor")));
			this.gridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.gridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colId,
            this.colSignal});
			this.gridView.GridControl = this.gridControl;
			this.gridView.Name = "gridView";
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
			this.gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.OptionsView.ShowIndicator = false;
			// 
			// colId
			// 
			this.colId.AppearanceCell.Options.UseTextOptions = true;
			this.colId.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			resources.ApplyResources(this.colId, "colId");
			this.colId.FieldName = "Nr";
			this.colId.Name = "colId";
			this.colId.OptionsColumn.AllowEdit = false;
			this.colId.OptionsColumn.AllowMove = false;
			this.colId.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colId.OptionsColumn.ReadOnly = true;
			// 
			// colSignal
			// 
			resources.ApplyResources(this.colSignal, "colSignal");
			this.colSignal.FieldName = "SignalId";
			this.colSignal.Name = "colSignal";
			this.colSignal.OptionsColumn.AllowMove = false;
			// 
			// spinEditWidth
			// 
			resources.ApplyResources(this.spinEditWidth, "spinEditWidth");
			this.spinEditWidth.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditWidth.MaxValue = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
			this.spinEditWidth.Name = "spinEditWidth";
			// 
			// checkEdit
			// 
			this.checkEdit.AllowGrayed = true;
			resources.ApplyResources(this.checkEdit, "checkEdit");
			this.checkEdit.Name = "checkEdit";
			// 
			// spinEditId
			// 
			resources.ApplyResources(this.spinEditId, "spinEditId");
			this.spinEditId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.spinEditId.DisplayFormat.FormatString = "f3";
			this.spinEditId.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spinEditId.Name = "spinEditId";
			// 
			// tbDirectory
			// 
			resources.ApplyResources(this.tbDirectory, "tbDirectory");
			this.tbDirectory.Name = "tbDirectory";
			this.tbDirectory.TextChanged += new System.EventHandler(this.tbDirectory_TextChanged);
			// 
			// tbAddress
			// 
			resources.ApplyResources(this.tbAddress, "tbAddress");
			this.tbAddress.Name = "tbAddress";
			this.tbAddress.TextChanged += new System.EventHandler(this.tbAddress_TextChanged);
			// 
			// radioDynamicAddress
			// 
			resources.ApplyResources(this.radioDynamicAddress, "radioDynamicAddress");
			this.radioDynamicAddress.Name = "radioDynamicAddress";
			this.radioDynamicAddress.TabStop = true;
			this.radioDynamicAddress.UseVisualStyleBackColor = true;
			// 
			// radioMonitoredAddress
			// 
			resources.ApplyResources(this.radioMonitoredAddress, "radioMonitoredAddress");
			this.radioMonitoredAddress.Name = "radioMonitoredAddress";
			this.radioMonitoredAddress.TabStop = true;
			this.radioMonitoredAddress.UseVisualStyleBackColor = true;
			this.radioMonitoredAddress.CheckedChanged += new System.EventHandler(this.radioMonitoredAddress_CheckedChanged);
			// 
			// ControlGeneral
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Name = "ControlGeneral";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimumTimeBetweenLoads)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSeconds)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spinEditId)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox cbAddBarReadOnly;
		private System.Windows.Forms.CheckBox cbToolbarShow;
        private System.Windows.Forms.CheckBox cbAddbarShow;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nudSeconds;
        private System.Windows.Forms.RadioButton radioTrigger;
        private System.Windows.Forms.RadioButton radioPeriodically;
		private System.Windows.Forms.RadioButton radioNoRefresh;
		private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox tbTriggerDummy;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colId;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit spinEditId;
        private DevExpress.XtraGrid.Columns.GridColumn colSignal;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit spinEditWidth;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit checkEdit;
        private System.Windows.Forms.NumericUpDown nudMinimumTimeBetweenLoads;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbDirectory;
        private System.Windows.Forms.RadioButton radioDynamicAddress;
        private System.Windows.Forms.RadioButton radioMonitoredAddress;
        private System.Windows.Forms.CheckBox cbMonitorSubdirectories;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.RadioButton radioNew;

        private System.Windows.Forms.TextBox tbUser;
        private System.Windows.Forms.Label lbPass;
        private System.Windows.Forms.Label lbUser;
        private System.Windows.Forms.TextBox tbPass;

	}
}
