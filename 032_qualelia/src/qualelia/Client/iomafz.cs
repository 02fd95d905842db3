/*
 * Shows a tree of the server configuration given through `ioma` and lets the user add the selected
 * `iockv` nodes to `dataSetConfig`. Each selected node's dotted name path is built by walking up
 * its `ioce` parents to an `iockt`, then on through `iockk` and `iockh`; the parts are passed to
 * `dataSetConfig.ioca`. The `iofr` of the last entry added goes to `parentTree.iomb`. Selection
 * then moves to the next `iockv` sibling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
	
	public class iomafz : Form
	{
		/// <summary>
		/// Receives, through `iomb`, the `iofr` of the last entry added by one Add click.
		/// </summary>
		private iomafy parentTree;

		private iockm dataSetConfig;

		private IContainer components;

		private Button btCancel;

		private iomafy tree;

		private Button btAdd;

		/// <summary>
		/// Write-only: hands the value to the dialog's own tree and then calls that tree's
		/// parameterless `iomb`; the form keeps no copy.
		/// </summary>
		public iockg ioma
		{
			set
			{
				tree.Iec61850ServerCfg = value;
				tree.iomb();
			}
		}

		public iomafz(iomafy parent, iockm config)
		{
			this.InitializeComponent();
			parentTree = parent;
			dataSetConfig = config;
			// Stays disabled until `tree_SelectionChanged` sees a selection made only of `iockv`
			// nodes.
			btAdd.Enabled = false;
		}

		private void btAdd_Click(object sender, EventArgs e)
		{
			this.AddSelectedItems();
			SelectedNodeCollection collection = this.tree.SelectedNodes;
			if (collection == null || collection.Count == 0)
			{
				return;
			}
			// Searches forward from the sibling after the last collected node, skipping
			// non-`iockv` siblings; if none is found, the selection is left as it was.
			Node node = collection[collection.Count - 1].NextNode;
			while (node != null)
			{
				if (node.Tag is iockv)
				{
					this.tree.SelectedNode = node;
					break;
				}
				node = node.NextNode;
			}
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Example: a selected `iockv` named "c" whose `ioce` is "b", whose `ioce` is `iockt` "T"
		/// (under `iockk` "K", under `iockh` "H"), gives `text` "b.c" and the call `ioca("H", K,
		/// "T", "b.c", fc)`.
		/// </summary>
		private void AddSelectedItems()
		{
			if (dataSetConfig == null)
			{
				return;
			}
			string text = "";
			// Placeholder only; it is overwritten from each node before it is used.
			Iec61850FC iec61850FC = (Iec61850FC)(-1);
			if (this.tree.SelectedNodes == null)
			{
				return;
			}
			string text2 = null;
			foreach (Node node in this.tree.SelectedNodes)
			{
				iockf iockf = node.Tag as iockf;
				if (iockf == null)
				{
					// Returning here, rather than continuing, stops the whole loop. Entries added
					// for earlier nodes stay, but `parentTree.iomb` is skipped.
					return;
				}
				iockv iockv = iockf as iockv;
				if (iockv == null)
				{
					return;
				}
				iec61850FC = iockv.FC;
				text = iockf.Name;
				
				// Prepends each ancestor's name until the parent is an `iockt`. If the chain ends
				// instead, the `iockt` cast below is null and the method returns.
				while (iockf.ioce != null && !(iockf.ioce is iockt))
				{
					iockf = iockf.ioce;
					if (iockf == null)
					{
						break;
					}
					text = iockf.Name + "." + text;
				}
				iockt iockt = iockf.ioce as iockt;
				if (iockt == null)
				{
					return;
				}
				iockk iockk = iockt.ioce as iockk;
				if (iockk == null)
				{
					return;
				}
				iockh iockh = iockk.ioce as iockh;
				if (iockh == null)
				{
					return;
				}
				
				iockn iockn = dataSetConfig.ioca(iockh.Name, iockk, iockt.Name, text, iec61850FC);
				if (iockn == null)
				{
					// A null result reports the full "K.T.path" and moves on to the next node
					// instead of aborting.
					MessageBox.Show(this, string.Format(IOManagerResources.iomzz, iockk.Name + "." + iockt.Name + "." + text), IOManagerResources.iomrt, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					continue;
				}
				// Each success overwrites this, so only the last entry's `iofr` reaches
				// `parentTree`.
				text2 = iockn.iofr;
			}
			if (text2 != null)
			{
				parentTree.iomb(text2);
			}
		}

		private void tree_SelectionChanged(TreeControl sender, NodeEventArgs e)
		{
			if (this.tree.SelectedNodes == null)
			{
				btAdd.Enabled = false;
				return;
			}
			bool flag = true;
			foreach (Node node in this.tree.SelectedNodes)
			{
				// The loop does not stop early; one non-`iockv` node is enough to disable Add.
				if (!(node.Tag is iockv))
				{
					flag = false;
				}
			}
			btAdd.Enabled = flag;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(iomafz));
			btCancel = new Button();
			tree = new iomafy();
			btAdd = new Button();
			SuspendLayout();
			resources.ApplyResources(btCancel, "btCancel");
			btCancel.DialogResult = DialogResult.Cancel;
			btCancel.Name = "btCancel";
			btCancel.UseVisualStyleBackColor = true;
			btCancel.Click += btCancel_Click;
			resources.ApplyResources(tree, "tree");
			tree.Iec61850ServerCfg = null;
			tree.FocusNode = null;
			tree.HideLineNodes = null;
			tree.HotBackColor = Color.Empty;
			tree.HotForeColor = Color.Empty;
			tree.HotTrack = false;
			tree.LabelEdit = false;
			tree.ViewType = Iec61850ServerTreeMode.iomd;
			tree.Name = "tree";
			tree.SelectedNode = null;
			tree.SelectedNoFocusBackColor = SystemColors.Control;
			tree.SelectOnGotFocus = true;
			tree.AfterSelect += tree_SelectionChanged;
			tree.AfterDeselect += tree_SelectionChanged;
			resources.ApplyResources(btAdd, "btAdd");
			btAdd.Name = "btAdd";
			btAdd.UseVisualStyleBackColor = true;
			btAdd.Click += btAdd_Click;
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = btCancel;
			Controls.Add(btAdd);
			Controls.Add(tree);
			Controls.Add(btCancel);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "Iec61850ServerSelectDataSetItemForm";
			base.ShowInTaskbar = false;
			ResumeLayout(false);
		}
	}
}
