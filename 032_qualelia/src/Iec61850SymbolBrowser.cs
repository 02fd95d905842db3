/*
 * Lets the user pick an IEC 61850 data attribute from an address book in three ways: by browsing a
 * device, logical node and data object tree with an attribute grid; by a wildcard search; or by
 * typing the symbol name. SetConnection loads the address book and an optional data set, and
 * RefreshSymbols and FillTree build the tree. Each node's grid rows are built lazily by
 * BuildGridData. The symbol text box, the tree and both grids are kept in step through
 * SetSelection and OnSymbolTextChanged, and the updatingSelection flag stops their change events
 * from feeding back into each other. When online, a DiagConnection shared per address-book name
 * supplies live values, which are painted into the Value column as data arrives.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using qualelia.Utility;
using qualelia.Client;
using qualelia.IO.CC.SharedGui.Iec61850;
using System.Runtime.Remoting;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using CheckState = System.Windows.Forms.CheckState;

internal class Iec61850SymbolBrowser : Form
{
	public Iec61850SymbolBrowser(iomagd manager)
	{
		offlineText = iomf.ioma("OfflineMode");
		InitializeComponent();
		owner = manager;
		Bitmap symbols = iomf.dye("Iec61850Symbols.bmp");
		imageList1.Images.AddStrip(symbols);
		cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
		tabSymbol.ImageIndex = imageTabSymbols;
		tabSearch.ImageIndex = imageTabSearch;
		tabSymbol.Selected = true;
		// The designer leaves the box checked, so a stored false changes it and raises
		// OnHideUnsupportedChanged. With no address book yet, that handler only clears the views
		// and writes the setting back.
		hideUnsupported = qualelia.Utility.Profiler.ReadProfileBool("Iec61850", "HideUnsupported", true);
		ckHideUnsupported.Checked = hideUnsupported;
		// The trailing space lets SetConnection append the connection info straight after the
		// designer's title.
		baseTitle = Text + " ";
	}

	public bool AddMode
	{
		get
		{
			return addMode;
		}
		set
		{
			addMode = value;
			// In add mode the form stays open and OK adds signals, so both grids accept several
			// selected rows. Otherwise one picked row closes the dialog.
			if (!addMode)
			{
				btOK.Text = "OK";
				btCancel.Text = iomf.ioma("Cancel");
				gridViewSym.OptionsSelection.MultiSelect = false;
				gridViewSearch.OptionsSelection.MultiSelect = false;
			}
			else
			{
				btOK.Text = iomf.ioma("Add");
				btCancel.Text = iomf.ioma("Close");
				gridViewSym.OptionsSelection.MultiSelect = true;
				gridViewSearch.OptionsSelection.MultiSelect = true;
			}
		}
	}

	public DataTypeMode TypeMode
	{
		get
		{
			return typeMode;
		}
		set
		{
			if (typeMode == value)
			{
				return;
			}
			typeMode = value;
			// Each row's image index is computed from typeMode when the row is built. The tree and
			// grids are therefore dropped here, and the next RefreshSymbols rebuilds them, for
			// example on the next show, because the tree is then empty.
			treeSym.Nodes.Clear();
			gridSym.DataSource = null;
			gridSym.Tag = null;
			gridSearch.DataSource = null;
			gridSearch.Tag = null;
		}
	}

	public string SymbolName
	{
		get
		{
			return tbSymbol.Text;
		}
		set
		{
			tbSymbol.Text = value;
		}
	}

	public string DataTypeText
	{
		get
		{
			return tbDatatype.Text;
		}
		set
		{
			tbDatatype.Text = value;
		}
	}

	public iocadj SelectedAttribute
	{
		get
		{
			return selectedAttribute;
		}
	}

	public iocadj ResolveAttribute(iocadj attribute)
	{
		// Hands the current dataSet to the address book together with the attribute. Outside
		// data-set mode this is whatever RefreshSymbols last loaded, or null.
		return addressBook.ioca(attribute, dataSet);
	}

	public void SetConnection(CIec61850ConnectionConfig config, iocacz item)
	{
		// A null config detaches the form completely. The title is still reset below, depending on
		// item.
		if (config == null)
		{
			addressBook = null;
			treeSym.Nodes.Clear();
			dataSetName = "";
			useDataSet = false;
			connectionConfig = null;
			diagConnection = null;
		}
		else
		{
			needsRefresh = false;
			string adbName = config.AdbName;
			// A new address book is loaded only when the name changes; loading one makes a refresh
			// necessary.
			if (addressBook == null || addressBook.ioca != adbName)
			{
				treeSym.Nodes.Clear();
				addressBook = iomagc.ioma.ioca(adbName);
				needsRefresh = true;
			}
			connectionConfig = config;
			string newDataSetName = "";
			bool newUseDataSet = false;
			if (item != null)
			{
				// Example: iocny "DS1" selects data-set mode with dataSetName "DS1", while "" or
				// "dynamic" selects tree mode with an empty dataSetName.
				newUseDataSet = !string.IsNullOrEmpty(item.iocny) && item.iocny != "dynamic";
				newDataSetName = (newUseDataSet ? item.iocny : "");
			}
			if (dataSetName != newDataSetName)
			{
				dataSetName = newDataSetName;
				needsRefresh = true;
			}
			if (useDataSet != newUseDataSet)
			{
				useDataSet = newUseDataSet;
				needsRefresh = true;
			}
			// Connections are shared per address-book name. The events attached here are detached
			// again in OnVisibleChanged when the form hides.
			diagConnection = GetDiagConnection();
			diagConnection.Closed += new EventHandler(OnDiagConnectionClosed);
			diagConnection.DataReceived += new EventHandler(OnDiagDataReceived);
			IsOnline = diagConnection.IsConnected;
			// While the form is hidden, needsRefresh stays set and OnVisibleChanged does the
			// refresh on the next show. When nothing changed and the connection is live, the
			// stream that was paused on hide is resumed instead.
			if (Visible && needsRefresh)
			{
				RefreshSymbols();
			}
			else if (IsOnline && !needsRefresh)
			{
				diagConnection.Resume();
			}
		}
		if (item == null)
		{
			Text = baseTitle;
			return;
		}
		Text = baseTitle + iomf.ioma("Iec61850SymbolBrowserInfo", item.DataSetProp);
	}

	protected override void OnVisibleChanged(EventArgs e)
	{
		base.OnVisibleChanged(e);
		qualelia.Logging.qualeliaLogger.DebugFormat("In OnVisibleChanged: {0}", Visible);
		if (Visible)
		{
			// The tree is empty on first show or after TypeMode or ReloadSymbols cleared it, so
			// either case triggers a full rebuild.
			if (treeSym.Nodes.Count == 0 || needsRefresh)
			{
				RefreshSymbols();
				return;
			}
		}
		else if (diagConnection != null)
		{
			if (diagConnection.IsConnected)
			{
				// Hiding pauses the live stream and detaches the handlers, so a hidden form
				// neither repaints nor holds events from the shared connection.
				diagConnection.Pause();
			}
			diagConnection.Closed -= new EventHandler(OnDiagConnectionClosed);
			diagConnection.DataReceived -= new EventHandler(OnDiagDataReceived);
		}
	}

	private void OnTabSelectionChanged(TabControl sender, TabPage oldPage, TabPage newPage)
	{
		// Starts reading values for the grid that just became visible, then mirrors that grid's
		// focused row into the symbol and type boxes.
		GridControl grid = null;
		if (newPage == tabSymbol)
		{
			grid = gridSym;
		}
		else if (newPage == tabSearch)
		{
			grid = gridSearch;
		}
		if (grid != null)
		{
			StartReading(grid);
			GridView view = grid.MainView as GridView;
			GridDataAttribute row = view.GetRow(view.FocusedRowHandle) as GridDataAttribute;
			if (row != null)
			{
				SetSelection(row.Attribute, row.FullName, true);
				return;
			}
		}
		// Reached with no matching grid or no focused row; it clears the selection and empties the
		// symbol text.
		SetSelection(null, "", true);
	}

	private void RefreshSymbols()
	{
		// Cleared first, so a pending refresh is considered done even when no address book is
		// loaded.
		needsRefresh = false;
		if (addressBook == null)
		{
			return;
		}
		addressBook.ioca();
		if (useDataSet)
		{
			dataSet = addressBook.ioca(dataSetName);
		}
		string symbol = SymbolName;
		FillTree();
		if (tabSearch.Selected)
		{
			OnSearchClick(this, EventArgs.Empty);
		}
		// Assigning the same text would raise no TextChanged event. Blanking it first makes
		// OnSymbolTextChanged run and reselect the remembered symbol in the freshly built tree and
		// grids.
		tbSymbol.Text = "";
		tbSymbol.Text = symbol;
		// Simulates a focus change so that the type box and the OK button reflect the grid's
		// current row.
		OnGridFocusedRowChanged(gridViewSym, new FocusedRowChangedEventArgs(0, gridViewSym.FocusedRowHandle));
	}

	private List<iocadr> GetSortedDataObjects(Dictionary<Iec61850FC, List<iocadr>> objectsByFC)
	{
		// Flattens the per-FC lists, keeping only keys whose integer value lies in 0..19, and
		// sorts the result by name, then by FC.
		List<iocadr> result = new List<iocadr>();
		foreach (KeyValuePair<Iec61850FC, List<iocadr>> entry in objectsByFC)
		{
			int fcValue = (int)entry.Key;
			if (fcValue >= 0 && fcValue < 20)
			{
				result.AddRange(entry.Value);
			}
		}
		result.Sort(new Comparison<iocadr>(CompareDataObjects));
		return result;
	}

	private int CompareDataObjects(iocadr x, iocadr y)
	{
		// Equal names fall through to the FC order. Objects sharing a name thus end up adjacent,
		// which AddLogicalNode relies on to merge them.
		int result = x.Name.CompareTo(y.Name);
		if (result != 0)
		{
			return result;
		}
		return CompareFC(x.ioir, y.ioir);
	}

	private int CompareFC(Iec61850FC x, Iec61850FC y)
	{
		// Ranks follow the enum's declaration order. A value missing from fcOrder gets rank 100
		// and sorts last. Example: ranks 2 and 5 give -3, and equal ranks fall back to comparing
		// the enum names as strings.
		int indexX = Array.IndexOf(fcOrder, x);
		int indexY = Array.IndexOf(fcOrder, y);
		if (indexX < 0)
		{
			indexX = 100;
		}
		if (indexY < 0)
		{
			indexY = 100;
		}
		int diff = indexX - indexY;
		if (diff != 0)
		{
			return diff;
		}
		return x.ToString().CompareTo(y.ToString());
	}

	private void FillTree()
	{
		treeSym.Nodes.Clear();
		if (addressBook == null)
		{
			return;
		}
		if (useDataSet)
		{
			// Data-set mode shows one flat grid of the data set's attributes with full names. The
			// tree and splitter are hidden, and AfterSelect never drives the grid.
			if (dataSet == null)
			{
				return;
			}
			treeSym.Visible = false;
			splitter1.Visible = false;
			NodeData data = new NodeData();
			data.DataSetName = dataSet.GetFullSymbolName();
			data.UseRelativeNames = false;
			data.Attributes = addressBook.ioca(dataSet);
			BuildGridData(data);
			gridSym.DataSource = data.Rows;
			gridSym.Tag = data;
			StartReading(gridSym);
			return;
		}
		splitter1.Visible = true;
		treeSym.Visible = true;
		// Tree mode builds device, then logical node, then data object nodes. Devices without any
		// surviving logical node are removed, and the remaining ones are expanded.
		foreach (iocadk device in addressBook.iocb)
		{
			Node deviceNode = new Node(device.Name, imageDevice);
			deviceNode.Key = device.GetFullSymbolName();
			deviceNode.Tag = device;
			treeSym.Nodes.Add(deviceNode);
			foreach (iocadl logicalNode in device.ioccm)
			{
				AddLogicalNode(deviceNode, logicalNode);
			}
			if (deviceNode.Nodes.Count == 0)
			{
				treeSym.Nodes.Remove(deviceNode);
			}
			else
			{
				deviceNode.Expand();
			}
		}
	}

	private void AddLogicalNode(Node parent, iocadl logicalNode)
	{
		// The tree is taken from the parent, which the caller has already added, so GetNodeFromKey
		// can find data-object nodes already built.
		TreeControl tree = parent.TreeControl;
		Node node = new Node(logicalNode.Name, imageLogicalNode);
		node.Tag = logicalNode;
		node.Key = logicalNode.GetFullSymbolName();
		parent.Nodes.Add(node);
		foreach (iocadr dataObject in GetSortedDataObjects(logicalNode.ioccn))
		{
			if (!hideUnsupported || HasSupportedAttributes(dataObject.iocav))
			{
				string key = dataObject.GetFullSymbolName();
				// Data objects with the same full symbol name but different FCs share one key. The
				// first creates the node, and each later one is appended to the same NodeData, so
				// one tree node lists the attributes of every FC.
				Node objectNode = tree.GetNodeFromKey(key);
				if (objectNode == null)
				{
					NodeData data = new NodeData();
					data.Attributes = new List<iocadn>();
					objectNode = new Node(dataObject.Name, imageDataObject);
					objectNode.Tag = data;
					objectNode.Key = key;
					node.Nodes.Add(objectNode);
				}
				(objectNode.Tag as NodeData).Attributes.Add(dataObject);
			}
		}
		// Logical nodes left without any data object, for example because all were unsupported and
		// hidden, are pruned.
		if (node.Nodes.Count == 0)
		{
			parent.Nodes.Remove(node);
		}
	}

	private bool HasSupportedAttributes(List<iocadn> attributes)
	{
		// Returns true as soon as any iocado leaf has iocc set, searching iocadp children
		// depth-first. An empty list yields false.
		foreach (iocadn attribute in attributes)
		{
			iocado leaf = attribute as iocado;
			if (leaf != null && leaf.iocc)
			{
				return true;
			}
			if (attribute is iocadp && HasSupportedAttributes((attribute as iocadp).iocav))
			{
				return true;
			}
		}
		return false;
	}

	private void OnTreeAfterSelect(TreeControl sender, NodeEventArgs e)
	{
		// Only data-object nodes carry NodeData; device and logical-node nodes carry their model
		// object and clear the grid.
		NodeData data = e.Node.Tag as NodeData;
		if (data != null)
		{
			if (!data.HasRows)
			{
				// Rows are built once per node and reused on later selections until the tree is
				// rebuilt.
				BuildGridData(data);
			}
			gridViewSym.FocusedRowHandle = 0;
			gridSym.DataSource = data.Rows;
			gridSym.Tag = data;
			// During a text-driven update, OnSymbolTextChanged picks the grid row itself, so the
			// usual focus handling is skipped.
			if (!updatingSelection)
			{
				OnGridFocusedRowChanged(gridViewSym, new FocusedRowChangedEventArgs(0, gridViewSym.FocusedRowHandle));
			}
		}
		else
		{
			gridSym.DataSource = null;
			gridSym.Tag = null;
		}
		if (tabSymbol.Selected)
		{
			StartReading(gridSym);
		}
		if (updatingSelection)
		{
			return;
		}
		if (e.Node == null || e.Node.Tag == null)
		{
			SetSelection(null, tbSymbol.Text, true);
			return;
		}
		// With no rows, the node's own object becomes the selection. It is not an iocado, so OK
		// stays disabled and only the symbol text changes.
		if (gridViewSym.DataRowCount == 0)
		{
			SetSelection(e.Node.Tag, e.Node.Key as string, true);
		}
	}

	private void BuildGridData(NodeData data)
	{
		data.Rows = new List<GridDataAttribute>();
		// A prefix of "" yields names relative to the data object, while null makes every row use
		// the attribute's full symbol name.
		AddAttributes(data.Attributes, data.UseRelativeNames ? "" : null, data.Rows);
	}

	private void AddAttributes(List<iocadn> attributes, string prefix, List<GridDataAttribute> rows)
	{
		foreach (iocadn attribute in attributes)
		{
			if (attribute is iocado)
			{
				AddAttribute(attribute as iocado, prefix, rows);
			}
			else if (attribute is iocadq)
			{
				iocadq array = attribute as iocadq;
				// Example: with prefix "" and a two-element array named "arr", the elements get
				// the prefixes "arr[0]." and "arr[1].". Under null, every element keeps a null
				// prefix.
				string format = (prefix != null) ? (prefix + array.Name + "[{0}].") : null;
				for (int i = 0; i < array.iocaw; i++)
				{
					iocadq element = new iocadq(array, i);
					AddAttributes(element.iocav, (prefix != null) ? string.Format(format, i) : null, rows);
				}
			}
			else if (attribute is iocadp)
			{
				iocadp structure = attribute as iocadp;
				AddAttributes(structure.iocav, (prefix != null) ? (prefix + structure.Name + ".") : null, rows);
			}
		}
	}

	private void AddAttribute(iocado attribute, string prefix, List<GridDataAttribute> rows)
	{
		// Unsupported leaves are left out only while hiding is on. Otherwise they appear with the
		// unsupported image.
		if (hideUnsupported && !attribute.iocc)
		{
			return;
		}
		string name = (prefix != null) ? (prefix + attribute.Name) : attribute.GetFullSymbolName();
		rows.Add(new GridDataAttribute(attribute, GetImageIndex(attribute), name));
	}

	private int GetImageIndex(iocado attribute)
	{
		// Analog mode marks attributes with ioca set as a mismatch, and Digital mode marks those
		// without it. Every other mode shows any supported leaf as supported.
		if (attribute.iocc)
		{
			switch (typeMode)
			{
			case DataTypeMode.Analog:
				if (!attribute.ioca)
				{
					return imageSupported;
				}
				return imageMismatch;
			case DataTypeMode.Digital:
				if (!attribute.ioca)
				{
					return imageMismatch;
				}
				return imageSupported;
			default:
				return imageSupported;
			}
		}
		return imageUnsupported;
	}

	private void OnGridCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
	{
		GridView view = sender as GridView;
		if (view == null)
		{
			return;
		}
		if (e.Column.FieldName == "ImageIndex")
		{
			e.Appearance.FillRectangle(e.Cache, e.Bounds);
			// Centres the image in the cell. Example: a 40-pixel-wide cell and a 16-pixel image
			// place it 12 pixels from the left edge.
			Point location = new Point(e.Bounds.X + (e.Bounds.Width - imageList1.ImageSize.Width) / 2, e.Bounds.Top + (e.Bounds.Height - imageList1.ImageSize.Height) / 2);
			int imageIndex = (int)e.CellValue;
			imageList1.Draw(e.Graphics, location, imageIndex);
			e.Handled = true;
			return;
		}
		if (e.Column.FieldName == "Value")
		{
			if (!IsOnline)
			{
				e.DisplayText = offlineText;
				e.Appearance.ForeColor = Color.Red;
			}
			else
			{
				GridDataAttribute row = view.GetRow(e.RowHandle) as GridDataAttribute;
				// Live values are looked up by the name without the FC. A null result means
				// nothing has been received for that item yet.
				string value = diagConnection.GetValue(row.FullNameWithoutFC);
				Color color = Color.Black;
				if (value == null)
				{
					e.DisplayText = "";
				}
				else if (value.StartsWith("~NA~"))
				{
					e.DisplayText = iomf.ioma("error");
					if (value.Length > 4)
					{
						e.DisplayText += " (" + value.Substring(4) + ")";
					}
					color = Color.Red;
				}
				else
				{
					e.DisplayText = value;
				}
				e.Appearance.ForeColor = color;
			}
			e.Appearance.BackColor = Color.White;
		}
	}

	private void OnGridFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
	{
		// Ignored while selection is being pushed from the text box, which would otherwise
		// overwrite the typed text.
		if (updatingSelection)
		{
			return;
		}
		GridView view = sender as GridView;
		if (view == null)
		{
			return;
		}
		GridDataAttribute row = view.GetRow(e.FocusedRowHandle) as GridDataAttribute;
		if (row != null)
		{
			SetSelection(row.Attribute, row.FullName, true);
			return;
		}
		// Without a row, the symbol grid falls back to the selected tree node's key as the
		// displayed symbol.
		if (view == gridViewSym && treeSym.SelectedNode != null)
		{
			SetSelection(null, treeSym.SelectedNode.Key.ToString(), true);
			return;
		}
		SetSelection(null, "", true);
	}

	private void OnGridDoubleClick(object sender, EventArgs e)
	{
		GridView view = sender as GridView;
		// Acts only when OK is allowed, exactly one row is selected and the click hit the focused
		// row, so double-clicking a header or blank area does nothing.
		if (btOK.Enabled && view != null && view.SelectedRowsCount == 1)
		{
			GridHitInfo hit = view.CalcHitInfo(view.GridControl.PointToClient(Cursor.Position));
			if (hit.IsValid && hit.InRow && hit.RowHandle == view.FocusedRowHandle)
			{
				if (addMode)
				{
					AddSelectedSignals(false);
					return;
				}
				DialogResult = DialogResult.OK;
			}
		}
	}

	private void OnSymbolTextChanged(object sender, EventArgs e)
	{
		if (updatingSelection)
		{
			return;
		}
		string symbol = tbSymbol.Text;
		// The flag blocks the AfterSelect, FocusedRowChanged and SetSelection feedback triggered
		// by the changes below. The finally block clears it even on the early returns.
		updatingSelection = true;
		Node selectedNode = null;
		try
		{
			gridViewSearch.ClearSelection();
			gridViewSearch.FocusedRowHandle = int.MinValue;
			gridViewSym.ClearSelection();
			gridViewSym.FocusedRowHandle = int.MinValue;
			treeSym.DeselectAll();
			// An empty symbol or a missing address book still leaves the tree and grids deselected
			// by the steps above.
			if (symbol.Length == 0 || addressBook == null)
			{
				SetSelection(null, symbol, false);
				return;
			}
			Node node = treeSym.GetNodeFromKey(symbol);
			if (node != null)
			{
				selectedNode = node;
				SetSelection(selectedNode.Tag, symbol, false);
				return;
			}
			// Walks up the dotted path until a node matches. Example: "LD1.LLN0.Mod.stVal" tries
			// "LD1.LLN0.Mod", then "LD1.LLN0", then "LD1". The loop stops once no '.' remains past
			// position 0.
			string path = symbol;
			int index = path.LastIndexOf('.');
			while (index > 0)
			{
				path = path.Substring(0, index);
				node = treeSym.GetNodeFromKey(path);
				if (node != null)
				{
					selectedNode = node;
					SetSelection(selectedNode.Tag, symbol, false);
					return;
				}
				index = path.LastIndexOf('.');
			}
		}
		finally
		{
			// Selecting the node raises AfterSelect, which swaps the symbol grid's rows before
			// SelectGridRow searches them. Only the visible tab's grid updates the type box.
			treeSym.SelectedNode = selectedNode;
			SelectGridRow(symbol, gridViewSym, tabSymbol.Selected);
			SelectGridRow(symbol, gridViewSearch, tabSearch.Selected);
			updatingSelection = false;
		}
	}

	private void SelectGridRow(string symbol, GridView view, bool updateSelection)
	{
		// The first pass matches the full name including the FC. The second pass below accepts a
		// name typed without the FC, but still reports the row's full name.
		for (int i = 0; i < view.DataRowCount; i++)
		{
			GridDataAttribute row = view.GetRow(i) as GridDataAttribute;
			if (row != null && row.FullName == symbol)
			{
				view.ClearSelection();
				view.FocusedRowHandle = i;
				view.SelectRow(i);
				if (updateSelection)
				{
					SetSelection(row.Attribute, row.FullName, false);
				}
				return;
			}
		}
		for (int i = 0; i < view.DataRowCount; i++)
		{
			GridDataAttribute row = view.GetRow(i) as GridDataAttribute;
			if (row != null && row.FullNameWithoutFC == symbol)
			{
				view.ClearSelection();
				view.FocusedRowHandle = i;
				view.SelectRow(i);
				if (updateSelection)
				{
					SetSelection(row.Attribute, row.FullName, false);
				}
				return;
			}
		}
	}

	private void SetSelection(object item, string symbol, bool updateText)
	{
		iocado attribute = item as iocado;
		selectedAttribute = attribute;
		// With no attribute selected, the type box is blanked and greyed and OK is disabled.
		if (selectedAttribute == null)
		{
			tbDatatype.Text = "";
			btOK.Enabled = false;
			tbDatatype.BackColor = SystemColors.Control;
		}
		else
		{
			tbDatatype.Text = attribute.iocy;
			Color color = GetCompatibilityColor(attribute.iocc, attribute.ioca, attribute.iocb);
			tbDatatype.BackColor = color;
			// OK is enabled only for a full match (lime). Orange type mismatches and red
			// unsupported attributes can be inspected but not accepted.
			btOK.Enabled = (color == Color.Lime);
		}
		if (updateText)
		{
			// Writing the text box would otherwise re-enter OnSymbolTextChanged and reselect from
			// the text just produced.
			updatingSelection = true;
			tbSymbol.Text = symbol;
			updatingSelection = false;
		}
	}

	private Color GetCompatibilityColor(bool supported, bool isDigital, bool isTime)
	{
		// Example: a supported digital attribute in Analog mode gives orange. In Time mode only
		// iocb counts, and an unknown mode gives red.
		if (!supported)
		{
			return Color.Red;
		}
		switch (typeMode)
		{
		case DataTypeMode.Auto:
			return Color.Lime;
		case DataTypeMode.Analog:
			if (isDigital)
			{
				return Color.Orange;
			}
			return Color.Lime;
		case DataTypeMode.Digital:
			if (!isDigital)
			{
				return Color.Orange;
			}
			return Color.Lime;
		case DataTypeMode.Time:
			if (!isTime)
			{
				return Color.Orange;
			}
			return Color.Lime;
		default:
			return Color.Red;
		}
	}

	private void OnSearchTextEnter(object sender, EventArgs e)
	{
		// While the search box has focus, Enter runs the search instead of pressing OK; leaving
		// the box restores OK.
		AcceptButton = btSearch;
	}

	private void OnSearchTextLeave(object sender, EventArgs e)
	{
		AcceptButton = btOK;
	}

	private void OnSearchClick(object sender, EventArgs e)
	{
		using (new WaitCursor())
		{
			// Example: "pos" becomes "*POS*". Case is folded to upper on the pattern side only,
			// and matching is left to SearchHelper.MatchString.
			string pattern = "*" + tbSearch.Text.ToUpper() + "*";
			Search(pattern);
		}
	}

	private void Search(string pattern)
	{
		gridSearch.DataSource = null;
		gridSearch.Tag = null;
		List<iocadn> attributes = null;
		NodeData data = new NodeData();
		data.UseRelativeNames = false;
		// The search covers either the data set's attributes or every sorted data object of every
		// logical node. A missing data set or address book leaves the grid empty, and reading is
		// still restarted with no items.
		if (useDataSet)
		{
			if (dataSet != null)
			{
				attributes = addressBook.ioca(dataSet);
				data.DataSetName = dataSet.GetFullSymbolName();
			}
		}
		else if (addressBook != null)
		{
			attributes = new List<iocadn>();
			foreach (iocadk device in addressBook.iocb)
			{
				foreach (iocadl logicalNode in device.ioccm)
				{
					attributes.AddRange(GetSortedDataObjects(logicalNode.ioccn));
				}
			}
		}
		if (attributes == null || attributes.Count == 0)
		{
			StartReading(gridSearch);
			return;
		}
		// The match list starts at the source list's capacity. Matches are collected as whole
		// attributes and then expanded to leaf rows with full names by BuildGridData.
		data.Attributes = new List<iocadn>(attributes.Capacity);
		CollectMatches(attributes, "", pattern, data.Attributes);
		BuildGridData(data);
		gridSearch.DataSource = data.Rows;
		gridSearch.Tag = data;
		gridViewSearch.ClearSelection();
		// int.MinValue means no focused row; any other focused row is reselected after the data
		// source changes.
		if (gridViewSearch.FocusedRowHandle != int.MinValue)
		{
			gridViewSearch.SelectRow(gridViewSearch.FocusedRowHandle);
		}
		StartReading(gridSearch);
	}

	private void CollectMatches(List<iocadn> attributes, string prefix, string pattern, List<iocadn> matches)
	{
		// Top-level entries are matched by full symbol name, nested ones by the prefix plus their
		// name. A match is added whole and not descended into, while a non-matching iocadp is
		// searched inside.
		foreach (iocadn attribute in attributes)
		{
			string name = (prefix.Length == 0) ? attribute.GetFullSymbolName() : (prefix + attribute.Name);
			if (SearchHelper.MatchString(pattern, name))
			{
				matches.Add(attribute);
			}
			else if (attribute is iocadp)
			{
				CollectMatches((attribute as iocadp).iocav, name + ".", pattern, matches);
			}
		}
	}

	private void OnOkClick(object sender, EventArgs e)
	{
		if (addMode)
		{
			AddSelectedSignals(true);
			return;
		}
		DialogResult = DialogResult.OK;
	}

	private void AddSelectedSignals(bool advance)
	{
		// Works on the grid of the visible tab. Unsupported rows are skipped, and the loop stops
		// at the first row the owner's ioql rejects.
		GridView view = tabSymbol.Selected ? gridViewSym : gridViewSearch;
		int[] rows = view.GetSelectedRows();
		foreach (int rowHandle in rows)
		{
			GridDataAttribute row = view.GetRow(rowHandle) as GridDataAttribute;
			if (row != null)
			{
				iocado attribute = row.Attribute as iocado;
				if (attribute != null && attribute.iocc)
				{
					if (!owner.ioql(attribute, row.FullName))
					{
						break;
					}
				}
			}
		}
		if (advance)
		{
			// With one row added via OK, focus advances to the next row, or past the last row to
			// the next data-object node in tree mode, so the user can add signals one after
			// another.
			if (rows.Length == 1)
			{
				int next = rows[0] + 1;
				if (next < view.DataRowCount)
				{
					view.ClearSelection();
					view.SelectRow(next);
					view.FocusedRowHandle = next;
					return;
				}
				if (tabSymbol.Selected && !useDataSet)
				{
					Node nextNode = FindNextLeafNode(treeSym.SelectedNode);
					if (nextNode != null)
					{
						treeSym.SelectedNode = nextNode;
						return;
					}
				}
			}
		}
	}

	private Node FindNextLeafNode(Node node)
	{
		// Follows NextNode links from the given node, expanding each one, and returns the first
		// child node that has no children and carries NodeData. It returns null when the chain
		// ends.
		for (Node next = node.NextNode; next != null; next = next.NextNode)
		{
			next.Expand();
			if (next.Parent != null && next.Nodes.Count == 0 && next.Tag is NodeData)
			{
				return next;
			}
		}
		return null;
	}

	private void OnCancelClick(object sender, EventArgs e)
	{
		if (addMode)
		{
			// In add mode, Cancel only hides the form so it can be shown again with its state
			// intact.
			Hide();
			return;
		}
		DialogResult = DialogResult.Cancel;
	}

	private void OnUpdateSymbolsFinished(string error)
	{
		// The callback can arrive on another thread, so the call is marshalled to the UI thread
		// and waits there. The button is re-enabled before any error is shown.
		if (InvokeRequired)
		{
			Invoke(new Action<string>(OnUpdateSymbolsFinished), error);
			return;
		}
		Cursor = Cursors.Default;
		btUpdateSymbols.Enabled = true;
		if (!string.IsNullOrEmpty(error))
		{
			MessageBox.Show(this, error, btUpdateSymbols.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		iomagc.ioma.iokf(true);
	}

	private void OnUpdateSymbolsClick(object sender, EventArgs e)
	{
		// The wait cursor and the disabled button stay until UpdateSymbolsCallback.Finished
		// reaches OnUpdateSymbolsFinished.
		Cursor = Cursors.WaitCursor;
		btUpdateSymbols.Enabled = false;
		owner.ioma(new UpdateSymbolsCallback(this));
	}

	public void ReloadSymbols()
	{
		// Drops every built view. A visible form rebuilds at once, and a hidden one on the next
		// show, because the tree is then empty.
		treeSym.Nodes.Clear();
		gridSym.DataSource = null;
		gridSym.Tag = null;
		gridSearch.DataSource = null;
		gridSearch.Tag = null;
		if (Visible)
		{
			RefreshSymbols();
		}
	}

	private void OnHideUnsupportedChanged(object sender, EventArgs e)
	{
		// Rebuilds the tree and the search results under the new setting, restores the typed
		// symbol through the same blank-then-set step as RefreshSymbols, and stores the choice in
		// the profile.
		hideUnsupported = ckHideUnsupported.Checked;
		string symbol = SymbolName;
		treeSym.Nodes.Clear();
		gridSym.DataSource = null;
		gridSym.Tag = null;
		gridSearch.DataSource = null;
		gridSearch.Tag = null;
		FillTree();
		if (tabSearch.Selected)
		{
			OnSearchClick(this, EventArgs.Empty);
		}
		tbSymbol.Text = "";
		tbSymbol.Text = symbol;
		qualelia.Utility.Profiler.WriteProfileBool("Iec61850", "HideUnsupported", hideUnsupported);
	}

	private bool IsOnline
	{
		get
		{
			return online;
		}
		set
		{
			// Besides the button, the visible grid's Value column is repainted so cells switch
			// between live values and the offline text.
			online = value;
			btOnline.Text = iomf.ioma((online) ? "Online" : "Offline");
			btOnline.ForeColor = (online) ? Color.Green : Color.Red;
			InvalidateValueColumn((tabSearch.Selected) ? gridViewSearch : gridViewSym);
		}
	}

	public static void DisposeConnections()
	{
		// The dictionary is shared by all browser forms. An exception from a Dispose ends the
		// loop, and the dictionary is still dropped afterwards.
		lock (connectionsLock)
		{
			if (connections == null)
			{
				return;
			}
			try
			{
				foreach (KeyValuePair<string, DiagConnection> entry in connections)
				{
					entry.Value.Dispose();
				}
			}
			catch (Exception)
			{
			}
			connections = null;
		}
	}

	private DiagConnection GetDiagConnection()
	{
		if (connectionConfig == null)
		{
			return null;
		}
		string adbName = connectionConfig.AdbName;
		lock (connectionsLock)
		{
			// One connection per address-book name is created on demand and kept until
			// DisposeConnections, so reopening the browser for the same book reuses it.
			if (connections == null)
			{
				connections = new Dictionary<string, DiagConnection>();
			}
			DiagConnection connection;
			if (!connections.TryGetValue(adbName, out connection))
			{
				connection = new DiagConnection(adbName);
				connections.Add(adbName, connection);
			}
			return connection;
		}
	}

	private void StartReading(GridControl grid)
	{
		// Without a live connection nothing is requested. Cells then show the offline text or stay
		// blank.
		if (diagConnection == null || !diagConnection.IsConnected)
		{
			return;
		}
		NodeData data = grid.Tag as NodeData;
		if (data == null)
		{
			// A grid with no data asks for an empty item set. A data-set grid reads the whole data
			// set, and a node grid requests each attribute's full name including the FC.
			diagConnection.ReadItems(null);
		}
		else if (!string.IsNullOrEmpty(data.DataSetName))
		{
			diagConnection.ReadDataSet(data.DataSetName);
		}
		else
		{
			List<string> items = new List<string>(data.Attributes.Count);
			foreach (iocadn attribute in data.Attributes)
			{
				items.Add(attribute.GetFullSymbolName(true));
			}
			diagConnection.ReadItems(items);
		}
		InvalidateValueColumn(grid.MainView as GridView);
	}

	private void OnOnlineClick(object sender, EventArgs e)
	{
		if (IsOnline)
		{
			// Going offline disconnects the shared connection, which also clears its cached values
			// for every form using it.
			diagConnection.Disconnect();
			IsOnline = false;
			return;
		}
		using (new WaitCursor())
		{
			// Connect reports its own failures in a message box and returns false, leaving the
			// form offline.
			if (diagConnection.Connect(this, connectionConfig))
			{
				IsOnline = true;
				StartReading(tabSearch.Selected ? gridSearch : gridSym);
			}
		}
	}

	private void OnDiagDataReceived(object sender, EventArgs e)
	{
		if (InvokeRequired)
		{
			// Values arrive on a non-UI thread, so the repaint is posted asynchronously. Events
			// from another connection are ignored.
			BeginInvoke(new EventHandler(OnDiagDataReceived), sender, e);
			return;
		}
		if (sender == diagConnection)
		{
			InvalidateValueColumn((tabSearch.Selected) ? gridViewSearch : gridViewSym);
		}
	}

	private void OnDiagConnectionClosed(object sender, EventArgs e)
	{
		if (InvokeRequired)
		{
			BeginInvoke(new EventHandler(OnDiagConnectionClosed), sender, e);
			return;
		}
		IsOnline = false;
	}

	private void InvalidateValueColumn(GridView view)
	{
		GridColumn column = view.Columns["Value"];
		if (column == null)
		{
			return;
		}
		// Walks from the top visible row through GetNextVisibleRow until the int.MinValue end
		// marker, so every visible row from the top down has its Value cell repainted.
		for (int index = view.TopRowIndex; index != int.MinValue; index = view.GetNextVisibleRow(index))
		{
			view.InvalidateRowCell(view.GetVisibleRowHandle(index), column);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer-built layout that also wires the form's event handlers, such as TextChanged on
	/// tbSymbol and CheckedChanged on ckHideUnsupported, before the constructor runs its own setup.
	/// </summary>
	private void InitializeComponent()
	{
		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(Iec61850SymbolBrowser));
		tbSymbol = new TextBox();
		label2 = new Label();
		tabControl1 = new TabControl();
		imageList1 = new ImageList(components);
		tabSymbol = new TabPage();
		gridSym = new GridControl();
		gridViewSym = new GridView();
		colState = new GridColumn();
		colName = new GridColumn();
		colFC = new GridColumn();
		colType = new GridColumn();
		colValue = new GridColumn();
		repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		splitter1 = new Splitter();
		treeSym = new TreeControl();
		tabSearch = new TabPage();
		gridSearch = new GridControl();
		gridViewSearch = new GridView();
		gridColumn1 = new GridColumn();
		gridColumn2 = new GridColumn();
		gridColumn3 = new GridColumn();
		gridColumn4 = new GridColumn();
		gridColumn5 = new GridColumn();
		repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		btSearch = new Button();
		tbSearch = new TextBox();
		btCancel = new Button();
		btOK = new Button();
		label4 = new Label();
		tbDatatype = new TextBox();
		btUpdateSymbols = new Button();
		ckHideUnsupported = new CheckBox();
		btOnline = new Button();
		tabControl1.SuspendLayout();
		tabSymbol.SuspendLayout();
		((ISupportInitialize)gridSym).BeginInit();
		((ISupportInitialize)gridViewSym).BeginInit();
		((ISupportInitialize)repositoryItemTextEdit1).BeginInit();
		tabSearch.SuspendLayout();
		((ISupportInitialize)gridSearch).BeginInit();
		((ISupportInitialize)gridViewSearch).BeginInit();
		((ISupportInitialize)repositoryItemTextEdit2).BeginInit();
		SuspendLayout();
		resources.ApplyResources(tbSymbol, "tbSymbol");
		tbSymbol.Name = "tbSymbol";
		tbSymbol.TextChanged += OnSymbolTextChanged;
		resources.ApplyResources(label2, "label2");
		label2.Name = "label2";
		resources.ApplyResources(tabControl1, "tabControl1");
		tabControl1.BoldSelectedPage = true;
		tabControl1.IDEPixelBorder = true;
		tabControl1.ImageList = imageList1;
		tabControl1.MediaPlayerDockSides = false;
		tabControl1.Name = "tabControl1";
		tabControl1.OfficeDockSides = false;
		tabControl1.PositionTop = true;
		tabControl1.SelectedIndex = 1;
		tabControl1.ShowDropSelect = false;
		tabControl1.Style = VisualStyle.Plain;
		tabControl1.TabPages.AddRange(new TabPage[]
		{
			tabSymbol,
			tabSearch
		});
		tabControl1.TextInactiveColor = SystemColors.ControlText;
		tabControl1.TextTips = true;
		tabControl1.SelectionChanged += OnTabSelectionChanged;
		imageList1.ColorDepth = ColorDepth.Depth24Bit;
		resources.ApplyResources(imageList1, "imageList1");
		imageList1.TransparentColor = Color.Magenta;
		tabSymbol.Controls.Add(gridSym);
		tabSymbol.Controls.Add(splitter1);
		tabSymbol.Controls.Add(treeSym);
		tabSymbol.InactiveBackColor = Color.Empty;
		tabSymbol.InactiveTextBackColor = Color.Empty;
		tabSymbol.InactiveTextColor = Color.Empty;
		resources.ApplyResources(tabSymbol, "tabSymbol");
		tabSymbol.Name = "tabSymbol";
		tabSymbol.SelectBackColor = Color.Empty;
		tabSymbol.Selected = false;
		tabSymbol.SelectTextBackColor = Color.Empty;
		tabSymbol.SelectTextColor = Color.Empty;
		resources.ApplyResources(gridSym, "gridSym");
		gridSym.EmbeddedNavigator.Anchor = (AnchorStyles)resources.GetObject("gridSym.EmbeddedNavigator.Anchor");
		gridSym.EmbeddedNavigator.Enabled = (bool)resources.GetObject("gridSym.EmbeddedNavigator.Enabled");
		gridSym.EmbeddedNavigator.ImeMode = (ImeMode)resources.GetObject("gridSym.EmbeddedNavigator.ImeMode");
		gridSym.EmbeddedNavigator.TextLocation = (DevExpress.XtraEditors.NavigatorButtonsTextLocation)resources.GetObject("gridSym.EmbeddedNavigator.TextLocation");
		gridSym.EmbeddedNavigator.TextStringFormat = resources.GetString("gridSym.EmbeddedNavigator.TextStringFormat");
		gridSym.EmbeddedNavigator.ToolTipIconType = (DevExpress.Utils.ToolTipIconType)resources.GetObject("gridSym.EmbeddedNavigator.ToolTipIconType");
		gridSym.MainView = gridViewSym;
		gridSym.Name = "gridSym";
		gridSym.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[]
		{
			repositoryItemTextEdit1
		});
		gridSym.ViewCollection.AddRange(new BaseView[]
		{
			gridViewSym
		});
		gridViewSym.Appearance.FocusedCell.BackColor = (Color)resources.GetObject("gridViewSym.Appearance.FocusedCell.BackColor");
		gridViewSym.Appearance.FocusedCell.ForeColor = (Color)resources.GetObject("gridViewSym.Appearance.FocusedCell.ForeColor");
		gridViewSym.Appearance.FocusedCell.Options.UseBackColor = true;
		gridViewSym.Appearance.FocusedCell.Options.UseForeColor = true;
		gridViewSym.Columns.AddRange(new GridColumn[]
		{
			colState,
			colName,
			colFC,
			colType,
			colValue
		});
		gridViewSym.FocusRectStyle = DrawFocusRectStyle.CellFocus;
		gridViewSym.GridControl = gridSym;
		gridViewSym.Name = "gridViewSym";
		gridViewSym.OptionsBehavior.AutoSelectAllInEditor = false;
		gridViewSym.OptionsBehavior.Editable = false;
		gridViewSym.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		gridViewSym.OptionsCustomization.AllowColumnMoving = false;
		gridViewSym.OptionsCustomization.AllowFilter = false;
		gridViewSym.OptionsDetail.AllowZoomDetail = false;
		gridViewSym.OptionsDetail.EnableMasterViewMode = false;
		gridViewSym.OptionsMenu.EnableColumnMenu = false;
		gridViewSym.OptionsMenu.EnableFooterMenu = false;
		gridViewSym.OptionsMenu.EnableGroupPanelMenu = false;
		gridViewSym.OptionsSelection.EnableAppearanceHideSelection = false;
		gridViewSym.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
		gridViewSym.OptionsView.ShowGroupPanel = false;
		gridViewSym.OptionsView.ShowIndicator = false;
		gridViewSym.CustomDrawCell += OnGridCustomDrawCell;
		gridViewSym.FocusedRowChanged += OnGridFocusedRowChanged;
		gridViewSym.DoubleClick += OnGridDoubleClick;
		colState.FieldName = "ImageIndex";
		colState.Name = "colState";
		colState.OptionsColumn.FixedWidth = true;
		colState.OptionsColumn.ShowCaption = false;
		resources.ApplyResources(colState, "colState");
		resources.ApplyResources(colName, "colName");
		colName.FieldName = "Name";
		colName.Name = "colName";
		resources.ApplyResources(colFC, "colFC");
		colFC.FieldName = "FC";
		colFC.Name = "colFC";
		colFC.OptionsColumn.FixedWidth = true;
		resources.ApplyResources(colType, "colType");
		colType.FieldName = "DataType";
		colType.Name = "colType";
		colType.OptionsColumn.FixedWidth = true;
		resources.ApplyResources(colValue, "colValue");
		colValue.FieldName = "Value";
		colValue.Name = "colValue";
		resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
		repositoryItemTextEdit1.Mask.EditMask = resources.GetString("repositoryItemTextEdit1.Mask.EditMask");
		repositoryItemTextEdit1.Mask.IgnoreMaskBlank = (bool)resources.GetObject("repositoryItemTextEdit1.Mask.IgnoreMaskBlank");
		repositoryItemTextEdit1.Mask.SaveLiteral = (bool)resources.GetObject("repositoryItemTextEdit1.Mask.SaveLiteral");
		repositoryItemTextEdit1.Mask.ShowPlaceHolders = (bool)resources.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders");
		repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
		resources.ApplyResources(splitter1, "splitter1");
		splitter1.Name = "splitter1";
		splitter1.TabStop = false;
		treeSym.ClickExpand = ClickExpandAction.Expand;
		resources.ApplyResources(treeSym, "treeSym");
		treeSym.FocusNode = null;
		treeSym.HideLineNodes = null;
		treeSym.HotBackColor = Color.Empty;
		treeSym.HotForeColor = Color.Empty;
		treeSym.HotTrack = false;
		treeSym.ImageList = imageList1;
		treeSym.LabelEdit = false;
		treeSym.Name = "treeSym";
		treeSym.SelectedNode = null;
		treeSym.SelectedNoFocusBackColor = SystemColors.Highlight;
		treeSym.SelectMode = SelectMode.Multiple;
		treeSym.SelectOnGotFocus = true;
		treeSym.AfterSelect += OnTreeAfterSelect;
		tabSearch.Controls.Add(gridSearch);
		tabSearch.Controls.Add(btSearch);
		tabSearch.Controls.Add(tbSearch);
		tabSearch.InactiveBackColor = Color.Empty;
		tabSearch.InactiveTextBackColor = Color.Empty;
		tabSearch.InactiveTextColor = Color.Empty;
		resources.ApplyResources(tabSearch, "tabSearch");
		tabSearch.Name = "tabSearch";
		tabSearch.SelectBackColor = Color.Empty;
		tabSearch.SelectTextBackColor = Color.Empty;
		tabSearch.SelectTextColor = Color.Empty;
		resources.ApplyResources(gridSearch, "gridSearch");
		gridSearch.EmbeddedNavigator.Anchor = (AnchorStyles)resources.GetObject("gridSearch.EmbeddedNavigator.Anchor");
		gridSearch.EmbeddedNavigator.Enabled = (bool)resources.GetObject("gridSearch.EmbeddedNavigator.Enabled");
		gridSearch.EmbeddedNavigator.ImeMode = (ImeMode)resources.GetObject("gridSearch.EmbeddedNavigator.ImeMode");
		gridSearch.EmbeddedNavigator.TextLocation = (DevExpress.XtraEditors.NavigatorButtonsTextLocation)resources.GetObject("gridSearch.EmbeddedNavigator.TextLocation");
		gridSearch.EmbeddedNavigator.TextStringFormat = resources.GetString("gridSearch.EmbeddedNavigator.TextStringFormat");
		gridSearch.EmbeddedNavigator.ToolTipIconType = (DevExpress.Utils.ToolTipIconType)resources.GetObject("gridSearch.EmbeddedNavigator.ToolTipIconType");
		gridSearch.MainView = gridViewSearch;
		gridSearch.Name = "gridSearch";
		gridSearch.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[]
		{
			repositoryItemTextEdit2
		});
		gridSearch.ViewCollection.AddRange(new BaseView[]
		{
			gridViewSearch
		});
		gridViewSearch.Appearance.FocusedCell.BackColor = (Color)resources.GetObject("gridViewSearch.Appearance.FocusedCell.BackColor");
		gridViewSearch.Appearance.FocusedCell.ForeColor = (Color)resources.GetObject("gridViewSearch.Appearance.FocusedCell.ForeColor");
		gridViewSearch.Appearance.FocusedCell.Options.UseBackColor = true;
		gridViewSearch.Appearance.FocusedCell.Options.UseForeColor = true;
		gridViewSearch.Columns.AddRange(new GridColumn[]
		{
			gridColumn1,
			gridColumn2,
			gridColumn3,
			gridColumn4,
			gridColumn5
		});
		gridViewSearch.FocusRectStyle = DrawFocusRectStyle.RowFocus;
		gridViewSearch.GridControl = gridSearch;
		gridViewSearch.Name = "gridViewSearch";
		gridViewSearch.OptionsBehavior.AutoSelectAllInEditor = false;
		gridViewSearch.OptionsBehavior.Editable = false;
		gridViewSearch.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		gridViewSearch.OptionsCustomization.AllowColumnMoving = false;
		gridViewSearch.OptionsCustomization.AllowFilter = false;
		gridViewSearch.OptionsDetail.AllowZoomDetail = false;
		gridViewSearch.OptionsDetail.EnableMasterViewMode = false;
		gridViewSearch.OptionsMenu.EnableColumnMenu = false;
		gridViewSearch.OptionsMenu.EnableFooterMenu = false;
		gridViewSearch.OptionsMenu.EnableGroupPanelMenu = false;
		gridViewSearch.OptionsSelection.EnableAppearanceHideSelection = false;
		gridViewSearch.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
		gridViewSearch.OptionsView.ShowGroupPanel = false;
		gridViewSearch.OptionsView.ShowIndicator = false;
		gridViewSearch.CustomDrawCell += OnGridCustomDrawCell;
		gridViewSearch.FocusedRowChanged += OnGridFocusedRowChanged;
		gridViewSearch.DoubleClick += OnGridDoubleClick;
		gridColumn1.FieldName = "ImageIndex";
		gridColumn1.Name = "gridColumn1";
		gridColumn1.OptionsColumn.FixedWidth = true;
		gridColumn1.OptionsColumn.ShowCaption = false;
		resources.ApplyResources(gridColumn1, "gridColumn1");
		resources.ApplyResources(gridColumn2, "gridColumn2");
		gridColumn2.FieldName = "Name";
		gridColumn2.Name = "gridColumn2";
		resources.ApplyResources(gridColumn3, "gridColumn3");
		gridColumn3.FieldName = "FC";
		gridColumn3.Name = "gridColumn3";
		gridColumn3.OptionsColumn.FixedWidth = true;
		resources.ApplyResources(gridColumn4, "gridColumn4");
		gridColumn4.FieldName = "DataType";
		gridColumn4.Name = "gridColumn4";
		gridColumn4.OptionsColumn.FixedWidth = true;
		resources.ApplyResources(gridColumn5, "gridColumn5");
		gridColumn5.FieldName = "Value";
		gridColumn5.Name = "gridColumn5";
		resources.ApplyResources(repositoryItemTextEdit2, "repositoryItemTextEdit2");
		repositoryItemTextEdit2.Mask.EditMask = resources.GetString("repositoryItemTextEdit2.Mask.EditMask");
		repositoryItemTextEdit2.Mask.IgnoreMaskBlank = (bool)resources.GetObject("repositoryItemTextEdit2.Mask.IgnoreMaskBlank");
		repositoryItemTextEdit2.Mask.SaveLiteral = (bool)resources.GetObject("repositoryItemTextEdit2.Mask.SaveLiteral");
		repositoryItemTextEdit2.Mask.ShowPlaceHolders = (bool)resources.GetObject("repositoryItemTextEdit2.Mask.ShowPlaceHolders");
		repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
		resources.ApplyResources(btSearch, "btSearch");
		btSearch.Name = "btSearch";
		btSearch.Click += OnSearchClick;
		tbSearch.AcceptsReturn = true;
		resources.ApplyResources(tbSearch, "tbSearch");
		tbSearch.Name = "tbSearch";
		tbSearch.Enter += OnSearchTextEnter;
		tbSearch.Leave += OnSearchTextLeave;
		resources.ApplyResources(btCancel, "btCancel");
		btCancel.DialogResult = DialogResult.Cancel;
		btCancel.Name = "btCancel";
		btCancel.Click += OnCancelClick;
		resources.ApplyResources(btOK, "btOK");
		btOK.Name = "btOK";
		btOK.Click += OnOkClick;
		resources.ApplyResources(label4, "label4");
		label4.Name = "label4";
		resources.ApplyResources(tbDatatype, "tbDatatype");
		tbDatatype.Name = "tbDatatype";
		tbDatatype.ReadOnly = true;
		resources.ApplyResources(btUpdateSymbols, "btUpdateSymbols");
		btUpdateSymbols.Name = "btUpdateSymbols";
		btUpdateSymbols.UseVisualStyleBackColor = true;
		btUpdateSymbols.Click += OnUpdateSymbolsClick;
		resources.ApplyResources(ckHideUnsupported, "ckHideUnsupported");
		ckHideUnsupported.Checked = true;
		ckHideUnsupported.CheckState = CheckState.Checked;
		ckHideUnsupported.Name = "ckHideUnsupported";
		ckHideUnsupported.UseVisualStyleBackColor = true;
		ckHideUnsupported.CheckedChanged += OnHideUnsupportedChanged;
		resources.ApplyResources(btOnline, "btOnline");
		btOnline.ForeColor = Color.Red;
		btOnline.Name = "btOnline";
		btOnline.UseVisualStyleBackColor = false;
		btOnline.Click += OnOnlineClick;
		AcceptButton = btOK;
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		CancelButton = btCancel;
		Controls.Add(btOnline);
		Controls.Add(ckHideUnsupported);
		Controls.Add(btUpdateSymbols);
		Controls.Add(tbDatatype);
		Controls.Add(label4);
		Controls.Add(tbSymbol);
		Controls.Add(label2);
		Controls.Add(tabControl1);
		Controls.Add(btCancel);
		Controls.Add(btOK);
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "Iec61850SymbolBrowser";
		ShowInTaskbar = false;
		SizeGripStyle = SizeGripStyle.Hide;
		tabControl1.ResumeLayout(false);
		tabSymbol.ResumeLayout(false);
		((ISupportInitialize)gridSym).EndInit();
		((ISupportInitialize)gridViewSym).EndInit();
		((ISupportInitialize)repositoryItemTextEdit1).EndInit();
		tabSearch.ResumeLayout(false);
		tabSearch.PerformLayout();
		((ISupportInitialize)gridSearch).EndInit();
		((ISupportInitialize)gridViewSearch).EndInit();
		((ISupportInitialize)repositoryItemTextEdit2).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}

	private iomagd owner;

	private bool addMode;

	/// <summary>
	/// Re-entrancy guard that is set while a selection change is being propagated, so handlers
	/// reached from that change return early.
	/// </summary>
	private bool updatingSelection;

	/// <summary>
	/// Set when the address book or the data-set choice changed while the views were not rebuilt;
	/// cleared by RefreshSymbols.
	/// </summary>
	private bool needsRefresh;

	private iocadj selectedAttribute;

	private DataTypeMode typeMode;

	private iocadi addressBook;

	private CIec61850ConnectionConfig connectionConfig;

	private bool useDataSet;

	private iocadm dataSet;

	/// <summary>
	/// Starts as "" so that SetConnection with no data set sees no change on the first call.
	/// </summary>
	private string dataSetName = "";

	private string baseTitle;

	private string offlineText;

	private bool online;

	private DiagConnection diagConnection;

	private readonly int imageDevice;

	private readonly int imageLogicalNode = 1;

	private readonly int imageDataObject = 3;

	private readonly int imageSupported = 5;

	private readonly int imageMismatch = 6;

	private readonly int imageUnsupported = 7;

	private readonly int imageTabSymbols = 12;

	private readonly int imageTabSearch = 13;

	private bool hideUnsupported;

	/// <summary>
	/// The enum's declared order ranks FCs in CompareFC.
	/// </summary>
	private static Iec61850FC[] fcOrder = (Iec61850FC[])Enum.GetValues(typeof(Iec61850FC));

	private static object connectionsLock = new object();

	/// <summary>
	/// Shared across instances and guarded by connectionsLock; null until the first
	/// GetDiagConnection and again after DisposeConnections.
	/// </summary>
	private static Dictionary<string, DiagConnection> connections;

	private IContainer components;

	private TextBox tbSymbol;

	private Label label2;

	private TabControl tabControl1;

	private TabPage tabSymbol;

	private TreeControl treeSym;

	private TabPage tabSearch;

	private Button btSearch;

	private TextBox tbSearch;

	private Button btCancel;

	private Button btOK;

	private ImageList imageList1;

	private Label label4;

	private TextBox tbDatatype;

	private Button btUpdateSymbols;

	private CheckBox ckHideUnsupported;

	private Splitter splitter1;

	private GridControl gridSym;

	private GridView gridViewSym;

	private GridColumn colState;

	private GridColumn colName;

	private GridColumn colFC;

	private GridColumn colType;

	private GridColumn colValue;

	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;

	private GridControl gridSearch;

	private GridView gridViewSearch;

	private GridColumn gridColumn1;

	private GridColumn gridColumn2;

	private GridColumn gridColumn3;

	private GridColumn gridColumn4;

	private GridColumn gridColumn5;

	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;

	private Button btOnline;

	private class NodeData
	{
		public NodeData()
		{
			// Tree nodes list attributes relative to their data object. The data-set and search
			// grids switch this off to show full names.
			UseRelativeNames = true;
		}

		public bool HasRows
		{
			get
			{
				// Rows stay null until BuildGridData runs, which lets OnTreeAfterSelect build them
				// once and reuse them.
				return Rows != null;
			}
		}

		/// <summary>
		/// Non-empty only for the data-set grid; StartReading then reads the whole data set instead
		/// of single items.
		/// </summary>
		public string DataSetName;

		public List<iocadn> Attributes;

		public List<GridDataAttribute> Rows;

		public bool UseRelativeNames;
	}

	private class GridDataAttribute
	{
		/// <summary>
		/// The FC text and data type are fixed at construction. Non-leaf attributes get an empty
		/// data type.
		/// </summary>
		public GridDataAttribute(iocadn attrib, int imageIndex, string relName)
		{
			this.attrib = attrib;
			this.imageIndex = imageIndex;
			name = relName;
			fc = iocadi.ioca(attrib.ioir);
			value = null;
			iocado leaf = attrib as iocado;
			dataType = ((leaf != null) ? leaf.iocy : "");
		}

		public iocadn Attribute
		{
			get
			{
				return attrib;
			}
		}

		public int ImageIndex
		{
			get
			{
				return imageIndex;
			}
			set
			{
				imageIndex = value;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public string FC
		{
			get
			{
				return fc;
			}
		}

		public string DataType
		{
			get
			{
				return dataType;
			}
		}

		public string Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		/// <summary>
		/// Compared with the symbol text in SelectGridRow's first pass and passed to the owner when
		/// signals are added.
		/// </summary>
		public string FullName
		{
			get
			{
				return attrib.GetFullSymbolName(true);
			}
		}

		/// <summary>
		/// Key for live values in DiagConnection.GetValue, and the fallback match in SelectGridRow.
		/// </summary>
		public string FullNameWithoutFC
		{
			get
			{
				return attrib.GetFullSymbolName(false);
			}
		}

		private iocadn attrib;

		private int imageIndex;

		private string name;

		private string fc;

		private string dataType;

		private string value;
	}

	private class UpdateSymbolsCallback : MarshalByRefObject, IQualeliaCallback
	{
		public UpdateSymbolsCallback(Iec61850SymbolBrowser browser)
		{
			form = browser;
		}

		/// <summary>
		/// Forwards the last reported error, or null, once. Clearing the form makes any later
		/// Finished call do nothing.
		/// </summary>
		public void Finished()
		{
			if (form != null)
			{
				form.OnUpdateSymbolsFinished(errorMessage);
			}
			form = null;
		}

		public void Report(qualeliaMessageType type, string message, bool flag)
		{
			if (type == qualeliaMessageType.Error)
			{
				// Only error reports are kept, and a later error replaces an earlier one.
				errorMessage = message;
			}
		}

		private Iec61850SymbolBrowser form;

		private string errorMessage;
	}

	/// <summary>
	/// Remotable callback object that opens a browse session through the diagnose provider. It
	/// caches received values by item name for painting, and raises Closed when the session ends.
	/// </summary>
	private class DiagConnection : MarshalByRefObject, IIec61850DiagConnection, IIec61850DiagCallback, IQualeliaCallback, IDisposable
	{
		public DiagConnection(string adbName)
		{
			this.adbName = adbName;
			syncRoot = new object();
			values = new ConcurrentDictionary<string, string>();
			currentDataSet = null;
			System.Globalization.DateTimeFormatInfo formatInfo = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
			// Example: a pattern "M/d/yyyy h:mm:ss tt" becomes "M/d/yyyy h:mm:ss.fff tt", so
			// timestamps show milliseconds unless the culture already includes them.
			timeFormat = formatInfo.ShortDatePattern + " " + formatInfo.LongTimePattern;
			if (!timeFormat.Contains("fff"))
			{
				timeFormat = timeFormat.Replace("ss", "ss.fff");
			}
		}

		public string AdbName
		{
			get
			{
				return adbName;
			}
		}

		public bool IsConnected
		{
			get
			{
				return connection != null;
			}
		}

		public bool Connect(Iec61850SymbolBrowser browser, CIec61850ConnectionConfig config)
		{
			// A provider that is not an IDiagnoseProvider3 makes Connect fail silently with false.
			IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
			if (provider == null)
			{
				return false;
			}
			try
			{
				CIec61850ConnectionArgs args = new CIec61850ConnectionArgs(config, adbName, this);
				connection = provider.DoCommandEx(DiagCommandType.Iec61850ConnectBrowse, args) as IIec61850DiagConnection;
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(browser, ex.Message, browser.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return false;
		}

		public override object InitializeLifetimeService()
		{
			// A null lease gives the remoted object an unlimited lifetime, so the remote side can
			// keep calling back while the browser stays open.
			return null;
		}

		public void Dispose()
		{
			// Closes the session first, then stops accepting remote calls on this object.
			Disconnect();
			RemotingServices.Disconnect(this);
		}

		public event EventHandler Closed;

		public void Finished()
		{
			// The remote side calls this when the session ends. Closed is raised only if a session
			// was active, so repeated calls notify once.
			currentDataSet = null;
			if (connection != null)
			{
				connection = null;
				if (Closed != null)
				{
					Closed(this, EventArgs.Empty);
				}
			}
		}

		public void Report(qualeliaMessageType type, string message, bool flag)
		{
		}

		public void Disconnect()
		{
			// Errors from the remote disconnect are swallowed. The local state and the value cache
			// are reset in any case.
			try
			{
				if (connection != null)
				{
					connection.Disconnect();
				}
			}
			catch (Exception)
			{
			}
			connection = null;
			currentDataSet = null;
			values.Clear();
		}

		public void ReadDataSet(string dataSetName)
		{
			try
			{
				if (connection == null)
				{
					return;
				}
				// Skips the request when the same data set is already being read; ReadItems resets
				// this so a later request for it is sent again.
				if (currentDataSet == dataSetName)
				{
					return;
				}
				connection.ReadDataSet(dataSetName);
				currentDataSet = dataSetName;
			}
			catch (Exception)
			{
				// Any failure from the remote call is treated as a closed session, which raises
				// Closed and sets the form offline.
				Finished();
			}
		}

		public void ReadItems(List<string> items)
		{
			try
			{
				currentDataSet = null;
				if (connection != null)
				{
					connection.ReadItems(items);
				}
			}
			catch (Exception)
			{
				Finished();
			}
		}

		public void Pause()
		{
			try
			{
				if (connection != null)
				{
					connection.Pause();
				}
			}
			catch (Exception)
			{
				Finished();
			}
		}

		public void Resume()
		{
			try
			{
				if (connection != null)
				{
					connection.Resume();
				}
			}
			catch (Exception)
			{
				Finished();
			}
		}

		public void OnNewList(int id, List<string> names)
		{
			// The remote side announces which names belong to a list id; later data is matched to
			// these names by position.
			lock (syncRoot)
			{
				listId = id;
				itemNames = names;
			}
		}

		public void OnNewData(int id, object[] data)
		{
			if (data == null)
			{
				return;
			}
			lock (syncRoot)
			{
				// Data for an older list is dropped. Only the first min(names, values) positions
				// are stored; timestamps use timeFormat and null stores a null value.
				if (id != listId)
				{
					return;
				}
				for (int count = Math.Min(itemNames.Count, data.Length), i = 0; i < count; i++)
				{
					object item = data[i];
					if (item is DateTime)
					{
						DateTime time = (DateTime)item;
						values[itemNames[i]] = time.ToString(timeFormat);
					}
					else if (item != null)
					{
						values[itemNames[i]] = item.ToString();
					}
					else
					{
						values[itemNames[i]] = null;
					}
				}
			}
			// Raised outside the lock so the form's handler never runs while syncRoot is held.
			if (DataReceived != null)
			{
				DataReceived(this, EventArgs.Empty);
			}
		}

		public event EventHandler DataReceived;

		public string GetValue(string name)
		{
			string value;
			// Yields null when nothing has been received for the name, which the grid shows as an
			// empty cell.
			values.TryGetValue(name, out value);
			return value;
		}

		protected string adbName;

		protected IIec61850DiagConnection connection;

		protected object syncRoot;

		protected int listId;

		protected List<string> itemNames;

		protected ConcurrentDictionary<string, string> values;

		protected string currentDataSet;

		protected string timeFormat;
	}
}
