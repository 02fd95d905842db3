using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.Controls
{
    using System.Resources;

    public partial class ArchiverTriggerPoolCtrl
    {
        private IContainer components;
        protected GridView gridView;
        private GridControl grid;
        private Label label1;
        private RadioButton rbRising, rbLevel;
        private Label label2;
        private GridColumn colActive;
        private GridColumn colName;
        private GridColumn colComment;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private GridColumn colId;
        private GridColumn colAvailable;
        private Button btRemove;
        private GridColumn colModule;
        private Button btUpdateTriggers;
        private Panel pnlTop;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ArchiverTriggerPoolCtrl));
            colActive = new GridColumn();
            repositoryItemCheckEdit1 = new RepositoryItemCheckEdit();
            colAvailable = new GridColumn();
            grid = new GridControl();
            gridView = new GridView();
            colId = new GridColumn();
            repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            colName = new GridColumn();
            colComment = new GridColumn();
            colModule = new GridColumn();
            label1 = new Label();
            rbRising = new RadioButton();
            rbLevel = new RadioButton();
            label2 = new Label();
            btRemove = new Button();
            btUpdateTriggers = new Button();
            pnlTop = new Panel();

            ((ISupportInitialize)(repositoryItemCheckEdit1)).BeginInit();
            ((ISupportInitialize)(grid)).BeginInit();
            ((ISupportInitialize)(gridView)).BeginInit();
            ((ISupportInitialize)(repositoryItemTextEdit1)).BeginInit();
            pnlTop.SuspendLayout();
            SuspendLayout();
            // 
            // colActive
            // 
            resources.ApplyResources(this.colActive, "colActive");
            this.colActive.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colActive.FieldName = "Active";
            this.colActive.Name = "colActive";
            this.colActive.OptionsColumn.AllowSort = DefaultBoolean.False;
            this.colActive.OptionsFilter.AllowAutoFilter = false;
            this.colActive.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";

            // 
            // colAvailable
            // 
            resources.ApplyResources(this.colAvailable, "colAvailable");
            this.colAvailable.FieldName = "Available";
            this.colAvailable.Name = "colAvailable";
            this.colAvailable.OptionsColumn.AllowEdit = false;
            this.colAvailable.OptionsColumn.ReadOnly = true;
            // 
            // grid
            // 
            resources.ApplyResources(this.grid, "grid");
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new RepositoryItem[] {
            repositoryItemCheckEdit1,
            repositoryItemTextEdit1});
            this.grid.ViewCollection.AddRange(new BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.EvenRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.EvenRow.BackColor")));
            this.gridView.Appearance.EvenRow.BackColor2 = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.EvenRow.BackColor2")));
            this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView.Appearance.OddRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.OddRow.BackColor")));
            this.gridView.Appearance.OddRow.Options.UseBackColor = true;
            this.gridView.Columns.AddRange(new GridColumn[] {
            colActive,
            colId,
            colName,
            colComment,
            colAvailable,
            colModule});
            this.gridView.GridControl = this.grid;
            this.gridView.GroupCount = 1;
            this.gridView.HorzScrollVisibility = ScrollVisibility.Never;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AllowIncrementalSearch = true;
            this.gridView.OptionsBehavior.AutoExpandAllGroups = true;
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsView.ShowAutoFilterRow = true;
            this.gridView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.SortInfo.AddRange(new[] {
            new GridColumnSortInfo(this.colModule, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView.CustomDrawGroupRow += OnCustomDrawGroupRow;
            this.gridView.RowStyle += OnRowStyle;
            this.gridView.GroupRowCollapsing += OnGridRowAllowEvent;
            this.gridView.ShowingEditor += OnGridEditorShowing;
            this.gridView.MouseUp += OnGridMouseUp;
            this.gridView.DoubleClick += OnGridDoubleClick;
            // 
            // colId
            // 
            resources.ApplyResources(this.colId, "colId");
            this.colId.ColumnEdit = this.repositoryItemTextEdit1;
            this.colId.FieldName = "IdString";
            this.colId.Name = "colId";
            this.colId.OptionsColumn.AllowEdit = false;
            this.colId.OptionsColumn.ReadOnly = true;
            this.colId.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.ColumnEdit = this.repositoryItemTextEdit1;
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.OptionsColumn.ReadOnly = true;
            // 
            // colComment
            // 
            resources.ApplyResources(this.colComment, "colComment");
            this.colComment.ColumnEdit = this.repositoryItemTextEdit1;
            this.colComment.FieldName = "Comment";
            this.colComment.Name = "colComment";
            this.colComment.OptionsColumn.AllowEdit = false;
            this.colComment.OptionsColumn.ReadOnly = true;
            // 
            // colModule
            // 
            resources.ApplyResources(this.colModule, "colModule");
            this.colModule.FieldName = "Module";
            this.colModule.Name = "colModule";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rbRising
            // 
            resources.ApplyResources(this.rbRising, "rbRising");
            this.rbRising.Name = "rbRising";
            this.rbRising.TabStop = true;
            this.rbRising.UseVisualStyleBackColor = true;
            // 
            // rbLevel
            // 
            resources.ApplyResources(this.rbLevel, "rbLevel");
            this.rbLevel.Name = "rbLevel";
            this.rbLevel.TabStop = true;
            this.rbLevel.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btRemove
            // 
            resources.ApplyResources(this.btRemove, "btRemove");
            this.btRemove.Name = "btRemove";
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += OnRemoveUnavailableSignalsClick;
            // 
            // btUpdateTriggers
            // 
            resources.ApplyResources(this.btUpdateTriggers, "btUpdateTriggers");
            this.btUpdateTriggers.Name = "btUpdateTriggers";
            this.btUpdateTriggers.UseVisualStyleBackColor = true;
            this.btUpdateTriggers.Click += OnClicked;
            // 
            // pnlTop
            //
            resources.ApplyResources(this.pnlTop, "pnlTop");
            pnlTop.Controls.Add(label1);
            pnlTop.Controls.Add(btUpdateTriggers);
            pnlTop.Controls.Add(rbRising);
            pnlTop.Controls.Add(btRemove);
            pnlTop.Controls.Add(rbLevel);
            pnlTop.Controls.Add(label2);
            this.pnlTop.Name = "pnlTop";
            // 
            // ArchiverTriggerPoolCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Controls.Add(this.pnlTop);

            this.Name = "ArchiverTriggerPoolCtrl";


            ((ISupportInitialize)(repositoryItemCheckEdit1)).EndInit();
            ((ISupportInitialize)(grid)).EndInit();
            ((ISupportInitialize)(gridView)).EndInit();
            ((ISupportInitialize)(repositoryItemTextEdit1)).EndInit();
            pnlTop.ResumeLayout(false);
            pnlTop.PerformLayout();
            ResumeLayout(false);
        }
        #endregion




    }
}
