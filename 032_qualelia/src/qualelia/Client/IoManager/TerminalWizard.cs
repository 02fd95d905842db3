/*
 * Dialog that lists the terminal types a module accepts and adds the chosen ones to it. On load,
 * FillTree builds the tree from the module's iopa result: analog and digital terminals are sorted
 * into input and output groups by channel count, and special terminals are split by iocm. Adding
 * calls the module's iopb repeatedly, then UpdateTree removes entries that are no longer allowed.
 * When the tree becomes empty or Close is pressed, the owning WagoModuleControl is asked to close
 * the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
	/// <summary>
	/// Dialog to add terminals to a module.
	/// </summary>
	internal class TerminalWizard : Form
	{
		#region Variables

		private Button btClose;
		private Button btAdd;
		private Label label1;
		private TreeView tree;
		private IContainer components;
		private iocbgq _module;
		private ImageList imageList1;
		private NumericUpDown spNr;
		private WagoModuleControl _wagoControl;

		private bool _analog;
		#endregion

		#region Constructor


		private TerminalWizard()
		{
		}

		public TerminalWizard(iocbgq module, WagoModuleControl iw, bool analog)
		{
			InitializeComponent();

			// The strip is added to imageList1, but the tree is then pointed at
			// SignalTreeImageList.List, so image indexes such as 158 and 162 refer to that list.
			Bitmap bm = iomf.dye("TerminalTree.bmp");
			this.imageList1.Images.AddStrip(bm);
			this.tree.ImageList = SignalTreeImageList.List;

			this._module = module;
			_wagoControl = iw;

			_analog = analog;
		}

		#endregion

		#region EventHandling and Initializing

		protected override void OnLoad(System.EventArgs e)
		{
			iomjp app = iomjp.ape;
			// Centres the dialog over iomjp.ape; for example, Left 100, a width of 1000 and a
			// dialog 300 wide give x = 100 + 500 - 150 = 450.
			this.Location = new System.Drawing.Point(app.Left + app.Width / 2 - this.Width / 2, app.Top + app.Height / 2 - this.Height / 2);
			FillTree();

			base.OnLoad(e);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!tree.IsDisposed)
				{
					tree.ImageList = null;
				}
                if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TerminalWizard));
			this.btClose = new System.Windows.Forms.Button();
			this.btAdd = new System.Windows.Forms.Button();
			this.tree = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.spNr = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.spNr)).BeginInit();
			this.SuspendLayout();
			// 
			// btClose
			// 
			resources.ApplyResources(this.btClose, "btClose");
			this.btClose.DialogResult = DialogResult.Cancel;
			this.btClose.Name = "btClose";
			this.btClose.Click += new System.EventHandler(this.btClose_Click);
			// 
			// btAdd
			// 
			resources.ApplyResources(this.btAdd, "btAdd");
			this.btAdd.Name = "btAdd";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// tree
			// 
			resources.ApplyResources(this.tree, "tree");
			this.tree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tree.HideSelection = false;
			this.tree.ImageList = this.imageList1;
			this.tree.ItemHeight = 16;
			this.tree.Name = "tree";
			this.tree.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			resources.ApplyResources(this.imageList1, "imageList1");
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// spNr
			// 
			resources.ApplyResources(this.spNr, "spNr");
			this.spNr.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.spNr.Name = "spNr";
			this.spNr.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// TerminalWizard
			// 
			this.AcceptButton = this.btAdd;
			resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btClose;
			this.Controls.Add(this.spNr);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tree);
			this.Controls.Add(this.btClose);
			this.Controls.Add(this.btAdd);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TerminalWizard";
			((System.ComponentModel.ISupportInitialize)(this.spNr)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
 
		#region EventHandling

		/// <summary>
		/// Called when you try to add a terminal. Adds the selected terminal as often
		/// as requested while the module has space left.
		/// </summary>
		private void btAdd_Click(object sender, System.EventArgs e)
		{
			if (tree.SelectedNode == null)
				return;
			iocbgn term = tree.SelectedNode.Tag as iocbgn;
			if (term == null)
				return;

			// When iocl is set, a new iocbgn is built from the selected one and its iocc, so the
			// terminal added is not the instance held by the tree node.
			if (term.iocl)
			{
			    term = new iocbgn(term, term.iocc);
			}

		    int times = System.Convert.ToInt32(spNr.Value);
			// Adds one terminal per pass until the count is used up or iopb returns false; for
			// example, asking for 5 with room for 3 leaves times at 2.
			while (times > 0 && _module.iopb(term))
				times--;

		    // Only when at least one terminal was added is the module's last iolu entry passed to
		    // iomjp.ape.iomew and the tree pruned.
		    if (times < System.Convert.ToInt32(spNr.Value))
			{
				iomjp.ape.iomew(_module.iolu[_module.iolu.Count - 1]);
				UpdateTree();
			}
			// An empty tree leaves no terminal to choose, so the owning control is asked to close
			// the dialog.
			if (tree.Nodes.Count == 0)
				_wagoControl.CloseWagoParameterize();
		}
		private void btClose_Click(object sender, System.EventArgs e)
		{
			_wagoControl.CloseWagoParameterize();
		}

		/// <summary>
		/// Returns the group tagged with channel count nr. When none exists, it creates one and
		/// inserts it before the first group with a higher count, keeping the list ascending:
		/// groups 2 and 8 with nr 4 become 2, 4, 8. Every node in the list must carry an int Tag.
		/// </summary>
		protected TreeNode GetChannelGroup(List<TreeNode> nodes, int nr, int imageIndex)
		{
			foreach (TreeNode c in nodes)
				if ((int)c.Tag == nr)
					return c;

			TreeNode tn = new TreeNode(iomf.ioma("NrChannel", nr), imageIndex, imageIndex);
			tn.Tag = nr;
			for (int i = 0; i < nodes.Count; i++)
			{
				if ((int)nodes[i].Tag > nr)
				{
					nodes.Insert(i, tn);
					return tn;
				}
			}
			nodes.Add(tn);

			return tn;
		}

		/// <summary>
		/// Called after the form has been loaded. Fills the tree with the allowed analog,
		/// digital and special terminals, grouped by input, output and channel count.
		/// </summary>
		protected void FillTree()
		{
			tree.BeginUpdate();
			tree.Nodes.Clear();

			iocbgj allowed = _module.iopa(_analog);
			if (allowed == null)
			{
				tree.EndUpdate();
				return;
			}

			for (int i = 0; i < 2; i++) //i == 0 -> analog; i == 1 -> digital;
			{
				// The allowed arrays hold indexes into iocbgo.iocg or iocbgo.ioch, not the
				// terminals themselves.
				int[] allowedTerms = (i == 0) ? allowed.ioca : allowed.iocb;
				iocbgn[] terminals = (i == 0) ? iocbgo.iocg : iocbgo.ioch;
				// Input nodes use imageIndex and output nodes imageIndex + 1, so analog gets 158
				// and 159, and digital gets 160 and 161.
				int imageIndex =(i == 0) ? 158 : 160;

				if (allowedTerms == null || allowedTerms.Length == 0)
					continue;

				TreeNode module;
				if (i == 0) //analog
				    module = new TreeNode(iomf.ioma("AnalogTerminal"), 0, 0); 
				else //digital
				    module = new TreeNode(iomf.ioma("DigitalTerminal"), 1, 1);

				TreeNode group = new TreeNode(iomf.ioma("Input"), 4, 4);
				List<TreeNode> subGroups = new List<TreeNode>(4);

				TreeNode group2 = new TreeNode(iomf.ioma("Output"), 34, 34);
				List<TreeNode> subGroups2 = new List<TreeNode>(4);


				for (int j = 0; j < allowedTerms.Length; j++)
				{
					var term = terminals[allowedTerms[j]];

					TreeNode node = new TreeNode(string.Format("{0} : {1}", term.iocc, term.iocd), imageIndex, imageIndex);
					node.Tag = term;

					// A combined terminal is listed twice: under the input group for its iocf
					// count and under the output group for its iocg count, with both nodes tagged
					// with the same terminal.
					if (term.ioce == iocahb.iocey)// combined terminal
					{
                        // add to group of input image nodes
                        GetChannelGroup(subGroups, term.iocf, imageIndex).Nodes.Add(node);
                        
                        // add to group of output image nodes
						// clone node because you can't add a node to two trees
						node = new TreeNode(node.Text, imageIndex + 1, imageIndex + 1);
						node.Tag = term;
                        GetChannelGroup(subGroups2, term.iocg, imageIndex + 1).Nodes.Add(node);
					}
					else if (term.ioce == iocahb.iocez)// output terminal
					{
						node.ImageIndex = node.SelectedImageIndex = imageIndex + 1;
						GetChannelGroup(subGroups2, term.iocg, imageIndex + 1).Nodes.Add(node);
					}
					else
					{
                        // add to group of input image nodes
						GetChannelGroup(subGroups, term.iocf, imageIndex).Nodes.Add(node);
					}
				}

				group.Nodes.AddRange(subGroups.ToArray());
				// Input, output and module nodes are added only when they have children, so a
				// branch with no terminals does not appear.
				if (group.Nodes.Count > 0)
				{
					group.Expand();
					module.Nodes.Add(group);
				}

				group2.Nodes.AddRange(subGroups2.ToArray());
				if (group2.Nodes.Count > 0)
				{
					group2.Expand();
					module.Nodes.Add(group2);
				}

				if (module.Nodes.Count > 0)
				{
					module.Expand();					
					tree.Nodes.Add(module);
				}

			}
			if (allowed.iocc != null && allowed.iocc.Length > 0)
			{
                // The special terminal table depends on whether the module is an iocbkb in
                // EcoMode. IsAllowed makes the same choice, so the indexes refer to the same
                // entries.
                var specialterms = iocbgo.ioca(this._module is iocbkb && ((iocbkb)(object)this._module).EcoMode);
				TreeNode module = new TreeNode(iomf.ioma("ComplexTerminal"), 2, 2);
				TreeNode moduleConf = new TreeNode(iomf.ioma("ConfigurableTerminal"), 2, 2);
				for (int i = 0; i < allowed.iocc.Length; i++)
				{
					var term = specialterms[allowed.iocc[i]];
					TreeNode node = new TreeNode(string.Format("{0} : {1}", term.iocc, term.iocd), 162, 162);
					node.Tag = term;
                    if (term.iocm)
                        moduleConf.Nodes.Add(node);
                    else
					    module.Nodes.Add(node);
				}
				if (module.Nodes.Count > 0)
				{
					module.Expand();					
					tree.Nodes.Add(module);
				}
                if (moduleConf.Nodes.Count > 0)
                {
                    moduleConf.Expand();
                    tree.Nodes.Add(moduleConf);
                }

            }

			tree.EndUpdate();

		}

		/// <summary>
		/// Method to update the tree during a configuration change. Terminal types that
		/// are no longer allowed are removed.
		/// </summary>
		public void UpdateTree()
		{
			// Unlike FillTree, this never adds nodes; it only removes them, and a null allowed set
			// clears the whole tree.
			iocbgj allowed = _module.iopa(_analog);
			if (allowed == null)
			{
				tree.Nodes.Clear();
				return;
			}

			tree.BeginUpdate();

			UpdateNodes(tree.Nodes, allowed);

			tree.EndUpdate();
		}

		/// <summary>
		/// Removes terminals that are not allowed and groups that became empty.
		/// </summary>
		protected void UpdateNodes(TreeNodeCollection nodes, iocbgj allowed)
		{
			// Walks backwards so that removing a node does not shift the nodes still to visit.
			// Nodes without an iocbgn Tag are groups, which are pruned recursively and dropped
			// when left empty.
			for (int i = nodes.Count - 1; i >= 0; i--)
			{
				TreeNode child = nodes[i];
				if (child.Tag is iocbgn)
				{
					iocbgn term = (iocbgn)child.Tag;
					if (!IsAllowed(term, allowed))
						nodes.Remove(child);
				}
				else
				{
					UpdateNodes(child.Nodes, allowed);
					if (child.Nodes.Count == 0)
						nodes.Remove(child);
				}
			}
		}

		private bool IsAllowed(iocbgn term, iocbgj allowed)
		{
			bool contains = false;

			// A terminal is matched by iocc against the table entries named by the allowed
			// indexes, searching only the table that fits term.ioca. It is kept if any entry
			// matches.
			if (term.ioca == iocbgg.iocj) //analog
			{
				for (int j = 0; j < allowed.ioca.Length; j++)
				{
					if (term.iocc == iocbgo.iocg[allowed.ioca[j]].iocc)
					{
						contains = true;
						break;
					}
				}
			}
			else if (term.ioca == iocbgg.iock) //digital
			{
				for (int j = 0; j < allowed.iocb.Length; j++)
				{
					if (term.iocc == iocbgo.ioch[allowed.iocb[j]].iocc)
					{
						contains = true;
						break;
					}
				}

			}
			else //special
			{
                var specialterms = iocbgo.ioca(this._module is iocbkb && ((iocbkb)(object)this._module).EcoMode);
				for (int j = 0; j < allowed.iocc.Length; j++)
				{
					if (term.iocc == specialterms[allowed.iocc[j]].iocc)
					{
						contains = true;
						break;
					}
				}
			}

			return contains;
		}

		private void tree_DoubleClick(object sender, System.EventArgs e)
		{
			btAdd_Click(sender, e);
		}

		#endregion
    }
}
