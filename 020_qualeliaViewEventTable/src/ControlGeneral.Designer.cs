namespace qualelia.View.EventTable
{
    partial class ControlGeneral
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Component designer generated code
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlGeneral));
            this.gbEvents = new System.Windows.Forms.GroupBox();
            this.cbAutoSelect = new System.Windows.Forms.CheckBox();
            this.pnlTree = new System.Windows.Forms.Panel();
            this.gbGeneral = new System.Windows.Forms.GroupBox();
            this.cbClearFilter = new System.Windows.Forms.CheckBox();
            this.cbDisplayDate = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.udMaxQueryRows = new System.Windows.Forms.NumericUpDown();
            this.cbTwoDigitYears = new System.Windows.Forms.CheckBox();
            this.cbMilliSec = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.udMaxRows = new System.Windows.Forms.NumericUpDown();
            this.gbGrouping = new System.Windows.Forms.GroupBox();
            this.cbGroupExpand = new System.Windows.Forms.CheckBox();
            this.cbGroup = new System.Windows.Forms.CheckBox();
            this.tbGroup = new System.Windows.Forms.TextBox();
            this.gbEvents.SuspendLayout();
            this.gbGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxQueryRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxRows)).BeginInit();
            this.gbGrouping.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbEvents
            // 
            this.gbEvents.Controls.Add(this.cbAutoSelect);
            this.gbEvents.Controls.Add(this.pnlTree);
            resources.ApplyResources(this.gbEvents, "gbEvents");
            this.gbEvents.Name = "gbEvents";
            this.gbEvents.TabStop = false;
            // 
            // cbAutoSelect
            // 
            resources.ApplyResources(this.cbAutoSelect, "cbAutoSelect");
            this.cbAutoSelect.Name = "cbAutoSelect";
            this.cbAutoSelect.UseVisualStyleBackColor = true;
            this.cbAutoSelect.CheckedChanged += new System.EventHandler(this.checkAutoSelect_CheckedChanged);
            // 
            // pnlTree
            // 
            resources.ApplyResources(this.pnlTree, "pnlTree");
            this.pnlTree.Name = "pnlTree";
            // 
            // gbGeneral
            // 
            this.gbGeneral.Controls.Add(this.cbClearFilter);
            this.gbGeneral.Controls.Add(this.cbDisplayDate);
            this.gbGeneral.Controls.Add(this.label3);
            this.gbGeneral.Controls.Add(this.udMaxQueryRows);
            this.gbGeneral.Controls.Add(this.cbTwoDigitYears);
            this.gbGeneral.Controls.Add(this.cbMilliSec);
            this.gbGeneral.Controls.Add(this.label2);
            this.gbGeneral.Controls.Add(this.label1);
            this.gbGeneral.Controls.Add(this.udMaxRows);
            resources.ApplyResources(this.gbGeneral, "gbGeneral");
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.TabStop = false;
            // 
            // cbClearFilter
            // 
            resources.ApplyResources(this.cbClearFilter, "cbClearFilter");
            this.cbClearFilter.Name = "cbClearFilter";
            this.cbClearFilter.UseVisualStyleBackColor = true;
            // 
            // cbDisplayDate
            // 
            resources.ApplyResources(this.cbDisplayDate, "cbDisplayDate");
            this.cbDisplayDate.Name = "cbDisplayDate";
            this.cbDisplayDate.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // udMaxQueryRows
            // 
            this.udMaxQueryRows.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.udMaxQueryRows, "udMaxQueryRows");
            this.udMaxQueryRows.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.udMaxQueryRows.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udMaxQueryRows.Name = "udMaxQueryRows";
            this.udMaxQueryRows.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // cbTwoDigitYears
            // 
            resources.ApplyResources(this.cbTwoDigitYears, "cbTwoDigitYears");
            this.cbTwoDigitYears.Name = "cbTwoDigitYears";
            this.cbTwoDigitYears.UseVisualStyleBackColor = true;
            // 
            // cbMilliSec
            // 
            resources.ApplyResources(this.cbMilliSec, "cbMilliSec");
            this.cbMilliSec.Name = "cbMilliSec";
            this.cbMilliSec.UseVisualStyleBackColor = true;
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
            // udMaxRows
            // 
            this.udMaxRows.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.udMaxRows, "udMaxRows");
            this.udMaxRows.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.udMaxRows.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udMaxRows.Name = "udMaxRows";
            this.udMaxRows.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // gbGrouping
            // 
            this.gbGrouping.Controls.Add(this.cbGroupExpand);
            this.gbGrouping.Controls.Add(this.cbGroup);
            this.gbGrouping.Controls.Add(this.tbGroup);
            resources.ApplyResources(this.gbGrouping, "gbGrouping");
            this.gbGrouping.Name = "gbGrouping";
            this.gbGrouping.TabStop = false;
            // 
            // cbGroupExpand
            // 
            resources.ApplyResources(this.cbGroupExpand, "cbGroupExpand");
            this.cbGroupExpand.Name = "cbGroupExpand";
            this.cbGroupExpand.UseVisualStyleBackColor = true;
            // 
            // cbGroup
            // 
            resources.ApplyResources(this.cbGroup, "cbGroup");
            this.cbGroup.Name = "cbGroup";
            this.cbGroup.UseVisualStyleBackColor = true;
            this.cbGroup.CheckedChanged += new System.EventHandler(this.checkGroup_CheckedChanged);
            // 
            // tbGroup
            // 
            resources.ApplyResources(this.tbGroup, "tbGroup");
            this.tbGroup.Name = "tbGroup";
            // 
            // ControlGeneral
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbEvents);
            this.Controls.Add(this.gbGrouping);
            this.Controls.Add(this.gbGeneral);
            this.Name = "ControlGeneral";
            this.gbEvents.ResumeLayout(false);
            this.gbEvents.PerformLayout();
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxQueryRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxRows)).EndInit();
            this.gbGrouping.ResumeLayout(false);
            this.gbGrouping.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.GroupBox gbEvents;
        private System.Windows.Forms.GroupBox gbGeneral;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown udMaxRows;
        private System.Windows.Forms.Panel pnlTree;
        private System.Windows.Forms.CheckBox cbAutoSelect;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbTwoDigitYears;
        private System.Windows.Forms.CheckBox cbMilliSec;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown udMaxQueryRows;
        private System.Windows.Forms.CheckBox cbDisplayDate;
        private System.Windows.Forms.GroupBox gbGrouping;
        private System.Windows.Forms.CheckBox cbGroup;
        private System.Windows.Forms.TextBox tbGroup;
        private System.Windows.Forms.CheckBox cbGroupExpand;
        private System.Windows.Forms.CheckBox cbClearFilter;
    }
}
