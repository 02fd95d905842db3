/*
 * Lets the user pick symbols from a tree of configurations, resources, blocks and variables, or of
 * RFM blocks and variables when RfmMode is set, either by browsing or by wildcard search. Unloaded
 * branches get one child tagged with the shared dummyTag, and tree_BeforeExpand swaps it for real
 * content on first expansion. Typing in tbSymbol looks the symbol up and walks the tree to select
 * it, while selecting a node writes the symbol back; updatingSelection keeps these two paths from
 * re-triggering each other. In add mode OK hands every selected variable to the main form and the
 * dialog stays open; otherwise OK and Cancel set DialogResult.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Utility;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.Client.XPactAdb;
using qualelia.IoConfiguration;

internal partial class XPAdvSymbolBrowser : Form
{
	private iomtq mainForm;
	private bool addMode;
	/// <summary>
	/// Set while code itself changes tbSymbol or the tree selection, so tbSymbol_TextChanged and
	/// tree_AfterSelect return at once instead of calling each other in a loop.
	/// </summary>
	private bool updatingSelection;
	/// <summary>
	/// Mirrors ckIgnoreTypes; IsSelectable and GetImageIndex honour it only outside RFM mode.
	/// </summary>
	private bool ignoreTypes;
	private CXPAdvVar selectedVar;
	private DataTypeMode typeMode;
	private bool rfmMode;
	private Point commentPanelLocation;
	/// <summary>
	/// Vertical distance from the second comment row to the datatype row, taken from the designer
	/// layout; UpdateTextBoxes shifts rows by this amount.
	/// </summary>
	private int rowOffset;
	private int tabControlHeight;
	/// <summary>
	/// Marker tag for lazy-load children; a node whose only child carries this exact object has not
	/// been loaded yet. The check compares by reference, so any other tag never matches.
	/// </summary>
	private object dummyTag;

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.TextBox tbSymbol;
	private System.Windows.Forms.Label label2;
	private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
	private Crownwood.DotNetMagic.Controls.TabPage tabSymbol;
	private Crownwood.DotNetMagic.Controls.TreeControl treeSym;
	private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
	private Crownwood.DotNetMagic.Controls.TreeControl treeSearch;
	private System.Windows.Forms.Button btSearch;
	private System.Windows.Forms.TextBox tbSearch;
	private System.Windows.Forms.Button btCancel;
	private System.Windows.Forms.Button btOK;
	private System.Windows.Forms.Label lbDatatype;
	private System.Windows.Forms.TextBox tbDatatype;
	private System.Windows.Forms.CheckBox ckIgnoreTypes;
	private System.Windows.Forms.ImageList imageList2;
	private System.Windows.Forms.CheckBox ckUseComment;
	private System.Windows.Forms.TextBox tbComment;
	private System.Windows.Forms.Label lbComment;
	private System.Windows.Forms.CheckBox ckSearchComments;
	private System.Windows.Forms.Panel pnlComments;
	private System.Windows.Forms.Panel pnlFilter;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.ComboBox cbFilter;
	private System.Windows.Forms.TextBox tbComment2;
	private System.Windows.Forms.Label lbComment2;
	private System.Windows.Forms.CheckBox ckUpdateComments;

	public XPAdvSymbolBrowser(iomtq mainForm)
	{
		this.dummyTag = new object();
		InitializeComponent();
		this.mainForm = mainForm;

		treeSym.ImageList = XPactImageList.List;
		treeSearch.ImageList = XPactImageList.List;
		// The bitmap is cut into a strip of tab icons; tabSymbol uses index 1 and tabSearch index
		// 0.
		Bitmap bmp = iomf.dye("XPact.bmp");
		imageList2.Images.AddStrip(bmp);
		tabControl1.ImageList = imageList2;

		cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
		tabControl1.IDE2005PixelBorder = true;

		tabSymbol.ImageIndex = 1;
		tabSearch.ImageIndex = 0;
		tabSymbol.Selected = true;

		ckSearchComments.Checked = Profiler.ReadProfileBool("XPAdvConfig", "SearchComment", false);
		ckIgnoreTypes.Checked = Profiler.ReadProfileBool("XPAdvConfig", "IgnoreTypes", false);
		rfmMode = false;

		// Layout must be captured before UpdateTextBoxes moves any control, because every later
		// position is computed from these stored values.
		StoreTextControlDefaultLayout();
		UpdateTextBoxes();

		// Checkbox states are copied from the main form before the handlers are attached, so this
		// first assignment does not write the same values back.
		var comments = mainForm.ioma;
		ckUpdateComments.Checked = comments.ioca;
		ckUpdateComments.CheckedChanged += ckUpdateComments_CheckedChanged;
		ckUseComment.Checked = comments.iocb;
		ckUseComment.CheckedChanged += ckUseComment_CheckedChanged;
	}

	public bool AddMode
	{
		get => addMode;
		// Switches between picking one symbol (OK/Cancel, single selection) and adding many
		// (Add/Close, multiple selection).
		set
		{
			addMode = value;
			if(!addMode)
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

	public DataTypeMode TypeMode
	{
		get => typeMode;
		set
		{
			// Skipping an unchanged value keeps already loaded trees; a real change clears them
			// because type filtering decides which variables appear, and OnVisibleChanged rebuilds
			// an empty treeSym.
			if(typeMode == value)
				return;

			typeMode = value;

			treeSym.Nodes.Clear();
			treeSearch.Nodes.Clear();
		}
	}

	public bool RfmMode
	{
		get => rfmMode;
		set
		{
			if(rfmMode == value)
				return;

			// Switching modes changes the whole tree shape and the layout, so both trees are
			// cleared and the second comment row is shown or hidden.
			rfmMode = value;
			treeSym.Nodes.Clear();
			treeSearch.Nodes.Clear();

			UpdateTextBoxes();
		}
	}

	public string Symbol
	{
		get => tbSymbol.Text;
		set => tbSymbol.Text = value;
	}

	public CXPAdvVar SelectedVariable => selectedVar;

	public bool UseComment => ckUseComment.Checked;

	protected override void OnClosing(CancelEventArgs e)
	{
		// Checkbox states persist in the "XPAdvConfig" profile section.
		Profiler.WriteProfileBool("XPAdvConfig", "UseComment", ckUseComment.Checked);
		Profiler.WriteProfileBool("XPAdvConfig", "SearchComment", ckSearchComments.Checked);
		Profiler.WriteProfileBool("XPAdvConfig", "IgnoreTypes", ckIgnoreTypes.Checked);
		base.OnClosing(e);
	}

	protected override void OnVisibleChanged(EventArgs e)
	{
		base.OnVisibleChanged(e);
		if(Visible)
		{
			// treeSym is empty on first show or after TypeMode, RfmMode or the ignore-types box
			// cleared it.
			if(treeSym.Nodes.Count == 0)
				ReloadAddressBook();
			// The main form's comment flags are re-read on every show, since they may have changed
			// while this dialog was hidden.
			var comments = mainForm.ioma;
			ckUpdateComments.Checked = comments.ioca;
			ckUseComment.Checked = comments.iocb;
		}
	}

	private void StoreTextControlDefaultLayout()
	{
		commentPanelLocation = pnlComments.Location;
		rowOffset = tbDatatype.Top - tbComment2.Top;
		tabControlHeight = tabControl1.Height;
	}

	/// <summary>
	/// Example with tbComment2.Top 100 and rowOffset 25: RFM mode puts the datatype row at 125 and
	/// the tabs at 150 with their stored height; otherwise the datatype row moves up to 100 and the
	/// tabs start at 125 and grow by 25 to fill the freed row.
	/// </summary>
	private void UpdateTextBoxes()
	{
		if(rfmMode)
		{
			ckIgnoreTypes.Visible = false;
			lbComment2.Visible = true;
			tbComment2.Visible = true;
			lbDatatype.Top = lbComment2.Top + rowOffset;
			tbDatatype.Top = tbComment2.Top + rowOffset;
			tabControl1.Top = tbDatatype.Top + rowOffset;
			tabControl1.Height = tabControlHeight;
		}
		else
		{
			ckIgnoreTypes.Visible = true;
			lbComment2.Visible = false;
			tbComment2.Visible = false;
			lbDatatype.Top = lbComment2.Top;
			tbDatatype.Top = tbComment2.Top;
			tabControl1.Top = tbDatatype.Top + rowOffset;
			tabControl1.Height = tabControlHeight + rowOffset;
		}
	}

	private void ReloadAddressBook()
	{
		iomtt.ioma.iopz(false);

		string symbol = Symbol;
		FillFilterCombo();
		FillSymbolTree();
		// Clearing then restoring the text forces TextChanged even for an unchanged symbol, so it
		// is located again in the freshly built tree.
		tbSymbol.Text = "";
		tbSymbol.Text = symbol;
	}
	
	private void FillSymbolTree()
	{
		FillTree(treeSym, false, "", false);
	}

	/// <summary>
	/// Builds one node per configuration. In search mode the filter combo restricts which
	/// configurations or resources are visited, each visited resource or RFM set is loaded eagerly
	/// and empty branches are dropped; in browse mode unloaded branches get a lazy-load child
	/// instead.
	/// </summary>
	private void FillTree(TreeControl tree, bool search, string filter, bool includeComments)
	{
		tree.Nodes.Clear();
		// Only a search honours the filter combo; browsing always lists everything.
		var cbi = search ? cbFilter.SelectedItem as FilterItem : null;

		foreach(var cfg in iomtt.ioma.ioca.Configurations)
		{
			var cfgNode = new Node(cfg.Name, 1);
			cfgNode.Tag = cfg;

			if(rfmMode)
			{
				// RFM specific
				var rfm = cfg.RfmVars;
				// In RFM mode a configuration without RFM variables does not appear at all.
				if(rfm == null)
					continue;

				if(search)
				{
					if(cbi != null && cbi.Mode != FilterMode.All && cbi.Item != cfg)
						continue;

					rfm.Load();
				}

				if(!rfm.Loaded)
				{
					var dummy = new Node("dummy");
					dummy.Tag = this.dummyTag;
					cfgNode.Nodes.Add(dummy);
				}
				else
				{
					AddRfmVars(rfm, cfgNode, search, filter, includeComments);
				}
			}
			else
			{
				CXPAdvResource targetResource = null;
				// A Resource filter does not skip the configuration here; its other resources are
				// skipped below, and the check after the loop then drops the configuration if
				// nothing remained.
				if(cbi != null && cbi.Mode != FilterMode.All)
				{
					if(cbi.Mode == FilterMode.Configuration)
					{
						if(cbi.Item != cfg)
							continue;
					}
					else if(cbi.Mode == FilterMode.Resource)
					{
						targetResource = cbi.Item as CXPAdvResource;
					}
				}

				foreach(var res in cfg.Resources)
				{
					var resNode = new Node(res.Name, 22);
					resNode.Tag = res;

					if(search)
					{
						if(targetResource != null && targetResource != res)
							continue;

						res.Load();
					}

					if(!res.Loaded)
					{
						var dummy = new Node("dummy");
						dummy.Tag = this.dummyTag;
						resNode.Nodes.Add(dummy);
					}
					else
					{
						AddResource(res, resNode, search, filter, includeComments);
					}

					// Browsing keeps every resource node, even with no children; a search keeps
					// only those with matches.
					if(!search || resNode.Nodes.Count > 0)
						cfgNode.Nodes.Add(resNode);
				}
			}

			if(!search || cfgNode.Nodes.Count > 0)
				tree.Nodes.Add(cfgNode);
		}

		if(!rfmMode)
			tree.Expand();
	}

	/// <summary>
	/// Only nodes still holding the single lazy-load child are filled; after that, expansion does
	/// nothing here. The node's tag decides which loader runs.
	/// </summary>
	private void tree_BeforeExpand(TreeControl tree, CancelNodeEventArgs e)
	{
		if(e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == this.dummyTag)
		{
			var node = e.Node;
			node.Nodes.Clear();

			using(new WaitCursor())
			{
				// get resource, block, variable contents lazily
				var res = node.Tag as CXPAdvResource;
				if(res != null)
				{
					res.Load();
					AddResource(res, node, false, "", false);
					return;
				}

				var rfmRoot = node.Tag as CXPAdvConfig;
				if(rfmRoot != null)
				{
					rfmRoot.RfmVars.Load();
					AddRfmVars(rfmRoot.RfmVars, node, false, "", false);
					return;
				}

				// Array blocks sit in List<CXPAdvBlock> collections, so they also match
				// CXPAdvBlock; this test must come before the plain block test or their elements
				// would never be generated.
				var arrBlock = node.Tag as CXPAdvArrayBlock;
				if(arrBlock != null)
				{
					arrBlock.Load();
					AddArrayBlockElements(arrBlock, node, false, "", false);
					return;
				}

				var block = node.Tag as CXPAdvBlock;
				if(block != null)
				{
					block.Load();
					AddBlock(block, node, false, "", false);
					return;
				}

				// Array variables need no Load; their elements are built from index bounds.
				var arrVar = node.Tag as CXPAdvArrayVar;
				if(arrVar != null)
					AddArrayVarElements(arrVar, node);
			}
		}
	}

	private void AddResource(CXPAdvResource resource, Node parent, bool search, string filter, bool includeComments)
	{
		AddBlocks(resource.Blocks, parent, search, filter, includeComments);
	}

	/// <summary>
	/// Browsing gives every block a lazy-load child, so every block node is kept; searching keeps a
	/// block only if it produced matches. intLevelNode carries across iterations so consecutive
	/// siblings under the same bracket prefix reuse one level node.
	/// </summary>
	private void AddBlocks(List<CXPAdvBlock> blocks, Node parent, bool search, string filter, bool includeComments)
	{
		Node intLevelNode = null;

		foreach(var blk in blocks)
		{
			var node = new Node(blk.Name, blk.ImageIndex);
			node.Tag = blk;

			if(search)
			{
				blk.Load();
				AddBlock(blk, node, search, filter, includeComments);
			}
			else
			{
				// for lazy loading add dummy node, if structure is not finished
				var dummy = new Node("dummy");
				dummy.Tag = this.dummyTag;
				node.Nodes.Add(dummy);
			}

			if(node.Nodes.Count > 0)
			{
				if(blk.Dimension > 0)
				{
					// arrays are shown as nodes
					node.ImageIndex = node.SelectedImageIndex = 5;
					// A search drops the array's own node and lists the searched elements directly
					// under the parent; browsing adds the array node and generates elements on
					// expansion.
					if(search)
						AddArrayBlockElements(blk as CXPAdvArrayBlock, parent, search, filter, includeComments);
					else
						parent.Nodes.Add(node);
				}
				else
				{
					// find additional internal levels
					if(blk.Name.EndsWith("]"))
					{
						intLevelNode = FindLevelNode(blk.Name, parent, intLevelNode);

						if(intLevelNode != null)
							intLevelNode.Nodes.Add(node);
						else
							parent.Nodes.Add(node);
					}
					else
						parent.Nodes.Add(node);
				}
			}
		}
	}

	private void AddBlock(CXPAdvBlock block, Node parent, bool search, string filter, bool includeComments)
	{
		if(block.Blocks.Count > 0)
			AddBlocks(block.Blocks, parent, search, filter, includeComments);

		AddVariables(block.Variables, parent, search, filter, includeComments);
	}

	/// <summary>
	/// Enumerates every index tuple in row-major order; steps[i] is the product of the extents of
	/// all later dimensions. Example FirstIndex {1,0}, LastIndex {2,2}: extents 2 and 3, steps
	/// {3,1}, count 6; i = 4 gives 4/3 = 1 rest 1, so (1,1) plus the first indexes = (2,1). Needs
	/// Dimension of at least 1 for steps[0].
	/// </summary>
	private void AddArrayBlockElements(CXPAdvArrayBlock arrayBlock, Node parent, bool search, string filter, bool includeComments)
	{
		var steps = new int[arrayBlock.Dimension];
		for(int i = 0; i < steps.Length; i++)
		{
			int step = 1;
			for(int j = i + 1; j < steps.Length; j++)
				step *= arrayBlock.LastIndex[j] - arrayBlock.FirstIndex[j] + 1;
			steps[i] = step;
		}

		int count = steps[0] * (arrayBlock.LastIndex[0] - arrayBlock.FirstIndex[0] + 1);
		var blocks = new List<CXPAdvBlock>(count);
		var index = new int[arrayBlock.Dimension];

		for(int i = 0; i < count; i++)
		{
			int rest = i;
			for(int j = 0; j < index.Length; j++)
			{
				index[j] = rest / steps[j];
				rest -= index[j] * steps[j];
				index[j] += arrayBlock.FirstIndex[j];
			}

			blocks.Add(arrayBlock.CreateBlock(index));
		}
		AddBlocks(blocks, parent, search, filter, includeComments);
	}

	/// <summary>
	/// Same row-major enumeration as AddArrayBlockElements, but the elements are always listed
	/// unfiltered.
	/// </summary>
	private void AddArrayVarElements(CXPAdvArrayVar arrayVar, Node parent)
	{
		var steps = new int[arrayVar.Dimension];
		for(int i = 0; i < steps.Length; i++)
		{
			int step = 1;
			for(int j = i + 1; j < steps.Length; j++)
				step *= arrayVar.LastIndex[j] - arrayVar.FirstIndex[j] + 1;
			steps[i] = step;
		}

		int count = steps[0] * (arrayVar.LastIndex[0] - arrayVar.FirstIndex[0] + 1);
		var vars = new List<CXPAdvVar>(count);
		var index = new int[arrayVar.Dimension];

		for(int i = 0; i < count; i++)
		{
			int rest = i;
			for(int j = 0; j < index.Length; j++)
			{
				index[j] = rest / steps[j];
				rest -= index[j] * steps[j];
				index[j] += arrayVar.FirstIndex[j];
			}

			vars.Add(arrayVar.CreateVar(index));
		}

		AddVariables(vars, parent, false, "", false);
	}

	/// <summary>
	/// For a name like "A[1][2]" this makes sure a node exists for each prefix before a '[' ("A",
	/// then "A[1]" below it) and returns the deepest, under which the element goes. Returns null
	/// when the name has no '[', and the caller then adds to parent.
	/// </summary>
	private Node FindLevelNode(string name, Node parent, Node intLevelNode)
	{
		// Fast path: if the cached node's text equals the name up to its last '[' ("A[1]" for
		// "A[1][2]"), it is reused without walking the tree.
		if(intLevelNode != null)
		{
			int indexBrac = name.LastIndexOf('[');
			if(indexBrac < 0)
				return null;

			var parentName = name.Substring(0, indexBrac);
			if(intLevelNode.Text == parentName)
				return intLevelNode;
		}

		intLevelNode = null;
		int pos = 0;
		int index = name.IndexOf('[', pos);
		while(index >= 0)
		{
			pos = index + 1;
			var text = name.Substring(0, index);

			// avoid self reference
			if(text == parent.Text)
			{
				intLevelNode = parent;
			}
			else
			{
				intLevelNode = FindNode(text, parent.Nodes);
				if(intLevelNode == null)
				{
					// not found: add new node
					intLevelNode = new Node(text, 5);
					parent.Nodes.Add(intLevelNode);
				}
				parent = intLevelNode;
			}
			index = name.IndexOf('[', pos);
		}

		return intLevelNode;
	}

	/// <summary>
	/// Linear search of direct children only; the first exact text match wins.
	/// </summary>
	private Node FindNode(string text, NodeCollection nodes)
	{
		foreach(Node node in nodes)
		{
			if(node.Text == text)
				return node;
		}

		return null;
	}

	/// <summary>
	/// Variables of an incompatible type are left out in both browse and search. A search matches
	/// the full symbol name, or with includeComments also the description and, in RFM mode, the
	/// second description; &amp;&amp; binds tighter than ||.
	/// </summary>
	private void AddVariables<T>(List<T> variables, Node parent, bool search, string filter, bool includeComments) where T : CXPAdvVar
	{
		Node intLevelNode = null;

		foreach(var item in variables)
		{
			var varObj = (CXPAdvVar)item;
			var fullName = varObj.GetFullSymbolName();

			if(!this.IsSelectable(varObj))
				continue;

			if(!search || SearchHelper.MatchString(filter, fullName) ||
				includeComments && (SearchHelper.MatchString(filter, varObj.Description) ||
				RfmMode && SearchHelper.MatchString(filter, ((CXPAdvRfmVar)varObj).Description2)))
			{
				// arrays as nodes
				if(varObj.Dimension > 0)
				{
					// The array node also becomes intLevelNode, so a following variable named
					// "A[3]" reuses node "A" through the FindLevelNode fast path.
					intLevelNode = new Node(varObj.Name, 5);
					intLevelNode.Tag = varObj;

					// for lazy loading add dummy node
					var dummy = new Node("dummy");
					dummy.Tag = this.dummyTag;
					intLevelNode.Nodes.Add(dummy);
					parent.Nodes.Add(intLevelNode);
				}
				else
				{
					var imageIndex = this.GetImageIndex(varObj.Datatype, varObj.IsDigital);

					var node = new Node(varObj.Name, imageIndex);
					node.Tag = varObj;

					// find additional internal levels
					if(varObj.Name.EndsWith("]"))
					{
						intLevelNode = FindLevelNode(varObj.Name, parent, intLevelNode);

						if(intLevelNode != null)
							intLevelNode.Nodes.Add(node);
						else
							parent.Nodes.Add(node);
					}
					else
						parent.Nodes.Add(node);
				}
			}
		}
	}

	/// <summary>
	/// RFM variables have just two levels, block nodes with icon 3 holding their variables; a
	/// search drops blocks without matches.
	/// </summary>
	private void AddRfmVars(CXPAdvRfmVars rfmVars, Node parent, bool search, string filter, bool includeComments)
	{
		foreach(var blk in rfmVars.Blocks)
		{
			var node = new Node(blk.Name, 3);
			node.Tag = blk;
			AddVariables(blk.Variables, node, search, filter, includeComments);

			if(!search || node.Nodes.Count > 0)
				parent.Nodes.Add(node);
		}
	}

	private void btOK_Click(object sender, EventArgs e)
	{
		// add selected symbols
		if(addMode)
		{
			// Only the tab in view supplies the selection; nodes that are not variables, such as
			// configurations, blocks or level nodes, are ignored.
			var tree = tabSymbol.Selected ? treeSym : treeSearch;
			var list = new List<CXPAdvVar>();
			foreach(Node node in tree.SortedSelectedNodes)
			{
				var variable = node.Tag as CXPAdvVar;
				if(variable != null)
					list.Add(variable);
			}

			list.Sort(new SymbolObjectNumericComparer());
			foreach(var variable in list)
			{
				// Variables go to the main form in sorted order; the first refusal stops the loop
				// and the rest are not added.
				if(!mainForm.CheckSelection(variable, variable.IsDigital, UseComment))
					return;
			}
		}
		else // select symbol and close dialog
			DialogResult = DialogResult.OK;
	}

	private void btCancel_Click(object sender, EventArgs e)
	{
		// In add mode the dialog is only hidden, so its loaded trees are kept for the next show.
		if(addMode)
			Hide();
		else
			DialogResult = DialogResult.Cancel;
	}

	private bool IsSelectable(CXPAdvVar variable)
	{
		// Reads as (!rfmMode && ignoreTypes) || None: ignoring types never applies in RFM mode;
		// otherwise the variable's digital flag must match the requested mode.
		if(!rfmMode && ignoreTypes || typeMode == DataTypeMode.None)
			return true;

		return (typeMode == DataTypeMode.Digital) == variable.IsDigital;
	}

	private void tbSymbol_TextChanged(object sender, EventArgs e)
	{
		if(updatingSelection)
			return;

		string symbol = tbSymbol.Text;
		updatingSelection = true;
		Node found = null;

		try
		{
			// select the found symbol
			tabSymbol.Selected = true;
			treeSym.DeselectAll();
			treeSearch.DeselectAll();

			if(symbol.Length == 0)
			{
				ShowVariable(null, symbol, false);
				return;
			}
			CXPAdvConfig configFound = null;
			CXPAdvResource resourceFound = null;
			CXPAdvBlock blockFound = null;
			CXPAdvVar varFound = null;
			CXPAdvRfmBlock rfmBlockFound = null;
			CXPAdvRfmVar rfmVarFound = null;

			if(rfmMode)
			{
				iomtt.ioma.ioca(symbol, ref configFound, ref rfmBlockFound, ref rfmVarFound);
				ShowVariable(rfmVarFound, symbol, false);
			}
			else
			{
				iomtt.ioma.ioca(symbol, ref configFound, ref resourceFound, ref blockFound, ref varFound);
				ShowVariable(varFound, symbol, false);
			}

			if(configFound == null)
				return;

			// find and select the node
			using(new WaitCursor())
			{
				var nodes = treeSym.Nodes;

				var parts = symbol.Split('.');
				// Example "Cfg.Res.A[1][2]": "A[1][2]" is not found among block children, so
				// trailing brackets are stripped until "A" is found; i-- makes the full part run
				// again among A's children, where "A[1]" is found, and once more where "A[1][2]"
				// itself is found.
				for(int i = 0; i < parts.Length; i++)
				{
					var part = parts[i];

					// try to find complete name
					var newParent = FindNode(part, nodes);
					while(newParent == null)
					{
						if(part.EndsWith("]"))
						{
							int bracketIndex = part.LastIndexOf('[');

							if(bracketIndex < 0)
								return;

							part = part.Remove(bracketIndex);
							newParent = FindNode(part, nodes);

							if(newParent != null)
								i--;// subvariables found: single part
						}
						else
							return;
					}
					found = newParent;

					// Expanding fires tree_BeforeExpand, which loads the children the next part is
					// searched in.
					newParent.Expand();
					nodes = newParent.Nodes;
				}
			}
		}
		finally
		{
			// make sure that the found node is selected
			treeSym.SelectedNode = found;
			updatingSelection = false;
		}
	}

	private void btSearch_Click(object sender, EventArgs e)
	{
		// search symbols
		using(new WaitCursor())
		{
			treeSearch.Nodes.Clear();
			// Upper-cased text wrapped in '*' for a substring match, e.g. "temp" becomes "*TEMP*".
			string filter = "*" + tbSearch.Text.ToUpper() + "*";
			bool ic = ckSearchComments.Visible && ckSearchComments.Checked;
			FillTree(treeSearch, true, filter, ic);
		}
	}

	private void tree_DoubleClick(object sender, EventArgs e)
	{
		var tree = sender as TreeControl;

		// btOK.Enabled is only true while a usable variable is shown, so double-clicking other
		// nodes does nothing.
		if(this.btOK.Enabled && tree != null && tree.SelectedNode != null)
		{
			// TreeControl.DoubleClick also fires if the node is not hit 
			// -> filter this out
			if(tree.GetNodeAt(tree.PointToClient(Cursor.Position)) != tree.SelectedNode)
				return;

			btOK_Click(sender, e);
		}
	}

	private void tree_AfterSelect(TreeControl tree, NodeEventArgs e)
	{
		if(updatingSelection)
			return;

		// Untagged nodes, such as bracket level nodes, clear the display but keep the typed
		// symbol; configuration, resource and block nodes leave the display unchanged.
		if(e.Node == null || e.Node.Tag == null)
		{
			ShowVariable(null, tbSymbol.Text, true);
			return;
		}

		var variable = e.Node.Tag as CXPAdvVar;
		if(variable == null)
			return;

		ShowVariable(variable, variable.GetFullSymbolName(), true);
	}

	/// <summary>
	/// GetImageIndex drives both the colour and OK: 7 lime for a matching type, 6 yellow when only
	/// the ignore-types option lets it through, 8 red with OK disabled.
	/// </summary>
	private void ShowVariable(CXPAdvVar variable, string symbol, bool updateTextBox)
	{
		selectedVar = variable;
		if(selectedVar != null)
		{
			tbDatatype.Text = variable.Datatype;
			var index = GetImageIndex(variable.Datatype, variable.IsDigital);
			switch(index)
			{
				case 6:
					tbDatatype.BackColor = Color.Yellow;
					break;
				case 7:
					tbDatatype.BackColor = Color.Lime;
					break;
				default:
					tbDatatype.BackColor = Color.Red;
					break;
			}

			tbComment.Text = variable.Description;
			tbComment2.Text = variable is CXPAdvRfmVar ? ((CXPAdvRfmVar)variable).Description2 : "";
			btOK.Enabled = (index != 8);
		}
		else
		{
			tbDatatype.Text = "";
			btOK.Enabled = false;
			tbDatatype.BackColor = SystemColors.Control;
			tbComment.Text = "";
			tbComment2.Text = "";
		}

		if(updateTextBox)
		{
			// Guarded write, so tbSymbol_TextChanged does not look the symbol up again.
			updatingSelection = true;
			tbSymbol.Text = symbol;
			updatingSelection = false;
		}
	}

	/// <summary>
	/// Unknown or unsupported types give 8 first; then a matching type gives 7; a mismatch gives 6
	/// only when types are ignored outside RFM mode, else 8.
	/// </summary>
	private int GetImageIndex(string datatype, bool digital)
	{
		CXPactDataType dt = CXPactDataType.GetDatatype(datatype);
		if(dt == null)
			return 8;

		if(!dt.Supported)
			return 8;

		if(typeMode == DataTypeMode.None || digital == (typeMode == DataTypeMode.Digital))
			return 7;

		if(ignoreTypes && !rfmMode)
			return 6;

		return 8;
	}

	private void ckIgnoreTypes_CheckedChanged(object sender, EventArgs e)
	{
		ignoreTypes = ckIgnoreTypes.Checked;
		// Ignoring types has no effect in RFM mode, so only the flag is stored.
		if(rfmMode) // RFM
			return;

		treeSym.Nodes.Clear();
		treeSearch.Nodes.Clear();

		// A hidden dialog is rebuilt by OnVisibleChanged instead; the symbol is then looked up
		// again to refresh colour and OK state.
		if(this.Visible)
			FillSymbolTree();

		tbSymbol_TextChanged(sender, e);
	}

	private void tbSearch_Enter(object sender, EventArgs e)
	{
		// Enter in the search box runs the search instead of OK.
		AcceptButton = btSearch;
	}

	private void tbSearch_Leave(object sender, EventArgs e)
	{
		AcceptButton = btOK;
	}

	private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl tabControl, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
	{
		if(newPage != this.tabSymbol)
			return;

		// fill symbol tree if needed
		tbSymbol_TextChanged(this, EventArgs.Empty);
	}

	/// <summary>
	/// Rebuilds the list: "All" first, then each configuration (in RFM mode only those with RFM
	/// variables), each followed by its resources outside RFM mode. The items are new objects, so
	/// the old choice is restored by display text, falling back to "All".
	/// </summary>
	private void FillFilterCombo()
	{
		var oldItem = cbFilter.SelectedItem as FilterItem;
		cbFilter.SuspendLayout();

		cbFilter.Items.Clear();
		cbFilter.Items.Add(new FilterItem(iomf.ioma("FilterAll"), FilterMode.All, null));

		foreach(var cfg in iomtt.ioma.ioca.Configurations)
		{
			if(rfmMode)
			{
				if(cfg.RfmVars != null)
					cbFilter.Items.Add(new FilterItem(cfg.GetFullSymbolName(), FilterMode.Configuration, cfg));
			}
			else
			{
				cbFilter.Items.Add(new FilterItem(cfg.GetFullSymbolName(), FilterMode.Configuration, cfg));
				foreach(var res in cfg.Resources)
					cbFilter.Items.Add(new FilterItem(res.GetFullSymbolName(), FilterMode.Resource, res));
			}
		}

		cbFilter.ResumeLayout();

		if(oldItem != null)
		{
			foreach(FilterItem item in cbFilter.Items)
			{
				if(item.Text == oldItem.Text)
				{
					cbFilter.SelectedItem = item;
					break;
				}
			}
		}
		if(cbFilter.SelectedItem == null)
			cbFilter.SelectedIndex = 0;
	}

	/// <summary>
	/// Owner-drawn entries: the item's icon from the shared image list, then its text shifted right
	/// by the icon width.
	/// </summary>
	private void cbFilter_DrawItem(object sender, DrawItemEventArgs e)
	{
		e.DrawBackground();
		e.DrawFocusRectangle();

		if(e.Index >= 0 && e.Index < cbFilter.Items.Count)
		{
			var item = (FilterItem)cbFilter.Items[e.Index];
			var imageList = XPactImageList.List;
			imageList.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, item.ImageIndex);
            using(var brush = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(item.Text, e.Font, brush, e.Bounds.X + 1 + imageList.ImageSize.Width, e.Bounds.Y);
		}
	}

	private void ckUpdateComments_CheckedChanged(object sender, EventArgs e)
	{
		// Writes through to the main form's state, which OnVisibleChanged reads back on each show.
		mainForm.ioma.ioca = this.ckUpdateComments.Checked;
	}

	private void ckUseComment_CheckedChanged(object sender, EventArgs e)
	{
		mainForm.ioma.iocb = this.ckUseComment.Checked;
	}

	protected override void Dispose(bool disposing)
	{
		if(disposing && components != null)
			components.Dispose();
		base.Dispose(disposing);
	}

	/// <summary>
	/// The designer selects the search tab here, but the constructor then selects the symbol tab.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XPAdvSymbolBrowser));
		this.tbSymbol = new System.Windows.Forms.TextBox();
		this.label2 = new System.Windows.Forms.Label();
		this.imageList2 = new System.Windows.Forms.ImageList(this.components);
		this.tabSymbol = new Crownwood.DotNetMagic.Controls.TabPage();
		this.treeSym = new Crownwood.DotNetMagic.Controls.TreeControl();
		this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
		this.pnlFilter = new System.Windows.Forms.Panel();
		this.label1 = new System.Windows.Forms.Label();
		this.cbFilter = new System.Windows.Forms.ComboBox();
		this.pnlComments = new System.Windows.Forms.Panel();
		this.ckSearchComments = new System.Windows.Forms.CheckBox();
		this.treeSearch = new Crownwood.DotNetMagic.Controls.TreeControl();
		this.btSearch = new System.Windows.Forms.Button();
		this.tbSearch = new System.Windows.Forms.TextBox();
		this.btCancel = new System.Windows.Forms.Button();
		this.btOK = new System.Windows.Forms.Button();
		this.lbDatatype = new System.Windows.Forms.Label();
		this.tbDatatype = new System.Windows.Forms.TextBox();
		this.ckIgnoreTypes = new System.Windows.Forms.CheckBox();
		this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
		this.ckUseComment = new System.Windows.Forms.CheckBox();
		this.tbComment = new System.Windows.Forms.TextBox();
		this.lbComment = new System.Windows.Forms.Label();
		this.tbComment2 = new System.Windows.Forms.TextBox();
		this.lbComment2 = new System.Windows.Forms.Label();
		this.ckUpdateComments = new System.Windows.Forms.CheckBox();
		this.tabSymbol.SuspendLayout();
		this.tabSearch.SuspendLayout();
		this.pnlFilter.SuspendLayout();
		this.pnlComments.SuspendLayout();
		this.tabControl1.SuspendLayout();
		this.SuspendLayout();
		// 
		// tbSymbol
		// 
		resources.ApplyResources(this.tbSymbol, "tbSymbol");
		this.tbSymbol.Name = "tbSymbol";
		this.tbSymbol.TextChanged += new System.EventHandler(this.tbSymbol_TextChanged);
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// imageList2
		// 
		this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
		resources.ApplyResources(this.imageList2, "imageList2");
		this.imageList2.TransparentColor = System.Drawing.Color.Magenta;
		// 
		// tabSymbol
		// 
		this.tabSymbol.Controls.Add(this.treeSym);
		this.tabSymbol.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabSymbol.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabSymbol.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabSymbol, "tabSymbol");
		this.tabSymbol.Name = "tabSymbol";
		this.tabSymbol.SelectBackColor = System.Drawing.Color.Empty;
		this.tabSymbol.Selected = false;
		this.tabSymbol.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabSymbol.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// treeSym
		// 
		this.treeSym.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
		resources.ApplyResources(this.treeSym, "treeSym");
		this.treeSym.FocusNode = null;
		this.treeSym.HideLineNodes = null;
		this.treeSym.HotBackColor = System.Drawing.Color.Empty;
		this.treeSym.HotForeColor = System.Drawing.Color.Empty;
		this.treeSym.HotTrack = false;
		this.treeSym.LabelEdit = false;
		this.treeSym.Name = "treeSym";
		this.treeSym.SelectedNode = null;
		this.treeSym.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
		this.treeSym.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
		this.treeSym.SelectOnGotFocus = true;
		this.treeSym.SelectSameLevel = true;
		this.treeSym.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
		this.treeSym.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.tree_BeforeExpand);
		this.treeSym.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
		// 
		// tabSearch
		// 
		this.tabSearch.Controls.Add(this.pnlFilter);
		this.tabSearch.Controls.Add(this.pnlComments);
		this.tabSearch.Controls.Add(this.treeSearch);
		this.tabSearch.Controls.Add(this.btSearch);
		this.tabSearch.Controls.Add(this.tbSearch);
		this.tabSearch.InactiveBackColor = System.Drawing.Color.Empty;
		this.tabSearch.InactiveTextBackColor = System.Drawing.Color.Empty;
		this.tabSearch.InactiveTextColor = System.Drawing.Color.Empty;
		resources.ApplyResources(this.tabSearch, "tabSearch");
		this.tabSearch.Name = "tabSearch";
		this.tabSearch.SelectBackColor = System.Drawing.Color.Empty;
		this.tabSearch.SelectTextBackColor = System.Drawing.Color.Empty;
		this.tabSearch.SelectTextColor = System.Drawing.Color.Empty;
		// 
		// pnlFilter
		// 
		this.pnlFilter.Controls.Add(this.label1);
		this.pnlFilter.Controls.Add(this.cbFilter);
		resources.ApplyResources(this.pnlFilter, "pnlFilter");
		this.pnlFilter.Name = "pnlFilter";
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// cbFilter
		// 
		this.cbFilter.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
		this.cbFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbFilter.FormattingEnabled = true;
		resources.ApplyResources(this.cbFilter, "cbFilter");
		this.cbFilter.Name = "cbFilter";
		this.cbFilter.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbFilter_DrawItem);
		// 
		// pnlComments
		// 
		this.pnlComments.Controls.Add(this.ckSearchComments);
		resources.ApplyResources(this.pnlComments, "pnlComments");
		this.pnlComments.Name = "pnlComments";
		// 
		// ckSearchComments
		// 
		resources.ApplyResources(this.ckSearchComments, "ckSearchComments");
		this.ckSearchComments.Name = "ckSearchComments";
		// 
		// treeSearch
		// 
		resources.ApplyResources(this.treeSearch, "treeSearch");
		this.treeSearch.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
		this.treeSearch.FocusNode = null;
		this.treeSearch.HideLineNodes = null;
		this.treeSearch.HotBackColor = System.Drawing.Color.Empty;
		this.treeSearch.HotForeColor = System.Drawing.Color.Empty;
		this.treeSearch.HotTrack = false;
		this.treeSearch.LabelEdit = false;
		this.treeSearch.Name = "treeSearch";
		this.treeSearch.SelectedNode = null;
		this.treeSearch.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
		this.treeSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
		this.treeSearch.SelectOnGotFocus = true;
		this.treeSearch.SelectSameLevel = true;
		this.treeSearch.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
		this.treeSearch.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.tree_BeforeExpand);
		this.treeSearch.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
		// 
		// btSearch
		// 
		resources.ApplyResources(this.btSearch, "btSearch");
		this.btSearch.Name = "btSearch";
		this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
		// 
		// tbSearch
		// 
		this.tbSearch.AcceptsReturn = true;
		resources.ApplyResources(this.tbSearch, "tbSearch");
		this.tbSearch.Name = "tbSearch";
		this.tbSearch.Enter += new System.EventHandler(this.tbSearch_Enter);
		this.tbSearch.Leave += new System.EventHandler(this.tbSearch_Leave);
		// 
		// btCancel
		// 
		resources.ApplyResources(this.btCancel, "btCancel");
		this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btCancel.Name = "btCancel";
		this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
		// 
		// btOK
		// 
		resources.ApplyResources(this.btOK, "btOK");
		this.btOK.Name = "btOK";
		this.btOK.Click += new System.EventHandler(this.btOK_Click);
		// 
		// lbDatatype
		// 
		resources.ApplyResources(this.lbDatatype, "lbDatatype");
		this.lbDatatype.Name = "lbDatatype";
		// 
		// tbDatatype
		// 
		resources.ApplyResources(this.tbDatatype, "tbDatatype");
		this.tbDatatype.Name = "tbDatatype";
		this.tbDatatype.ReadOnly = true;
		// 
		// ckIgnoreTypes
		// 
		resources.ApplyResources(this.ckIgnoreTypes, "ckIgnoreTypes");
		this.ckIgnoreTypes.Name = "ckIgnoreTypes";
		this.ckIgnoreTypes.CheckedChanged += new System.EventHandler(this.ckIgnoreTypes_CheckedChanged);
		// 
		// tabControl1
		// 
		resources.ApplyResources(this.tabControl1, "tabControl1");
		this.tabControl1.BoldSelectedPage = true;
		this.tabControl1.IDEPixelBorder = true;
		this.tabControl1.MediaPlayerDockSides = false;
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.OfficeDockSides = false;
		this.tabControl1.PositionTop = true;
		this.tabControl1.SelectedIndex = 1;
		this.tabControl1.ShowDropSelect = false;
		this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
		this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
			this.tabSymbol,
			this.tabSearch});
		this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
		this.tabControl1.TextTips = true;
		this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
		// 
		// ckUseComment
		// 
		resources.ApplyResources(this.ckUseComment, "ckUseComment");
		this.ckUseComment.Name = "ckUseComment";
		// 
		// tbComment
		// 
		resources.ApplyResources(this.tbComment, "tbComment");
		this.tbComment.Name = "tbComment";
		this.tbComment.ReadOnly = true;
		// 
		// lbComment
		// 
		resources.ApplyResources(this.lbComment, "lbComment");
		this.lbComment.Name = "lbComment";
		// 
		// tbComment2
		// 
		resources.ApplyResources(this.tbComment2, "tbComment2");
		this.tbComment2.Name = "tbComment2";
		this.tbComment2.ReadOnly = true;
		// 
		// lbComment2
		// 
		resources.ApplyResources(this.lbComment2, "lbComment2");
		this.lbComment2.Name = "lbComment2";
		// 
		// ckUpdateComments
		// 
		resources.ApplyResources(this.ckUpdateComments, "ckUpdateComments");
		this.ckUpdateComments.Name = "ckUpdateComments";
		this.ckUpdateComments.UseVisualStyleBackColor = true;
		// 
		// XPAdvSymbolBrowser
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.ckUpdateComments);
		this.Controls.Add(this.tbComment2);
		this.Controls.Add(this.lbComment2);
		this.Controls.Add(this.tbComment);
		this.Controls.Add(this.lbComment);
		this.Controls.Add(this.ckUseComment);
		this.Controls.Add(this.ckIgnoreTypes);
		this.Controls.Add(this.lbDatatype);
		this.Controls.Add(this.tbDatatype);
		this.Controls.Add(this.tbSymbol);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.tabControl1);
		this.Controls.Add(this.btCancel);
		this.Controls.Add(this.btOK);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "XPAdvSymbolBrowser";
		this.ShowInTaskbar = false;
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		this.tabSymbol.ResumeLayout(false);
		this.tabSearch.ResumeLayout(false);
		this.tabSearch.PerformLayout();
		this.pnlFilter.ResumeLayout(false);
		this.pnlFilter.PerformLayout();
		this.pnlComments.ResumeLayout(false);
		this.pnlComments.PerformLayout();
		this.tabControl1.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	/// <summary>
	/// One filter combo entry. Item holds the configuration or resource, or null for "All", and
	/// FillTree compares it by reference; ImageIndex matches the tree icons used for configurations
	/// (1) and resources (22).
	/// </summary>
	class FilterItem
	{
		public FilterItem(string text, FilterMode mode, object item)
		{
			Text = text;
			this.Mode = mode;
			this.Item = item;

			switch(this.Mode)
			{
				case FilterMode.All:
					ImageIndex = 21;
					break;
				case FilterMode.Configuration:
					ImageIndex = 1;
					break;
				case FilterMode.Resource:
					ImageIndex = 22;
					break;
			}

		}

		public string Text;
		public FilterMode Mode;
		public object Item;
		public int ImageIndex;
	}

	/// <summary>
	/// How far a filter item restricts a search: no restriction, one configuration, or one
	/// resource.
	/// </summary>
	enum FilterMode
	{
		All,
		Configuration,
		Resource,
	};
}
