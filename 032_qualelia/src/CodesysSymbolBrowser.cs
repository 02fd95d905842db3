/*
 * A dialog for browsing a symbol file's folders and variables in two trees, one holding the full
 * hierarchy and one holding search results, and for picking or adding symbols from them.
 * SetCodesysConfig chooses the symbol source, and LoadSymbols fills the trees from it either at
 * once or when the form next becomes visible. CreateFolderNode filters variables by type class and
 * support, and gives array variables a placeholder child. tree_BeforeExpand swaps that placeholder
 * for element nodes only when the array is expanded. Selection, the symbol text box and
 * DisplaySymbol keep each other in step, with m_updating guarding against re-entry. In action
 * mode, OK hands the selected symbols to the owner dialog and keeps the form open; otherwise it
 * closes the form with a dialog result.
 */
using System;
using System.Collections.Generic;
// ReSharper disable once RedundantUsingDirective
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls;

// ReSharper disable StringLiteralTypo
// ReSharper disable RedundantCheckBeforeAssignment
// ReSharper disable UseObjectOrCollectionInitializer

internal partial class CodesysSymbolBrowser : Form
{
    /// <summary>
    /// True when OK passes the selected symbols to the owner dialog instead of closing; set through
    /// ActionMode.
    /// </summary>
    protected bool m_actionMode;
    /// <summary>
    /// Set while code writes tbSymbol or selects tree nodes, so tbSymbol_TextChanged and
    /// tree_AfterSelect ignore the events this raises.
    /// </summary>
    protected bool m_updating;
    /// <summary>
    /// The symbol behind the current selection or text; DisplaySymbol replaces it, and it is null
    /// when nothing resolves.
    /// </summary>
    protected CodesysSymbolVariable m_selectedSymbol;
    protected DataTypeMode m_dataTypeMode;
    protected CodesysSymbolSource m_symbolSource;

    /// <summary>
    /// Indexed by the integer value of AccessRight in DisplaySymbol, so that enum must map onto
    /// positions 0 to 3 in this order.
    /// </summary>
    private readonly string[] m_accessRightNames = {
        Strings.GetString("AccessRightUnknown"), Strings.GetString("AccessRightRead"), Strings.GetString("AccessRightWrite"), Strings.GetString("AccessRightReadWrite")
    };
    /// <summary>
    /// Image positions within the bitmap strip that the constructor adds to imageList1.
    /// </summary>
    readonly int m_imageIndFolderClosed = 0;
    readonly int m_imageIndFolderOpen = 1;
    readonly int m_imageIndVariable = 4;
    readonly int m_imageIndArray = 5;
    readonly int m_imageIndTabSymbols = 6;
    readonly int m_imageIndTabSearch = 7;

    readonly IoConfigDialog m_owner;


    /// <summary>
    /// Sentinel that marks the placeholder child of a not-yet-expanded array node; it is compared
    /// by reference, never by content.
    /// </summary>
    private object m_dummyTag = new object();
    private bool m_hideUnsupported = false;
    /// <summary>
    /// True only during treeSearch.ExpandAll, so tree_BeforeExpand does not generate elements for
    /// every array in the search results.
    /// </summary>
    private bool m_expandingAll = false;

    public CodesysSymbolBrowser(IoConfigDialog owner)
    {
        InitializeComponent();

        m_owner = owner;

        Bitmap images = Strings.GetBitmap("CodesysSymbols.bmp");
        imageList1.Images.AddStrip(images);

        TabControlStyle.Style(tabControl1);
        
        // initial setup
        tabSymbol.ImageIndex = m_imageIndTabSymbols;
        tabSearch.ImageIndex = m_imageIndTabSearch;
        tabSymbol.Selected = true;
        // If the stored value is false, the next assignment raises CheckedChanged, which rebuilds
        // the still-empty trees and writes the setting back.
        m_hideUnsupported = Profiler.ReadProfileBool("Codesys", "HideUnsupported", true);
        ckHideUnsupported.Checked = m_hideUnsupported;
    }

