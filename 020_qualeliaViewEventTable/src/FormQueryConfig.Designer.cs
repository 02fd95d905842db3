#pragma warning disable 1591

namespace qualelia.View.EventTable
{
    public partial class FormQueryConfig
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormQueryConfig));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.splitter = new System.Windows.Forms.SplitContainer();
            this.gbQueries = new System.Windows.Forms.GroupBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnNewQuery = new System.Windows.Forms.Button();
            this.btnNewFolder = new System.Windows.Forms.Button();
            this.pnlTree = new System.Windows.Forms.Panel();
            this.gbQuery = new System.Windows.Forms.GroupBox();
            this.btnNewStmt = new System.Windows.Forms.Button();
            this.pnlQuery = new System.Windows.Forms.Panel();
            this.gbRange = new System.Windows.Forms.GroupBox();
            this.radioVariable = new System.Windows.Forms.RadioButton();
            this.radioInfinite = new System.Windows.Forms.RadioButton();
            this.radioLast = new System.Windows.Forms.RadioButton();
            this.udLast = new System.Windows.Forms.NumericUpDown();
            this.dtTo = new System.Windows.Forms.DateTimePicker();
            this.radioFrom = new System.Windows.Forms.RadioButton();
            this.comboUnit = new System.Windows.Forms.ComboBox();
            this.dtFrom = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).BeginInit();
            this.splitter.Panel1.SuspendLayout();
            this.splitter.Panel2.SuspendLayout();
            this.splitter.SuspendLayout();
            this.gbQueries.SuspendLayout();
            this.gbQuery.SuspendLayout();
            this.gbRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udLast)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.Name = "splitter";
            // 
            // splitter.Panel1
            // 
            this.splitter.Panel1.Controls.Add(this.gbQueries);
            // 
            // splitter.Panel2
            // 
            this.splitter.Panel2.Controls.Add(this.gbQuery);
            this.splitter.Panel2.Controls.Add(this.gbRange);
            // 
            // gbQueries
            // 
            this.gbQueries.Controls.Add(this.btnRemove);
            this.gbQueries.Controls.Add(this.btnNewQuery);
            this.gbQueries.Controls.Add(this.btnNewFolder);
            this.gbQueries.Controls.Add(this.pnlTree);
            resources.ApplyResources(this.gbQueries, "gbQueries");
            this.gbQueries.Name = "gbQueries";
            this.gbQueries.TabStop = false;
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Image = global::qualelia.View.EventTable.Properties.Resources.img_remove;
            this.btnRemove.Name = "btnRemove";
            this.toolTip.SetToolTip(this.btnRemove, resources.GetString("btnRemove.ToolTip"));
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnNewQuery
            // 
            resources.ApplyResources(this.btnNewQuery, "btnNewQuery");
            this.btnNewQuery.Image = global::qualelia.View.EventTable.Properties.Resources.img_query_new;
            this.btnNewQuery.Name = "btnNewQuery";
            this.toolTip.SetToolTip(this.btnNewQuery, resources.GetString("btnNewQuery.ToolTip"));
            this.btnNewQuery.UseVisualStyleBackColor = true;
            this.btnNewQuery.Click += new System.EventHandler(this.btnNewQuery_Click);
            // 
            // btnNewFolder
            // 
            resources.ApplyResources(this.btnNewFolder, "btnNewFolder");
            this.btnNewFolder.Image = global::qualelia.View.EventTable.Properties.Resources.img_folder_new;
            this.btnNewFolder.Name = "btnNewFolder";
            this.toolTip.SetToolTip(this.btnNewFolder, resources.GetString("btnNewFolder.ToolTip"));
            this.btnNewFolder.UseVisualStyleBackColor = true;
            this.btnNewFolder.Click += new System.EventHandler(this.btnNewFolder_Click);
            // 
            // pnlTree
            // 
            resources.ApplyResources(this.pnlTree, "pnlTree");
            this.pnlTree.Name = "pnlTree";
            // 
            // gbQuery
            // 
            resources.ApplyResources(this.gbQuery, "gbQuery");
            this.gbQuery.Controls.Add(this.btnNewStmt);
            this.gbQuery.Controls.Add(this.pnlQuery);
            this.gbQuery.Name = "gbQuery";
            this.gbQuery.TabStop = false;
            // 
            // btnNewStmt
            // 
            resources.ApplyResources(this.btnNewStmt, "btnNewStmt");
            this.btnNewStmt.Image = global::qualelia.View.EventTable.Properties.Resources.img_plus;
            this.btnNewStmt.Name = "btnNewStmt";
            this.toolTip.SetToolTip(this.btnNewStmt, resources.GetString("btnNewStmt.ToolTip"));
            this.btnNewStmt.UseVisualStyleBackColor = true;
            this.btnNewStmt.Click += new System.EventHandler(this.btnNewStmt_Click);
            // 
            // pnlQuery
            // 
            resources.ApplyResources(this.pnlQuery, "pnlQuery");
            this.pnlQuery.Name = "pnlQuery";
            // 
            // gbRange
            // 
            resources.ApplyResources(this.gbRange, "gbRange");
            this.gbRange.Controls.Add(this.radioVariable);
            this.gbRange.Controls.Add(this.radioInfinite);
            this.gbRange.Controls.Add(this.radioLast);
            this.gbRange.Controls.Add(this.udLast);
            this.gbRange.Controls.Add(this.dtTo);
            this.gbRange.Controls.Add(this.radioFrom);
            this.gbRange.Controls.Add(this.comboUnit);
            this.gbRange.Controls.Add(this.dtFrom);
            this.gbRange.Controls.Add(this.label1);
            this.gbRange.Name = "gbRange";
            this.gbRange.TabStop = false;
            // 
            // radioVariable
            // 
            resources.ApplyResources(this.radioVariable, "radioVariable");
            this.radioVariable.Name = "radioVariable";
            this.radioVariable.TabStop = true;
            this.radioVariable.UseVisualStyleBackColor = true;
            // 
            // radioInfinite
            // 
            resources.ApplyResources(this.radioInfinite, "radioInfinite");
            this.radioInfinite.Name = "radioInfinite";
            this.radioInfinite.TabStop = true;
            this.radioInfinite.UseVisualStyleBackColor = true;
            // 
            // radioLast
            // 
            resources.ApplyResources(this.radioLast, "radioLast");
            this.radioLast.Name = "radioLast";
            this.radioLast.TabStop = true;
            this.radioLast.UseVisualStyleBackColor = true;
            // 
            // udLast
            // 
            resources.ApplyResources(this.udLast, "udLast");
            this.udLast.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.udLast.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udLast.Name = "udLast";
            this.udLast.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // dtTo
            // 
            this.dtTo.Checked = false;
            this.dtTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            resources.ApplyResources(this.dtTo, "dtTo");
            this.dtTo.Name = "dtTo";
            // 
            // radioFrom
            // 
            resources.ApplyResources(this.radioFrom, "radioFrom");
            this.radioFrom.Name = "radioFrom";
            this.radioFrom.TabStop = true;
            this.radioFrom.UseVisualStyleBackColor = true;
            // 
            // comboUnit
            // 
            this.comboUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboUnit.FormattingEnabled = true;
            this.comboUnit.Items.AddRange(new object[] {
            resources.GetString("comboUnit.Items"),
            resources.GetString("comboUnit.Items1"),
            resources.GetString("comboUnit.Items2"),
            resources.GetString("comboUnit.Items3"),
            resources.GetString("comboUnit.Items4")});
            resources.ApplyResources(this.comboUnit, "comboUnit");
            this.comboUnit.Name = "comboUnit";
            // 
            // dtFrom
            // 
            this.dtFrom.Checked = false;
            this.dtFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            resources.ApplyResources(this.dtFrom, "dtFrom");
            this.dtFrom.Name = "dtFrom";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 500;
            this.toolTip.ShowAlways = true;
            this.toolTip.UseAnimation = false;
            this.toolTip.UseFading = false;
            // 
            // FormQueryConfig
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormQueryConfig";
            this.ShowInTaskbar = false;
            this.splitter.Panel1.ResumeLayout(false);
            this.splitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).EndInit();
            this.splitter.ResumeLayout(false);
            this.gbQueries.ResumeLayout(false);
            this.gbQuery.ResumeLayout(false);
            this.gbRange.ResumeLayout(false);
            this.gbRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udLast)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.SplitContainer splitter;
        private System.Windows.Forms.GroupBox gbQueries;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnNewQuery;
        private System.Windows.Forms.Button btnNewFolder;
        private System.Windows.Forms.Panel pnlTree;
        private System.Windows.Forms.Button btnNewStmt;
        private System.Windows.Forms.Panel pnlQuery;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtFrom;
        private System.Windows.Forms.RadioButton radioFrom;
        private System.Windows.Forms.DateTimePicker dtTo;
        private System.Windows.Forms.ComboBox comboUnit;
        private System.Windows.Forms.NumericUpDown udLast;
        private System.Windows.Forms.RadioButton radioLast;
        private System.Windows.Forms.RadioButton radioInfinite;
        private System.Windows.Forms.RadioButton radioVariable;
        private System.Windows.Forms.GroupBox gbQuery;
        private System.Windows.Forms.GroupBox gbRange;
    }
}
#pragma warning restore 1591
