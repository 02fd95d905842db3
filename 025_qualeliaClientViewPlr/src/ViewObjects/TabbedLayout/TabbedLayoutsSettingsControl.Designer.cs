namespace qualelia.Client.View.Plr.ViewObjects.TabbedLayout
{
    partial class TabbedLayoutsSettingsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabbedLayoutsSettingsControl));
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colLayout = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colVisible = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTrigger = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btAdd = new System.Windows.Forms.Button();
            this.btRemove = new System.Windows.Forms.Button();
            this.btDown = new System.Windows.Forms.Button();
            this.btUp = new System.Windows.Forms.Button();
            this.ckHideTabs = new System.Windows.Forms.CheckBox();
            this.ckHideTabsSubLayouts = new System.Windows.Forms.CheckBox();
            this.ckLockSublayouts = new System.Windows.Forms.CheckBox();
            this.ckStartLayout = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemComboBox1});
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colLayout,
            this.colVisible,
            this.colTrigger});
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView.GridControl = this.grid;
            resources.ApplyResources(this.gridView, "gridView");
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsDetail.AllowZoomDetail = false;
            this.gridView.OptionsDetail.EnableMasterViewMode = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsNavigation.AutoMoveRowFocus = false;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.ColumnEdit = this.repositoryItemTextEdit1;
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // colLayout
            // 
            resources.ApplyResources(this.colLayout, "colLayout");
            this.colLayout.ColumnEdit = this.repositoryItemComboBox1;
            this.colLayout.FieldName = "Layout";
            this.colLayout.Name = "colLayout";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.OnLayoutValueChanged);
            // 
            // colVisible
            // 
            resources.ApplyResources(this.colVisible, "colVisible");
            this.colVisible.FieldName = "Visible";
            this.colVisible.Name = "colVisible";
            // 
            // colTrigger
            // 
            resources.ApplyResources(this.colTrigger, "colTrigger");
            this.colTrigger.FieldName = "Selected";
            this.colTrigger.Name = "colTrigger";
            // 
            // btAdd
            // 
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Image = global::qualelia.Client.View.Plr.Properties.Resources.plus_small;
            this.btAdd.Name = "btAdd";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // btRemove
            // 
            resources.ApplyResources(this.btRemove, "btRemove");
            this.btRemove.Image = global::qualelia.Client.View.Plr.Properties.Resources.Delete;
            this.btRemove.Name = "btRemove";
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // btDown
            // 
            resources.ApplyResources(this.btDown, "btDown");
            this.btDown.Image = global::qualelia.Client.View.Plr.Properties.Resources.down;
            this.btDown.Name = "btDown";
            this.btDown.Click += new System.EventHandler(this.btDown_Click);
            // 
            // btUp
            // 
            resources.ApplyResources(this.btUp, "btUp");
            this.btUp.Image = global::qualelia.Client.View.Plr.Properties.Resources.up;
            this.btUp.Name = "btUp";
            this.btUp.Click += new System.EventHandler(this.btUp_Click);
            // 
            // ckHideTabs
            // 
            resources.ApplyResources(this.ckHideTabs, "ckHideTabs");
            this.ckHideTabs.Name = "ckHideTabs";
            this.ckHideTabs.UseVisualStyleBackColor = true;
            // 
            // ckHideTabsSubLayouts
            // 
            resources.ApplyResources(this.ckHideTabsSubLayouts, "ckHideTabsSubLayouts");
            this.ckHideTabsSubLayouts.Name = "ckHideTabsSubLayouts";
            this.ckHideTabsSubLayouts.UseVisualStyleBackColor = true;
            // 
            // ckLockSublayouts
            // 
            resources.ApplyResources(this.ckLockSublayouts, "ckLockSublayouts");
            this.ckLockSublayouts.Name = "ckLockSublayouts";
            this.ckLockSublayouts.UseVisualStyleBackColor = true;
            // 
            // ckStartLayout
            // 
            resources.ApplyResources(this.ckStartLayout, "ckStartLayout");
            this.ckStartLayout.Name = "ckStartLayout";
            this.ckStartLayout.UseVisualStyleBackColor = true;
            this.ckStartLayout.CheckedChanged += new System.EventHandler(this.ckStartLayoutChanged);
            // 
            // TabbedLayoutsSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckStartLayout);
            this.Controls.Add(this.ckLockSublayouts);
            this.Controls.Add(this.ckHideTabsSubLayouts);
            this.Controls.Add(this.ckHideTabs);
            this.Controls.Add(this.btDown);
            this.Controls.Add(this.btUp);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.btRemove);
            this.Controls.Add(this.grid);
            this.Name = "TabbedLayoutsSettingsControl";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected DevExpress.XtraGrid.GridControl grid;
        protected DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colLayout;
        private System.Windows.Forms.Button btAdd;
        private System.Windows.Forms.Button btRemove;
        private System.Windows.Forms.Button btDown;
        private System.Windows.Forms.Button btUp;
        private DevExpress.XtraGrid.Columns.GridColumn colVisible;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private System.Windows.Forms.CheckBox ckHideTabs;
        private DevExpress.XtraGrid.Columns.GridColumn colTrigger;
        private System.Windows.Forms.CheckBox ckHideTabsSubLayouts;
        private System.Windows.Forms.CheckBox ckLockSublayouts;
        private System.Windows.Forms.CheckBox ckStartLayout;
    }
}
