/*
 * Implements a borderless popup that lists one CPU's symbols as a two-level tree, plus a trailing
 * delete entry. Folders are keyed by the ParentOf value, and leaves by the full symbol name.
 * Choosing a leaf or the delete entry records the choice, sets OK and hides the form. Losing focus
 * without a choice just hides it. Activated clears OK each time the form is shown, so a caller
 * watching visibility reads OK, DeleteSelected and SelectedValue after the hide.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.Editors;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.Properties;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
	public class SDCpuEditForm : System.Windows.Forms.Form
	{
        private TreeControl tree;

		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;
        private string m_currentValue;
        private bool m_ok;
        private bool m_deleteSelected;
        private Node m_delNode;

		public SDCpuEditForm()
		{
            m_currentValue = "";
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            tree.ImageList = ImageMan.Images;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.FocusNode = null;
            this.tree.HotBackColor = System.Drawing.Color.Empty;
            this.tree.HotForeColor = System.Drawing.Color.Empty;
            this.tree.LabelEdit = false;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.SelectedNode = null;
            this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Control;
            this.tree.Size = new System.Drawing.Size(264, 300);
            this.tree.TabIndex = 0;
            this.tree.Text = "treeControl1";
            this.tree.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
            this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
            // 
            // SDCpuEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(264, 300);
            this.ControlBox = false;
            this.Controls.Add(this.tree);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SDCpuEditForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TreeEditForm";
            this.Deactivate += new System.EventHandler(this.SDCpuEditForm_Deactivate);
            this.Activated += new System.EventHandler(this.SDCpuEditForm_Activated);
            this.ResumeLayout(false);

		}
		#endregion

        public void Initialize(bool Cpu1)
        {
            tree.Nodes.Clear();

            foreach (CSymbolObject symbol in (Cpu1 ? CSimadynGlobals.Cpu1Symbols.Array : CSimadynGlobals.Cpu2Symbols.Array))
            {
                string name = symbol.Name;
                string parent = CSymbolObject.ParentOf(name);
                // Parent nodes are looked up by key, so symbols sharing a parent land under one
                // folder, created the first time that parent appears.
                Node parentNode = tree.GetNodeFromKey(parent);
                if (parentNode == null)
                {
                    parentNode = new Node(parent, ImageMan.iFolder);
                    parentNode.Key = parent;
                    tree.Nodes.Add(parentNode);
                }

                Node childNode = new Node(CSymbolObject.ChildOf(name), ImageMan.ivEditableParent);
                childNode.Key = name;
                parentNode.Nodes.Add(childNode);
            }

            // The delete entry is added only when there is at least one symbol. It has no key, and
            // DoSelect recognises it by reference.
            if (tree.Nodes.Count > 0)
            {
                m_delNode = new Node(Resources.delete, ImageMan.iFf);
                tree.Nodes.Add(m_delNode);
            }

            tree.ExpandAll();
        }

        public string SelectedValue
        {
            get
            {
                return m_currentValue;
            }
            set
            {
                m_currentValue = value;
                // Setting the value also selects the node whose key matches, so the popup opens on
                // the current choice.
                tree.SelectedNode = tree.GetNodeFromKey(m_currentValue);
            }
        }

        public bool OK
        {
            get
            {
                return m_ok;
            }
        }

        public bool DeleteSelected
        {
            get
            {
                return m_deleteSelected;
            }
        }

        private void tree_AfterSelect(TreeControl sender, NodeEventArgs e)
        {
            DoSelect(e.Node, false);
        }

        private void DoSelect(Node node, bool dblClick)
        {
            if (node == null)
            {
                return;
            }
            if (node == m_delNode)
            {
                m_deleteSelected = true;
                m_ok = true;
                Hide();
                return;
            }
            m_deleteSelected = false;
            // Nodes with children are folders and cannot be chosen.
            if (node.Nodes.Count > 0)
            {
                return;
            }
            string text = node.Key as string;
            if (text == null)
            {
                return;
            }
            // A single click on the value already chosen does not close the popup, while a double
            // click always confirms it.
            if (dblClick || text != m_currentValue)
            {
                m_currentValue = text;
                m_ok = true;
                Hide();
            }
        }

        private void tree_DoubleClick(object sender, EventArgs e)
        {
            DoSelect(tree.SelectedNode, true);
        }

        private void SDCpuEditForm_Activated(object sender, EventArgs e)
        {
            m_ok = false;
        }

        private void SDCpuEditForm_Deactivate(object sender, EventArgs e)
        {
            // Clicking outside without a choice hides the popup with OK still false, so
            // TreeEditManager leaves the cell unchanged.
            if (!m_ok)
            {
                Hide();
            }
        }
	}
}
