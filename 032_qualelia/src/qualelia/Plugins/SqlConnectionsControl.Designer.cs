namespace qualelia.Plugins
{
    partial class SqlConnectionsControl
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit dbTypeImgEdit;
        private System.Windows.Forms.Button btRemove;
        private System.Windows.Forms.Button btEdit;
        private System.Windows.Forms.Button btNew;
        private DevExpress.XtraGrid.GridControl gcConnections;
        private DevExpress.XtraGrid.Views.Grid.GridView gvConnections;
        private System.Windows.Forms.Panel panel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        void InitializeComponent()
        {
            DevExpress.XtraGrid.Columns.GridColumn gcolConnectionId;
            DevExpress.XtraGrid.Columns.GridColumn gcolDbms;
            DevExpress.XtraGrid.Columns.GridColumn gcolName;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlConnectionsControl));
            this.dbTypeImgEdit = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.btRemove = new System.Windows.Forms.Button();
            this.btEdit = new System.Windows.Forms.Button();
            this.btNew = new System.Windows.Forms.Button();
            this.gcConnections = new DevExpress.XtraGrid.GridControl();
            this.gvConnections = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.panel1 = new System.Windows.Forms.Panel();
            gcolConnectionId = new DevExpress.XtraGrid.Columns.GridColumn();
            gcolDbms = new DevExpress.XtraGrid.Columns.GridColumn();
            gcolName = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dbTypeImgEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcConnections)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvConnections)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gcolConnectionId
            // 
            resources.ApplyResources(gcolConnectionId, "gcolConnectionId");
            gcolConnectionId.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            gcolConnectionId.FieldName = "ConnectionConfigId";
            gcolConnectionId.MaxWidth = 40;
            gcolConnectionId.MinWidth = 40;
            gcolConnectionId.Name = "gcolConnectionId";
            gcolConnectionId.OptionsColumn.AllowEdit = false;
            gcolConnectionId.OptionsColumn.AllowFocus = false;
            gcolConnectionId.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gcolConnectionId.OptionsColumn.AllowShowHide = false;
            gcolConnectionId.OptionsColumn.AllowSize = false;
            gcolConnectionId.OptionsColumn.ReadOnly = true;
            gcolConnectionId.OptionsColumn.ShowCaption = false;
            gcolConnectionId.OptionsColumn.TabStop = false;
            gcolConnectionId.OptionsFilter.AllowAutoFilter = false;
            gcolConnectionId.OptionsFilter.AllowFilter = false;
            // 
            // gcolDbms
            // 
            resources.ApplyResources(gcolDbms, "gcolDbms");
            gcolDbms.FieldName = "DbTypeImage";
            gcolDbms.Name = "gcolDbms";
            gcolDbms.OptionsColumn.AllowEdit = false;
            gcolDbms.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            gcolDbms.OptionsColumn.AllowShowHide = false;
            gcolDbms.OptionsColumn.ReadOnly = true;
            // 
            // gcolName
            // 
            resources.ApplyResources(gcolName, "gcolName");
            gcolName.FieldName = "Text";
            gcolName.Name = "gcolName";
            gcolName.OptionsColumn.AllowEdit = false;
            gcolName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gcolName.OptionsColumn.AllowShowHide = false;
            gcolName.OptionsColumn.ReadOnly = true;
            gcolName.OptionsFilter.AllowAutoFilter = false;
            gcolName.OptionsFilter.AllowFilter = false;
            // 
            // dbTypeImgEdit
            // 
            resources.ApplyResources(this.dbTypeImgEdit, "dbTypeImgEdit");
            this.dbTypeImgEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dbTypeImgEdit.Buttons"))))});
            this.dbTypeImgEdit.Name = "dbTypeImgEdit";
            this.dbTypeImgEdit.ReadOnly = true;
            // 
            // btRemove
            // 
            resources.ApplyResources(this.btRemove, "btRemove");
            this.btRemove.Name = "btRemove";
            this.btRemove.TabStop = false;
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // btEdit
            // 
            resources.ApplyResources(this.btEdit, "btEdit");
            this.btEdit.Name = "btEdit";
            this.btEdit.UseVisualStyleBackColor = true;
            this.btEdit.Click += new System.EventHandler(this.btNew_Click);
            // 
            // btNew
            // 
            resources.ApplyResources(this.btNew, "btNew");
            this.btNew.Name = "btNew";
            this.btNew.UseVisualStyleBackColor = true;
            this.btNew.Click += new System.EventHandler(this.btNew_Click);
            // 
            // gcConnections
            // 
            resources.ApplyResources(this.gcConnections, "gcConnections");
            this.gcConnections.MainView = this.gvConnections;
            this.gcConnections.Name = "gcConnections";
            this.gcConnections.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.dbTypeImgEdit});
            this.gcConnections.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvConnections});
            // 
            // gvConnections
            // 
            this.gvConnections.Appearance.SelectedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gvConnections.Appearance.SelectedRow.BackColor")));
            this.gvConnections.Appearance.SelectedRow.Options.UseBackColor = true;
            this.gvConnections.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            gcolConnectionId,
            gcolDbms,
            gcolName});
            this.gvConnections.GridControl = this.gcConnections;
            this.gvConnections.Name = "gvConnections";
            this.gvConnections.OptionsBehavior.AutoPopulateColumns = false;
            this.gvConnections.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gvConnections.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gvConnections.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gvConnections.OptionsCustomization.AllowColumnMoving = false;
            this.gvConnections.OptionsCustomization.AllowFilter = false;
            this.gvConnections.OptionsCustomization.AllowGroup = false;
            this.gvConnections.OptionsCustomization.AllowSort = false;
            this.gvConnections.OptionsDetail.EnableMasterViewMode = false;
            this.gvConnections.OptionsFilter.AllowFilterEditor = false;
            this.gvConnections.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.gvConnections.OptionsFilter.AllowMRUFilterList = false;
            this.gvConnections.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            this.gvConnections.OptionsMenu.EnableColumnMenu = false;
            this.gvConnections.OptionsMenu.EnableFooterMenu = false;
            this.gvConnections.OptionsMenu.EnableGroupPanelMenu = false;
            this.gvConnections.OptionsMenu.ShowAddNewSummaryItem = DevExpress.Utils.DefaultBoolean.False;
            this.gvConnections.OptionsMenu.ShowAutoFilterRowItem = false;
            this.gvConnections.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gvConnections.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gvConnections.OptionsMenu.ShowSplitItem = false;
            this.gvConnections.OptionsPrint.ExpandAllDetails = true;
            this.gvConnections.OptionsPrint.PrintDetails = true;
            this.gvConnections.OptionsPrint.PrintGroupFooter = false;
            this.gvConnections.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
            this.gvConnections.OptionsView.RowAutoHeight = true;
            this.gvConnections.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.gvConnections.OptionsView.ShowDetailButtons = false;
            this.gvConnections.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gvConnections.OptionsView.ShowGroupPanel = false;
            this.gvConnections.OptionsView.ShowIndicator = false;
            this.gvConnections.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.True;
            this.gvConnections.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
            this.gvConnections.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvConnections_FocusedRowChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btRemove);
            this.panel1.Controls.Add(this.btEdit);
            this.panel1.Controls.Add(this.btNew);
            this.panel1.Name = "panel1";
            // 
            // SqlConnectionsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gcConnections);
            this.Controls.Add(this.panel1);
            this.Name = "SqlConnectionsControl";
            ((System.ComponentModel.ISupportInitialize)(this.dbTypeImgEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcConnections)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvConnections)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
