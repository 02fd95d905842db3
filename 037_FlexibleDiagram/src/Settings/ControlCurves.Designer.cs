namespace FlexibleDiagram.Settings
{
  partial class ControlCurves
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraGrid.GridControl gridControlLabels;
    private DevExpress.XtraGrid.Columns.GridColumn colSignal;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
    private DevExpress.XtraGrid.Columns.GridColumn colLabel;
    private DevExpress.XtraGrid.Columns.GridColumn colPosition;
    private DevExpress.XtraGrid.Columns.GridColumn colHarmonic;
    private DevExpress.XtraGrid.Columns.GridColumn colLimits;
    private DevExpress.XtraGrid.Columns.GridColumn colCustomLimits;
    private DevExpress.XtraGrid.Columns.GridColumn colEnable;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit textEdit;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit checkEdit;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;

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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      DevExpress.XtraGrid.Views.Grid.GridView curveEntries;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCurves));
      this.colSignal = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.colLabel = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colPosition = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colHarmonic = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colLimits = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colCustomLimits = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colEnable = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridControlLabels = new DevExpress.XtraGrid.GridControl();
      this.textEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.checkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
      this.gbOverview = new System.Windows.Forms.GroupBox();
      this.gbTicklist = new System.Windows.Forms.GroupBox();
      this.splitContainer2 = new System.Windows.Forms.SplitContainer();
      this.radioVector = new System.Windows.Forms.RadioButton();
      this.radioCustomSignals = new System.Windows.Forms.RadioButton();
      this.tbVector = new System.Windows.Forms.TextBox();
      this.gbPQU = new System.Windows.Forms.GroupBox();
      this.lbPQUModule = new System.Windows.Forms.Label();
      this.comboHarmonicTypeAndFunction = new System.Windows.Forms.ComboBox();
      this.comboInterval = new System.Windows.Forms.ComboBox();
      this.tbPQUModule = new System.Windows.Forms.TextBox();
      this.comboInput = new System.Windows.Forms.ComboBox();
      this.lbHarmonicType = new System.Windows.Forms.Label();
      this.lbLevel = new System.Windows.Forms.Label();
      this.lbInput = new System.Windows.Forms.Label();
      this.comboLimitType = new System.Windows.Forms.ComboBox();
      this.lbLimitType = new System.Windows.Forms.Label();
      this.gbLimits = new System.Windows.Forms.GroupBox();
      this.radioNoLimits = new System.Windows.Forms.RadioButton();
      this.radioHarmonicLimits = new System.Windows.Forms.RadioButton();
      this.radioOverallLimits = new System.Windows.Forms.RadioButton();
      this.btnConfigureHarmonicLimits = new System.Windows.Forms.Button();
      this.btnConfigureOverallLimits = new System.Windows.Forms.Button();
      this.gbVisuals = new System.Windows.Forms.GroupBox();
      this.lbPx2 = new System.Windows.Forms.Label();
      this.cbBarsStartFromZero = new System.Windows.Forms.CheckBox();
      this.numPenWidth = new qualelia.View.Utility.FormattedNumericUpDown();
      this.lbTickness = new System.Windows.Forms.Label();
      this.radioPosRange = new System.Windows.Forms.RadioButton();
      this.radioPixelsPerc = new System.Windows.Forms.RadioButton();
      this.radioPixelsFixed = new System.Windows.Forms.RadioButton();
      this.numPositionRange = new qualelia.View.Utility.FormattedNumericUpDown();
      this.numPixelsPerc = new qualelia.View.Utility.FormattedNumericUpDown();
      this.numPixelsFixed = new qualelia.View.Utility.FormattedNumericUpDown();
      this.lbPx = new System.Windows.Forms.Label();
      this.lbPerc = new System.Windows.Forms.Label();
      this.lbBarLineWidth = new System.Windows.Forms.Label();
      this.cbColor = new System.Windows.Forms.ComboBox();
      this.lbOpacity = new System.Windows.Forms.Label();
      this.trackbOpacity = new System.Windows.Forms.TrackBar();
      this.lbColor = new System.Windows.Forms.Label();
      this.cbFill = new System.Windows.Forms.ComboBox();
      this.lbFill = new System.Windows.Forms.Label();
      this.cbStyle = new System.Windows.Forms.ComboBox();
      this.lbStyle = new System.Windows.Forms.Label();
      this.gbMisc = new System.Windows.Forms.GroupBox();
      this.btnAddXAxis = new System.Windows.Forms.Button();
      this.btnAddYAxis = new System.Windows.Forms.Button();
      this.lbRange = new System.Windows.Forms.Label();
      this.numDrawPosition = new qualelia.View.Utility.ImmediateNumericUpDown();
      this.cbyAxis = new System.Windows.Forms.ComboBox();
      this.lbDrawPos = new System.Windows.Forms.Label();
      this.cbxAxis = new System.Windows.Forms.ComboBox();
      this.tbChangeName = new System.Windows.Forms.TextBox();
      this.lbValueAxis = new System.Windows.Forms.Label();
      this.lbName = new System.Windows.Forms.Label();
      this.lbBaseAxis = new System.Windows.Forms.Label();
      this.tTOpacity = new System.Windows.Forms.ToolTip(this.components);
      curveEntries = new DevExpress.XtraGrid.Views.Grid.GridView();
      ((System.ComponentModel.ISupportInitialize)(curveEntries)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridControlLabels)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
      this.gbOverview.SuspendLayout();
      this.gbTicklist.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
      this.splitContainer2.Panel1.SuspendLayout();
      this.splitContainer2.Panel2.SuspendLayout();
      this.splitContainer2.SuspendLayout();
      this.gbPQU.SuspendLayout();
      this.gbLimits.SuspendLayout();
      this.gbVisuals.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numPenWidth)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numPositionRange)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numPixelsPerc)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numPixelsFixed)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.trackbOpacity)).BeginInit();
      this.gbMisc.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numDrawPosition)).BeginInit();
      this.SuspendLayout();
      // 
      // curveEntries
      // 
      curveEntries.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("curveEntries.Appearance.FocusedCell.BackColor")));
      curveEntries.Appearance.FocusedCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("curveEntries.Appearance.FocusedCell.ForeColor")));
      curveEntries.Appearance.FocusedCell.Options.UseBackColor = true;
      curveEntries.Appearance.FocusedCell.Options.UseForeColor = true;
      curveEntries.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("curveEntries.Appearance.FocusedRow.BackColor")));
      curveEntries.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("curveEntries.Appearance.FocusedRow.ForeColor")));
      curveEntries.Appearance.FocusedRow.Options.UseBackColor = true;
      curveEntries.Appearance.FocusedRow.Options.UseForeColor = true;
      curveEntries.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("curveEntries.Appearance.HideSelectionRow.BackColor")));
      curveEntries.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("curveEntries.Appearance.HideSelectionRow.ForeColor")));
      curveEntries.Appearance.HideSelectionRow.Options.UseBackColor = true;
      curveEntries.Appearance.HideSelectionRow.Options.UseForeColor = true;
      curveEntries.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("curveEntries.Appearance.Row.BackColor")));
      curveEntries.Appearance.Row.ForeColor = ((System.Drawing.Color)(resources.GetObject("curveEntries.Appearance.Row.ForeColor")));
      curveEntries.Appearance.Row.Options.UseBackColor = true;
      curveEntries.Appearance.Row.Options.UseForeColor = true;
      curveEntries.Appearance.Row.Options.UseTextOptions = true;
      curveEntries.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      curveEntries.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSignal,
            this.colLabel,
            this.colPosition,
            this.colHarmonic,
            this.colLimits,
            this.colCustomLimits,
            this.colEnable});
      curveEntries.GridControl = this.gridControlLabels;
      curveEntries.Name = "curveEntries";
      curveEntries.OptionsBehavior.AutoPopulateColumns = false;
      curveEntries.OptionsCustomization.AllowColumnMoving = false;
      curveEntries.OptionsCustomization.AllowFilter = false;
      curveEntries.OptionsCustomization.AllowGroup = false;
      curveEntries.OptionsCustomization.AllowSort = false;
      curveEntries.OptionsDetail.AllowZoomDetail = false;
      curveEntries.OptionsDetail.EnableMasterViewMode = false;
      curveEntries.OptionsDetail.ShowDetailTabs = false;
      curveEntries.OptionsDetail.SmartDetailExpand = false;
      curveEntries.OptionsFilter.AllowColumnMRUFilterList = false;
      curveEntries.OptionsFilter.AllowFilterEditor = false;
      curveEntries.OptionsFilter.AllowMRUFilterList = false;
      curveEntries.OptionsHint.ShowCellHints = false;
      curveEntries.OptionsHint.ShowColumnHeaderHints = false;
      curveEntries.OptionsMenu.EnableColumnMenu = false;
      curveEntries.OptionsMenu.EnableFooterMenu = false;
      curveEntries.OptionsMenu.EnableGroupPanelMenu = false;
      curveEntries.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
      curveEntries.OptionsView.ShowGroupPanel = false;
      // 
      // colSignal
      // 
      resources.ApplyResources(this.colSignal, "colSignal");
      this.colSignal.ColumnEdit = this.repositoryItemComboBox1;
      this.colSignal.FieldName = "SignalId";
      this.colSignal.Name = "colSignal";
      this.colSignal.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
      this.colSignal.OptionsFilter.AllowAutoFilter = false;
      this.colSignal.OptionsFilter.AllowFilter = false;
      // 
      // repositoryItemComboBox1
      // 
      resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
      this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
      this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
      // 
      // colLabel
      // 
      resources.ApplyResources(this.colLabel, "colLabel");
      this.colLabel.FieldName = "Label";
      this.colLabel.Name = "colLabel";
      this.colLabel.OptionsColumn.AllowEdit = false;
      this.colLabel.OptionsColumn.ReadOnly = true;
      // 
      // colPosition
      // 
      this.colPosition.AppearanceCell.Options.UseTextOptions = true;
      this.colPosition.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      resources.ApplyResources(this.colPosition, "colPosition");
      this.colPosition.FieldName = "SignalRelativePosition";
      this.colPosition.Name = "colPosition";
      this.colPosition.OptionsColumn.AllowEdit = false;
      this.colPosition.OptionsColumn.ReadOnly = true;
      // 
      // colHarmonic
      // 
      this.colHarmonic.AppearanceCell.Options.UseTextOptions = true;
      this.colHarmonic.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      resources.ApplyResources(this.colHarmonic, "colHarmonic");
      this.colHarmonic.FieldName = "Harmonic";
      this.colHarmonic.Name = "colHarmonic";
      this.colHarmonic.OptionsColumn.ReadOnly = true;
      // 
      // colLimits
      // 
      this.colLimits.AppearanceCell.Options.UseTextOptions = true;
      this.colLimits.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      resources.ApplyResources(this.colLimits, "colLimits");
      this.colLimits.FieldName = "Limit";
      this.colLimits.Name = "colLimits";
      this.colLimits.OptionsColumn.ReadOnly = true;
      // 
      // colCustomLimits
      // 
      this.colCustomLimits.AppearanceCell.Options.UseTextOptions = true;
      this.colCustomLimits.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
      resources.ApplyResources(this.colCustomLimits, "colCustomLimits");
      this.colCustomLimits.FieldName = "CustomLimit";
      this.colCustomLimits.Name = "colCustomLimits";
      this.colCustomLimits.OptionsFilter.AllowAutoFilter = false;
      this.colCustomLimits.OptionsFilter.AllowFilter = false;
      // 
      // colEnable
      // 
      resources.ApplyResources(this.colEnable, "colEnable");
      this.colEnable.FieldName = "EnabledForView";
      this.colEnable.Name = "colEnable";
      // 
      // gridControlLabels
      // 
      resources.ApplyResources(this.gridControlLabels, "gridControlLabels");
      this.gridControlLabels.MainView = curveEntries;
      this.gridControlLabels.Name = "gridControlLabels";
      this.gridControlLabels.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.textEdit,
            this.checkEdit,
            this.repositoryItemComboBox1,
            this.repositoryItemSpinEdit1});
      this.gridControlLabels.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            curveEntries});
      // 
      // textEdit
      // 
      resources.ApplyResources(this.textEdit, "textEdit");
      this.textEdit.Name = "textEdit";
      // 
      // checkEdit
      // 
      resources.ApplyResources(this.checkEdit, "checkEdit");
      this.checkEdit.Name = "checkEdit";
      // 
      // repositoryItemSpinEdit1
      // 
      resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
      this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
      // 
      // gbOverview
      // 
      this.gbOverview.Controls.Add(this.gbTicklist);
      this.gbOverview.Controls.Add(this.gbPQU);
      this.gbOverview.Controls.Add(this.gbLimits);
      this.gbOverview.Controls.Add(this.gbVisuals);
      this.gbOverview.Controls.Add(this.gbMisc);
      resources.ApplyResources(this.gbOverview, "gbOverview");
      this.gbOverview.Name = "gbOverview";
      this.gbOverview.TabStop = false;
      // 
      // gbTicklist
      // 
      this.gbTicklist.Controls.Add(this.splitContainer2);
      resources.ApplyResources(this.gbTicklist, "gbTicklist");
      this.gbTicklist.Name = "gbTicklist";
      this.gbTicklist.TabStop = false;
      // 
      // splitContainer2
      // 
      resources.ApplyResources(this.splitContainer2, "splitContainer2");
      this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainer2.Name = "splitContainer2";
      // 
      // splitContainer2.Panel1
      // 
      this.splitContainer2.Panel1.Controls.Add(this.radioVector);
      this.splitContainer2.Panel1.Controls.Add(this.radioCustomSignals);
      this.splitContainer2.Panel1.Controls.Add(this.tbVector);
      // 
      // splitContainer2.Panel2
      // 
      this.splitContainer2.Panel2.Controls.Add(this.gridControlLabels);
      // 
      // radioVector
      // 
      resources.ApplyResources(this.radioVector, "radioVector");
      this.radioVector.Name = "radioVector";
      this.radioVector.TabStop = true;
      this.radioVector.UseVisualStyleBackColor = true;
      this.radioVector.CheckedChanged += new System.EventHandler(this.radioVector_CheckedChanged);
      // 
      // radioCustomSignals
      // 
      resources.ApplyResources(this.radioCustomSignals, "radioCustomSignals");
      this.radioCustomSignals.Name = "radioCustomSignals";
      this.radioCustomSignals.TabStop = true;
      this.radioCustomSignals.UseVisualStyleBackColor = true;
      this.radioCustomSignals.CheckedChanged += new System.EventHandler(this.radioCustomSignals_CheckedChanged);
      // 
      // tbVector
      // 
      resources.ApplyResources(this.tbVector, "tbVector");
      this.tbVector.Name = "tbVector";
      // 
      // gbPQU
      // 
      this.gbPQU.Controls.Add(this.lbPQUModule);
      this.gbPQU.Controls.Add(this.comboHarmonicTypeAndFunction);
      this.gbPQU.Controls.Add(this.comboInterval);
      this.gbPQU.Controls.Add(this.tbPQUModule);
      this.gbPQU.Controls.Add(this.comboInput);
      this.gbPQU.Controls.Add(this.lbHarmonicType);
      this.gbPQU.Controls.Add(this.lbLevel);
      this.gbPQU.Controls.Add(this.lbInput);
      this.gbPQU.Controls.Add(this.comboLimitType);
      this.gbPQU.Controls.Add(this.lbLimitType);
      resources.ApplyResources(this.gbPQU, "gbPQU");
      this.gbPQU.Name = "gbPQU";
      this.gbPQU.TabStop = false;
      // 
      // lbPQUModule
      // 
      resources.ApplyResources(this.lbPQUModule, "lbPQUModule");
      this.lbPQUModule.Name = "lbPQUModule";
      // 
      // comboHarmonicTypeAndFunction
      // 
      this.comboHarmonicTypeAndFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboHarmonicTypeAndFunction.FormattingEnabled = true;
      resources.ApplyResources(this.comboHarmonicTypeAndFunction, "comboHarmonicTypeAndFunction");
      this.comboHarmonicTypeAndFunction.Name = "comboHarmonicTypeAndFunction";
      this.comboHarmonicTypeAndFunction.SelectedIndexChanged += new System.EventHandler(this.comboHarmonicType_SelectedIndexChanged);
      // 
      // comboInterval
      // 
      this.comboInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboInterval.FormattingEnabled = true;
      resources.ApplyResources(this.comboInterval, "comboInterval");
      this.comboInterval.Name = "comboInterval";
      this.comboInterval.SelectedIndexChanged += new System.EventHandler(this.comboInterval_SelectedIndexChanged);
      // 
      // tbPQUModule
      // 
      resources.ApplyResources(this.tbPQUModule, "tbPQUModule");
      this.tbPQUModule.Name = "tbPQUModule";
      // 
      // comboInput
      // 
      this.comboInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboInput.FormattingEnabled = true;
      resources.ApplyResources(this.comboInput, "comboInput");
      this.comboInput.Name = "comboInput";
      this.comboInput.SelectedIndexChanged += new System.EventHandler(this.comboInput_SelectedIndexChanged);
      // 
      // lbHarmonicType
      // 
      resources.ApplyResources(this.lbHarmonicType, "lbHarmonicType");
      this.lbHarmonicType.Name = "lbHarmonicType";
      // 
      // lbLevel
      // 
      resources.ApplyResources(this.lbLevel, "lbLevel");
      this.lbLevel.Name = "lbLevel";
      // 
      // lbInput
      // 
      resources.ApplyResources(this.lbInput, "lbInput");
      this.lbInput.Name = "lbInput";
      // 
      // comboLimitType
      // 
      this.comboLimitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboLimitType.FormattingEnabled = true;
      resources.ApplyResources(this.comboLimitType, "comboLimitType");
      this.comboLimitType.Name = "comboLimitType";
      // 
      // lbLimitType
      // 
      resources.ApplyResources(this.lbLimitType, "lbLimitType");
      this.lbLimitType.Name = "lbLimitType";
      // 
      // gbLimits
      // 
      this.gbLimits.Controls.Add(this.radioNoLimits);
      this.gbLimits.Controls.Add(this.radioHarmonicLimits);
      this.gbLimits.Controls.Add(this.radioOverallLimits);
      this.gbLimits.Controls.Add(this.btnConfigureHarmonicLimits);
      this.gbLimits.Controls.Add(this.btnConfigureOverallLimits);
      resources.ApplyResources(this.gbLimits, "gbLimits");
      this.gbLimits.Name = "gbLimits";
      this.gbLimits.TabStop = false;
      // 
      // radioNoLimits
      // 
      resources.ApplyResources(this.radioNoLimits, "radioNoLimits");
      this.radioNoLimits.Name = "radioNoLimits";
      this.radioNoLimits.TabStop = true;
      this.radioNoLimits.UseVisualStyleBackColor = true;
      // 
      // radioHarmonicLimits
      // 
      resources.ApplyResources(this.radioHarmonicLimits, "radioHarmonicLimits");
      this.radioHarmonicLimits.Name = "radioHarmonicLimits";
      this.radioHarmonicLimits.TabStop = true;
      this.radioHarmonicLimits.UseVisualStyleBackColor = true;
      this.radioHarmonicLimits.Click += new System.EventHandler(this.radioHarmonicLimits_Click);
      // 
      // radioOverallLimits
      // 
      resources.ApplyResources(this.radioOverallLimits, "radioOverallLimits");
      this.radioOverallLimits.Name = "radioOverallLimits";
      this.radioOverallLimits.TabStop = true;
      this.radioOverallLimits.UseVisualStyleBackColor = true;
      this.radioOverallLimits.CheckedChanged += new System.EventHandler(this.radioOverallLimits_CheckedChanged);
      // 
      // btnConfigureHarmonicLimits
      // 
      resources.ApplyResources(this.btnConfigureHarmonicLimits, "btnConfigureHarmonicLimits");
      this.btnConfigureHarmonicLimits.Name = "btnConfigureHarmonicLimits";
      this.btnConfigureHarmonicLimits.UseVisualStyleBackColor = true;
      this.btnConfigureHarmonicLimits.Click += new System.EventHandler(this.btnConfigureHarmonicLimits_Click);
      // 
      // btnConfigureOverallLimits
      // 
      resources.ApplyResources(this.btnConfigureOverallLimits, "btnConfigureOverallLimits");
      this.btnConfigureOverallLimits.Name = "btnConfigureOverallLimits";
      this.btnConfigureOverallLimits.UseVisualStyleBackColor = true;
      this.btnConfigureOverallLimits.Click += new System.EventHandler(this.btnConfigureOverallLimits_Click);
      // 
      // gbVisuals
      // 
      this.gbVisuals.Controls.Add(this.lbPx2);
      this.gbVisuals.Controls.Add(this.cbBarsStartFromZero);
      this.gbVisuals.Controls.Add(this.numPenWidth);
      this.gbVisuals.Controls.Add(this.lbTickness);
      this.gbVisuals.Controls.Add(this.radioPosRange);
      this.gbVisuals.Controls.Add(this.radioPixelsPerc);
      this.gbVisuals.Controls.Add(this.radioPixelsFixed);
      this.gbVisuals.Controls.Add(this.numPositionRange);
      this.gbVisuals.Controls.Add(this.numPixelsPerc);
      this.gbVisuals.Controls.Add(this.numPixelsFixed);
      this.gbVisuals.Controls.Add(this.lbPx);
      this.gbVisuals.Controls.Add(this.lbPerc);
      this.gbVisuals.Controls.Add(this.lbBarLineWidth);
      this.gbVisuals.Controls.Add(this.cbColor);
      this.gbVisuals.Controls.Add(this.lbOpacity);
      this.gbVisuals.Controls.Add(this.trackbOpacity);
      this.gbVisuals.Controls.Add(this.lbColor);
      this.gbVisuals.Controls.Add(this.cbFill);
      this.gbVisuals.Controls.Add(this.lbFill);
      this.gbVisuals.Controls.Add(this.cbStyle);
      this.gbVisuals.Controls.Add(this.lbStyle);
      resources.ApplyResources(this.gbVisuals, "gbVisuals");
      this.gbVisuals.Name = "gbVisuals";
      this.gbVisuals.TabStop = false;
      // 
      // lbPx2
      // 
      resources.ApplyResources(this.lbPx2, "lbPx2");
      this.lbPx2.Name = "lbPx2";
      // 
      // cbBarsStartFromZero
      // 
      resources.ApplyResources(this.cbBarsStartFromZero, "cbBarsStartFromZero");
      this.cbBarsStartFromZero.Name = "cbBarsStartFromZero";
      this.cbBarsStartFromZero.UseVisualStyleBackColor = true;
      // 
      // numPenWidth
      // 
      resources.ApplyResources(this.numPenWidth, "numPenWidth");
      this.numPenWidth.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
      this.numPenWidth.Name = "numPenWidth";
      this.numPenWidth.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Decimal;
      // 
      // lbTickness
      // 
      resources.ApplyResources(this.lbTickness, "lbTickness");
      this.lbTickness.Name = "lbTickness";
      // 
      // radioPosRange
      // 
      resources.ApplyResources(this.radioPosRange, "radioPosRange");
      this.radioPosRange.Name = "radioPosRange";
      this.radioPosRange.TabStop = true;
      this.radioPosRange.UseVisualStyleBackColor = true;
      // 
      // radioPixelsPerc
      // 
      resources.ApplyResources(this.radioPixelsPerc, "radioPixelsPerc");
      this.radioPixelsPerc.Name = "radioPixelsPerc";
      this.radioPixelsPerc.TabStop = true;
      this.radioPixelsPerc.UseVisualStyleBackColor = true;
      // 
      // radioPixelsFixed
      // 
      resources.ApplyResources(this.radioPixelsFixed, "radioPixelsFixed");
      this.radioPixelsFixed.Name = "radioPixelsFixed";
      this.radioPixelsFixed.TabStop = true;
      this.radioPixelsFixed.UseVisualStyleBackColor = true;
      // 
      // numPositionRange
      // 
      resources.ApplyResources(this.numPositionRange, "numPositionRange");
      this.numPositionRange.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
      this.numPositionRange.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            393216});
      this.numPositionRange.Name = "numPositionRange";
      this.numPositionRange.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Decimal;
      this.numPositionRange.Value = new decimal(new int[] {
            1,
            0,
            0,
            393216});
      this.numPositionRange.ValueChanged += new System.EventHandler(this.numPositionRange_ValueChanged);
      // 
      // numPixelsPerc
      // 
      resources.ApplyResources(this.numPixelsPerc, "numPixelsPerc");
      this.numPixelsPerc.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numPixelsPerc.Name = "numPixelsPerc";
      this.numPixelsPerc.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Decimal;
      this.numPixelsPerc.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numPixelsPerc.ValueChanged += new System.EventHandler(this.numPixelsPerc_ValueChanged);
      // 
      // numPixelsFixed
      // 
      resources.ApplyResources(this.numPixelsFixed, "numPixelsFixed");
      this.numPixelsFixed.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
      this.numPixelsFixed.Name = "numPixelsFixed";
      this.numPixelsFixed.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Decimal;
      this.numPixelsFixed.ValueChanged += new System.EventHandler(this.numPixelsFixed_ValueChanged);
      // 
      // lbPx
      // 
      resources.ApplyResources(this.lbPx, "lbPx");
      this.lbPx.Name = "lbPx";
      // 
      // lbPerc
      // 
      resources.ApplyResources(this.lbPerc, "lbPerc");
      this.lbPerc.Name = "lbPerc";
      // 
      // lbBarLineWidth
      // 
      resources.ApplyResources(this.lbBarLineWidth, "lbBarLineWidth");
      this.lbBarLineWidth.Name = "lbBarLineWidth";
      // 
      // cbColor
      // 
      this.cbColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbColor.FormattingEnabled = true;
      resources.ApplyResources(this.cbColor, "cbColor");
      this.cbColor.Name = "cbColor";
      // 
      // lbOpacity
      // 
      resources.ApplyResources(this.lbOpacity, "lbOpacity");
      this.lbOpacity.Name = "lbOpacity";
      // 
      // trackbOpacity
      // 
      resources.ApplyResources(this.trackbOpacity, "trackbOpacity");
      this.trackbOpacity.LargeChange = 10;
      this.trackbOpacity.Maximum = 100;
      this.trackbOpacity.Name = "trackbOpacity";
      this.trackbOpacity.SmallChange = 10;
      this.trackbOpacity.TickFrequency = 10;
      this.trackbOpacity.Value = 80;
      this.trackbOpacity.Scroll += new System.EventHandler(this.trackbOpacity_Scroll);
      // 
      // lbColor
      // 
      resources.ApplyResources(this.lbColor, "lbColor");
      this.lbColor.Name = "lbColor";
      // 
      // cbFill
      // 
      this.cbFill.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbFill.FormattingEnabled = true;
      this.cbFill.Items.AddRange(new object[] {
            resources.GetString("cbFill.Items"),
            resources.GetString("cbFill.Items1"),
            resources.GetString("cbFill.Items2")});
      resources.ApplyResources(this.cbFill, "cbFill");
      this.cbFill.Name = "cbFill";
      this.cbFill.SelectedIndexChanged += new System.EventHandler(this.cbFill_SelectedIndexChanged);
      // 
      // lbFill
      // 
      resources.ApplyResources(this.lbFill, "lbFill");
      this.lbFill.Name = "lbFill";
      // 
      // cbStyle
      // 
      this.cbStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbStyle.FormattingEnabled = true;
      this.cbStyle.Items.AddRange(new object[] {
            resources.GetString("cbStyle.Items"),
            resources.GetString("cbStyle.Items1"),
            resources.GetString("cbStyle.Items2")});
      resources.ApplyResources(this.cbStyle, "cbStyle");
      this.cbStyle.Name = "cbStyle";
      this.cbStyle.SelectedIndexChanged += new System.EventHandler(this.cbStyle_SelectedIndexChanged);
      // 
      // lbStyle
      // 
      resources.ApplyResources(this.lbStyle, "lbStyle");
      this.lbStyle.Name = "lbStyle";
      // 
      // gbMisc
      // 
      this.gbMisc.Controls.Add(this.btnAddXAxis);
      this.gbMisc.Controls.Add(this.btnAddYAxis);
      this.gbMisc.Controls.Add(this.lbRange);
      this.gbMisc.Controls.Add(this.numDrawPosition);
      this.gbMisc.Controls.Add(this.cbyAxis);
      this.gbMisc.Controls.Add(this.lbDrawPos);
      this.gbMisc.Controls.Add(this.cbxAxis);
      this.gbMisc.Controls.Add(this.tbChangeName);
      this.gbMisc.Controls.Add(this.lbValueAxis);
      this.gbMisc.Controls.Add(this.lbName);
      this.gbMisc.Controls.Add(this.lbBaseAxis);
      resources.ApplyResources(this.gbMisc, "gbMisc");
      this.gbMisc.Name = "gbMisc";
      this.gbMisc.TabStop = false;
      // 
      // btnAddXAxis
      // 
      this.btnAddXAxis.Image = global::FlexibleDiagram.Properties.Resources.addXAxis;
      resources.ApplyResources(this.btnAddXAxis, "btnAddXAxis");
      this.btnAddXAxis.Name = "btnAddXAxis";
      this.btnAddXAxis.UseVisualStyleBackColor = true;
      this.btnAddXAxis.Click += new System.EventHandler(this.btnAddXAxis_Click);
      // 
      // btnAddYAxis
      // 
      this.btnAddYAxis.Image = global::FlexibleDiagram.Properties.Resources.addYAxis;
      resources.ApplyResources(this.btnAddYAxis, "btnAddYAxis");
      this.btnAddYAxis.Name = "btnAddYAxis";
      this.btnAddYAxis.UseVisualStyleBackColor = true;
      this.btnAddYAxis.Click += new System.EventHandler(this.btnAddYAxis_Click);
      // 
      // lbRange
      // 
      resources.ApplyResources(this.lbRange, "lbRange");
      this.lbRange.Name = "lbRange";
      // 
      // numDrawPosition
      // 
      resources.ApplyResources(this.numDrawPosition, "numDrawPosition");
      this.numDrawPosition.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
      this.numDrawPosition.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
      this.numDrawPosition.Name = "numDrawPosition";
      this.numDrawPosition.ValueChanged += new System.EventHandler(this.numDrawPosition_ValueChanged);
      // 
      // cbyAxis
      // 
      this.cbyAxis.FormattingEnabled = true;
      resources.ApplyResources(this.cbyAxis, "cbyAxis");
      this.cbyAxis.Name = "cbyAxis";
      // 
      // lbDrawPos
      // 
      resources.ApplyResources(this.lbDrawPos, "lbDrawPos");
      this.lbDrawPos.Name = "lbDrawPos";
      // 
      // cbxAxis
      // 
      this.cbxAxis.FormattingEnabled = true;
      resources.ApplyResources(this.cbxAxis, "cbxAxis");
      this.cbxAxis.Name = "cbxAxis";
      this.cbxAxis.SelectedIndexChanged += new System.EventHandler(this.cbxAxis_SelectedIndexChanged);
      // 
      // tbChangeName
      // 
      resources.ApplyResources(this.tbChangeName, "tbChangeName");
      this.tbChangeName.Name = "tbChangeName";
      this.tbChangeName.TextChanged += new System.EventHandler(this.tbChangeName_TextChanged);
      // 
      // lbValueAxis
      // 
      resources.ApplyResources(this.lbValueAxis, "lbValueAxis");
      this.lbValueAxis.Name = "lbValueAxis";
      // 
      // lbName
      // 
      resources.ApplyResources(this.lbName, "lbName");
      this.lbName.Name = "lbName";
      // 
      // lbBaseAxis
      // 
      resources.ApplyResources(this.lbBaseAxis, "lbBaseAxis");
      this.lbBaseAxis.Name = "lbBaseAxis";
      // 
      // ControlCurves
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.gbOverview);
      this.Name = "ControlCurves";
      this.Leave += new System.EventHandler(this.ControlCurves_Leave);
      ((System.ComponentModel.ISupportInitialize)(curveEntries)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridControlLabels)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.textEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.checkEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
      this.gbOverview.ResumeLayout(false);
      this.gbTicklist.ResumeLayout(false);
      this.splitContainer2.Panel1.ResumeLayout(false);
      this.splitContainer2.Panel1.PerformLayout();
      this.splitContainer2.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
      this.splitContainer2.ResumeLayout(false);
      this.gbPQU.ResumeLayout(false);
      this.gbPQU.PerformLayout();
      this.gbLimits.ResumeLayout(false);
      this.gbLimits.PerformLayout();
      this.gbVisuals.ResumeLayout(false);
      this.gbVisuals.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numPenWidth)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numPositionRange)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numPixelsPerc)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numPixelsFixed)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.trackbOpacity)).EndInit();
      this.gbMisc.ResumeLayout(false);
      this.gbMisc.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numDrawPosition)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.GroupBox gbOverview;
    private System.Windows.Forms.Label lbName;
    private System.Windows.Forms.TextBox tbChangeName;
    private System.Windows.Forms.ComboBox cbyAxis;
    private System.Windows.Forms.ComboBox cbxAxis;
    private System.Windows.Forms.Label lbValueAxis;
    private System.Windows.Forms.Label lbBaseAxis;
    private System.Windows.Forms.GroupBox gbMisc;
    private System.Windows.Forms.Label lbDrawPos;
    private System.Windows.Forms.GroupBox gbTicklist;
    private qualelia.View.Utility.ImmediateNumericUpDown numDrawPosition;
    private System.Windows.Forms.Label lbRange;
    private System.Windows.Forms.GroupBox gbVisuals;
    private qualelia.View.Utility.FormattedNumericUpDown numPixelsFixed;
    private System.Windows.Forms.ComboBox cbColor;
    private System.Windows.Forms.Label lbOpacity;
    private System.Windows.Forms.TrackBar trackbOpacity;
    private System.Windows.Forms.Label lbColor;
    private System.Windows.Forms.ComboBox cbFill;
    private System.Windows.Forms.Label lbFill;
    private System.Windows.Forms.ComboBox cbStyle;
    private System.Windows.Forms.Label lbStyle;
    private System.Windows.Forms.Button btnAddYAxis;
    private System.Windows.Forms.Button btnAddXAxis;
    private System.Windows.Forms.GroupBox gbPQU;
    private System.Windows.Forms.Label lbPQUModule;
    private System.Windows.Forms.ComboBox comboHarmonicTypeAndFunction;
    private System.Windows.Forms.ComboBox comboInterval;
    private System.Windows.Forms.TextBox tbPQUModule;
    private System.Windows.Forms.ComboBox comboInput;
    private System.Windows.Forms.Label lbHarmonicType;
    private System.Windows.Forms.Label lbLevel;
    private System.Windows.Forms.Label lbInput;
    private System.Windows.Forms.SplitContainer splitContainer2;
    private System.Windows.Forms.ToolTip tTOpacity;
    private System.Windows.Forms.Button btnConfigureOverallLimits;
    private qualelia.View.Utility.FormattedNumericUpDown numPenWidth;
    private System.Windows.Forms.Label lbTickness;
    private System.Windows.Forms.RadioButton radioPosRange;
    private System.Windows.Forms.RadioButton radioPixelsPerc;
    private System.Windows.Forms.RadioButton radioPixelsFixed;
    private qualelia.View.Utility.FormattedNumericUpDown numPositionRange;
    private qualelia.View.Utility.FormattedNumericUpDown numPixelsPerc;
    private System.Windows.Forms.Label lbBarLineWidth;
    private System.Windows.Forms.Label lbPx;
    private System.Windows.Forms.Label lbPerc;
    private System.Windows.Forms.CheckBox cbBarsStartFromZero;
    private System.Windows.Forms.GroupBox gbLimits;
    private System.Windows.Forms.Label lbPx2;
    private System.Windows.Forms.ComboBox comboLimitType;
    private System.Windows.Forms.Label lbLimitType;
    private System.Windows.Forms.RadioButton radioNoLimits;
    private System.Windows.Forms.RadioButton radioHarmonicLimits;
    private System.Windows.Forms.RadioButton radioOverallLimits;
    private System.Windows.Forms.Button btnConfigureHarmonicLimits;
    private System.Windows.Forms.RadioButton radioVector;
    private System.Windows.Forms.RadioButton radioCustomSignals;
    private System.Windows.Forms.TextBox tbVector;
  }
}
