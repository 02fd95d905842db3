partial class S7AnalyzerInterfaceControl
{
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Dispose the resources from this control
    /// </summary>
    /// <param name="disposing">disposing</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls of this control
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S7AnalyzerInterfaceControl));
        this.gridControl1 = new DevExpress.XtraGrid.GridControl();
        this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colError = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colRead = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colWrite = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colWriteLost = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colUpdateTime = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colActUpdate = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colAct = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colAvg = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colMin = new DevExpress.XtraGrid.Columns.GridColumn();
        this.colMax = new DevExpress.XtraGrid.Columns.GridColumn();
        this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
        this.btOpenLog = new System.Windows.Forms.Button();
        this.btResetCounters = new System.Windows.Forms.Button();
        this.ckClear = new System.Windows.Forms.CheckBox();
        this.ckAllowInaccessible = new System.Windows.Forms.CheckBox();
        this.ckAllowInaccessibleOperands = new System.Windows.Forms.CheckBox();
        this.btManageAdb = new System.Windows.Forms.Button();
        this.ckEnableOutputs = new System.Windows.Forms.CheckBox();
        ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
        this.SuspendLayout();
        // 
        // gridControl1
        // 
        resources.ApplyResources(this.gridControl1, "gridControl1");
        ((System.Windows.Forms.Control)(this.gridControl1.EmbeddedNavigator)).Name = qualelia.Client.IOManagerResources.GridNavigatorName;
        this.gridControl1.MainView = this.gridView1;
        this.gridControl1.Name = "gridControl1";
        this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {this.repositoryItemTextEdit1});
        this.gridControl1.ToolTipController = this.toolTipController1;
        this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {this.gridView1});
        // 
        // gridView1
        // 
        this.gridView1.ColumnPanelRowHeight = 40;
        this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {this.colName, this.colError, this.colRead, this.colWrite, this.colWriteLost, this.colUpdateTime, this.colActUpdate, this.colAct, this.colAvg, this.colMin, this.colMax});
        this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
        this.gridView1.GridControl = this.gridControl1;
        this.gridView1.IndicatorWidth = 28;
        this.gridView1.Name = "gridView1";
        this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
        this.gridView1.OptionsBehavior.Editable = false;
        this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
        this.gridView1.OptionsCustomization.AllowFilter = false;
        this.gridView1.OptionsCustomization.AllowGroup = false;
        this.gridView1.OptionsCustomization.AllowSort = false;
        this.gridView1.OptionsMenu.EnableColumnMenu = false;
        this.gridView1.OptionsMenu.EnableFooterMenu = false;
        this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
        this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.gridView1.OptionsSelection.EnableAppearanceHideSelection = false;
        this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
        this.gridView1.OptionsView.ShowGroupPanel = false;
        this.gridView1.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnCustomDrawRowIndicator);
        this.gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnCustomDrawCell);
        // 
        // colName
        // 
        resources.ApplyResources(this.colName, "colName");
        this.colName.FieldName = "Name";
        this.colName.Name = "colName";
        // 
        // colError
        // 
        this.colError.AppearanceCell.Options.UseTextOptions = true;
        this.colError.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colError, "colError");
        this.colError.FieldName = "Errors";
        this.colError.Name = "colError";
        // 
        // colRead
        // 
        this.colRead.AppearanceCell.Options.UseTextOptions = true;
        this.colRead.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colRead, "colRead");
        this.colRead.FieldName = "Reads";
        this.colRead.Name = "colRead";
        // 
        // colWrite
        // 
        this.colWrite.AppearanceCell.Options.UseTextOptions = true;
        this.colWrite.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colWrite, "colWrite");
        this.colWrite.FieldName = "Writes";
        this.colWrite.Name = "colWrite";
        // 
        // colWriteLost
        // 
        this.colWriteLost.AppearanceCell.Options.UseTextOptions = true;
        this.colWriteLost.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        resources.ApplyResources(this.colWriteLost, "colWriteLost");
        this.colWriteLost.FieldName = "WriteLost";
        this.colWriteLost.Name = "colWriteLost";
        // 
        // colUpdateTime
        // 
        this.colUpdateTime.AppearanceCell.Options.UseTextOptions = true;
        this.colUpdateTime.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        resources.ApplyResources(this.colUpdateTime, "colUpdateTime");
        this.colUpdateTime.FieldName = "UpdateTime";
        this.colUpdateTime.Name = "colUpdateTime";
        // 
        // colActUpdate
        // 
        this.colActUpdate.AppearanceCell.Options.UseTextOptions = true;
        this.colActUpdate.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colActUpdate, "colActUpdate");
        this.colActUpdate.FieldName = "ActUpdateTime";
        this.colActUpdate.Name = "colActUpdate";
        // 
        // colAct
        // 
        this.colAct.AppearanceCell.Options.UseTextOptions = true;
        this.colAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colAct, "colAct");
        this.colAct.FieldName = "ActCycleTime";
        this.colAct.Name = "colAct";
        // 
        // colAvg
        // 
        this.colAvg.AppearanceCell.Options.UseTextOptions = true;
        this.colAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colAvg, "colAvg");
        this.colAvg.FieldName = "AvgCycleTime";
        this.colAvg.Name = "colAvg";
        // 
        // colMin
        // 
        this.colMin.AppearanceCell.Options.UseTextOptions = true;
        this.colMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colMin, "colMin");
        this.colMin.FieldName = "MinCycleTime";
        this.colMin.Name = "colMin";
        // 
        // colMax
        // 
        this.colMax.AppearanceCell.Options.UseTextOptions = true;
        this.colMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
        resources.ApplyResources(this.colMax, "colMax");
        this.colMax.FieldName = "MaxCycleTime";
        this.colMax.Name = "colMax";
        // 
        // repositoryItemTextEdit1
        // 
        resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
        this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
        // 
        // toolTipController1
        // 
        this.toolTipController1.InitialDelay = 1;
        this.toolTipController1.ReshowDelay = 1;
        this.toolTipController1.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
        this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
        // 
        // btOpenLog
        // 
        resources.ApplyResources(this.btOpenLog, "btOpenLog");
        this.btOpenLog.Name = "btOpenLog";
        this.toolTipController1.SetSuperTip(this.btOpenLog, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btOpenLog.SuperTip"))));
        this.btOpenLog.Click += new System.EventHandler(this.OnOpenLogClick);
        // 
        // btResetCounters
        // 
        resources.ApplyResources(this.btResetCounters, "btResetCounters");
        this.btResetCounters.Name = "btResetCounters";
        this.toolTipController1.SetSuperTip(this.btResetCounters, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btResetCounters.SuperTip"))));
        this.btResetCounters.Click += new System.EventHandler(this.btResetCounters_Click);
        // 
        // ckClear
        // 
        resources.ApplyResources(this.ckClear, "ckClear");
        this.ckClear.Name = "ckClear";
        this.toolTipController1.SetSuperTip(this.ckClear, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckClear.SuperTip"))));
        this.ckClear.UseVisualStyleBackColor = true;
        // 
        // ckAllowInaccessible
        // 
        resources.ApplyResources(this.ckAllowInaccessible, "ckAllowInaccessible");
        this.ckAllowInaccessible.Name = "ckAllowInaccessible";
        this.toolTipController1.SetSuperTip(this.ckAllowInaccessible, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckAllowInaccessible.SuperTip"))));
        // 
        // ckAllowInaccessibleOperands
        // 
        resources.ApplyResources(this.ckAllowInaccessibleOperands, "ckAllowInaccessibleOperands");
        this.ckAllowInaccessibleOperands.Name = "ckAllowInaccessibleOperands";
        this.toolTipController1.SetSuperTip(this.ckAllowInaccessibleOperands, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckAllowInaccessibleOperands.SuperTip"))));
        // 
        // btManageAdb
        // 
        resources.ApplyResources(this.btManageAdb, "btManageAdb");
        this.btManageAdb.Name = "btManageAdb";
        this.toolTipController1.SetSuperTip(this.btManageAdb, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btManageAdb.SuperTip"))));
        this.btManageAdb.Click += new System.EventHandler(this.btManageAdb_Click);
        // 
        // ckEnableOutputs
        // 
        resources.ApplyResources(this.ckEnableOutputs, "ckEnableOutputs");
        this.ckEnableOutputs.Name = "ckEnableOutputs";
        this.toolTipController1.SetSuperTip(this.ckEnableOutputs, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckEnableOutputs.SuperTip"))));
        this.ckEnableOutputs.CheckedChanged += new System.EventHandler(this.OnCheckBoxEnableOutputsCheckedChanged);
        // 
        // S7AnalyzerInterfaceControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.ckEnableOutputs);
        this.Controls.Add(this.btManageAdb);
        this.Controls.Add(this.ckAllowInaccessibleOperands);
        this.Controls.Add(this.ckAllowInaccessible);
        this.Controls.Add(this.ckClear);
        this.Controls.Add(this.btResetCounters);
        this.Controls.Add(this.btOpenLog);
        this.Controls.Add(this.gridControl1);
        this.Name = "S7AnalyzerInterfaceControl";
        this.toolTipController1.SetSuperTip(this, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("$this.SuperTip"))));
        ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    private DevExpress.XtraGrid.GridControl gridControl1;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    private System.Windows.Forms.Button btOpenLog;
    private DevExpress.XtraGrid.Columns.GridColumn colName;
    private DevExpress.XtraGrid.Columns.GridColumn colError;
    private DevExpress.XtraGrid.Columns.GridColumn colAct;
    private DevExpress.XtraGrid.Columns.GridColumn colMin;
    private DevExpress.XtraGrid.Columns.GridColumn colMax;
    private DevExpress.XtraGrid.Columns.GridColumn colAvg;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
    private System.Windows.Forms.Button btResetCounters;
    private DevExpress.XtraGrid.Columns.GridColumn colUpdateTime;
    private System.Windows.Forms.CheckBox ckClear;
    private System.Windows.Forms.CheckBox ckAllowInaccessible;
    private System.Windows.Forms.CheckBox ckAllowInaccessibleOperands;
    protected DevExpress.Utils.ToolTipController toolTipController1;
    private System.Windows.Forms.Button btManageAdb;
    private DevExpress.XtraGrid.Columns.GridColumn colRead;
    private DevExpress.XtraGrid.Columns.GridColumn colWrite;
    private DevExpress.XtraGrid.Columns.GridColumn colWriteLost;
    private DevExpress.XtraGrid.Columns.GridColumn colActUpdate;
    private System.Windows.Forms.CheckBox ckEnableOutputs;
}
