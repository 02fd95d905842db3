namespace qualelia.Client.IoManager
{
    partial class ProtectionUnprotectForm
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected DevExpress.XtraGrid.GridControl gridControlElements;
        protected DevExpress.XtraGrid.Views.Grid.GridView gridViewElements;
        private DevExpress.XtraGrid.Columns.GridColumn colSchemeVersion;
        private DevExpress.XtraGrid.Columns.GridColumn colSchemeName;
        private DevExpress.XtraGrid.Columns.GridColumn colGrouping;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colPass;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private System.Windows.Forms.Label lbDescription;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private DevExpress.XtraGrid.Columns.GridColumn colSchemeId;

        /// <summary>
        /// Libère les ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectionUnprotectForm));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridControlElements = new DevExpress.XtraGrid.GridControl();
            this.gridViewElements = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colPass = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colSchemeVersion = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSchemeName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGrouping = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSchemeId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.lbDescription = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlElements)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewElements)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlElements
            // 
            resources.ApplyResources(this.gridControlElements, "gridControlElements");
            // 
            // gridControlElements.EmbeddedNavigator
            // 
            this.gridControlElements.EmbeddedNavigator.Name = "";
            gridLevelNode1.RelationName = "Level1";
            this.gridControlElements.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControlElements.MainView = this.gridViewElements;
            this.gridControlElements.Name = "gridControlElements";
            this.gridControlElements.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit,
            this.repositoryItemTextEdit2});
            this.gridControlElements.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewElements});
            this.gridControlElements.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.gridElements_KeyPress);
            // 
            // gridViewElements
            // 
            this.gridViewElements.Appearance.Row.BackColor = System.Drawing.Color.Gainsboro;
            this.gridViewElements.Appearance.Row.Options.UseBackColor = true;
            this.gridViewElements.Appearance.Row.Options.UseTextOptions = true;
            this.gridViewElements.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridViewElements.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colPass,
            this.colSchemeVersion,
            this.colSchemeName,
            this.colGrouping,
            this.colSchemeId});
            this.gridViewElements.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridViewElements.GridControl = this.gridControlElements;
            this.gridViewElements.GroupCount = 1;
            this.gridViewElements.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewElements.IndicatorWidth = 35;
            this.gridViewElements.Name = "gridViewElements";
            this.gridViewElements.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewElements.OptionsBehavior.AutoSelectAllInEditor = false;
            this.gridViewElements.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridViewElements.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.gridViewElements.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewElements.OptionsCustomization.AllowFilter = false;
            this.gridViewElements.OptionsCustomization.AllowGroup = false;
            this.gridViewElements.OptionsCustomization.AllowSort = false;
            this.gridViewElements.OptionsDetail.AllowZoomDetail = false;
            this.gridViewElements.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewElements.OptionsMenu.EnableColumnMenu = false;
            this.gridViewElements.OptionsMenu.EnableFooterMenu = false;
            this.gridViewElements.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewElements.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridViewElements.OptionsPrint.AutoWidth = false;
            this.gridViewElements.OptionsPrint.ExpandAllGroups = false;
            this.gridViewElements.OptionsPrint.PrintFooter = false;
            this.gridViewElements.OptionsPrint.PrintGroupFooter = false;
            this.gridViewElements.OptionsPrint.PrintHeader = false;
            this.gridViewElements.OptionsPrint.PrintHorzLines = false;
            this.gridViewElements.OptionsPrint.PrintVertLines = false;
            this.gridViewElements.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewElements.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewElements.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewElements.OptionsSelection.MultiSelect = true;
            this.gridViewElements.OptionsView.ShowDetailButtons = false;
            this.gridViewElements.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewElements.OptionsView.ShowGroupPanel = false;
            this.gridViewElements.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
            this.gridViewElements.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colGrouping, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // colPass
            // 
            resources.ApplyResources(this.colPass, "colPass");
            this.colPass.ColumnEdit = this.repositoryItemTextEdit2;
            this.colPass.FieldName = "Password";
            this.colPass.Name = "colPass";
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // colSchemeVersion
            // 
            this.colSchemeVersion.AppearanceCell.Options.UseTextOptions = true;
            this.colSchemeVersion.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.colSchemeVersion.AppearanceHeader.Options.UseTextOptions = true;
            this.colSchemeVersion.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.colSchemeVersion, "colSchemeVersion");
            this.colSchemeVersion.FieldName = "SchemeVersion";
            this.colSchemeVersion.Name = "colSchemeVersion";
            this.colSchemeVersion.OptionsColumn.AllowEdit = false;
            // 
            // colSchemeName
            // 
            this.colSchemeName.AppearanceCell.Options.UseTextOptions = true;
            this.colSchemeName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.colSchemeName.AppearanceHeader.Options.UseTextOptions = true;
            this.colSchemeName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.colSchemeName, "colSchemeName");
            this.colSchemeName.FieldName = "SchemeName";
            this.colSchemeName.Name = "colSchemeName";
            this.colSchemeName.OptionsColumn.AllowEdit = false;
            // 
            // colGrouping
            // 
            resources.ApplyResources(this.colGrouping, "colGrouping");
            this.colGrouping.FieldName = "ElementType";
            this.colGrouping.Name = "colGrouping";
            this.colGrouping.OptionsColumn.AllowEdit = false;
            // 
            // colSchemeId
            // 
            resources.ApplyResources(this.colSchemeId, "colSchemeId");
            this.colSchemeId.FieldName = "SchemeId";
            this.colSchemeId.Name = "colSchemeId";
            this.colSchemeId.OptionsColumn.AllowEdit = false;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.Appearance.Options.UseTextOptions = true;
            this.repositoryItemTextEdit1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemCheckEdit
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit, "repositoryItemCheckEdit");
            this.repositoryItemCheckEdit.Name = "repositoryItemCheckEdit";
            // 
            // lbDescription
            // 
            resources.ApplyResources(this.lbDescription, "lbDescription");
            this.lbDescription.Name = "lbDescription";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "btnOk");
            this.buttonOk.Name = "btnOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "btnCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "btnCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // ProtectionUnprotectForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.lbDescription);
            this.Controls.Add(this.gridControlElements);
            this.Name = "ProtectionUnprotectForm";
            this.ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)(this.gridControlElements)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewElements)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
