/*
 * Runs a dialog that shows a TwinCAT symbol table as two lazily filled trees: a full browse tree
 * and a search-result tree. The user picks a variable either from a tree or by typing its dotted
 * name, and sees its type, address and comment. The choice is returned through DialogResult and
 * SelectedSymbol, or, in Backup mode, each selection is handed to the owner with AddSymbols while
 * the dialog stays open. Tree nodes start with a placeholder child, and OnExpand swaps that
 * placeholder for real children built by FillNode or FillArrayMultidim. The searching flag stops
 * tbSymbol text changes and tree selection from triggering each other.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.Linq;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;

using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Controls;
using qualelia.Utility;
using qualelia;
using qualelia.Client.IoManager;

namespace qualelia.Controls
{
	/// <summary>
	/// Dialog for browsing and selecting TwinCAT symbols.
	/// </summary>
	internal class TwinCATSymbolBrowser : System.Windows.Forms.Form
	{
		// image numbers
		static internal readonly int il_symlinking = 0;
		/// <summary>
		/// Indices into imageList1, which the constructor fills by cutting one bitmap strip into
		/// images. OnExpand and OnCollapse swap nodes between il_symlinking and il_symlink.
		/// </summary>
		static internal readonly int il_symlink = 1;
		static internal readonly int il_symobjselected = 3;
		static internal readonly int il_symobjunselected = 4;
		static internal readonly int il_symobjlinked = 5;
		static internal readonly int il_arrayfolder = 7;
		static internal readonly int il_global = 8;
		static internal readonly int il_struct = 9;
		static internal readonly int il_var = 10;
		static internal readonly int il_var_linked = 11;
		#region CTreeNodeArrayValue

		/// <summary>
		/// Tag of element nodes under an array variable. It keeps the array variable and one index
		/// per dimension, and builds the element symbol only when GetSymbol is called.
		/// </summary>
		private class CTreeNodeArrayValue
		{
			public TwinCATVariableSymbol Array;
			public int[] Values;
			public CTreeNodeArrayValue(TwinCATVariableSymbol array, int val)
			{
				Array = array;
				Values = new int[] { val };
			}
			/// <summary>
			/// The indices are copied because the FillArrayMultidim callers reuse and overwrite one
			/// vals array for every node they create.
			/// </summary>
			public CTreeNodeArrayValue(TwinCATVariableSymbol array, int[] vals)
			{
				Array = array;
				Values = new int[vals.Length];
				vals.CopyTo(Values, 0);
			}

			/// <summary>
			/// Multi-dimensional arrays get a new element symbol at Values, one-dimensional arrays
			/// get one at Values[0], and any other symbol is returned unchanged.
			/// </summary>
			public TwinCATVariableSymbol GetSymbol()
			{
				TwinCATVariableMultiArraySymbol array = Array as TwinCATVariableMultiArraySymbol;
				if (array != null)
				{
					TwinCATVariableMultiArraySymbol sym = new TwinCATVariableMultiArraySymbol(array, array.GetParentObject(), Values);
					if (sym.IsNestedArray && !sym.IsLinkable())
					{
						// Counts the leading indices that lie inside their bounds, stopping at the
						// first that does not, such as an Int32.MinValue placeholder. dimsLeft is
						// the number of indices after that point.
						int dimsLeft = sym.Values.Length;
						int n = 0;
						for (; n < sym.Values.Length; n++)
						{
							if (sym.Values[n] < sym.MinBounds[n] || sym.Values[n] > sym.MaxBounds[n])
								break;
							--dimsLeft;
						}
						if (dimsLeft > 0)
						{
							// array of arrays: type info must be corrected
							string type = Array.TypeName;
							// Goes back to the last '[' and then to the "ARRAY" before it. Example
							// with dimsLeft 1: "ARRAY [1..2] OF ARRAY [0..3] OF INT" becomes
							// "ARRAY [0..3] OF INT", the type of the partly indexed element. If
							// nothing is found past index 0, the type name is left unchanged.
							int ic = type.Length - 1;
							for (int i = 0; i < dimsLeft && ic > 0; ++i)
							{
								ic = type.LastIndexOf('[', ic);
							}
							if (ic > 0)
							{
								ic = type.LastIndexOf("ARRAY", ic);
								if (ic > 0)
								{
									sym.TypeName = type.Substring(ic);
								}
							}
						}
					}
					return sym;
				}
				TwinCATVariableArraySymbol array2 = Array as TwinCATVariableArraySymbol;
				if (array2 != null)
				{
					return new TwinCATVariableArraySymbol(array2, array2.GetParentObject(), Values[0]);
				}
				return Array;
			}
		}
		#endregion

		#region CTreeNodeArrayElement

		/// <summary>
		/// Tag of element nodes under an object (struct) array. GetArrayValue fills ValueSuffix
		/// with the index text that is appended to the array name, and SymbolName holds the type
		/// text shown in tbDatatype.
		/// </summary>
		private class CTreeNodeArrayElement
		{
			public TwinCATObjectArraySymbol Array;
			public int[] Values;
			public string SymbolName;
			protected string ValueSuffix;
			/// <summary>
			/// Values is copied for the same reason as in CTreeNodeArrayValue: the caller keeps
			/// changing its vals array.
			/// </summary>
			public CTreeNodeArrayElement(TwinCATObjectArraySymbol array, int[] vals)
			{
				Array = array;
				Values = new int[vals.Length];
				vals.CopyTo(Values, 0);
				Array.GetArrayValue(Values, true, ref ValueSuffix);

				FormatName();
			}
			public string ArrayValue { get { return String.IsNullOrEmpty(ValueSuffix) ? Array.Name : Array.Name + ValueSuffix; } }
			public string FullArrayValue { get { return String.IsNullOrEmpty(ValueSuffix) ? Array.GetFullSymbolName() : Array.GetFullSymbolName() + ValueSuffix; } }
			/// <summary>
			/// Three cases. A nested array with unset indices is trimmed to the inner array type,
			/// as in CTreeNodeArrayValue.GetSymbol. A fully indexed element keeps only the last
			/// word of the type. Any other case keeps the full array type.
			/// </summary>
			private void FormatName()
			{
				string suffix = Array.TypeName;
				if (Array.IsNestedArray && !AllValuesSet())
				{
					// array of arrays: type info must be corrected
					int dimsLeft = Values.Length;
					int n = 0;
					for (; n < Values.Length; n++)
					{
						if (Values[n] < Array.MinBounds[n] || Values[n] > Array.MaxBounds[n])
							break;
						--dimsLeft;
					}
					if (dimsLeft > 0)
					{
						int ic = suffix.Length - 1;
						for (int i = 0; i < dimsLeft && ic > 0; ++i)
						{
							ic = suffix.LastIndexOf('[', ic);
						}
						if (ic > 0)
						{
							ic = suffix.LastIndexOf("ARRAY", ic);
							if (ic > 0)
							{
								suffix = suffix.Substring(ic);
							}
						}
					}
				}
				else if (AllValuesSet())
				{
					// element type is the last word of the array type
					int pos = suffix.LastIndexOf(' ');
					// Example: "ARRAY [0..9] OF ST_AXIS" gives "ST_AXIS". A missing space or a
					// trailing space keeps the whole text rather than producing an empty name.
					if (pos > 0 && pos < suffix.Length - 1)
						suffix = suffix.Substring(pos + 1);
				}
				this.SymbolName = suffix;
			}

			public TwinCATObjectSymbol GetElement()
			{
				return Array.GetElement(Values);
			}

			/// <summary>
			/// Int32.MinValue marks a dimension that is not yet indexed. FillArrayMultidim sets it
			/// for the trailing dimensions of nested arrays.
			/// </summary>
			private bool AllValuesSet()
			{
				for (int n = 0; n < Values.Length; n++)
				{
					if (Values[n] == Int32.MinValue)
						return false;
				}
				return true;
			}
		}
		#endregion

		#region Members
		/// <summary>
		/// Marker tags for placeholder children, compared by reference. objNodeArrayElement is used
		/// under array variables, and objNodeDummy under objects and object array elements.
		/// OnExpand chooses how to fill a node by which marker it finds.
		/// </summary>
		private object objNodeArrayElement = new object();
		private object objNodeDummy = new object();
		/// <summary>
		/// Caches match results for the current search. The key is an object symbol, or the key
		/// that EncapsulateArray builds for a type. OnSearchClick clears it because every result
		/// depends on searchstr.
		/// </summary>
		private Dictionary<object, bool> hashSearch = new Dictionary<object, bool>();
		private TwinCATSymbolOwner m_owner;
		private TwinCATSymbolTable m_symbols;
		private bool m_hideUnsupported;
		/// <summary>
		/// True when the search pattern contains '.', which makes MatchArray cache results per path
		/// rather than per type.
		/// </summary>
		private bool searchWithPath;
		/// <summary>
		/// Set while the dialog changes tbSymbol text or tree selection itself. It keeps
		/// OnSymbolTextChanged and OnSelect from reacting to each other.
		/// </summary>
		private bool searching;
		/// <summary>
		/// Set only during treeSearch.ExpandAll, so that OnExpand cancels the expansion of array
		/// variables.
		/// </summary>
		private bool searching2;
		private TwinCATVariableSymbol currentSymbol = null;

		private DataTypeMode mode;
		private string searchstr;
		/// <summary>
		/// Set by OnTreeFocusChange. The next OnSelect then skips its automatic expansion once.
		/// </summary>
		private bool previousMightHaveExpanded = false;
		private IContainer components;
		private TextBox tbSymbol;
		private Label label2;
		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private Crownwood.DotNetMagic.Controls.TabPage tabSymbol;
		private Crownwood.DotNetMagic.Controls.TreeControl treeSym;
		private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
		private Crownwood.DotNetMagic.Controls.TreeControl treeSearch;
		private Button btSearch;
		private TextBox tbSearch;
		private Button btCancel;
		private Button btOK;
		private ImageList imageList1;
		private Label label4;
		private TextBox tbDatatype;
		private bool backup;
		private Button btUpdateSymbols;
		private CheckBox cbHideUnsupported;
		private TextBox tbAddress;
		private Label label1;
		private TextBox tbComment;
		private Label label3;

		#endregion 

		/// <summary>
		/// The designer leaves the checkbox checked. If the stored setting is false, setting
		/// Checked runs cbHideUnsupported_CheckedChanged, while m_symbols is still null.
		/// </summary>
		public TwinCATSymbolBrowser(TwinCATSymbolOwner owner)
		{
			InitializeComponent();

			m_owner = owner;

			// read pics for symbol browser 
			Bitmap bmp = IoResources.GetImage("CodesysSymbols.bmp");
			imageList1.Images.AddStrip(bmp);

			TabControlStyle.Style(tabControl1);
			tabSymbol.ImageIndex = il_symobjselected;
			tabSearch.ImageIndex = il_arrayfolder;
			tabSymbol.Selected = true;

			m_hideUnsupported = Profiler.ReadProfileBool("TwinCAT", "HideUnsupported", true);
			cbHideUnsupported.Checked = m_hideUnsupported;
		}

		#region Properties

		/// <summary>
		/// When set, the dialog stays open and the selected symbols are added directly.
		/// </summary>
		public bool Backup
		{
			get
			{
				return backup;
			}
			set
			{
				// Backup mode switches to Add/Close captions and multi-selection in both trees, so
				// several symbols can be added in one go.
				backup = value;
				if (!backup)
				{
					btOK.Text = "OK";
					btCancel.Text = IoResources.GetString("Cancel");
					treeSym.SelectMode = SelectMode.Single;
					treeSearch.SelectMode = SelectMode.Single;
				}
				else
				{
					btOK.Text = IoResources.GetString("Add");
					btCancel.Text = IoResources.GetString("Close");
					treeSym.SelectMode = SelectMode.Multiple;
					treeSearch.SelectMode = SelectMode.Multiple;
				}
			}
		}

		public DataTypeMode Mode
		{
			get { return mode; }
			set
			{
				// The method returns early when the mode is unchanged, so the built trees are
				// kept. Otherwise it clears them, which is what makes OnVisibleChanged reload the
				// trees with the new type filter.
				if (mode == value)
					return;

				mode = value;
				treeSym.Nodes.Clear();
				treeSearch.Nodes.Clear();
			}
		}

		public string Symbol
		{
			get { return tbSymbol.Text; }

			set { tbSymbol.Text = value; }
		}

		public TwinCATVariableSymbol SelectedSymbol { get { return currentSymbol; } }

		/// <summary>
		/// A null config drops the table. The same addressbook keeps the current tree. A new one is
		/// fetched and loaded now if the dialog is visible, or else on the next show.
		/// </summary>
		public void SetConfig(CTwinCATConfig config)
		{
			if (config == null)
			{
				m_symbols = null;
				treeSym.Nodes.Clear();
				return;
			}

			string addressbookName = config.AddressbookName;
			if (m_symbols != null && m_symbols.AddressbookName == addressbookName)
				return;

			treeSym.Nodes.Clear();
			m_symbols = TwinCATSymbolProvider.Instance.GetSymbolTable(addressbookName);

			if (Visible)
				LoadSymbols();
		}

		#endregion

		#region event handlers
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
		}
		#endregion

		#region other private methods
		/// <summary>
		/// An empty browse tree is the signal to rebuild. Mode, SetConfig, ReloadSymbols and a null
		/// config all clear it.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (Visible && treeSym.Nodes.Count == 0)
				LoadSymbols();
		}

		/// <summary>
		/// Reloads the table and rebuilds the trees, then tries to reselect the symbol that was
		/// typed before.
		/// </summary>
		private void LoadSymbols()
		{
			if (m_symbols == null)
				return;
			using (new WaitCursor())
			{
				m_symbols.Load();
				string tmp = Symbol;
				FillTreeSym();
				if (tabSearch.Selected)
				{
					//-> select search result
					OnSearchClick(this, EventArgs.Empty);
				}

				// Clearing the text and then restoring it forces TextChanged even when the text is
				// the same, so OnSymbolTextChanged finds the node again in the rebuilt tree.
				tbSymbol.Text = "";
				tbSymbol.Text = tmp;
			}
		}

		private void FillTreeSym()
		{
			FillTree(treeSym, false);
		}

		/// <summary>
		/// Builds only the top level. With onlyMatches, top-level objects are filtered by
		/// MatchSymbol, and deeper levels are filtered later in FillNode.
		/// </summary>
		private void FillTree(TreeControl tree, bool onlyMatches)
		{
			tree.Nodes.Clear();

			if (m_symbols == null)
				return;

			foreach (TwinCATObjectSymbol o in m_symbols.Objects)
			{
				if (SymbolSupported(o))
				{
					if (!onlyMatches || MatchSymbol(o))
					{
						Node node = CreateNode(o);
						if (node.Nodes.Count > 0)
							AddNode(tree.Nodes, node);
					}
				}
			}
		}

		/// <summary>
		/// create a tree node that contains the symbol for given object
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		private Node CreateNode(TwinCATObjectSymbol o)
		{
			// An empty name with the global image is shown as "GLOBAL". The node key is the full
			// symbol name, which GetNodeFromKey uses in OnSymbolTextChanged. The dummy child is
			// replaced in OnExpand.
			string name = o.Name;
			if (String.IsNullOrEmpty(name) && o.ImageIndex == il_global)
				name = "GLOBAL"; // display GLOBAL instead of empty string
			Node node = new Node(name, o.ImageIndex);

			node.Tag = o;
			node.Key = o.GetFullSymbolName();
			Node dummy = new Node("dummy");
			dummy.Tag = objNodeDummy;
			AddNode(node.Nodes, dummy); //ad dummy so that the '+' sign will display
			return node;
		}

		/// <summary>
		/// fill the child nodes of a node that contains the given object symbol
		/// </summary>
		private void FillNode(TwinCATObjectSymbol sym, Node node, bool onlyMatches)
		{
			// Array objects (Dimension > 0) get element nodes with every index still unset. Other
			// objects get their supported child objects first, then their variables. Unsupported
			// variables still appear, with il_var images, when hiding is switched off.
			sym.ReloadValues();
			if (sym.Dimension > 0)
			{
				int[] vals = new int[sym.Dimension];
				for (int n = 0; n < vals.Length; n++)
					vals[n] = Int32.MinValue;
				FillArrayMultidim(sym as TwinCATObjectArraySymbol, 0, vals, node.Nodes);
				return;
			}

			foreach (TwinCATObjectSymbol subsym in sym.Objects)
			{
				if (SymbolSupported(subsym))
				{
					if (!onlyMatches || MatchSymbol(subsym))
					{
						Node node2 = CreateNode(subsym);
						if (node2.Nodes.Count > 0)
							AddNode(node.Nodes, node2);
					}
				}
			}

			foreach (TwinCATVariableSymbol varsym in sym.Variables)
			{
				bool mustLink = SymbolSupported(varsym);
				if (mustLink || !m_hideUnsupported)
				{
					varsym.ReloadValueSymbolInfo();
					string fullname = varsym.GetFullSymbolName();
					if (!onlyMatches || SearchHelper.MatchString(searchstr, fullname))
					{
						int imageIndex;
						if (mustLink)
							imageIndex = varsym.Dimension > 0 ? il_symobjlinked : il_symobjunselected;
						else
							imageIndex = varsym.Dimension > 0 ? il_var_linked : il_var;

						Node node2 = new Node(varsym.Name, imageIndex);
						node2.Tag = varsym;
						node2.Key = fullname;
						node.Nodes.Add(node2);

						if (varsym.Dimension > 0)
						{
							Node dummy = new Node("dummy");
							dummy.Tag = objNodeArrayElement;
							node2.Nodes.Add(dummy);
						}
					}
				}
			}
		}

		/// <summary>
		/// Groups siblings whose text ends in an index, such as "axis[1]" and "axis[2]", under one
		/// synthetic "axis" node. That node's object symbol has the type "ARRAY OF " plus the
		/// element type. A text that starts with '[' is not grouped.
		/// </summary>
		private void AddNode(NodeCollection nodes, Node node)
		{
			// group array elements under a common array node
			const string arrayprefix = "ARRAY OF ";
			string txt = node.Text;
			if (txt.EndsWith("]"))
			{
				int idx = txt.LastIndexOf('[');
				if (idx > 0)
				{
					// found array suffix -> combine in 2 nodes
					string name = txt.Substring(0, idx);
					// Only the last node in the collection is checked, so an element is grouped
					// only if it directly follows its group node or a sibling element.
					if (nodes.Count == 0 || nodes[nodes.Count - 1].Text != name)
					{
						TwinCATObjectSymbol sym = node.Tag as TwinCATObjectSymbol;
						TwinCATObjectSymbol arraysym = new TwinCATObjectSymbol(sym.Parent as TwinCATObjectSymbol, name, arrayprefix + sym.TypeName);
						Node nodeArray = new Node(name, il_struct);
						nodeArray.Tag = arraysym;
						nodeArray.Key = arraysym.GetFullSymbolName();
						nodes.Add(nodeArray);
					}
					nodes[nodes.Count - 1].Nodes.Add(node);
					return;
				}
			}
			nodes.Add(node);
		}

		/// <summary>
		/// Recurses one dimension at a time. The last dimension creates element nodes with a dummy
		/// child so that FillNode runs later. A nested array (an array of arrays) gets one node per
		/// outer index, with the rest of the indices unset. A plain multi-dimensional array is
		/// flattened into siblings: bounds [0..1,0..2] give 6 element nodes.
		/// </summary>
		private void FillArrayMultidim(TwinCATObjectArraySymbol sym, int dim, int[] vals, NodeCollection nodes)
		{
			if (dim == sym.Dimension - 1)
			{
				int max = sym.MaxBounds[dim];
				for (int n = sym.MinBounds[dim]; n <= max; n++)
				{
					vals[dim] = n;
					CTreeNodeArrayElement val = new CTreeNodeArrayElement(sym, vals);
					Node node = new Node(val.ArrayValue, il_symobjselected);
					node.Tag = val;
					node.Key = val.FullArrayValue;
					Node dummy = new Node("dummy");
					dummy.Tag = objNodeDummy;
					node.Nodes.Add(dummy);

					if (node.Nodes.Count > 0)
						nodes.Add(node);
				}
				return;
			}
			else if (sym.IsNestedArray)
			{
				// Trailing indices are reset to Int32.MinValue so that CTreeNodeArrayElement
				// treats this node as a partly indexed inner array.
				int max = sym.MaxBounds[dim];
				for (int n = sym.MinBounds[dim]; n <= max; n++)
				{
					vals[dim] = n;
					for (int i = dim + 1; i < vals.Length; ++i)
						vals[i] = Int32.MinValue;
					CTreeNodeArrayElement val = new CTreeNodeArrayElement(sym, vals);

					Node node = new Node(val.ArrayValue, il_struct);
					node.Tag = val;
					node.Key = val.FullArrayValue;
					FillArrayMultidim(sym, dim + 1, vals, node.Nodes);
					if (node.Nodes.Count > 0)
						nodes.Add(node);
				}
			}
			else
			{
				int max = sym.MaxBounds[dim];
				for (int n = sym.MinBounds[dim]; n <= max; n++)
				{
					vals[dim] = n;
					FillArrayMultidim(sym , dim + 1, vals, nodes);
				}
			}
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			if (backup)
				AddSymbols(true);
			else
				DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Uses the tree of the visible tab. It collects supported variable symbols and array
		/// elements, and the owner receives the list even when it is empty.
		/// </summary>
		private void AddSymbols(bool selectNext)
		{
			TreeControl tree = tabSymbol.Selected ? treeSym : treeSearch;
			List<Node> selNodes = tree.SortedSelectedNodes;
			List<TwinCATVariableSymbol> symbols = new List<TwinCATVariableSymbol>();
			foreach (Node node in selNodes)
			{
				TwinCATVariableSymbol sym = node.Tag as TwinCATVariableSymbol;
				if (sym != null && sym.IsSupported)
				{
					symbols.Add(sym);
				}
				else if (node.Tag is CTreeNodeArrayValue)
				{
					sym = (node.Tag as CTreeNodeArrayValue).GetSymbol();
					if (sym.IsSupported)
						symbols.Add(sym);
				}
			}
			m_owner.AddSymbols(symbols);

			// After a single add, selection moves to the next variable leaf so the user can add
			// symbols one after another.
			if (selectNext && selNodes.Count == 1)
			{
				Node next = FindNextSymbolNode(selNodes[0]);
				if (next != null)
				{
					tree.ClearSelection();
					tree.SelectedNode = next;
				}
			}
		}

		/// <summary>
		/// Follows NextNode from start and expands each visited node, so placeholder children are
		/// replaced before the node is checked. Only a non-root node with no children that holds a
		/// variable or an array element qualifies.
		/// </summary>
		private Node FindNextSymbolNode(Node start)
		{
			for (Node node = start.NextNode; node != null; node = node.NextNode)
			{
				node.Expand();
				if (node.Parent != null && node.Nodes.Count == 0)
				{
					if (node.Tag is TwinCATVariableSymbol || node.Tag is CTreeNodeArrayValue)
						return node;
				}
			}
			return null;
		}

		/// <summary>
		/// In Backup mode the dialog is hidden rather than closed, which keeps it and its trees for
		/// reuse.
		/// </summary>
		private void OnCancelClick(object sender, EventArgs e)
		{
			if (backup)
				Hide();
			else
				DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Maps the typed name to a node in four steps: an exact key lookup; a walk down by '.'
		/// parts; a key check on the node reached; and, for array variables, a lookup through
		/// m_symbols.FindSymbol. The finally block selects the result, or clears the selection,
		/// while searching is still set, so OnSelect does not write back to the text.
		/// </summary>
		private void OnSymbolTextChanged(object sender, EventArgs e)
		{
			if (searching)
				return;

			string text = tbSymbol.Text;
			searching = true;
			Node selNode = null;
			TreeControl tree = tabSearch.Selected ? treeSearch : treeSym;
			try
			{
				treeSym.DeselectAll();
				treeSearch.DeselectAll();
				if (text.Length == 0 || m_symbols == null)
				{
					SetDetail(null, text, false);
					return;
				}

				Node node = tree.GetNodeFromKey(text);
				if (node != null)
				{
					selNode = node;
					SetDetail(selNode.Tag, text, false);
					return;
				}

				// walk down the tree along the parts of the symbol name
				string[] parts = text.Split('.');
				// An empty first part, as in text starting with '.', starts the walk at the first
				// root node.
				Node current = null;
				for (int i = 0; i < parts.Length; i++)
				{
					string part = parts[i];
					if (current != null)
						current.Expand();
					if (String.IsNullOrEmpty(part) && current == null)
					{
						if (tree.Nodes.Count == 0)
							break;
						current = tree.Nodes[0];
					}
					else
					{
						Node child = FindChild(current == null ? tree.Nodes : current.Nodes, part);
						// Example "MAIN.axis[2]": "axis[2]" is not a direct child of MAIN when
						// AddNode grouped it. The index is stripped to find the "axis" group node,
						// and i-- runs the full part again under that node.
						if (child == null && part.EndsWith("]"))
						{
							int idx = part.LastIndexOf('[');
							if (idx > 0)
							{
								// look for the array node first, then for the element
								part = part.Substring(0, idx);
								child = FindChild(current == null ? tree.Nodes : current.Nodes, part);
								i--;
							}
						}
						current = child;
						if (current == null)
							break;
					}
				}

				if (current != null && current.Key != null && current.Key.ToString() == text)
				{
					selNode = current;
					SetDetail(selNode.Tag, text, false);
					return;
				}

				// Array elements of variables exist only after their array node has been expanded.
				// The object and the array node are therefore expanded, which runs OnExpand,
				// before the key is looked up again.
				TwinCATObjectSymbol objSym = null;
				TwinCATVariableSymbol varSym = null;
				m_symbols.FindSymbol(text, ref objSym, ref varSym);
				if (objSym != null)
				{
					Node objNode = tree.GetNodeFromKey(objSym.GetFullSymbolName());
					if (objNode != null)
					{
						selNode = objNode;
						objNode.Expand();
						if (varSym != null && varSym.Dimension > 0)
						{
							string arrayKey = text;
							int pos = text.LastIndexOf(varSym.Name);
							if (pos > 0)
								arrayKey = text.Substring(0, pos + varSym.Name.Length);
							Node arrayNode = tree.GetNodeFromKey(arrayKey);
							if (arrayNode != null)
							{
								arrayNode.Expand();
								node = tree.GetNodeFromKey(text);
								if (node != null)
								{
									selNode = node;
									SetDetail(selNode.Tag, text, false);
									return;
								}
							}
						}
					}
				}
				SetDetail(null, text, false);
			}
			finally
			{
				tree.SelectedNode = selNode;
				searching = false;
			}
		}

		private Node FindChild(NodeCollection nodes, string text)
		{
			if (nodes != null)
			{
				foreach (Node node in nodes)
				{
					if (node.Text == text)
						return node;
				}
			}
			return null;
		}

		/// <summary>
		/// A node without a tag clears the details. With usematch set, SetDetail writes the current
		/// tbSymbol text back into the box unchanged.
		/// </summary>
		private void OnSelect(TreeControl tree, NodeEventArgs e)
		{
			if (searching)
				return;
			if (e.Node == null || e.Node.Tag == null)
			{
				SetDetail(null, tbSymbol.Text, true);
				return;
			}

			// explicit expansion of nodes that still hold a placeholder child
			if (!previousMightHaveExpanded && !e.Node.IsExpanded && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Text == "dummy")
			{
				// Selecting a node that holds only a placeholder expands it, unless the tree has
				// just received focus with treeSearch having no selection.
				object tag = e.Node.Nodes[0].Tag;
				if (tag == objNodeArrayElement || tag == objNodeDummy)
					e.Node.Expand();
			}
			previousMightHaveExpanded = false;

			if (e.Node.Tag is TwinCATSymbolBase)
			{
				var sym = e.Node.Tag as TwinCATSymbolBase;
				SetDetail(sym, sym.GetFullSymbolName(), true);
			}
			else if (e.Node.Tag is CTreeNodeArrayValue)
			{
				var sym = (e.Node.Tag as CTreeNodeArrayValue).GetSymbol();
				SetDetail(sym, sym.GetFullSymbolName(), true);
			}
			else if (e.Node.Tag is CTreeNodeArrayElement)
			{
				var sym = e.Node.Tag as CTreeNodeArrayElement;
				SetDetail(sym, sym.FullArrayValue, true);
			}
		}

		/// <summary>
		/// Runs before expansion and replaces the placeholder child. A variable is filled only when
		/// its single child has the objNodeArrayElement tag, and an object only when its first
		/// child has the objNodeDummy tag, so each node is filled once.
		/// </summary>
		private void OnExpand(TreeControl tree, CancelNodeEventArgs e)
		{
			TwinCATVariableSymbol array = e.Node.Tag as TwinCATVariableSymbol;
			// array variable?
			if (array != null && array.Dimension > 0
				&& e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == objNodeArrayElement)
			{
				// Array variables stay collapsed during ExpandAll in OnSearchClick.
				if (searching2)
				{
					e.Cancel = true;
					return;
				}
				e.Node.Nodes.Clear();
				int image = SymbolSupported(array) ? il_symobjunselected : il_var;
				TwinCATVariableArraySymbol sym = array as TwinCATVariableArraySymbol;
				if (sym != null)
				{
					for (int n = sym.MinIndex; n <= sym.MaxIndex; ++n)
					{
						CTreeNodeArrayValue o = new CTreeNodeArrayValue(sym, n);
						Node arrNode = new Node(sym.Name + "[" + n.ToString() + "]", image);
						arrNode.Tag = o;
						// The index is set on the shared array symbol only to compute the element
						// key. ReloadValueSymbolInfo runs after the loop.
						sym.Index = n;
						arrNode.Key = sym.GetFullSymbolName();
						e.Node.Nodes.Add(arrNode);
					}
					sym.ReloadValueSymbolInfo();
					return;
				}
				TwinCATVariableMultiArraySymbol sym2 = array as TwinCATVariableMultiArraySymbol;
				if (sym2 != null)
				{
					// sym2.Values is set to vals before the recursion. The recursion writes the
					// current indices into vals while it computes the keys of the leaf nodes.
					int[] vals = new int[sym2.Dimension];
					for (int n = 0; n < vals.Length; n++)
						vals[n] = Int32.MinValue;
					sym2.MinBounds.CopyTo(vals, 0);
					sym2.Values = vals;
					FillArrayMultidim(sym2, image, 0, vals, e.Node.Nodes, sym2.Name + "[");
					sym2.ReloadValueSymbolInfo();
				}
			}
			else if (e.Node.Tag is TwinCATObjectSymbol && e.Node.Nodes.Count >= 1 && e.Node.Nodes[0].Tag == objNodeDummy)
			{
				// The search tree fills children with onlyMatches, so only matching branches
				// appear.
				e.Node.Nodes.Clear();
				TwinCATObjectSymbol sym = e.Node.Tag as TwinCATObjectSymbol;
				FillNode(sym, e.Node, tree == treeSearch);
			}
			else if (e.Node.Tag is CTreeNodeArrayElement && e.Node.Nodes.Count >= 1 && e.Node.Nodes[0].Tag == objNodeDummy)
			{
				e.Node.Nodes.Clear();
				CTreeNodeArrayElement val = e.Node.Tag as CTreeNodeArrayElement;
				FillNode(val.GetElement(), e.Node, tree == treeSearch);
			}
			// Swaps the icon of an expanded link node. OnCollapse swaps it back.
			if (e.Node.ImageIndex == il_symlinking)
				e.Node.ImageIndex = e.Node.SelectedImageIndex = il_symlink;
		}

		/// <summary>
		/// Builds node text step by step. For a plain 2-D array "m" with bounds [0..1,0..1], the
		/// texts are "m[0,0]", "m[0,1]", "m[1,0]" and "m[1,1]", all siblings. For a nested array,
		/// the nodes are "m[0]" and "m[1]", each with children "m[0][0]" and so on, built from the
		/// parent's text.
		/// </summary>
		private void FillArrayMultidim(TwinCATVariableMultiArraySymbol sym, int image, int dim, int[] vals, NodeCollection nodes, string valSuffix)
		{
			if (dim == sym.Dimension - 1)
			{
				// At the last dimension, a nested array opens a new bracket and a plain array adds
				// a comma to the index text.
				if (dim > 0)
				{
					if (sym.IsNestedArray)
						valSuffix += "[";
					else
						valSuffix += ",";
				}
				int max = sym.MaxBounds[dim];
				for (int n = sym.MinBounds[dim]; n <= max; n++)
				{
					vals[dim] = n;
					CTreeNodeArrayValue val = new CTreeNodeArrayValue(sym, vals);
					string text = valSuffix + n.ToString() + "]";
					Node node = new Node(text, image);
					node.Tag = val;
					node.Key = sym.GetFullSymbolName();
					nodes.Add(node);
				}
			}
			else if (sym.IsNestedArray)
			{
				int max = sym.MaxBounds[dim];
				for (int n = sym.MinBounds[dim]; n <= max; n++)
				{
					vals[dim] = n;
					for (int i = dim + 1; i < vals.Length; ++i)
						vals[i] = Int32.MinValue;
					CTreeNodeArrayValue val = new CTreeNodeArrayValue(sym, vals);
					string text = valSuffix + n.ToString() + "]";

					// Intermediate nodes of nested arrays get il_symobjlinked and a key from the
					// partly indexed element symbol. Only leaves use the image passed in.
					Node node = new Node(text, il_symobjlinked);
					node.Tag = val;
					node.Key = val.GetSymbol().GetFullSymbolName();
					nodes.Add(node);
					FillArrayMultidim(sym, image, dim + 1, vals, node.Nodes, node.Text);
				}
			}
			else
			{
				// In a plain multi-dimensional array, the indices of the outer dimensions are
				// joined with commas into valSuffix, and no node is created for them.
				if (dim > 0)
					valSuffix += ",";
				int max = sym.MaxBounds[dim];
				for (int n = sym.MinBounds[dim]; n <= max; n++)
				{
					vals[dim] = n;
					FillArrayMultidim(sym, image, dim + 1, vals, nodes, valSuffix + n.ToString());
				}
			}
		}

		private void OnCollapse(TreeControl tree, NodeEventArgs e)
		{
			if (e.Node.ImageIndex == il_symlink)
				e.Node.ImageIndex = e.Node.SelectedImageIndex = il_symlinking;
		}

		/// <summary>
		/// Acts only when OK is enabled, that is, when SetDetail accepted the selected variable.
		/// </summary>
		void OnDoubleClickTree(object sender, EventArgs e)
		{
			TreeControl tree = sender as TreeControl;
			if (btOK.Enabled && tree != null && tree.SelectedNode != null)
			{
				// The node under the cursor must be the selected node. This ignores double-clicks
				// that hit no node.
				if (tree.GetNodeAt(tree.PointToClient(Cursor.Position)) != tree.SelectedNode)
					return;	// was header click

				if (backup)
					AddSymbols(false);

				else
					DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Both trees share this handler, but it checks treeSearch only.
		/// </summary>
		void OnTreeFocusChange(object sender, EventArgs e)
		{
			if (treeSearch.SelectedNode == null)
				previousMightHaveExpanded = true;
			else
				previousMightHaveExpanded = false;
		}


		/// <summary>
		/// Accepts a variable symbol, a CTreeNodeArrayValue, an object symbol, a
		/// CTreeNodeArrayElement or null. Only a variable or an array value fills the address and
		/// comment fields and can enable OK.
		/// </summary>
		private void SetDetail(object sym, string match, bool usematch)
		{
			TwinCATVariableSymbol varsym = sym as TwinCATVariableSymbol;
			if (varsym == null && sym is CTreeNodeArrayValue)
				varsym = (sym as CTreeNodeArrayValue).GetSymbol();
			currentSymbol = varsym;
			if (currentSymbol == null)
			{
				var objsym = sym as TwinCATObjectSymbol;
				if (objsym != null)
					tbDatatype.Text = objsym.TypeName;
				else if (sym is CTreeNodeArrayElement)
					tbDatatype.Text = (sym as CTreeNodeArrayElement).SymbolName;
				else
					tbDatatype.Text = "";
				tbAddress.Text = "";
				tbComment.Text = "";
				btOK.Enabled = false;
				tbDatatype.BackColor = SystemColors.Control; // gray
				tbAddress.BackColor = SystemColors.Control;
				tbComment.BackColor = SystemColors.Control;
			}
			else
			{
				tbDatatype.Text = varsym.TypeName;
				tbAddress.Text = TwinCATVariableSymbol.FormatAddress(varsym.IndexGroup, varsym.IndexOffset);
				tbComment.Text = varsym.Comment;

				Color col = (SymbolSupported(varsym) ? Color.Lime : Color.Red); // green : red
				tbDatatype.BackColor = col;
				tbAddress.BackColor = col;
				tbComment.BackColor = col;

				// OK requires both the current type filter (green) and IsLinkable.
				btOK.Enabled = col != Color.Red;
				if (varsym != null && !varsym.IsLinkable())
				{
					btOK.Enabled = false;
				}
			}

			// The text is written with searching set, so OnSymbolTextChanged does not search the
			// tree again.
			if (usematch)
			{
				searching = true;
				tbSymbol.Text = match;
				searching = false;
			}
		}

		/// <summary>
		/// Rebuilds the search tree for the current pattern and expands all of it.
		/// </summary>
		void OnSearchClick(object sender, EventArgs e)
		{
			using (new WaitCursor())
			{
				treeSearch.Nodes.Clear();
				// Example: "pos" gives the pattern "*POS*". A '.' in the text switches MatchArray
				// to per-path caching.
				searchstr = "*" + tbSearch.Text.ToUpper() + "*";
				hashSearch.Clear();
				searchWithPath = searchstr.Contains(".");

				FillTree(treeSearch, true);
				// Expanding all runs OnExpand, which fills nodes with onlyMatches. searching2
				// keeps array variables from being filled.
				searching2 = true;
				treeSearch.ExpandAll();
				searching2 = false;
			}
		}

		/// <summary>
		/// Does not check m_hideUnsupported; the caller decides whether to hide. An unsupported
		/// variable is rejected in every mode.
		/// </summary>
		private bool SymbolSupported(TwinCATVariableSymbol sym)
		{
			if (!sym.IsSupported)
				return false;

			switch (mode)
			{
				case DataTypeMode.Analog:
					return !sym.IsBool;
				case DataTypeMode.Digital:
					return sym.IsBool;
				case DataTypeMode.Technostring:
					return sym.IsString;
				case DataTypeMode.Auto:
					return true;
				default:
					return true;
			}
		}

		/// <summary>
		/// With hiding off, every object passes. Otherwise the object must contain a type that the
		/// mode accepts.
		/// </summary>
		private bool SymbolSupported(TwinCATObjectSymbol sym)
		{
			if (!m_hideUnsupported)
				return true;

			switch (mode)
			{
				case DataTypeMode.Analog:
					return sym.ContainsNumeric() || sym.ContainsString();
				case DataTypeMode.Digital:
					return sym.ContainsBool();
				case DataTypeMode.Technostring:
					return sym.ContainsString();
				case DataTypeMode.Auto:
					return sym.ContainsNumeric() || sym.ContainsBool() || sym.ContainsString();
				default:
					return true;
			}
		}

		/// <summary>
		/// Checks field types in MatchArray. Unlike the object overload, Auto accepts numeric or
		/// bool types but not strings.
		/// </summary>
		private bool SymbolSupported(TwinCATTypeInfo type)
		{
			if (!m_hideUnsupported)
				return true;

			switch (mode)
			{
				case DataTypeMode.Analog:
					return type.IsNumeric();
				case DataTypeMode.Digital:
					return type.IsBool();
				case DataTypeMode.Technostring:
					return type.IsString();
				case DataTypeMode.Auto:
					return type.IsNumeric() || type.IsBool();
				default:
					return true;
			}
		}

		/// <summary>
		/// A struct matches if its own full name, any supported child object (checked recursively)
		/// or any variable name matches. Other objects, such as arrays, match through the fields of
		/// their element type. Results are cached, including false ones.
		/// </summary>
		bool MatchSymbol(TwinCATObjectSymbol sym)
		{
			bool result;
			if (hashSearch.TryGetValue(sym, out result))
				return result;		// already checked -> return result

			string fullname = sym.GetFullSymbolName();
			if (SearchHelper.MatchString(searchstr, fullname))
			{
				hashSearch[sym] = true;
				return true;
			}

			if (sym.IsStruct)
			{
				foreach (TwinCATObjectSymbol sym2 in sym.Objects)
				{
					if (SymbolSupported(sym2) && MatchSymbol(sym2))
					{
						hashSearch[sym] = true;
						return true;
					}
				}

				foreach (TwinCATVariableSymbol sym2 in sym.Variables)
				{
					if (!m_hideUnsupported || SymbolSupported(sym2))
					{
						sym2.ReloadValueSymbolInfo();
						string varname = sym2.GetFullSymbolName();
						if (SearchHelper.MatchString(searchstr, varname))
						{
							hashSearch[sym] = true;
							return true;
						}
					}
				}
			}
			else
			{
				// For arrays, the element type is used. Its fields are matched below the name plus
				// ".".
				TwinCATTypeInfo type = sym.TypeInfo;
				if (type.Dimension > 0)
					type = (type as TwinCATArrayTypeInfo).ElementType;
				if (MatchArray(type, fullname + "."))
				{
					hashSearch[sym] = true;
					return true;
				}
			}

			hashSearch[sym] = false;
			return false;
		}

		/// <summary>
		/// Builds dotted field names, such as "axis." plus "pos", and checks each against
		/// searchstr. It recurses into struct fields and caches the outcome under the
		/// EncapsulateArray key.
		/// </summary>
		bool MatchArray(TwinCATTypeInfo type, string fullname)
		{
			bool result;
			if (hashSearch.TryGetValue(EncapsulateArray(type, fullname), out result))
				return result;		// type was already checked -> return result

			if (type.Fields != null)
			{
				foreach (TwinCATTypeField field in type.Fields)
				{
					if (!m_hideUnsupported || SymbolSupported(field.Type))
					{
						string name = fullname + field.Name;
						if (SearchHelper.MatchString(searchstr, name))
						{
							hashSearch[EncapsulateArray(type, fullname)] = true;
							return true;
						}
						if (field.Type.IsStruct && MatchArray(field.Type, name + "."))
						{
							hashSearch[EncapsulateArray(type, fullname)] = true;
							return true;
						}
					}
				}
			}

			hashSearch[EncapsulateArray(type, fullname)] = false;
			return false;
		}

		/**
		 * the same type may be reached by different paths;
		 * when the search text contains a path, results are cached per path
		 */
		private object EncapsulateArray(TwinCATTypeInfo type, string fullname)
		{
			// With a path pattern, the key is a string such as "MAIN.axis." plus the type name, so
			// the same type gets a separate result for each path.
			if (searchWithPath)
				return fullname + type.Name;
			return type;
		}

		/// <summary>
		/// While the search box has focus, Enter starts a search instead of pressing OK.
		/// </summary>
		private void OnSearchEnter(object sender, EventArgs e)
		{
			AcceptButton = btSearch;
		}

		private void OnSearchLeave(object sender, EventArgs e)
		{
			AcceptButton = btOK;
		}

		/// <summary>
		/// The wait cursor stays and the button stays disabled until ReportResult runs from the
		/// callback.
		/// </summary>
		private void btUpdateSymbols_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			
			btUpdateSymbols.Enabled = false;
			m_owner.SendDiagCommand(DiagCommandType.ResetBrowseImportTwinCAT, new CallbackReceiver(this));
		}

		/// <summary>
		/// Rebuilds only the tree of the visible tab, then restores the typed symbol with the
		/// clear-and-reset step used in LoadSymbols, and saves the setting.
		/// </summary>
		private void cbHideUnsupported_CheckedChanged(object sender, EventArgs e)
		{
			m_hideUnsupported = cbHideUnsupported.Checked;
			string selsym = this.Symbol;
			treeSym.Nodes.Clear();
			treeSearch.Nodes.Clear();
			if (this.tabSearch.Selected)
				OnSearchClick(sender, e);
			else
				FillTreeSym();
			tbSymbol.Text = "";
			tbSymbol.Text = selsym;

			Profiler.WriteProfileBool("TwinCAT", "HideUnsupported", m_hideUnsupported);
		}

		/// <summary>
		/// If the dialog is hidden, the cleared tree makes OnVisibleChanged reload on the next
		/// show.
		/// </summary>
		public void ReloadSymbols()
		{
			treeSym.Nodes.Clear();
			treeSearch.Nodes.Clear();
			if (Visible)
				LoadSymbols();
		}

		/// <summary>
		/// Derives from MarshalByRefObject, so it can be passed to the owner by reference. Finished
		/// passes the result on once and then drops the dialog reference, so later calls do
		/// nothing.
		/// </summary>
		private class CallbackReceiver : System.MarshalByRefObject, IQualeliaCallback
		{
			private TwinCATSymbolBrowser dlgform;
			private string newSymbolName;

			public CallbackReceiver(TwinCATSymbolBrowser dlg)
			{
				dlgform = dlg;
			}

			/// <summary>
			/// Keeps only the text of the last CommandReceived message. ReportResult treats
			/// non-empty text as an error.
			/// </summary>
			public void Report(qualeliaMessageType msgType, string msg, bool success)
			{
				if (msgType == qualeliaMessageType.CommandReceived)
				{
					newSymbolName = msg;
					return;
				}
			}

			public void Finished()
			{
				if (dlgform != null)
					dlgform.ReportResult(newSymbolName);
				dlgform = null;
			}
		}

		/// <summary>
		/// Runs on the UI thread, calling itself through Invoke when needed. A non-empty message is
		/// shown as an error; an empty one invalidates the symbol tables.
		/// </summary>
		private void ReportResult(string message)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<string>(ReportResult), message);
				return;
			}

			// located at the gui thread --> can show message box

			Cursor = Cursors.Default;
			btUpdateSymbols.Enabled = true;

			if (!String.IsNullOrEmpty(message))
				MessageBox.Show(this, message, btUpdateSymbols.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			else
				TwinCATSymbolProvider.Instance.InvalidateSymbolTables(true);
		}
		#endregion

		/// <summary>
		/// Disposes the designer container, which holds imageList1.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Both trees share one set of handlers. The handlers therefore use the tree argument, the
		/// sender, or which tab is selected to tell the two trees apart.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TwinCATSymbolBrowser));
			this.tbSymbol = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.tabSymbol = new Crownwood.DotNetMagic.Controls.TabPage();
			this.treeSym = new Crownwood.DotNetMagic.Controls.TreeControl();
			this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
			this.treeSearch = new Crownwood.DotNetMagic.Controls.TreeControl();
			this.btSearch = new System.Windows.Forms.Button();
			this.tbSearch = new System.Windows.Forms.TextBox();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.tbDatatype = new System.Windows.Forms.TextBox();
			this.btUpdateSymbols = new System.Windows.Forms.Button();
			this.cbHideUnsupported = new System.Windows.Forms.CheckBox();
			this.tbAddress = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbComment = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tabControl1.SuspendLayout();
			this.tabSymbol.SuspendLayout();
			this.tabSearch.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbSymbol
			// 
			resources.ApplyResources(this.tbSymbol, "tbSymbol");
			this.tbSymbol.Name = "tbSymbol";
			this.tbSymbol.TextChanged += new System.EventHandler(this.OnSymbolTextChanged);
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
			this.tabControl1.SelectedIndex = 1;
			this.tabControl1.ShowDropSelect = false;
			this.tabControl1.Style = VisualStyle.Plain;
			this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
				this.tabSymbol,
				this.tabSearch});
			this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
			this.tabControl1.TextTips = true;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			resources.ApplyResources(this.imageList1, "imageList1");
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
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
			this.treeSym.ClickExpand = ClickExpandAction.Expand;
			resources.ApplyResources(this.treeSym, "treeSym");
			this.treeSym.FocusNode = null;
			this.treeSym.HideLineNodes = null;
			this.treeSym.HotBackColor = System.Drawing.Color.Empty;
			this.treeSym.HotForeColor = System.Drawing.Color.Empty;
			this.treeSym.HotTrack = false;
			this.treeSym.ImageList = this.imageList1;
			this.treeSym.LabelEdit = false;
			this.treeSym.Name = "treeSym";
			this.treeSym.SelectedNode = null;
			this.treeSym.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
			this.treeSym.SelectMode = SelectMode.Single;
			this.treeSym.SelectOnGotFocus = true;
			this.treeSym.SelectSameLevel = true;
			this.treeSym.AfterSelect += new NodeEventHandler(this.OnSelect);
			this.treeSym.BeforeExpand += new CancelNodeEventHandler(this.OnExpand);
			this.treeSym.AfterCollapse += new NodeEventHandler(this.OnCollapse);
			this.treeSym.DoubleClick += new System.EventHandler(this.OnDoubleClickTree);
			this.treeSym.Enter += new System.EventHandler(this.OnTreeFocusChange);
			// 
			// tabSearch
			// 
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
			// treeSearch
			// 
			resources.ApplyResources(this.treeSearch, "treeSearch");
			this.treeSearch.ClickExpand = ClickExpandAction.Expand;
			this.treeSearch.FocusNode = null;
			this.treeSearch.HideLineNodes = null;
			this.treeSearch.HotBackColor = System.Drawing.Color.Empty;
			this.treeSearch.HotForeColor = System.Drawing.Color.Empty;
			this.treeSearch.HotTrack = false;
			this.treeSearch.ImageList = this.imageList1;
			this.treeSearch.LabelEdit = false;
			this.treeSearch.Name = "treeSearch";
			this.treeSearch.SelectedNode = null;
			this.treeSearch.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
			this.treeSearch.SelectMode = SelectMode.Single;
			this.treeSearch.SelectOnGotFocus = true;
			this.treeSearch.SelectSameLevel = true;
			this.treeSearch.AfterSelect += new NodeEventHandler(this.OnSelect);
			this.treeSearch.BeforeExpand += new CancelNodeEventHandler(this.OnExpand);
			this.treeSearch.AfterCollapse += new NodeEventHandler(this.OnCollapse);
			this.treeSearch.DoubleClick += new System.EventHandler(this.OnDoubleClickTree);
			this.treeSearch.Enter += new System.EventHandler(this.OnTreeFocusChange);
			// 
			// btSearch
			// 
			resources.ApplyResources(this.btSearch, "btSearch");
			this.btSearch.Name = "btSearch";
			this.btSearch.Click += new System.EventHandler(this.OnSearchClick);
			// 
			// tbSearch
			// 
			this.tbSearch.AcceptsReturn = true;
			resources.ApplyResources(this.tbSearch, "tbSearch");
			this.tbSearch.Name = "tbSearch";
			this.tbSearch.Enter += new System.EventHandler(this.OnSearchEnter);
			this.tbSearch.Leave += new System.EventHandler(this.OnSearchLeave);
			// 
			// btCancel
			// 
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.Click += new System.EventHandler(this.OnCancelClick);
			// 
			// btOK
			// 
			resources.ApplyResources(this.btOK, "btOK");
			this.btOK.Name = "btOK";
			this.btOK.Click += new System.EventHandler(this.OnOkClick);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tbDatatype
			// 
			resources.ApplyResources(this.tbDatatype, "tbDatatype");
			this.tbDatatype.Name = "tbDatatype";
			this.tbDatatype.ReadOnly = true;
			// 
			// btUpdateSymbols
			// 
			resources.ApplyResources(this.btUpdateSymbols, "btUpdateSymbols");
			this.btUpdateSymbols.Name = "btUpdateSymbols";
			this.btUpdateSymbols.UseVisualStyleBackColor = true;
			this.btUpdateSymbols.Click += new System.EventHandler(this.btUpdateSymbols_Click);
			// 
			// cbHideUnsupported
			// 
			resources.ApplyResources(this.cbHideUnsupported, "ckHideUnsupported");
			this.cbHideUnsupported.Checked = true;
			this.cbHideUnsupported.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbHideUnsupported.Name = "ckHideUnsupported";
			this.cbHideUnsupported.UseVisualStyleBackColor = true;
			this.cbHideUnsupported.CheckedChanged += new System.EventHandler(this.cbHideUnsupported_CheckedChanged);
			// 
			// tbAddress
			// 
			resources.ApplyResources(this.tbAddress, "tbAddress");
			this.tbAddress.Name = "tbAddress";
			this.tbAddress.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbComment
			// 
			resources.ApplyResources(this.tbComment, "tbComment");
			this.tbComment.Name = "tbComment";
			this.tbComment.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// TwinCATSymbolBrowser
			// 
			this.AcceptButton = this.btOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.tbComment);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbAddress);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbHideUnsupported);
			this.Controls.Add(this.btUpdateSymbols);
			this.Controls.Add(this.tbDatatype);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.tbSymbol);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TwinCATSymbolBrowser";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.tabControl1.ResumeLayout(false);
			this.tabSymbol.ResumeLayout(false);
			this.tabSearch.ResumeLayout(false);
			this.tabSearch.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
