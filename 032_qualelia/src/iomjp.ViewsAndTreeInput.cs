/*
 * Switches the I/O manager window's tree between three views and routes the tree's drag, drop,
 * label-edit, key and mouse events to per-view handlers, chosen by the current view in apl. Views
 * iomb and iome share one hardware panel, and view iomc uses a groups panel; either panel is
 * created once, cached in apk and swapped into aox. Before a switch, the selected node path and
 * optionally the collapsed-node state are saved per view in apn and apo, and they are restored for
 * the new view afterwards. A dropped .io or .zip file is handled before any view handler sees the
 * drop.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared.Gui.Controls;
using RepositoryItemExpressionEdit = cytaRio.Shared.Gui.Controls.Grid.RepositoryItemExpressionEdit;
using LabelEditEventArgs = Crownwood.DotNetMagic.Controls.LabelEditEventArgs;

public partial class iomjp : Form, iomie, iocamf, iocame, IEditPreprocessors
{
	public Hashtable iomt => editorControls; // the cache of the panels and pages the node handlers show (disposed with the window)

	/// <summary>
	/// Stores the configuration first, because RefreshView passes force and so rebuilds the current
	/// view from apr even when the view itself has not changed.
	/// </summary>
	internal void ioms(iocagx configuration, bool storeCollapsed, bool restoreCollapsed)
	{
		this.apr = configuration;

		this.RefreshView(storeCollapsed, restoreCollapsed);
	}

	private void RefreshView(bool storeCollapsed, bool restoreCollapsed)
	{
		this.iomu(apl, storeCollapsed, restoreCollapsed, true);

		OPCModuleControl.ClearDiagList();
		iomyg.ioma();
		RepositoryItemExpressionEdit.ClearLastSelectedBuffers();

		this.iomgf();
	}


	/// <summary>
	/// Without force, a call for the view that is already active does nothing. apn and apo are
	/// indexed by the view's integer value, so each view keeps its own selected path and collapsed
	/// state.
	/// </summary>
	internal void iomu(cp view, bool storeCollapsed, bool restoreCollapsed, bool force = false)
	{
		if (!force && apl == view)
			return;

		object selectedObject = null;

		// The old path is cleared first, so a view left with no selection later restores nothing
		// stale.
		apn[(int)apl] = null;
		if (apc.SelectedNode != null)
		{
			apn[(int)apl] = apc.SelectedNode.FullPath;
			// Only between iomb and iome, which show the same items, is the selected object from
			// iopa carried over, so iombz can reselect that object in the other view.
			if ((apl == cp.iomb && view == cp.iome) || (apl == cp.iome && view == cp.iomb))
			{
				iomls selectedItem = apc.SelectedNode.Tag as iomls;
				if (selectedItem != null)
					selectedObject = selectedItem.iopa();
			}
		}

		if (storeCollapsed)
			apo[(int)apl] = global::iomi.ioma(apc).ToArray();

		// apm is reset so that the fallback selection below is picked anew for this view.
		apm = null;
		aqe.Clear();

		apl = view;

		this.arc.Checked = false;
		this.ard.Checked = false;
		this.are.Checked = false;

		switch (apl)
		{
			case cp.iomb:
			case cp.iome:
				this.arc.Checked = apl == cp.iomb;
				this.are.Checked = apl == cp.iome;

				apc.LabelEdit = false;
				apc.SelectMode = SelectMode.MultiSimple;

				// The hardware panel is built only on first use, then reused from apk under
				// "PanelHW" by both views.
				qualelia.Manager.PanelHW hardwarePanel = apk["PanelHW"] as qualelia.Manager.PanelHW;
				if (hardwarePanel == null)
				{
					hardwarePanel = new qualelia.Manager.PanelHW();
					hardwarePanel.Dock = DockStyle.Fill;
					hardwarePanel.IOManager = aqm;
					hardwarePanel.SubHeaderText = aqq;

					apk["PanelHW"] = hardwarePanel;
				}

				System.Windows.Forms.Control currentControl = null;
				if (aox.Controls.Count > 0)
					currentControl = aox.Controls[0];
				// The swap happens only when the panel isn't already shown; the new panel is added
				// before the old one is hidden and removed, with layout suspended so it is
				// recomputed once.
				if (currentControl != (System.Windows.Forms.Control)hardwarePanel)
				{
					aox.SuspendLayout();
					aox.Controls.Add(hardwarePanel);
					hardwarePanel.Visible = true;
					if (currentControl != null)
					{
						currentControl.Visible = false;
						aox.Controls.Remove(currentControl);
					}
					aox.ResumeLayout(true);
				}

				this.iomap();

				break;
			case cp.iomc:
				// iocay runs before CreateConfiguration builds the configuration that the groups
				// panel receives below.
				apr.iocay();

				this.ard.Checked = true;

				apc.LabelEdit = false;
				apc.SelectMode = SelectMode.MultiExtended;

				qualelia.Manager.PanelGroups groupsPanel = apk["PanelGroups"] as qualelia.Manager.PanelGroups;
				if (groupsPanel == null)
				{
					groupsPanel = new qualelia.Manager.PanelGroups();
					groupsPanel.Dock = DockStyle.Fill;
					groupsPanel.SubHeaderText = aqq;

					apk["PanelGroups"] = groupsPanel;
				}

				// Config is assigned on every entry to this view, even when the panel comes from
				// the cache.
				groupsPanel.Config = apr.CreateConfiguration();

				System.Windows.Forms.Control currentGroupsControl = null;
				if (aox.Controls.Count > 0)
					currentGroupsControl = aox.Controls[0];
				if (currentGroupsControl != (System.Windows.Forms.Control)groupsPanel)
				{
					aox.SuspendLayout();
					aox.Controls.Add(groupsPanel);
					groupsPanel.Visible = true;
					if (currentGroupsControl != null)
					{
						currentGroupsControl.Visible = false;
						aox.Controls.Remove(currentGroupsControl);
					}
					aox.ResumeLayout(true);
				}

				this.iomdc();
				this.iomw("794.htm");
				break;
		}

		// The single & evaluates both operands; the stored state is applied only when one exists
		// for this view and restoring was asked for.
		if (apo[(int)view] != null & restoreCollapsed)
			global::iomi.ioma(apc, apo[(int)view]);

		// If no object was carried over or iombz can't find it, the stored path of the new view is
		// tried instead.
		if (selectedObject == null || !this.iombz(selectedObject))
			this.ioman(apn[(int)view]);


		// Fallback selection: apm if a step above set it, else the first displayed node. The group
		// view with at most one top-level node leaves the selection empty.
		if (apc.SelectedNode == null)
		{
			if (apm == null)
			{
				if (apl != cp.iomc || apc.Nodes.Count > 1)
					apm = apc.GetFirstDisplayedNode();
			}
			apc.SelectedNode = apm;
		}

		this.iomik();
	}

	/// <summary>
	/// aqa chooses topic help, where the default keyword is set at once through iomw(""), or
	/// table-of-contents help; the expression editor gets the same help namespace.
	/// </summary>
	public HelpProvider HelpProvider
	{
		get { return apz; }
		set
		{
			apz = value;
			if (apz != null)
			{
				apz.SetShowHelp(this, true);
				if (aqa)
				{
					apz.SetHelpNavigator(this, HelpNavigator.Topic);
					this.iomw("");
				}
				else
				{
					apz.SetHelpNavigator(this, HelpNavigator.TableOfContents);
				}

				ExpressionEditorForm.HelpNamespace = apz.HelpNamespace;
			}
		}
	}

	private void iomv(iomls item)
	{
		this.iomw(item != null ? item.iopd() : "");
	}

	/// <summary>
	/// Does nothing without a provider or in table-of-contents mode; an empty keyword falls back to
	/// "596.htm".
	/// </summary>
	public void iomw(string keyword)
	{
		if (this.HelpProvider == null || !aqa)
			return;

		if (keyword != "")
			this.HelpProvider.SetHelpKeyword(this, keyword);
		else
			this.HelpProvider.SetHelpKeyword(this, "596.htm");
	}

	public string iomx()
	{
		if (apc.SelectedNode != null)
			return apc.SelectedNode.Text;
		else
			return "";
	}

	private void iomy(object sender, System.Windows.Forms.DragEventArgs e)
	{
	}

	private void iomz(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// A file drop of an .io or .zip file gets the Copy effect; any other drag goes to the current
	/// view's handler.
	/// </summary>
	private void iomaa(object sender, System.Windows.Forms.DragEventArgs e)
	{
		string fileName = this.iomac(e.Data);
		if (fileName != null)
		{
			e.Effect = DragDropEffects.Copy;
			return;
		}
		if (apl == cp.iomb || apl == cp.iome)
			this.iomcv(sender, e);
		else if (apl == cp.iomc)
			this.iomds(sender, e);
	}

	/// <summary>
	/// A dropped .io or .zip file is opened through iomis instead of reaching the view's drop
	/// handler.
	/// </summary>
	private void iomab(object sender, System.Windows.Forms.DragEventArgs e)
	{
		string fileName = this.iomac(e.Data);
		if (fileName != null)
		{
			this.iomis(fileName);
			return;
		}
		if (apl == cp.iomb || apl == cp.iome)
			this.iomcw(sender, e);
		else if (apl == cp.iomc)
			this.iomdu(sender, e);
	}

	/// <summary>
	/// Only the first dropped file is checked, and case is ignored: "Plant.IO" gives ".io" and is
	/// accepted. A drop whose first file is a .txt returns null even if a later file is an .io.
	/// </summary>
	private string iomac(System.Windows.Forms.IDataObject data)
	{
		if (data.GetDataPresent(DataFormats.FileDrop))
		{
			string[] files = data.GetData(DataFormats.FileDrop) as string[];
			if (files != null)
			{
				string extension = Path.GetExtension(files[0]).ToLower();

				if (extension == ".io" || extension == ".zip")
					return files[0];
			}
		}
		return null;
	}

	/// <summary>
	/// Skipped while aqb is set. The wait cursor spans the view handler, and focus is handed back
	/// to the tree if the handler took it away.
	/// </summary>
	private void iomad(TreeControl tree, NodeEventArgs e)
	{
		if (aqb)
			return;
		bool hadFocus = tree.Focused;
		Cursor oldCursor = this.Cursor;
		this.Cursor = Cursors.WaitCursor;
		if (apl == cp.iomb || apl == cp.iome)
			this.iomcx(tree, e);
		else if (apl == cp.iomc)
			this.iomdx(tree, e);
		this.Cursor = oldCursor;

		if (hadFocus && !tree.Focused)
			tree.Focus();
	}

	private void iomae(TreeControl tree, StartDragEventArgs e)
	{
		// The tree's own drag is cancelled, and the view handlers run their own drag; Update
		// paints pending changes first.
		e.Cancel = true;

		apc.Update();
		if (apl == cp.iomb || apl == cp.iome)
			this.iomda(tree, e);
		else if (apl == cp.iomc)
			this.iomdr(tree, e);
	}

	/// <summary>
	/// Label edits reach a handler only in views iomc and iomb; in view iome nothing happens.
	/// </summary>
	private void iomaf(TreeControl tree, LabelEditEventArgs e)
	{
		if (apl == cp.iomc)
			this.iomdz(tree, e);
		else if (apl == cp.iomb)
			this.iomea(tree, e);
	}

	private void iomag(TreeControl tree, LabelEditEventArgs e)
	{
		if (apl == cp.iomc)
			this.iomdy(tree, e);
		else if (apl == cp.iomb)
			this.iomeb(tree, e);
	}

	private void iomah(TreeControl tree, CancelNodeEventArgs e)
	{
		if (apl == cp.iomc)
			this.iomed(tree, e);
	}

	/// <summary>
	/// Ctrl+Up or Ctrl+Down without Shift moves the selected module or signal within its parent.
	/// handled is set for every such key with a selection, even when nothing moves.
	/// </summary>
	private void iomai(System.Windows.Forms.Keys key, bool shift, bool control, ref bool handled)
	{
		// & binds tighter than &&, so (Down or Up) & control is tested first, then !shift and the
		// selection.
		if ((key == System.Windows.Forms.Keys.Down || key == System.Windows.Forms.Keys.Up) & control && !shift && apc.SelectedNode != null)
		{
			handled = true;
			Node node = apc.SelectedNode;
			iomqx moduleItem = node.Tag as iomqx;
			iomqi signalItem = node.Tag as iomqi;
			if (moduleItem != null)
			{
				iocix module = moduleItem.ioma as iocix;
				bool moved = false;
				if (module != null)
				{
					if (key == System.Windows.Forms.Keys.Down)
						moved = module.iocb();
					else
						moved = module.MoveUp();
				}
				if (moved)
				{
					if (key == System.Windows.Forms.Keys.Down)
						this.iomfa(null, System.EventArgs.Empty);
					else
						this.iomez(null, System.EventArgs.Empty);
				}
			}
			else if (signalItem != null)
			{
				// A signal's parent module comes either from a module item or, for a holder item,
				// from its iociu through ioew.iocd.
				iocals signalSource = ((iomls)signalItem).ioma as iocals;
				Node parentNode = apc.SelectedNode.Parent;
				if (parentNode != null && signalSource != null && signalSource.ioca != null)
				{
					iocalv signal = signalSource.ioca;
					iocix parentModule = null;
					iomqx parentModuleItem = parentNode.Tag as iomqx;
					iomqh parentHolderItem = parentNode.Tag as iomqh;
					if (parentModuleItem != null)
						parentModule = parentModuleItem.ioma as iocix;
					else if (parentHolderItem != null)
						parentModule = (parentHolderItem.ioma as iociu).ioew.iocd;
					if (parentModule != null)
					{
						// iocb moves the signal down and ioca moves it up; the matching handler
						// runs only when the move succeeded.
						if (key == System.Windows.Forms.Keys.Down ? parentModule.iocb(signal) : parentModule.ioca(signal))
						{
							if (key == System.Windows.Forms.Keys.Down)
								this.iomfe(null, System.EventArgs.Empty);
							else
								this.iomfd(null, System.EventArgs.Empty);
							handled = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Modifiers must equal Control exactly, so Ctrl+Shift+C does not copy. Ctrl+E opens the
	/// current editor through iombb but leaves the key unhandled.
	/// </summary>
	private void iomaj(object sender, System.Windows.Forms.KeyEventArgs e)
	{
		if (e.KeyCode == System.Windows.Forms.Keys.Delete && apc.SelectedNode != null)
		{
			this.iomen(this, System.EventArgs.Empty);
			e.Handled = true;
		}
		else if (e.KeyCode == System.Windows.Forms.Keys.C && e.Modifiers == System.Windows.Forms.Keys.Control && apc.SelectedNode != null)
		{
			this.iomfi(this, System.EventArgs.Empty);
			e.Handled = true;
		}
		else if (e.KeyCode == System.Windows.Forms.Keys.E && e.Modifiers == System.Windows.Forms.Keys.Control && apc.SelectedNode != null)
		{
			iomii editor = this.iomgn() as iomii;
			if (editor != null)
				editor.iombb();
		}
	}

	/// <summary>
	/// The menu is rebuilt on each right click. On empty space, view iomc offers iomak, plus iombe
	/// tagged "All" when iomdk holds. The iombp and iombo items follow, tagged with the whole tree.
	/// </summary>
	private void iomak(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		if (e.Button == System.Windows.Forms.MouseButtons.Right)
		{
			api.Items.Clear();

			Node clickedNode = apc.GetNodeAt(e.X, e.Y);

			if (clickedNode == null)
			{
				if (apl == cp.iomc)
				{
					api.Items.Add(apt.iomak);
					if (this.iomdk())
					{
						api.Items.Add(new ToolStripSeparator());
						var menuItem = apt.iombe;
						menuItem.Tag = "All";
						api.Items.Add(menuItem);
					}
				}
				if (api.Items.Count != 0)
					api.Items.Add(new ToolStripSeparator());


				apt.iombp.Tag = apc;
				api.Items.Add(apt.iombp);
				api.Items.Add(apt.iombo);

				api.Show(apc.PointToScreen(new Point(e.X, e.Y)));
			}
			else
			{
				// The clicked node is selected before its menu is built, even if the node then
				// yields no menu.
				apc.SelectedNode = clickedNode;

				iomls item = clickedNode.Tag as iomls;

				if (item == null)
					return;

				bool showItemMenu = true;
				// Items of type iomop under an iomoo whose iocaaw has ioco set get no item menu of
				// their own.
				if (item is iomop)
				{
					Node parentNode = clickedNode.Parent;
					if (parentNode != null && parentNode.Tag is iomoo && ((parentNode.Tag as iomoo).ioma as iocaaw).ioco)
						showItemMenu = false;
				}

				if (showItemMenu)
					item.iopb(api);

				if (api.Items.Count != 0 && clickedNode.Nodes.Count != 0)
					api.Items.Add(new ToolStripSeparator());

				// iombp and iombo are offered only for nodes with children and are tagged with
				// that node.
				if (clickedNode.Nodes.Count != 0)
				{
					apt.iombp.Tag = clickedNode;
					api.Items.Add(apt.iombp);
					api.Items.Add(apt.iombo);
				}

				if (api.Items.Count != 0)
					api.Show(apc.PointToScreen(new Point(e.X, e.Y)));
			}
		}
	}

	/// <summary>
	/// aqc remembers the last node, so its tooltip is set once per node. Off the nodes, visible
	/// child controls of the tree show their own tooltip through aph at their bottom-right corner,
	/// and aqd remembers which child it belongs to.
	/// </summary>
	private void iomal(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		Node hoveredNode = apc.GetNodeAt(e.X, e.Y);
		if (hoveredNode != null)
		{
			if (hoveredNode == aqc)
				return;
			iomls item = hoveredNode.Tag as iomls;
			if (item != null)
				aoq.SetToolTip(apc, item.iona);
			else
				aoq.SetToolTip(apc, "");
			aqc = hoveredNode;
		}
		else
		{
			aqc = null;

			aoq.SetToolTip(apc, "");
			foreach (System.Windows.Forms.Control child in apc.Controls)
			{
				if (child.Visible)
				{
					if (child.Bounds.Contains(e.Location))
					{
						if (aqd == child)
							return;
						aqd = child;

						string toolTip = aoq.GetToolTip(child);
						if (!string.IsNullOrEmpty(toolTip))
						{
							aph.Show(toolTip, apc, child.Right, child.Bottom);
							return;
						}
					}
				}
			}
		}
		// Reached on a node, or over no child with a tooltip, so any child tooltip that is showing
		// is hidden.
		if (aqd != null)
		{
			aph.Hide(apc);
			aqd = null;
		}
	}

	private void iomam(object sender, System.EventArgs e)
	{
		if (aqd != null)
		{
			aph.Hide(apc);
			aqd = null;
		}
	}

	/// <summary>
	/// Splits the path on the first character of PathSeparator and looks it up through iomcg
	/// starting at the first part. A null path, an unknown path or a hidden node returns false and
	/// leaves the selection unchanged.
	/// </summary>
	private bool ioman(string path)
	{
		if (path == null)
			return false;

		string[] parts = path.Split(apc.PathSeparator[0]);

		NodeCollection nodes = apc.Nodes;
		Node found = this.iomcg(parts, 0, nodes);
		if (found != null)
		{
			if (found.Visible)
			{
				apc.SelectedNode = found;
				return true;
			}
		}

		return false;
	}
}
