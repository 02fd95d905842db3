/*
 * A Windows Forms dialog that shows the symbols of one addressbook as a tree and lets the user
 * pick a data type, either returning it as the dialog result or, in add mode, handing a list of
 * picks to the adapter. Trees fill lazily: each symbol or array node starts with a placeholder
 * child marked by a private tag object, and BeforeExpand swaps that placeholder for real children
 * or for per-index array element nodes. Typing in the symbol box walks the tree by dot-separated
 * parts and selects the match, and selecting a node writes its full name back into the box.
 * m_bUpdating keeps those two handlers from re-triggering each other. The data type filter and the
 * hide-unsupported switch decide which nodes appear and whether OK is enabled, and a symbol update
 * reports back through a callback that is marshalled onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls;
using qualelia;

//--------------------------------------------------------------------------------------------
internal class PVISymbolBrowser : Form
{
    /// <summary>
    /// Receives the picked data types through iorg in add mode and starts symbol updates through
    /// iorh.
    /// </summary>
    private iomabg m_symManagerAdapter;
    private bool m_bAddMode;
    /// <summary>
    /// Re-entrancy guard, set while the form itself changes the symbol text or the tree selection,
    /// so tbSymbol_TextChanged and tree_AfterSelect ignore those changes.
    /// </summary>
    private bool m_bUpdating;
    private iocaxc m_selectedDataType;
    private qualelia.Client.IoManager.DataTypeMode m_dataTypeMode;
    /// <summary>
    /// The addressbook being browsed; while it is null both tree fills and text lookups do nothing.
    /// </summary>
    private iocawy m_addressbook;
    /// <summary>
    /// This field has no initializer, so it holds 0. BeforeExpand turns image 0 into
    /// m_imgFolderOpen, and AfterCollapse turns it back.
    /// </summary>
    private readonly int m_imgFolderClosed;
    private bool m_bHideUnsupported;
    /// <summary>
    /// Set when a tree gains focus, so that the selection made by focusing does not auto-expand a
    /// placeholder node; the next AfterSelect clears it.
    /// </summary>
    private bool m_bSkipAutoExpand;
    /// <summary>
    /// True only while the search tree runs ExpandAll, so that BeforeExpand cancels array expansion
    /// and the tree is not flooded with element nodes.
    /// </summary>
    private bool m_bExpandingAll;

    private string[] m_accessRights = new string[] { iomf.ioma("AccessRightUnknown"), iomf.ioma("AccessRightRead"), iomf.ioma("AccessRightWrite"), iomf.ioma("AccessRightReadWrite") };
    /// <summary>
    /// Indices into the image strip loaded in the constructor, so they must match that bitmap's
    /// layout.
    /// </summary>
    private readonly int m_imgFolderOpen = 1;
    private readonly int m_imgGlobal = 2;
    private readonly int m_imgSymbolTab = 4;
    private readonly int m_imgSupported = 6;
    private readonly int m_imgSupportedArray = 7;
    private readonly int m_imgSearchTab = 8;
    private readonly int m_imgUnsupported = 9;
    private readonly int m_imgUnsupportedArray = 10;
    /// <summary>
    /// The placeholder children are told apart by reference to these two objects, not by their
    /// "dummy" text alone.
    /// </summary>
    private object m_arrayDummyTag = new object();
    private object m_symbolDummyTag = new object();

    private System.ComponentModel.IContainer components;
    private TextBox tbSymbol;
    private Label label2;
    private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private Crownwood.DotNetMagic.Controls.TabPage tabSymbol;
    private TreeControl treeSym;
    private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
    private TreeControl treeSearch;
    private Button btSearch;
    private TextBox tbSearch;
    private Button btCancel;
    private Button btOK;
    private ImageList imageList1;
    private Label label4;
    private TextBox tbDatatype;
    private Button btUpdateSymbols;
    private CheckBox ckHideUnsupported;

    public PVISymbolBrowser(iomabg _symManagerAdapter)
    {
        InitializeComponent();

        m_symManagerAdapter = _symManagerAdapter;

        // AddStrip cuts the bitmap into images of the list's image size, and the m_img fields
        // index into that strip.
        Bitmap button = iomf.dye("PVISymbols.bmp");
        imageList1.Images.AddStrip(button);

        TabControlStyle.Style(tabControl1);
        tabSymbol.ImageIndex = m_imgSymbolTab;
        tabSearch.ImageIndex = m_imgSearchTab;
        tabSymbol.Selected = true;

        // The stored value defaults to true. If it is false, assigning Checked raises
        // ckHideUnsupported_CheckedChanged, which clears the trees (m_addressbook is still null
        // here) and writes the value back.
        m_bHideUnsupported = Profiler.ReadProfileBool("PVI", "HideUnsupported", true);
        ckHideUnsupported.Checked = m_bHideUnsupported;
    }

    /// <summary>
    /// Off means a single-pick modal dialog with OK/Cancel. On means a reusable window with
    /// multi-select, where OK adds and Cancel only hides.
    /// </summary>
    public bool AddMode
    {
        get { return m_bAddMode; }
        set 
        {
            m_bAddMode = value;
            if (!m_bAddMode)
            {
                btOK.Text = @"OK";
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

    /// <summary>
    /// Assigning the same mode does nothing. A change clears both trees; OnVisibleChanged rebuilds
    /// the symbol tree the next time the form is shown.
    /// </summary>
    public qualelia.Client.IoManager.DataTypeMode DataTypeFilter
    {
        get { return m_dataTypeMode; }
        set 
        {
            if (m_dataTypeMode == value)
                return;
            m_dataTypeMode = value;
            treeSym.Nodes.Clear();
            treeSearch.Nodes.Clear();
        }
    }

    public string SymbolName
    {
        get { return tbSymbol.Text; }
        set { tbSymbol.Text = value; } 
    }

    public iocaxc SelectedDataType
    {
        get { return m_selectedDataType; }
    }

    /// <summary>
    /// A null configuration empties the symbol tree. The same addressbook name keeps the current
    /// tree. A new name loads another addressbook, filling it at once only if the form is visible
    /// and otherwise on the next show.
    /// </summary>
    public void SetConfiguration(CPVIConfig _pvicfg)
    {
        if (_pvicfg == null)
        {
            m_addressbook = null;
            treeSym.Nodes.Clear();
            return;
        }
        string sAddressbook = _pvicfg.AddressbookName;
        if (m_addressbook != null && m_addressbook.ioca == sAddressbook)
            return;

        treeSym.Nodes.Clear();
        m_addressbook = iomaay.ioma.ioca(sAddressbook);
        if (Visible)
            LoadSymbols();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        base.OnClosing(e);
    }

    /// <summary>
    /// Loads on the first show and after anything has cleared the symbol tree.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        if (Visible && treeSym.Nodes.Count == 0)
            LoadSymbols();
    }

    /// <summary>
    /// Rebuilds the symbol tree, reruns the search if its tab is active, and then restores the
    /// typed symbol.
    /// </summary>
    private void LoadSymbols()
    {
        if (m_addressbook == null)
            return;
        m_addressbook.ioca();

        string t = SymbolName;
        FillSymbolTree();
        if (tabSearch.Selected)
            btSearch_Click(this, EventArgs.Empty);
        // Clearing and then restoring the text forces TextChanged even when the text is unchanged,
        // so the old symbol is found again in the rebuilt tree.
        this.tbSymbol.Text = "";
        this.tbSymbol.Text = t;
    }

    private void FillSymbolTree()
    {
        FillTree(treeSym, false, "");
    }

    /// <summary>
    /// Adds only symbols that pass ContainsSupported and whose node has children. In browse mode
    /// every node has a placeholder, so this drops nothing more. In search mode, symbols with no
    /// matching data type are dropped.
    /// </summary>
    private void FillTree(TreeControl _owner, bool _isSearch, string _filter)
    {
        _owner.Nodes.Clear();

        if (m_addressbook == null)
            return;

        foreach (iocaxa symobj in m_addressbook.iocb)
            if (ContainsSupported(symobj))
            {
                Node node = CreateSymbolNode(symobj, _isSearch, _filter);
                if (node.Nodes.Count > 0)
                    _owner.Nodes.Add(node);
            }        
    }

    /// <summary>
    /// Key holds the full symbol name that GetNodeFromKey looks up later. iocax serves as the image
    /// index, and an unnamed symbol with the global image is labelled GLOBAL.
    /// </summary>
    private Node CreateSymbolNode(iocaxa _symobj, bool _isSearch, string _filter)
    {
        string sName = _symobj.Name; 
        if (string.IsNullOrEmpty(sName) && _symobj.iocax == m_imgGlobal)
            sName = "GLOBAL";
        Node root = new Node(sName, _symobj.iocax);
        root.Tag = _symobj;
        root.Key = _symobj.GetFullSymbolName();
        // Browse mode defers children behind a placeholder. Search mode builds the whole subtree
        // now, so that the filter can drop empty branches.
        if (!_isSearch)
        {
            Node dummy = new Node("dummy");
            dummy.Tag = m_symbolDummyTag;
            root.Nodes.Add(dummy);
        }
        else
            AddChildNodes(_symobj, root, _isSearch, _filter);
        return root;
    }

    /// <summary>
    /// Fills a symbol node from one of two sources. For an iocaxb it takes the children counted by
    /// block.ioca(), with no ContainsSupported check. For anything else it adds nested symbols from
    /// ioct and then data types from iocu.
    /// </summary>
    private void AddChildNodes(iocaxa _symobj, Node node, bool _isSearch, string _filter)
    {
        iocaxb block = _symobj as iocaxb;
        if (block != null)
        {
            int count = block.ioca();
            for (int i = 0; i < count; i++)
            {
                iocaxa child = block.ioca(i);
                Node node2 = CreateSymbolNode(child, _isSearch, _filter);
                // Block children that yield no nodes are left out, like the empty entries in the
                // symbol loop below.
                if (node2.Nodes.Count > 0)
                    node.Nodes.Add(node2);
            }
            return;
        }
        foreach (iocaxa symobj in _symobj.ioct)
            if (ContainsSupported(symobj))
            {
                Node node2 = CreateSymbolNode(symobj, _isSearch, _filter);
                if (node2.Nodes.Count > 0)
                    node.Nodes.Add(node2);
            }
        foreach (iocaxc dtobj in _symobj.iocu)
        {
            bool bIsSupported = IsSupported(dtobj);
            if (bIsSupported || !m_bHideUnsupported) // skip if not supported and filter external symbols is switched on
            {
                dtobj.ioec();
                string sFullName = dtobj.GetFullSymbolName();
                // In search mode only data types whose full name matches the wildcard filter are
                // added; in browse mode every shown data type is added.
                if (!_isSearch || SearchHelper.MatchString(_filter, sFullName))
                {
                    int image;
                    // The icon shows two things at once: supported or not, and array (Dimension
                    // above 0) or scalar.
                    if (bIsSupported)
                        image = dtobj.Dimension > 0 ? m_imgSupportedArray : m_imgSupported;
                    else
                        image = dtobj.Dimension > 0 ? m_imgUnsupportedArray : m_imgUnsupported;
                    var n = new Node(dtobj.Name, image);
                    n.Tag = dtobj;
                    n.Key = sFullName;
                    node.Nodes.Add(n);

                    // An array node gets an array placeholder so that BeforeExpand can create its
                    // element nodes on demand.
                    if (dtobj.Dimension > 0)
                    {
                        Node dummy = new Node("dummy");
                        dummy.Tag = m_arrayDummyTag;
                        n.Nodes.Add(dummy);
                    }
                }
            }
        }
    }

    private void btOK_Click(object sender, EventArgs e)
    {
        if (m_bAddMode)
            AddSelected(true);
        else
            DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Works on the tree of the active tab. It collects the selected data types whose iocb is true,
    /// turns array element nodes into element objects through GetElement, and passes the list to
    /// the adapter. With exactly one node selected and _selectNext set, the selection moves to the
    /// next pickable leaf, so repeated adds step through the tree.
    /// </summary>
    private void AddSelected(bool _selectNext)
    {
        TreeControl owner = tabSymbol.Selected ? treeSym : treeSearch;
        var nodes = owner.SortedSelectedNodes;
        List<iocaxc> list = new List<iocaxc>();
        foreach (Node node in nodes)
        {
            iocaxc obj = node.Tag as iocaxc;
            if (obj != null && obj.iocb)
                list.Add(obj);
            else if (node.Tag is VirtualArrayElement)
            {
                obj = (node.Tag as VirtualArrayElement).GetElement();
                if (obj.iocb)
                    list.Add(obj);
            }
        }
        m_symManagerAdapter.iorg(list);
        if (_selectNext && nodes.Count == 1)
        {
            var next = FindNextSelectable(nodes[0]);
            if (next != null)
            {
                owner.ClearSelection();
                owner.SelectedNode = next;
            }
        }
    }

    /// <summary>
    /// Expands each following node as NextNode yields it, which replaces placeholders. Array and
    /// symbol nodes therefore gain children and are passed over, and the first childless data type
    /// or array element that has a parent is returned.
    /// </summary>
    private Node FindNextSelectable(Node _node)
    {
        for (var next = _node.NextNode; next != null; next = next.NextNode)
        {
            next.Expand();
            if (next.Parent != null && next.Nodes.Count == 0 && (next.Tag is iocaxc || next.Tag is VirtualArrayElement))
                return next;
        }
        return null;
    }

    /// <summary>
    /// In add mode the window only hides, so it keeps its state and can be shown again.
    /// </summary>
    private void btCancel_Click(object sender, EventArgs e) 
    {
        if (m_bAddMode)
            Hide();
        else
            DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// A data type whose iocb is false is never supported. Otherwise Analog needs ioca false,
    /// Digital needs ioca true, Technostring needs iocc, and Auto or any other mode accepts it.
    /// </summary>
    private bool IsSupported(iocaxc _dt)
    {
        if (!_dt.iocb)
            return false;

        switch (m_dataTypeMode)
        {
            case qualelia.Client.IoManager.DataTypeMode.Analog:
                return !_dt.ioca;
            case qualelia.Client.IoManager.DataTypeMode.Digital:
                return _dt.ioca;
            case qualelia.Client.IoManager.DataTypeMode.Technostring:
                return _dt.iocc;
            case qualelia.Client.IoManager.DataTypeMode.Auto:
                return true;
            default:
                return true;
        }
    }
    /// <summary>
    /// With hiding off every symbol passes. Otherwise the symbol-level checks ioca/iocb/iocc are
    /// combined per mode, and Auto accepts any of the three.
    /// </summary>
    private bool ContainsSupported(iocaxa _symobj)
    {
        if (!m_bHideUnsupported) // no need to check, as external symbols can not be filtered
            return true;

        switch (m_dataTypeMode)
        {
            case qualelia.Client.IoManager.DataTypeMode.Analog:
                return (_symobj.ioca() || _symobj.iocc());
            case qualelia.Client.IoManager.DataTypeMode.Digital:
                return _symobj.iocb();
            case qualelia.Client.IoManager.DataTypeMode.Technostring:
                return _symobj.iocc();
            case qualelia.Client.IoManager.DataTypeMode.Auto:
                return (_symobj.ioca() || _symobj.iocb() || _symobj.iocc());
            default:
                return true;
        }
    }

    /// <summary>
    /// Resolves typed text to a node in three steps: an exact key lookup, then a walk by
    /// dot-separated parts, then the addressbook's own lookup. Each step shows the result and stops
    /// once found.
    /// </summary>
    private void tbSymbol_TextChanged(object sender, EventArgs e)
    {
        if (m_bUpdating)
            return;

        string text = tbSymbol.Text;
        m_bUpdating = true;
        Node xnode = null;

        var owner = tabSearch.Selected ? treeSearch : treeSym;
        try
        {
            treeSym.DeselectAll();
            treeSearch.DeselectAll();
            // Empty text or no addressbook clears the data type display and disables OK.
            if (text.Length == 0 || m_addressbook == null)
            {
                ShowSelection(null, text, false);
                return;
            }

            Node node = owner.GetNodeFromKey(text);
            if (node != null)
            {
                xnode = node;
                ShowSelection(xnode.Tag, text, false);
                return;
            }

            // Example "a.b[3]": "a" is found at the top and expanded. "b[3]" is not a child, so it
            // is cut to "b" and matched, and i-- revisits "b[3]" with b as parent. Expanding b
            // then creates "b[3]" as a child.
            string[] subsymbols = text.Split(new char[] { '.' });
            Node parentNode = null;
            for (int i = 0; i < subsymbols.Length; i++)
            {
                string subsym = subsymbols[i];
                if (parentNode != null)
                    parentNode.Expand();
                // A leading empty part, as in ".x", starts the walk at the first top-level node.
                if (string.IsNullOrEmpty(subsym) && parentNode == null)
                {
                    if (owner.Nodes.Count == 0)
                        break;
                    parentNode = owner.Nodes[0];
                }
                else
                {
                    Node n = FindNodeByText(parentNode == null ? owner.Nodes : parentNode.Nodes, subsym);
                    
                     //If there is no node with such a name, and the symbol name endswith [***] try to find node with the index
                     // expand the symbol node and find node under it
                    if (n == null && subsym.EndsWith("]"))
                    {
                        int index = subsym.LastIndexOf('[');
                        if (index > 0)
                        {
                            subsym = subsym.Substring(0, index);
                            n = FindNodeByText(parentNode == null ? owner.Nodes : parentNode.Nodes, subsym);
                            i--;
                        }
                    }

                    parentNode = n;

                    if (parentNode == null)
                        break;
                }
            }
            // The walk can stop at a partial match, so the result is accepted only when its key
            // equals the whole text.
            if (parentNode != null && parentNode.Key != null && parentNode.Key.ToString() == text)
            {
                xnode = parentNode;
                ShowSelection(xnode.Tag, text, false);
                return;
            }

            iocaxa foundsymbol = null;
            iocaxc founddatatype = null;
            // Last resort: the addressbook resolves the text into a symbol and a data type through
            // the ref arguments.
            m_addressbook.ioca(text, ref foundsymbol, ref founddatatype);
            if (foundsymbol != null)
            {
                var symbolnode = owner.GetNodeFromKey(foundsymbol.GetFullSymbolName());
                if (symbolnode != null)
                {
                    xnode = symbolnode;
                    // Expanding creates the symbol's children, which makes the array node below
                    // reachable by key.
                    symbolnode.Expand();
                    if (founddatatype != null && founddatatype.Dimension > 0)
                    {
                        // The array node's key is the text up to the last '['. For example
                        // "s.m[1,2]" gives "s.m". Expanding it creates the element nodes, whose
                        // keys include the index.
                        string fullstring = text;
                        int index = text.LastIndexOf('[');
                        if (index > 0)
                            fullstring = text.Substring(0, index);
                        Node fullstringnode = owner.GetNodeFromKey(fullstring);
                        if (fullstringnode != null)
                        {
                            fullstringnode.Expand();
                            node = owner.GetNodeFromKey(text);
                            if (node != null)
                            {
                                xnode = node;
                                ShowSelection(xnode.Tag, text, false);
                                return;
                            }
                        }
                    }
                    // The symbol was found but no element node matched. The symbol node stays
                    // selected through xnode, but no data type is shown.
                    ShowSelection(null, text, false);
                }
            }
        }
        finally
        {
            // Runs on every exit while m_bUpdating is still true, so this selection does not feed
            // back through tree_AfterSelect. A null xnode leaves nothing selected.
            owner.SelectedNode = xnode;
            m_bUpdating = false;
        }
    }

    /// <summary>
    /// Returns the first direct child whose text equals the name exactly, or null.
    /// </summary>
    private Node FindNodeByText(NodeCollection _nodecol, string _name)
    {
        if (_nodecol != null)
        {
            foreach (Node n in _nodecol)
                if (n.Text == _name)
                    return n;
        }
        return null;
    }

    /// <summary>
    /// Wraps the upper-cased search text in wildcards, so "motor" becomes "*MOTOR*", and rebuilds
    /// the search tree. ExpandAll opens the symbol nodes that were filled eagerly, while the flag
    /// blocks array expansion.
    /// </summary>
    private void btSearch_Click(object sender, EventArgs e) 
    {
        using (new WaitCursor())
        {
            treeSearch.Nodes.Clear();
            string filter = "*" + tbSearch.Text.ToUpper() + "*";
            FillTree(treeSearch, true, filter);
            m_bExpandingAll = true;
            treeSearch.ExpandAll();
            m_bExpandingAll = false;
        }
    }

    private void tree_DoubleClick(object sender, EventArgs e) // double clikc both trees
    {
        TreeControl tree = sender as TreeControl;
        if (btOK.Enabled && tree != null && tree.SelectedNode != null )
        {
            // Ignores double-clicks whose point is not on the selected node, for example on an
            // expander or on empty space.
            if (tree.GetNodeAt(tree.PointToClient(Cursor.Position)) != tree.SelectedNode)
                return;

            // Adds without moving the selection, unlike the OK button.
            if (m_bAddMode)
                AddSelected(false);
            else
                DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Changes the user makes are mirrored into the text box and the data type display. A node
    /// without a tag clears the display but keeps the typed text.
    /// </summary>
    private void tree_AfterSelect(TreeControl _treecontrol, NodeEventArgs _noteeventargs)
    {
        if (m_bUpdating)
            return;

        if (_noteeventargs.Node == null || _noteeventargs.Node.Tag == null)
        {
            ShowSelection(null, tbSymbol.Text, true);
            return;
        }

        // A node that still holds only its placeholder is expanded once on selection, unless
        // focusing the tree set the skip flag.
        if (!m_bSkipAutoExpand && !_noteeventargs.Node.IsExpanded && _noteeventargs.Node.Nodes.Count == 1 && _noteeventargs.Node.Nodes[0].Text == "dummy")
        {
            var tag = _noteeventargs.Node.Nodes[0].Tag;
            if (tag == m_arrayDummyTag || tag == m_symbolDummyTag) // autoexpand element once
                _noteeventargs.Node.Expand();
        }
        m_bSkipAutoExpand = false;

        if (_noteeventargs.Node.Tag is iocawz)
        {
            iocawz obj = _noteeventargs.Node.Tag as iocawz;
            ShowSelection(obj, obj.GetFullSymbolName(), true);
        }
        else if (_noteeventargs.Node.Tag is VirtualArrayElement)
        {
            var vnode = _noteeventargs.Node.Tag as VirtualArrayElement;
            var obj = vnode.GetElement();
            ShowSelection(obj, obj.GetFullSymbolName(), true);
        }
    }
    /// <summary>
    /// Replaces placeholders with real children. Array data types get one node per element, and
    /// symbols get their children through AddChildNodes in browse mode. A node with the folder
    /// image index switches to the open folder image.
    /// </summary>
    private void tree_BeforeExpand(TreeControl _treecontrol, CancelNodeEventArgs _noteeventargs)
    {
        var dt = _noteeventargs.Node.Tag as iocaxc;
        if (dt != null && dt.Dimension > 0 && _noteeventargs.Node.Nodes.Count == 1 && _noteeventargs.Node.Nodes[0].Tag == m_arrayDummyTag)
        {
            if (m_bExpandingAll)
            {
                _noteeventargs.Cancel = true;
                return;
            }
            _noteeventargs.Node.Nodes.Clear();
            int image = IsSupported(dt) ? m_imgSupported : m_imgUnsupported;
            // Single-dimension arrays create one node per index from ioca to iocb inclusive;
            // bounds 1..3 give "a[1]", "a[2]", "a[3]". iocc is set to each index before
            // GetFullSymbolName, so every key carries its own index.
            if (dt is iocaxd)
            {
                var arrayElement = dt as iocaxd;
                for (int i = arrayElement.ioca; i <= arrayElement.iocb; i++)
                {
                    VirtualArrayElement vsym = new VirtualArrayElement(dt, i);
                    Node xnode = new Node(arrayElement.Name + "[" + i.ToString() + "]", image);
                    xnode.Tag = vsym;
                    arrayElement.iocc = i;
                    xnode.Key = arrayElement.GetFullSymbolName();
                    _noteeventargs.Node.Nodes.Add(xnode);
                }
                dt.ioec();
                return;
            }
            else if (dt is iocaxe)
            {
                var arrayElement = dt as iocaxe;
                // Coordinates start at the lower bounds in ioca. Because iocc is given the same
                // array that the recursion writes into, each element's GetFullSymbolName sees the
                // current coordinates.
                int[] coos = new int[dt.Dimension];
                arrayElement.ioca.CopyTo(coos, 0);
                arrayElement.iocc = coos;
                AddMultiDimElements(arrayElement, image, 0, coos, _noteeventargs.Node.Nodes, arrayElement.Name + "[");
                dt.ioec();
            }
        }
        else if (_noteeventargs.Node.Tag is iocaxa)
        {
            if (_noteeventargs.Node.Nodes.Count == 1 && _noteeventargs.Node.Nodes[0].Tag == m_symbolDummyTag)
            {
                _noteeventargs.Node.Nodes.Clear();
                AddChildNodes(_noteeventargs.Node.Tag as iocaxa, _noteeventargs.Node, false, "");
            }
        }
        if (_noteeventargs.Node.ImageIndex == m_imgFolderClosed)
            _noteeventargs.Node.ImageIndex = _noteeventargs.Node.SelectedImageIndex = m_imgFolderOpen;
    }
    /// <summary>
    /// Recurses over dimensions, building the label one index at a time and adding every element
    /// flat into nodecol. Bounds [0..1],[0..2] give six nodes: "m[0,0]", "m[0,1]", "m[0,2]",
    /// "m[1,0]", "m[1,1]", "m[1,2]".
    /// </summary>
    private void AddMultiDimElements(iocaxe _array, int image, int depth, int[] coos, NodeCollection nodecol, string name)
    {
        if (depth == _array.Dimension - 1)
        {
            if (depth > 0)
                name += ",";
            for (int i = _array.ioca[depth]; i <= _array.iocb[depth]; i++)
            {
                coos[depth] = i;
                VirtualArrayElement vsym = new VirtualArrayElement(_array, coos);
                Node xnode = new Node(name + i.ToString() + "]", image);
                xnode.Tag = vsym;
                xnode.Key = _array.GetFullSymbolName();
                nodecol.Add(xnode);
            }
        }
        else
        {
            if (depth > 0)
                name += ",";
            for (int i = _array.ioca[depth]; i <= _array.iocb[depth]; i++)
            {
                coos[depth] = i;
                AddMultiDimElements(_array, image, depth + 1, coos, nodecol, name + i.ToString());
            }
        }
    }
    private void tree_AfterCollapse(TreeControl _treecontrol, NodeEventArgs _noteeventargs)
    {
        if (_noteeventargs.Node.ImageIndex == m_imgFolderOpen)
            _noteeventargs.Node.ImageIndex = _noteeventargs.Node.SelectedImageIndex = m_imgFolderClosed;
    }
    /// <summary>
    /// Both trees use this handler, and both test only the search tree's selection.
    /// </summary>
    private void tree_Enter(object sender, EventArgs e)
    {
        m_bSkipAutoExpand = (treeSearch.SelectedNode == null);
    }

    /// <summary>
    /// Resolves the object to a data type, materialising array elements. Without a data type it
    /// shows the symbol's iocs text or nothing, and OK is off. With one it shows iocy in green or
    /// red, and OK is enabled only when supported and, for an iocaxd, when iocc lies between ioca
    /// and iocb.
    /// </summary>
    private void ShowSelection(object _obj, string _name, bool _updateText)
    {
        iocaxc dtobj = _obj as iocaxc;
        if (dtobj == null && _obj is VirtualArrayElement)
            dtobj = (_obj as VirtualArrayElement).GetElement();
        m_selectedDataType = dtobj;
        if (m_selectedDataType == null)
        {
            iocaxa obj = _obj as iocaxa;
            if (obj != null)
                this.tbDatatype.Text = obj.iocs;
            else
                this.tbDatatype.Text = "";

            btOK.Enabled = false;
            tbDatatype.BackColor = SystemColors.Control;
        }
        else
        {
            this.tbDatatype.Text = dtobj.iocy;
            Color backColor = IsSupported(dtobj) ? Color.Lime : Color.Red;
            tbDatatype.BackColor = backColor;
            btOK.Enabled = backColor != Color.Red;
            var arr = dtobj as iocaxd;
            if (arr != null)
            {
                if (arr.iocc < arr.ioca || arr.iocc > arr.iocb)
                btOK.Enabled = false;
            }
        }
        if (_updateText)
        {
            // The guard keeps this text change from starting another lookup in
            // tbSymbol_TextChanged.
            m_bUpdating = true;
            this.tbSymbol.Text = _name;
            m_bUpdating = false;
        }
    }

    /// <summary>
    /// Enter in the search box runs the search; anywhere else it presses OK.
    /// </summary>
    private void tbSearch_Enter(object sender, EventArgs e) 
    {
        AcceptButton = btSearch;
    }

    private void tbSearch_Leave(object sender, EventArgs e) 
    {
        AcceptButton =  btOK;
    }

    /// <summary>
    /// May be called from the update's thread, so it re-enters through Invoke onto the UI thread.
    /// An error text is shown in a message box; otherwise iomaay.ioma.ionu(true) is called.
    /// </summary>
    private void OnUpdateFinished(string _error)
    {
        if (InvokeRequired)
        {
            Invoke(new Action<string>(OnUpdateFinished), _error);
            return;
        }
        Cursor = Cursors.Default;
        btUpdateSymbols.Enabled = true;
        if (!string.IsNullOrEmpty(_error))
            MessageBox.Show(this, _error, btUpdateSymbols.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        else 
            iomaay.ioma.ionu(true);
    }
    
    /// <summary>
    /// The button stays disabled, with a wait cursor, until the callback's Finished reaches
    /// OnUpdateFinished.
    /// </summary>
    private void btUpdateSymbols_Click(object sender, EventArgs e)
    {
        Cursor = Cursors.WaitCursor;
        btUpdateSymbols.Enabled = false;
        m_symManagerAdapter.iorh(DiagCommandType.PumActions, new UpdateCallback(this));
    }

    /// <summary>
    /// Rebuilds only the active tab's tree, re-sets the text so the symbol is found again, and
    /// saves the choice.
    /// </summary>
    private void ckHideUnsupported_CheckedChanged(object sender, EventArgs e)
    {
        m_bHideUnsupported = ckHideUnsupported.Checked;
        string s = SymbolName;
        treeSym.Nodes.Clear();
        treeSearch.Nodes.Clear();
        if (tabSearch.Selected)
            btSearch_Click(sender, e);
        else
            FillSymbolTree();

        tbSymbol.Text = "";
        tbSymbol.Text = s;
        Profiler.WriteProfileBool("PVI", "HideUnsupported", m_bHideUnsupported);
    }

    /// <summary>
    /// Clears both trees, and reloads at once only if the form is visible; otherwise the next show
    /// reloads.
    /// </summary>
    public void RefreshSymbols()
    {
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

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PVISymbolBrowser));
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
        this.ckHideUnsupported = new System.Windows.Forms.CheckBox();
        this.tabControl1.SuspendLayout();
        this.tabSymbol.SuspendLayout();
        this.tabSearch.SuspendLayout();
        this.SuspendLayout();

        resources.ApplyResources(this.tbSymbol, "tbSymbol");
        this.tbSymbol.Name = "tbSymbol";
        this.tbSymbol.TextChanged += new System.EventHandler(this.tbSymbol_TextChanged);

        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";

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
        this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2003;
        this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] { this.tabSymbol, this.tabSearch });
        this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
        this.tabControl1.TextTips = true;

        this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
        resources.ApplyResources(this.imageList1, "imageList1");
        this.imageList1.TransparentColor = System.Drawing.Color.Magenta;

        this.tabSymbol.Controls.Add(this.treeSym);
        this.tabSymbol.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabSymbol.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabSymbol.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabSymbol, "tabSymbol");
        this.tabSymbol.Name = "tabSymbol";
        this.tabSymbol.SelectBackColor = System.Drawing.Color.Empty;
        this.tabSymbol.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabSymbol.SelectTextColor = System.Drawing.Color.Empty;

        this.treeSym.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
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
        this.treeSym.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
        this.treeSym.SelectOnGotFocus = true;
        this.treeSym.SelectSameLevel = true;
        this.treeSym.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
        this.treeSym.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.tree_BeforeExpand);
        this.treeSym.AfterCollapse += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterCollapse);
        this.treeSym.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
        this.treeSym.Enter += new System.EventHandler(this.tree_Enter);

        this.tabSearch.Controls.Add(this.treeSearch);
        this.tabSearch.Controls.Add(this.btSearch);
        this.tabSearch.Controls.Add(this.tbSearch);
        this.tabSearch.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabSearch.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabSearch.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabSearch, "tabSearch");
        this.tabSearch.Name = "tabSearch";
        this.tabSearch.SelectBackColor = System.Drawing.Color.Empty;
        this.tabSearch.Selected = false;
        this.tabSearch.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabSearch.SelectTextColor = System.Drawing.Color.Empty;

        resources.ApplyResources(this.treeSearch, "treeSearch");
        this.treeSearch.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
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
        this.treeSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
        this.treeSearch.SelectOnGotFocus = true;
        this.treeSearch.SelectSameLevel = true;
        this.treeSearch.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
        this.treeSearch.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.tree_BeforeExpand);
        this.treeSearch.AfterCollapse += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterCollapse);
        this.treeSearch.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
        this.treeSearch.Enter += new System.EventHandler(this.tree_Enter);

        resources.ApplyResources(this.btSearch, "btSearch");
        this.btSearch.Name = "btSearch";
        this.btSearch.Click += new System.EventHandler(this.btSearch_Click);

        this.tbSearch.AcceptsReturn = true;
        resources.ApplyResources(this.tbSearch, "tbSearch");
        this.tbSearch.Name = "tbSearch";
        this.tbSearch.Enter += new System.EventHandler(this.tbSearch_Enter);
        this.tbSearch.Leave += new System.EventHandler(this.tbSearch_Leave);

        resources.ApplyResources(this.btCancel, "btCancel");
        this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btCancel.Name = "btCancel";
        this.btCancel.Click += new System.EventHandler(this.btCancel_Click);

        resources.ApplyResources(this.btOK, "btOK");
        this.btOK.Name = "btOK";
        this.btOK.Click += new System.EventHandler(this.btOK_Click);

        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";

        resources.ApplyResources(this.tbDatatype, "tbDatatype");
        this.tbDatatype.Name = "tbDatatype";
        this.tbDatatype.ReadOnly = true;

        resources.ApplyResources(this.btUpdateSymbols, "btUpdateSymbols");
        this.btUpdateSymbols.Name = "btUpdateSymbols";
        this.btUpdateSymbols.UseVisualStyleBackColor = true;
        this.btUpdateSymbols.Click += new System.EventHandler(this.btUpdateSymbols_Click);

        resources.ApplyResources(this.ckHideUnsupported, "ckHideUnsupported");
        this.ckHideUnsupported.Checked = true;
        this.ckHideUnsupported.CheckState = System.Windows.Forms.CheckState.Checked;
        this.ckHideUnsupported.Name = "ckHideUnsupported";
        this.ckHideUnsupported.UseVisualStyleBackColor = true;
        this.ckHideUnsupported.CheckedChanged += new System.EventHandler(this.ckHideUnsupported_CheckedChanged);

        this.AcceptButton = this.btOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btCancel;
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
        this.Name = "PVISymbolBrowser";
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        this.tabControl1.ResumeLayout(false);
        this.tabSymbol.ResumeLayout(false);
        this.tabSearch.ResumeLayout(false);
        this.tabSearch.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Tags one array element node with its data type and its coordinates. The coordinates are
    /// copied because AddMultiDimElements reuses a single array for every element.
    /// </summary>
    private class VirtualArrayElement
    {
        public VirtualArrayElement(iocaxc _dt, int _coo)
        {
            m_dataType = _dt;
            m_coordinates = new int[] { _coo };
        }
        public VirtualArrayElement(iocaxc _dt, int[] _coos)
        {
            m_dataType = _dt;
            m_coordinates = new int[_coos.Length];
            _coos.CopyTo(m_coordinates, 0);
        }
        /// <summary>
        /// Builds a new element object on each call: an iocaxe from all coordinates, an iocaxd from
        /// the first, or the data type itself for any other type.
        /// </summary>
        public iocaxc GetElement()
        {
            var arrayElement = m_dataType as iocaxe;
            if (arrayElement != null)
                return new iocaxe(arrayElement, arrayElement.ioeb(), m_coordinates);
           var multiElement = m_dataType as iocaxd;
            if (multiElement != null)
                return new iocaxd(multiElement, multiElement.ioeb(), m_coordinates[0]);
            return m_dataType;
        }

        public iocaxc m_dataType;
        public int[] m_coordinates;
    }


    /// <summary>
    /// Deriving from MarshalByRefObject lets the adapter call back by reference across a remoting
    /// boundary. Report keeps the last error text, and Finished hands it to the browser once and
    /// then drops the reference, so later calls do nothing.
    /// </summary>
    private class UpdateCallback : MarshalByRefObject, IQualeliaCallback
    {
        public UpdateCallback( PVISymbolBrowser _symbolbrowser)
        {
            m_browser = _symbolbrowser;
        }
        public void Finished()
        {
            if (m_browser != null)
                m_browser.OnUpdateFinished(m_error);
            m_browser = null;
        }
        public void Report(qualeliaMessageType msgType, string msgText, bool detailed)
        {
            if (msgType == qualeliaMessageType.ErrorMsg)
                m_error = msgText;
        }
        private PVISymbolBrowser m_browser;
        private string m_error; 
    }
}
