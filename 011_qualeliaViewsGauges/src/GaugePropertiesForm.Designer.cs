namespace qualelia.Views.Gauges
{
    internal partial class GaugePropertiesForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer scOuter;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnOk;
        private Crownwood.DotNetMagic.Controls.TreeControl tree;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.SplitContainer scInner;
        private qualelia.View.Utility.ImageCombo comboAdd;
        private System.Windows.Forms.Button btnZInc;
        private System.Windows.Forms.Button btnZDec;
        private System.Windows.Forms.ToolTip toolTip;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GaugePropertiesForm));
            this.scOuter = new System.Windows.Forms.SplitContainer();
            this.btnZInc = new System.Windows.Forms.Button();
            this.btnZDec = new System.Windows.Forms.Button();
            this.comboAdd = new qualelia.View.Utility.ImageCombo();
            this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.scInner = new System.Windows.Forms.SplitContainer();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.scOuter.Panel1.SuspendLayout();
            this.scOuter.Panel2.SuspendLayout();
            this.scOuter.SuspendLayout();
            this.scInner.SuspendLayout();
            this.SuspendLayout();
            // 
            // scOuter
            // 
            resources.ApplyResources(this.scOuter, "scOuter");
            this.scOuter.Name = "scOuter";
            this.scOuter.Panel1.Controls.Add(this.btnZInc);
            this.scOuter.Panel1.Controls.Add(this.btnZDec);
            this.scOuter.Panel1.Controls.Add(this.comboAdd);
            this.scOuter.Panel1.Controls.Add(this.tree);
            this.scOuter.Panel1.Controls.Add(this.btnAdd);
            this.scOuter.Panel1.Controls.Add(this.btnRemove);
            this.scOuter.Panel2.Controls.Add(this.scInner);
            // 
            // btnZInc
            // 
            resources.ApplyResources(this.btnZInc, "btnZInc");
            this.btnZInc.Image = Properties.Resources.BringToFront;
            this.btnZInc.Name = "btnZInc";
            this.toolTip.SetToolTip(this.btnZInc, resources.GetString("btnZInc.ToolTip"));
            this.btnZInc.UseVisualStyleBackColor = true;
            this.btnZInc.Click += new System.EventHandler(this.btnZInc_Click);
            // 
            // btnZDec
            // 
            resources.ApplyResources(this.btnZDec, "btnZDec");
            this.btnZDec.Image = Properties.Resources.SendToBack;
            this.btnZDec.Name = "btnZDec";
            this.toolTip.SetToolTip(this.btnZDec, resources.GetString("btnZDec.ToolTip"));
            this.btnZDec.UseVisualStyleBackColor = true;
            this.btnZDec.Click += new System.EventHandler(this.btnZDec_Click);
            // 
            // comboAdd
            // 
            this.comboAdd.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboAdd.FormattingEnabled = true;
            resources.ApplyResources(this.comboAdd, "comboAdd");
            this.comboAdd.Name = "comboAdd";
            this.toolTip.SetToolTip(this.comboAdd, resources.GetString("comboAdd.ToolTip"));
            // 
            // tree
            // 
            resources.ApplyResources(this.tree, "tree");
            this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.Theme;
            this.tree.CausesValidation = false;
            this.tree.ExpandOnDragHover = false;
            this.tree.FocusNode = null;
            this.tree.HotBackColor = System.Drawing.Color.Empty;
            this.tree.HotForeColor = System.Drawing.Color.Empty;
            this.tree.Name = "tree";
            this.tree.SelectedNode = null;
            this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Control;
            this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.toolTip.SetToolTip(this.tree, resources.GetString("tree.ToolTip"));
            this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
            this.tree.BeforeLabelEdit += new Crownwood.DotNetMagic.Controls.LabelEditEventHandler(this.tree_BeforeLabelEdit);
            this.tree.AfterLabelEdit += new Crownwood.DotNetMagic.Controls.LabelEditEventHandler(this.tree_AfterLabelEdit);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = Properties.Resources.add_small;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.toolTip.SetToolTip(this.btnAdd, resources.GetString("btnAdd.ToolTip"));
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Image = Properties.Resources.remove_small;
            this.btnRemove.Name = "btnRemove";
            this.toolTip.SetToolTip(this.btnRemove, resources.GetString("btnRemove.ToolTip"));
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // scInner
            // 
            this.scInner.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.scInner, "scInner");
            this.scInner.Name = "scInner";
            this.scInner.Panel2.Resize += new System.EventHandler(this.scInner_Panel2_Resize);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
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
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // GaugePropertiesForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.scOuter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Name = "GaugePropertiesForm";
            this.Load += new System.EventHandler(this.GaugePropertiesForm_Load);
            this.scOuter.Panel1.ResumeLayout(false);
            this.scOuter.Panel2.ResumeLayout(false);
            this.scOuter.ResumeLayout(false);
            this.scInner.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