    // action mode (add symbols)   =  true: used in the advanced i/o config dialog; symbols get added to existing config
    // selection mode (copy names) =  false 
    public bool ActionMode
    {
        get 
        { 
            return m_actionMode; 
        }
        // Action mode turns on multi-select in both trees so several symbols can be added in one
        // click, and relabels the buttons to match.
        set
        {
            m_actionMode = value;
            if (!m_actionMode)
            {
                btOK.Text = "OK";
                btCancel.Text = Strings.GetString("Cancel");
                treeSym.SelectMode = SelectMode.SingleSelect;
                treeSearch.SelectMode = SelectMode.SingleSelect;
            }
            else
            {
                btOK.Text = Strings.GetString("Add");
                btCancel.Text = Strings.GetString("Close");
                treeSym.SelectMode = SelectMode.MultiSelect;
                treeSearch.SelectMode = SelectMode.MultiSelect;
            }
        } 
    }

    public DataTypeMode DataTypeFilter
    {
        get
        { return m_dataTypeMode; }
        // Both trees are cleared when the filter changes, because accepted nodes depend on it.
        // They are refilled by OnVisibleChanged the next time the form becomes visible with an
        // empty symbol tree.
        set
        {
            if (m_dataTypeMode == value)
                return;
            m_dataTypeMode = value;
            // clear both tabs
            treeSym.Nodes.Clear();
            treeSearch.Nodes.Clear();
        }
    }

    public string Symbol
    {
        get { return tbSymbol.Text; }
        set { tbSymbol.Text = value; }
    }

    public CodesysSymbolVariable SelectedSymbol 
    { 
        get 
        { 
            return m_selectedSymbol; 
        } 
    }

