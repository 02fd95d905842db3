/*
 * Implements a symbol browser form that shows one device's symbols both as a tree and as a
 * searchable grid, and fills the unit, comment and data-type fields for whichever symbol is
 * selected. The tree (CreateNode) and the grid (FillSearchGrid) walk the same ioczl hierarchy and
 * use the same hideUnsupported, standardOnly and dataTypeMode filter. OnSymbolTextChanged and
 * ShowSymbol keep the name box and the selection in step, using the shared updating flag so
 * neither handler re-triggers the other. Tree loading waits until a device is set and the form is
 * visible. In dialog mode OK passes the selected symbols to symbolProvider and leaves the form
 * open; otherwise OK closes it with a DialogResult.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client.IoManager
{
	internal partial class PlusControlSymbolBrowser : Form
	{
		/// <summary>
		/// Receives the chosen symbols through ioql in dialog mode; its ioma member is what
		/// OnUpdateSymbols passes on after a change.
		/// </summary>
		private iomzy symbolProvider;
		private bool dialogMode;
		/// <summary>
		/// Re-entrancy guard; while set, OnSymbolTextChanged, OnTreeAfterSelect and
		/// OnGridFocusedRowChanged return at once, so that selecting a node and writing its name
		/// into tbSymbol does not loop.
		/// </summary>
		private bool updating;
		private ioczm selectedSymbol;
		private DataTypeMode dataTypeMode;
		private ioczk device;
		/// <summary>
		/// Indices into imageList1; imgFolder is left at its default of 0, and GetImageIndex adds
		/// or subtracts 1 from the symbol indices to choose a variant image.
		/// </summary>
		private readonly int imgFolder;
		private readonly int imgFolderOpen = 1;
		private readonly int imgSymbol = 3;
		private readonly int imgControlSymbol = 6;
		private readonly int imgSearch = 8;
		private bool hideUnsupported;
		private bool standardOnly = false;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox tbSymbol;
		private System.Windows.Forms.Label label2;
		private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
		private Crownwood.DotNetMagic.Controls.TabPage tabSymbol;
		private Crownwood.DotNetMagic.Controls.TreeControl tree;
		private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
		private System.Windows.Forms.Button btSearch;
		private System.Windows.Forms.TextBox tbSearch;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbDatatype;
		private System.Windows.Forms.Button btUpdateSymbols;
		private System.Windows.Forms.CheckBox ckHideUnsupported;
		private System.Windows.Forms.CheckBox ckStandardOnly;
		private DevExpress.XtraGrid.GridControl gridSearch;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewSearch;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
		private System.Windows.Forms.TextBox tbUnit;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbComment;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox ckUseComment;

		public PlusControlSymbolBrowser(iomzy symbolProvider)
		{
			InitializeComponent();

			this.symbolProvider = symbolProvider;

			// AddStrip cuts the bitmap into images of imageList1.ImageSize width, so the index
			// fields above refer to positions in this strip.
			Bitmap bmp = iomf.dye("PlusControlSymbols.bmp");
			imageList1.Images.AddStrip(bmp);
			TabControlStyle.Style(tabControl1);
			tabSymbol.ImageIndex = imgFolder;
			tabSearch.ImageIndex = imgSearch;
			tabSymbol.Selected = true;

			ckUseComment.Checked = qualelia.Utility.Profiler.ReadProfileBool("PlusControl", "UseCommentAsName", false);
			
			// hideUnsupported is assigned before the box is checked because setting Checked to a
			// new value raises OnHideUnsupportedChanged, which reads the box and writes the
			// profile again; no device is set yet, so that rebuild finds nothing to fill.
			hideUnsupported = qualelia.Utility.Profiler.ReadProfileBool("PlusControl", "HideUnsupported", true);
			ckHideUnsupported.Checked = hideUnsupported;
			
			standardOnly = qualelia.Utility.Profiler.ReadProfileBool("PlusControl", "StandardOnly", false);
			ckStandardOnly.Checked = standardOnly;
		}

		/// <summary>
		/// true: Symbol-Browse
		/// false: Symbol-Select
		/// </summary>
		public bool DialogMode
		{
			get { return dialogMode; }
	        // In browse mode (false) OK closes the form with a DialogResult and only one item can
	        // be selected; in dialog mode (true) OK adds the selection, several items can be
	        // selected and Cancel only hides the form.
	        set
	        {
				dialogMode = value;
				if (!dialogMode)
				{
					btOK.Text = @"OK";
					btCancel.Text = iomf.ioma("Cancel");
			        tree.SelectMode = SelectMode.Single;
					gridViewSearch.OptionsSelection.MultiSelect = false;
				}
				else
				{
					btOK.Text = iomf.ioma("Add");
					btCancel.Text = iomf.ioma("Close");
			        tree.SelectMode = SelectMode.Multiple;
					gridViewSearch.OptionsSelection.MultiSelect = true;
				}
	        }
		}

		public DataTypeMode DataType
		{
			get { return dataTypeMode; }
			// Clearing the tree and grid discards icons and filtering computed for the old mode;
			// nothing is rebuilt here, so the empty tree is refilled by OnVisibleChanged the next
			// time the form is shown, or by ReloadSymbols.
			set
			{
				if (dataTypeMode == value)
					return;

				dataTypeMode = value;

				tree.Nodes.Clear();
				gridSearch.DataSource = null;
			}
		}

		public string Filter
		{
			get { return tbSymbol.Text; }
			set { tbSymbol.Text = value; }
		}
		public string DataTypeAsString
		{
			get { return tbDatatype.Text; }
			set { tbDatatype.Text = value; }
		}

		public ioczm SelectedSymbol
		{
			get { return selectedSymbol; }
		}

		public bool UseComment
		{
			get { return ckUseComment.Checked; }
		}

		public void SetDevice(int deviceId)
		{
			ioczk device = iomaaa.ioma.ioca(deviceId);
			// The same device instance is a no-op, so the current tree and selection are kept; a
			// hidden form defers loading to OnVisibleChanged.
			if (ReferenceEquals(device, this.device))
				return;
			tree.Nodes.Clear();
			this.device = device;
			if (Visible)
				LoadSymbols();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
			// An empty tree marks symbols as not yet loaded, which is why SetDevice, DataType and
			// ReloadSymbols clear it instead of reloading.
			if (Visible && tree.Nodes.Count == 0)
				LoadSymbols();
		}

		private void LoadSymbols()
		{
			if (device == null)
				return;

			device.ioca();
			string s = Filter;

			FillTree();
			if (tabSearch.Selected)
				OnSearch(this, EventArgs.Empty);
			// Blanking the text and then restoring it forces TextChanged to fire even if the name
			// is unchanged, so OnSymbolTextChanged selects that name again in the rebuilt tree or
			// grid.
			tbSymbol.Text = "";
			tbSymbol.Text = s;
		}

		private void FillTree()
		{
			FillTree(tree);
		}

		private void FillTree(TreeControl tc)
		{
			tc.Nodes.Clear();
			if (device == null || device.ioca == null)
				return;
			Node root = CreateNode(device.ioca);
			if (root == null)
				return;
			// A root with an empty name is not shown itself; its children become the top-level
			// nodes.
			if (root.Text == "")
			{
				foreach (Node i in root.Nodes)
					tc.Nodes.Add(i);
			}
			else
				tc.Nodes.Add(root);
		}

		/// <summary>
		/// Builds the subtree for one branch. The Key is the full symbol name, which is what
		/// GetNodeFromKey matches against. Returns null when neither child branches nor filtered
		/// symbols remain, so empty branches are pruned from the tree.
		/// </summary>
		private Node CreateNode(ioczl b)
		{
			Node n = new Node(b.Name, imgFolder);
			n.Key = b.GetFullSymbolName();
			n.Tag = b;
			foreach (ioczl child in b.ioct)
			{
				Node m = CreateNode(child);
				if (m != null)
					n.Nodes.Add(m);
			}

			foreach (ioczm symbol in b.iocbp)
			{
				// With hideUnsupported set, a symbol is skipped if iocc is false, or if the mode
				// is not Standard and iocb differs from "mode is Digital"; for example, in Digital
				// mode a symbol with iocb false is hidden.
				if (hideUnsupported && ((!symbol.iocc) || ((dataTypeMode != DataTypeMode.Standard) && ((dataTypeMode == DataTypeMode.Digital) != symbol.iocb))))
					continue;
				if (standardOnly && symbol.ioca)
					continue;

				Node node = new Node(symbol.Name, GetImageIndex(symbol));
				node.Key = symbol.GetFullSymbolName();
				node.Tag = symbol;
				n.Nodes.Add(node);
			}
			if (n.Nodes.Count == 0)
				return null;
			return n;
		}

		private int GetImageIndex(ioczm a)
		{
			// For example, a symbol with ioca set starts at 6, gives 7 if iocc is false, and gives
			// 5 if its iocb does not match a non-Standard mode; a plain symbol gives 4, 2 or 3 the
			// same way.
			int i = (a.ioca) ? imgControlSymbol : imgSymbol;
			if (!a.iocc)
				return i + 1;
			else if (dataTypeMode != DataTypeMode.Standard && (dataTypeMode == DataTypeMode.Digital) != a.iocb)
				return i - 1;
			else
				return i;
		}

		private void OnOK(object sender, EventArgs e)
		{
			if (dialogMode)
			{
				// The active tab decides whether grid rows or tree nodes are added.
				if (tabSearch.Selected)
					AddSelectedGridSymbols(true);
				else
					AddSelectedTreeSymbols(true);
			}
			else
				DialogResult = DialogResult.OK;
		}

		private void AddSelectedTreeSymbols(bool navigate)
		{
			TreeControl tc = tree;
			// Nodes are taken in the sorted order the tree control reports. Adding stops at the
			// first symbol for which ioql returns false, and unsupported symbols (iocc false) are
			// skipped.
			List<Node> selected = tc.SortedSelectedNodes;
			foreach (Node n in selected)
			{
				ioczm b = n.Tag as ioczm;
				if (b != null && b.iocc)
					if (!symbolProvider.ioql(b, ckUseComment.Checked))
						break;
			}

			if (navigate && selected.Count == 1)
			{
				// After a single add the selection moves ahead, so the next symbol can be added
				// with repeated clicks on the button.
				Node next = FindNextSymbolNode(selected[0]);
				if (next != null)
				{
					tc.ClearSelection();
					tc.SelectedNode = next;
				}
			}
		}

		/// <summary>
		/// Only following siblings are scanned; each one is expanded on the way, and the first leaf
		/// node holding a symbol is returned, or null if none follows.
		/// </summary>
		private Node FindNextSymbolNode(Node n)
		{
			for (Node i = n.NextNode; i != null; i = i.NextNode)
			{
				i.Expand();
				if (i.Parent != null &&
					i.Nodes.Count == 0 &&
					i.Tag is ioczm)
					return i;
			}
			return null;
		}

		private void OnCancel(object sender, EventArgs e)
		{
			if (dialogMode)
				Hide();
			else
				DialogResult = DialogResult.Cancel;
		}

		private void OnSymbolTextChanged(object sender, EventArgs e)
		{
			if (updating)
				return;
			string filter = Filter;
			updating = true;
			Node nNew = null;
			gridViewSearch.ClearSelection();
			gridViewSearch.FocusedRowHandle = GridControl.InvalidRowHandle;
			tree.DeselectAll();
			try
			{
				if (tabSearch.Selected)
				{
					GridView av = gridViewSearch;
					for (int i = 0; i < av.DataRowCount; ++i)
					{
						PlusControlGridSymbol gridSymbol = av.GetRow(i) as PlusControlGridSymbol;
						if (gridSymbol != null && gridSymbol.Name == filter)
						{
							av.ClearSelection();
							av.FocusedRowHandle = i;
							av.SelectRow(i);
							ShowSymbol(gridSymbol.Symbol, gridSymbol.Name, false);
							return;
						}
					}
				}
				else
				{
					TreeControl tc = tree;

					try
					{
						// An empty name or no device clears the detail fields; the finally below
						// then sets SelectedNode to null.
						if (filter.Length == 0 || device == null)
						{
							ShowSymbol(null, filter, false);
							return;
						}

						Node nAll = tc.GetNodeFromKey(filter);
						if (nAll != null)
						{
							nNew = nAll;
							ShowSymbol(nNew.Tag, filter, false);
							return;
						}
						// Tries ever shorter prefixes cut at each backslash and expands the
						// deepest branch found. For "A\B\C" it tries "A\B" and then "A"; the n > 0
						// test stops before a prefix that would be empty.
						string s = filter;
						int n = s.LastIndexOf('\\');
						while (n > 0)
						{
							s = s.Substring(0, n);
							nAll = tc.GetNodeFromKey(s);
							if (nAll != null)
							{
								nNew = nAll;
								nNew.Expand();
								ShowSymbol(nNew.Tag, filter, false);
								return;
							}
							n = s.LastIndexOf('\\');
						}
					}
					finally
					{
						// Runs on every exit path, so the tree selection always matches the
						// outcome: the exact node, the nearest branch, or no node.
						tc.SelectedNode = nNew;
					}
				}
			}
			finally
			{
				updating = false;
			}
		}

		private void OnSearch(object sender, EventArgs e)
		{
			using (new qualelia.Utility.WaitCursor())
			{
				gridSearch.DataSource = null;
                // The search text is uppercased and framed with asterisks before it goes to
                // SearchHelper.MatchString; "abc" becomes "*ABC*".
                string filter = "*" + tbSearch.Text.ToUpper() + "*";
				FillSearchGrid(gridSearch, filter);
			}
		}

		private void OnTreeDoubleClick(object sender, EventArgs e)
		{
			TreeControl tc = sender as TreeControl;
			if (btOK.Enabled && tc != null && tc.SelectedNode != null)
			{
				// Accepts the double-click only when the node under the mouse is the selected one,
				// so a double-click elsewhere in the tree does nothing.
				if (tc.GetNodeAt(tc.PointToClient(Cursor.Position)) != tc.SelectedNode)
					return;

				// double click
				if (dialogMode)
					AddSelectedTreeSymbols(false);
				else
					DialogResult = DialogResult.OK;
			}
		}

		private void OnTreeAfterSelect(TreeControl sender, NodeEventArgs e)
		{
			if (updating)
				return;
			if (e.Node == null || e.Node.Tag == null)
				ShowSymbol(null, Filter, true);
			else
				ShowSymbol(e.Node.Tag, e.Node.Key as string, true);

		}

		private void OnTreeBeforeExpand(TreeControl sender, CancelNodeEventArgs e)
		{
			// Only folder nodes swap between open and closed images; symbol images are left as
			// they are.
			if (e.Node.ImageIndex == imgFolder)
				e.Node.ImageIndex = e.Node.SelectedImageIndex = imgFolderOpen;
		}

		private void OnTreeAfterCollapse(TreeControl sender, NodeEventArgs e)
		{
			if (e.Node.ImageIndex == imgFolderOpen)
				e.Node.ImageIndex = e.Node.SelectedImageIndex = imgFolder;
		}

		private void ShowSymbol(object id, string fullname, bool isSymbolSelected)
		{
			// Ids that are not symbols, such as branch nodes, clear the detail fields because the
			// cast gives null.
			ioczm s = id as ioczm;
			selectedSymbol = s;
			if (selectedSymbol == null)
			{
				tbUnit.Text = "";
				tbComment.Text = "";
				tbDatatype.Text = "";
				tbDatatype.BackColor = System.Drawing.SystemColors.Control;
			}
			else
			{
				tbUnit.Text = s.iocbr;
				tbComment.Text = s.iocaa;
				tbDatatype.Text = s.ioce;
				tbDatatype.BackColor = GetDataTypeColor(s.iocd);
			}
			// OK is enabled only for a symbol with a matching data type (lime); empty (Control),
			// red and yellow all disable it.
			btOK.Enabled = tbDatatype.BackColor == Color.Lime;
			if (isSymbolSelected)
			{
				// Writing fullname into tbSymbol under the guard keeps OnSymbolTextChanged from
				// searching again for a name that is already selected.
				updating = true;
				tbSymbol.Text = fullname;
				updating = false;
			}
		}

		private Color GetDataTypeColor(qualelia.DataType d)
		{
			if (d == qualelia.DataType.Unassigned)
				return Color.Red;
			// Standard mode accepts any assigned type; otherwise Digital symbols match Digital
			// mode only and all other types match the other modes, with a mismatch shown yellow.
			if (dataTypeMode == DataTypeMode.Standard ||
				(d == qualelia.DataType.Digital) == (dataTypeMode == DataTypeMode.Digital))
				return Color.Lime;
			else
				return Color.Yellow;
		}

		private void OnSearchEnter(object sender, EventArgs e)
		{
			AcceptButton = btSearch;
		}

		private void OnSearchLeave(object sender, EventArgs e)
		{
			AcceptButton = btOK;
		}

		private void OnUpdateSymbols(object sender, EventArgs e)
		{
			if (device == null)
				return;
			using (new qualelia.Utility.WaitCursor())
			{
				List<ioczm> symbols = new List<ioczm>();
				List<ioczm> s = new List<ioczm>();
				// Takes a snapshot of the two symbol lists before calling iomaaa.ioma.ioma, so
				// that after a true result a second snapshot shows whether anything changed.
				if (device.ioca != null)
					device.ioca.ioca(symbols, s);

				if (iomaaa.ioma.ioma(device.ioch))
				{
					bool ccEvent = false;
					List<ioczm> symbols2 = new List<ioczm>();
					List<ioczm> s2 = new List<ioczm>();
					if (device.ioca != null)
					{
						device.ioca.ioca(symbols2, s2);
						if (SymbolsDiffer(symbols, symbols2) ||
							SymbolsDiffer(s, s2))
							ccEvent = true;
					}
					if (ccEvent)
					{
						// Only a detected difference passes symbolProvider.ioma on; a null value
						// is not passed.
						ioczc cc = symbolProvider.ioma;
						if (cc != null)
							iomaaa.ioma.ioma(cc);
					}
				}
			}
		}

		/// <summary>
		/// Compares position by position, so the order matters; a count mismatch returns true at
		/// once, and only Name and iocbr are compared.
		/// </summary>
		private bool SymbolsDiffer(List<ioczm> list1, List<ioczm> list2)
		{
			if (list1.Count != list2.Count)
				return true;

			for (int i = 0; i < list1.Count; ++i)
			{
				ioczm s1 = list1[i];
				ioczm s2 = list2[i];
				if (s1.Name != s2.Name)
					return true;
				if (s1.iocbr != s2.iocbr)
					return true;
			}
			return false;
		}

		private void OnHideUnsupportedChanged(object sender, EventArgs e)
		{
			hideUnsupported = ckHideUnsupported.Checked;
			string s = Filter;
			tree.Nodes.Clear();
			gridSearch.DataSource = null;
			// Only the visible tab is rebuilt; the other view stays empty until it is refilled.
			// The setting is then saved to the profile.
			if (tabSearch.Selected)
				OnSearch(sender, e);
			else
				FillTree();
			tbSymbol.Text = "";
			tbSymbol.Text = s;
			qualelia.Utility.Profiler.WriteProfileBool("PlusControl", "HideUnsupported", hideUnsupported);
		}

		private void OnStandardOnlyChanged(object sender, EventArgs e)
		{
			standardOnly = ckStandardOnly.Checked;
			string s = Filter;
			tree.Nodes.Clear();
			gridSearch.DataSource = null;
			if (tabSearch.Selected)
				OnSearch(sender, e);
			else
				FillTree();
			tbSymbol.Text = "";
			tbSymbol.Text = s;
			qualelia.Utility.Profiler.WriteProfileBool("PlusControl", "StandardOnly", standardOnly);
		}

		private void OnUseCommentChanged(object sender, EventArgs e)
		{
			qualelia.Utility.Profiler.WriteProfileBool("PlusControl", "UseCommentAsName", ckUseComment.Checked);
		}

		public void ReloadSymbols()
		{
			tree.Nodes.Clear();
			gridSearch.DataSource = null;
			// When hidden, only the clearing happens; OnVisibleChanged reloads once the form is
			// shown because the tree is empty.
			if (Visible)
				LoadSymbols();
		}

		private void OnGridCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			if (!(sender is GridView))
				return;

			if (e.Column.FieldName == "ImageIndex")
			{
				e.Appearance.FillRectangle(e.Cache, e.Bounds);
				// Centres the image in the cell; for example, a 40-pixel-wide cell with a 16-pixel
				// image places it 12 pixels in from the left.
				Point p = new Point(
					e.Bounds.X + (e.Bounds.Width - imageList1.ImageSize.Width) / 2,
					e.Bounds.Top + (e.Bounds.Height - imageList1.ImageSize.Height) / 2
					);
				int imageIndex = (int)e.CellValue;
				imageList1.Draw(e.Graphics, p, imageIndex);
				e.Handled = true;
			}
		}

		private void OnGridFocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			if (updating)
				return;
			GridView gridView = sender as GridView;
			if (gridView == null)
				return;

			PlusControlGridSymbol row = gridView.GetRow(e.FocusedRowHandle) as PlusControlGridSymbol;
			if (row != null)
				ShowSymbol(row.Symbol, row.Name, true);
			else
				ShowSymbol(null, "", true);
		}

		private void OnGridDoubleClick(object sender, EventArgs e)
		{
			GridView gridView = sender as GridView;
			// Only a single selected row hit on the focused row counts, which mirrors the node
			// check in OnTreeDoubleClick.
			if (btOK.Enabled && gridView != null && gridView.SelectedRowsCount == 1)
			{
				GridHitInfo hi = gridView.CalcHitInfo(gridView.GridControl.PointToClient(Cursor.Position));
				if (hi.IsValid && hi.InRow && hi.RowHandle == gridView.FocusedRowHandle)
				{
					if (dialogMode)
						AddSelectedGridSymbols(false);
					else
						DialogResult = DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// used by Dialog
		/// </summary>
		private void AddSelectedGridSymbols(bool navigate)
		{
			GridView gridView = gridViewSearch;

			int[] selRows = gridView.GetSelectedRows();
			foreach (int row in selRows)
			{
				PlusControlGridSymbol gridSymbol = gridView.GetRow(row) as PlusControlGridSymbol;
				ioczm s = gridSymbol != null ? gridSymbol.Symbol : null;
				if (s != null && s.iocc)
					if (!symbolProvider.ioql(s, ckUseComment.Checked))
						break;
			}

			// select next node if only one was selected
			if (navigate && selRows.Length == 1)
			{
				// Row handles are compared with DataRowCount, so the last row leaves the selection
				// unchanged; for example, with five rows, row 4 stays selected.
				int nextRow = selRows[0] + 1;
				if (nextRow < gridView.DataRowCount)
				{
					gridView.ClearSelection();
					gridView.SelectRow(nextRow);
					gridView.FocusedRowHandle = nextRow;
				}
			}
		}

		/// <summary>
		/// Grid row object; its property names match the column FieldNames ImageIndex, Name and
		/// DataType, and the data type text is copied once when the row is built.
		/// </summary>
		private class PlusControlGridSymbol
		{
			private string name;
			private int imageIndex;
			private string dataType;
			private ioczm symbol;

			public PlusControlGridSymbol(ioczm symbol, string fullName, int imageIndex)
			{
				this.symbol = symbol;
				name = fullName;
				this.imageIndex = imageIndex;
				dataType = symbol.ioce;
			}

			public string Name { get { return name; } }
			public int ImageIndex { get { return imageIndex; } }
			public string DataType { get { return dataType; } }
			public ioczm Symbol { get { return symbol; } }
		}
		
		/// <summary>
		/// Traverses tree and adds all symbols to the list
		/// </summary>
		private void FillSearchGrid(DevExpress.XtraGrid.GridControl gridControl, string sFind)
		{
			if (device == null || device.ioca == null)
				return;

			List<PlusControlGridSymbol> sym = new List<PlusControlGridSymbol>(64);
			FillSearchGrid(device.ioca, sFind, sym);
			// Replacing the data source leaves the grid's own focused row, which is selected again
			// so the selection stays visible.
			gridControl.DataSource = sym;
			gridViewSearch.ClearSelection();
			if (gridViewSearch.FocusedRowHandle != GridControl.InvalidRowHandle)
				gridViewSearch.SelectRow(gridViewSearch.FocusedRowHandle);
		}

		/// <summary>
		/// Traverses tree and adds all symbols to the list
		/// </summary>
		private void FillSearchGrid(ioczl b, string sFind, List<PlusControlGridSymbol> sym)
		{
			// Depth-first: the symbols of a branch are listed before those of its child branches,
			// in the order they are stored.
			foreach (ioczm s in b.iocbp)
			{
				// same filter as in tree view
				if (hideUnsupported && ((!s.iocc) || ((dataTypeMode != DataTypeMode.Standard) && ((dataTypeMode == DataTypeMode.Digital) != s.iocb))))
					continue;
				if (standardOnly && s.ioca)
					continue;

				string fullname = s.GetFullSymbolName();
				if (qualelia.Utility.SearchHelper.MatchString(sFind, fullname))
					sym.Add(new PlusControlGridSymbol(s, fullname, GetImageIndex(s)));
			}

			foreach (ioczl i in b.ioct)
				FillSearchGrid(i, sFind, sym);
		}

		private void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl tc, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{
			// Refreshes the detail fields from whatever the newly shown tab has selected, because
			// the tree and the grid each keep their own selection.
			if (newPage == tabSymbol) // symbol tab
			{
				// selects current selected symbol when tab is opened
				if (tree.SelectedNode != null)
				{
					ioczm s = tree.SelectedNode.Tag as ioczm;
					if (s != null)
					{
						ShowSymbol(s, s.GetFullSymbolName(), true);
						return;
					}
				}
			}
			else if (newPage == tabSearch) // search tab
			{
				PlusControlGridSymbol s = gridViewSearch.GetRow(gridViewSearch.FocusedRowHandle) as PlusControlGridSymbol;
				if (s != null)
				{
					ShowSymbol(s.Symbol, s.Name, true);
					return;
				}
			}

			// else, hide symbol fields
			ShowSymbol(null, "", true);
		}

		/// <summary>
		/// Disposes the designer container, which owns imageList1, before the form itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and wires the event handlers. The tab index set here is replaced by
		/// the constructor, which selects tabSymbol, and tbSearch's Enter and Leave switch the
		/// AcceptButton so that Enter runs a search while typing there.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlusControlSymbolBrowser));
			this.tbSymbol = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.tabSymbol = new Crownwood.DotNetMagic.Controls.TabPage();
			this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
			this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
			this.gridSearch = new DevExpress.XtraGrid.GridControl();
			this.gridViewSearch = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.btSearch = new System.Windows.Forms.Button();
			this.tbSearch = new System.Windows.Forms.TextBox();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.tbDatatype = new System.Windows.Forms.TextBox();
			this.btUpdateSymbols = new System.Windows.Forms.Button();
			this.ckHideUnsupported = new System.Windows.Forms.CheckBox();
			this.ckStandardOnly = new System.Windows.Forms.CheckBox();
			this.tbUnit = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbComment = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.ckUseComment = new System.Windows.Forms.CheckBox();
			this.tabControl1.SuspendLayout();
			this.tabSymbol.SuspendLayout();
			this.tabSearch.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridSearch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewSearch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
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
			this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2003;
			this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
				this.tabSymbol,
				this.tabSearch});
			this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
			this.tabControl1.TextTips = true;
			this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.OnTabSelectionChanged);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			resources.ApplyResources(this.imageList1, "imageList1");
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// tabSymbol
			// 
			this.tabSymbol.Controls.Add(this.tree);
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
			// tree
			// 
			this.tree.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
			resources.ApplyResources(this.tree, "treeSym");
			this.tree.FocusNode = null;
			this.tree.HideLineNodes = null;
			this.tree.HotBackColor = System.Drawing.Color.Empty;
			this.tree.HotForeColor = System.Drawing.Color.Empty;
			this.tree.HotTrack = false;
			this.tree.ImageList = this.imageList1;
			this.tree.LabelEdit = false;
			this.tree.Name = "treeSym";
			this.tree.SelectedNode = null;
			this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
			this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
			this.tree.SelectOnGotFocus = true;
			this.tree.SelectSameLevel = true;
			this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterSelect);
			this.tree.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.OnTreeBeforeExpand);
			this.tree.AfterCollapse += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterCollapse);
			this.tree.DoubleClick += new System.EventHandler(this.OnTreeDoubleClick);
			// 
			// tabSearch
			// 
			this.tabSearch.Controls.Add(this.gridSearch);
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
			// gridSearch
			// 
			resources.ApplyResources(this.gridSearch, "gridSearch");
			this.gridSearch.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gridSearch.EmbeddedNavigator.Anchor")));
			this.gridSearch.EmbeddedNavigator.Enabled = ((bool)(resources.GetObject("gridSearch.EmbeddedNavigator.Enabled")));
			this.gridSearch.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gridSearch.EmbeddedNavigator.ImeMode")));
			this.gridSearch.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("gridSearch.EmbeddedNavigator.TextLocation")));
			this.gridSearch.EmbeddedNavigator.TextStringFormat = resources.GetString("gridSearch.EmbeddedNavigator.TextStringFormat");
			this.gridSearch.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("gridSearch.EmbeddedNavigator.ToolTipIconType")));
			this.gridSearch.MainView = this.gridViewSearch;
			this.gridSearch.Name = "gridSearch";
			this.gridSearch.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repositoryItemTextEdit2});
			this.gridSearch.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridViewSearch});
			// 
			// gridViewSearch
			// 
			this.gridViewSearch.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridViewSearch.Appearance.FocusedCell.BackColor")));
			this.gridViewSearch.Appearance.FocusedCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridViewSearch.Appearance.FocusedCell.ForeColor")));
			this.gridViewSearch.Appearance.FocusedCell.Options.UseBackColor = true;
			this.gridViewSearch.Appearance.FocusedCell.Options.UseForeColor = true;
			this.gridViewSearch.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.gridColumn1,
				this.gridColumn2,
				this.gridColumn4});
			this.gridViewSearch.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.gridViewSearch.GridControl = this.gridSearch;
			this.gridViewSearch.Name = "gridViewSearch";
			this.gridViewSearch.OptionsBehavior.AutoSelectAllInEditor = false;
			this.gridViewSearch.OptionsBehavior.Editable = false;
			this.gridViewSearch.OptionsBehavior.KeepGroupExpandedOnSorting = false;
			this.gridViewSearch.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewSearch.OptionsCustomization.AllowFilter = false;
			this.gridViewSearch.OptionsDetail.AllowZoomDetail = false;
			this.gridViewSearch.OptionsDetail.EnableMasterViewMode = false;
			this.gridViewSearch.OptionsMenu.EnableColumnMenu = false;
			this.gridViewSearch.OptionsMenu.EnableFooterMenu = false;
			this.gridViewSearch.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridViewSearch.OptionsSelection.EnableAppearanceHideSelection = false;
			this.gridViewSearch.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridViewSearch.OptionsView.ShowGroupPanel = false;
			this.gridViewSearch.OptionsView.ShowIndicator = false;
			this.gridViewSearch.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnGridCustomDrawCell);
			this.gridViewSearch.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnGridFocusedRowChanged);
			this.gridViewSearch.DoubleClick += new System.EventHandler(this.OnGridDoubleClick);
			// 
			// gridColumn1
			// 
			this.gridColumn1.FieldName = "ImageIndex";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.OptionsColumn.FixedWidth = true;
			this.gridColumn1.OptionsColumn.ShowCaption = false;
			resources.ApplyResources(this.gridColumn1, "gridColumn1");
			// 
			// gridColumn2
			// 
			resources.ApplyResources(this.gridColumn2, "gridColumn2");
			this.gridColumn2.FieldName = "Name";
			this.gridColumn2.Name = "gridColumn2";
			// 
			// gridColumn4
			// 
			resources.ApplyResources(this.gridColumn4, "gridColumn4");
			this.gridColumn4.FieldName = "DataType";
			this.gridColumn4.Name = "gridColumn4";
			this.gridColumn4.OptionsColumn.FixedWidth = true;
			// 
			// repositoryItemTextEdit2
			// 
			resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
			this.repositoryItemTextEdit2.Mask.EditMask = resources.GetString("repositoryItemTextEdit2.Mask.EditMask");
			this.repositoryItemTextEdit2.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit2.Mask.IgnoreMaskBlank")));
			this.repositoryItemTextEdit2.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit2.Mask.SaveLiteral")));
			this.repositoryItemTextEdit2.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit2.Mask.ShowPlaceHolders")));
			this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
			// 
			// btSearch
			// 
			resources.ApplyResources(this.btSearch, "btSearch");
			this.btSearch.Name = "btSearch";
			this.btSearch.Click += new System.EventHandler(this.OnSearch);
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
			this.btCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// btOK
			// 
			resources.ApplyResources(this.btOK, "btOK");
			this.btOK.Name = "btOK";
			this.btOK.Click += new System.EventHandler(this.OnOK);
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
			this.btUpdateSymbols.Click += new System.EventHandler(this.OnUpdateSymbols);
			// 
			// ckHideUnsupported
			// 
			resources.ApplyResources(this.ckHideUnsupported, "ckHideUnsupported");
			this.ckHideUnsupported.Checked = true;
			this.ckHideUnsupported.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckHideUnsupported.Name = "ckHideUnsupported";
			this.ckHideUnsupported.UseVisualStyleBackColor = true;
			this.ckHideUnsupported.CheckedChanged += new System.EventHandler(this.OnHideUnsupportedChanged);
			// 
			// ckStandardOnly
			// 
			resources.ApplyResources(this.ckStandardOnly, "ckStandardOnly");
			this.ckStandardOnly.Name = "ckStandardOnly";
			this.ckStandardOnly.UseVisualStyleBackColor = true;
			this.ckStandardOnly.CheckedChanged += new System.EventHandler(this.OnStandardOnlyChanged);
			// 
			// tbUnit
			// 
			resources.ApplyResources(this.tbUnit, "tbUnit");
			this.tbUnit.Name = "tbUnit";
			this.tbUnit.ReadOnly = true;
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
			// ckUseComment
			// 
			resources.ApplyResources(this.ckUseComment, "ckUseComment");
			this.ckUseComment.Name = "ckUseComment";
			this.ckUseComment.UseVisualStyleBackColor = true;
			this.ckUseComment.CheckedChanged += new System.EventHandler(this.OnUseCommentChanged);
			// 
			// PlusControlSymbolBrowser
			// 
			this.AcceptButton = this.btOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.ckUseComment);
			this.Controls.Add(this.tbComment);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbUnit);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ckStandardOnly);
			this.Controls.Add(this.ckHideUnsupported);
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
			this.Name = "PlusControlSymbolBrowser";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.tabControl1.ResumeLayout(false);
			this.tabSymbol.ResumeLayout(false);
			this.tabSearch.ResumeLayout(false);
			this.tabSearch.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridSearch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewSearch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
