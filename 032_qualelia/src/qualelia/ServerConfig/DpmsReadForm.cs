/*
 * Shows a dialog listing the generic modules that can receive a read configuration. An extra first
 * entry stands for creating a new module. Each module node carries its module in Tag, and
 * SelectedModule returns that Tag, which is null for the first entry. Selection and the radio
 * check marks are kept in sync in both directions, with a flag stopping the two handlers from
 * triggering each other.
 */
#region using

using System;
using System.ComponentModel;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using qualelia.IoConfiguration;
#endregion using

namespace qualelia.ServerConfig
{
    /// <summary>
    /// Lets the user pick the generic module that receives a configuration, or a new one.
    /// </summary>
    public class DpmsReadForm : Form
    {
        /// <summary>
        /// Set while one tree handler changes the other state, so the event raised by that change
        /// is ignored.
        /// </summary>
        private bool updating = false;
        private IContainer components;
        private Label label1;
        protected Crownwood.DotNetMagic.Controls.TreeControl tree;
        private Button btOk;
        private Button btCancel;

        public DpmsReadForm(List<GenericModuleConfig> modules)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // set icons
            this.tree.ImageList = SignalTreeImageList.List;

            // add new module
            this.tree.Nodes.Add(new Crownwood.DotNetMagic.Controls.Node(StringResources.GetString("AddNewModule"), 62));
            foreach (GenericModuleConfig m in modules)
            {
                // Nodes are labelled with the module number and name, for example "3. Pump" for
                // module 3.
                Crownwood.DotNetMagic.Controls.Node nNode =
                    new Crownwood.DotNetMagic.Controls.Node(m.ModuleNr.ToString() + ". " + m.Name, m.ImageIndex);
                nNode.Tag = m;
                this.tree.Nodes.Add(nNode);
            }

            // select first node
            this.tree.SelectedNode = this.tree.Nodes[0];
        }

        public GenericModuleConfig SelectedModule
        {
            get
            {
                if (this.tree.SelectedNode == null)
                    return null;

                return this.tree.SelectedNode.Tag as GenericModuleConfig;
            }
        }


        private void OnTreeAfterSelect(Crownwood.DotNetMagic.Controls.TreeControl sender,
            Crownwood.DotNetMagic.Controls.NodeEventArgs e)
        {
            if (updating)
                return;

            if (e.Node != null)
            {
                updating = true;
                // Selecting a node checks it; with radio check states, only one node shows as
                // checked.
                e.Node.Checked = true;
                updating = false;
            }
        }

        private void OnTreeAfterCheck(Crownwood.DotNetMagic.Controls.TreeControl sender,
            Crownwood.DotNetMagic.Controls.NodeEventArgs e)
        {
            // Unchecking is ignored; only a newly checked node moves the selection.
            if (updating || !e.Node.Checked)
                return;

            // only selected can be checked
            updating = true;
            this.tree.SelectedNode = e.Node;
            updating = false;

        }


        private void OnOkClick(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form; Cancel is handled by the button's own
            // DialogResult.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DpmsReadForm));
            this.label1 = new System.Windows.Forms.Label();
            this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tree
            // 
            this.tree.AccessibleDescription = null;
            this.tree.AccessibleName = null;
            resources.ApplyResources(this.tree, "tree");
            this.tree.AutoEdit = false;
            this.tree.CheckStates = Crownwood.DotNetMagic.Controls.CheckStates.Radio;
            this.tree.ColumnWidth = 0;
            this.tree.FocusNode = null;
            this.tree.HotBackColor = System.Drawing.Color.Empty;
            this.tree.HotForeColor = System.Drawing.Color.Empty;
            this.tree.LabelEdit = false;
            this.tree.LineVisibility = Crownwood.DotNetMagic.Controls.LineBoxVisibility.Nowhere;
            this.tree.Name = "tree";
            this.tree.SelectedNode = null;
            this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterSelect);
            this.tree.AfterCheck += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterCheck);
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.OnOkClick);
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // DpmsReadForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.label1);
            this.Name = "DpmsReadForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
