namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    partial class CommandButtonCmdLine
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandButtonCmdLine));
            this.btBrowseCmd = new System.Windows.Forms.Button();
            this.tbCmdLineCommand = new System.Windows.Forms.TextBox();
            this.btTest = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbCmdLineParameters = new System.Windows.Forms.TextBox();
            this.btDownPlaceholder = new System.Windows.Forms.Button();
            this.btRemovePlaceholder = new System.Windows.Forms.Button();
            this.btUpPlaceholder = new System.Windows.Forms.Button();
            this.btAddPlaceholder = new System.Windows.Forms.Button();
            this.gridControlPlaceholders = new DevExpress.XtraGrid.GridControl();
            this.gridViewPlaceholders = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colPlaceholder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemPlaceholder = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlPlaceholders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPlaceholders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPlaceholder)).BeginInit();
            this.SuspendLayout();
            // 
            // btBrowseCmd
            // 
            resources.ApplyResources(this.btBrowseCmd, "btBrowseCmd");
            this.btBrowseCmd.Name = "btBrowseCmd";
            this.btBrowseCmd.UseVisualStyleBackColor = true;
            this.btBrowseCmd.Click += new System.EventHandler(this.btBrowseCmd_Click);
            // 
            // tbCmdLineCommand
            // 
            resources.ApplyResources(this.tbCmdLineCommand, "tbCmdLineCommand");
            this.tbCmdLineCommand.Name = "tbCmdLineCommand";
            // 
            // btTest
            // 
            resources.ApplyResources(this.btTest, "btTest");
            this.btTest.Name = "btTest";
            this.btTest.UseVisualStyleBackColor = true;
            this.btTest.Click += new System.EventHandler(this.btTestCmd_Click);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbCmdLineParameters
            // 
            resources.ApplyResources(this.tbCmdLineParameters, "tbCmdLineParameters");
            this.tbCmdLineParameters.Name = "tbCmdLineParameters";
            // 
            // btDownPlaceholder
            // 
            resources.ApplyResources(this.btDownPlaceholder, "btDownPlaceholder");
            this.btDownPlaceholder.Image = global::qualelia.Client.View.Plr.Properties.Resources.down;
            this.btDownPlaceholder.Name = "btDownPlaceholder";
            this.btDownPlaceholder.UseVisualStyleBackColor = true;
            this.btDownPlaceholder.Click += new System.EventHandler(this.btDownPlaceholder_OnClick);
            // 
            // btRemovePlaceholder
            // 
            resources.ApplyResources(this.btRemovePlaceholder, "btRemovePlaceholder");
            this.btRemovePlaceholder.Image = global::qualelia.Client.View.Plr.Properties.Resources.Delete;
            this.btRemovePlaceholder.Name = "btRemovePlaceholder";
            this.btRemovePlaceholder.UseVisualStyleBackColor = true;
            this.btRemovePlaceholder.Click += new System.EventHandler(this.btRemovePlaceholder_OnClick);
            // 
            // btUpPlaceholder
            // 
            resources.ApplyResources(this.btUpPlaceholder, "btUpPlaceholder");
            this.btUpPlaceholder.Image = global::qualelia.Client.View.Plr.Properties.Resources.up;
            this.btUpPlaceholder.Name = "btUpPlaceholder";
            this.btUpPlaceholder.UseVisualStyleBackColor = true;
            this.btUpPlaceholder.Click += new System.EventHandler(this.btUpPlaceholder_OnClick);
            // 
            // btAddPlaceholder
            // 
            resources.ApplyResources(this.btAddPlaceholder, "btAddPlaceholder");
            this.btAddPlaceholder.Image = global::qualelia.Client.View.Plr.Properties.Resources.plus_small;
            this.btAddPlaceholder.Name = "btAddPlaceholder";
            this.btAddPlaceholder.UseVisualStyleBackColor = true;
            this.btAddPlaceholder.Click += new System.EventHandler(this.btAddPlaceholder_OnClick);
            // 
            // gridControlPlaceholders
            // 
            resources.ApplyResources(this.gridControlPlaceholders, "gridControlPlaceholders");
            this.gridControlPlaceholders.MainView = this.gridViewPlaceholders;
            this.gridControlPlaceholders.Name = "gridControlPlaceholders";
            this.gridControlPlaceholders.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPlaceholder});
            this.gridControlPlaceholders.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewPlaceholders});
            this.gridControlPlaceholders.Validating += new System.ComponentModel.CancelEventHandler(this.gridControlPlaceholders_Validating);
            // 
            // gridViewPlaceholders
            // 
            this.gridViewPlaceholders.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colPlaceholder,
            this.colValue});
            this.gridViewPlaceholders.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewPlaceholders.GridControl = this.gridControlPlaceholders;
            this.gridViewPlaceholders.Name = "gridViewPlaceholders";
            this.gridViewPlaceholders.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewPlaceholders.OptionsCustomization.AllowFilter = false;
            this.gridViewPlaceholders.OptionsMenu.EnableColumnMenu = false;
            this.gridViewPlaceholders.OptionsMenu.EnableFooterMenu = false;
            this.gridViewPlaceholders.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewPlaceholders.OptionsView.ShowGroupPanel = false;
            this.gridViewPlaceholders.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewPlaceholders_OnFocusedRowChanged);
            // 
            // colPlaceholder
            // 
            resources.ApplyResources(this.colPlaceholder, "colPlaceholder");
            this.colPlaceholder.ColumnEdit = this.repositoryItemPlaceholder;
            this.colPlaceholder.FieldName = "Placeholder";
            this.colPlaceholder.Name = "colPlaceholder";
            this.colPlaceholder.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // repositoryItemPlaceholder
            // 
            resources.ApplyResources(this.repositoryItemPlaceholder, "repositoryItemPlaceholder");
            this.repositoryItemPlaceholder.Name = "repositoryItemPlaceholder";
            // 
            // colValue
            // 
            resources.ApplyResources(this.colValue, "colValue");
            this.colValue.FieldName = "Value";
            this.colValue.Name = "colValue";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // CommandButtonCmdLine
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btDownPlaceholder);
            this.Controls.Add(this.btRemovePlaceholder);
            this.Controls.Add(this.btUpPlaceholder);
            this.Controls.Add(this.btAddPlaceholder);
            this.Controls.Add(this.gridControlPlaceholders);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbCmdLineParameters);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.btBrowseCmd);
            this.Controls.Add(this.tbCmdLineCommand);
            this.Controls.Add(this.btTest);
            this.Name = "CommandButtonCmdLine";
            ((System.ComponentModel.ISupportInitialize)(this.gridControlPlaceholders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPlaceholders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPlaceholder)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btBrowseCmd;
        private System.Windows.Forms.TextBox tbCmdLineCommand;
        private System.Windows.Forms.Button btTest;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbCmdLineParameters;
        private System.Windows.Forms.Button btDownPlaceholder;
        private System.Windows.Forms.Button btRemovePlaceholder;
        private System.Windows.Forms.Button btUpPlaceholder;
        private System.Windows.Forms.Button btAddPlaceholder;
        private DevExpress.XtraGrid.GridControl gridControlPlaceholders;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewPlaceholders;
        private DevExpress.XtraGrid.Columns.GridColumn colPlaceholder;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemPlaceholder;
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private System.Windows.Forms.Label label3;
    }
}
