namespace qualelia.Client
{
    partial class qualeliaKafkaTimeTopicsCtrl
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
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (borderPen != null)
                {
                    borderPen.Dispose();
                    borderPen = null;
                }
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualeliaKafkaTimeTopicsCtrl));
			DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridCtrlTopics = new DevExpress.XtraGrid.GridControl();
            this.gridViewTopics = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colActive = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colKey = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colMetaData = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemCheckedComboBoxEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.colIDType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemComboBoxIDType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colEncoding = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemComboBoxEncoding = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colSignals = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbReadTopics = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAddTopic = new System.Windows.Forms.ToolStripButton();
            this.tsbRemoveTopic = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbCopy = new System.Windows.Forms.ToolStripButton();
            this.tsbPaste = new System.Windows.Forms.ToolStripButton();
            this.tsbSignalUp = new System.Windows.Forms.ToolStripButton();
            this.tsbSignalDown = new System.Windows.Forms.ToolStripButton();
            this.label1 = new System.Windows.Forms.Label();
            this.cbJSONDigitalMode = new System.Windows.Forms.ComboBox();
            this.ckSendOnlyChanged = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridCtrlTopics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTopics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCheckedComboBoxEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemComboBoxIDType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemComboBoxEncoding)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemButtonEdit)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridCtrlTopics
            // 
            resources.ApplyResources(this.gridCtrlTopics, "gridCtrlTopics");
            // 
            // 
            // 
            gridLevelNode1.RelationName = "Level1";
            this.gridCtrlTopics.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridCtrlTopics.MainView = this.gridViewTopics;
            this.gridCtrlTopics.Name = "gridCtrlTopics";
            this.gridCtrlTopics.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemCheckedComboBoxEdit,
            this.repItemCheckEdit,
            this.repItemComboBoxIDType,
            this.repItemComboBoxEncoding,
            this.repItemButtonEdit,
            this.repositoryItemTextEdit1});
            this.gridCtrlTopics.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewTopics});
            // 
            // gridViewTopics
            // 
            this.gridViewTopics.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colActive,
            this.colName,
            this.colKey,
            this.colMetaData,
            this.colEncoding,
            this.colIDType,
            this.colSignals});
            this.gridViewTopics.GridControl = this.gridCtrlTopics;
            this.gridViewTopics.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridViewTopics.Name = "gridViewTopics";
            this.gridViewTopics.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewTopics.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
            this.gridViewTopics.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewTopics.OptionsCustomization.AllowFilter = false;
            this.gridViewTopics.OptionsCustomization.AllowGroup = false;
            this.gridViewTopics.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewTopics.OptionsCustomization.AllowSort = false;
            this.gridViewTopics.OptionsDetail.AllowZoomDetail = false;
            this.gridViewTopics.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewTopics.OptionsDetail.ShowDetailTabs = false;
            this.gridViewTopics.OptionsDetail.SmartDetailExpand = false;
            this.gridViewTopics.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewTopics.OptionsFilter.AllowFilterEditor = false;
            this.gridViewTopics.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.gridViewTopics.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewTopics.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            this.gridViewTopics.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;
            this.gridViewTopics.OptionsFind.AllowFindPanel = false;
            this.gridViewTopics.OptionsHint.ShowCellHints = false;
            this.gridViewTopics.OptionsHint.ShowColumnHeaderHints = false;
            this.gridViewTopics.OptionsHint.ShowFooterHints = false;
            this.gridViewTopics.OptionsMenu.EnableColumnMenu = false;
            this.gridViewTopics.OptionsMenu.EnableFooterMenu = false;
            this.gridViewTopics.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewTopics.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewTopics.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewTopics.OptionsSelection.EnableAppearanceHideSelection = false;
            this.gridViewTopics.OptionsSelection.MultiSelect = true;
            this.gridViewTopics.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridViewTopics.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewTopics.OptionsView.ShowGroupPanel = false;
            this.gridViewTopics.OptionsView.ShowIndicator = false;
            this.gridViewTopics.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
			this.gridViewTopics.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridViewTopics_PopupMenuShowing);
            this.gridViewTopics.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewTopics_CellValueChanging);
            this.gridViewTopics.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewTopics_MouseDown);
            this.gridViewTopics.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewTopics_MouseUp);
            // 
            // colActive
            // 
            resources.ApplyResources(this.colActive, "colActive");
            this.colActive.ColumnEdit = this.repItemCheckEdit;
            this.colActive.FieldName = "Active";
            this.colActive.Name = "colActive";
            // 
            // repItemCheckEdit
            // 
            resources.ApplyResources(this.repItemCheckEdit, "repItemCheckEdit");
            this.repItemCheckEdit.Name = "repItemCheckEdit";
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            // 
            // colKey
            // 
            resources.ApplyResources(this.colKey, "colKey");
            this.colKey.ColumnEdit = this.repositoryItemTextEdit1;
            this.colKey.FieldName = "Key";
            this.colKey.Name = "colKey";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.Enter += new System.EventHandler(this.textBox_Enter);
            this.repositoryItemTextEdit1.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // colMetaData
            // 
            resources.ApplyResources(this.colMetaData, "colMetaData");
            this.colMetaData.ColumnEdit = this.repItemCheckedComboBoxEdit;
            this.colMetaData.FieldName = "MetaData";
            this.colMetaData.Name = "colMetaData";
            // 
            // repItemCheckedComboBoxEdit
            // 
            resources.ApplyResources(this.repItemCheckedComboBoxEdit, "repItemCheckedComboBoxEdit");
            this.repItemCheckedComboBoxEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemCheckedComboBoxEdit.Buttons"))))});
            this.repItemCheckedComboBoxEdit.Name = "repItemCheckedComboBoxEdit";
            this.repItemCheckedComboBoxEdit.PopupSizeable = false;
            this.repItemCheckedComboBoxEdit.SelectAllItemVisible = false;
            this.repItemCheckedComboBoxEdit.ShowButtons = false;
            this.repItemCheckedComboBoxEdit.ShowPopupCloseButton = false;
            // 
            // colIDType
            // 
            resources.ApplyResources(this.colIDType, "colIDType");
            this.colIDType.ColumnEdit = this.repItemComboBoxIDType;
            this.colIDType.FieldName = "IDType";
            this.colIDType.Name = "colIDType";
            // 
            // repItemComboBoxIDType
            // 
            resources.ApplyResources(this.repItemComboBoxIDType, "repItemComboBoxIDType");
            this.repItemComboBoxIDType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemComboBoxIDType.Buttons"))))});
            this.repItemComboBoxIDType.Name = "repItemComboBoxIDType";
            this.repItemComboBoxIDType.Enter += new System.EventHandler(this.comboBox_Enter);
            this.repItemComboBoxIDType.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // colEncoding
            // 
            resources.ApplyResources(this.colEncoding, "colEncoding");
            this.colEncoding.ColumnEdit = this.repItemComboBoxEncoding;
            this.colEncoding.FieldName = "Encoding";
            this.colEncoding.Name = "colEncoding";
            // 
            // repItemComboBoxEncoding
            // 
            resources.ApplyResources(this.repItemComboBoxEncoding, "repItemComboBoxEncoding");
            this.repItemComboBoxEncoding.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemComboBoxEncoding.Buttons"))))});
            this.repItemComboBoxEncoding.Name = "repItemComboBoxEncoding";
            this.repItemComboBoxEncoding.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // colSignals
            // 
            resources.ApplyResources(this.colSignals, "colSignals");
            this.colSignals.ColumnEdit = this.repItemButtonEdit;
            this.colSignals.FieldName = "Signals";
            this.colSignals.Name = "colSignals";
            // 
            // repItemButtonEdit
            // 
            resources.ApplyResources(this.repItemButtonEdit, "repItemButtonEdit");
            this.repItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemButtonEdit.Name = "repItemButtonEdit";
            this.repItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ButtonClick);
            // 
            // toolTipController1
            // 
            this.toolTipController1.AutoPopDelay = 3600000;
            // 
            // contextMenu
            // 
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbReadTopics,
            this.toolStripSeparator1,
            this.tsbAddTopic,
            this.tsbRemoveTopic,
            this.toolStripSeparator2,
            this.tsbCopy,
            this.tsbPaste,
            this.tsbSignalUp,
            this.tsbSignalDown});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // tsbReadTopics
            // 
            this.tsbReadTopics.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbReadTopics, "tsbReadTopics");
            this.tsbReadTopics.Name = "tsbReadTopics";
            this.tsbReadTopics.Click += new System.EventHandler(this.tsbReadTopics_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsbAddTopic
            // 
            this.tsbAddTopic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbAddTopic, "tsbAddTopic");
            this.tsbAddTopic.Name = "tsbAddTopic";
            this.tsbAddTopic.Click += new System.EventHandler(this.tsbAddTopic_Click);
            // 
            // tsbRemoveTopic
            // 
            this.tsbRemoveTopic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbRemoveTopic, "tsbRemoveTopic");
            this.tsbRemoveTopic.Name = "tsbRemoveTopic";
            this.tsbRemoveTopic.Click += new System.EventHandler(this.tsbRemoveTopic_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tsbCopy
            // 
            this.tsbCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbCopy, "tsbCopy");
            this.tsbCopy.Name = "tsbCopy";
            this.tsbCopy.Click += new System.EventHandler(this.tsbCopy_Click);
            // 
            // tsbPaste
            // 
            this.tsbPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbPaste, "tsbPaste");
            this.tsbPaste.Name = "tsbPaste";
            this.tsbPaste.Click += new System.EventHandler(this.tsbPaste_Click);
            // 
            // tsbSignalUp
            // 
            this.tsbSignalUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSignalUp.Image = global::qualelia.Client.Properties.Resources.up_16x16;
            resources.ApplyResources(this.tsbSignalUp, "tsbSignalUp");
            this.tsbSignalUp.Name = "tsbSignalUp";
            this.tsbSignalUp.Click += new System.EventHandler(this.tsbSignalMoveUp_Click);
            // 
            // tsbSignalDown
            // 
            this.tsbSignalDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSignalDown.Image = global::qualelia.Client.Properties.Resources.down2;
            resources.ApplyResources(this.tsbSignalDown, "tsbSignalDown");
            this.tsbSignalDown.Name = "tsbSignalDown";
            this.tsbSignalDown.Click += new System.EventHandler(this.tsbSignalMoveDown_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbJSONDigitalMode
            // 
            this.cbJSONDigitalMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbJSONDigitalMode.FormattingEnabled = true;
            resources.ApplyResources(this.cbJSONDigitalMode, "cbJSONDigitalMode");
            this.cbJSONDigitalMode.Name = "cbJSONDigitalMode";
            // 
            // ckSendOnlyChanged
            // 
            resources.ApplyResources(this.ckSendOnlyChanged, "ckSendOnlyChanged");
            this.ckSendOnlyChanged.Name = "ckSendOnlyChanged";
            this.ckSendOnlyChanged.UseVisualStyleBackColor = true;
            // 
            // qualeliaKafkaTimeTopicsCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckSendOnlyChanged);
            this.Controls.Add(this.cbJSONDigitalMode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.gridCtrlTopics);
            this.Name = "KafkaTimeTopicsCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.gridCtrlTopics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTopics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCheckedComboBoxEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemComboBoxIDType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemComboBoxEncoding)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemButtonEdit)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        protected DevExpress.XtraGrid.GridControl gridCtrlTopics;
        protected DevExpress.XtraGrid.Views.Grid.GridView gridViewTopics;
        private DevExpress.XtraGrid.Columns.GridColumn colActive;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colKey;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tsbReadTopics;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbAddTopic;
        private System.Windows.Forms.ToolStripButton tsbRemoveTopic;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repItemCheckEdit;
        protected DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemComboBoxIDType;
        protected DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemComboBoxEncoding;
        protected DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repItemCheckedComboBoxEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repItemButtonEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbCopy;
        private System.Windows.Forms.ToolStripButton tsbPaste;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private DevExpress.XtraGrid.Columns.GridColumn colSignals;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.Windows.Forms.ToolStripButton tsbSignalUp;
        private System.Windows.Forms.ToolStripButton tsbSignalDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbJSONDigitalMode;
        private System.Windows.Forms.CheckBox ckSendOnlyChanged;
    }
}
