namespace qualelia.View.EventTable
{
    partial class FormRule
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRule));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lbConditions = new System.Windows.Forms.ListBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnEdit = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.rbEvents = new System.Windows.Forms.RadioButton();
            this.rbConditions = new System.Windows.Forms.RadioButton();
            this.pnlEvents = new System.Windows.Forms.Panel();
            this.splitter = new System.Windows.Forms.SplitContainer();
            this.pnlOperator = new System.Windows.Forms.Panel();
            this.cbOr = new DevExpress.XtraEditors.CheckEdit();
            this.cbAnd = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).BeginInit();
            this.splitter.Panel1.SuspendLayout();
            this.splitter.Panel2.SuspendLayout();
            this.splitter.SuspendLayout();
            this.pnlOperator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbOr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAnd.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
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
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Image = global::qualelia.View.EventTable.Properties.Resources.img_plus;
            this.btnAdd.Name = "btnAdd";
            this.toolTip.SetToolTip(this.btnAdd, resources.GetString("btnAdd.ToolTip"));
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lbConditions
            // 
            resources.ApplyResources(this.lbConditions, "lbConditions");
            this.lbConditions.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbConditions.Name = "lbConditions";
            this.lbConditions.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox_DrawItem);
            this.lbConditions.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
            this.lbConditions.DoubleClick += new System.EventHandler(this.listBox_DoubleClick);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Image = global::qualelia.View.EventTable.Properties.Resources.img_edit;
            this.btnEdit.Name = "btnEdit";
            this.toolTip.SetToolTip(this.btnEdit, resources.GetString("btnEdit.ToolTip"));
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // rbEvents
            // 
            resources.ApplyResources(this.rbEvents, "rbEvents");
            this.rbEvents.Name = "rbEvents";
            this.rbEvents.TabStop = true;
            this.rbEvents.UseVisualStyleBackColor = true;
            this.rbEvents.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbConditions
            // 
            resources.ApplyResources(this.rbConditions, "rbConditions");
            this.rbConditions.Name = "rbConditions";
            this.rbConditions.TabStop = true;
            this.rbConditions.UseVisualStyleBackColor = true;
            this.rbConditions.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // pnlEvents
            // 
            resources.ApplyResources(this.pnlEvents, "pnlEvents");
            this.pnlEvents.Name = "pnlEvents";
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.Name = "splitter";
            // 
            // splitter.Panel1
            // 
            this.splitter.Panel1.Controls.Add(this.rbEvents);
            this.splitter.Panel1.Controls.Add(this.pnlEvents);
            // 
            // splitter.Panel2
            // 
            this.splitter.Panel2.Controls.Add(this.pnlOperator);
            this.splitter.Panel2.Controls.Add(this.rbConditions);
            this.splitter.Panel2.Controls.Add(this.lbConditions);
            this.splitter.TabStop = false;
            // 
            // pnlOperator
            // 
            resources.ApplyResources(this.pnlOperator, "pnlOperator");
            this.pnlOperator.Controls.Add(this.cbOr);
            this.pnlOperator.Controls.Add(this.cbAnd);
            this.pnlOperator.Name = "pnlOperator";
            // 
            // cbOr
            // 
            resources.ApplyResources(this.cbOr, "cbOr");
            this.cbOr.Name = "cbOr";
            this.cbOr.Properties.Caption = resources.GetString("cbOr.Properties.Caption");
            this.cbOr.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style4;
            this.cbOr.ShowToolTips = false;
            this.cbOr.CheckedChanged += new System.EventHandler(this.cbOperator_CheckedChanged);
            // 
            // cbAnd
            // 
            resources.ApplyResources(this.cbAnd, "cbAnd");
            this.cbAnd.Name = "cbAnd";
            this.cbAnd.Properties.Caption = resources.GetString("cbAnd.Properties.Caption");
            this.cbAnd.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style4;
            this.cbAnd.ShowToolTips = false;
            this.cbAnd.CheckedChanged += new System.EventHandler(this.cbOperator_CheckedChanged);
            // 
            // FormRule
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FormRule";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.splitter.Panel1.ResumeLayout(false);
            this.splitter.Panel1.PerformLayout();
            this.splitter.Panel2.ResumeLayout(false);
            this.splitter.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).EndInit();
            this.splitter.ResumeLayout(false);
            this.pnlOperator.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbOr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAnd.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ListBox lbConditions;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.RadioButton rbEvents;
        private System.Windows.Forms.RadioButton rbConditions;
        private System.Windows.Forms.Panel pnlEvents;
        private System.Windows.Forms.SplitContainer splitter;
        private System.Windows.Forms.Panel pnlOperator;
        private DevExpress.XtraEditors.CheckEdit cbOr;
        private DevExpress.XtraEditors.CheckEdit cbAnd;
    }
}
