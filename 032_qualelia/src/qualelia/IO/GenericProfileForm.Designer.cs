namespace qualelia.IO
{
    partial class GenericProfileForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericProfileForm));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pnlList = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this._tbbSave = new System.Windows.Forms.ToolStripSplitButton();
            this._tbImport = new System.Windows.Forms.ToolStripButton();
            this._tbDelete = new System.Windows.Forms.ToolStripButton();
            this._tbClone = new System.Windows.Forms.ToolStripButton();
            this._tbAdd = new System.Windows.Forms.ToolStripButton();
            this.m_tbbXmlSave = new System.Windows.Forms.ToolStripMenuItem();
            this._tssbClose = new System.Windows.Forms.ToolStrip();
            this.lbOperators = new qualelia.Utility.Controls.EditableListBox();
            this.pnlToolStrip = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlButtons.SuspendLayout();
            this.pnlList.SuspendLayout();
            this._tssbClose.SuspendLayout();
            this.pnlToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "buttonOk");
            this.btnOk.Name = "buttonOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "button3");
            this.btnCancel.Name = "button3";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnOk);
            this.pnlButtons.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.pnlButtons, "panel1");
            this.pnlButtons.Name = "panel1";
            // 
            // pnlList
            // 
            this.pnlList.Controls.Add(this.label1);
            resources.ApplyResources(this.pnlList, "panel3");
            this.pnlList.Name = "panel3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _tbbSave
            // 
            this._tbbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this._tbbSave, "exportButton");
            this._tbbSave.Name = "exportButton";
            this._tbbSave.ButtonClick += new System.EventHandler(this.Export_Click);
            // 
            // _tbImport
            // 
            resources.ApplyResources(this._tbImport, "importButton");
            this._tbImport.Name = "importButton";
            this._tbImport.Click += new System.EventHandler(this.Import_Click);
            // 
            // _tbDelete
            // 
            this._tbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._tbDelete.Image = qualelia.Client.IOManagerResources.DeleteImage;
            resources.ApplyResources(this._tbDelete, "deleteButtonItem");
            this._tbDelete.Name = "deleteButtonItem";
            this._tbDelete.Click += new System.EventHandler(this.tbDelete_Click);
            // 
            // _tbClone
            // 
            this._tbClone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._tbClone.Image = qualelia.Client.IOManagerResources.CloneImage;
            resources.ApplyResources(this._tbClone, "cloneButtonItem");
            this._tbClone.Name = "cloneButtonItem";
            this._tbClone.Click += new System.EventHandler(this.tbClone_Click);
            // 
            // _tbAdd
            // 
            this._tbAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._tbAdd.Image = qualelia.Client.IOManagerResources.AddImage;
            resources.ApplyResources(this._tbAdd, "addButtonItem");
            this._tbAdd.Name = "addButtonItem";
            this._tbAdd.Click += new System.EventHandler(this.tbAdd_Click);
            // 
            // m_tbbXmlSave
            // 
            this.m_tbbXmlSave.Name = "exportCurrentProfile_xml";
            resources.ApplyResources(this.m_tbbXmlSave, "exportCurrentProfile_xml");
            this.m_tbbXmlSave.Click += new System.EventHandler(this.Export_Click);
            // 
            // _tssbClose
            // 
            resources.ApplyResources(this._tssbClose, "toolStrip1");
            this._tssbClose.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._tbAdd,
            this._tbClone,
            this._tbDelete,
            this._tbImport,
            this._tbbSave});
            this._tssbClose.Name = "toolStrip1";
            this._tssbClose.TabStop = true;
            // 
            // lbOperators
            // 
            this.lbOperators.AllowLabelEdit = true;
            resources.ApplyResources(this.lbOperators, "listBox1");
            this.lbOperators.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbOperators.FormattingEnabled = true;
            this.lbOperators.Name = "listBox1";
            this.lbOperators.Sorted = true;
            this.lbOperators.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbOperators_KeyDown);
            // 
            // pnlToolStrip
            // 
            this.pnlToolStrip.Controls.Add(this._tssbClose);
            resources.ApplyResources(this.pnlToolStrip, "panel2");
            this.pnlToolStrip.Name = "panel2";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lbOperators);
            this.splitContainer1.Panel1.Controls.Add(this.pnlToolStrip);
            this.splitContainer1.Panel1.Controls.Add(this.pnlList);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pnlButtons);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "GenericProfileForm";
            this.Load += new System.EventHandler(this.GenericProfileForm_Load);
            this.Shown += new System.EventHandler(this.GenericProfileForm_Shown);
            this.pnlButtons.ResumeLayout(false);
            this.pnlList.ResumeLayout(false);
            this.pnlList.PerformLayout();
            this._tssbClose.ResumeLayout(false);
            this._tssbClose.PerformLayout();
            this.pnlToolStrip.ResumeLayout(false);
            this.pnlToolStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.Button btnOk;
        protected System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.Panel pnlButtons;
        protected System.Windows.Forms.Panel pnlList;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.ToolStripSplitButton _tbbSave;
        protected System.Windows.Forms.ToolStripButton _tbImport;
        protected System.Windows.Forms.ToolStripButton _tbDelete;
        protected System.Windows.Forms.ToolStripButton _tbClone;
        protected System.Windows.Forms.ToolStripButton _tbAdd;
        protected System.Windows.Forms.ToolStrip _tssbClose;
        protected qualelia.Utility.Controls.EditableListBox lbOperators;
        protected System.Windows.Forms.Panel pnlToolStrip;
        protected System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripMenuItem m_tbbXmlSave;
    }
}
