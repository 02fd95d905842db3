namespace qualelia.Controls
{
    partial class ClientDiagGrid
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientDiagGrid));
            this.gridClients = new DevExpress.XtraGrid.GridControl();
            this.gridViewClients = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colAddress = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colConnection = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSignals = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEditSignals = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colLicenses = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEditLiceses = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.toolTipController = new DevExpress.Utils.ToolTipController();
            this.colVersion = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridClients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewClients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditSignals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEditLiceses)).BeginInit();
            this.SuspendLayout();
            // 
            // gridClients
            // 
            resources.ApplyResources(this.gridClients, "gridClients");
            this.gridClients.MainView = this.gridViewClients;
            this.gridClients.Name = "gridClients";
            this.gridClients.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemTextEditSignals,
            this.repositoryItemMemoEditLiceses});
            this.gridClients.ToolTipController = this.toolTipController;
            this.gridClients.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewClients});
            // 
            // gridViewClients
            // 
            this.gridViewClients.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewClients.Appearance.EvenRow.BackColor")));
            this.gridViewClients.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewClients.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewClients.Appearance.OddRow.BackColor")));
            this.gridViewClients.Appearance.OddRow.Options.UseBackColor = true;
            this.gridViewClients.Appearance.Row.Options.UseTextOptions = true;
            this.gridViewClients.Appearance.Row.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.gridViewClients.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colVersion,
            this.colAddress,
            this.colConnection,
            this.colSignals,
            this.colLicenses});
            this.gridViewClients.GridControl = this.gridClients;
            resources.ApplyResources(this.gridViewClients, "gridViewClients");
            this.gridViewClients.Name = "gridViewClients";
            this.gridViewClients.OptionsBehavior.Editable = false;
            this.gridViewClients.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewClients.OptionsCustomization.AllowFilter = false;
            this.gridViewClients.OptionsCustomization.AllowGroup = false;
            this.gridViewClients.OptionsMenu.EnableColumnMenu = false;
            this.gridViewClients.OptionsMenu.EnableFooterMenu = false;
            this.gridViewClients.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewClients.OptionsView.RowAutoHeight = true;
            this.gridViewClients.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewClients.OptionsView.ShowGroupPanel = false;
            this.gridViewClients.PreviewLineCount = 1;
            this.gridViewClients.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gridViewClients_CustomDrawRowIndicator);
            this.gridViewClients.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewClients_CustomDrawCell);
            // 
            // colName
            // 
            this.colName.ColumnEdit = this.repositoryItemTextEditName;
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // repositoryItemTextEditName
            // 
            resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEdit1");
            this.repositoryItemTextEditName.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEditName.ReadOnly = true;
            // 
            // colAddress
            // 
            this.colAddress.ColumnEdit = this.repositoryItemTextEditName;
            resources.ApplyResources(this.colAddress, "colAddress");
            this.colAddress.FieldName = "IPAddress";
            this.colAddress.Name = "colAddress";
            // 
            // colConnection
            // 
            this.colConnection.ColumnEdit = this.repositoryItemTextEditName;
            resources.ApplyResources(this.colConnection, "colConnection");
            this.colConnection.FieldName = "ConnectionTime";
            this.colConnection.Name = "colConnection";
            // 
            // colSignals
            // 
            this.colSignals.ColumnEdit = this.repositoryItemTextEditSignals;
            resources.ApplyResources(this.colSignals, "colSignals");
            this.colSignals.FieldName = "RequestedSignalsCount";
            this.colSignals.Name = "colSignals";
            // 
            // repositoryItemTextEditSignals
            // 
            resources.ApplyResources(this.repositoryItemTextEditSignals, "repositoryItemTextEdit2");
            this.repositoryItemTextEditSignals.Name = "repositoryItemTextEdit2";
            this.repositoryItemTextEditSignals.ReadOnly = true;
            // 
            // colLicenses
            // 
            this.colLicenses.ColumnEdit = this.repositoryItemMemoEditLiceses;
            resources.ApplyResources(this.colLicenses, "colLicenses");
            this.colLicenses.FieldName = "Licenses";
            this.colLicenses.Name = "colLicenses";
            // 
            // repositoryItemMemoEditLiceses
            // 
            this.repositoryItemMemoEditLiceses.Name = "repositoryItemMemoEdit1";
            // 
            // toolTipController
            // 
            this.toolTipController.AutoPopDelay = 10000;
            this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController_GetActiveObjectInfo);
            // 
            // colVersion
            // 
            this.colVersion.ColumnEdit = this.repositoryItemTextEditName;
            resources.ApplyResources(this.colVersion, "colVersion");
            this.colVersion.FieldName = "Version";
            this.colVersion.Name = "colVersion";
            // 
            // ClientDiagGrid
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.gridClients);
            this.Name = "ClientDiagGrid";
            ((System.ComponentModel.ISupportInitialize)(this.gridClients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewClients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditSignals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEditLiceses)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridClients;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewClients;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraGrid.Columns.GridColumn colAddress;
        private DevExpress.XtraGrid.Columns.GridColumn colConnection;
        private DevExpress.XtraGrid.Columns.GridColumn colSignals;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditSignals;
        private DevExpress.XtraGrid.Columns.GridColumn colLicenses;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEditLiceses;
        private DevExpress.Utils.ToolTipController toolTipController;
        private DevExpress.XtraGrid.Columns.GridColumn colVersion;
    }
}
