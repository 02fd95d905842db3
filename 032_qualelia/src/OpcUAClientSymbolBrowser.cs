/*
 * Lets the user pick OPC UA tags from a tree. Offline, the tags come from a loaded symbol source;
 * online, they come from browsing a live server through an IOpcUABrowser. FillTree and AddTagNodes
 * build the nodes lazily, putting a "dummy" child marked by arrayDummy or childDummy under each
 * node that may have children. tree_BeforeExpand later swaps that placeholder for array elements,
 * struct members or subtags. Selection changes from tree_AfterSelect and tbPath_TextChanged end in
 * ShowTagInfo, which sets selectedTag, the current id, index and member fields, the info boxes and
 * whether OK is enabled. SelectNode walks back from a node id to its tree node and is called after
 * each rebuild to restore the selection, while the updating flag stops the path box and the tree
 * events from feeding each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

// ReSharper disable LocalizableElement

class OpcUAClientSymbolBrowser : Form
{
    /// <summary>
    /// Wraps one iocang value for the signal-name combo box. ToString returns the label, so the
    /// combo shows text while SelectedItem still carries the enum value. Values other than iod, ioe
    /// and iof fall through the switch and get an empty label.
    /// </summary>
    private class SignalNamingItem
    {
        public iocang Naming;

        protected string text;

        public SignalNamingItem(iocang naming)
        {
            Naming = naming;
            switch (naming)
            {
                case iocang.iod:
                    text = global::iomf.ioma("BrowserUseDoNotChange");
                    return;
                case iocang.ioe:
                    text = global::iomf.ioma("BrowserUseFullBrowsePath");
                    return;
                case iocang.iof:
                    text = global::iomf.ioma("BrowserUseTagName");
                    return;
            }
            text = "";
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// Tag for a tree node that stands for one element of an array tag. The constructor copies the
    /// index array because AddArrayElements passes the same buffer for every element it creates.
    /// Without the copy, every element would end up holding the last index combination written.
    /// </summary>
    private class ArrayElement
    {
        public qualelia.IoConfiguration.OpcUAArrayTag ArrayTag;

        public int[] Indexes;

        public ArrayElement(qualelia.IoConfiguration.OpcUAArrayTag arrayTag, int[] indexes)
        {
            ArrayTag = arrayTag;
            Indexes = new int[indexes.Length];
            indexes.CopyTo(Indexes, 0);
        }

        /// <summary>
        /// Creates a new OpcUAArrayTag from ArrayTag and Indexes on each call. ShowTagInfo,
        /// AddSelectedTags and tree_BeforeExpand use this to get a tag for the single element.
        /// </summary>
        public OpcUATag CreateTag()
        {
            return new OpcUAArrayTag(ArrayTag, Indexes);
        }
    }

    /// <summary>
    /// Tag for the italic "Array", "Members" and "Subtags" grouping nodes. It records the owning
    /// tag and which kind of children tree_BeforeExpand must load into the group. GetNodePath and
    /// FindChildByText look through nodes carrying this tag, so groups never show up in a dotted
    /// path.
    /// </summary>
    private class GroupNode
    {
        public OpcUATag Tag;

        public GroupKind Kind;

        public GroupNode(OpcUATag tag, GroupKind kind)
        {
            Tag = tag;
            Kind = kind;
        }
    }

    /// <summary>
    /// Key put on tree nodes so TreeControl.GetNodeFromKey can find a node by node id, array
    /// indexes and struct member chain. Equals and GetHashCode compare by value, so a key built
    /// later from the same parameters matches the stored one.
    /// </summary>
    private class NodeKey
    {
        public Opc.Ua.NodeId Id;

        public int[] Indexes;

        public OpcUAStructMember[] Members;

        public NodeKey(OpcUATag tag)
        {
            tag.GetTagParameters(out Id, out Indexes, out Members);
        }

        public NodeKey(Opc.Ua.NodeId id) : this(id, null, null)
        {
        }

        /// <summary>
        /// Indexes are cloned, so later writes to the caller's array cannot change a key already
        /// stored on a node. Members go through iocanc.ioca only when not null.
        /// </summary>
        public NodeKey(Opc.Ua.NodeId id, int[] indexes, OpcUAStructMember[] members)
        {
            Id = id;
            Indexes = indexes?.Clone() as int[];
            Members = members != null ? iocanc.ioca(members) : null;
        }

        public override bool Equals(object obj)
        {
            NodeKey other = obj as NodeKey;
            if (other == null)
            {
                return false;
            }
            if (Id != other.Id)
            {
                return false;
            }
            // A null array counts as length -1, so null and empty arrays give different keys. For
            // example, null Indexes against new int[0] compares -1 with 0, and Equals returns
            // false.
            int num = Indexes?.Length ?? (-1);
            if (num != (other.Indexes?.Length ?? (-1)))
            {
                return false;
            }
            if (num != -1)
            {
                for (int i = 0; i < num; i++)
                {
                    if (!Indexes[i].Equals(other.Indexes[i]))
                    {
                        return false;
                    }
                }
            }
            num = Members?.Length ?? (-1);
            if (num != (other.Members?.Length ?? (-1)))
            {
                return false;
            }
            if (num != -1)
            {
                for (int j = 0; j < num; j++)
                {
                    if (!Members[j].Equals(other.Members[j]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// XORs the id hash with each array's length and each element's hash. Index i is shifted
        /// left by i, and member j is shifted left by j+2, so swapped elements usually hash
        /// differently. For example, indexes {1,2} give 1^(2&lt;&lt;1)=5 while {2,1} give
        /// 2^(1&lt;&lt;1)=0, before the length and id terms are added. Null parts add nothing,
        /// which agrees with Equals because equal keys have the same nulls.
        /// </summary>
        public override int GetHashCode()
        {
            int num = 0;
            if (Id != null)
            {
                num ^= Id.GetHashCode();
            }
            if (Indexes != null)
            {
                num ^= Indexes.Length.GetHashCode();
                for (int i = 0; i < Indexes.Length; i++)
                {
                    num ^= Indexes[i].GetHashCode() << i;
                }
            }
            if (Members != null)
            {
                num ^= Members.Length.GetHashCode() << 2;
                for (int j = 0; j < Members.Length; j++)
                {
                    num ^= Members[j].GetHashCode() << (j + 2);
                }
            }
            return num;
        }

        public override string ToString()
        {
            return OpcUATag.FormatTagParameters(Id, Indexes, Members);
        }
    }

    /// <summary>
    /// Receives callbacks from the symbol update started in btUpdateSymbols_Click. Finished hands
    /// the stored error to the form once and then drops the form reference, so a second Finished
    /// does nothing and ShowDialog afterwards answers Yes without showing anything. Deriving from
    /// MarshalByRefObject lets it be passed by reference across application domains.
    /// </summary>
    private class UpdateSymbolsCallback : MarshalByRefObject, IQualeliaDialogCallback, IQualeliaCallback
    {
        private OpcUAClientSymbolBrowser form;

        private string error;

        public UpdateSymbolsCallback(OpcUAClientSymbolBrowser form)
        {
            this.form = form;
        }

        public void Finished()
        {
            if (form != null)
            {
                form.OnUpdateSymbolsFinished(error);
            }
            form = null;
        }

        public void Report(qualeliaMessageType type, string message, bool flag)
        {
            if (type == qualeliaMessageType.Error)
            {
                // Each error overwrites the one before, so only the last error reaches
                // OnUpdateSymbolsFinished. Other message types are ignored.
                error = message;
            }
        }

        public DialogResult ShowDialog(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (form != null)
            {
                return form.ShowMessage(text, caption, buttons, icon);
            }
            // Without a form, every question during the update is answered Yes.
            return DialogResult.Yes;
        }
    }

    private enum GroupKind
    {
        None,
        Array,
        Subtags,
        Members
    }

    /// <summary>
    /// Signature of ShowMessage, so it can be sent to the UI thread with Invoke.
    /// </summary>
    private delegate DialogResult MessageBoxDelegate(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

    private IContainer components;

    private CheckBox ckHideUnsupported;

    private Button btUpdateSymbols;

    private TextBox tbDatatype;

    private Label label4;

    private TreeControl treeSearch;

    private ImageList imgList;

    private Button btSearch;

    private Button btOK;

    private TextBox tbSearch;

    private TabPage tabSearch;

    private TreeControl treeSym;

    private TabPage tabSymbol;

    private TextBox tbPath;

    private Label label2;

    private TabControl tabControl1;

    private Button btCancel;

    private TextBox tbNodeId;

    private Label label1;

    private Label label3;

    private TextBox tbComment;

    private Label label6;

    private ComboBox cbSignalName;

    private Label label5;

    private Label lbBrowseMode;

    private Button btChangeBrowseMode;

    private Panel pnlOnlineMode;

    private Panel pnlMain;

    /// <summary>
    /// Its iorg receives the tags chosen in add mode, ioso supplies the connection arguments for
    /// GoOnline, and iory starts the symbol update.
    /// </summary>
    private iomanm owner;

    private bool addMode;

    /// <summary>
    /// Set while this code writes tbPath or changes the selection. tbPath_TextChanged and
    /// tree_AfterSelect then ignore the events this causes, instead of writing back to each other.
    /// </summary>
    private bool updating;

    /// <summary>
    /// Set only around the programmatic uncheck in Online. It keeps
    /// ckHideUnsupported_CheckedChanged from rebuilding the tree and saving false to the profile.
    /// </summary>
    private bool loading;

    private OpcUATag selectedTag;

    private DataTypeMode dataTypeMode;

    /// <summary>
    /// Offline tag source. It is replaced by SetSymbolFile and SetSymbolSource, and while it is
    /// null nothing offline is shown.
    /// </summary>
    private iocaoj symbols;

    private bool extendedSupport;

    private bool online;

    /// <summary>
    /// Created in the constructor from treeSym's font for the group nodes, and released in Dispose.
    /// </summary>
    private Font italicFont;

    /// <summary>
    /// Positions in the image strip loaded from CodesysSymbols.bmp in the constructor; each value
    /// must match the order of images in that strip.
    /// </summary>
    private readonly int imgFolder = 0;

    private readonly int imgFolderOpen = 1;

    private readonly int imgStructure = 3;

    private readonly int imgSignal = 4;

    private readonly int imgArray = 5;

    private readonly int imgSearch = 7;

    private readonly int imgUnsupported = 10;

    private readonly int imgUnsupportedArray = 11;

    private readonly int imgTag = 12;

    /// <summary>
    /// Identity markers on placeholder "dummy" children. arrayDummy means a node's array elements
    /// are not built yet; childDummy means its members or subtags are not. The checks compare
    /// references, so a real node labelled "dummy" is never mistaken for a placeholder.
    /// </summary>
    private object arrayDummy = new object();

    private object childDummy = new object();

    private bool hideUnsupported;

    private bool hideOnlineMode;

    /// <summary>
    /// Static, so the profile is read once per process and the value is shared by every instance of
    /// the browser.
    /// </summary>
    private static bool signalNamingLoaded;

    /// <summary>
    /// Parameters of the last shown selection. ShowTagInfo updates them, and LoadTree, Online and
    /// ckHideUnsupported_CheckedChanged pass them to SelectNode to restore the selection after a
    /// rebuild.
    /// </summary>
    private Opc.Ua.NodeId currentNodeId = Opc.Ua.NodeId.Null;

    private int[] currentIndexes;

    private OpcUAStructMember[] currentMembers;

    /// <summary>
    /// True only during treeSearch.ExpandAll in btSearch_Click. While it is set, tree_BeforeExpand
    /// cancels the expansion of unbuilt arrays, so a search does not create one node per array
    /// element.
    /// </summary>
    private bool expandingAll;

    /// <summary>
    /// Live server connection; set by a successful GoOnline and cleared by GoOffline or a failed
    /// connect.
    /// </summary>
    private IOpcUABrowser browser;

    /// <summary>
    /// Shows or hides the mode panel and the update-symbols button together. Hiding them leaves the
    /// current Online state as it is.
    /// </summary>
    public bool HideOnlineMode
    {
        get
        {
            return hideOnlineMode;
        }
        set
        {
            if (hideOnlineMode != value)
            {
                hideOnlineMode = value;
                pnlOnlineMode.Visible = !hideOnlineMode;
                btUpdateSymbols.Visible = !hideOnlineMode;
            }
        }
    }

    /// <summary>
    /// A real change clears both trees, rebuilds treeSym from the new source and reselects
    /// SelectedTag if one exists. Online mode removes the search tab and forces the
    /// hide-unsupported box off without touching the saved hideUnsupported field. Offline mode puts
    /// back the tab, the checkbox value and the update button.
    /// </summary>
    public bool Online
    {
        get
        {
            return online;
        }
        set
        {
            if (online != value)
            {
                online = value;
                btChangeBrowseMode.Text = global::iomf.ioma((online ? "GoOffline" : "GoOnline"));
                lbBrowseMode.Text = global::iomf.ioma((!online) ? "Offline" : "Online");
                lbBrowseMode.BackColor = ((!online) ? SystemColors.Control : Color.LimeGreen);
                treeSym.Nodes.Clear();
                treeSearch.Nodes.Clear();
                if (online)
                {
                    if (tabControl1.TabPages.Contains(tabSearch))
                    {
                        tabControl1.TabPages.Remove(tabSearch);
                    }
                    // loading stops the checkbox handler from rebuilding the tree and writing
                    // false to the profile during this forced uncheck.
                    loading = true;
                    ckHideUnsupported.Checked = false;
                    loading = false;
                    ckHideUnsupported.Enabled = false;
                    btUpdateSymbols.Visible = false;
                }
                else
                {
                    if (!tabControl1.TabPages.Contains(tabSearch))
                    {
                        tabControl1.TabPages.Add(tabSearch);
                    }
                    ckHideUnsupported.Checked = hideUnsupported;
                    ckHideUnsupported.Enabled = true;
                    btUpdateSymbols.Visible = true;
                }
                FillTree(treeSym, null);
                if (SelectedTag != null)
                {
                    SelectedTag.GetTagParameters(out Opc.Ua.NodeId nodeId, out int[] indexes, out OpcUAStructMember[] members);
                    SelectNode(nodeId, indexes, members);
                }
            }
        }
    }

    /// <summary>
    /// Filtering of unsupported tags applies only offline. Online this reads false, whatever value
    /// the hideUnsupported field holds.
    /// </summary>
    public bool HideUnsupported
    {
        get
        {
            if (!Online)
            {
                return hideUnsupported;
            }
            return false;
        }
    }

    /// <summary>
    /// Reads the naming into the shared iocani.ioca, using 2 when the profile has no entry. The
    /// static flag makes every later call return at once.
    /// </summary>
    public static void LoadSignalNaming()
    {
        if (signalNamingLoaded)
        {
            return;
        }
        signalNamingLoaded = true;
        iocani.ioca = (iocang)Profiler.ReadProfileInt("OpcUAConfig", "SignalNaming", 2);
    }

    /// <summary>
    /// In add mode the dialog stays open: OK adds tags, Cancel hides the form, and both trees allow
    /// multiple selection. Otherwise OK and Cancel set DialogResult, and only one node can be
    /// selected.
    /// </summary>
    public bool AddMode
    {
        get
        {
            return addMode;
        }
        set
        {
            addMode = value;
            if (!addMode)
            {
                btOK.Text = "OK";
                btCancel.Text = global::iomf.ioma("Cancel");
                treeSym.SelectMode = SelectMode.Single;
                treeSearch.SelectMode = SelectMode.Single;
            }
            else
            {
                btOK.Text = global::iomf.ioma("Add");
                btCancel.Text = global::iomf.ioma("Close");
                treeSym.SelectMode = SelectMode.Multiple;
                treeSearch.SelectMode = SelectMode.Multiple;
            }
        }
    }

    /// <summary>
    /// IsTagAccepted filters by this mode, so a change clears both trees. OnVisibleChanged rebuilds
    /// treeSym the next time the form is shown.
    /// </summary>
    public DataTypeMode TypeMode
    {
        get
        {
            return dataTypeMode;
        }
        set
        {
            if (dataTypeMode != value)
            {
                dataTypeMode = value;
                treeSym.Nodes.Clear();
                treeSearch.Nodes.Clear();
            }
        }
    }

    /// <summary>
    /// Also passed to the tag's Contains checks in IsTagAccepted, so a change clears both trees for
    /// the same lazy rebuild.
    /// </summary>
    public bool ExtendedSupport
    {
        get
        {
            return extendedSupport;
        }
        set
        {
            if (extendedSupport != value)
            {
                extendedSupport = value;
                treeSym.Nodes.Clear();
                treeSearch.Nodes.Clear();
            }
        }
    }

    public string NodeIdText => tbNodeId.Text;

    public OpcUATag SelectedTag => selectedTag;

    /// <summary>
    /// Loads the image strip, fills the signal-name combo with three items, selects the stored
    /// naming and restores the hide-unsupported setting from the profile. The tree is not filled
    /// here; OnVisibleChanged fills it once the form is shown and treeSym is still empty.
    /// </summary>
    public OpcUAClientSymbolBrowser(iomanm owner)
    {
        InitializeComponent();
        this.owner = owner;
        Bitmap value = global::iomf.dye("CodesysSymbols.bmp");
        imgList.Images.AddStrip(value);
        TabControlStyle.Style(tabControl1);
        tabSymbol.ImageIndex = imgStructure;
        tabSearch.ImageIndex = imgSearch;
        tabSymbol.Selected = true;
        SignalNamingItem[] items = new SignalNamingItem[3]
        {
            new SignalNamingItem(iocang.iod),
            new SignalNamingItem(iocang.ioe),
            new SignalNamingItem(iocang.iof)
        };
        cbSignalName.Items.AddRange(items);
        LoadSignalNaming();
        // FirstOrDefault leaves no item selected when the stored value matches none of the three.
        // Setting SelectedItem raises cbSignalName_SelectedIndexChanged, which writes the same
        // value back to the profile.
        cbSignalName.SelectedItem = items.FirstOrDefault((SignalNamingItem obj) => obj.Naming == iocani.ioca);
        hideUnsupported = Profiler.ReadProfileBool("OpcUA", "HideUnsupported", true);
        ckHideUnsupported.Checked = hideUnsupported;
        btChangeBrowseMode.Text = global::iomf.ioma("GoOnline");
        lbBrowseMode.Text = global::iomf.ioma("Offline");
        lbBrowseMode.BackColor = SystemColors.Control;
        italicFont = new Font(treeSym.Font, FontStyle.Italic);
        hideOnlineMode = false;
    }

    /// <summary>
    /// Selects the node for an id plus optional array indexes and a struct member chain, and first
    /// stores these as the current selection. Offline, it tries a direct key lookup, then finds the
    /// tag in symbols and builds the chain of ids from the root through Parent. Online, it asks the
    /// browser for each parent. FindNodeByIds expands along that chain, and the index and member
    /// steps go further down. The finally block selects the deepest node reached, or clears the
    /// selection when none was found.
    /// </summary>
    public void SelectNode(Opc.Ua.NodeId nodeId, int[] indexes, OpcUAStructMember[] members)
    {
        currentNodeId = new Opc.Ua.NodeId(nodeId);
        currentIndexes = indexes?.Clone() as int[];
        currentMembers = ((members != null) ? iocanc.ioca(members) : null);
        tbNodeId.Text = OpcUATag.FormatTagParameters(nodeId, indexes, members);
        Node node = null;
        TreeControl treeControl = (tabSearch.Selected ? treeSearch : treeSym);
        try
        {
            treeSym.DeselectAll();
            treeSearch.DeselectAll();
            // A null id only clears the selection; tbNodeId keeps the formatted parameters written
            // just above.
            if (nodeId.IsNullNodeId)
            {
                return;
            }
            NodeKey nodeKey = new NodeKey(nodeId, indexes, members);
            if (!Online)
            {
                node = treeControl.GetNodeFromKey(nodeKey);
                if (node != null)
                {
                    ShowTagInfo(node.Tag, "", false);
                    return;
                }
            }
            List<Opc.Ua.NodeId> list = new List<Opc.Ua.NodeId>();
            OpcUATag opcUATag = null;
            if (!Online)
            {
                if (symbols == null)
                {
                    return;
                }
                opcUATag = symbols.ioca(nodeId, indexes);
                if (opcUATag == null)
                {
                    return;
                }
                // Inserting at the front while following Parent makes the list run from the root
                // down: for tag C under B under A, the list becomes A, B, C.
                for (OpcUATag opcUATag2 = opcUATag; opcUATag2 != null; opcUATag2 = opcUATag2.Parent)
                {
                    list.Insert(0, opcUATag2.NodeId);
                }
            }
            else
            {
                if (browser == null)
                {
                    return;
                }
                Opc.Ua.NodeId parentId = nodeId;
                try
                {
                    // Each parent is put in front until GetParentNodeId gives a null id. If the
                    // browser throws, the error is shown and the path walk uses the ids collected
                    // so far.
                    while (!parentId.IsNullNodeId)
                    {
                        list.Insert(0, parentId);
                        parentId = Opc.Ua.NodeId.Parse(browser.GetParentNodeId(parentId.ToString()));
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, global::iomf.ioma("error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            node = FindNodeByIds(treeControl, list.ToArray());
            if (node != null)
            {
                opcUATag = (node.Tag as OpcUATag);
                if (opcUATag == null)
                {
                    return;
                }
                // nodeKey2 starts from the bare id and is widened step by step. Each
                // GetNodeFromKey then matches one level deeper than the last.
                NodeKey nodeKey2 = new NodeKey(nodeKey.Id);
                if ((currentIndexes?.Length ?? 0) > 0)
                {
                    // Expanding builds the element nodes, so the element with these indexes can be
                    // found by key. If it is not found, the array node itself stays selected.
                    node.Expand();
                    nodeKey2.Indexes = currentIndexes.Clone() as int[];
                    Node nodeFromKey = treeControl.GetNodeFromKey(nodeKey2);
                    if (nodeFromKey != null)
                    {
                        node = nodeFromKey;
                    }
                }
                if ((currentMembers?.Length ?? 0) > 0)
                {
                    List<OpcUAStructMember> list2 = new List<OpcUAStructMember>();
                    OpcUAStructMember[] array = currentMembers;
                    // Each member extends the chain by one. A member with array indexes is first
                    // looked up without them, to reach and expand its array node, and then with
                    // them, to reach the element. Every successful lookup moves node deeper; a
                    // miss keeps the last node reached.
                    foreach (OpcUAStructMember opcUAStructMember in array)
                    {
                        node.Expand();
                        if ((opcUAStructMember.ArrayIndexes?.Length ?? 0) > 0)
                        {
                            OpcUAStructMember opcUAStructMember2 = new OpcUAStructMember(opcUAStructMember);
                            opcUAStructMember2.ArrayIndexes = null;
                            list2.Add(opcUAStructMember2);
                            nodeKey2.Members = list2.ToArray();
                            Node nodeFromKey2 = treeControl.GetNodeFromKey(nodeKey2);
                            if (nodeFromKey2 != null)
                            {
                                node = nodeFromKey2;
                                node.Expand();
                            }
                            list2.RemoveAt(list2.Count - 1);
                        }
                        list2.Add(opcUAStructMember);
                        nodeKey2.Members = list2.ToArray();
                        Node nodeFromKey3 = treeControl.GetNodeFromKey(nodeKey2);
                        if (nodeFromKey3 != null)
                        {
                            node = nodeFromKey3;
                        }
                    }
                }
            }
        }
        finally
        {
            // Runs on every exit, including the early returns, so the tree always ends up showing
            // node, or no selection when node is null.
            treeControl.SelectedNode = node;
            updating = false;
        }
    }

    /// <summary>
    /// An empty name drops the symbols and clears the tree. A different file replaces them through
    /// iomanq.ioma.ioca and rebuilds the tree now if the form is visible; otherwise the cleared
    /// tree makes OnVisibleChanged rebuild it later. Passing the same file again does nothing.
    /// </summary>
    public void SetSymbolFile(string file)
    {
        if (string.IsNullOrEmpty(file))
        {
            symbols = null;
            treeSym.Nodes.Clear();
        }
        else if (symbols == null || !(symbols.ioca == file))
        {
            treeSym.Nodes.Clear();
            symbols = iomanq.ioma.ioca(file);
            if (Visible)
            {
                LoadTree();
            }
        }
    }

    /// <summary>
    /// Same rules as SetSymbolFile for a source object: an unchanged reference does nothing, and
    /// null leaves the tree empty.
    /// </summary>
    public void SetSymbolSource(iocaoj source)
    {
        if (symbols != source)
        {
            symbols = source;
            treeSym.Nodes.Clear();
            if (symbols != null && Visible)
            {
                LoadTree();
            }
        }
    }

    /// <summary>
    /// An empty treeSym marks a tree that needs building. The setters that clear it rely on this to
    /// refill on the next show.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        if (Visible && treeSym.Nodes.Count == 0)
        {
            LoadTree();
        }
    }

    /// <summary>
    /// Calls symbols.ioly before building treeSym, reruns the search if its tab is showing, and
    /// then restores the remembered selection. Nothing happens while symbols is null, even when
    /// online.
    /// </summary>
    private void LoadTree()
    {
        if (symbols != null)
        {
            symbols.ioly();
            FillTree(treeSym, null);
            if (tabSearch.Selected)
            {
                btSearch_Click(this, EventArgs.Empty);
            }
            SelectNode(currentNodeId, currentIndexes, currentMembers);
        }
    }

    /// <summary>
    /// A null filter builds the lazy browsing tree; a non-null filter builds a search tree with
    /// matches already loaded. Online, the roots come from BrowseOnline(null) and the filter is not
    /// used.
    /// </summary>
    private void FillTree(TreeControl tree, string filter)
    {
        tree.Nodes.Clear();
        if (Online)
        {
            AddTagNodes(BrowseOnline(null), tree.Nodes, null);
        }
        else if (symbols != null)
        {
            AddTagNodes(symbols.iocb, tree.Nodes, filter);
        }
    }

    /// <summary>
    /// Adds a node for each given tag. The first branch handles containers: structures, tags with
    /// children, and online scalar tags that are not members. The else branch handles plain signals
    /// and arrays without children. With no filter, children are left as placeholders. With a
    /// filter, the method recurses at once and keeps a container only if something beneath it
    /// matched.
    /// </summary>
    private void AddTagNodes(IEnumerable<OpcUATag> tags, NodeCollection nodes, string filter)
    {
        if (tags == null)
        {
            return;
        }
        foreach (OpcUATag item in tags)
        {
            bool isMember = item.StructMember != null;
            // Online, a scalar tag that is not a struct member counts as a container, because its
            // children are only known after it has been browsed.
            if (item.IsStructure || item.HasChildren || (item.Dimension == 0 && !isMember && Online))
            {
                if (!Online && !IsTagAccepted(item, true) && HideUnsupported)
                {
                    continue;
                }
                int imageIndex;
                if (item.Type.Equals(OpcUAType.FolderType))
                {
                    imageIndex = imgFolder;
                }
                else if (item.IsStructure)
                {
                    imageIndex = imgStructure;
                }
                else if (Online)
                {
                    imageIndex = (IsTagAccepted(item, true) ? imgSignal : imgUnsupported);
                }
                else
                {
                    imageIndex = imgTag;
                }
                item.ClearIndex();
                Node node = new Node(item.Name, imageIndex);
                node.Tag = item;
                node.Key = new NodeKey(item);
                // A tag that has children and is also an array or structure gets an Array or
                // Members group plus a Subtags group, so the two kinds of child stay apart. An
                // array only ever gets the Array group, even if it is also a structure.
                if (item.HasChildren && (item.IsStructure || item.Dimension > 0))
                {
                    if (item.Dimension > 0)
                    {
                        Node arrayNode = new Node("Array");
                        arrayNode.NodeFont = italicFont;
                        arrayNode.Tag = new GroupNode(item, GroupKind.Array);
                        arrayNode.ImageIndex = imgArray;
                        // During a search, the Array group is kept only if the array's own full
                        // name matches. Its elements are not built, because tree_BeforeExpand
                        // cancels that while expandingAll is set.
                        if (filter != null)
                        {
                            string fullSymbolName = item.GetFullSymbolName();
                            if (SearchHelper.MatchString(filter, fullSymbolName))
                            {
                                node.Nodes.Add(arrayNode);
                                Node dummy = new Node("dummy");
                                dummy.Tag = arrayDummy;
                                arrayNode.Nodes.Add(dummy);
                            }
                        }
                        else
                        {
                            node.Nodes.Add(arrayNode);
                            Node dummy = new Node("dummy");
                            dummy.Tag = arrayDummy;
                            arrayNode.Nodes.Add(dummy);
                        }
                    }
                    else if (item.IsStructure)
                    {
                        Node membersNode = new Node("Members");
                        membersNode.NodeFont = italicFont;
                        membersNode.Tag = new GroupNode(item, GroupKind.Members);
                        membersNode.ImageIndex = imgStructure;
                        if (filter != null)
                        {
                            if (TypeMatches(item.Type, item.GetFullSymbolName(), filter))
                            {
                                node.Nodes.Add(membersNode);
                                AddTagNodes(item.Expand(), membersNode.Nodes, filter);
                            }
                        }
                        else
                        {
                            node.Nodes.Add(membersNode);
                            Node dummy = new Node("dummy");
                            dummy.Tag = childDummy;
                            membersNode.Nodes.Add(dummy);
                        }
                    }
                    // Every tag reaching here gets a Subtags group; during a search, the group is
                    // attached only if some subtag matched.
                    Node subtagsNode = new Node("Subtags");
                    subtagsNode.NodeFont = italicFont;
                    subtagsNode.Tag = new GroupNode(item, GroupKind.Subtags);
                    subtagsNode.ImageIndex = imgTag;
                    if (filter != null)
                    {
                        AddTagNodes(item.SubTags, subtagsNode.Nodes, filter);
                        if (subtagsNode.Nodes.Count > 0)
                        {
                            node.Nodes.Add(subtagsNode);
                        }
                    }
                    else
                    {
                        node.Nodes.Add(subtagsNode);
                        Node dummy = new Node("dummy");
                        dummy.Tag = childDummy;
                        subtagsNode.Nodes.Add(dummy);
                    }
                }
                else
                {
                    // With no filter, one placeholder stands for all children: arrayDummy for
                    // arrays, so expansion builds elements, and childDummy otherwise.
                    if (filter == null)
                    {
                        Node dummy = new Node("dummy");
                        dummy.Tag = ((item.Dimension > 0) ? arrayDummy : childDummy);
                        node.Nodes.Add(dummy);
                    }
                    else if (item.IsStructure)
                    {
                        // The structure's type is checked first, so Expand is called only when
                        // some member path matches. A matching structure array gets an array
                        // placeholder rather than expanded elements.
                        if (TypeMatches(item.Type, item.GetFullSymbolName(), filter))
                        {
                            if (item.Dimension > 0)
                            {
                                Node dummy = new Node("dummy");
                                dummy.Tag = arrayDummy;
                                node.Nodes.Add(dummy);
                            }
                            else
                            {
                                AddTagNodes(item.Expand(), node.Nodes, filter);
                            }
                        }
                    }
                    else
                    {
                        AddTagNodes(item.SubTags, node.Nodes, filter);
                    }
                }
                // Containers left with no children are dropped. With no filter every container has
                // its placeholder, so this only removes search branches that had no match.
                if (node.Nodes.Count > 0)
                {
                    nodes.Add(node);
                }
            }
            else
            {
                bool accepted = IsTagAccepted(item, false);
                if (!accepted && HideUnsupported)
                {
                    continue;
                }
                item.ClearIndex();
                // The name filter is applied here to leaves. Containers stay through matching
                // descendants, a matching array name or a matching struct type.
                if (filter != null)
                {
                    string fullSymbolName = item.GetFullSymbolName();
                    if (!SearchHelper.MatchString(filter, fullSymbolName))
                    {
                        continue;
                    }
                }
                int imageIndex;
                if (item.Type == OpcUAType.FolderType)
                {
                    imageIndex = imgFolder;
                }
                else if (accepted)
                {
                    imageIndex = (item.Dimension > 0) ? imgArray : imgSignal;
                }
                else
                {
                    imageIndex = (item.Dimension > 0) ? imgUnsupportedArray : imgUnsupported;
                }
                Node node = new Node(item.Name, imageIndex);
                node.Tag = item;
                node.Key = new NodeKey(item);
                nodes.Add(node);
                // Arrays get an element placeholder even in search results. tree_BeforeExpand
                // cancels opening it during ExpandAll, so the array shows as closed.
                if (item.Dimension > 0)
                {
                    Node dummy = new Node("dummy");
                    dummy.Tag = arrayDummy;
                    node.Nodes.Add(dummy);
                }
            }
        }
    }

    /// <summary>
    /// Checks recursively whether any member path under a structure type matches the filter, adding
    /// ".member" at each level. With path "Tank" and member "Sensor" holding "Level", it tests
    /// "Tank.Sensor" and then "Tank.Sensor.Level". Members whose type fails ioce are skipped while
    /// hideUnsupported is set. A type that is not a structure never matches.
    /// </summary>
    private bool TypeMatches(OpcUAType type, string path, string filter)
    {
        if (!type.IsStructure)
        {
            return false;
        }
        foreach (OpcUATypeMember member in type.Members)
        {
            if (!hideUnsupported || member.Type.ioce())
            {
                string text = path + "." + member.Name;
                if (SearchHelper.MatchString(filter, text) || (member.Type.IsStructure && TypeMatches(member.Type, text, filter)))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Chooses one image for every element from the whole tag, then sets the tag's Indexes to a
    /// buffer that starts at FirstIndex. The overload below runs through every index combination,
    /// and ClearIndex resets the tag afterwards. A tag that is not an OpcUAArrayTag adds nothing.
    /// </summary>
    private void AddArrayElements(OpcUATag tag, NodeCollection nodes)
    {
        int num = -1;
        if (tag.IsStructure)
        {
            num = imgStructure;
        }
        else
        {
            num = IsTagAccepted(tag, false) ? imgSignal : imgUnsupported;
        }
        if (!(tag is OpcUAArrayTag opcUAArrayTag))
        {
            return;
        }
        int[] array = new int[opcUAArrayTag.Dimension];
        opcUAArrayTag.FirstIndex.CopyTo(array, 0);
        opcUAArrayTag.Indexes = array;
        AddArrayElements(opcUAArrayTag, num, 0, array, nodes, opcUAArrayTag.Name + "[");
        opcUAArrayTag.ClearIndex();
    }

    /// <summary>
    /// Recurses over dimensions: each level runs its index from FirstIndex to LastIndex inclusive
    /// and appends it to the label, and the last dimension creates the nodes. For tag A with bounds
    /// 0..1 and 2..3, this makes A[0,2], A[0,3], A[1,2], A[1,3] in that order. indexes is one
    /// shared buffer, which ArrayElement copies for each node.
    /// </summary>
    private void AddArrayElements(OpcUAArrayTag tag, int imageIndex, int dimension, int[] indexes, NodeCollection nodes, string prefix)
    {
        if (dimension == tag.Dimension - 1)
        {
            if (dimension > 0)
            {
                prefix += ",";
            }
            int num = tag.LastIndex[dimension];
            int i = tag.FirstIndex[dimension];
            for (int j = i; j <= num; j++)
            {
                indexes[dimension] = j;
                ArrayElement value = new ArrayElement(tag, indexes);
                Node node = new Node(prefix + j + "]", imageIndex);
                node.Tag = value;
                node.Key = new NodeKey(tag);
                nodes.Add(node);
                // Elements of a structure array get a child placeholder, so their members load
                // when the element is expanded.
                if (tag.IsStructure)
                {
                    Node node2 = new Node("dummy");
                    node2.Tag = childDummy;
                    node.Nodes.Add(node2);
                }
            }
            return;
        }
        if (dimension > 0)
        {
            prefix += ",";
        }
        int num2 = tag.LastIndex[dimension];
        int i2 = tag.FirstIndex[dimension];
        for (int j = i2; j <= num2; j++)
        {
            indexes[dimension] = j;
            AddArrayElements(tag, imageIndex, dimension + 1, indexes, nodes, prefix + j);
        }
    }

    private void btOK_Click(object sender, EventArgs e)
    {
        if (addMode)
        {
            AddSelectedTags(true);
        }
        else
        {
            base.DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Collects accepted tags from the nodes selected in the visible tree. Plain tags are taken as
    /// they are. OpcUAArrayTag nodes are skipped, and array elements become new tags through
    /// CreateTag. Groups and placeholders add nothing. The list, even if empty, goes to owner.iorg.
    /// With selectNext and exactly one node selected, the selection moves to the next signal, so
    /// repeated OK clicks add signals in turn.
    /// </summary>
    private void AddSelectedTags(bool selectNext)
    {
        TreeControl treeControl = (tabSymbol.Selected ? treeSym : treeSearch);
        List<Node> sortedSelectedNodes = treeControl.SortedSelectedNodes;
        List<OpcUATag> list = new List<OpcUATag>();
        foreach (Node item in sortedSelectedNodes)
        {
            if (item.Tag is OpcUATag opcUATag && IsTagAccepted(opcUATag, false) && !(opcUATag is OpcUAArrayTag))
            {
                list.Add(opcUATag);
                continue;
            }
            if (!(item.Tag is ArrayElement element))
            {
                continue;
            }
            OpcUATag opcUATag2 = element.CreateTag();
            if (IsTagAccepted(opcUATag2, false))
            {
                list.Add(opcUATag2);
            }
        }
        owner.iorg(list);
        if (selectNext && sortedSelectedNodes.Count == 1)
        {
            Node node = FindNextSignalNode(sortedSelectedNodes[0]);
            if (node != null)
            {
                treeControl.ClearSelection();
                treeControl.SelectedNode = node;
            }
        }
    }

    /// <summary>
    /// Expands each node it visits, so placeholders are replaced before the leaf test. Returns the
    /// first non-root node without children that holds a tag or an array element, or null if there
    /// is none.
    /// </summary>
    private static Node FindNextSignalNode(Node start)
    {
        for (Node nextNode = start.NextNode; nextNode != null; nextNode = nextNode.NextNode)
        {
            nextNode.Expand();
            if (nextNode.Parent != null && nextNode.Nodes.Count == 0 && (nextNode.Tag is OpcUATag || nextNode.Tag is ArrayElement))
            {
                return nextNode;
            }
        }
        return null;
    }

    private void btCancel_Click(object sender, EventArgs e)
    {
        if (addMode)
        {
            Hide();
        }
        else
        {
            base.DialogResult = DialogResult.Cancel;
        }
    }

    /// <summary>
    /// A tag must first contain something supported. The data type mode then narrows it: Analog
    /// accepts analog or text content, Digital accepts digital only, Technostring accepts text
    /// only, and any other mode accepts everything supported.
    /// </summary>
    private bool IsTagAccepted(OpcUATag tag, bool forDisplay)
    {
        if (!tag.ContainsSupported(extendedSupport, forDisplay))
        {
            return false;
        }
        switch (dataTypeMode)
        {
            case DataTypeMode.Analog:
                if (!tag.ContainsAnalog(extendedSupport, forDisplay))
                {
                    return tag.ContainsText(extendedSupport, forDisplay);
                }
                return true;
            case DataTypeMode.Digital:
                return tag.ContainsDigital(extendedSupport, forDisplay);
            case DataTypeMode.Technostring:
                return tag.ContainsText(extendedSupport, forDisplay);
            default:
                return true;
        }
    }

    /// <summary>
    /// Follows the dotted path parts down the tree, expanding each node reached so its children
    /// exist. For each part, iocaoj.ioca returns a name and may set indexes. The name is matched
    /// first; if indexes were set, that node is expanded and its child whose label equals the whole
    /// part is taken, since elements are labelled name[i]. An empty first name takes the first
    /// root. Returns null as soon as a part is not found.
    /// </summary>
    private Node FindNodeByPath(TreeControl tree, string[] parts)
    {
        Node node = null;
        for (int i = 0; i < parts.Length; i++)
        {
            string text = parts[i];
            if (node != null)
            {
                node.Expand();
            }
            int[] indexes = null;
            string name = iocaoj.ioca(text, ref indexes);
            if (string.IsNullOrEmpty(name) && node == null)
            {
                if (tree.Nodes.Count == 0)
                {
                    break;
                }
                node = tree.Nodes[0];
                continue;
            }
            node = FindChildByText(node?.Nodes ?? tree.Nodes, name);
            if (node == null)
            {
                break;
            }
            if (indexes == null)
            {
                continue;
            }
            node.Expand();
            node = FindChildByText(node.Nodes, text);
            if (node == null)
            {
                break;
            }
        }
        return node;
    }

    /// <summary>
    /// Matches ids level by level against the NodeId of each node's tag, expanding each node
    /// reached so its children exist. A null id at the root takes the first root node. Returns null
    /// as soon as an id is missing among the children.
    /// </summary>
    private Node FindNodeByIds(TreeControl tree, Opc.Ua.NodeId[] ids)
    {
        if (tree.Nodes.Count == 0)
        {
            FillTree(treeSym, null);
        }
        Node node = null;
        for (int i = 0; i < ids.Length; i++)
        {
            Opc.Ua.NodeId nodeId = ids[i];
            if (node != null)
            {
                node.Expand();
            }
            if (nodeId.IsNullNodeId && node == null)
            {
                if (tree.Nodes.Count == 0)
                {
                    break;
                }
                node = tree.Nodes[0];
            }
            else
            {
                node = FindChildByNodeId(node?.Nodes ?? tree.Nodes, nodeId);
                if (node == null)
                {
                    break;
                }
            }
        }
        return node;
    }

    /// <summary>
    /// Lets the user type a dotted path. It first walks the tree by text and accepts the node only
    /// if that node's own path equals the text exactly. Offline, it then asks symbols for the tag
    /// by name and looks up its key. When nothing is found offline the info boxes keep their
    /// content; online, or for empty text or no symbols, they are cleared.
    /// </summary>
    private void tbPath_TextChanged(object sender, EventArgs e)
    {
        if (updating)
        {
            return;
        }
        string text = tbPath.Text;
        // updating makes tree_AfterSelect ignore the deselection and the final selection, so they
        // do not write tbPath back while it is being typed.
        updating = true;
        Node node = null;
        TreeControl treeControl = (tabSearch.Selected ? treeSearch : treeSym);
        try
        {
            treeSym.DeselectAll();
            treeSearch.DeselectAll();
            if (string.IsNullOrEmpty(text) || symbols == null)
            {
                ShowTagInfo(null, text, false);
                return;
            }
            string[] parts = text.Split('.');
            Node node2 = FindNodeByPath(treeControl, parts);
            // The exact comparison rejects partial walks. For "A.B.X" with no X, FindNodeByPath
            // returns null, GetNodePath gives "" and the lookup falls through.
            if (GetNodePath(node2) == text)
            {
                node = node2;
                ShowTagInfo(node.Tag, text, false);
                return;
            }
            if (!Online)
            {
                OpcUATag tagByName = null;
                symbols.ioca(text, ref tagByName);
                if (tagByName != null)
                {
                    NodeKey nodeKey = new NodeKey(tagByName);
                    tagByName.ClearIndex();
                    Node nodeFromKey = treeControl.GetNodeFromKey(nodeKey);
                    if (nodeFromKey != null)
                    {
                        node = nodeFromKey;
                        nodeFromKey.Expand();
                        ShowTagInfo(nodeFromKey.Tag, text, false);
                    }
                }
            }
            else
            {
                ShowTagInfo(null, text, false);
            }
        }
        finally
        {
            treeControl.SelectedNode = node;
            updating = false;
        }
    }

    /// <summary>
    /// Builds the path from the root by putting each ancestor's text and the tree's PathSeparator
    /// in front, skipping group nodes. An element Tank[1] under Tank and its Array group gives
    /// "Tank.Tank[1]".
    /// </summary>
    private static string GetNodePath(Node node)
    {
        if (node == null)
        {
            return "";
        }
        string text = node.Text;
        if (node.TreeControl != null)
        {
            string pathSeparator = node.TreeControl.PathSeparator;
            for (Node parent = node.Parent; parent != null; parent = parent.Parent)
            {
                if (!(parent.Tag is GroupNode))
                {
                    text = parent.Text + pathSeparator + text;
                }
            }
        }
        return text;
    }

    /// <summary>
    /// Searches one level by label, looking through group nodes as though their children were on
    /// this level. Each group is expanded to build its children and collapsed again if nothing in
    /// it matched. Returns the first match in collection order.
    /// </summary>
    private static Node FindChildByText(NodeCollection nodes, string text)
    {
        if (nodes != null)
        {
            foreach (Node item in nodes)
            {
                if (item.Tag is GroupNode)
                {
                    item.Expand();
                    Node node = FindChildByText(item.Nodes, text);
                    if (node != null)
                    {
                        return node;
                    }
                    item.Collapse();
                }
                else if (item.Text == text)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Only nodes whose tag is an OpcUATag are compared, so unlike FindChildByText this does not
    /// look inside group nodes or array elements.
    /// </summary>
    private static Node FindChildByNodeId(NodeCollection nodes, Opc.Ua.NodeId nodeId)
    {
        if (nodes != null)
        {
            foreach (Node item in nodes)
            {
                if (item.Tag is OpcUATag opcUATag && opcUATag.NodeId == nodeId)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The text is upper-cased and wrapped in * for SearchHelper.MatchString. The search tree is
    /// then built and fully expanded with expandingAll set, so arrays that are not yet built stay
    /// closed.
    /// </summary>
    private void btSearch_Click(object sender, EventArgs e)
    {
        using (new WaitCursor())
        {
            treeSearch.Nodes.Clear();
            FillTree(treeSearch, "*" + tbSearch.Text.ToUpper() + "*");
            expandingAll = true;
            treeSearch.ExpandAll();
            expandingAll = false;
        }
    }

    /// <summary>
    /// Acts only when the double-click lands on the node that is already selected, and only while
    /// OK is enabled, that is for an accepted signal. A double-click elsewhere in the tree does
    /// nothing.
    /// </summary>
    private void tree_DoubleClick(object sender, EventArgs e)
    {
        if (btOK.Enabled && sender is TreeControl treeControl && treeControl.SelectedNode != null)
        {
            if (treeControl.GetNodeAt(treeControl.PointToClient(Control.MousePosition)) != treeControl.SelectedNode)
            {
                return;
            }
            if (addMode)
            {
                AddSelectedTags(false);
                return;
            }
            base.DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Expands a closed node whose only child is a placeholder, so the branch is built as soon as
    /// the node is selected. It then shows info for the tag, array element or group. A null node or
    /// one without a tag clears the info but keeps the path text.
    /// </summary>
    private void tree_AfterSelect(TreeControl tree, NodeEventArgs e)
    {
        if (updating)
        {
            return;
        }
        if (e.Node == null || e.Node.Tag == null)
        {
            ShowTagInfo(null, tbPath.Text, true);
            return;
        }
        if (!e.Node.IsExpanded && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Text == "dummy")
        {
            object tag = e.Node.Nodes[0].Tag;
            if (tag == arrayDummy || tag == childDummy)
            {
                e.Node.Expand();
            }
        }
        if (e.Node.Tag is OpcUATag opcUATag)
        {
            opcUATag?.ClearIndex();
            ShowTagInfo(opcUATag, opcUATag.GetFullSymbolName(), true);
        }
        else if (e.Node.Tag is ArrayElement element)
        {
            OpcUATag tag2 = element.CreateTag();
            ShowTagInfo(tag2, tag2.GetFullSymbolName(), true);
        }
        else if (e.Node.Tag is GroupNode group)
        {
            ShowTagInfo(e.Node.Tag, group.Tag.GetFullSymbolName(), true);
        }
    }

    /// <summary>
    /// The Dummy helpers are true while a node's only child is still its placeholder. The Children
    /// helpers below are true once anything else is there. All of them are false when the tag is
    /// not an array, or not a structure.
    /// </summary>
    private bool HasArrayDummy(Node node, OpcUATag tag)
    {
        if (tag.Dimension > 0 && node.Nodes.Count == 1)
        {
            return node.Nodes[0].Tag == arrayDummy;
        }
        return false;
    }

    /// <summary>
    /// Zero children or several children both count as built: an array node with Nodes.Count 0
    /// returns true here.
    /// </summary>
    private bool HasArrayChildren(Node node, OpcUATag tag)
    {
        if (tag.Dimension > 0)
        {
            if (node.Nodes.Count == 1)
            {
                return node.Nodes[0].Tag != arrayDummy;
            }
            return true;
        }
        return false;
    }

    private bool HasStructDummy(Node node, OpcUATag tag)
    {
        if (tag.IsStructure && node.Nodes.Count == 1)
        {
            return node.Nodes[0].Tag == childDummy;
        }
        return false;
    }

    private bool HasStructChildren(Node node, OpcUATag tag)
    {
        if (tag.IsStructure)
        {
            if (node.Nodes.Count == 1)
            {
                return node.Nodes[0].Tag != childDummy;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Replaces placeholders with real children just before a node opens. Group nodes load their
    /// kind of child, and elements of a structure array load their members. Tag nodes load array
    /// elements, struct members, subtags or, online, a fresh browse. Nodes already built stay as
    /// they are, except online tags without array or struct children, which are browsed again on
    /// every expand.
    /// </summary>
    private void tree_BeforeExpand(TreeControl tree, CancelNodeEventArgs e)
    {
        if (e.Node.Tag is GroupNode group)
        {
            OpcUATag tag = group.Tag;
            if (group.Kind == GroupKind.Array && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == arrayDummy)
            {
                // Cancelling here keeps ExpandAll from building one node for every element of
                // every array in the search results.
                if (expandingAll)
                {
                    e.Cancel = true;
                    return;
                }
                e.Node.Nodes.Clear();
                AddArrayElements(tag, e.Node.Nodes);
            }
            else if (group.Kind == GroupKind.Subtags && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == childDummy)
            {
                e.Node.Nodes.Clear();
                if (Online)
                {
                    AddTagNodes(BrowseOnline(tag), e.Node.Nodes, null);
                }
                else
                {
                    AddTagNodes(tag.SubTags, e.Node.Nodes, null);
                }
            }
            else if (group.Kind == GroupKind.Members && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == childDummy)
            {
                e.Node.Nodes.Clear();
                AddTagNodes(tag.Expand(), e.Node.Nodes, null);
            }
        }
        else if (e.Node.Tag is ArrayElement element)
        {
            // Element members are rebuilt each time the element opens, since no placeholder check
            // guards this branch. The element's indexes are copied into StructMember.ArrayIndexes
            // before Expand.
            if (element.ArrayTag.IsStructure)
            {
                e.Node.Nodes.Clear();
                OpcUATag opcUATag = element.CreateTag();
                if (opcUATag.StructMember != null)
                {
                    opcUATag.StructMember.ArrayIndexes = new int[element.Indexes.Length];
                    element.Indexes.CopyTo(opcUATag.StructMember.ArrayIndexes, 0);
                }
                AddTagNodes(opcUATag.Expand(), e.Node.Nodes, null);
            }
        }
        else
        {
            if (!(e.Node.Tag is OpcUATag opcUATag2))
            {
                return;
            }
            if (HasArrayDummy(e.Node, opcUATag2))
            {
                if (expandingAll)
                {
                    e.Cancel = true;
                    return;
                }
                bool flag = true;
                // Online, a top-level tag is browsed first. If it turns out to have children, it
                // is rebuilt through AddTagNodes in a scratch node and the children are moved
                // over, giving the same group layout as other containers. Plain array elements are
                // listed only when the browse finds none.
                if (Online && opcUATag2.StructMember == null)
                {
                    BrowseOnline(opcUATag2);
                    if (opcUATag2.HasChildren)
                    {
                        Node node = new Node();
                        AddTagNodes(new OpcUATag[1] { opcUATag2 }, node.Nodes, null);
                        e.Node.Nodes.Clear();
                        // The children are moved out of the temporary node one at a time. Each Add
                        // reparents a node, so the loop walks a copy of the collection.
                        foreach (Node node2 in node.Nodes[0].Nodes.Cast<Node>().ToList())
                        {
                            e.Node.Nodes.Add(node2);
                        }
                        flag = false;
                    }
                }
                if (flag)
                {
                    e.Node.Nodes.Clear();
                    AddArrayElements(opcUATag2, e.Node.Nodes);
                }
            }
            else if (HasStructDummy(e.Node, opcUATag2))
            {
                bool flag2 = true;
                if (Online && opcUATag2.StructMember == null)
                {
                    BrowseOnline(opcUATag2);
                    if (opcUATag2.HasChildren)
                    {
                        Node node3 = new Node();
                        AddTagNodes(new OpcUATag[1] { opcUATag2 }, node3.Nodes, null);
                        e.Node.Nodes.Clear();
                        foreach (Node node4 in node3.Nodes[0].Nodes.Cast<Node>().ToList())
                        {
                            e.Node.Nodes.Add(node4);
                        }
                        flag2 = false;
                    }
                }
                if (flag2)
                {
                    e.Node.Nodes.Clear();
                    AddTagNodes(opcUATag2.Expand(), e.Node.Nodes, null);
                }
            }
            else if (opcUATag2.HasChildren && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == childDummy)
            {
                e.Node.Nodes.Clear();
                AddTagNodes(opcUATag2.SubTags, e.Node.Nodes, null);
            }
            else if (Online && !HasArrayChildren(e.Node, opcUATag2) && !HasStructChildren(e.Node, opcUATag2))
            {
                e.Node.Nodes.Clear();
                AddTagNodes(BrowseOnline(opcUATag2), e.Node.Nodes, null);
            }
        }
        // Folder images switch to the open form here, and tree_AfterCollapse switches them back.
        if (e.Node.ImageIndex == imgFolder)
        {
            e.Node.ImageIndex = (e.Node.SelectedImageIndex = imgFolderOpen);
        }
    }

    private void tree_AfterCollapse(TreeControl tree, NodeEventArgs e)
    {
        if (e.Node.ImageIndex == imgFolderOpen)
        {
            e.Node.ImageIndex = (e.Node.SelectedImageIndex = imgFolder);
        }
    }

    /// <summary>
    /// Resolves the item to a tag: a new one for an array element, or the owning tag for a group.
    /// It fills the datatype, node id and comment boxes and records the tag's parameters as the
    /// current selection. The boxes turn lime and OK is enabled only for an accepted signal.
    /// Groups, folders, structures and tags whose first index is int.MinValue stay neutral, and an
    /// unaccepted tag turns red unless it has children.
    /// </summary>
    private void ShowTagInfo(object item, string path, bool updatePath)
    {
        bool flag = false;
        OpcUATag opcUATag = item as OpcUATag;
        if (item is ArrayElement element)
        {
            opcUATag = element.CreateTag();
        }
        else if (item is GroupNode group)
        {
            opcUATag = group.Tag;
            flag = true;
        }
        selectedTag = opcUATag;
        if (selectedTag != null)
        {
            // The type name is shown only when the type exists and is not the folder type; arrays
            // add their dimensions suffix.
            string text = ((!(selectedTag.Type != null) || !(selectedTag.Type != OpcUAType.FolderType)) ? "" : selectedTag.Type.Name);
            if (selectedTag.Dimension > 0)
            {
                text += selectedTag.GetDimensionsSuffix();
            }
            tbDatatype.Text = text;
            tbNodeId.Text = selectedTag.GetFullNodeId();
            tbComment.Text = selectedTag.Comment;
            selectedTag.GetTagParameters(out currentNodeId, out currentIndexes, out currentMembers);
            bool flag2 = flag || selectedTag.Type == OpcUAType.FolderType || opcUATag.IsStructure;
            if (opcUATag.Indexes != null && opcUATag.Indexes.Length != 0 && opcUATag.Indexes[0] == int.MinValue)
            {
                flag2 = true;
            }
            Color color = Color.Lime;
            if (flag2)
            {
                color = SystemColors.Control;
            }
            else if (!IsTagAccepted(opcUATag, false))
            {
                color = (selectedTag.HasChildren ? SystemColors.Control : Color.Red);
            }
            tbDatatype.BackColor = color;
            tbNodeId.BackColor = color;
            tbComment.BackColor = color;
            btOK.Enabled = color == Color.Lime;
        }
        else
        {
            tbDatatype.Text = "";
            tbNodeId.Text = "";
            tbComment.Text = "";
            Color color2 = SystemColors.Control;
            tbDatatype.BackColor = color2;
            tbNodeId.BackColor = color2;
            tbComment.BackColor = color2;
            btOK.Enabled = false;
            // A null item clears the stored selection too, so a later restore through SelectNode
            // selects nothing.
            currentNodeId = "";
            currentIndexes = null;
            currentMembers = null;
        }
        // tbPath is written with updating set, so tbPath_TextChanged ignores this change and does
        // not search the tree again.
        if (updatePath)
        {
            updating = true;
            tbPath.Text = path;
            updating = false;
        }
    }

    /// <summary>
    /// While the search box has focus, Enter runs the search instead of OK; tbSearch_Leave hands
    /// Enter back to OK.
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
    /// The choice takes effect at once in the shared iocani.ioca and the profile, whatever the
    /// dialog result turns out to be.
    /// </summary>
    private void cbSignalName_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!updating && cbSignalName.SelectedItem is SignalNamingItem item)
        {
            iocang naming = (iocani.ioca = item.Naming);
            Profiler.WriteProfileInt("OpcUAConfig", "SignalNaming", (int)naming);
        }
    }

    /// <summary>
    /// May be called on the thread running the update, so it calls itself again on the UI thread
    /// through Invoke before touching controls. It then restores the cursor and the button, and
    /// either shows the error or, on success, calls iomanq.ioma.iolw(true).
    /// </summary>
    private void OnUpdateSymbolsFinished(string error)
    {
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
        }
        else
        {
            iomanq.ioma.iolw(true);
        }
    }

    /// <summary>
    /// Runs questions from the update on the UI thread. Invoke blocks until the user answers and
    /// hands the button result back to the calling thread.
    /// </summary>
    private DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        if (InvokeRequired)
        {
            return (DialogResult)Invoke(new MessageBoxDelegate(ShowMessage), text, caption, buttons, icon);
        }
        return MessageBox.Show(this, text, caption, buttons, icon);
    }

    /// <summary>
    /// The wait cursor and disabled button stay until UpdateSymbolsCallback.Finished reaches
    /// OnUpdateSymbolsFinished.
    /// </summary>
    private void btUpdateSymbols_Click(object sender, EventArgs e)
    {
        Cursor = Cursors.WaitCursor;
        btUpdateSymbols.Enabled = false;
        owner.iory(new UpdateSymbolsCallback(this));
    }

    /// <summary>
    /// Rebuilds whichever tree is showing with the new filter, reselects the current item and saves
    /// the setting. When Online unchecks the box, the loading flag skips all of this.
    /// </summary>
    private void ckHideUnsupported_CheckedChanged(object sender, EventArgs e)
    {
        if (!loading)
        {
            hideUnsupported = ckHideUnsupported.Checked;
            treeSym.Nodes.Clear();
            treeSearch.Nodes.Clear();
            if (tabSearch.Selected)
            {
                btSearch_Click(sender, e);
            }
            else
            {
                FillTree(treeSym, null);
            }
            SelectNode(currentNodeId, currentIndexes, currentMembers);
            Profiler.WriteProfileBool("OpcUA", "HideUnsupported", hideUnsupported);
        }
    }

    /// <summary>
    /// Clearing treeSym means OnVisibleChanged rebuilds it later if the form is hidden now.
    /// </summary>
    public void RefreshTree()
    {
        treeSym.Nodes.Clear();
        treeSearch.Nodes.Clear();
        if (Visible)
        {
            LoadTree();
        }
    }

    private void btChangeBrowseMode_Click(object sender, EventArgs e)
    {
        if (!Online)
        {
            GoOnline();
        }
        else
        {
            GoOffline();
        }
    }

    /// <summary>
    /// Always disconnects first, so any earlier connection is closed. It needs an IIoManager2 from
    /// iomjp.ape.ioma, connection arguments from the owner and a diagnose provider; without any of
    /// them it returns quietly and stays offline. A connect error, including a null browser, shows
    /// a message and clears browser. Only success sets Online, which rebuilds the tree from the
    /// server.
    /// </summary>
    private void GoOnline()
    {
        GoOffline();
        IIoManager2 ioManager2 = iomjp.ape.ioma as IIoManager2;
        if (ioManager2 == null)
        {
            return;
        }
        COpcUAClientConnectionArgs connectionArgs = owner.ioso();
        if (connectionArgs == null)
        {
            return;
        }
        using (new WaitCursor())
        {
            try
            {
                IOpcUADiagnoseProvider opcUADiagnoseProvider = ioManager2.CreateProvider(typeof(IOpcUADiagnoseProvider)) as IOpcUADiagnoseProvider;
                if (opcUADiagnoseProvider == null)
                {
                    return;
                }
                browser = opcUADiagnoseProvider.Connect(connectionArgs);
                if (browser == null)
                {
                    throw new Exception(global::iomf.ioma("Unknown"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(global::iomf.ioma("OPCUAErrorConnect", ex.Message));
                browser = null;
                return;
            }
        }
        Online = true;
    }

    /// <summary>
    /// A failing Disconnect is reported, but the browser is dropped anyway. Setting Online to false
    /// rebuilds the tree from symbols if the mode was online.
    /// </summary>
    private void GoOffline()
    {
        if (browser != null)
        {
            try
            {
                browser.Disconnect();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, global::iomf.ioma("error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            browser = null;
        }
        Online = false;
    }

    /// <summary>
    /// Browses the children of parent, or the roots when parent is null, and sorts them with
    /// Array.Sort, which needs OpcUATag to be comparable. For a parent, it replaces SubTags with
    /// the result through AddChild; tree_BeforeExpand reads HasChildren straight after this call.
    /// Errors are shown and return null, which AddTagNodes treats as no children.
    /// </summary>
    private OpcUATag[] BrowseOnline(OpcUATag parent)
    {
        if (browser == null)
        {
            return null;
        }
        using (new WaitCursor())
        {
            OpcUATag[] array = null;
            try
            {
                // The as cast gives null when the browser returns some other type, and that is
                // then handled like a failed browse.
                array = browser.BrowseNode(parent?.NodeId?.ToString()) as OpcUATag[];
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, global::iomf.ioma("error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            if (array == null)
            {
                return null;
            }
            Array.Sort(array);
            if (parent != null)
            {
                parent.SubTags.Clear();
                OpcUATag[] array2 = array;
                foreach (OpcUATag item in array2)
                {
                    parent.AddChild(item);
                }
            }
            return array;
        }
    }

    /// <summary>
    /// Also releases the italic font created in the constructor, which no other component owns.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (italicFont != null)
            {
                italicFont.Dispose();
            }
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Both trees share the select, expand, collapse and double-click handlers and use "." as
    /// PathSeparator, which GetNodePath builds paths with. btCancel both carries
    /// DialogResult.Cancel and is the form's CancelButton.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(OpcUAClientSymbolBrowser));
        ckHideUnsupported = new CheckBox();
        btUpdateSymbols = new Button();
        tbDatatype = new TextBox();
        label4 = new Label();
        treeSearch = new TreeControl();
        imgList = new ImageList();
        btSearch = new Button();
        btOK = new Button();
        tbSearch = new TextBox();
        tabSearch = new TabPage();
        treeSym = new TreeControl();
        tabSymbol = new TabPage();
        tbPath = new TextBox();
        label2 = new Label();
        tabControl1 = new TabControl();
        btCancel = new Button();
        tbNodeId = new TextBox();
        label1 = new Label();
        label3 = new Label();
        tbComment = new TextBox();
        label6 = new Label();
        cbSignalName = new ComboBox();
        label5 = new Label();
        lbBrowseMode = new Label();
        btChangeBrowseMode = new Button();
        pnlOnlineMode = new Panel();
        pnlMain = new Panel();
        tabSearch.SuspendLayout();
        tabSymbol.SuspendLayout();
        tabControl1.SuspendLayout();
        pnlOnlineMode.SuspendLayout();
        pnlMain.SuspendLayout();
        SuspendLayout();
        componentResourceManager.ApplyResources(ckHideUnsupported, "ckHideUnsupported");
        ckHideUnsupported.Checked = true;
        ckHideUnsupported.CheckState = System.Windows.Forms.CheckState.Checked;
        ckHideUnsupported.Name = "ckHideUnsupported";
        ckHideUnsupported.UseVisualStyleBackColor = true;
        ckHideUnsupported.CheckedChanged += ckHideUnsupported_CheckedChanged;
        componentResourceManager.ApplyResources(btUpdateSymbols, "btUpdateSymbols");
        btUpdateSymbols.Name = "btUpdateSymbols";
        btUpdateSymbols.UseVisualStyleBackColor = true;
        btUpdateSymbols.Click += btUpdateSymbols_Click;
        componentResourceManager.ApplyResources(tbDatatype, "tbDatatype");
        tbDatatype.Name = "tbDatatype";
        tbDatatype.ReadOnly = true;
        componentResourceManager.ApplyResources(label4, "label4");
        label4.Name = "label4";
        componentResourceManager.ApplyResources(treeSearch, "treeSearch");
        treeSearch.ClickExpand = ClickExpandAction.LabelClick;
        treeSearch.FocusNode = null;
        treeSearch.HideLineNodes = null;
        treeSearch.HotBackColor = Color.Empty;
        treeSearch.HotForeColor = Color.Empty;
        treeSearch.HotTrack = false;
        treeSearch.ImageList = imgList;
        treeSearch.LabelEdit = false;
        treeSearch.Name = "treeSearch";
        treeSearch.PathSeparator = ".";
        treeSearch.SelectedNode = null;
        treeSearch.SelectedNoFocusBackColor = SystemColors.Highlight;
        treeSearch.SelectMode = SelectMode.Single;
        treeSearch.SelectOnGotFocus = true;
        treeSearch.SelectSameLevel = true;
        treeSearch.AfterSelect += tree_AfterSelect;
        treeSearch.BeforeExpand += tree_BeforeExpand;
        treeSearch.AfterCollapse += tree_AfterCollapse;
        treeSearch.DoubleClick += tree_DoubleClick;
        imgList.ColorDepth = ColorDepth.Depth24Bit;
        componentResourceManager.ApplyResources(imgList, "imgList");
        imgList.TransparentColor = Color.Magenta;
        componentResourceManager.ApplyResources(btSearch, "btSearch");
        btSearch.Name = "btSearch";
        btSearch.Click += btSearch_Click;
        componentResourceManager.ApplyResources(btOK, "btOK");
        btOK.Name = "btOK";
        btOK.Click += btOK_Click;
        tbSearch.AcceptsReturn = true;
        componentResourceManager.ApplyResources(tbSearch, "tbSearch");
        tbSearch.Name = "tbSearch";
        tbSearch.Enter += tbSearch_Enter;
        tbSearch.Leave += tbSearch_Leave;

        tabSearch.Controls.Add(treeSearch);
        tabSearch.Controls.Add(btSearch);
        tabSearch.Controls.Add(tbSearch);
        tabSearch.InactiveBackColor = Color.Empty;
        tabSearch.InactiveTextBackColor = Color.Empty;
        tabSearch.InactiveTextColor = Color.Empty;
        componentResourceManager.ApplyResources(tabSearch, "tabSearch");
        tabSearch.Name = "tabSearch";
        tabSearch.SelectBackColor = Color.Empty;
        tabSearch.Selected = false;
        tabSearch.SelectTextBackColor = Color.Empty;
        tabSearch.SelectTextColor = Color.Empty;
        treeSym.ClickExpand = ClickExpandAction.LabelClick;
        componentResourceManager.ApplyResources(treeSym, "treeSym");
        treeSym.FocusNode = null;
        treeSym.HideLineNodes = null;
        treeSym.HotBackColor = Color.Empty;
        treeSym.HotForeColor = Color.Empty;
        treeSym.HotTrack = false;
        treeSym.ImageList = imgList;
        treeSym.LabelEdit = false;
        treeSym.Name = "treeSym";
        treeSym.PathSeparator = ".";
        treeSym.SelectedNode = null;
        treeSym.SelectedNoFocusBackColor = SystemColors.Highlight;
        treeSym.SelectMode = SelectMode.Single;
        treeSym.SelectOnGotFocus = true;
        treeSym.SelectSameLevel = true;
        treeSym.AfterSelect += tree_AfterSelect;
        treeSym.BeforeExpand += tree_BeforeExpand;
        treeSym.AfterCollapse += tree_AfterCollapse;
        treeSym.DoubleClick += tree_DoubleClick;
        tabSymbol.Controls.Add(treeSym);
        tabSymbol.InactiveBackColor = Color.Empty;
        tabSymbol.InactiveTextBackColor = Color.Empty;
        tabSymbol.InactiveTextColor = Color.Empty;
        componentResourceManager.ApplyResources(tabSymbol, "tabSymbol");
        tabSymbol.Name = "tabSymbol";
        tabSymbol.SelectBackColor = Color.Empty;
        tabSymbol.SelectTextBackColor = Color.Empty;
        tabSymbol.SelectTextColor = Color.Empty;
        componentResourceManager.ApplyResources(tbPath, "tbPath");
        tbPath.Name = "tbPath";
        tbPath.TextChanged += tbPath_TextChanged;
        componentResourceManager.ApplyResources(label2, "label2");
        label2.Name = "label2";
        componentResourceManager.ApplyResources(tabControl1, "tabControl1");
        tabControl1.BoldSelectedPage = true;
        tabControl1.IDEPixelBorder = true;
        tabControl1.ImageList = imgList;
        tabControl1.MediaPlayerDockSides = false;
        tabControl1.Name = "tabControl1";
        tabControl1.OfficeDockSides = false;
        tabControl1.PositionTop = true;
        tabControl1.SelectedIndex = 0;
        tabControl1.ShowDropSelect = false;
        tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.XP;
        tabControl1.TabPages.AddRange(new TabPage[2] { tabSymbol, tabSearch });
        tabControl1.TextInactiveColor = SystemColors.ControlText;
        tabControl1.TextTips = true;
        componentResourceManager.ApplyResources(btCancel, "btCancel");
        btCancel.DialogResult = DialogResult.Cancel;
        btCancel.Name = "btCancel";
        btCancel.Click += btCancel_Click;
        componentResourceManager.ApplyResources(tbNodeId, "tbNodeId");
        tbNodeId.Name = "tbNodeId";
        tbNodeId.ReadOnly = true;
        componentResourceManager.ApplyResources(label1, "label1");
        label1.Name = "label1";
        componentResourceManager.ApplyResources(label3, "label3");
        label3.Name = "label3";
        componentResourceManager.ApplyResources(tbComment, "tbComment");
        tbComment.Name = "tbComment";
        tbComment.ReadOnly = true;
        componentResourceManager.ApplyResources(label6, "label6");
        label6.Name = "label6";
        componentResourceManager.ApplyResources(cbSignalName, "cbSignalName");
        cbSignalName.DropDownStyle = ComboBoxStyle.DropDownList;
        cbSignalName.FormattingEnabled = true;
        cbSignalName.Name = "cbSignalName";
        cbSignalName.SelectedIndexChanged += cbSignalName_SelectedIndexChanged;
        componentResourceManager.ApplyResources(label5, "label5");
        label5.Name = "label5";
        lbBrowseMode.BorderStyle = BorderStyle.FixedSingle;
        componentResourceManager.ApplyResources(lbBrowseMode, "lbBrowseMode");
        lbBrowseMode.Name = "lbBrowseMode";
        componentResourceManager.ApplyResources(btChangeBrowseMode, "btChangeBrowseMode");
        btChangeBrowseMode.Name = "btChangeBrowseMode";
        btChangeBrowseMode.UseVisualStyleBackColor = true;
        btChangeBrowseMode.Click += btChangeBrowseMode_Click;
        pnlOnlineMode.Controls.Add(label5);
        pnlOnlineMode.Controls.Add(lbBrowseMode);
        pnlOnlineMode.Controls.Add(btChangeBrowseMode);
        componentResourceManager.ApplyResources(pnlOnlineMode, "pnlOnlineMode");
        pnlOnlineMode.Name = "pnlOnlineMode";
        pnlMain.Controls.Add(label2);
        pnlMain.Controls.Add(btCancel);
        pnlMain.Controls.Add(label6);
        pnlMain.Controls.Add(tabControl1);
        pnlMain.Controls.Add(cbSignalName);
        pnlMain.Controls.Add(tbPath);
        pnlMain.Controls.Add(label3);
        pnlMain.Controls.Add(btOK);
        pnlMain.Controls.Add(tbComment);
        pnlMain.Controls.Add(label4);
        pnlMain.Controls.Add(label1);
        pnlMain.Controls.Add(tbDatatype);
        pnlMain.Controls.Add(tbNodeId);
        pnlMain.Controls.Add(btUpdateSymbols);
        pnlMain.Controls.Add(ckHideUnsupported);
        componentResourceManager.ApplyResources(pnlMain, "pnlMain");
        pnlMain.Name = "pnlMain";

        AcceptButton = btOK;
        componentResourceManager.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = btCancel;
        Controls.Add(pnlMain);
        Controls.Add(pnlOnlineMode);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "OpcUAClientSymbolBrowser";
        ShowInTaskbar = false;
        SizeGripStyle = SizeGripStyle.Hide;
        tabSearch.ResumeLayout(false);
        tabSearch.PerformLayout();
        tabSymbol.ResumeLayout(false);
        tabControl1.ResumeLayout(false);
        pnlOnlineMode.ResumeLayout(false);
        pnlOnlineMode.PerformLayout();
        pnlMain.ResumeLayout(false);
        pnlMain.PerformLayout();
        ResumeLayout(false);
    }
}
