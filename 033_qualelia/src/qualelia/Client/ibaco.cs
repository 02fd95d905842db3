/*
 * Builds a preferences dialog for a view host. It gathers preference sets from the plugin manager,
 * optionally places a root set first, loads each set, and pulls every print-related node out of
 * all trees into one combined printing group. The resulting hierarchy is mirrored into a tree
 * control, and selecting a tree node swaps that node's control into the right panel. OK saves
 * every set, Cancel rolls back the sets that support it, and closing the form notifies them. The
 * constructor's order matters: sets are loaded, then CreateNodes restructures them, then
 * CreateTree copies the final structure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using qualelia.Client.View;
using qualelia.View.Utility;
using Crownwood.DotNetMagic.Controls;

namespace qualelia.Client
{
    public class ibaco : Form
    {
        /// <summary>
        /// Every preference set shown in the dialog, in display order: the root set at index 0 when
        /// one was given, and possibly the generated printing set at index 1. Dispose disposes each
        /// entry and empties the list.
        /// </summary>
        List<IViewPreferences> _prefList;

        public ibaco(IViewPreferences rootPreferences, IViewHost host)
        {
            InitializeComponent();

            _prefList = ViewPluginManager.Instance.GetPreferenceInfos(host);
            if (rootPreferences != null)
            {
                _prefList.Insert(0, rootPreferences);
            }

            // Each set is loaded before its nodes are collected, moved and copied into the tree.
            foreach (IViewPreferences pref in _prefList)
            {
                pref.LoadPreferences();
            }

            CreateNodes();
            CreateTree();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (IViewPreferences pref in _prefList)
                {
                    pref.Dispose();
                }
                _prefList.Clear();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Tree creation

        /// <summary>
        /// Walks a node list depth first and appends each node implementing IPrintViewPrefNode to
        /// printNodes. It also detaches that node from its parent list, so it can be re-parented
        /// under the printing group. A print node's children are still searched before the node
        /// itself is removed.
        /// </summary>
        void ConstructPrintNodeLists(List<IViewPreferencesNode> nodes, List<IPrintViewPrefNode> printNodes)
        {
            if (nodes == null)
                return;

            List<int> indexes = new List<int>(0);

            foreach (IViewPreferencesNode node in nodes)
            {
                IPrintViewPrefNode printNode = node as IPrintViewPrefNode;
                if (printNode != null)
                {
                    indexes.Add(nodes.IndexOf(node));
                    printNodes.Add(printNode);
                }

                ConstructPrintNodeLists(node.Nodes, printNodes);
            }

            // Removal waits until after the foreach, because changing the list during enumeration
            // throws. Going from the highest index down keeps lower indices valid: indexes 1 and 3
            // remove 3 first, then 1, and both still point at the intended nodes.
            if (indexes.Count > 0)
            {
                indexes.Sort();
                indexes.Reverse();
                foreach (int i in indexes)
                {
                    nodes.RemoveAt(i);
                }
            }

        }

        /// <summary>
        /// When any print nodes exist, they are moved under a single printing node. Its control
        /// edits all of their color lists together, and it is wrapped in a new set inserted into
        /// _prefList.
        /// </summary>
        void CreateNodes()
        {
            List<IPrintViewPrefNode> printNodes = new List<IPrintViewPrefNode>();

            foreach (IViewPreferences pref in  _prefList)
            {
                ConstructPrintNodeLists(pref.Nodes, printNodes);
            }

            if (printNodes.Count > 0)
            {
                List<IList<PrintColor>> printColList = new List<IList<PrintColor>>();
                foreach (var printNode in printNodes)
                {
                    printColList.Add(printNode.PrintColors);
                }

                // The factory delegate captures printColList, so the printing control receives the
                // color list of every collected node, in collection order.
                DynamicViewPropertiesNode prp = new DynamicViewPropertiesNode(ibalm.ibaa("Printing"), Properties.Resources.ibaaq, delegate ()
                {
                    return new PrintColorControl(new PdaPrintColorSettings(), printColList);
                }, false);
                foreach (IPrintViewPrefNode node in printNodes)
                {
                    prp.Nodes.Add(node);
                }

                GenericViewProperties prop = new GenericViewProperties();
                prop.Nodes.Add(prp);
                // Index 1 places the printing group right after the first set, which is the root
                // set when one was passed.
                _prefList.Insert(1, prop);
            }
        }

        /// <summary>
        /// Adds one top-level tree node per root preference node across all sets, in list order,
        /// then selects the first so the dialog opens on a page.
        /// </summary>
        void CreateTree()
        {
            foreach (IViewPreferences pref in _prefList)
            {
                foreach (IViewPreferencesNode node in pref.Nodes)
                {
                    CreateTree(propTree.Nodes, node);
                }
            }

            if (propTree.Nodes.Count > 0)
            {
                propTree.SelectedNode = propTree.Nodes[0];
            }
        }

        /// <summary>
        /// Recursively copies a preference node and its children. Tag keeps the preference node so
        /// the selection handler can reach its control. Children are attached before the node joins
        /// its parent collection.
        /// </summary>
        void CreateTree(NodeCollection nodes, IViewPreferencesNode node)
        {
            if (nodes == null)
                return;

            Node newNode = new Node(node.NodeName);
            newNode.Image = node.NodeImage;
            newNode.Tag = node;
            foreach (IViewPreferencesNode child in node.Nodes)
            {
                CreateTree(newNode.Nodes, child);
            }
            nodes.Add(newNode);
        }

        #endregion

        /// <summary>
        /// Saves every set, including the generated printing set, before closing with OK.
        /// </summary>
        void ApplyButtonClick(object sender, EventArgs e)
        {
            foreach (IViewPreferences pref in _prefList)
            {
                pref.SavePreferences();
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Only sets implementing IViewPreferences2 can roll back; the others are left untouched.
        /// </summary>
        void CancelButtonClick(object sender, EventArgs e)
        {
            foreach (IViewPreferences pref in _prefList)
            {
                IViewPreferences2 cancelable = pref as IViewPreferences2;
                if (cancelable != null)
                {
                    cancelable.CancelPreferences();
                }
            }

            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Runs when the form closes after OK or Cancel alike, so ClosePreferences follows either
        /// SavePreferences or CancelPreferences.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            foreach (IViewPreferences pref in _prefList)
            {
                IViewPreferences2 cancelable = pref as IViewPreferences2;
                if (cancelable != null)
                {
                    cancelable.ClosePreferences();
                }
            }
            base.OnClosed(e);
        }

        /// <summary>
        /// A tree node without a preference tag just empties the panel. Otherwise the current
        /// controls are told UnSelected and the new one Selected before it is shown.
        /// </summary>
        void propTree_AfterSelect(TreeControl sender, NodeEventArgs e)
        {
            IViewPreferencesNode pref = e.Node.Tag as IViewPreferencesNode;
            if (pref == null)
            {
                rightPanel.Controls.Clear();
                return;
            }

            //unselect if IViewPropertyControl2
            for (int i = 0; i < rightPanel.Controls.Count; i++)
            {
                IViewPropertyControl2 prop = rightPanel.Controls[i] as IViewPropertyControl2;
                if (prop != null)
                    prop.UnSelected();
            }

            IViewPropertyControl2 propNew = pref.PreferencesControl as IViewPropertyControl2;
            if (propNew != null)
                propNew.Selected();
            pref.PreferencesControl.Dock = DockStyle.Fill;
            // Layout is suspended so the add and the removals below cause one relayout instead of
            // several.
            rightPanel.SuspendLayout();
            rightPanel.Controls.Add(pref.PreferencesControl);

            // The new control was added last, so removals from the front drop the earlier ones.
            // With one old control plus the new one, a single pass removes index 0 and leaves only
            // the new control.
            for (int i = 0; i < rightPanel.Controls.Count - 1; i++)
            {
                rightPanel.Controls.RemoveAt(0);
            }

            rightPanel.ResumeLayout(true);
        }


        private IContainer components;
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ibaco));
            this.btCancel = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.propTree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.rightPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.ApplyButtonClick);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.propTree);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.rightPanel);
            this.splitContainer1.Panel2.Controls.Add(this.splitter1);
            this.splitContainer1.Panel2.Controls.Add(this.bottomPanel);
            // 
            // propTree
            // 
            this.propTree.AutoEdit = false;
            this.propTree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.None;
            resources.ApplyResources(this.propTree, "propTree");
            this.propTree.FocusNode = null;
            this.propTree.HotBackColor = System.Drawing.Color.Empty;
            this.propTree.HotForeColor = System.Drawing.Color.Empty;
            this.propTree.LabelEdit = false;
            this.propTree.Name = "propTree";
            this.propTree.SelectedNode = null;
            this.propTree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.propTree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.OneNode;
            this.propTree.SelectOnGotFocus = true;
            this.propTree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.propTree_AfterSelect);
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.btCancel);
            this.bottomPanel.Controls.Add(this.btOk);
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.bottomPanel.Name = "bottomPanel";
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // rightPanel
            // 
            resources.ApplyResources(this.rightPanel, "rightPanel");
            this.rightPanel.Name = "rightPanel";
            // 
            // PreferencesForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.splitContainer1);
            this.Name = "PreferencesForm";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }




        private Button btCancel;
        private Button btOk;
        private SplitContainer splitContainer1;
        private TreeControl propTree;
        private Panel bottomPanel;
        private Splitter splitter1;
        private Panel rightPanel;
    }
}