    /// <summary>
    /// A null config drops the source and empties the symbol tree. A new file name replaces the
    /// source, and loading waits until the form becomes visible if it is hidden.
    /// </summary>
    public void SetCodesysConfig(CCodesysConfig configCodesys)
    {
        if (configCodesys == null)
        {
            m_symbolSource = null;
            treeSym.Nodes.Clear();
            return;
        }

        string sSymbolFile = configCodesys.AddressbookName;

        // load symbols only when the symbol file has changed
        if (m_symbolSource != null && m_symbolSource.SymbolFile == sSymbolFile)
            return;

        treeSym.Nodes.Clear();
        m_symbolSource = IoManagerApp.Instance.GetCodesysSymbolSource(sSymbolFile);
        
        // load symbols immediately, if shown
        if (Visible)
            LoadSymbols();
    }


    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
        base.OnClosing(e);
    }


    /// <summary>
    /// Loads lazily, only when the symbol tree is empty; clearing that tree is how the rest of the
    /// class requests a reload.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);

        // if we just became visible, fill symbol tree with symbols
        if (Visible && treeSym.Nodes.Count == 0)
            LoadSymbols();
    }

    /// <summary>
    /// The current symbol text is saved before the trees are rebuilt so the same symbol can be
    /// reselected in the new nodes.
    /// </summary>
    private void LoadSymbols()
    {
        if (m_symbolSource == null) return;

        m_symbolSource.Load();
        string symbol = Symbol;

        FillSymbolTree();
        if (tabSearch.Selected)
            btSearch_Click(this, EventArgs.Empty);

        // restore old selection
        tbSymbol.Text = "";
        tbSymbol.Text = symbol;
    }

    private void FillSymbolTree()
    {
        FillTree(treeSym, false, "");
    }

    /// <summary>
    /// In search mode, only variables whose full name matches searchText are kept. A root folder is
    /// added only if something survived the filtering beneath it.
    /// </summary>
    private void FillTree(TreeControl tree, bool searchMode, string searchText)
    {
        tree.Nodes.Clear();
        if (m_symbolSource == null) return;

        foreach (CodesysSymbolFolder node in m_symbolSource.RootFolders)
        {
            Node n = CreateFolderNode(node, searchMode, searchText);
            if (n.Nodes.Count > 0)
                tree.Nodes.Add(n);
        }
    }


    /// <summary>
    /// Builds a node recursively, keyed by its full symbol name so GetNodeFromKey can find it from
    /// typed text. Child folders are dropped when their whole subtree has no accepted variables.
    /// </summary>
    private Node CreateFolderNode(CodesysSymbolFolder node, bool searchMode, string searchText)
    {
        var n = new Node(node.Name, node.ImageIndex);
        n.Tag = node;
        n.Key = node.GetFullSymbolName();

        foreach (CodesysSymbolFolder child in node.Folders)
        {
            var childNode = CreateFolderNode(child, searchMode, searchText);
            if (childNode.Nodes.Count > 0)
                n.Nodes.Add(childNode);
        }
        foreach (CodesysSymbolVariable v in node.Variables)
        {
            if (!IsSymbolAccepted(v))
                continue;

            // Resets any index left by earlier element generation, because the full name, which
            // becomes both the search subject and the node key, reflects the current index.
            v.ResetIndex();

            string fullName = v.GetFullSymbolName();
            if (searchMode && !SearchHelper.MatchString(searchText, fullName))
                // in search mode, filter according to searchText
                continue;

            Node childNode = new Node(v.Name, v.Dimension > 0 ? m_imageIndArray : m_imageIndVariable);
            childNode.Tag = v;
            childNode.Key = fullName;

            n.Nodes.Add(childNode);
            // The placeholder gives the array node a child, so it shows an expand sign and counts
            // as content for its folder, without building every element up front.
            if (v.Dimension > 0) // add dummy node to show expansion sign
            {
                var expandNode = new Node("dummy");
                expandNode.Tag = m_dummyTag;
                childNode.Nodes.Add(expandNode);
            }
        }

        return n;
    }

    void btOK_Click(object sender, EventArgs e)
    {
        if (m_actionMode)
            AddSelectedSymbols(true);
        else
            DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Hands each selected variable or array element to the owner dialog, skipping unsupported
    /// ones. It stops at the first symbol the owner rejects. With a single selection and selectNext
    /// set, it moves the selection forward so repeated Add clicks walk through the list.
    /// </summary>
    private void AddSelectedSymbols(bool selectNext)
    {
        var tree = tabSymbol.Selected ? treeSym : treeSearch;
        List<Node> nodes = tree.SortedSelectedNodes;
        foreach (Node node in nodes)
        {
            CodesysSymbolVariable v = node.Tag as CodesysSymbolVariable;
            if (v != null && v.IsSupported)  // only supported symbols can be added
            {
                if (m_owner.AddSymbol(v))
                    continue;
                else
                {
                    break;
                }
            }
            // array element
            if (node.Tag is ArrayElement) 
            {
                // Element nodes carry an ArrayElement rather than a variable, so a symbol for that
                // concrete index is built before adding.
                v = (node.Tag as ArrayElement).CreateSymbol();
                if (v.IsSupported)
                {
                    if (m_owner.AddSymbol(v))
                        continue;
                    else
                    {
                        break;
                    }
                }
            }
        }

        if (selectNext && nodes.Count == 1)
        {
            // select next symbol
            var nextNode = FindNextSymbolNode(nodes[0]);
            if (nextNode != null)
            {
                tree.ClearSelection();
                tree.SelectedNode = nextNode;
            }
        }
    }


    // iterate through next nodes until we find one with a tag (this could be already expanded) 
    // and no children (not yet expanded)
    private Node FindNextSymbolNode(Node start)
    {
        for (var node = start.NextNode; node != null; node = node.NextNode)
        {
            node.Expand();
            if (node.Parent != null && node.Nodes.Count == 0)
            {
                if ((node.Tag is CodesysSymbolVariable) || (node.Tag is ArrayElement)) 
                {
                    return node;
                }
            }
        }
        return null;
    }


    void btCancel_Click(object sender, EventArgs e)
    {
        if (m_actionMode)
            Hide();
        else
            DialogResult = DialogResult.Cancel;
    }


    // only real scalar symbols are acceptable
    private bool IsSymbolAccepted(CodesysSymbolVariable node)
    {
        if (!node.IsSupported && m_hideUnsupported) // omit unsupported
            return false;

        if (m_dataTypeMode == DataTypeMode.All)
            return true;

        return (m_dataTypeMode == DataTypeMode.Digital) == node.IsDigital;
    }


    /// <summary>
    /// Resolves typed text to a node. First it tries an exact key match in the active tree. Failing
    /// that, it asks the symbol source for the parent folder and, for arrays, expands the array
    /// node so element nodes with matching keys exist. The finally block applies the selection
    /// while m_updating still suppresses tree_AfterSelect.
    /// </summary>
    void tbSymbol_TextChanged(object sender, EventArgs e)
    {
        if (m_updating)
            return;

        string text = tbSymbol.Text;
        m_updating = true;
        Node nodeToClick = null;

        var tree = tabSearch.Selected ? treeSearch : treeSym;
        try
        {
            treeSym.DeselectAll();
            treeSearch.DeselectAll();

            if (text.Length == 0 || m_symbolSource == null)
            {
                DisplaySymbol(null, text, false);
                return;
            }
            Node nodeToSelect = tree.GetNodeFromKey(text);
            if (nodeToSelect != null)
            {
                nodeToClick = nodeToSelect;
                DisplaySymbol(nodeToClick.Tag, text, false);
                return;
            }

            CodesysSymbolFolder parent = null;
            CodesysSymbolVariable animObject = null;
            m_symbolSource.FindSymbol(text, ref parent, ref animObject);
            if (parent != null)
            {
                var parentNode = tree.GetNodeFromKey(parent.GetFullSymbolName());
                if (parentNode != null)
                {
                    nodeToClick = parentNode;
                    parentNode.Expand(); // expand should fetch data (array element), which then can be selected
                    if (animObject != null && animObject.Dimension > 0)
                    {
                        string arrayElement = text;
                        // For text such as "Main.arr[2]" the last '[' is at position 8, which
                        // leaves "Main.arr", the key of the array node. A '[' at position 0 or no
                        // '[' leaves the text unchanged.
                        var nentry = arrayElement.LastIndexOf('[');
                        if (nentry > 0)
                            arrayElement = text.Substring(0, nentry);
                        Node arrayNode = tree.GetNodeFromKey(arrayElement);
                        if (arrayNode != null)
                        {
                            arrayNode.Expand();
                            nodeToSelect = tree.GetNodeFromKey(text);
                            if (nodeToSelect != null)
                            {
                                nodeToClick = nodeToSelect;
                                DisplaySymbol(nodeToClick.Tag, text, false);
                                return;
                            }
                        }
                    }
                }
            }
            DisplaySymbol(null, text, false);
        }
        finally
        {
            tree.SelectedNode = nodeToClick; // without clearing search text
            m_updating = false;
        }
    }


    // search button
    void btSearch_Click(object sender, EventArgs e)
    {
        using (new WaitCursor())
        {
            treeSearch.Nodes.Clear();
            // Typed text is upper-cased and wrapped in wildcards, so "abc" becomes "*ABC*" and
            // matches that text anywhere in a full name.
            string text = "*" + tbSearch.Text.ToUpper() + "*";
            FillTree(treeSearch, true, text);
            // ExpandAll opens every folder in the results. tree_BeforeExpand cancels array
            // expansions while this flag is set, so arrays keep their placeholder until the user
            // opens them.
            m_expandingAll = true;
            treeSearch.ExpandAll();
            m_expandingAll = false;
        }
    }


    void tree_DoubleClick(object sender, EventArgs e)
    {
        var tree = sender as TreeControl;
        // btOK.Enabled carries DisplaySymbol's verdict on the selection, so a double-click does
        // nothing for a symbol that could not be accepted.
        if (btOK.Enabled && tree != null && tree.SelectedNode != null)
        {
            // user double clicked empty space?
            if (tree.GetNodeAt(tree.PointToClient(Cursor.Position)) != tree.SelectedNode)
                return;

            if (m_actionMode)
                AddSelectedSymbols(false);
            else
                DialogResult = DialogResult.OK;
        }
    }


    // single click
    void tree_AfterSelect(TreeControl sender, NodeEventArgs e)
    {
        if (m_updating)
            return;

        if (e.Node == null || e.Node.Tag == null)
        {
            DisplaySymbol(null, tbSymbol.Text, true);
            return;
        }

        CodesysSymbolVariable v = e.Node.Tag as CodesysSymbolVariable;
        // array node needs to expand in order to create its element nodes
        if (v != null && v.Dimension > 0 && !(e.Node.IsExpanded) &&
            e.Node.Nodes.Count == 1 && // dummy child node is still there?
            e.Node.Nodes[0].Tag == m_dummyTag)
        {
            e.Node.Expand();
        }

        if (e.Node.Tag is CodesysScalarSymbol)  // scalar variables
        {
            CodesysScalarSymbol xiv = e.Node.Tag as CodesysScalarSymbol;
            DisplaySymbol(xiv, xiv.GetFullSymbolName(), true);
            return;
        }
        if (e.Node.Tag is ArrayElement)  // array element nodes
        {
            v = (e.Node.Tag as ArrayElement).CreateSymbol();
            DisplaySymbol(v, v.GetFullSymbolName(), true);
            return;
        }
    }

    // BeforeExpand event, 
    void tree_BeforeExpand(TreeControl sender, CancelNodeEventArgs e)
    {
        CodesysSymbolVariable v = e.Node.Tag as CodesysSymbolVariable;
        if (v != null && 
            v.Dimension > 0 && // expand has no meaning for scalar variables... 
            e.Node.Nodes.Count == 1 && // ... so, working on a expandable node...
            e.Node.Nodes[0].Tag == m_dummyTag) // ... which is not yet scanned 
        {
            // array elements are not created while the whole search tree is expanded
            if (m_expandingAll)
            {
                e.Cancel = true;
                return;
            }

            e.Node.Nodes.Clear();
            CodesysArraySymbol array = v as CodesysArraySymbol;
            if (array != null)
            {
                // fill tree with elements
                for (int i = array.LowerBound; i <= array.UpperBound; ++i)
                {
                    ArrayElement en = new ArrayElement(array, i);
                    Node n = new Node(array.Name + "[" + i + "]", m_imageIndVariable);
                    n.Tag = en;
                    array.CurrentIndex = i;
                    n.Key = array.GetFullSymbolName();
                    e.Node.Nodes.Add(n);
                }
                array.ResetIndex();
                return;
            }
            CodesysMultiDimArraySymbol f = v as CodesysMultiDimArraySymbol;
            if (f != null)
            {
                // The index vector starts at each dimension's lower bound and is filled in level
                // by level by AddArrayElementNodes. The key of each element is built from the
                // symbol's indices at that moment.
                int[] dims = new int[f.Dimension];
                f.LowerBounds.CopyTo(dims, 0);
                f.CurrentIndices = dims;
                AddArrayElementNodes(f, 0, dims, e.Node.Nodes, f.Name + "[");
                f.ResetIndex();
                return;
            }
        }
        else if (e.Node.ImageIndex == m_imageIndFolderClosed)
            e.Node.ImageIndex = e.Node.SelectedImageIndex = m_imageIndFolderOpen;
    }


    /// <summary>
    /// Recurses one dimension per level, extending the label text, and adds all elements flat into
    /// the same collection. For name "m" with bounds [1..2, 0..1], it yields "m[1,0]", "m[1,1]",
    /// "m[2,0]" and "m[2,1]". A dimension whose upper bound is below its lower bound adds nothing.
    /// </summary>
    void AddArrayElementNodes(CodesysMultiDimArraySymbol f, int nDim, int[] dims, NodeCollection nodes, string text)
    {
        if (nDim == f.Dimension - 1)
        {
            if (nDim > 0)
                text += ",";

            // last dimension, avoid further recursion
            for (int i = f.UpperBounds[nDim], j = f.LowerBounds[nDim]; j <= i; j++)
            {
                dims[nDim] = j;
                // ArrayElement copies dims, which matters because the same dims array keeps being
                // overwritten by the loops and recursion here.
                ArrayElement en = new ArrayElement(f, dims);
                Node n = new Node(text + j.ToString() + "]", m_imageIndVariable);
                n.Tag = en;
                n.Key = f.GetFullSymbolName();
                nodes.Add(n);
            }
            return;
        }

        if (nDim > 0)
            text += ",";
        for (int i = f.UpperBounds[nDim], j = f.LowerBounds[nDim]; j <= i; j++)
        {
            dims[nDim] = j;
            AddArrayElementNodes(f, nDim + 1, dims, nodes, text + j.ToString());
        }
    }


    // AfterCollapse
    void tree_AfterCollapse(TreeControl sender, NodeEventArgs e)
    {
        if (e.Node.ImageIndex == m_imageIndFolderOpen)
            e.Node.ImageIndex = e.Node.SelectedImageIndex = m_imageIndFolderClosed;
    }


    /// <summary>
    /// Shows the data type and access right of the resolved symbol and enables OK only when
    /// GetTypeColor does not return red. When updateText is set, it writes the name into tbSymbol
    /// under m_updating so TextChanged does not resolve it again.
    /// </summary>
    void DisplaySymbol(object tag, string symbolName, bool updateText)
    {
        CodesysSymbolVariable v = tag as CodesysSymbolVariable;
        if (v == null && tag is ArrayElement) // just for security...
            v = (tag as ArrayElement).CreateSymbol();

        m_selectedSymbol = v;
        if (m_selectedSymbol == null)
        {
            tbDatatype.Text = "";
            tbAccess.Text = "";
            btOK.Enabled = false;
            tbDatatype.BackColor = SystemColors.Control;
            tbAccess.BackColor = SystemColors.Control;
        }
        else
        {
            tbDatatype.Text = v.DataTypeName;
            tbAccess.Text = m_accessRightNames[(int)v.AccessRight];
            Color cl = GetTypeColor(v.DataType, v.IsDigital);
            tbDatatype.BackColor = cl;
            tbAccess.BackColor = cl;

            btOK.Enabled = (cl != Color.Red);

            // cannot accept unqualified arrays elements (only defined via [1..3,5] )
            var symEl = v as CodesysArraySymbol;
            if (symEl != null)
                if (symEl.CurrentIndex < symEl.LowerBound || symEl.CurrentIndex > symEl.UpperBound)
                    btOK.Enabled = false;

        }

        if (updateText)
        {
            m_updating = true;
            tbSymbol.Text = symbolName;
            m_updating = false;
        }
    }


    // Color returned depends on type class and filtering of treeview
    private Color GetTypeColor(DataType dataType, bool isDigital)
    {
        if (dataType == DataType.Unsupported)
            return Color.Red;
        if (m_dataTypeMode == DataTypeMode.All || isDigital == (m_dataTypeMode == DataTypeMode.Digital))
            return Color.Lime;            
        return Color.Red;
    }


    /// <summary>
    /// While the search box has focus, Enter runs the search instead of pressing OK.
    /// </summary>
    private void tbSearch_Enter(object sender, EventArgs e)
    {
        AcceptButton = btSearch;
    }

    private void tbSearch_Leave(object sender, EventArgs e)
    {
        AcceptButton = btOK;
    }

    /// <summary>
    /// May be called from a thread other than the UI thread, through UpdateCallback.Finished, so it
    /// re-posts itself with Invoke before touching controls. A non-empty text is the error from
    /// Report; an empty one triggers a symbol refresh.
    /// </summary>
    void OnUpdateSymbolsFinished(string tooltip)
    {
        if (InvokeRequired)
        {
            Invoke(new Action<string>(OnUpdateSymbolsFinished), tooltip);
            return;
        }

        Cursor = Cursors.Default;
        btUpdateSymbols.Enabled = true;

        if (!string.IsNullOrEmpty(tooltip))
            MessageBox.Show(this, tooltip, btUpdateSymbols.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        else
            IoManagerApp.Instance.RefreshCodesysSymbols(true);
    }

    private void btUpdateSymbols_Click(object sender, EventArgs e)
    {
        // update symbol list
        Cursor = Cursors.WaitCursor;
        btUpdateSymbols.Enabled = false;

        m_owner.SendDiagCommand(DiagCommandType.UpdateCodesysSymbols, new UpdateCallback(this));
    }

    /// <summary>
    /// Only the tree on the active tab is rebuilt, and the other stays empty. Resetting the text
    /// then reselects the previous symbol, and the new setting is written to the profile.
    /// </summary>
    void ckHideUnsupported_CheckedChanged(object sender, EventArgs e)
    {
        m_hideUnsupported = ckHideUnsupported.Checked;

        var currentSymbolName = Symbol;

        treeSym.Nodes.Clear();
        treeSearch.Nodes.Clear();

        if (tabSearch.Selected)
            btSearch_Click(sender, e);  // upd the view ...
        else
            FillSymbolTree();

        // restore selection ...
        tbSymbol.Text = "";
        tbSymbol.Text = currentSymbolName;

        Profiler.WriteProfileBool("Codesys", "HideUnsupported", m_hideUnsupported);
    }


    /// <summary>
    /// Clearing the symbol tree also makes OnVisibleChanged reload it later if the form is hidden
    /// now.
    /// </summary>
    public void ReloadSymbols()
    {
        treeSym.Nodes.Clear();
        treeSearch.Nodes.Clear();

        if (Visible)
            LoadSymbols();           // reload symbol-list ...
    }


    /// <summary>
    /// Tag of an element node, holding the array variable and a private copy of the element's
    /// indices. CreateSymbol builds a symbol for that element from it.
    /// </summary>
    private class ArrayElement
    {
        public CodesysSymbolVariable Variable;
        public int[] Indices;

        public ArrayElement(CodesysSymbolVariable variable, int index)
        {
            Variable = variable;
            Indices = new[] { index };
        }

        public ArrayElement(CodesysSymbolVariable variable, int[] dims)
        {
            Variable = variable;
            Indices = new int[dims.Length];
            dims.CopyTo(Indices, 0);
        }

        public CodesysSymbolVariable CreateSymbol()
        {
            var f = Variable as CodesysMultiDimArraySymbol;
            if (f != null)
                return new CodesysMultiDimArraySymbol(f, f.GetParentFolder(), Indices);

            CodesysArraySymbol array = Variable as CodesysArraySymbol;
            if (array != null)
                return new CodesysArraySymbol(array, array.GetParentFolder(), Indices[0]);

            return Variable;
        }
    }


    /// <summary>
    /// Receives progress from the symbol update command. As a MarshalByRefObject it can be called
    /// across a remoting boundary. Only the last Result message is kept, and it is passed on as the
    /// error text.
    /// </summary>
    private class UpdateCallback : MarshalByRefObject, IQualeliaCallback  
    {
        private CodesysSymbolBrowser m_form;
        private string m_result;
        public UpdateCallback(CodesysSymbolBrowser form)
        {
            m_form = form;
        }

        /// <summary>
        /// The form reference is cleared after the first call, so a repeated Finished does nothing.
        /// </summary>
        public void Finished()
        {
            if (m_form != null)
                m_form.OnUpdateSymbolsFinished(m_result);
            m_form = null;
        }

        public void Report(qualeliaMessageType type, string message, bool flag)
        {
            if (type == qualeliaMessageType.Result)
                m_result = message;
        }
    }


    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }
}
