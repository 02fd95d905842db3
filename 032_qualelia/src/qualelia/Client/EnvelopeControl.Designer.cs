using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client
{
    partial class EnvelopeControl : System.Windows.Forms.UserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnvelopeControl));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridViewLimits = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colNr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCenterFrequency = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDeltaFrequency = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLowValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUppValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStd = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAverageValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.label5 = new System.Windows.Forms.Label();
            this.nudRMSValue = new qualelia.View.Utility.FormattedNumericUpDown();
            this.btnProfile = new System.Windows.Forms.Button();
            this.nudToLearn = new qualelia.View.Utility.FormattedNumericUpDown();
            this.nudLearned = new qualelia.View.Utility.FormattedNumericUpDown();
            this.tbProfileName = new System.Windows.Forms.TextBox();
            this.tbLastLearningTime = new System.Windows.Forms.TextBox();
            this.tbProfileHash = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbProfileHash = new System.Windows.Forms.Label();
            this.cbShowStdCol = new System.Windows.Forms.CheckBox();
            this.lbName = new System.Windows.Forms.Label();
            this.nudNrBands = new System.Windows.Forms.NumericUpDown();
            this.nudCondition = new System.Windows.Forms.NumericUpDown();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbProfileName = new System.Windows.Forms.Label();
            this.intermediatePanel = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.colBegin = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEnd = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRMSValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudToLearn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLearned)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNrBands)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCondition)).BeginInit();
            this.intermediatePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridViewLimits
            // 
            this.gridViewLimits.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewLimits.Appearance.FocusedCell.BackColor")));
            this.gridViewLimits.Appearance.FocusedCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewLimits.Appearance.FocusedCell.ForeColor")));
            this.gridViewLimits.Appearance.FocusedCell.Options.UseBackColor = true;
            this.gridViewLimits.Appearance.FocusedCell.Options.UseForeColor = true;
            this.gridViewLimits.Appearance.FocusedRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewLimits.Appearance.FocusedRow.BackColor")));
            this.gridViewLimits.Appearance.FocusedRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewLimits.Appearance.FocusedRow.ForeColor")));
            this.gridViewLimits.Appearance.FocusedRow.Options.UseBackColor = true;
            this.gridViewLimits.Appearance.FocusedRow.Options.UseForeColor = true;
            this.gridViewLimits.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewLimits.Appearance.HideSelectionRow.BackColor")));
            this.gridViewLimits.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewLimits.Appearance.HideSelectionRow.ForeColor")));
            this.gridViewLimits.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.gridViewLimits.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.gridViewLimits.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewLimits.Appearance.Row.BackColor")));
            this.gridViewLimits.Appearance.Row.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewLimits.Appearance.Row.ForeColor")));
            this.gridViewLimits.Appearance.Row.Options.UseBackColor = true;
            this.gridViewLimits.Appearance.Row.Options.UseForeColor = true;
            this.gridViewLimits.Appearance.Row.Options.UseTextOptions = true;
            this.gridViewLimits.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.gridViewLimits.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colNr,
            this.colCenterFrequency,
            this.colDeltaFrequency,
            this.colBegin,
            this.colEnd,
            this.colLowValue,
            this.colUppValue,
            this.colStd,
            this.colAverageValue});
            this.gridViewLimits.GridControl = this.gridControl;
            this.gridViewLimits.Name = "gridViewLimits";
            this.gridViewLimits.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewLimits.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewLimits.OptionsCustomization.AllowFilter = false;
            this.gridViewLimits.OptionsCustomization.AllowGroup = false;
            this.gridViewLimits.OptionsCustomization.AllowSort = false;
            this.gridViewLimits.OptionsDetail.AllowZoomDetail = false;
            this.gridViewLimits.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewLimits.OptionsDetail.ShowDetailTabs = false;
            this.gridViewLimits.OptionsDetail.SmartDetailExpand = false;
            this.gridViewLimits.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewLimits.OptionsFilter.AllowFilterEditor = false;
            this.gridViewLimits.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewLimits.OptionsHint.ShowCellHints = false;
            this.gridViewLimits.OptionsHint.ShowColumnHeaderHints = false;
            this.gridViewLimits.OptionsMenu.EnableColumnMenu = false;
            this.gridViewLimits.OptionsMenu.EnableFooterMenu = false;
            this.gridViewLimits.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewLimits.OptionsView.ShowGroupPanel = false;
            this.gridViewLimits.OptionsView.ShowIndicator = false;
            // 
            // colNr
            // 
            resources.ApplyResources(this.colNr, "colNr");
            this.colNr.FieldName = "BandNr";
            this.colNr.Name = "colNr";
            this.colNr.OptionsColumn.AllowEdit = false;
            this.colNr.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colNr.OptionsColumn.ReadOnly = true;
            this.colNr.OptionsFilter.AllowAutoFilter = false;
            this.colNr.OptionsFilter.AllowFilter = false;
            // 
            // colCenterFrequency
            // 
            resources.ApplyResources(this.colCenterFrequency, "colCenterFrequency");
            this.colCenterFrequency.FieldName = "CenterFrequency";
            this.colCenterFrequency.Name = "colCenterFrequency";
            // 
            // colDeltaFrequency
            // 
            resources.ApplyResources(this.colDeltaFrequency, "colDeltaFrequency");
            this.colDeltaFrequency.FieldName = "DeltaFrequency";
            this.colDeltaFrequency.Name = "colDeltaFrequency";
            // 
            // colLowValue
            // 
            resources.ApplyResources(this.colLowValue, "colLowValue");
            this.colLowValue.FieldName = "LowerValue";
            this.colLowValue.Name = "colLowValue";
            // 
            // colUppValue
            // 
            resources.ApplyResources(this.colUppValue, "colUppValue");
            this.colUppValue.FieldName = "UpperValue";
            this.colUppValue.Name = "colUppValue";
            // 
            // colStd
            // 
            resources.ApplyResources(this.colStd, "colStd");
            this.colStd.FieldName = "Std";
            this.colStd.Name = "colStd";
            // 
            // colAverageValue
            // 
            resources.ApplyResources(this.colAverageValue, "colAverageValue");
            this.colAverageValue.FieldName = "AverageValue";
            this.colAverageValue.Name = "colAverageValue";
            // 
            // gridControl
            // 
            resources.ApplyResources(this.gridControl, "gridControl");
            gridLevelNode1.RelationName = "Level1";
            this.gridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControl.MainView = this.gridViewLimits;
            this.gridControl.Name = "gridControl";
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewLimits});
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.label5);
            this.splitContainer2.Panel1.Controls.Add(this.nudRMSValue);
            this.splitContainer2.Panel1.Controls.Add(this.btnProfile);
            this.splitContainer2.Panel1.Controls.Add(this.nudToLearn);
            this.splitContainer2.Panel1.Controls.Add(this.nudLearned);
            this.splitContainer2.Panel1.Controls.Add(this.tbProfileName);
            this.splitContainer2.Panel1.Controls.Add(this.tbLastLearningTime);
            this.splitContainer2.Panel1.Controls.Add(this.tbProfileHash);
            this.splitContainer2.Panel1.Controls.Add(this.label6);
            this.splitContainer2.Panel1.Controls.Add(this.label4);
            this.splitContainer2.Panel1.Controls.Add(this.label3);
            this.splitContainer2.Panel1.Controls.Add(this.lbProfileHash);
            this.splitContainer2.Panel1.Controls.Add(this.cbShowStdCol);
            this.splitContainer2.Panel1.Controls.Add(this.lbName);
            this.splitContainer2.Panel1.Controls.Add(this.nudNrBands);
            this.splitContainer2.Panel1.Controls.Add(this.nudCondition);
            this.splitContainer2.Panel1.Controls.Add(this.tbName);
            this.splitContainer2.Panel1.Controls.Add(this.label2);
            this.splitContainer2.Panel1.Controls.Add(this.label1);
            this.splitContainer2.Panel1.Controls.Add(this.lbProfileName);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.intermediatePanel);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // nudRMSValue
            // 
            this.nudRMSValue.DecimalPlaces = 10;
            resources.ApplyResources(this.nudRMSValue, "nudRMSValue");
            this.nudRMSValue.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudRMSValue.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudRMSValue.Name = "nudRMSValue";
            this.nudRMSValue.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Engineering;
            this.nudRMSValue.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRMSValue.Validated += new System.EventHandler(this.nudRMSValue_Validated);
            // 
            // btnProfile
            // 
            this.btnProfile.Image = global::qualelia.Client.IOManagerResources.iomany;
            resources.ApplyResources(this.btnProfile, "btnProfile");
            this.btnProfile.Name = "btnProfile";
            this.btnProfile.UseVisualStyleBackColor = true;
            this.btnProfile.Click += new System.EventHandler(this.btnProfile_Click);
            // 
            // nudToLearn
            // 
            resources.ApplyResources(this.nudToLearn, "nudToLearn");
            this.nudToLearn.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudToLearn.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudToLearn.Name = "nudToLearn";
            this.nudToLearn.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Engineering;
            this.nudToLearn.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudToLearn.Validated += new System.EventHandler(this.nudToLearn_Validated);
            // 
            // nudLearned
            // 
            resources.ApplyResources(this.nudLearned, "nudLearned");
            this.nudLearned.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudLearned.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLearned.Name = "nudLearned";
            this.nudLearned.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Engineering;
            this.nudLearned.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudLearned.Validated += new System.EventHandler(this.nudLearned_Validated);
            // 
            // tbProfileName
            // 
            resources.ApplyResources(this.tbProfileName, "tbProfileName");
            this.tbProfileName.Name = "tbProfileName";
            this.tbProfileName.Validated += new System.EventHandler(this.tbProfileName_Validated);
            // 
            // tbLastLearningTime
            // 
            resources.ApplyResources(this.tbLastLearningTime, "tbLastLearningTime");
            this.tbLastLearningTime.Name = "tbLastLearningTime";
            this.tbLastLearningTime.Validated += new System.EventHandler(this.tbLastLearningTime_Validated);
            // 
            // tbProfileHash
            // 
            resources.ApplyResources(this.tbProfileHash, "tbProfileHash");
            this.tbProfileHash.Name = "tbProfileHash";
            this.tbProfileHash.Validated += new System.EventHandler(this.tbProfileHash_Validated);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lbProfileHash
            // 
            resources.ApplyResources(this.lbProfileHash, "lbProfileHash");
            this.lbProfileHash.Name = "lbProfileHash";
            // 
            // cbShowStdCol
            // 
            resources.ApplyResources(this.cbShowStdCol, "cbShowStdCol");
            this.cbShowStdCol.Name = "cbShowStdCol";
            this.cbShowStdCol.UseVisualStyleBackColor = true;
            this.cbShowStdCol.CheckedChanged += new System.EventHandler(this.cbShowStdCol_CheckedChanged);
            // 
            // lbName
            // 
            resources.ApplyResources(this.lbName, "lbName");
            this.lbName.Name = "lbName";
            // 
            // nudNrBands
            // 
            resources.ApplyResources(this.nudNrBands, "nudNrBands");
            this.nudNrBands.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.nudNrBands.Name = "nudNrBands";
            this.nudNrBands.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNrBands.ValueChanged += new System.EventHandler(this.nudNrBands_ValueChanged);
            // 
            // nudCondition
            // 
            resources.ApplyResources(this.nudCondition, "nudCondition");
            this.nudCondition.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudCondition.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudCondition.Name = "nudCondition";
            this.nudCondition.Value = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.nudCondition.ValueChanged += new System.EventHandler(this.nudCondition_ValueChanged);
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.Validated += new System.EventHandler(this.tbName_Validated);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lbProfileName
            // 
            resources.ApplyResources(this.lbProfileName, "lbProfileName");
            this.lbProfileName.Name = "lbProfileName";
            // 
            // intermediatePanel
            // 
            this.intermediatePanel.Controls.Add(this.gridControl);
            resources.ApplyResources(this.intermediatePanel, "intermediatePanel");
            this.intermediatePanel.Name = "intermediatePanel";
            this.intermediatePanel.Resize += new System.EventHandler(this.intermediatePanel_Resize);
            // 
            // colBegin
            // 
            resources.ApplyResources(this.colBegin, "colBegin");
            this.colBegin.FieldName = "Begin";
            this.colBegin.Name = "colBegin";
            // 
            // colEnd
            // 
            resources.ApplyResources(this.colEnd, "colEnd");
            this.colEnd.FieldName = "End";
            this.colEnd.Name = "colEnd";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer2);
            this.Name = "EnvelopeControl";
            ((System.ComponentModel.ISupportInitialize)(this.gridViewLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudRMSValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudToLearn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLearned)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNrBands)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCondition)).EndInit();
            this.intermediatePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.SplitContainer splitContainer2;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Columns.GridColumn colNr;
        private DevExpress.XtraGrid.Columns.GridColumn colUppValue;
        private System.Windows.Forms.Label lbProfileName;
        private System.Windows.Forms.Panel intermediatePanel;
        private DevExpress.XtraGrid.Columns.GridColumn colCenterFrequency;
        private DevExpress.XtraGrid.Columns.GridColumn colStd;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.CheckBox cbShowStdCol;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nudCondition;
        private System.Windows.Forms.Label lbProfileHash;
        private DevExpress.XtraGrid.Columns.GridColumn colDeltaFrequency;
        private System.Windows.Forms.TextBox tbProfileName;
        private System.Windows.Forms.TextBox tbProfileHash;
        private System.Windows.Forms.NumericUpDown nudNrBands;
        private System.Windows.Forms.Label label2;
        private GridView gridViewLimits;
        private DevExpress.XtraGrid.Columns.GridColumn colLowValue;
        private DevExpress.XtraGrid.Columns.GridColumn colAverageValue;
        private qualelia.View.Utility.FormattedNumericUpDown nudToLearn;
        private qualelia.View.Utility.FormattedNumericUpDown nudLearned;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnProfile;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label label5;
        private qualelia.View.Utility.FormattedNumericUpDown nudRMSValue;
        private System.Windows.Forms.TextBox tbLastLearningTime;
        private System.Windows.Forms.Label label6;
        private DevExpress.XtraGrid.Columns.GridColumn colBegin;
        private DevExpress.XtraGrid.Columns.GridColumn colEnd;
    }
}
