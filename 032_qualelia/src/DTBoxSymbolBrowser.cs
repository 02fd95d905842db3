/*
 * Shows a loaded symbol set as a tree of the first project, its first resource, its tasks,
 * programs, types and symbols, plus a second tree holding only the branches that match a search
 * pattern. Both trees are filled lazily: type, array and structure-element nodes get one
 * placeholder child tagged with a sentinel object, and tree_BeforeExpand swaps that placeholder
 * for the real children. The input text box and the tree selection drive each other: typing walks
 * and expands the tree to the named node, and selecting a node writes its full name back, with
 * m_updatingSymbolView stopping the two handlers from re-entering each other. Mode decides what OK
 * does: Select closes the dialog, while Add hands the chosen supported symbols to the owner and
 * keeps the form open. The hide-unsupported switch and DataTypeMode filter both trees, and the
 * switch is stored in the profile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;

using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Controls;
using qualelia.Utility;

internal class DTBoxSymbolBrowser : Form
{
    /// <summary>
    /// Positions in the image strip built by CreateImageList; nodes and tab pages pick their icon
    /// by these numbers, so they must follow the order of the images in the strip.
    /// </summary>
    internal static readonly int ImgDefault = 0;
    internal static readonly int ImgProject = 1;
    internal static readonly int ImgStructure = 2;
    internal static readonly int ImgResource = 3;
    internal static readonly int ImgTask = 4;
    internal static readonly int ImgProgram = 5;
    internal static readonly int ImgSearch = 6;
    internal static readonly int ImgSymbol = 7;
    internal static readonly int ImgSymbolArray = 8;
    internal static readonly int ImgUnsupported = 9;
    internal static readonly int ImgUnsupportedArray = 10;
    internal static readonly int ImgTypeClosed = 11;
    internal static readonly int ImgTypeOpen = 12;
    internal static readonly int ImgContainer = 13;
    internal static readonly int ImgReserved1 = 14;
    internal static readonly int ImgReserved2 = 15;
    internal static readonly int ImgReserved3 = 16;

    /// <summary>
    /// Set through the Mode property, which relabels the buttons and switches the trees between
    /// single and multiple selection.
    /// </summary>
    internal enum BrowserMode
    {
        ViewOnly = 0,
        Add = 1,
        Select = 2
    }

    /// <summary>
    /// Read by IsSupported, ShowType and IsDataTypeSupported; the DataTypeMode setter clears both
    /// trees when this changes.
    /// </summary>
    private DataTypeMode m_dataTypeMode;
    /// <summary>
    /// Null means nothing is loaded; RebuildTrees and FillTree then leave the trees empty.
    /// </summary>
    private ioccs m_symbols;

    /// <summary>
    /// Tag for a node that stands for one element of an array symbol: it keeps the array symbol and
    /// the element's indices.
    /// </summary>
    private class ArrayElementTag
    {
        public ioccz Symbol;
        public int[] Indices;
        /// <summary>
        /// Used for one-dimensional arrays; the single index becomes a one-item Indices array.
        /// </summary>
        public ArrayElementTag(ioccz symbol, int index)
        {
            this.Symbol = symbol;
            Indices = new int[] { index };
        }
        public ArrayElementTag(ioccz symbol, int[] indices)
        {
            this.Symbol = symbol;
            // The caller's array is copied because AddArrayElementNodes keeps overwriting one
            // shared indices buffer while it builds the nodes, so storing the reference would
            // leave every tag with the last element's indices.
            Indices = new int[indices.Length];
            indices.CopyTo(Indices, 0);
        }
        /// <summary>
        /// Builds a new element symbol from the stored indices on every call: the multi-index iocdb
        /// form is tried first, then the single-index iocda form with Indices[0]; any other symbol
        /// is returned unchanged.
        /// </summary>
        public ioccz CreateElementSymbol()
        {
            iocdb multiArray = Symbol as iocdb;
            if (multiArray != null)
            {
                return new iocdb(multiArray, multiArray.ioeb(), Indices);
            }
            iocda singleArray = Symbol as iocda;
            if (singleArray != null)
            {
                return new iocda(singleArray, singleArray.ioeb(), Indices[0]);
            }
            return Symbol;
        }
    }

    /// <summary>
    /// Tag for one element of an array of structures, made by AddStructArrayNodes; it appends the
    /// index text to the structure's names and gives its element back for child expansion.
    /// </summary>
    private class StructElementTag
    {
        public ioccy Structure;
        public int[] Indices;
        public string DataType;
        protected string m_indexText;
        public StructElementTag(ioccy structure, int[] indices)
        {
            Structure = structure;
            Indices = new int[indices.Length];
            indices.CopyTo(Indices, 0);
            // Built once from the constructor's indices, e.g. {2,5} gives "[2,5]", so DisplayName
            // becomes "Name[2,5]" and FullName adds the same suffix to the full symbol name.
            m_indexText = "[" + string.Join(",", indices) + "]";
            InitDataType();
        }
        public string DisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(m_indexText))
                {
                    return Structure.Name;
                }
                return Structure.Name + m_indexText;
            }
        }
        public string FullName
        {
            get
            {
                if (string.IsNullOrEmpty(m_indexText))
                {
                    return Structure.GetFullSymbolName();
                }
                return Structure.GetFullSymbolName() + m_indexText;
            }
        }
        /// <summary>
        /// Starts from the structure's iocs text and, when every index is set, keeps only the part
        /// after the last space, e.g. "A B C" becomes "C"; a space at the very start or end leaves
        /// the text as it is.
        /// </summary>
        private void InitDataType()
        {
            string dataType = Structure.iocs;
            if (HasAllIndices())
            {
                int pos = dataType.LastIndexOf(' ');
                if (pos > 0 && pos < dataType.Length - 1)
                {
                    dataType = dataType.Substring(pos + 1);
                }
            }
            DataType = dataType;
        }
        /// <summary>
        /// Used by tree_BeforeExpand to list the members of this one element.
        /// </summary>
        public ioccx GetElement()
        {
            return Structure.ioca(Indices);
        }
        /// <summary>
        /// int.MinValue marks an index that has not been set yet; AddChildNodes fills the buffer
        /// with it before any element indices are written.
        /// </summary>
        private bool HasAllIndices()
        {
            for (int i = 0; i < Indices.Length; i++)
            {
                if (Indices[i] == int.MinValue)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Receives progress from an update; deriving from MarshalByRefObject lets the caller hold a
    /// reference to it across an application domain boundary. Error reports are kept, and Finished
    /// passes the last one to the owner.
    /// </summary>
    private class UpdateCallback : MarshalByRefObject, qualelia.IQualeliaCallback3, qualelia.IQualeliaCallback2, qualelia.IQualeliaCallback
    {
        private DTBoxSymbolBrowser m_owner;
        private string m_error;
        public UpdateCallback(DTBoxSymbolBrowser owner)
        {
            m_owner = owner;
        }
        /// <summary>
        /// The owner is dropped after the first call, so any later Finished call does nothing.
        /// </summary>
        public void Finished()
        {
            if (m_owner != null)
            {
                m_owner.OnUpdateFinished(m_error);
            }

            m_owner = null;
        }
        /// <summary>
        /// Only error messages are kept; each new error replaces the one before.
        /// </summary>
        public void Report(qualelia.qualeliaMessageType type, string message, bool flag)
        {
            if (type == qualelia.qualeliaMessageType.Error)
            {
                m_error = message;
            }
        }
        /// <summary>
        /// The structured form turns the status code and arguments into text through iocbq.ioca.
        /// </summary>
        public void Report(qualelia.StatusMessage message)
        {
            if (message.Type == qualelia.qualeliaMessageType.Error)
            {
                m_error = iocbq.ioca((StatusCode)message.Code, message.Arguments);
            }
        }
        public void ObjectFound(string name, object obj)
        {
        }
    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox inputTextBox;
    private System.Windows.Forms.Label label2;
    private Crownwood.DotNetMagic.Controls.TabControl tabControl;
    private Crownwood.DotNetMagic.Controls.TabPage tabSymbol;
    private Crownwood.DotNetMagic.Controls.TreeControl symbolTreeControl;
    private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
    private Crownwood.DotNetMagic.Controls.TreeControl searchTreeControl;
    private System.Windows.Forms.Button btSearch;
    private System.Windows.Forms.TextBox tbSearch;
    private System.Windows.Forms.Button btCancel;
    private System.Windows.Forms.Button btOK;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbDatatype;
    private System.Windows.Forms.Button btUpdateSymbols;
    private System.Windows.Forms.CheckBox ckHideUnsupported;
    private System.Windows.Forms.TextBox tbComment;
    private System.Windows.Forms.Label label3;

    private BrowserMode m_mode;
    /// <summary>
    /// Set only by ShowSymbolInfo; it stays null while the text or node names a type, a structure
    /// element or nothing.
    /// </summary>
    private ioccz m_selectedSymbol;
    /// <summary>
    /// Re-entry guard: it is true while inputTextBox_TextChanged moves the selection and while
    /// ShowSymbolInfo writes the text box, so the other handler returns at once instead of looping.
    /// </summary>
    private bool m_updatingSymbolView;
    /// <summary>
    /// True only during ExpandAll in btSearch_Click; tree_BeforeExpand then refuses to expand array
    /// symbols, so a search never builds one node per array element.
    /// </summary>
    private bool m_searching;
    /// <summary>
    /// Wildcard pattern made from the upper-cased search text, e.g. "abc" becomes "*ABC*".
    /// </summary>
    private string m_matchExpression;
    /// <summary>
    /// Cache of match results for one search, keyed by type objects and by the data type keys from
    /// GetMatchKey; btSearch_Click clears it, because the results depend on the pattern.
    /// </summary>
    private Dictionary<object, bool> m_matchingSymbols;
    /// <summary>
    /// True when the pattern holds a '.', which makes GetMatchKey key data type results by path
    /// instead of by object.
    /// </summary>
    private bool m_searchIncludesDotchar;
    /// <summary>
    /// Set by tree_Enter when the search tree has no selection, so the next AfterSelect skips its
    /// automatic expand; AfterSelect then clears it.
    /// </summary>
    private bool m_expandingSearch;
    private bool m_hideUnsupported;
    private ImageList m_imageList;
    /// <summary>
    /// Sentinel tags for placeholder children, compared by reference: this one marks an array
    /// symbol's elements, m_childDummyTag marks the members of a type or structure element.
    /// </summary>
    private object m_arrayDummyTag = new object();
    private object m_childDummyTag = new object();
    /// <summary>
    /// Receives the symbols chosen in Add mode through iorg.
    /// </summary>
    private iomajq m_owner;

    /// <summary>
    /// InitializeComponent already creates components; the null check only makes sure the image
    /// list has a container, so it is disposed with the form.
    /// </summary>
    public DTBoxSymbolBrowser(iomajq owner)
    {
        m_matchingSymbols = new Dictionary<object, bool>();
        InitializeComponent();
        this.m_owner = owner;
        this.m_imageList = CreateImageList();
        if (this.components == null)
        {
            this.components = new System.ComponentModel.Container();
        }
        this.components.Add(this.m_imageList);

        this.symbolTreeControl.ImageList = this.m_imageList;
        this.searchTreeControl.ImageList = this.m_imageList;
        TabControlStyle.Style(tabControl);
        tabSymbol.ImageIndex = ImgStructure;
        tabSearch.ImageIndex = ImgSearch;
        tabSymbol.Selected = true;

        // The profile default is true, like the designer's checked state. When the stored value is
        // false, setting Checked raises CheckedChanged, which refills the trees and writes the
        // value back.
        m_hideUnsupported = Profiler.ReadProfileBool("DTBox", "HideUnsupported", true);
        ckHideUnsupported.Checked = m_hideUnsupported;
    }

    /// <summary>
    /// AddStrip cuts the bitmap into 16-pixel-wide images from left to right, so a strip 272 pixels
    /// wide gives 17 images for indices 0 to 16.
    /// </summary>
    public static ImageList CreateImageList()
    {
        ImageList imageList = new ImageList
        {
            ImageSize = new Size(16, 16),
            ColorDepth = ColorDepth.Depth32Bit
        };

        Bitmap bitmap = iomf.dye("DTBoxSymbols.png");
        imageList.Images.AddStrip(bitmap);

        return imageList;
    }

    public BrowserMode Mode
    {
        get
        {
            return this.m_mode;
        }
        // Only the buttons and selection mode change here; the trees are not rebuilt.
        // ShowSymbolInfo later turns OK off for unsupported symbols and keeps it off in ViewOnly.
        set
        {
            this.m_mode = value;
            if (this.m_mode == BrowserMode.Select)
            {
                this.btOK.Text = "OK";
                this.btOK.Enabled = true;
                this.btCancel.Text = iomf.ioma("Cancel");
                this.symbolTreeControl.SelectMode = SelectMode.Single;
                this.searchTreeControl.SelectMode = SelectMode.Single;
            }
            else if (this.m_mode == BrowserMode.Add)
            {
                this.btOK.Text = iomf.ioma("Add");
                this.btOK.Enabled = true;
                this.btCancel.Text = iomf.ioma("Close");
                this.symbolTreeControl.SelectMode = SelectMode.Multiple;
                this.searchTreeControl.SelectMode = SelectMode.Multiple;
            }
            else if (this.m_mode == BrowserMode.ViewOnly)
            {
                this.btOK.Text = iomf.ioma("OK");
                this.btOK.Enabled = false;
                this.btCancel.Text = iomf.ioma("Close");
                this.symbolTreeControl.SelectMode = SelectMode.Single;
                this.searchTreeControl.SelectMode = SelectMode.Single;
            }
        }
    }

    public DataTypeMode DataTypeMode
    {
        get
        {
            return m_dataTypeMode;
        }
        // Setting the same value keeps the trees. Otherwise both are cleared and filled again by
        // OnVisibleChanged, or by RebuildTrees when that runs.
        set
        {
            if (m_dataTypeMode == value)
            {
                return;
            }
            m_dataTypeMode = value;
            this.symbolTreeControl.Nodes.Clear();
            this.searchTreeControl.Nodes.Clear();
        }
    }

    public string SymbolText
    {
        get
        {
            return this.inputTextBox.Text;
        }
        set
        {
            this.inputTextBox.Text = value;
        }
    }

    public ioccz SelectedSymbol
    {
        get
        {
            return m_selectedSymbol;
        }
    }

    /// <summary>
    /// An empty source drops the symbol set. If iomajm.ioma.ioca returns the same object as before,
    /// the tree is kept; otherwise only the symbol tree is cleared and it is rebuilt now if the
    /// form is visible, or else when it is next shown.
    /// </summary>
    public void LoadSymbols(string source)
    {
        if (string.IsNullOrEmpty(source))
        {
            m_symbols = null;
            this.symbolTreeControl.Nodes.Clear();
            return;
        }
        ioccs previous = this.m_symbols;

        m_symbols = iomajm.ioma.ioca(source);
        if (previous == m_symbols)
        {
            return;
        }

        this.symbolTreeControl.Nodes.Clear();
        if (Visible)
        {
            RebuildTrees();
        }
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
        base.OnClosing(e);
    }

    /// <summary>
    /// Fills the trees when the form is shown and the symbol tree is empty, which covers the first
    /// show and every clear done while hidden.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        if (Visible && this.symbolTreeControl.Nodes.Count == 0)
        {
            RebuildTrees();
        }
    }

    /// <summary>
    /// Calls m_symbols.ioca() before filling, reruns the search when its tab is open, then clears
    /// the text and puts it back. The blank step makes TextChanged fire even when the text is
    /// unchanged, so the saved name is found again in the new tree.
    /// </summary>
    private void RebuildTrees()
    {
        if (m_symbols == null)
        {
            return;
        }
        using (new WaitCursor())
        {
            m_symbols.ioca();
            string text = SymbolText;
            FillSymbolTree();
            if (this.tabSearch.Selected)
            {
                btSearch_Click(this, EventArgs.Empty);
            }

            this.inputTextBox.Text = "";
            this.inputTextBox.Text = text;
        }
    }

    private void FillSymbolTree()
    {
        this.FillTree(this.symbolTreeControl, false);
    }

    /// <summary>
    /// Only the first project and its first resource are shown. Nodes are built from the bottom up
    /// and added to their parent only when they have children, so tasks, resources and projects
    /// with nothing visible disappear. When filtered, each type must pass MatchesSearch.
    /// </summary>
    private void FillTree(TreeControl tree, bool filtered)
    {
        tree.Nodes.Clear();

        if (m_symbols == null)
        {
            return;
        }
        if (m_symbols.ioch.Count == 0)
        {
            return;
        }
        iocct project = m_symbols.ioch[0];
        if (project.iocb.Count == 0)
        {
            return;
        }
        ioccu resource = project.iocb[0];

        Node projectNode = new Node(project.Name, ImgProject);
        Node resourceNode = new Node(resource.Name, ImgResource);

        foreach (ioccv task in resource.iocb)
        {
            Node taskNode = new Node(task.Name, ImgTask);
            // The task's own type gets a lazy node; CreateTypeNode always adds a placeholder, so
            // the count check below always passes.
            if (ShowType(task.iocc))
            {
                if (!filtered || this.MatchesSearch(task.iocc))
                {
                    Node typeNode = this.CreateTypeNode(task.iocc);
                    if (typeNode.Nodes.Count > 0)
                    {
                        this.AddNode(taskNode.Nodes, typeNode);
                    }
                }
            }
            foreach (ioccw program in task.iocd)
            {
                Node programNode = new Node(program.Name, ImgProgram);
                if (ShowType(program.ioca))
                {
                    if (!filtered || MatchesSearch(program.ioca))
                    {
                        // Program types are filled one level at once instead of through a
                        // placeholder, so an empty program is dropped here.
                        AddChildNodes(program.ioca, programNode, filtered);
                        if (programNode.Nodes.Count > 0)
                        {
                            taskNode.Nodes.Add(programNode);
                        }

                    }
                }
            }
            if (taskNode.Nodes.Count > 0)
            {
                resourceNode.Nodes.Add(taskNode);
            }
        }

        if (resourceNode.Nodes.Count > 0)
        {
            projectNode.Nodes.Add(resourceNode);
        }

        if (projectNode.Nodes.Count > 0)
        {
            tree.Nodes.Add(projectNode);
        }
    }

    /// <summary>
    /// An empty name is shown as "GLOBAL". The key is the full symbol name, so GetNodeFromKey can
    /// find the node. The one placeholder child gives it an expand glyph until tree_BeforeExpand
    /// puts in the real members.
    /// </summary>
    private Node CreateTypeNode(ioccx type)
    {
        string text = type.Name;
        if (string.IsNullOrEmpty(text))
        {
            text = "GLOBAL";
        }
        Node node = new Node(text, type.iocc == null ? ImgContainer : ImgTypeClosed)
        {
            Tag = type,
            Key = type.GetFullSymbolName()
        };
        Node dummy = new Node("dummy")
        {
            Tag = this.m_childDummyTag
        };
        this.AddNode(node.Nodes, dummy);
        return node;
    }

    /// <summary>
    /// Calls type.iodz() first. A type with a dimension is an array of structures: it gets one node
    /// per element and no members. Otherwise it lists its shown child types and then its symbols,
    /// with the search pattern applied when filtered.
    /// </summary>
    private void AddChildNodes(ioccx type, Node parent, bool filtered)
    {
        type.iodz();
        if (type.Dimension > 0)
        {
            // Every index starts as int.MinValue, the mark StructElementTag treats as unset, and
            // AddStructArrayNodes overwrites the indices one dimension at a time.
            int[] indices = new int[type.Dimension];
            for (int i = 0; i < indices.Length; i++)
            {
                indices[i] = int.MinValue;
            }
            this.AddStructArrayNodes(type as ioccy, 0, indices, parent.Nodes);
            return;
        }
        foreach (ioccx childType in type.ioct)
        {
            if (ShowType(childType))
            {
                if (!filtered || this.MatchesSearch(childType))
                {
                    Node childNode = this.CreateTypeNode(childType);
                    if (childNode.Nodes.Count > 0)
                    {
                        this.AddNode(parent.Nodes, childNode);
                    }

                }
            }
        }
        foreach (ioccz symbol in type.iocu)
        {
            bool supported = this.IsSupported(symbol);
            // Unsupported symbols appear only when hiding is off; they then get the unsupported
            // images so they stand apart.
            if (supported || !this.m_hideUnsupported)
            {
                // ioec() is called before the full name is read, the same call tree_BeforeExpand
                // makes after setting an element index.
                symbol.ioec();
                string fullSymbolName = symbol.GetFullSymbolName();
                if (!filtered || SearchHelper.MatchString(this.m_matchExpression, fullSymbolName))
                {
                    int imageIndex;
                    if (supported)
                    {
                        imageIndex = ((symbol.Dimension > 0) ? ImgSymbolArray : ImgSymbol);
                    }
                    else
                    {
                        imageIndex = ((symbol.Dimension > 0) ? ImgUnsupportedArray : ImgUnsupported);
                    }
                    Node symbolNode = new Node(symbol.Name, imageIndex)
                    {
                        Tag = symbol,
                        Key = fullSymbolName
                    };
                    parent.Nodes.Add(symbolNode);
                    // An array symbol gets the array placeholder, so its elements are made only
                    // when the node is expanded.
                    if (symbol.Dimension > 0)
                    {
                        Node dummy = new Node("dummy")
                        {
                            Tag = this.m_arrayDummyTag
                        };
                        symbolNode.Nodes.Add(dummy);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A node whose text ends in "]" with a '[' after the first character, e.g. "Name[3]", goes
    /// under the last node already in the collection instead of beside it; this indexing needs the
    /// collection to hold at least one node.
    /// </summary>
    private void AddNode(NodeCollection nodes, Node node)
    {
        string text = node.Text;
        if (text.EndsWith("]"))
        {
            int pos = text.LastIndexOf('[');
            if (pos > 0)
            {
                nodes[nodes.Count - 1].Nodes.Add(node);
                return;
            }
        }
        nodes.Add(node);
    }

    /// <summary>
    /// Walks every index combination in row-major order, each dimension running from ioca[d] up to
    /// iocb[d] inclusive. For ranges 0..1 by 1..2 it makes [0,1], [0,2], [1,1] and [1,2]; a range
    /// whose start is above its end makes nothing.
    /// </summary>
    private void AddStructArrayNodes(ioccy structure, int dimension, int[] indices, NodeCollection nodes)
    {
        if (dimension == structure.Dimension - 1)
        {
            int upper = structure.iocb[dimension];
            int index = structure.ioca[dimension];
            while (index <= upper)
            {
                indices[dimension] = index;
                // The tag copies the indices, because the shared buffer is overwritten by the next
                // iteration.
                StructElementTag tag = new StructElementTag(structure, indices);
                Node node = new Node(tag.DisplayName, ImgStructure)
                {
                    Tag = tag,
                    Key = tag.FullName
                };
                Node dummy = new Node("dummy")
                {
                    Tag = this.m_childDummyTag
                };
                node.Nodes.Add(dummy);
                if (node.Nodes.Count > 0)
                {
                    nodes.Add(node);
                }

                index++;
            }
            return;
        }
        int upperBound = structure.iocb[dimension];
        for (int i = structure.ioca[dimension]; i <= upperBound; i++)
        {
            indices[dimension] = i;
            this.AddStructArrayNodes(structure, dimension + 1, indices, nodes);
        }
    }

    /// <summary>
    /// ViewOnly does nothing. Add hands over the selection and moves to the next symbol. Select
    /// sets DialogResult, which closes a modal dialog.
    /// </summary>
    private void btOK_Click(object sender, System.EventArgs e)
    {
        if (Mode == BrowserMode.ViewOnly)
        {
            return;
        }
        if (Mode == BrowserMode.Add)
        {
            this.AddSelectedSymbols(true);
            return;
        }
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Works on the tree of the open tab. It collects symbols whose iocc flag is set and builds
    /// element symbols for array element nodes; type and structure element nodes are skipped. The
    /// list goes to the owner even when it is empty.
    /// </summary>
    private void AddSelectedSymbols(bool selectNext)
    {
        TreeControl treeControl = tabSymbol.Selected ? symbolTreeControl : searchTreeControl;

        List<Node> sortedSelectedNodes = treeControl.SortedSelectedNodes;
        List<ioccz> list = new List<ioccz>();
        foreach (Node selectedNode in sortedSelectedNodes)
        {
            ioccz symbol = selectedNode.Tag as ioccz;
            if (symbol != null && symbol.iocc)
            {
                list.Add(symbol);
            }
            else
            {
                if (selectedNode.Tag is ArrayElementTag)
                {
                    symbol = (selectedNode.Tag as ArrayElementTag).CreateElementSymbol();
                    if (symbol.iocc)
                    {
                        list.Add(symbol);
                    }
                }
            }
        }
        this.m_owner.iorg(list);
        // Moving to the next symbol happens only when one node was added, so adding several keeps
        // their selection.
        if (selectNext && sortedSelectedNodes.Count == 1)
        {
            Node node = this.FindNextSymbolNode(sortedSelectedNodes[0]);
            if (node != null)
            {
                treeControl.ClearSelection();
                treeControl.SelectedNode = node;
            }
        }
    }

    /// <summary>
    /// Walks forward through NextNode from the start node, expanding each one, which fills lazy
    /// children through tree_BeforeExpand. It returns the first childless node with a parent whose
    /// tag is a symbol or an array element, or null when none is left.
    /// </summary>
    private Node FindNextSymbolNode(Node start)
    {
        for (Node node = start.NextNode; node != null; node = node.NextNode)
        {
            node.Expand();
            if (node.Parent != null && node.Nodes.Count == 0)
            {
                if (node.Tag is ioccz || node.Tag is ArrayElementTag)
                {
                    return node;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// In Add mode the form is only hidden, so its trees and state stay for the next show; in the
    /// other modes the dialog ends with Cancel.
    /// </summary>
    private void btCancel_Click(object sender, EventArgs e)
    {
        if (Mode == BrowserMode.Add)
        {
            Hide();
            return;
        }
        DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// A symbol without the iocc flag is unsupported in every mode. Analog wants ioca false,
    /// Digital wants it true, Technostring wants iocb, and Auto or any other mode accepts all.
    /// </summary>
    private bool IsSupported(ioccz symbol)
    {
        if (!symbol.iocc)
        {
            return false;
        }
        switch (m_dataTypeMode)
        {
            case DataTypeMode.Analog:
                return !symbol.ioca;
            case DataTypeMode.Digital:
                return symbol.ioca;
            case DataTypeMode.Technostring:
                return symbol.iocb;
            case DataTypeMode.Auto:
                return true;
            default:
                return true;
        }
    }

    /// <summary>
    /// With hiding off every type is shown. Otherwise each mode tests the type, and Auto accepts
    /// what any of the three tests accepts.
    /// </summary>
    private bool ShowType(ioccx type)
    {
        if (!m_hideUnsupported)
        {
            return true;
        }
        switch (m_dataTypeMode)
        {
            case DataTypeMode.Analog:
                return type.ioca() || type.iocc();
            case DataTypeMode.Digital:
                return type.iocb();
            case DataTypeMode.Technostring:
                return type.iocc();
            case DataTypeMode.Auto:
                return type.ioca() || type.iocb() || type.iocc();
            default:
                return true;
        }
    }

    /// <summary>
    /// Filters structure members during a search. Auto accepts only the Analog and Digital tests,
    /// not the Technostring one.
    /// </summary>
    private bool IsDataTypeSupported(iocdc dataType)
    {
        if (!m_hideUnsupported)
        {
            return true;
        }
        switch (m_dataTypeMode)
        {
            case DataTypeMode.Analog:
                return dataType.ioej();
            case DataTypeMode.Digital:
                return dataType.ioek();
            case DataTypeMode.Technostring:
                return dataType.ioel();
            case DataTypeMode.Auto:
                return dataType.ioej() || dataType.ioek();
            default:
                return true;
        }
    }

    /// <summary>
    /// Moves the open tab's tree to the node named by the text: first an exact key lookup, then a
    /// walk through the dotted parts, then a lookup in the symbol set that expands the type and
    /// array nodes so element nodes exist. The node found is selected in finally, while the guard
    /// still stops AfterSelect.
    /// </summary>
    private void inputTextBox_TextChanged(object sender, EventArgs e)
    {
        if (m_updatingSymbolView)
        {
            return;
        }
        string text = this.inputTextBox.Text;
        m_updatingSymbolView = true;
        Node node = null;
        TreeControl treeControl = tabSearch.Selected ? searchTreeControl : symbolTreeControl;
        try
        {
            symbolTreeControl.DeselectAll();
            searchTreeControl.DeselectAll();
            // Empty text or no symbols clears the info panel and leaves nothing selected.
            if (text.Length == 0 || m_symbols == null)
            {
                this.ShowSymbolInfo(null, text, false);
                return;
            }
            Node nodeFromKey = treeControl.GetNodeFromKey(text);
            if (nodeFromKey != null)
            {
                node = nodeFromKey;
                this.ShowSymbolInfo(node.Tag, text, false);
                return;
            }
            string[] parts = text.Split(new char[]
            {
                '.'
            });
            Node current = null;
            // Each level is expanded before its children are searched, so placeholders are swapped
            // for real nodes. A leading empty part, as in ".X", starts at the first root node.
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (current != null)
                {
                    current.Expand();
                }
                if (string.IsNullOrEmpty(part) && current == null)
                {
                    if (treeControl.Nodes.Count == 0)
                    {
                        break;
                    }
                    current = treeControl.Nodes[0];
                }
                else
                {
                    Node child = this.FindNodeByText((current == null) ? treeControl.Nodes : current.Nodes, part);
                    // For "A.B[3]", when "B[3]" is not found, the index is cut off to find "B",
                    // and i-- runs the same part again; the next pass expands B and looks for
                    // "B[3]" among its element children.
                    if (child == null && part.EndsWith("]"))
                    {
                        int pos = part.LastIndexOf('[');
                        if (pos > 0)
                        {
                            part = part.Substring(0, pos);
                            child = this.FindNodeByText((current == null) ? treeControl.Nodes : current.Nodes, part);
                            i--;
                        }
                    }
                    current = child;
                    if (current == null)
                    {
                        break;
                    }
                }
            }
            if (current != null && current.Key != null && current.Key.ToString() == text)
            {
                node = current;
                this.ShowSymbolInfo(node.Tag, text, false);
                return;
            }
            iocct foundProject = null;
            ioccu foundResource = null;
            ioccv foundTask = null;
            ioccw foundProgram = null;
            ioccx foundType = null;
            ioccz foundSymbol = null;
            // Fallback when the walk did not reach a node whose key equals the text; the ref
            // arguments get the objects along the path of the text.
            m_symbols.ioca(text, ref foundProject, ref foundResource, ref foundTask, ref foundProgram, ref foundType, ref foundSymbol);

            if (foundType != null)
            {
                Node typeNode = treeControl.GetNodeFromKey(foundType.GetFullSymbolName());
                if (typeNode != null)
                {
                    node = typeNode;
                    typeNode.Expand();
                    // For an array symbol the text is cut after the last place the symbol name
                    // appears, e.g. "P.T.Arr[2]" with name "Arr" gives "P.T.Arr". That node is
                    // expanded to make its elements, then the full text is looked up again.
                    if (foundSymbol != null && foundSymbol.Dimension > 0)
                    {
                        string arrayName = text;
                        int pos = text.LastIndexOf(foundSymbol.Name);
                        if (pos > 0)
                        {
                            arrayName = text.Substring(0, pos + foundSymbol.Name.Length);
                        }
                        Node arrayNode = treeControl.GetNodeFromKey(arrayName);
                        if (arrayNode != null)
                        {
                            arrayNode.Expand();
                            nodeFromKey = treeControl.GetNodeFromKey(text);
                            if (nodeFromKey != null)
                            {
                                node = nodeFromKey;
                                this.ShowSymbolInfo(node.Tag, text, false);
                                return;
                            }
                        }
                    }
                }
            }
            // When nothing better is found the info panel is cleared, though the type node, if
            // found, stays the one that gets selected.
            this.ShowSymbolInfo(null, text, false);
        }
        finally
        {
            treeControl.SelectedNode = node;
            m_updatingSymbolView = false;
        }
    }

    /// <summary>
    /// Returns the first node whose text is exactly equal, case included, or null for a null
    /// collection or no match.
    /// </summary>
    private Node FindNodeByText(NodeCollection nodes, string text)
    {
        if (nodes != null)
        {
            foreach (Node node in nodes)
            {
                if (node.Text == text)
                {
                    return node;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the search tree from the current search text. The whole tree is then expanded with
    /// m_searching set, so type members are added through the filtered path while arrays stay
    /// collapsed.
    /// </summary>
    private void btSearch_Click(object sender, EventArgs e)
    {
        using (new WaitCursor())
        {
            this.searchTreeControl.Nodes.Clear();
            m_matchExpression = "*" + this.tbSearch.Text.ToUpper() + "*";
            m_matchingSymbols.Clear();
            m_searchIncludesDotchar = m_matchExpression.Contains(".");
            this.FillTree(this.searchTreeControl, true);
            m_searching = true;
            this.searchTreeControl.ExpandAll();
            m_searching = false;
        }
    }

    /// <summary>
    /// A type matches when its full name matches, or, when iocb is set, when a shown child type or
    /// visible symbol matches. Otherwise it matches when a member path of its data type does,
    /// tested as the type's full name plus "." plus the member name. Both outcomes are cached.
    /// </summary>
    private bool MatchesSearch(ioccx type)
    {
        bool result;
        if (m_matchingSymbols.TryGetValue(type, out result))
        {
            return result;
        }
        string fullSymbolName = type.GetFullSymbolName();
        if (SearchHelper.MatchString(m_matchExpression, fullSymbolName))
        {
            m_matchingSymbols[type] = true;
            return true;
        }
        if (type.iocb)
        {
            foreach (ioccx childType in type.ioct)
            {
                if (ShowType(childType) && MatchesSearch(childType))
                {
                    m_matchingSymbols[type] = true;
                    return true;
                }
            }
            foreach (ioccz symbol in type.iocu)
            {
                if (!m_hideUnsupported || IsSupported(symbol))
                {
                    symbol.ioec();
                    string symbolName = symbol.GetFullSymbolName();
                    if (SearchHelper.MatchString(m_matchExpression, symbolName))
                    {
                        m_matchingSymbols[type] = true;
                        return true;
                    }
                }
            }
        }
        else
        {
            iocdc dataType = type.iocc;
            // When iodc is above zero, the data type is cast to iocde and its ioci data type is
            // searched in its place.
            if (dataType.iodc > 0)
            {
                dataType = (dataType as iocde).ioci;
            }
            if (MatchesSearch(dataType, fullSymbolName + "."))
            {
                m_matchingSymbols[type] = true;
                return true;
            }
        }
        m_matchingSymbols[type] = false;
        return false;
    }

    /// <summary>
    /// Tests each member as prefix + member name, e.g. "P.S." + "x", and goes down into a member's
    /// own data type when its iodb flag is set, adding the member name and a dot to the prefix.
    /// </summary>
    private bool MatchesSearch(iocdc dataType, string prefix)
    {
        bool found;
        if (m_matchingSymbols.TryGetValue(GetMatchKey(dataType, prefix), out found))
        {
            return found;
        }
        if (dataType.iocf != null)
        {
            foreach (iocdd member in dataType.iocf)
            {
                if (!m_hideUnsupported || IsDataTypeSupported(member.iocf))
                {
                    string text = prefix + member.ioca;
                    if (SearchHelper.MatchString(m_matchExpression, text))
                    {
                        m_matchingSymbols[GetMatchKey(dataType, prefix)] = true;
                        return true;
                    }
                    if (member.iocf.iodb && MatchesSearch(member.iocf, text + "."))
                    {
                        m_matchingSymbols[GetMatchKey(dataType, prefix)] = true;
                        return true;
                    }
                }
            }
        }
        m_matchingSymbols[GetMatchKey(dataType, prefix)] = false;
        return false;
    }

    /// <summary>
    /// With a '.' in the pattern the key is the prefix plus the data type's ioca, so one data type
    /// reached by different paths is judged per path; without one the data type object is the key
    /// and a single result serves every path.
    /// </summary>
    private object GetMatchKey(iocdc dataType, string prefix)
    {
        if (m_searchIncludesDotchar)
        {
            return prefix + dataType.ioca;
        }
        return dataType;
    }

    /// <summary>
    /// Acts only when OK is on and the mouse is over the selected node, so a double click elsewhere
    /// changes nothing. In Add mode it adds without moving the selection; otherwise it closes with
    /// OK.
    /// </summary>
    private void tree_DoubleClick(object sender, EventArgs e)
    {
        TreeControl treeControl = sender as TreeControl;
        if (btOK.Enabled && treeControl != null && treeControl.SelectedNode != null)
        {
            if (treeControl.GetNodeAt(treeControl.PointToClient(Control.MousePosition)) != treeControl.SelectedNode)
            {
                return;
            }
            if (Mode == BrowserMode.Add)
            {
                AddSelectedSymbols(false);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Skipped while text-driven navigation is running. It expands a collapsed node whose only
    /// child is a placeholder, unless tree_Enter asked to skip that once, then shows the node's
    /// info and writes its full name to the text box. Tags that are none of the three kinds below
    /// leave the panel as it was.
    /// </summary>
    private void tree_AfterSelect(TreeControl tree, NodeEventArgs e)
    {
        if (m_updatingSymbolView)
        {
            return;
        }
        if (e.Node == null || e.Node.Tag == null)
        {
            ShowSymbolInfo(null, inputTextBox.Text, true);
            return;
        }
        if (!m_expandingSearch && !e.Node.IsExpanded && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Text == "dummy")
        {
            object tag = e.Node.Nodes[0].Tag;
            if (tag == m_arrayDummyTag || tag == m_childDummyTag)
            {
                e.Node.Expand();
            }
        }
        m_expandingSearch = false;
        if (e.Node.Tag is CSymbolObject)
        {
            CSymbolObject symbolObject = e.Node.Tag as CSymbolObject;
            ShowSymbolInfo(symbolObject, symbolObject.GetFullSymbolName(), true);
            return;
        }
        if (e.Node.Tag is ArrayElementTag)
        {
            ioccz symbol = (e.Node.Tag as ArrayElementTag).CreateElementSymbol();
            ShowSymbolInfo(symbol, symbol.GetFullSymbolName(), true);
            return;
        }
        if (e.Node.Tag is StructElementTag)
        {
            StructElementTag structTag = e.Node.Tag as StructElementTag;
            ShowSymbolInfo(structTag, structTag.FullName, true);
        }
    }

    /// <summary>
    /// Replaces a placeholder with real children: element nodes for an array symbol (refused during
    /// a search), members for a type, or members of a structure element. Element nodes use the
    /// plain symbol images, never the array ones.
    /// </summary>
    private void tree_BeforeExpand(TreeControl tree, CancelNodeEventArgs e)
    {
        ioccz symbol = e.Node.Tag as ioccz;

        if (symbol != null && symbol.Dimension > 0 && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == this.m_arrayDummyTag)
        {
            if (m_searching)
            {
                e.Cancel = true;
                return;
            }
            e.Node.Nodes.Clear();
            int imageIndex = this.IsSupported(symbol) ? ImgSymbol : ImgUnsupported;

            iocda singleArray = symbol as iocda;
            if (singleArray != null)
            {
                for (int i = singleArray.ioca; i <= singleArray.iocb; i++)
                {
                    ArrayElementTag elementTag = new ArrayElementTag(singleArray, i);
                    Node node = new Node(singleArray.Name + '[' + i + ']', imageIndex)
                    {
                        Tag = elementTag
                    };
                    // The index is set before GetFullSymbolName is read, so each element node's
                    // key names that one element; ioec() is called after the loop.
                    singleArray.iocd = i;
                    node.Key = singleArray.GetFullSymbolName();
                    e.Node.Nodes.Add(node);
                }
                singleArray.ioec();
                return;
            }
            iocdb multiArray = symbol as iocdb;
            if (multiArray != null)
            {
                // Unset dimensions start at int.MinValue; the ioca values are then copied over
                // them, and the buffer is given to iocd before AddArrayElementNodes changes it for
                // each element and reads the full name as the node key.
                int[] indices = new int[multiArray.Dimension];
                for (int i = 0; i < indices.Length; i++)
                {
                    indices[i] = int.MinValue;
                }
                multiArray.ioca.CopyTo(indices, 0);
                multiArray.iocd = indices;
                AddArrayElementNodes(multiArray, imageIndex, 0, indices, e.Node.Nodes, multiArray.Name + "[");
                multiArray.ioec();
            }
        }
        else if (e.Node.Tag is ioccx && e.Node.Nodes.Count >= 1 && e.Node.Nodes[0].Tag == this.m_childDummyTag)
        {
            e.Node.Nodes.Clear();
            // Members are filtered by the search pattern only when this is the search tree.
            this.AddChildNodes(e.Node.Tag as ioccx, e.Node, tree == searchTreeControl);
        }
        else if (e.Node.Tag is StructElementTag && e.Node.Nodes.Count >= 1 && e.Node.Nodes[0].Tag == this.m_childDummyTag)
        {
            e.Node.Nodes.Clear();
            StructElementTag structTag = e.Node.Tag as StructElementTag;
            this.AddChildNodes(structTag.GetElement(), e.Node, tree == searchTreeControl);
        }

        // Type nodes change from the closed to the open image, and tree_AfterCollapse changes them
        // back.
        if (e.Node.ImageIndex == ImgTypeClosed)
        {
            e.Node.ImageIndex = (e.Node.SelectedImageIndex = ImgTypeOpen);
        }
    }

    /// <summary>
    /// Builds element nodes for every index combination, all directly under the array node. With
    /// name "M" and ranges 1..2 by 0..1, the first level passes "M[1" and "M[2", and the last level
    /// adds "," and the index, giving "M[1,0]", "M[1,1]", "M[2,0]" and "M[2,1]".
    /// </summary>
    private void AddArrayElementNodes(iocdb array, int imageIndex, int dimension, int[] indices, NodeCollection nodes, string prefix)
    {
        if (dimension == array.Dimension - 1)
        {
            if (dimension > 0)
            {
                prefix += ",";
            }
            int upper = array.iocb[dimension];
            int index = array.ioca[dimension];
            while (index <= upper)
            {
                indices[dimension] = index;
                ArrayElementTag elementTag = new ArrayElementTag(array, indices);
                Node node = new Node(prefix + index + ']', imageIndex)
                {
                    Tag = elementTag
                };
                node.Key = array.GetFullSymbolName();
                nodes.Add(node);
                index++;
            }
            return;
        }
        if (dimension > 0)
        {
            prefix += ",";
        }
        int upperBound = array.iocb[dimension];
        int i = array.ioca[dimension];
        while (i <= upperBound)
        {
            indices[dimension] = i;
            this.AddArrayElementNodes(array, imageIndex, dimension + 1, indices, nodes, prefix + i);
            i++;
        }
    }

    private void tree_AfterCollapse(TreeControl tree, NodeEventArgs e)
    {
        if (e.Node.ImageIndex == ImgTypeOpen)
        {
            e.Node.ImageIndex = (e.Node.SelectedImageIndex = ImgTypeClosed);
        }
    }

    /// <summary>
    /// Runs for either tree but looks only at the search tree's selection.
    /// </summary>
    private void tree_Enter(object sender, EventArgs e)
    {
        m_expandingSearch = (this.searchTreeControl.SelectedNode == null);
    }

    /// <summary>
    /// Shows the data type and comment for a symbol or array element, colored lime when supported
    /// and red when not. OK is enabled only for a supported symbol outside ViewOnly whose ioed() is
    /// true. For other tags it shows only the data type text and turns OK off. The text is written
    /// under the guard, so TextChanged does not navigate again.
    /// </summary>
    private void ShowSymbolInfo(object tag, string fullName, bool updateText)
    {
        ioccz symbol = tag as ioccz;
        if (symbol == null && tag is ArrayElementTag)
        {
            symbol = (tag as ArrayElementTag).CreateElementSymbol();
        }

        m_selectedSymbol = symbol;
        if (m_selectedSymbol == null)
        {
            ioccx type = tag as ioccx;
            if (type != null)
            {
                this.tbDatatype.Text = type.iocs;
            }
            else if (tag is StructElementTag)
            {
                this.tbDatatype.Text = (tag as StructElementTag).DataType;
            }
            else
            {
                this.tbDatatype.Text = "";
            }
            this.tbComment.Text = "";
            this.btOK.Enabled = false;

            tbDatatype.BackColor = Control.DefaultBackColor;
            tbComment.BackColor = Control.DefaultBackColor;
        }
        else
        {
            this.tbDatatype.Text = symbol.iocy;
            this.tbComment.Text = symbol.iocaa;
            // IsSupported does not look at the hide switch, so the color shows support even when
            // unsupported symbols are listed.
            Color color = this.IsSupported(symbol) ? Color.Lime : Color.Red;
            this.tbDatatype.BackColor = color;
            this.tbComment.BackColor = color;
            this.btOK.Enabled = (color != Color.Red && Mode != BrowserMode.ViewOnly);
            if (symbol != null && !symbol.ioed())
            {
                this.btOK.Enabled = false;
            }
        }
        if (updateText)
        {
            m_updatingSymbolView = true;
            this.inputTextBox.Text = fullName;
            m_updatingSymbolView = false;
        }
    }

    /// <summary>
    /// While the search box has focus, Enter starts a search instead of pressing OK.
    /// </summary>
    private void tbSearch_Enter(object sender, EventArgs e)
    {
        AcceptButton = this.btSearch;
    }

    private void tbSearch_Leave(object sender, EventArgs e)
    {
        AcceptButton = this.btOK;
    }

    /// <summary>
    /// The update callback may call this off the UI thread, so the call is moved there with Invoke
    /// before any control is touched. An error is shown in a box titled with the button text; on
    /// success iomajm.ioma.iodx(true) is called.
    /// </summary>
    private void OnUpdateFinished(string error)
    {
        if (InvokeRequired)
        {
            Invoke(new Action<string>(OnUpdateFinished), new object[] { error });
            return;
        }

        Cursor = Cursors.Default;
        btUpdateSymbols.Enabled = true;
        if (!string.IsNullOrEmpty(error))
        {
            MessageBox.Show(this, error, btUpdateSymbols.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }
        iomajm.ioma.iodx(true);
    }

    /// <summary>
    /// The button stays disabled while iomajm.ioma.ioma runs; the trees are rebuilt only when it
    /// returns true, and the typed text is put back either way.
    /// </summary>
    private void btUpdateSymbols_Click(object sender, EventArgs e)
    {
        using (new WaitCursor())
        {
            btUpdateSymbols.Enabled = false;
            string symbolText = this.SymbolText;
            if (iomajm.ioma.ioma(m_symbols))
            {
                RebuildTrees();
            }

            this.SymbolText = symbolText;
            btUpdateSymbols.Enabled = true;
        }
    }

    /// <summary>
    /// Both trees are cleared and only the open tab's tree is refilled. The text is blanked and
    /// restored so TextChanged finds the node again, and the new setting is saved in the profile.
    /// </summary>
    private void ckHideUnsupported_CheckedChanged(object sender, EventArgs e)
    {
        m_hideUnsupported = this.ckHideUnsupported.Checked;
        string symbolText = this.SymbolText;
        symbolTreeControl.Nodes.Clear();
        searchTreeControl.Nodes.Clear();
        if (tabSearch.Selected)
        {
            btSearch_Click(sender, e);
        }
        else
        {
            FillSymbolTree();
        }

        this.SymbolText = "";
        this.SymbolText = symbolText;
        Profiler.WriteProfileBool("DTBox", "HideUnsupported", m_hideUnsupported);
    }

    /// <summary>
    /// Like LoadSymbols without fetching a new set: the trees are rebuilt now if the form is
    /// visible, or else on the next show.
    /// </summary>
    public void RefreshSymbols()
    {
        symbolTreeControl.Nodes.Clear();
        searchTreeControl.Nodes.Clear();
        if (Visible)
        {
            RebuildTrees();
        }
    }

    /// <summary>
    /// The components container also owns the image list added in the constructor.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls, applies their resources and connects the handlers; both trees share
    /// the same handlers. The tab control starts on index 1 here, and the constructor then selects
    /// the symbol tab.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DTBoxSymbolBrowser));
        this.inputTextBox = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
        this.tabSymbol = new Crownwood.DotNetMagic.Controls.TabPage();
        this.symbolTreeControl = new Crownwood.DotNetMagic.Controls.TreeControl();
        this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
        this.searchTreeControl = new Crownwood.DotNetMagic.Controls.TreeControl();
        this.btSearch = new System.Windows.Forms.Button();
        this.tbSearch = new System.Windows.Forms.TextBox();
        this.btCancel = new System.Windows.Forms.Button();
        this.btOK = new System.Windows.Forms.Button();
        this.label4 = new System.Windows.Forms.Label();
        this.tbDatatype = new System.Windows.Forms.TextBox();
        this.btUpdateSymbols = new System.Windows.Forms.Button();
        this.ckHideUnsupported = new System.Windows.Forms.CheckBox();
        this.tbComment = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.tabControl.SuspendLayout();
        this.tabSymbol.SuspendLayout();
        this.tabSearch.SuspendLayout();
        this.SuspendLayout();
        // 
        // tbSymbol
        // 
        resources.ApplyResources(this.inputTextBox, "tbSymbol");
        this.inputTextBox.Name = "tbSymbol";
        this.inputTextBox.TextChanged += new System.EventHandler(this.inputTextBox_TextChanged);
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // tabControl1
        // 
        resources.ApplyResources(this.tabControl, "tabControl1");
        this.tabControl.BoldSelectedPage = true;
        this.tabControl.IDEPixelBorder = true;
        this.tabControl.MediaPlayerDockSides = false;
        this.tabControl.Name = "tabControl1";
        this.tabControl.OfficeDockSides = false;
        this.tabControl.PositionTop = true;
        this.tabControl.SelectedIndex = 1;
        this.tabControl.ShowDropSelect = false;
        this.tabControl.Style = VisualStyle.Plain;
        this.tabControl.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] { this.tabSymbol, this.tabSearch });
        this.tabControl.TextInactiveColor = System.Drawing.SystemColors.ControlText;
        this.tabControl.TextTips = true;
        // 
        // tabSymbol
        // 
        this.tabSymbol.Controls.Add(this.symbolTreeControl);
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
        this.symbolTreeControl.ClickExpand = ClickExpandAction.Expand;
        resources.ApplyResources(this.symbolTreeControl, "treeSym");
        this.symbolTreeControl.FocusNode = null;
        this.symbolTreeControl.HideLineNodes = null;
        this.symbolTreeControl.HotBackColor = System.Drawing.Color.Empty;
        this.symbolTreeControl.HotForeColor = System.Drawing.Color.Empty;
        this.symbolTreeControl.HotTrack = false;
        this.symbolTreeControl.LabelEdit = false;
        this.symbolTreeControl.Name = "treeSym";
        this.symbolTreeControl.SelectedNode = null;
        this.symbolTreeControl.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.symbolTreeControl.SelectMode = SelectMode.Single;
        this.symbolTreeControl.SelectOnGotFocus = true;
        this.symbolTreeControl.SelectSameLevel = true;
        this.symbolTreeControl.AfterSelect += new NodeEventHandler(this.tree_AfterSelect);
        this.symbolTreeControl.BeforeExpand += new CancelNodeEventHandler(this.tree_BeforeExpand);
        this.symbolTreeControl.AfterCollapse += new NodeEventHandler(this.tree_AfterCollapse);
        this.symbolTreeControl.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
        this.symbolTreeControl.Enter += new System.EventHandler(this.tree_Enter);
        // 
        // tabSearch
        // 
        this.tabSearch.Controls.Add(this.searchTreeControl);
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
        resources.ApplyResources(this.searchTreeControl, "treeSearch");
        this.searchTreeControl.ClickExpand = ClickExpandAction.Expand;
        this.searchTreeControl.FocusNode = null;
        this.searchTreeControl.HideLineNodes = null;
        this.searchTreeControl.HotBackColor = System.Drawing.Color.Empty;
        this.searchTreeControl.HotForeColor = System.Drawing.Color.Empty;
        this.searchTreeControl.HotTrack = false;
        this.searchTreeControl.LabelEdit = false;
        this.searchTreeControl.Name = "treeSearch";
        this.searchTreeControl.SelectedNode = null;
        this.searchTreeControl.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.searchTreeControl.SelectMode = SelectMode.Single;
        this.searchTreeControl.SelectOnGotFocus = true;
        this.searchTreeControl.SelectSameLevel = true;
        this.searchTreeControl.AfterSelect += new NodeEventHandler(this.tree_AfterSelect);
        this.searchTreeControl.BeforeExpand += new CancelNodeEventHandler(this.tree_BeforeExpand);
        this.searchTreeControl.AfterCollapse += new NodeEventHandler(this.tree_AfterCollapse);
        this.searchTreeControl.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
        this.searchTreeControl.Enter += new System.EventHandler(this.tree_Enter);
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
        // ckHideUnsupported
        // 
        resources.ApplyResources(this.ckHideUnsupported, "ckHideUnsupported");
        this.ckHideUnsupported.Checked = true;
        this.ckHideUnsupported.CheckState = System.Windows.Forms.CheckState.Checked;
        this.ckHideUnsupported.Name = "ckHideUnsupported";
        this.ckHideUnsupported.UseVisualStyleBackColor = true;
        this.ckHideUnsupported.CheckedChanged += new System.EventHandler(this.ckHideUnsupported_CheckedChanged);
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
        // DTBoxSymbolBrowser
        // 
        this.AcceptButton = this.btOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btCancel;
        this.Controls.Add(this.tbComment);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.ckHideUnsupported);
        this.Controls.Add(this.btUpdateSymbols);
        this.Controls.Add(this.tbDatatype);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.inputTextBox);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.tabControl);
        this.Controls.Add(this.btCancel);
        this.Controls.Add(this.btOK);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "DTBoxSymbolBrowser";
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        this.tabControl.ResumeLayout(false);
        this.tabSymbol.ResumeLayout(false);
        this.tabSearch.ResumeLayout(false);
        this.tabSearch.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
