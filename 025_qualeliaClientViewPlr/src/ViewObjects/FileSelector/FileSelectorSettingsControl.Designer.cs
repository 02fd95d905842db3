namespace qualelia.Client.View.Plr.ViewObjects.FileSelector
{
    partial class FileSelectorSettingsControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileSelectorSettingsControl));
            this.gbAppearance = new System.Windows.Forms.GroupBox();
            this.tbTooltip = new System.Windows.Forms.TextBox();
            this.ckShowTooltip = new System.Windows.Forms.CheckBox();
            this.btBackground = new qualelia.View.Utility.ButtonColorEdit();
            this.lblBackground = new System.Windows.Forms.Label();
            this.btForeground = new qualelia.View.Utility.ButtonColorEdit();
            this.lblForeground = new System.Windows.Forms.Label();
            this.tbFont = new System.Windows.Forms.TextBox();
            this.lblFont = new System.Windows.Forms.Label();
            this.gbFolderSelection = new System.Windows.Forms.GroupBox();
            this.btDownFolder = new System.Windows.Forms.Button();
            this.btRemoveFolder = new System.Windows.Forms.Button();
            this.btUpFolder = new System.Windows.Forms.Button();
            this.btAddFolder = new System.Windows.Forms.Button();
            this.btBrowseDirectory = new System.Windows.Forms.Button();
            this.gridControlFolders = new DevExpress.XtraGrid.GridControl();
            this.gridViewFolders = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colFolder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIncludeSubdirectories = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemUseSubDirectories = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gbFilter = new System.Windows.Forms.GroupBox();
            this.btDownPlaceholder = new System.Windows.Forms.Button();
            this.btRemovePlaceholder = new System.Windows.Forms.Button();
            this.btUpPlaceholder = new System.Windows.Forms.Button();
            this.btAddPlaceholder = new System.Windows.Forms.Button();
            this.gridControlPlaceholders = new DevExpress.XtraGrid.GridControl();
            this.gridViewPlaceholders = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colPlaceholder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemPlaceholder = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lblFilter = new System.Windows.Forms.Label();
            this.tbCriteria = new System.Windows.Forms.TextBox();
            this.repositoryItemTextReadonly = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gbComboBoxSettings = new System.Windows.Forms.GroupBox();
            this.ckClearTargetSignal = new System.Windows.Forms.CheckBox();
            this.ckUseFullPath = new System.Windows.Forms.CheckBox();
            this.cbFileExtension = new System.Windows.Forms.ComboBox();
            this.lblFileExtension = new System.Windows.Forms.Label();
            this.cbTargetSignal = new System.Windows.Forms.ComboBox();
            this.lblTargetTextSignal = new System.Windows.Forms.Label();
            this.ckShowFullPath = new System.Windows.Forms.CheckBox();
            this.udMaximumResults = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.gbAppearance.SuspendLayout();
            this.gbFolderSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlFolders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewFolders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemUseSubDirectories)).BeginInit();
            this.gbFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlPlaceholders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPlaceholders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPlaceholder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextReadonly)).BeginInit();
            this.gbComboBoxSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udMaximumResults)).BeginInit();
            this.SuspendLayout();
            // 
            // gbAppearance
            // 
            resources.ApplyResources(this.gbAppearance, "gbAppearance");
            this.gbAppearance.Controls.Add(this.tbTooltip);
            this.gbAppearance.Controls.Add(this.ckShowTooltip);
            this.gbAppearance.Controls.Add(this.btBackground);
            this.gbAppearance.Controls.Add(this.lblBackground);
            this.gbAppearance.Controls.Add(this.btForeground);
            this.gbAppearance.Controls.Add(this.lblForeground);
            this.gbAppearance.Controls.Add(this.tbFont);
            this.gbAppearance.Controls.Add(this.lblFont);
            this.gbAppearance.Name = "gbAppearance";
            this.gbAppearance.TabStop = false;
            // 
            // tbTooltip
            // 
            resources.ApplyResources(this.tbTooltip, "tbTooltip");
            this.tbTooltip.Name = "tbTooltip";
            // 
            // ckShowTooltip
            // 
            resources.ApplyResources(this.ckShowTooltip, "ckShowTooltip");
            this.ckShowTooltip.Name = "ckShowTooltip";
            this.ckShowTooltip.UseVisualStyleBackColor = true;
            // 
            // btBackground
            // 
            this.btBackground.AllowTransparant = true;
            resources.ApplyResources(this.btBackground, "btBackground");
            this.btBackground.Name = "btBackground";
            this.btBackground.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btBackground.UseVisualStyleBackColor = true;
            // 
            // lblBackground
            // 
            resources.ApplyResources(this.lblBackground, "lblBackground");
            this.lblBackground.Name = "lblBackground";
            // 
            // btForeground
            // 
            this.btForeground.AllowTransparant = false;
            resources.ApplyResources(this.btForeground, "btForeground");
            this.btForeground.Name = "btForeground";
            this.btForeground.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btForeground.UseVisualStyleBackColor = true;
            // 
            // lblForeground
            // 
            resources.ApplyResources(this.lblForeground, "lblForeground");
            this.lblForeground.Name = "lblForeground";
            // 
            // tbFont
            // 
            resources.ApplyResources(this.tbFont, "tbFont");
            this.tbFont.Name = "tbFont";
            // 
            // lblFont
            // 
            resources.ApplyResources(this.lblFont, "lblFont");
            this.lblFont.Name = "lblFont";
            // 
            // gbFolderSelection
            // 
            resources.ApplyResources(this.gbFolderSelection, "gbFolderSelection");
            this.gbFolderSelection.Controls.Add(this.btDownFolder);
            this.gbFolderSelection.Controls.Add(this.btRemoveFolder);
            this.gbFolderSelection.Controls.Add(this.btUpFolder);
            this.gbFolderSelection.Controls.Add(this.btAddFolder);
            this.gbFolderSelection.Controls.Add(this.btBrowseDirectory);
            this.gbFolderSelection.Controls.Add(this.gridControlFolders);
            this.gbFolderSelection.Name = "gbFolderSelection";
            this.gbFolderSelection.TabStop = false;
            // 
            // btDownFolder
            // 
            resources.ApplyResources(this.btDownFolder, "btDownFolder");
            this.btDownFolder.Image = qualelia.Client.View.Plr.Properties.Resources.down;
            this.btDownFolder.Name = "btDownFolder";
            this.btDownFolder.UseVisualStyleBackColor = true;
            // 
            // btRemoveFolder
            // 
            resources.ApplyResources(this.btRemoveFolder, "btRemoveFolder");
            this.btRemoveFolder.Image = qualelia.Client.View.Plr.Properties.Resources.Delete;
            this.btRemoveFolder.Name = "btRemoveFolder";
            this.btRemoveFolder.UseVisualStyleBackColor = true;
            // 
            // btUpFolder
            // 
            resources.ApplyResources(this.btUpFolder, "btUpFolder");
            this.btUpFolder.Image = qualelia.Client.View.Plr.Properties.Resources.up;
            this.btUpFolder.Name = "btUpFolder";
            this.btUpFolder.UseVisualStyleBackColor = true;
            // 
            // btAddFolder
            // 
            resources.ApplyResources(this.btAddFolder, "btAddFolder");
            this.btAddFolder.Image = qualelia.Client.View.Plr.Properties.Resources.plus_small;
            this.btAddFolder.Name = "btAddFolder";
            this.btAddFolder.UseVisualStyleBackColor = true;
            // 
            // btBrowseDirectory
            // 
            resources.ApplyResources(this.btBrowseDirectory, "btBrowseDirectory");
            this.btBrowseDirectory.Image = qualelia.Client.View.Plr.Properties.Resources.FileOpen;
            this.btBrowseDirectory.Name = "btBrowseDirectory";
            this.btBrowseDirectory.UseVisualStyleBackColor = true;
            // 
            // gridControlFolders
            // 
            resources.ApplyResources(this.gridControlFolders, "gridControlFolders");
            this.gridControlFolders.MainView = this.gridViewFolders;
            this.gridControlFolders.Name = "gridControlFolders";
            this.gridControlFolders.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemUseSubDirectories});
            this.gridControlFolders.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewFolders});
            // 
            // gridViewFolders
            // 
            this.gridViewFolders.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colFolder,
            this.colIncludeSubdirectories});
            this.gridViewFolders.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewFolders.GridControl = this.gridControlFolders;
            this.gridViewFolders.Name = "gridViewFolders";
            this.gridViewFolders.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewFolders.OptionsCustomization.AllowFilter = false;
            this.gridViewFolders.OptionsMenu.EnableColumnMenu = false;
            this.gridViewFolders.OptionsMenu.EnableFooterMenu = false;
            this.gridViewFolders.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewFolders.OptionsView.ShowGroupPanel = false;
            // 
            // colFolder
            // 
            resources.ApplyResources(this.colFolder, "colFolder");
            this.colFolder.FieldName = "Directory";
            this.colFolder.Name = "colFolder";
            this.colFolder.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // colIncludeSubdirectories
            // 
            resources.ApplyResources(this.colIncludeSubdirectories, "colIncludeSubdirectories");
            this.colIncludeSubdirectories.ColumnEdit = this.repositoryItemUseSubDirectories;
            this.colIncludeSubdirectories.FieldName = "UseSubDirectories";
            this.colIncludeSubdirectories.Name = "colIncludeSubdirectories";
            // 
            // repositoryItemUseSubDirectories
            // 
            resources.ApplyResources(this.repositoryItemUseSubDirectories, "repositoryItemUseSubDirectories");
            this.repositoryItemUseSubDirectories.Name = "repositoryItemUseSubDirectories";
            // 
            // gbFilter
            // 
            resources.ApplyResources(this.gbFilter, "gbFilter");
            this.gbFilter.Controls.Add(this.btDownPlaceholder);
            this.gbFilter.Controls.Add(this.btRemovePlaceholder);
            this.gbFilter.Controls.Add(this.btUpPlaceholder);
            this.gbFilter.Controls.Add(this.btAddPlaceholder);
            this.gbFilter.Controls.Add(this.gridControlPlaceholders);
            this.gbFilter.Controls.Add(this.lblFilter);
            this.gbFilter.Controls.Add(this.tbCriteria);
            this.gbFilter.Name = "gbFilter";
            this.gbFilter.TabStop = false;
            // 
            // btDownPlaceholder
            // 
            resources.ApplyResources(this.btDownPlaceholder, "btDownPlaceholder");
            this.btDownPlaceholder.Image = qualelia.Client.View.Plr.Properties.Resources.down;
            this.btDownPlaceholder.Name = "btDownPlaceholder";
            this.btDownPlaceholder.UseVisualStyleBackColor = true;
            // 
            // btRemovePlaceholder
            // 
            resources.ApplyResources(this.btRemovePlaceholder, "btRemovePlaceholder");
            this.btRemovePlaceholder.Image = qualelia.Client.View.Plr.Properties.Resources.Delete;
            this.btRemovePlaceholder.Name = "btRemovePlaceholder";
            this.btRemovePlaceholder.UseVisualStyleBackColor = true;
            // 
            // btUpPlaceholder
            // 
            resources.ApplyResources(this.btUpPlaceholder, "btUpPlaceholder");
            this.btUpPlaceholder.Image = qualelia.Client.View.Plr.Properties.Resources.up;
            this.btUpPlaceholder.Name = "btUpPlaceholder";
            this.btUpPlaceholder.UseVisualStyleBackColor = true;
            // 
            // btAddPlaceholder
            // 
            resources.ApplyResources(this.btAddPlaceholder, "btAddPlaceholder");
            this.btAddPlaceholder.Image = qualelia.Client.View.Plr.Properties.Resources.plus_small;
            this.btAddPlaceholder.Name = "btAddPlaceholder";
            this.btAddPlaceholder.UseVisualStyleBackColor = true;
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
            // lblFilter
            // 
            resources.ApplyResources(this.lblFilter, "lblFilter");
            this.lblFilter.Name = "lblFilter";
            // 
            // tbCriteria
            // 
            resources.ApplyResources(this.tbCriteria, "tbCriteria");
            this.tbCriteria.Name = "tbCriteria";
            // 
            // repositoryItemTextReadonly
            // 
            resources.ApplyResources(this.repositoryItemTextReadonly, "repositoryItemTextReadonly");
            this.repositoryItemTextReadonly.Name = "repositoryItemTextReadonly";
            // 
            // gbComboBoxSettings
            // 
            resources.ApplyResources(this.gbComboBoxSettings, "gbComboBoxSettings");
            this.gbComboBoxSettings.Controls.Add(this.ckClearTargetSignal);
            this.gbComboBoxSettings.Controls.Add(this.ckUseFullPath);
            this.gbComboBoxSettings.Controls.Add(this.cbFileExtension);
            this.gbComboBoxSettings.Controls.Add(this.lblFileExtension);
            this.gbComboBoxSettings.Controls.Add(this.cbTargetSignal);
            this.gbComboBoxSettings.Controls.Add(this.lblTargetTextSignal);
            this.gbComboBoxSettings.Controls.Add(this.ckShowFullPath);
            this.gbComboBoxSettings.Controls.Add(this.udMaximumResults);
            this.gbComboBoxSettings.Controls.Add(this.label4);
            this.gbComboBoxSettings.Name = "gbComboBoxSettings";
            this.gbComboBoxSettings.TabStop = false;
            // 
            // ckClearTargetSignal
            // 
            resources.ApplyResources(this.ckClearTargetSignal, "ckClearTargetSignal");
            this.ckClearTargetSignal.Name = "ckClearTargetSignal";
            this.ckClearTargetSignal.UseVisualStyleBackColor = true;
            // 
            // ckUseFullPath
            // 
            resources.ApplyResources(this.ckUseFullPath, "ckUseFullPath");
            this.ckUseFullPath.Name = "ckUseFullPath";
            this.ckUseFullPath.UseVisualStyleBackColor = true;
            // 
            // cbFileExtension
            // 
            this.cbFileExtension.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFileExtension.FormattingEnabled = true;
            this.cbFileExtension.Items.AddRange(new object[] {
            resources.GetString("cbFileExtension.Items"),
            resources.GetString("cbFileExtension.Items1"),
            resources.GetString("cbFileExtension.Items2"),
            resources.GetString("cbFileExtension.Items3")});
            resources.ApplyResources(this.cbFileExtension, "cbFileExtension");
            this.cbFileExtension.Name = "cbFileExtension";
            // 
            // lblFileExtension
            // 
            resources.ApplyResources(this.lblFileExtension, "lblFileExtension");
            this.lblFileExtension.Name = "lblFileExtension";
            // 
            // cbTargetSignal
            // 
            resources.ApplyResources(this.cbTargetSignal, "cbTargetSignal");
            this.cbTargetSignal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTargetSignal.FormattingEnabled = true;
            this.cbTargetSignal.Name = "cbTargetSignal";
            // 
            // lblTargetTextSignal
            // 
            resources.ApplyResources(this.lblTargetTextSignal, "lblTargetTextSignal");
            this.lblTargetTextSignal.Name = "lblTargetTextSignal";
            // 
            // ckShowFullPath
            // 
            resources.ApplyResources(this.ckShowFullPath, "ckShowFullPath");
            this.ckShowFullPath.Name = "ckShowFullPath";
            this.ckShowFullPath.UseVisualStyleBackColor = true;
            // 
            // udMaximumResults
            // 
            resources.ApplyResources(this.udMaximumResults, "udMaximumResults");
            this.udMaximumResults.Name = "udMaximumResults";
            this.udMaximumResults.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // FileSelectorSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbComboBoxSettings);
            this.Controls.Add(this.gbFilter);
            this.Controls.Add(this.gbFolderSelection);
            this.Controls.Add(this.gbAppearance);
            this.Name = "FileSelectorSettingsControl";
            this.gbAppearance.ResumeLayout(false);
            this.gbAppearance.PerformLayout();
            this.gbFolderSelection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlFolders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewFolders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemUseSubDirectories)).EndInit();
            this.gbFilter.ResumeLayout(false);
            this.gbFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlPlaceholders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPlaceholders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPlaceholder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextReadonly)).EndInit();
            this.gbComboBoxSettings.ResumeLayout(false);
            this.gbComboBoxSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udMaximumResults)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbAppearance;
        private System.Windows.Forms.TextBox tbFont;
        private System.Windows.Forms.Label lblFont;
        private qualelia.View.Utility.ButtonColorEdit btForeground;
        private System.Windows.Forms.Label lblForeground;
        private qualelia.View.Utility.ButtonColorEdit btBackground;
        private System.Windows.Forms.Label lblBackground;
        private System.Windows.Forms.GroupBox gbFolderSelection;
        private System.Windows.Forms.GroupBox gbFilter;
        private System.Windows.Forms.GroupBox gbComboBoxSettings;
        private System.Windows.Forms.NumericUpDown udMaximumResults;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox ckShowFullPath;
        private System.Windows.Forms.ComboBox cbTargetSignal;
        private System.Windows.Forms.Label lblTargetTextSignal;
        private System.Windows.Forms.ComboBox cbFileExtension;
        private System.Windows.Forms.Label lblFileExtension;
        private System.Windows.Forms.TextBox tbTooltip;
        private System.Windows.Forms.CheckBox ckShowTooltip;
        private DevExpress.XtraGrid.GridControl gridControlFolders;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewFolders;
        private DevExpress.XtraGrid.Columns.GridColumn colFolder;
        private DevExpress.XtraGrid.Columns.GridColumn colIncludeSubdirectories;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemUseSubDirectories;
        private System.Windows.Forms.Button btBrowseDirectory;
        private System.Windows.Forms.Button btDownFolder;
        private System.Windows.Forms.Button btRemoveFolder;
        private System.Windows.Forms.Button btUpFolder;
        private System.Windows.Forms.Button btAddFolder;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.TextBox tbCriteria;
        private System.Windows.Forms.Button btDownPlaceholder;
        private System.Windows.Forms.Button btRemovePlaceholder;
        private System.Windows.Forms.Button btUpPlaceholder;
        private System.Windows.Forms.Button btAddPlaceholder;
        private DevExpress.XtraGrid.GridControl gridControlPlaceholders;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewPlaceholders;
        private DevExpress.XtraGrid.Columns.GridColumn colPlaceholder;
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemTextReadonly;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemPlaceholder;
        private System.Windows.Forms.CheckBox ckUseFullPath;
        private System.Windows.Forms.CheckBox ckClearTargetSignal;
    }
}
