namespace qualelia.Client.View.Plr.ViewObjects.CommandButton
{
	partial class ControlCommands
	{
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCommands));
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.ColType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cbType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.ColEvent = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cbEvent = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.lbShortcutConflict = new System.Windows.Forms.Label();
			this.cbSignalDummy = new System.Windows.Forms.ComboBox();
			this.lbInterval = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.nuInterval = new System.Windows.Forms.NumericUpDown();
			this.cbShortcut = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.btnDown = new System.Windows.Forms.Button();
			this.ckAlt = new System.Windows.Forms.CheckBox();
			this.btRemove = new System.Windows.Forms.Button();
			this.label13 = new System.Windows.Forms.Label();
			this.btnUp = new System.Windows.Forms.Button();
			this.label10 = new System.Windows.Forms.Label();
			this.btAdd = new System.Windows.Forms.Button();
			this.ckShift = new System.Windows.Forms.CheckBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.ckCtrl = new System.Windows.Forms.CheckBox();
			this.label9 = new System.Windows.Forms.Label();
			this.pnlCommandSettings = new System.Windows.Forms.Panel();
			this.groupBox2.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbEvent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nuInterval)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.panel1);
			this.groupBox2.Controls.Add(this.pnlCommandSettings);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.gridControl);
			this.panel1.Controls.Add(this.label8);
			this.panel1.Controls.Add(this.lbShortcutConflict);
			this.panel1.Controls.Add(this.cbSignalDummy);
			this.panel1.Controls.Add(this.lbInterval);
			this.panel1.Controls.Add(this.label14);
			this.panel1.Controls.Add(this.nuInterval);
			this.panel1.Controls.Add(this.cbShortcut);
			this.panel1.Controls.Add(this.label12);
			this.panel1.Controls.Add(this.btnDown);
			this.panel1.Controls.Add(this.ckAlt);
			this.panel1.Controls.Add(this.btRemove);
			this.panel1.Controls.Add(this.label13);
			this.panel1.Controls.Add(this.btnUp);
			this.panel1.Controls.Add(this.label10);
			this.panel1.Controls.Add(this.btAdd);
			this.panel1.Controls.Add(this.ckShift);
			this.panel1.Controls.Add(this.label7);
			this.panel1.Controls.Add(this.label11);
			this.panel1.Controls.Add(this.ckCtrl);
			this.panel1.Controls.Add(this.label9);
			this.panel1.Name = "panel1";
			// 
			// gridControl
			// 
			resources.ApplyResources(this.gridControl, "gridControl");
			this.gridControl.MainView = this.gridView;
			this.gridControl.Name = "gridControl";
			this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.cbType,
			this.cbEvent});
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView});
			// 
			// gridView
			// 
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.ColType,
			this.ColEvent});
			this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView.GridControl = this.gridControl;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView.OptionsCustomization.AllowFilter = false;
			this.gridView.OptionsMenu.EnableColumnMenu = false;
			this.gridView.OptionsMenu.EnableFooterMenu = false;
			this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridView_CustomDrawRowIndicator);
			this.gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
			this.gridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView_CellValueChanged);
			// 
			// ColType
			// 
			resources.ApplyResources(this.ColType, "ColType");
			this.ColType.ColumnEdit = this.cbType;
			this.ColType.FieldName = "CommandType";
			this.ColType.MinWidth = 85;
			this.ColType.Name = "ColType";
			this.ColType.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			this.ColType.OptionsColumn.AllowMove = false;
			this.ColType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			// 
			// cbType
			// 
			resources.ApplyResources(this.cbType, "cbType");
			this.cbType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbType.Buttons"))))});
			this.cbType.Name = "cbType";
			this.cbType.ShowDropDown = DevExpress.XtraEditors.Controls.ShowDropDown.DoubleClick;
			this.cbType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// ColEvent
			// 
			resources.ApplyResources(this.ColEvent, "ColEvent");
			this.ColEvent.ColumnEdit = this.cbEvent;
			this.ColEvent.FieldName = "ButtonEvent";
			this.ColEvent.Name = "ColEvent";
			this.ColEvent.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			this.ColEvent.OptionsColumn.AllowMove = false;
			this.ColEvent.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			// 
			// cbEvent
			// 
			resources.ApplyResources(this.cbEvent, "cbEvent");
			this.cbEvent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbEvent.Buttons"))))});
			this.cbEvent.Items.AddRange(new object[] {
			resources.GetString("cbEvent.Items"),
			resources.GetString("cbEvent.Items1"),
			resources.GetString("cbEvent.Items2")});
			this.cbEvent.Name = "cbEvent";
			this.cbEvent.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// lbShortcutConflict
			// 
			resources.ApplyResources(this.lbShortcutConflict, "lbShortcutConflict");
			this.lbShortcutConflict.ForeColor = System.Drawing.Color.Red;
			this.lbShortcutConflict.Name = "lbShortcutConflict";
			// 
			// cbSignalDummy
			// 
			resources.ApplyResources(this.cbSignalDummy, "cbSignalDummy");
			this.cbSignalDummy.FormattingEnabled = true;
			this.cbSignalDummy.Name = "cbSignalDummy";
			// 
			// lbInterval
			// 
			resources.ApplyResources(this.lbInterval, "lbInterval");
			this.lbInterval.Name = "lbInterval";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// nuInterval
			// 
			this.nuInterval.Increment = new decimal(new int[] {
			10,
			0,
			0,
			0});
			resources.ApplyResources(this.nuInterval, "nuInterval");
			this.nuInterval.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.nuInterval.Minimum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.nuInterval.Name = "nuInterval";
			this.nuInterval.Value = new decimal(new int[] {
			100,
			0,
			0,
			0});
			// 
			// cbShortcut
			// 
			this.cbShortcut.DropDownHeight = 200;
			this.cbShortcut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbShortcut.FormattingEnabled = true;
			resources.ApplyResources(this.cbShortcut, "cbShortcut");
			this.cbShortcut.Name = "cbShortcut";
			this.cbShortcut.SelectedIndexChanged += new System.EventHandler(this.OnShortcutChanged);
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// btnDown
			// 
			resources.ApplyResources(this.btnDown, "btnDown");
			this.btnDown.Image = global::qualelia.Client.View.Plr.Properties.Resources.down;
			this.btnDown.Name = "btnDown";
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_click);
			// 
			// ckAlt
			// 
			resources.ApplyResources(this.ckAlt, "ckAlt");
			this.ckAlt.Name = "ckAlt";
			this.ckAlt.UseVisualStyleBackColor = true;
			this.ckAlt.CheckedChanged += new System.EventHandler(this.OnShortcutChanged);
			// 
			// btRemove
			// 
			resources.ApplyResources(this.btRemove, "btRemove");
			this.btRemove.Image = global::qualelia.Client.View.Plr.Properties.Resources.Delete;
			this.btRemove.Name = "btRemove";
			this.btRemove.UseVisualStyleBackColor = true;
			this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// btnUp
			// 
			resources.ApplyResources(this.btnUp, "btnUp");
			this.btnUp.Image = global::qualelia.Client.View.Plr.Properties.Resources.up;
			this.btnUp.Name = "btnUp";
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// btAdd
			// 
			resources.ApplyResources(this.btAdd, "btAdd");
			this.btAdd.Image = global::qualelia.Client.View.Plr.Properties.Resources.plus_small;
			this.btAdd.Name = "btAdd";
			this.btAdd.UseVisualStyleBackColor = true;
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// ckShift
			// 
			resources.ApplyResources(this.ckShift, "ckShift");
			this.ckShift.Name = "ckShift";
			this.ckShift.UseVisualStyleBackColor = true;
			this.ckShift.CheckedChanged += new System.EventHandler(this.OnShortcutChanged);
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// ckCtrl
			// 
			resources.ApplyResources(this.ckCtrl, "ckCtrl");
			this.ckCtrl.Name = "ckCtrl";
			this.ckCtrl.UseVisualStyleBackColor = true;
			this.ckCtrl.CheckedChanged += new System.EventHandler(this.OnShortcutChanged);
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// pnlCommandSettings
			// 
			resources.ApplyResources(this.pnlCommandSettings, "pnlCommandSettings");
			this.pnlCommandSettings.Name = "pnlCommandSettings";
			// 
			// ControlCommands
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox2);
			this.Name = "ControlCommands";
			this.groupBox2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbEvent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nuInterval)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Panel panel1;
		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraGrid.Columns.GridColumn ColType;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cbType;
		private DevExpress.XtraGrid.Columns.GridColumn ColEvent;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cbEvent;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label lbShortcutConflict;
		private System.Windows.Forms.ComboBox cbSignalDummy;
		private System.Windows.Forms.Label lbInterval;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.NumericUpDown nuInterval;
		private System.Windows.Forms.ComboBox cbShortcut;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.CheckBox ckAlt;
		private System.Windows.Forms.Button btRemove;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.CheckBox ckShift;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.CheckBox ckCtrl;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Panel pnlCommandSettings;
	}
}
