/*
 * Shows a controller's symbols in a two-tab tree dialog, a full tree and a search tree, so the
 * user can pick one tag or, in add mode, send several to the connection. SetController, Reload,
 * DataTypeMode and the hide checkbox clear the trees. LoadSymbols refills them while the form is
 * visible, building scope nodes from the controller and tag nodes through AddTagNode. Structure
 * and array nodes in the full tree get a placeholder child that tree_BeforeExpand swaps for real
 * children on first expansion, while search builds its tree eagerly. The symbol text box and the
 * trees keep each other in sync through tbSymbol_TextChanged and UpdateSelection, with m_updating
 * breaking the feedback loop between them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;

using qualelia;
using qualelia.Client.IoManager;
using qualelia.Utility;

using cytaRio.Shared.Gui.Controls;



internal class LogixXplorerSymbolBrowser : Form
{
	private readonly iomafh m_connection;

	private bool m_addMode;
	/// <summary>
	/// Set while code itself changes tbSymbol or the tree selection, so the TextChanged and
	/// AfterSelect handlers skip the change instead of re-entering each other.
	/// </summary>
	private bool m_updating;
	private iocajb m_selectedTag;

	private readonly object m_loadingSentinel = new object();
	/// <summary>
	/// Tag of the placeholder child given to unexpanded structure and array nodes; comparing by
	/// reference keeps a real tag named "dummy" from being mistaken for it.
	/// </summary>
	private readonly object m_dummySentinel = new object();

	private DataTypeMode m_dataTypeMode;
	private iocaiy m_controller;

	/// <summary>
	/// Indices into the image strip the constructor loads into imageList1; tree and tab icons
	/// depend on this order.
	/// </summary>
	internal const int ImageFolderClosed = 0;
	internal const int ImageFolderOpen = 1;
	internal const int ImageScope = 5;
	internal const int ImageTag = 6;
	internal const int ImageSearch = 7;
	internal const int ImageUnsupported = 8;
	internal const int ImageArray = 9;

	/// <summary>
	/// A string tag whose iocba equals this value is shown as plain "STRING"; any other length is
	/// shown as "STRING(n)".
	/// </summary>
	private const int DefaultStringLength = 82;

	/// <summary>
	/// Fallback names for type codes not found in the controller's own type table; unknown codes
	/// are shown as four-digit hex, for example "0x002A".
	/// </summary>
	private static readonly Dictionary<ushort, string> s_dataTypeNames;

	/// <summary>
	/// Mirrors the checkbox and the saved profile setting; when false, IsVisible and AddTagNode
	/// also keep tags that IsSupported rejects.
	/// </summary>
	private bool m_hideUnsupported;

	private IContainer components;
	private CheckBox ckHideUnsupported;
	private Button btUpdateSymbols;
	private TextBox tbDatatype;
	private Label label4;
	private TreeControl treeSearch;
	private ImageList imageList1;
	private Button btSearch;
	private Button btOK;
	private TextBox tbSearch;
	private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
	private TreeControl treeSym;
	private Crownwood.DotNetMagic.Controls.TabPage tabSymbol;
	private TextBox tbSymbol;
	private Label label2;
	private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
	private Button btCancel;

    static LogixXplorerSymbolBrowser()
    {
        s_dataTypeNames = new Dictionary<ushort, string>();
        s_dataTypeNames.Add(unchecked((ushort)0xC1), "BOOL");
        s_dataTypeNames.Add(unchecked((ushort)0xC2), "SINT");
        s_dataTypeNames.Add(unchecked((ushort)0xC3), "INT");
        s_dataTypeNames.Add(unchecked((ushort)0xC4), "DINT");
        s_dataTypeNames.Add(unchecked((ushort)0xC5), "LINT");
        s_dataTypeNames.Add(unchecked((ushort)0xCA), "REAL");
        s_dataTypeNames.Add(unchecked((ushort)0xD3), "DWORD");
    }

	public LogixXplorerSymbolBrowser(iomafh conn)
	{
		InitializeComponent();

		this.m_connection = conn;

		Bitmap bmp = iomf.dye("TCnetSymbols.bmp");
		this.imageList1.Images.AddStrip(bmp);

		TabControlStyle.Style(tabControl1);
		tabSymbol.ImageIndex = ImageTag;
		tabSearch.ImageIndex = ImageSearch;
		tabSymbol.Selected = true;

		// If the saved value differs from the designer's checked state, this assignment raises
		// CheckedChanged, which rebuilds the (still empty) trees and writes the setting back.
		m_hideUnsupported = Profiler.ReadProfileBool("Logix", "HideUnsupported", true);
		ckHideUnsupported.Checked = m_hideUnsupported;
	}

	/// <summary>
	/// Add mode allows multi-select and makes OK send the selection without closing; otherwise OK
	/// and Cancel close the dialog with a result.
	/// </summary>
	public bool AddMode
	{
		get { return m_addMode; }
		set
		{
			m_addMode = value;
			if (!m_addMode)
			{
				btOK.Text = "OK";
				btCancel.Text = iomf.ioma("Cancel");

				treeSym.SelectMode = SelectMode.Single;
				treeSearch.SelectMode = SelectMode.Single;
			}
			else
			{
				btOK.Text = iomf.ioma("Add");
				btCancel.Text = iomf.ioma("Close");

				treeSym.SelectMode = SelectMode.Multiple;
				treeSearch.SelectMode = SelectMode.Multiple;
			}
		}
	}

	public DataTypeMode DataTypeMode
	{
		get { return m_dataTypeMode; }
		// Clearing the trees makes OnVisibleChanged reload them when the form is next shown; an
		// already visible form keeps empty trees until Reload or a controller change.
		set
		{
			if (m_dataTypeMode == value)
				return;

			m_dataTypeMode = value;
			treeSym.Nodes.Clear();
			treeSearch.Nodes.Clear();
		}
	}

	public string TagName
	{
		get { return tbSymbol.Text; }
		set { tbSymbol.Text = value; }
	}


	public iocajb SelectedTag => m_selectedTag;

    /// <summary>
    /// An empty name drops the controller; the same name as the current controller is a no-op.
    /// Otherwise the symbols load now if visible, or on the next show.
    /// </summary>
    public void SetController(string controllerName)
	{
		if (string.IsNullOrEmpty(controllerName))
		{
			m_controller = null;
			treeSym.Nodes.Clear();
			return;
		}

		// unchanged
		if (m_controller != null && m_controller.ioca == controllerName)
			return;

		treeSym.Nodes.Clear();
		m_controller = qualelia.Client.IoManager.LogixAddressBookManager.ioma.ioca(controllerName);
		if (Visible)
			LoadSymbols();
	}

	protected override void OnClosing(CancelEventArgs e)
	{
		base.OnClosing(e);
	}

	/// <summary>
	/// Loading is deferred to the first show with an empty symbol tree, so setting a controller on
	/// a hidden form costs nothing.
	/// </summary>
	protected override void OnVisibleChanged(EventArgs e)
	{
		base.OnVisibleChanged(e);
		if (Visible && treeSym.Nodes.Count == 0)
			LoadSymbols();
	}

	private void LoadSymbols()
	{
		if (m_controller == null)
			return;

		m_controller.iocc();

		// The current tag name is saved before the rebuild and written back after clearing;
		// WinForms raises no TextChanged for unchanged text, so the blank step makes
		// tbSymbol_TextChanged reselect the node in the new tree.
		string old = TagName;
		FillSymbolTree();
		if (tabSearch.Selected)
			btSearch_Click(this, EventArgs.Empty);

		
		// force refresh ? (tagname should already be set)
        // (this way the visibility of elements in the tree is updated)
		tbSymbol.Text = "";
		tbSymbol.Text = old;
	}

	private void FillSymbolTree()
	{
		FillTree(treeSym, false, "");
	}

	/// <summary>
	/// With filter false, structures get placeholders; with filter true, all children are built up
	/// front so every leaf can be matched against str.
	/// </summary>
	private void FillTree(TreeControl tree, bool filter, string str)
	{
		tree.Nodes.Clear();

		if (m_controller == null)
			return;

		foreach (iocaiz i in m_controller.iocb)
		{
			string scope = i.ioca;
			// A scope with an empty name is labelled and keyed "GLOBAL", so its tags get keys like
			// "GLOBAL.Speed".
			if (string.IsNullOrEmpty(scope))
				scope = "GLOBAL";

			Node scopeNode = new Node(scope, ImageScope);
			scopeNode.Tag = i;
			scopeNode.Key = scope;

			foreach (iocajb j in i.iocc)
				AddTagNode(j, scopeNode, false, filter, str);

			// Scopes left without children (all tags hidden or filtered out) are not added.
			if (scopeNode.GetNodeCount() > 0)
				tree.Nodes.Add(scopeNode);
		}
	}

	private void AddTagNode(iocajb parent, Node parentNode, bool single, bool filter, string str)
	{
		if (!IsVisible(parent)) return;

		string tagName = "";

		// Under an array parent, a name containing '[' is appended directly: parent key "P.arr"
		// and element "arr[3]" give "P.arr[3]"; every other child gets a dot, as in "P.s.x".
		if (single)
		{
			int i = parent.iocb.IndexOf('[');
			if (i != -1)
				tagName = parentNode.Key + parent.iocb.Substring(i);
			else
				tagName = parentNode.Key + "." + parent.iocb;
		}
		else
		{
			tagName = parentNode.Key + "." + parent.iocb;
		}

		Node node = new Node(parent.iocb);
		node.Tag = parent;
		node.Key = tagName;

		// structure or array type
		if (parent.iocav || parent.iocau)
		{
			// The array image is never swapped on expand or collapse; only the closed folder image
			// is.
			node.ImageIndex = node.SelectedImageIndex = parent.iocav ? ImageArray : ImageFolderClosed;

			if (IsVisible(parent) || !m_hideUnsupported)
			{
				if (filter)
					AddChildNodes(parent, node, filter, str);
				else
				{
					// add dummy
					Node dummy = new Node("dummy");
					dummy.Tag = m_dummySentinel;
					node.Nodes.Add(dummy);
				}
			}

			// A structure or array node is kept only if it has children; the unfiltered
			// placeholder counts, so it is always kept when unfiltered.
			if (node.GetNodeCount() > 0)
				parentNode.Nodes.Add(node);
		}
		// tag
		else
		{
			// Only leaf tags are matched against the pattern; containers survive a search only
			// through matching descendants.
			if (filter && !SearchHelper.MatchString(str, node.Key as string))
				return;

			bool supported = IsSupported(parent);
			if (supported || !m_hideUnsupported)
			{
				if (supported)
					node.ImageIndex = node.SelectedImageIndex = ImageTag;
				else
					node.ImageIndex = node.SelectedImageIndex = ImageUnsupported;

				parentNode.Nodes.Add(node);
			}
		}
	}

	private void AddChildNodes(iocajb vendorNode, Node parentNode, bool filter, string str)
	{
		List<iocajb> all = new List<iocajb>();
		// Fills the list with child tags using the controller's type table; the parent's iocav
		// flag is passed as single to choose the key format.
		vendorNode.ioca(0, all, m_controller.iocc);

		foreach (iocajb i in all)
			AddTagNode(i, parentNode, vendorNode.iocav, filter, str);
	}

	private void btOK_Click(object sender, EventArgs e)
	{
		if (m_addMode)
			AddSelectedTags(true);
		else
			DialogResult = DialogResult.OK;
	}

	private void AddSelectedTags(bool goNext)
	{
		TreeControl tree = tabSymbol.Selected ? treeSym : treeSearch;
		List<Node> selectedNodes = tree.SortedSelectedNodes;

		List<Pair<iocajb, string>> selectedTags = new List<Pair<iocajb, string>>();
		foreach (Node i in selectedNodes)
		{
			iocajb tag = i.Tag as iocajb;
			// Nodes without a tag (scopes, placeholders) and tags without iocbd are skipped; each
			// sent entry pairs the tag with its full node key.
			if (tag == null || !tag.iocbd) continue;

			selectedTags.Add(new Pair<iocajb, string>(tag, i.Key as string));
		}

		m_connection.iorg(selectedTags);

		// After a single add, the selection moves to the next sibling leaf, so repeated Add clicks
		// walk through the tags one by one.
		if (goNext && selectedNodes.Count == 1)
		{
			Node next = FindNextTag(selectedNodes[0]);
			if (next != null)
			{
				tree.ClearSelection();
				tree.SelectedNode = next;
			}
		}
	}

	private Node FindNextTag(Node node)
	{
		for (Node sibling = node.NextNode; sibling != null; sibling = sibling.NextNode)
		{
			// Expanding a structure sibling replaces its placeholder with real children, so its
			// child count is above zero and it is skipped as not a leaf.
			sibling.Expand();
			if (sibling.Parent != null && sibling.Nodes.Count == 0 && sibling.Tag is iocajb)
				return sibling;
		}

		return null;
	}

	private void btCancel_Click(object sender, EventArgs e)
	{
		if (m_addMode)
		{
			Hide();
			return;
		}

		DialogResult = DialogResult.Cancel;
	}

	private bool IsSupported(iocajb tag)
	{
		// Tags without iocbd and arrays and structures are never supported; leaves are then
		// checked by iocaw against the data type mode.
		if (!tag.iocbd || tag.iocav || tag.iocau)
			return false;

		switch (m_dataTypeMode)
		{
			case DataTypeMode.Analog:
				return !tag.iocaw;

			case DataTypeMode.Digital:
				return tag.iocaw;

			case DataTypeMode.Auto:
			default:
				return true;
		}
	}

	private bool IsVisible(iocajb tag)
	{
		// Tags with iocbc are hidden even when unsupported tags are shown.
		if (tag.iocbc)
			return false;		// hide

		if (!m_hideUnsupported)
			return true;		// not hidden

		switch (m_dataTypeMode)
		{
			case DataTypeMode.Analog:
				return tag.ioca(true, m_controller.iocc);

			case DataTypeMode.Digital:
				return tag.ioca(false, m_controller.iocc);

			case DataTypeMode.Auto:
				return tag.ioca(true, m_controller.iocc) || tag.ioca(false, m_controller.iocc);

			default:
				return true;
		}
	}

	/// <summary>
	/// Selects the tree node whose key equals the typed text, trying a direct key lookup first and
	/// then walking the dot-separated segments downward, expanding each step so placeholders load.
	/// </summary>
	private void tbSymbol_TextChanged(object sender, EventArgs e)
	{
		if (m_updating) return;
		string str = tbSymbol.Text;

		m_updating = true;
		Node foundNode = null;
		// The search tree is used when its tab is selected, although both trees are deselected.
		TreeControl tree = tabSearch.Selected ? treeSearch : treeSym;
		try
		{
			treeSym.DeselectAll();
			treeSearch.DeselectAll();

			if (str.Length == 0 || m_controller == null)
			{
				UpdateSelection(null, str, false);
				return;
			}

			// First go for an exact match
			Node n = tree.GetNodeFromKey(str);
			// A direct hit only works for nodes already built; otherwise the walk below expands
			// the nodes on the way down.
			if (n != null)
			{
				foundNode = n;
				UpdateSelection(foundNode.Tag, str, false);
				return;
			}

			// Otherwise walk the path element by element
			string[] items = str.Split('.');
			Node found = null;
			for (int i = 0; i < items.Length; i++)
			{
				string item = items[i];
				if (found != null)
					found.Expand();

				// first is blank, so must be the root
				if (string.IsNullOrEmpty(item) && found == null)
				{
					if (tree.Nodes.Count == 0)	// assert
						break;
					else
						found = tree.Nodes[0];
				}
				else
				{
					Node next = FindNode((found == null ? tree.Nodes : found.Nodes), item);
					if (next == null && item.EndsWith("]"))
					{
						// try again after removing the array indices (workaround)
						int index = item.LastIndexOf('[');
						if (index > 0)
						{
							item = item.Substring(0, index);
							next = FindNode((found == null ? tree.Nodes : found.Nodes), item);
							// Decrementing i revisits the same segment, brackets included, among
							// the children of the array node just found, so "arr[3]" is matched
							// after finding "arr".
							--i;
						}
					}
					found = next;

					if (found == null)
						break;
				}
			}

			// The walk may end on a node with a different key, for example a shorter prefix; it
			// counts only when the full key equals the text.
			if (found != null && found.Key != null && found.Key.ToString() == str)
			{
				foundNode = found;
				UpdateSelection(foundNode.Tag, str, false);
			}
		}
		finally
		{
			// This runs before m_updating is reset, so the AfterSelect raised here returns early
			// instead of writing back into tbSymbol.
			tree.SelectedNode = foundNode;
			m_updating = false;
		}
	}

	private Node FindNode(NodeCollection col, string name)
	{
		if (col != null)
		{
			foreach (Node i in col)
			{
				if (i.Text == name)
					return i;
			}
		}

		return null;
	}

	private void btSearch_Click(object sender, EventArgs e)
	{
		using (new WaitCursor())
		{
			treeSearch.Nodes.Clear();

			// The text is upper-cased and wrapped in asterisks before being matched against each
			// leaf node's key.
			string filterStr = "*" + tbSearch.Text.ToUpper() + "*";
			FillTree(treeSearch, true, filterStr);
		}
	}
	private void tree_DoubleClick(object sender, EventArgs e)
	{
		TreeControl tree = sender as TreeControl;
		if (btOK.Enabled && tree != null && tree.SelectedNode != null)
		{
			// Ignores double-clicks that do not land on the selected node, such as on empty space
			// beside it.
			if (tree.GetNodeAt(tree.PointToClient(Cursor.Position)) != tree.SelectedNode)
				return;

			if (m_addMode)
				AddSelectedTags(false);
			else
				DialogResult = DialogResult.OK;
		}
	}

	private void tree_AfterSelect(TreeControl tc, NodeEventArgs e)
	{
		if (m_updating)
			return;

		if (e.Node == null || e.Node.Tag == null)
		{
			UpdateSelection(null, tbSymbol.Text, true);
			return;
		}

		// do our trick here: expand/collapse needs to be done separately.
		// on selected always expand, as this will force data retrieval from the controller
		if (!e.Node.IsExpanded && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Text == "dummy")
		{
			// Selecting a node that still holds only its placeholder expands it, which loads its
			// children through tree_BeforeExpand.
			object sentinel = e.Node.Nodes[0].Tag;
			if (sentinel == m_loadingSentinel || sentinel == m_dummySentinel)
			{
				e.Node.Expand();
			}
		}

		UpdateSelection(e.Node.Tag, e.Node.Key as string, true);
	}

	private void tree_BeforeExpand(TreeControl tc, CancelNodeEventArgs e)
	{
		// expand a single node: do our trick
		if (e.Node.Tag is iocajb && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == m_dummySentinel)
		{
			// Runs only for a structure or array node whose sole child is the placeholder, so each
			// node loads its children once.
			e.Node.Nodes.Clear();
			AddChildNodes((iocajb)e.Node.Tag, e.Node, false, "");
		}

		if (e.Node.ImageIndex == ImageFolderClosed)
			e.Node.ImageIndex = e.Node.SelectedImageIndex = ImageFolderOpen;
	}

	private void tree_AfterCollapse(TreeControl tc, NodeEventArgs e)
	{
		if (e.Node.ImageIndex == ImageFolderOpen)
			e.Node.ImageIndex = e.Node.SelectedImageIndex = ImageFolderClosed;
	}

	/// <summary>
	/// Shows the tag's type and enables OK only for supported leaf tags; with changed true it
	/// writes name into tbSymbol under m_updating so TextChanged ignores it.
	/// </summary>
	private void UpdateSelection(object selected, string name, bool changed)
	{
		iocajb tag = selected as iocajb;
		m_selectedTag = tag;
		if (m_selectedTag == null)
		{
			tbDatatype.Text = "";
			btOK.Enabled = false;
			tbDatatype.BackColor = SystemColors.Control;
		}
		else if (tag.iocav || tag.iocau)
		{
			// Containers take their type name from the controller's type table first, then the
			// string rule, then the fallback table, then hex.
			ushort type = tag.iocay;
			string datatype;
			iocaja ct;
			if (m_controller.iocc.TryGetValue(type, out ct))
				datatype = ct.iocb;
			else if (tag.iocaz)
				datatype = tag.iocba == DefaultStringLength ? "STRING" : string.Format("STRING({0})", tag.iocba);
			else if (!s_dataTypeNames.TryGetValue(type, out datatype))
				datatype = string.Format("0x{0:X4}", type);

			// Arrays append their iocas dimensions; two dimensions of 4 and 3 give a suffix of
			// "[4,3]".
			if (tag.iocav)
			{
				datatype += "[" + tag.ioca(0);
				for (int i = 1; i < tag.iocas; i++)
					datatype += "," + tag.ioca(i);
				datatype += "]";
			}

			tbDatatype.Text = datatype;
			btOK.Enabled = false;
			tbDatatype.BackColor = SystemColors.Control;
		}
		else
		{
			string datatype;
			if (tag.iocaz)
			{
				datatype = tag.iocba == DefaultStringLength ? "STRING" : string.Format("STRING({0})", tag.iocba);
			}
			else
			{
				ushort type = tag.iocay;
				if (!s_dataTypeNames.TryGetValue(type, out datatype))
					datatype = string.Format("0x{0:X4}", type);
			}

			tbDatatype.Text = datatype;

			// Green means the tag fits the current data type mode; red also disables OK.
			Color c = IsSupported(tag) ? Color.Lime : Color.Red;
			tbDatatype.BackColor = c;
			btOK.Enabled = (c != Color.Red);
		}

		if (changed)
		{
			m_updating = true;
			tbSymbol.Text = name;
			m_updating = false;
		}
	}

	private void tbSearch_Enter(object sender, EventArgs e)
	{
		// While the search box has focus, Enter runs the search instead of pressing OK.
		AcceptButton = btSearch;
	}

	private void tbSearch_Leave(object sender, EventArgs e)
	{
		AcceptButton = btOK;
	}

	private void OnUpdateSymbolsFinished(string message)
	{
		// The callback may finish on another thread, so the call is re-posted to the UI thread
		// before controls are touched.
		if (InvokeRequired)
		{
			Invoke(new Action<string>(OnUpdateSymbolsFinished), message);
			return;
		}

		Cursor = Cursors.Default;
		btUpdateSymbols.Enabled = true;

		// An error message from the update is shown to the user; with no message, ioko(true) is
		// called on the address book manager.
		if (!string.IsNullOrEmpty(message))
			MessageBox.Show(this, message, btUpdateSymbols.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		else
			qualelia.Client.IoManager.LogixAddressBookManager.ioma.ioko(true);
	}

	private void btUpdateSymbols_Click(object sender, EventArgs e)
	{
		Cursor = Cursors.WaitCursor;
		btUpdateSymbols.Enabled = false;

		m_connection.iory(new UpdateSymbolsCallback(this));
	}

	/// <summary>
	/// Collects the last error reported during the symbol update and passes it to the browser when
	/// Finished is called.
	/// </summary>
	private class UpdateSymbolsCallback : MarshalByRefObject, IQualeliaCallback
	{
		private LogixXplorerSymbolBrowser m_browser;
		private string m_errorMessage;

		public UpdateSymbolsCallback(LogixXplorerSymbolBrowser progress)
		{
			this.m_browser = progress;
		}
		public void Finished()
		{
			if (m_browser != null)
				m_browser.OnUpdateSymbolsFinished(m_errorMessage);
			// Clearing the reference makes any later Finished call do nothing.
			m_browser = null;
		}
		public void Report(qualeliaMessageType type, string message, bool first)
		{
			// Only Error messages are kept; a later error overwrites an earlier one.
			if (type == qualeliaMessageType.Error)
				m_errorMessage = message;
		}
	}

	private void ckHideUnsupported_CheckedChanged(object sender, EventArgs e)
	{
		m_hideUnsupported = ckHideUnsupported.Checked;
		string name = TagName;

		// Both trees are rebuilt because visibility rules depend on m_hideUnsupported; the
		// blank-then-restore step below reselects the previous tag in the new tree.
		treeSym.Nodes.Clear();
		treeSearch.Nodes.Clear();
		
		FillSymbolTree();
		if (tabSearch.Selected)
			btSearch_Click(sender, e);

		// force refresh
		tbSymbol.Text = "";
		tbSymbol.Text = name;

		Profiler.WriteProfileBool("Logix", "HideUnsupported", m_hideUnsupported);
	}

	public void Reload()
	{
		// Unlike SetController, this reloads even when the controller is unchanged.
		treeSym.Nodes.Clear();
		treeSearch.Nodes.Clear();

		if (Visible)
			LoadSymbols();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer-generated layout: creates the controls, applies resources and wires both trees to
	/// the shared select, expand, collapse and double-click handlers.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(LogixXplorerSymbolBrowser));
		this.ckHideUnsupported = new CheckBox();
		this.btUpdateSymbols = new Button();
		this.tbDatatype = new TextBox();
		this.label4 = new Label();
		this.treeSearch = new TreeControl();
		this.imageList1 = new ImageList(this.components);
		this.btSearch = new Button();
		this.btOK = new Button();
		this.tbSearch = new TextBox();
		this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
		this.treeSym = new TreeControl();
		this.tabSymbol = new Crownwood.DotNetMagic.Controls.TabPage();
		this.tbSymbol = new TextBox();
		this.label2 = new Label();
		this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
		this.btCancel = new Button();
		this.tabSearch.SuspendLayout();
		this.tabSymbol.SuspendLayout();
		this.tabControl1.SuspendLayout();
		this.SuspendLayout();
		// 
		// ckHideUnsupported
		// 
		resources.ApplyResources(this.ckHideUnsupported, "ckHideUnsupported");
		this.ckHideUnsupported.Checked = true;
		this.ckHideUnsupported.CheckState = System.Windows.Forms.CheckState.Checked;
		this.ckHideUnsupported.Name = "ckHideUnsupported";
		this.ckHideUnsupported.UseVisualStyleBackColor = true;
		this.ckHideUnsupported.CheckedChanged += new EventHandler(this.ckHideUnsupported_CheckedChanged);
		// 
		// btUpdateSymbols
		// 
		resources.ApplyResources(this.btUpdateSymbols, "btUpdateSymbols");
		this.btUpdateSymbols.Name = "btUpdateSymbols";
		this.btUpdateSymbols.UseVisualStyleBackColor = true;
		this.btUpdateSymbols.Click += new EventHandler(this.btUpdateSymbols_Click);
		// 
		// tbDatatype
		// 
		resources.ApplyResources(this.tbDatatype, "tbDatatype");
		this.tbDatatype.Name = "tbDatatype";
		this.tbDatatype.ReadOnly = true;
		// 
		// label4
		// 
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		// 
		// treeSearch
		// 
		resources.ApplyResources(this.treeSearch, "treeSearch");
		this.treeSearch.ClickExpand = ClickExpandAction.Expand;
		this.treeSearch.FocusNode = null;
		this.treeSearch.HideLineNodes = null;
		this.treeSearch.HotBackColor = Color.Empty;
		this.treeSearch.HotForeColor = Color.Empty;
		this.treeSearch.HotTrack = false;
		this.treeSearch.ImageList = this.imageList1;
		this.treeSearch.LabelEdit = false;
		this.treeSearch.Name = "treeSearch";
		this.treeSearch.SelectedNode = null;
		this.treeSearch.SelectedNoFocusBackColor = SystemColors.Highlight;
		this.treeSearch.SelectMode = SelectMode.Single;
		this.treeSearch.SelectOnGotFocus = true;
		this.treeSearch.SelectSameLevel = true;
		this.treeSearch.AfterSelect += new NodeEventHandler(this.tree_AfterSelect);
		this.treeSearch.BeforeExpand += new CancelNodeEventHandler(this.tree_BeforeExpand);
		this.treeSearch.AfterCollapse += new NodeEventHandler(this.tree_AfterCollapse);
		this.treeSearch.DoubleClick += new EventHandler(this.tree_DoubleClick);
		// 
		// imageList1
		// 
		this.imageList1.ColorDepth = ColorDepth.Depth24Bit;
		resources.ApplyResources(this.imageList1, "imageList1");
		this.imageList1.TransparentColor = Color.Magenta;
		// 
		// btSearch
		// 
		resources.ApplyResources(this.btSearch, "btSearch");
		this.btSearch.Name = "btSearch";
		this.btSearch.Click += new EventHandler(this.btSearch_Click);
		// 
		// btOK
		// 
		resources.ApplyResources(this.btOK, "btOK");
		this.btOK.Name = "btOK";
		this.btOK.Click += new EventHandler(this.btOK_Click);
		// 
		// tbSearch
		// 
		this.tbSearch.AcceptsReturn = true;
		resources.ApplyResources(this.tbSearch, "tbSearch");
		this.tbSearch.Name = "tbSearch";
		this.tbSearch.Enter += new EventHandler(this.tbSearch_Enter);
		this.tbSearch.Leave += new EventHandler(this.tbSearch_Leave);
		// 
		// tabSearch
		// 
		this.tabSearch.Controls.Add(this.treeSearch);
		this.tabSearch.Controls.Add(this.btSearch);
		this.tabSearch.Controls.Add(this.tbSearch);
		this.tabSearch.InactiveBackColor = Color.Empty;
		this.tabSearch.InactiveTextBackColor = Color.Empty;
		this.tabSearch.InactiveTextColor = Color.Empty;
		resources.ApplyResources(this.tabSearch, "tabSearch");
		this.tabSearch.Name = "tabSearch";
		this.tabSearch.SelectBackColor = Color.Empty;
		this.tabSearch.Selected = false;
		this.tabSearch.SelectTextBackColor = Color.Empty;
		this.tabSearch.SelectTextColor = Color.Empty;
		// 
		// treeSym
		// 
		this.treeSym.ClickExpand = ClickExpandAction.Expand;
		resources.ApplyResources(this.treeSym, "treeSym");
		this.treeSym.FocusNode = null;
		this.treeSym.HideLineNodes = null;
		this.treeSym.HotBackColor = Color.Empty;
		this.treeSym.HotForeColor = Color.Empty;
		this.treeSym.HotTrack = false;
		this.treeSym.ImageList = this.imageList1;
		this.treeSym.LabelEdit = false;
		this.treeSym.Name = "treeSym";
		this.treeSym.SelectedNode = null;
		this.treeSym.SelectedNoFocusBackColor = SystemColors.Highlight;
		this.treeSym.SelectMode = SelectMode.Single;
		this.treeSym.SelectOnGotFocus = true;
		this.treeSym.SelectSameLevel = true;
		this.treeSym.AfterSelect += new NodeEventHandler(this.tree_AfterSelect);
		this.treeSym.BeforeExpand += new CancelNodeEventHandler(this.tree_BeforeExpand);
		this.treeSym.AfterCollapse += new NodeEventHandler(this.tree_AfterCollapse);
		this.treeSym.DoubleClick += new EventHandler(this.tree_DoubleClick);
		// 
		// tabSymbol
		// 
		this.tabSymbol.Controls.Add(this.treeSym);
		this.tabSymbol.InactiveBackColor = Color.Empty;
		this.tabSymbol.InactiveTextBackColor = Color.Empty;
		this.tabSymbol.InactiveTextColor = Color.Empty;
		resources.ApplyResources(this.tabSymbol, "tabSymbol");
		this.tabSymbol.Name = "tabSymbol";
		this.tabSymbol.SelectBackColor = Color.Empty;
		this.tabSymbol.SelectTextBackColor = Color.Empty;
		this.tabSymbol.SelectTextColor = Color.Empty;
		// 
		// tbSymbol
		// 
		resources.ApplyResources(this.tbSymbol, "tbSymbol");
		this.tbSymbol.Name = "tbSymbol";
		this.tbSymbol.TextChanged += new EventHandler(this.tbSymbol_TextChanged);
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// tabControl1
		// 
		resources.ApplyResources(this.tabControl1, "tabControl1");
		this.tabControl1.BoldSelectedPage = true;
		this.tabControl1.IDEPixelBorder = true;
		this.tabControl1.ImageList = this.imageList1;
		this.tabControl1.MediaPlayerDockSides = false;
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.OfficeDockSides = false;
		this.tabControl1.PositionTop = true;
		this.tabControl1.SelectedIndex = 0;
		this.tabControl1.ShowDropSelect = false;
		this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
		this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] { this.tabSymbol, this.tabSearch });
		this.tabControl1.TextInactiveColor = SystemColors.ControlText;
		this.tabControl1.TextTips = true;
		// 
		// btCancel
		// 
		resources.ApplyResources(this.btCancel, "btCancel");
		this.btCancel.DialogResult = DialogResult.Cancel;
		this.btCancel.Name = "btCancel";
		this.btCancel.Click += new EventHandler(this.btCancel_Click);
		// 
		// LogixXplorerSymbolBrowser
		// 
		this.AcceptButton = this.btOK;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = AutoScaleMode.Font;
		this.CancelButton = this.btCancel;
		this.Controls.Add(this.ckHideUnsupported);
		this.Controls.Add(this.btUpdateSymbols);
		this.Controls.Add(this.tbDatatype);
		this.Controls.Add(this.label4);
		this.Controls.Add(this.btOK);
		this.Controls.Add(this.tbSymbol);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.tabControl1);
		this.Controls.Add(this.btCancel);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "LogixXplorerSymbolBrowser";
		this.ShowInTaskbar = false;
		this.SizeGripStyle = SizeGripStyle.Hide;
		this.tabSearch.ResumeLayout(false);
		this.tabSearch.PerformLayout();
		this.tabSymbol.ResumeLayout(false);
		this.tabControl1.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

}
