namespace qualelia.View.FFT.Dialogs
{
    partial class ControlMarkers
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMarkers));
            this.markerZone = new System.Windows.Forms.GroupBox();
            this.cbBoldSidebands = new System.Windows.Forms.CheckBox();
            this.cbHideMarkerDots = new System.Windows.Forms.CheckBox();
            this.connectMarkerDotsCheckbox = new System.Windows.Forms.CheckBox();
            this.cbBoldHarmonic = new System.Windows.Forms.CheckBox();
            this.cbFactoredLabeling = new System.Windows.Forms.CheckBox();
            this.cbBoldFundamental = new System.Windows.Forms.CheckBox();
            this.comboFundamental = new System.Windows.Forms.ComboBox();
            this.lbBold = new System.Windows.Forms.Label();
            this.comboHarmonic = new System.Windows.Forms.ComboBox();
            this.lbSidebands = new System.Windows.Forms.Label();
            this.comboSidebands = new System.Windows.Forms.ComboBox();
            this.lbHarmonic = new System.Windows.Forms.Label();
            this.lbFundamental = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabInteractive = new System.Windows.Forms.TabPage();
            this.generalZone = new System.Windows.Forms.GroupBox();
            this.cbShowMarkerLabel = new System.Windows.Forms.CheckBox();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.labelMarkerColor = new System.Windows.Forms.Label();
            this.btnColorMarkers = new qualelia.View.Utility.ButtonColorEdit();
            this.sidebandMarkersZone = new System.Windows.Forms.GroupBox();
            this.cbShowSidebands = new System.Windows.Forms.CheckBox();
            this.textBoxOffset = new System.Windows.Forms.TextBox();
            this.labelSidebandOffsetMarker = new System.Windows.Forms.Label();
            this.numericUpDownSidebandCountMarkers = new System.Windows.Forms.NumericUpDown();
            this.labelSidebandCountMarker = new System.Windows.Forms.Label();
            this.harmonicMarkersZone = new System.Windows.Forms.GroupBox();
            this.cbShowHarmonics = new System.Windows.Forms.CheckBox();
            this.cbShowHarmonicLabels = new System.Windows.Forms.CheckBox();
            this.labelHarmonicAboveMarkers = new System.Windows.Forms.Label();
            this.labelHarmonicBelowMarkers = new System.Windows.Forms.Label();
            this.numericUpDownAboveHarmMarkers = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownBelowHarmMarkers = new System.Windows.Forms.NumericUpDown();
            this.tabConfiguredMarkers = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gbInspectraMarkers = new System.Windows.Forms.GroupBox();
            this.lbNoInspectra = new System.Windows.Forms.Label();
            this.gridControlInspectra = new DevExpress.XtraGrid.GridControl();
            this.gridViewInspectra = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colFundamentalNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colColorNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colComparisonNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEnabledNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCollapsedNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMarkerNumberNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMarkerNameNonLinked = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLinkedGrouping = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInspectraModule = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemComboBox3 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gbLocalMarkers = new System.Windows.Forms.GroupBox();
            this.gridControlLocalMarkers = new DevExpress.XtraGrid.GridControl();
            this.gridViewLocalMarkers = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colFundamental = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colFactor = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colUnit = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colHarmonicsBelow = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colHarmonicsAbove = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colHarmonicsMode = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colSidebandsOffset = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colSidebandsCount = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colSidebandUnit = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colColor = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colActive = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colCollapsed = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemSpinEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.offsetErrorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.cbEnableCollapsedMarkers = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.markerZone.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabInteractive.SuspendLayout();
            this.generalZone.SuspendLayout();
            this.sidebandMarkersZone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSidebandCountMarkers)).BeginInit();
            this.harmonicMarkersZone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAboveHarmMarkers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBelowHarmMarkers)).BeginInit();
            this.tabConfiguredMarkers.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.gbInspectraMarkers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlInspectra)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewInspectra)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).BeginInit();
            this.gbLocalMarkers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlLocalMarkers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewLocalMarkers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetErrorProvider1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // markerZone
            // 
            resources.ApplyResources(this.markerZone, "markerZone");
            this.markerZone.Controls.Add(this.cbBoldSidebands);
            this.markerZone.Controls.Add(this.cbHideMarkerDots);
            this.markerZone.Controls.Add(this.connectMarkerDotsCheckbox);
            this.markerZone.Controls.Add(this.cbBoldHarmonic);
            this.markerZone.Controls.Add(this.cbFactoredLabeling);
            this.markerZone.Controls.Add(this.cbBoldFundamental);
            this.markerZone.Controls.Add(this.comboFundamental);
            this.markerZone.Controls.Add(this.lbBold);
            this.markerZone.Controls.Add(this.comboHarmonic);
            this.markerZone.Controls.Add(this.lbSidebands);
            this.markerZone.Controls.Add(this.comboSidebands);
            this.markerZone.Controls.Add(this.lbHarmonic);
            this.markerZone.Controls.Add(this.lbFundamental);
            this.markerZone.Name = "markerZone";
            this.markerZone.TabStop = false;
            // 
            // cbBoldSidebands
            // 
            resources.ApplyResources(this.cbBoldSidebands, "cbBoldSidebands");
            this.cbBoldSidebands.Name = "cbBoldSidebands";
            this.cbBoldSidebands.UseVisualStyleBackColor = true;
            // 
            // cbHideMarkerDots
            // 
            resources.ApplyResources(this.cbHideMarkerDots, "cbHideMarkerDots");
            this.cbHideMarkerDots.Name = "cbHideMarkerDots";
            this.cbHideMarkerDots.UseVisualStyleBackColor = true;
            // 
            // connectMarkerDotsCheckbox
            // 
            resources.ApplyResources(this.connectMarkerDotsCheckbox, "connectMarkerDotsCheckbox");
            this.connectMarkerDotsCheckbox.Name = "connectMarkerDotsCheckbox";
            this.connectMarkerDotsCheckbox.UseVisualStyleBackColor = true;
            // 
            // cbBoldHarmonic
            // 
            resources.ApplyResources(this.cbBoldHarmonic, "cbBoldHarmonic");
            this.cbBoldHarmonic.Name = "cbBoldHarmonic";
            this.cbBoldHarmonic.UseVisualStyleBackColor = true;
            // 
            // cbFactoredLabeling
            // 
            resources.ApplyResources(this.cbFactoredLabeling, "cbFactoredLabeling");
            this.cbFactoredLabeling.Name = "cbFactoredLabeling";
            this.cbFactoredLabeling.UseVisualStyleBackColor = true;
            // 
            // cbBoldFundamental
            // 
            resources.ApplyResources(this.cbBoldFundamental, "cbBoldFundamental");
            this.cbBoldFundamental.Name = "cbBoldFundamental";
            this.cbBoldFundamental.UseVisualStyleBackColor = true;
            // 
            // comboFundamental
            // 
            this.comboFundamental.FormattingEnabled = true;
            resources.ApplyResources(this.comboFundamental, "comboFundamental");
            this.comboFundamental.Name = "comboFundamental";
            // 
            // lbBold
            // 
            resources.ApplyResources(this.lbBold, "lbBold");
            this.lbBold.Name = "lbBold";
            // 
            // comboHarmonic
            // 
            this.comboHarmonic.FormattingEnabled = true;
            resources.ApplyResources(this.comboHarmonic, "comboHarmonic");
            this.comboHarmonic.Name = "comboHarmonic";
            // 
            // lbSidebands
            // 
            resources.ApplyResources(this.lbSidebands, "lbSidebands");
            this.lbSidebands.Name = "lbSidebands";
            // 
            // comboSidebands
            // 
            this.comboSidebands.FormattingEnabled = true;
            resources.ApplyResources(this.comboSidebands, "comboSidebands");
            this.comboSidebands.Name = "comboSidebands";
            // 
            // lbHarmonic
            // 
            resources.ApplyResources(this.lbHarmonic, "lbHarmonic");
            this.lbHarmonic.Name = "lbHarmonic";
            // 
            // lbFundamental
            // 
            resources.ApplyResources(this.lbFundamental, "lbFundamental");
            this.lbFundamental.Name = "lbFundamental";
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabInteractive);
            this.tabControl.Controls.Add(this.tabConfiguredMarkers);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabInteractive
            // 
            this.tabInteractive.BackColor = System.Drawing.SystemColors.Control;
            this.tabInteractive.Controls.Add(this.generalZone);
            this.tabInteractive.Controls.Add(this.sidebandMarkersZone);
            this.tabInteractive.Controls.Add(this.harmonicMarkersZone);
            resources.ApplyResources(this.tabInteractive, "tabInteractive");
            this.tabInteractive.Name = "tabInteractive";
            // 
            // generalZone
            // 
            resources.ApplyResources(this.generalZone, "generalZone");
            this.generalZone.Controls.Add(this.cbShowMarkerLabel);
            this.generalZone.Controls.Add(this.checkBoxEnabled);
            this.generalZone.Controls.Add(this.labelMarkerColor);
            this.generalZone.Controls.Add(this.btnColorMarkers);
            this.generalZone.Name = "generalZone";
            this.generalZone.TabStop = false;
            // 
            // cbShowMarkerLabel
            // 
            resources.ApplyResources(this.cbShowMarkerLabel, "cbShowMarkerLabel");
            this.cbShowMarkerLabel.Name = "cbShowMarkerLabel";
            this.cbShowMarkerLabel.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnabled
            // 
            resources.ApplyResources(this.checkBoxEnabled, "checkBoxEnabled");
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            // 
            // labelMarkerColor
            // 
            resources.ApplyResources(this.labelMarkerColor, "labelMarkerColor");
            this.labelMarkerColor.Name = "labelMarkerColor";
            // 
            // btnColorMarkers
            // 
            this.btnColorMarkers.AllowTransparant = false;
            this.btnColorMarkers.ColorDialog = null;
            resources.ApplyResources(this.btnColorMarkers, "btnColorMarkers");
            this.btnColorMarkers.Name = "btnColorMarkers";
            this.btnColorMarkers.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorMarkers.UseVisualStyleBackColor = true;
            // 
            // sidebandMarkersZone
            // 
            resources.ApplyResources(this.sidebandMarkersZone, "sidebandMarkersZone");
            this.sidebandMarkersZone.Controls.Add(this.cbShowSidebands);
            this.sidebandMarkersZone.Controls.Add(this.textBoxOffset);
            this.sidebandMarkersZone.Controls.Add(this.labelSidebandOffsetMarker);
            this.sidebandMarkersZone.Controls.Add(this.numericUpDownSidebandCountMarkers);
            this.sidebandMarkersZone.Controls.Add(this.labelSidebandCountMarker);
            this.sidebandMarkersZone.Name = "sidebandMarkersZone";
            this.sidebandMarkersZone.TabStop = false;
            // 
            // cbShowSidebands
            // 
            resources.ApplyResources(this.cbShowSidebands, "cbShowSidebands");
            this.cbShowSidebands.Name = "cbShowSidebands";
            this.cbShowSidebands.UseVisualStyleBackColor = true;
            // 
            // textBoxOffset
            // 
            resources.ApplyResources(this.textBoxOffset, "textBoxOffset");
            this.textBoxOffset.Name = "textBoxOffset";
            // 
            // labelSidebandOffsetMarker
            // 
            resources.ApplyResources(this.labelSidebandOffsetMarker, "labelSidebandOffsetMarker");
            this.labelSidebandOffsetMarker.Name = "labelSidebandOffsetMarker";
            // 
            // numericUpDownSidebandCountMarkers
            // 
            resources.ApplyResources(this.numericUpDownSidebandCountMarkers, "numericUpDownSidebandCountMarkers");
            this.numericUpDownSidebandCountMarkers.Name = "numericUpDownSidebandCountMarkers";
            // 
            // labelSidebandCountMarker
            // 
            resources.ApplyResources(this.labelSidebandCountMarker, "labelSidebandCountMarker");
            this.labelSidebandCountMarker.Name = "labelSidebandCountMarker";
            // 
            // harmonicMarkersZone
            // 
            resources.ApplyResources(this.harmonicMarkersZone, "harmonicMarkersZone");
            this.harmonicMarkersZone.Controls.Add(this.cbShowHarmonics);
            this.harmonicMarkersZone.Controls.Add(this.cbShowHarmonicLabels);
            this.harmonicMarkersZone.Controls.Add(this.labelHarmonicAboveMarkers);
            this.harmonicMarkersZone.Controls.Add(this.labelHarmonicBelowMarkers);
            this.harmonicMarkersZone.Controls.Add(this.numericUpDownAboveHarmMarkers);
            this.harmonicMarkersZone.Controls.Add(this.numericUpDownBelowHarmMarkers);
            this.harmonicMarkersZone.Name = "harmonicMarkersZone";
            this.harmonicMarkersZone.TabStop = false;
            // 
            // cbShowHarmonics
            // 
            resources.ApplyResources(this.cbShowHarmonics, "cbShowHarmonics");
            this.cbShowHarmonics.Name = "cbShowHarmonics";
            this.cbShowHarmonics.UseVisualStyleBackColor = true;
            // 
            // cbShowHarmonicLabels
            // 
            resources.ApplyResources(this.cbShowHarmonicLabels, "cbShowHarmonicLabels");
            this.cbShowHarmonicLabels.Name = "cbShowHarmonicLabels";
            this.cbShowHarmonicLabels.UseVisualStyleBackColor = true;
            // 
            // labelHarmonicAboveMarkers
            // 
            resources.ApplyResources(this.labelHarmonicAboveMarkers, "labelHarmonicAboveMarkers");
            this.labelHarmonicAboveMarkers.Name = "labelHarmonicAboveMarkers";
            // 
            // labelHarmonicBelowMarkers
            // 
            resources.ApplyResources(this.labelHarmonicBelowMarkers, "labelHarmonicBelowMarkers");
            this.labelHarmonicBelowMarkers.Name = "labelHarmonicBelowMarkers";
            // 
            // numericUpDownAboveHarmMarkers
            // 
            resources.ApplyResources(this.numericUpDownAboveHarmMarkers, "numericUpDownAboveHarmMarkers");
            this.numericUpDownAboveHarmMarkers.Name = "numericUpDownAboveHarmMarkers";
            // 
            // numericUpDownBelowHarmMarkers
            // 
            resources.ApplyResources(this.numericUpDownBelowHarmMarkers, "numericUpDownBelowHarmMarkers");
            this.numericUpDownBelowHarmMarkers.Name = "numericUpDownBelowHarmMarkers";
            // 
            // tabConfiguredMarkers
            // 
            this.tabConfiguredMarkers.BackColor = System.Drawing.SystemColors.Control;
            this.tabConfiguredMarkers.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.tabConfiguredMarkers, "tabConfiguredMarkers");
            this.tabConfiguredMarkers.Name = "tabConfiguredMarkers";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.gbInspectraMarkers, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.gbLocalMarkers, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // gbInspectraMarkers
            // 
            resources.ApplyResources(this.gbInspectraMarkers, "gbInspectraMarkers");
            this.gbInspectraMarkers.Controls.Add(this.lbNoInspectra);
            this.gbInspectraMarkers.Controls.Add(this.gridControlInspectra);
            this.gbInspectraMarkers.Name = "gbInspectraMarkers";
            this.gbInspectraMarkers.TabStop = false;
            // 
            // lbNoInspectra
            // 
            resources.ApplyResources(this.lbNoInspectra, "lbNoInspectra");
            this.lbNoInspectra.Name = "lbNoInspectra";
            // 
            // gridControlInspectra
            // 
            resources.ApplyResources(this.gridControlInspectra, "gridControlInspectra");
            this.gridControlInspectra.MainView = this.gridViewInspectra;
            this.gridControlInspectra.Name = "gridControlInspectra";
            this.gridControlInspectra.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit3,
            this.repositoryItemTextEdit2,
            this.repositoryItemComboBox3});
            this.gridControlInspectra.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewInspectra});
            // 
            // gridViewInspectra
            // 
            this.gridViewInspectra.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colFundamentalNonLinked,
            this.colColorNonLinked,
            this.colComparisonNonLinked,
            this.colEnabledNonLinked,
            this.colCollapsedNonLinked,
            this.colMarkerNumberNonLinked,
            this.colMarkerNameNonLinked,
            this.colLinkedGrouping,
            this.colInspectraModule});
            this.gridViewInspectra.GridControl = this.gridControlInspectra;
            this.gridViewInspectra.GroupCount = 2;
            this.gridViewInspectra.Name = "gridViewInspectra";
            this.gridViewInspectra.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewInspectra.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewInspectra.OptionsCustomization.AllowFilter = false;
            this.gridViewInspectra.OptionsCustomization.AllowGroup = false;
            this.gridViewInspectra.OptionsCustomization.AllowSort = false;
            this.gridViewInspectra.OptionsDetail.AllowZoomDetail = false;
            this.gridViewInspectra.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewInspectra.OptionsDetail.ShowDetailTabs = false;
            this.gridViewInspectra.OptionsDetail.SmartDetailExpand = false;
            this.gridViewInspectra.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewInspectra.OptionsFilter.AllowFilterEditor = false;
            this.gridViewInspectra.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewInspectra.OptionsHint.ShowCellHints = false;
            this.gridViewInspectra.OptionsHint.ShowColumnHeaderHints = false;
            this.gridViewInspectra.OptionsMenu.EnableColumnMenu = false;
            this.gridViewInspectra.OptionsMenu.EnableFooterMenu = false;
            this.gridViewInspectra.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewInspectra.OptionsView.ShowGroupPanel = false;
            this.gridViewInspectra.OptionsView.ShowIndicator = false;
            this.gridViewInspectra.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colInspectraModule, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colLinkedGrouping, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colComparisonNonLinked, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // colFundamentalNonLinked
            // 
            resources.ApplyResources(this.colFundamentalNonLinked, "colFundamentalNonLinked");
            this.colFundamentalNonLinked.FieldName = "Freq";
            this.colFundamentalNonLinked.Name = "colFundamentalNonLinked";
            // 
            // colColorNonLinked
            // 
            resources.ApplyResources(this.colColorNonLinked, "colColorNonLinked");
            this.colColorNonLinked.FieldName = "Color";
            this.colColorNonLinked.Name = "colColorNonLinked";
            // 
            // colComparisonNonLinked
            // 
            resources.ApplyResources(this.colComparisonNonLinked, "colComparisonNonLinked");
            this.colComparisonNonLinked.FieldName = "ComparisonObjectForSorting";
            this.colComparisonNonLinked.Name = "colComparisonNonLinked";
            this.colComparisonNonLinked.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colComparisonNonLinked.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // colEnabledNonLinked
            // 
            resources.ApplyResources(this.colEnabledNonLinked, "colEnabledNonLinked");
            this.colEnabledNonLinked.FieldName = "Active";
            this.colEnabledNonLinked.Name = "colEnabledNonLinked";
            // 
            // colCollapsedNonLinked
            // 
            resources.ApplyResources(this.colCollapsedNonLinked, "colCollapsedNonLinked");
            this.colCollapsedNonLinked.FieldName = "Collapsed";
            this.colCollapsedNonLinked.Name = "colCollapsedNonLinked";
            // 
            // colMarkerNumberNonLinked
            // 
            this.colMarkerNumberNonLinked.AppearanceCell.Options.UseTextOptions = true;
            this.colMarkerNumberNonLinked.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.colMarkerNumberNonLinked, "colMarkerNumberNonLinked");
            this.colMarkerNumberNonLinked.FieldName = "MarkerNumber";
            this.colMarkerNumberNonLinked.Name = "colMarkerNumberNonLinked";
            // 
            // colMarkerNameNonLinked
            // 
            resources.ApplyResources(this.colMarkerNameNonLinked, "colMarkerNameNonLinked");
            this.colMarkerNameNonLinked.FieldName = "Name";
            this.colMarkerNameNonLinked.Name = "colMarkerNameNonLinked";
            // 
            // colLinkedGrouping
            // 
            resources.ApplyResources(this.colLinkedGrouping, "colLinkedGrouping");
            this.colLinkedGrouping.FieldName = "InspectraLinkedType";
            this.colLinkedGrouping.Name = "colLinkedGrouping";
            // 
            // colInspectraModule
            // 
            resources.ApplyResources(this.colInspectraModule, "colInspectraModule");
            this.colInspectraModule.FieldName = "CurveGuid";
            this.colInspectraModule.Name = "colInspectraModule";
            // 
            // repositoryItemSpinEdit3
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit3, "repositoryItemSpinEdit3");
            this.repositoryItemSpinEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit3.Name = "repositoryItemSpinEdit3";
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // repositoryItemComboBox3
            // 
            resources.ApplyResources(this.repositoryItemComboBox3, "repositoryItemComboBox3");
            this.repositoryItemComboBox3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox3.Buttons"))))});
            this.repositoryItemComboBox3.Name = "repositoryItemComboBox3";
            // 
            // gbLocalMarkers
            // 
            resources.ApplyResources(this.gbLocalMarkers, "gbLocalMarkers");
            this.gbLocalMarkers.Controls.Add(this.gridControlLocalMarkers);
            this.gbLocalMarkers.Name = "gbLocalMarkers";
            this.gbLocalMarkers.TabStop = false;
            // 
            // gridControlLocalMarkers
            // 
            resources.ApplyResources(this.gridControlLocalMarkers, "gridControlLocalMarkers");
            this.gridControlLocalMarkers.MainView = this.gridViewLocalMarkers;
            this.gridControlLocalMarkers.Name = "gridControlLocalMarkers";
            this.gridControlLocalMarkers.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemTextEdit1,
            this.repositoryItemSpinEdit1,
            this.repositoryItemSpinEdit2,
            this.repositoryItemComboBox2,
            this.repositoryItemSpinEdit4});
            this.gridControlLocalMarkers.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewLocalMarkers});
            // 
            // gridViewLocalMarkers
            // 
            this.gridViewLocalMarkers.Appearance.Row.Options.UseTextOptions = true;
            this.gridViewLocalMarkers.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.gridViewLocalMarkers.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand3,
            this.gridBand1,
            this.gridBand2,
            this.gridBand4});
            this.gridViewLocalMarkers.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colHarmonicsBelow,
            this.colHarmonicsAbove,
            this.colFundamental,
            this.colName,
            this.colFactor,
            this.colUnit,
            this.colSidebandsCount,
            this.colSidebandsOffset,
            this.colSidebandUnit,
            this.colHarmonicsMode,
            this.colActive,
            this.colColor,
            this.colCollapsed});
            this.gridViewLocalMarkers.GridControl = this.gridControlLocalMarkers;
            this.gridViewLocalMarkers.IndicatorWidth = 15;
            this.gridViewLocalMarkers.Name = "gridViewLocalMarkers";
            this.gridViewLocalMarkers.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewLocalMarkers.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewLocalMarkers.OptionsCustomization.AllowFilter = false;
            this.gridViewLocalMarkers.OptionsCustomization.AllowGroup = false;
            this.gridViewLocalMarkers.OptionsCustomization.AllowSort = false;
            this.gridViewLocalMarkers.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.gridViewLocalMarkers.OptionsDetail.AllowZoomDetail = false;
            this.gridViewLocalMarkers.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewLocalMarkers.OptionsDetail.ShowDetailTabs = false;
            this.gridViewLocalMarkers.OptionsDetail.SmartDetailExpand = false;
            this.gridViewLocalMarkers.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewLocalMarkers.OptionsFilter.AllowFilterEditor = false;
            this.gridViewLocalMarkers.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewLocalMarkers.OptionsHint.ShowBandHeaderHints = false;
            this.gridViewLocalMarkers.OptionsHint.ShowCellHints = false;
            this.gridViewLocalMarkers.OptionsHint.ShowColumnHeaderHints = false;
            this.gridViewLocalMarkers.OptionsMenu.EnableColumnMenu = false;
            this.gridViewLocalMarkers.OptionsMenu.EnableFooterMenu = false;
            this.gridViewLocalMarkers.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewLocalMarkers.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridViewLocalMarkers.OptionsView.RowAutoHeight = true;
            this.gridViewLocalMarkers.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewLocalMarkers.OptionsView.ShowGroupPanel = false;
            // 
            // gridBand3
            // 
            this.gridBand3.Columns.Add(this.colName);
            this.gridBand3.Columns.Add(this.colFundamental);
            this.gridBand3.Columns.Add(this.colFactor);
            this.gridBand3.Columns.Add(this.colUnit);
            resources.ApplyResources(this.gridBand3, "gridBand3");
            this.gridBand3.OptionsBand.AllowMove = false;
            this.gridBand3.VisibleIndex = 0;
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
            // colFundamental
            // 
            resources.ApplyResources(this.colFundamental, "colFundamental");
            this.colFundamental.FieldName = "Freq";
            this.colFundamental.Name = "colFundamental";
            // 
            // colFactor
            // 
            resources.ApplyResources(this.colFactor, "colFactor");
            this.colFactor.FieldName = "Factor";
            this.colFactor.Name = "colFactor";
            // 
            // colUnit
            // 
            resources.ApplyResources(this.colUnit, "colUnit");
            this.colUnit.ColumnEdit = this.repositoryItemComboBox1;
            this.colUnit.FieldName = "EnumWithNameOrderUnit";
            this.colUnit.Name = "colUnit";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // gridBand1
            // 
            resources.ApplyResources(this.gridBand1, "gridBand1");
            this.gridBand1.Columns.Add(this.colHarmonicsBelow);
            this.gridBand1.Columns.Add(this.colHarmonicsAbove);
            this.gridBand1.Columns.Add(this.colHarmonicsMode);
            this.gridBand1.OptionsBand.AllowMove = false;
            this.gridBand1.VisibleIndex = 1;
            // 
            // colHarmonicsBelow
            // 
            resources.ApplyResources(this.colHarmonicsBelow, "colHarmonicsBelow");
            this.colHarmonicsBelow.FieldName = "HarmonicBelow";
            this.colHarmonicsBelow.Name = "colHarmonicsBelow";
            // 
            // colHarmonicsAbove
            // 
            resources.ApplyResources(this.colHarmonicsAbove, "colHarmonicsAbove");
            this.colHarmonicsAbove.FieldName = "HarmonicAbove";
            this.colHarmonicsAbove.Name = "colHarmonicsAbove";
            // 
            // colHarmonicsMode
            // 
            resources.ApplyResources(this.colHarmonicsMode, "colHarmonicsMode");
            this.colHarmonicsMode.ColumnEdit = this.repositoryItemComboBox2;
            this.colHarmonicsMode.FieldName = "EnumWithNameMode";
            this.colHarmonicsMode.Name = "colHarmonicsMode";
            // 
            // repositoryItemComboBox2
            // 
            resources.ApplyResources(this.repositoryItemComboBox2, "repositoryItemComboBox2");
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons"))))});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            // 
            // gridBand2
            // 
            resources.ApplyResources(this.gridBand2, "gridBand2");
            this.gridBand2.Columns.Add(this.colSidebandsOffset);
            this.gridBand2.Columns.Add(this.colSidebandsCount);
            this.gridBand2.Columns.Add(this.colSidebandUnit);
            this.gridBand2.OptionsBand.AllowMove = false;
            this.gridBand2.VisibleIndex = 2;
            // 
            // colSidebandsOffset
            // 
            resources.ApplyResources(this.colSidebandsOffset, "colSidebandsOffset");
            this.colSidebandsOffset.FieldName = "SidebandOffset";
            this.colSidebandsOffset.Name = "colSidebandsOffset";
            // 
            // colSidebandsCount
            // 
            resources.ApplyResources(this.colSidebandsCount, "colSidebandsCount");
            this.colSidebandsCount.FieldName = "SidebandCount";
            this.colSidebandsCount.Name = "colSidebandsCount";
            // 
            // colSidebandUnit
            // 
            resources.ApplyResources(this.colSidebandUnit, "colSidebandUnit");
            this.colSidebandUnit.ColumnEdit = this.repositoryItemComboBox1;
            this.colSidebandUnit.FieldName = "EnumWithNameSidebandUnit";
            this.colSidebandUnit.Name = "colSidebandUnit";
            // 
            // gridBand4
            // 
            this.gridBand4.Columns.Add(this.colColor);
            this.gridBand4.Columns.Add(this.colActive);
            this.gridBand4.Columns.Add(this.colCollapsed);
            resources.ApplyResources(this.gridBand4, "gridBand4");
            this.gridBand4.OptionsBand.AllowMove = false;
            this.gridBand4.VisibleIndex = 3;
            // 
            // colColor
            // 
            resources.ApplyResources(this.colColor, "colColor");
            this.colColor.FieldName = "Color";
            this.colColor.Name = "colColor";
            // 
            // colActive
            // 
            resources.ApplyResources(this.colActive, "colActive");
            this.colActive.FieldName = "Active";
            this.colActive.Name = "colActive";
            // 
            // colCollapsed
            // 
            resources.ApplyResources(this.colCollapsed, "colCollapsed");
            this.colCollapsed.FieldName = "Collapsed";
            this.colCollapsed.Name = "colCollapsed";
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.IsFloatValue = false;
            this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // repositoryItemSpinEdit2
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
            this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit2.IsFloatValue = false;
            this.repositoryItemSpinEdit2.Mask.EditMask = resources.GetString("repositoryItemSpinEdit2.Mask.EditMask");
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            // 
            // repositoryItemSpinEdit4
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit4, "repositoryItemSpinEdit4");
            this.repositoryItemSpinEdit4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit4.IsFloatValue = false;
            this.repositoryItemSpinEdit4.Mask.EditMask = resources.GetString("repositoryItemSpinEdit4.Mask.EditMask");
            this.repositoryItemSpinEdit4.Name = "repositoryItemSpinEdit4";
            // 
            // offsetErrorProvider1
            // 
            this.offsetErrorProvider1.ContainerControl = this;
            // 
            // cbEnableCollapsedMarkers
            // 
            resources.ApplyResources(this.cbEnableCollapsedMarkers, "cbEnableCollapsedMarkers");
            this.cbEnableCollapsedMarkers.Name = "cbEnableCollapsedMarkers";
            this.cbEnableCollapsedMarkers.UseVisualStyleBackColor = true;
            this.cbEnableCollapsedMarkers.CheckedChanged += new System.EventHandler(this.cbEnableCollapsedMarkers_CheckedChanged);
            // 
            // checkBox2
            // 
            resources.ApplyResources(this.checkBox2, "checkBox2");
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Controls.Add(this.checkBox2);
            this.groupBox1.Controls.Add(this.cbEnableCollapsedMarkers);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // ControlMarkers
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.markerZone);
            this.Name = "ControlMarkers";
            this.markerZone.ResumeLayout(false);
            this.markerZone.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabInteractive.ResumeLayout(false);
            this.generalZone.ResumeLayout(false);
            this.generalZone.PerformLayout();
            this.sidebandMarkersZone.ResumeLayout(false);
            this.sidebandMarkersZone.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSidebandCountMarkers)).EndInit();
            this.harmonicMarkersZone.ResumeLayout(false);
            this.harmonicMarkersZone.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAboveHarmMarkers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBelowHarmMarkers)).EndInit();
            this.tabConfiguredMarkers.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.gbInspectraMarkers.ResumeLayout(false);
            this.gbInspectraMarkers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlInspectra)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewInspectra)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox3)).EndInit();
            this.gbLocalMarkers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlLocalMarkers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewLocalMarkers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.offsetErrorProvider1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox markerZone;
        private System.Windows.Forms.CheckBox connectMarkerDotsCheckbox;
        private System.Windows.Forms.CheckBox cbFactoredLabeling;
        private System.Windows.Forms.Label lbBold;
        private System.Windows.Forms.Label lbHarmonic;
        private System.Windows.Forms.Label lbFundamental;
        private System.Windows.Forms.ComboBox comboHarmonic;
        private System.Windows.Forms.ComboBox comboFundamental;
        private System.Windows.Forms.CheckBox cbBoldHarmonic;
        private System.Windows.Forms.CheckBox cbBoldFundamental;
        private System.Windows.Forms.CheckBox cbBoldSidebands;
        private System.Windows.Forms.Label lbSidebands;
        private System.Windows.Forms.ComboBox comboSidebands;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabInteractive;
        private System.Windows.Forms.TabPage tabConfiguredMarkers;
        private System.Windows.Forms.GroupBox generalZone;
        private System.Windows.Forms.CheckBox cbShowMarkerLabel;
        private System.Windows.Forms.CheckBox checkBoxEnabled;
        private System.Windows.Forms.Label labelMarkerColor;
        private qualelia.View.Utility.ButtonColorEdit btnColorMarkers;
        private System.Windows.Forms.GroupBox sidebandMarkersZone;
        private System.Windows.Forms.CheckBox cbShowSidebands;
        private System.Windows.Forms.TextBox textBoxOffset;
        private System.Windows.Forms.Label labelSidebandOffsetMarker;
        private System.Windows.Forms.NumericUpDown numericUpDownSidebandCountMarkers;
        private System.Windows.Forms.Label labelSidebandCountMarker;
        private System.Windows.Forms.GroupBox harmonicMarkersZone;
        private System.Windows.Forms.CheckBox cbShowHarmonics;
        private System.Windows.Forms.CheckBox cbShowHarmonicLabels;
        private System.Windows.Forms.Label labelHarmonicAboveMarkers;
        private System.Windows.Forms.Label labelHarmonicBelowMarkers;
        private System.Windows.Forms.NumericUpDown numericUpDownAboveHarmMarkers;
        private System.Windows.Forms.NumericUpDown numericUpDownBelowHarmMarkers;
        private System.Windows.Forms.ErrorProvider offsetErrorProvider1;
        private System.Windows.Forms.GroupBox gbLocalMarkers;
        private DevExpress.XtraGrid.GridControl gridControlLocalMarkers;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView gridViewLocalMarkers;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand3;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colFundamental;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colFactor;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colUnit;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand1;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colHarmonicsBelow;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colHarmonicsAbove;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colHarmonicsMode;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand2;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSidebandsOffset;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSidebandsCount;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSidebandUnit;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colColor;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colActive;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colCollapsed;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
        private System.Windows.Forms.GroupBox gbInspectraMarkers;
        private DevExpress.XtraGrid.GridControl gridControlInspectra;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewInspectra;
        private DevExpress.XtraGrid.Columns.GridColumn colFundamentalNonLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colComparisonNonLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colMarkerNumberNonLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colMarkerNameNonLinked;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit3;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox3;
        private System.Windows.Forms.Label lbNoInspectra;
        private DevExpress.XtraGrid.Columns.GridColumn colLinkedGrouping;
        private DevExpress.XtraGrid.Columns.GridColumn colInspectraModule;
        private DevExpress.XtraGrid.Columns.GridColumn colColorNonLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colEnabledNonLinked;
        private DevExpress.XtraGrid.Columns.GridColumn colCollapsedNonLinked;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit4;
        private System.Windows.Forms.CheckBox cbHideMarkerDots;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox cbEnableCollapsedMarkers;
    }
}
