namespace qualelia.Client.View.Plr.Dynamics.UI.Editor
{
    internal partial class DockableDynamics
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button selectViews;
        private System.Windows.Forms.Button btRemovePlaceholders;
        private System.Windows.Forms.ListBox lbPlaceholders;
        private System.Windows.Forms.ComboBox cmbEase;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ListBox lbViews;
        private DevExpress.XtraGrid.GridControl gridFrames;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn stateColumn;
        private DevExpress.XtraGrid.Columns.GridColumn valueColumn;
        private DevExpress.XtraGrid.Columns.GridColumn percentageColumn;
        private System.Windows.Forms.TextBox tbChannel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btEdit;
        private System.Windows.Forms.Button btRemoveFrame;
        private System.Windows.Forms.Button btAdd;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.CheckBox ckEnabled;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btRemove;
        private System.Windows.Forms.Button btAddDynamic;
        private System.Windows.Forms.ComboBox cmbDynamic;
        private System.Windows.Forms.ComboBox cbPlrView;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolTip toolTip2;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private System.Windows.Forms.Button btnEditMode;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DockableDynamics));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.selectViews = new System.Windows.Forms.Button();
            this.btRemovePlaceholders = new System.Windows.Forms.Button();
            this.lbPlaceholders = new System.Windows.Forms.ListBox();
            this.cmbEase = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lbViews = new System.Windows.Forms.ListBox();
            this.gridFrames = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.stateColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.valueColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.percentageColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tbChannel = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btEdit = new System.Windows.Forms.Button();
            this.btRemoveFrame = new System.Windows.Forms.Button();
            this.btAdd = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.ckEnabled = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btRemove = new System.Windows.Forms.Button();
            this.btAddDynamic = new System.Windows.Forms.Button();
            this.cmbDynamic = new System.Windows.Forms.ComboBox();
            this.cbPlrView = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.btnEditMode = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridFrames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // selectViews
            // 
            resources.ApplyResources(this.selectViews, "selectViews");
            this.selectViews.Image = Client.View.Plr.Properties.Resources.select;
            this.selectViews.Name = "selectViews";
            this.selectViews.UseVisualStyleBackColor = true;
            this.selectViews.Click += new System.EventHandler(this.selectViews_Click);
            // 
            // btRemovePlaceholders
            // 
            resources.ApplyResources(this.btRemovePlaceholders, "btRemovePlaceholders");
            this.btRemovePlaceholders.Image = Client.View.Plr.Properties.Resources.remove_small;
            this.btRemovePlaceholders.Name = "btRemovePlaceholders";
            this.btRemovePlaceholders.UseVisualStyleBackColor = true;
            this.btRemovePlaceholders.Click += new System.EventHandler(this.btRemovePlaceholder_Click);
            // 
            // lbPlaceholders
            // 
            resources.ApplyResources(this.lbPlaceholders, "lbPlaceholders");
            this.lbPlaceholders.FormattingEnabled = true;
            this.lbPlaceholders.Name = "lbPlaceholders";
            this.lbPlaceholders.SelectedIndexChanged += new System.EventHandler(this.lbPlaceholders_SelectedIndexChanged);
            // 
            // cmbEase
            // 
            resources.ApplyResources(this.cmbEase, "cmbEase");
            this.cmbEase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEase.FormattingEnabled = true;
            this.cmbEase.Items.AddRange(new object[] {
            resources.GetString("cmbEase.Items"),
            resources.GetString("cmbEase.Items1"),
            resources.GetString("cmbEase.Items2"),
            resources.GetString("cmbEase.Items3"),
            resources.GetString("cmbEase.Items4")});
            this.cmbEase.Name = "cmbEase";
            this.cmbEase.SelectedIndexChanged += new System.EventHandler(this.cmbEase_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lbViews
            // 
            resources.ApplyResources(this.lbViews, "lbViews");
            this.lbViews.FormattingEnabled = true;
            this.lbViews.Name = "lbViews";
            this.lbViews.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lbViews.SelectedIndexChanged += new System.EventHandler(this.lbViews_SelectedIndexChanged);
            // 
            // gridFrames
            // 
            resources.ApplyResources(this.gridFrames, "gridFrames");
            gridLevelNode1.RelationName = "Level1";
            this.gridFrames.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridFrames.MainView = this.gridView1;
            this.gridFrames.Name = "gridFrames";
            this.gridFrames.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit1});
            this.gridFrames.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.stateColumn,
            this.valueColumn,
            this.percentageColumn});
            this.gridView1.GridControl = this.gridFrames;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView1_CustomDrawCell);
            this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            // 
            // stateColumn
            // 
            resources.ApplyResources(this.stateColumn, "stateColumn");
            this.stateColumn.FieldName = "Name";
            this.stateColumn.Name = "stateColumn";
            this.stateColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.stateColumn.OptionsFilter.AllowAutoFilter = false;
            this.stateColumn.OptionsFilter.AllowFilter = false;
            this.stateColumn.OptionsFilter.AllowFilterModeChanging = DevExpress.Utils.DefaultBoolean.False;
            // 
            // valueColumn
            // 
            resources.ApplyResources(this.valueColumn, "valueColumn");
            this.valueColumn.FieldName = "Value";
            this.valueColumn.Name = "valueColumn";
            this.valueColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.valueColumn.OptionsFilter.AllowAutoFilter = false;
            this.valueColumn.OptionsFilter.AllowFilter = false;
            this.valueColumn.OptionsFilter.AllowFilterModeChanging = DevExpress.Utils.DefaultBoolean.False;
            // 
            // percentageColumn
            // 
            resources.ApplyResources(this.percentageColumn, "percentageColumn");
            this.percentageColumn.ColumnEdit = this.repositoryItemSpinEdit1;
            this.percentageColumn.FieldName = "Percentage";
            this.percentageColumn.Name = "percentageColumn";
            this.percentageColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.percentageColumn.OptionsFilter.AllowAutoFilter = false;
            this.percentageColumn.OptionsFilter.AllowFilter = false;
            this.percentageColumn.OptionsFilter.AllowFilterModeChanging = DevExpress.Utils.DefaultBoolean.False;
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit1.Buttons"))))});
            this.repositoryItemSpinEdit1.MaxLength = 5;
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // tbChannel
            // 
            resources.ApplyResources(this.tbChannel, "tbChannel");
            this.tbChannel.Name = "tbChannel";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btEdit
            // 
            resources.ApplyResources(this.btEdit, "btEdit");
            this.btEdit.Image = Client.View.Plr.Properties.Resources.ShowProperties;
            this.btEdit.Name = "btEdit";
            this.btEdit.UseVisualStyleBackColor = true;
            this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
            // 
            // btRemoveFrame
            // 
            resources.ApplyResources(this.btRemoveFrame, "btRemoveFrame");
            this.btRemoveFrame.Image = Client.View.Plr.Properties.Resources.remove_small;
            this.btRemoveFrame.Name = "btRemoveFrame";
            this.btRemoveFrame.UseVisualStyleBackColor = true;
            this.btRemoveFrame.Click += new System.EventHandler(this.btRemoveFrame_Click);
            // 
            // btAdd
            // 
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Image = Client.View.Plr.Properties.Resources.plus_small;
            this.btAdd.Name = "btAdd";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // ckEnabled
            // 
            resources.ApplyResources(this.ckEnabled, "ckEnabled");
            this.ckEnabled.Name = "ckEnabled";
            this.ckEnabled.UseVisualStyleBackColor = true;
            this.ckEnabled.CheckedChanged += new System.EventHandler(this.ckEnabled_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btRemove
            // 
            resources.ApplyResources(this.btRemove, "btRemove");
            this.btRemove.Image = Client.View.Plr.Properties.Resources.remove_small;
            this.btRemove.Name = "btRemove";
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // btAddDynamic
            // 
            resources.ApplyResources(this.btAddDynamic, "btAddDynamic");
            this.btAddDynamic.Image = Client.View.Plr.Properties.Resources.plus_small;
            this.btAddDynamic.Name = "btAddDynamic";
            this.btAddDynamic.UseVisualStyleBackColor = true;
            this.btAddDynamic.Click += new System.EventHandler(this.btAddDynamic_Click);
            // 
            // cmbDynamic
            // 
            resources.ApplyResources(this.cmbDynamic, "cmbDynamic");
            this.cmbDynamic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDynamic.FormattingEnabled = true;
            this.cmbDynamic.Name = "cmbDynamic";
            this.cmbDynamic.SelectedIndexChanged += new System.EventHandler(this.cmbDynamic_SelectedIndexChanged);
            // 
            // cbPlrView
            // 
            resources.ApplyResources(this.cbPlrView, "cbPlrView");
            this.cbPlrView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPlrView.FormattingEnabled = true;
            this.cbPlrView.Name = "cbPlrView";
            this.cbPlrView.SelectedIndexChanged += new System.EventHandler(this.cmbDynamic_SelectedIndexChanged);
            // 
            // btnEditMode
            // 
            resources.ApplyResources(this.btnEditMode, "btnEditMode");
            this.btnEditMode.Name = "btnEditMode";
            this.btnEditMode.UseVisualStyleBackColor = true;
            this.btnEditMode.Click += new System.EventHandler(this.btnEditMode_Click);
            // 
            // DockableDynamics
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnEditMode);
            this.Controls.Add(this.cbPlrView);
            this.Controls.Add(this.selectViews);
            this.Controls.Add(this.btRemovePlaceholders);
            this.Controls.Add(this.lbPlaceholders);
            this.Controls.Add(this.cmbEase);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lbViews);
            this.Controls.Add(this.gridFrames);
            this.Controls.Add(this.tbChannel);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.btRemoveFrame);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.ckEnabled);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btRemove);
            this.Controls.Add(this.btAddDynamic);
            this.Controls.Add(this.cmbDynamic);
            this.Name = "DockableDynamics";
            ((System.ComponentModel.ISupportInitialize)(this.gridFrames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
