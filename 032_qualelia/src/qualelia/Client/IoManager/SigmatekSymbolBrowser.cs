/*
 * A WinForms dialog that lets the user pick symbols from a Sigmatek connection that the IO manager
 * form supplies. Init binds a connection. When the form is visible and the symbol tree is empty,
 * GetSigmatekSymbols connects and CreateTree builds the tree from the objects, the embedded
 * objects and the global variables, with Supported filtering entries by DataTypeMode and the two
 * hide flags. The search tab rebuilds the same tree into a second control, keeping entries whose
 * dotted key matches a wildcard pattern. Tree selection and the symbol text box stay in sync
 * through SelectSymbol, with _ignoreEvents stopping the two handlers from feeding each other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls;

namespace qualelia.Client.IoManager
{
	internal class SigmatekSymbolBrowser : Form
	{
		#region Member

        private IOManagerForm _manager;

	    /// <summary>
	    /// Indexes into imageList1, which the constructor fills from one bitmap strip. They must
	    /// match the icon order in that strip.
	    /// </summary>
	    private readonly int iIMG_FOLDER = 0;
	    private int iIMG_SYMBOL = 1;
	    private int iIMG_VARIABLE = 3;
	    private int iIMG_IO_BYTE = 4;
	    private int iIMG_IO_BIT = 5;
	    private int iIMG_CLOSED = 6;
	    private int iIMG_SIGMATEK = 8;
	    private int iIMG_TASK = 9;
	    /// <summary>
	    /// Array elements take image iIMG_IO_BIT_BASE + i, so the element at index 2 uses image 12.
	    /// </summary>
	    private int iIMG_IO_BIT_BASE = 10;

        private bool _multiselect;

	    /// <summary>
	    /// Set while this class writes tbSymbol.Text or a tree selection itself, so
	    /// tbSymbol_TextChanged and treeControl_AfterSelect ignore the change instead of
	    /// re-entering each other.
	    /// </summary>
	    private bool _ignoreEvents;
	    /// <summary>
	    /// Shared state for the recursive build. CreateTree sets it before each list, and
	    /// CreateStruct, CreateNode and CreateArray read it to choose icons, so global variables
	    /// get different images from objects.
	    /// </summary>
	    private bool _isGlobal;
	    /// <summary>
	    /// Written only by SelectSymbol. It is null when the last selection had no OItemSymbol tag.
	    /// </summary>
	    private OItemSymbol _selectedSymbol;
	    private DataTypeMode _datatypeMode = DataTypeMode.Analog;

        private CSigmatekConnection _sigmatek;

	    private bool _hideUnsupported;
        private bool _hideEmbedded;

        private object _lockDummyForClosing = new object();

        #endregion

        private System.ComponentModel.IContainer components;
        private Label label2;
        private TextBox tbSymbol;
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

        private System.Windows.Forms.CheckBox ckHideUnsupported;
        private System.Windows.Forms.CheckBox ckHideEmbedded;
        #region constructor

        /// <summary>
        /// InitializeComponent must run first so imageList1 and the tabs exist before the icon
        /// strip and the tab images are applied. The hide flags are read from the profile with a
        /// default of true. If the profile value differs from the designer default, setting Checked
        /// raises the CheckedChanged handlers, which rebuild an empty tree (no connection yet) and
        /// write the flag back.
        /// </summary>
        public SigmatekSymbolBrowser(IOManagerForm imp)
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _manager = imp;
            Bitmap iconBitmap = Localizer.GetBitmap("SigmatekSymbols.bmp");
            imageList1.Images.AddStrip(iconBitmap);
            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);


            tabSymbol.ImageIndex = iIMG_SIGMATEK;
            tabSearch.ImageIndex = iIMG_TASK;
            tabSymbol.Selected = true;

            _hideUnsupported = qualelia.Utility.Profiler.ReadProfileBool("Sigmatek", "HideUnsupported", true);
            ckHideUnsupported.Checked = _hideUnsupported;
            _hideEmbedded = qualelia.Utility.Profiler.ReadProfileBool("Sigmatek", "HideEmbedded", true);
            ckHideEmbedded.Checked = _hideEmbedded;
        }

        #endregion


        #region properties

        /// <summary>
        /// False gives a classic pick-one dialog with leaf-only selection. True turns OK into "Add"
        /// and Cancel into "Close", and lets several nodes on the same level be selected and added
        /// without closing.
        /// </summary>
        public bool MultiSelect
        {
            get { return _multiselect; }
            set
            {
                _multiselect = value;
                if (!_multiselect)
                {
                    //for old interface
                    this.btOK.Text = "OK";
                    this.btCancel.Text = Localizer.GetString("Cancel");
                    this.treeSym.SelectMode = SelectMode.Leaf;
                    this.treeSearch.SelectMode = SelectMode.Leaf;
                }
                else
                {
                    //new multiselect interface
                    this.btOK.Text = Localizer.GetString("Add");
                    this.btCancel.Text = Localizer.GetString("Close");
                    this.treeSym.SelectMode = SelectMode.MultiSameLevel;
                    this.treeSearch.SelectMode = SelectMode.MultiSameLevel;
                }
            }
        }
                             
        /// <summary>
        /// Setting the same mode returns early and keeps the current trees. A new mode clears both
        /// trees, and OnVisibleChanged rebuilds the symbol tree with the new filter the next time
        /// the form is shown.
        /// </summary>
        public DataTypeMode Datatype
        {
            get
            {
                return _datatypeMode;
            }
            set
            {
                if (_datatypeMode == value)
                    return;
                _datatypeMode = value;
                treeSym.Nodes.Clear();
                treeSearch.Nodes.Clear();
            }
        }

        /// <summary>
        /// Backed by the text box, so setting it raises tbSymbol_TextChanged, which finds the
        /// matching node and updates CurSymbol.
        /// </summary>
        public string SelectedSymbol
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

        public string SelectedDatatype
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

        public OItemSymbol CurSymbol
        {
            get { return _selectedSymbol; }
        }

       
  
        #endregion

        /// <summary>
        /// A null config drops the connection and empties the tree. The same connection name keeps
        /// the existing tree. Any other name fetches the connection from the manager and loads
        /// symbols at once if visible, otherwise on the next show.
        /// </summary>
        public void Init(CSigmatekConnectionConfig config)
        {
            if (config == null)
            {
                _sigmatek = null;
                treeSym.Nodes.Clear();
                return;
            }
            string id = config.ConnectionName;
            if (_sigmatek != null && _sigmatek.ConnectionName == id)
                return;

            treeSym.Nodes.Clear();

            _sigmatek = _manager.GetSigmatek(id);

            if (Visible)
                GetSigmatekSymbols();
        }

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing (e);
		}

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Loading is lazy: any code that clears treeSym (Datatype, UpdateIsConnected, Init)
            // gets a rebuild here when the form next becomes visible.
            if (Visible && treeSym.Nodes.Count == 0)
            {
                GetSigmatekSymbols();
            }
        }

        /// <summary>
        /// Does nothing without a connection. Connect runs before the tree reads the connection's
        /// symbol lists.
        /// </summary>
        private void GetSigmatekSymbols()
        {
            if (_sigmatek == null)
                return;

            _sigmatek.Connect();
            // The typed text is saved so it can be reassigned after the rebuild. A TextBox raises
            // TextChanged only on an actual change, so blanking it first makes
            // tbSymbol_TextChanged look the symbol up again in the new tree.
            string old = SelectedSymbol ?? "";
            
            CreateTree();
            if (tabSearch.Selected)
                btSearch_Click(this, EventArgs.Empty);
            
            //force the update of this data
            tbSymbol.Text = "";
            tbSymbol.Text = old;
        }

        private void CreateTree()
        {
            CreateTree(treeSym, false, "");
        }

        /// <summary>
        /// Groups are added in a fixed order: objects, then embedded objects unless hidden, then
        /// global variables. _isGlobal is false for the first two and true for the last. A group
        /// with nothing left after filtering returns null and is left out.
        /// </summary>
        private void CreateTree(TreeControl tree, bool search, string find)
        {
            tree.Nodes.Clear();
            if (_sigmatek == null)
                return;

            _isGlobal = false;
           
            Node objects = CreateTreeFromList(_sigmatek.Objects, "Objects", search, find);
            if (objects != null)
                tree.Nodes.Add(objects);

            if (!_hideEmbedded)
            {
                Node embeddedObjs = CreateTreeFromList(_sigmatek.EmbeddedObjects, "Embedded objects", search, find);
                if (embeddedObjs != null)
                    tree.Nodes.Add(embeddedObjs);
            }

            _isGlobal = true;

            Node globalVars = CreateTreeFromList(_sigmatek.GlobalVariables, "Global variables", search, find);
            if (globalVars != null)
                tree.Nodes.Add(globalVars);
        }

        /// <summary>
        /// Every entry that passes Supported is sent to the array, struct or plain-node builder.
        /// Plain entries get an empty prefix, so their key is just their name. When no child
        /// survives, as with a search that matches nothing, null is returned so the empty folder is
        /// not shown.
        /// </summary>
        private Node CreateTreeFromList(List<OItemSymbol> list, string name, bool search, string find)
        {
            Node objs = new Node(name, iIMG_FOLDER);
            foreach (OItemSymbol oObj in list)
            {
                if (!Supported(oObj))
                    continue;
                Node oNode = null;
                if (oObj.IsArray)
                    oNode = CreateArray(oObj.Name, oObj, search, find);
                else if (oObj.IsStruct)
                    oNode = CreateStruct(oObj.Name, oObj, search, find);
                else
                    oNode = CreateNode("", oObj, search, find);
                if (oNode != null)
                    objs.Nodes.Add(oNode);
            }            

            if (objs.Nodes.Count <= 0)
                return null;
            return objs;
        }

        /// <summary>
        /// The struct node's Key is the dotted path passed in, and children are built under that
        /// path plus '.'. For example, struct "Motor" with child "Speed" gives the child the key
        /// "Motor.Speed". The struct itself is never matched against the search; it is dropped only
        /// when none of its children remain.
        /// </summary>
        private Node CreateStruct(string prefix, OItemSymbol item, bool search, string find)
        {
            Node stru = new Node(item.Name, _isGlobal ? iIMG_CLOSED : iIMG_VARIABLE);
            stru.Tag = item;
            stru.Key = prefix;
            prefix += '.';
            foreach (OItemSymbol struItem in item.Composite.Children)
            {
                if (!Supported(struItem))
                    continue;
                Node oNode = null;
                if (struItem.IsArray)
                    oNode = CreateArray(prefix + struItem.Name, struItem, search, find);
                else if (struItem.IsStruct)
                    oNode = CreateStruct(prefix + struItem.Name, struItem, search, find);
                else
                    oNode = CreateNode(prefix, struItem, search, find);
                if (oNode != null)
                    stru.Nodes.Add(oNode);
            }
            if (stru.Nodes.Count <= 0)
                return null;
            return stru;
        }

        /// <summary>
        /// The key is the full dotted path used by tbSymbol_TextChanged and passed to AddSymbol.
        /// For example, prefix "Motor." and name "Speed" give "Motor.Speed". In search mode an
        /// entry whose key fails the pattern is skipped by returning null.
        /// </summary>
        private Node CreateNode(string prefix, OItemSymbol item, bool search, string find)
        {
            string key = prefix.Length == 0 ? item.Name : prefix + item.Name;

            if (search && !SearchHelper.MatchString(find, key))
                return null;
            Node oNode = new Node(item.Name, _isGlobal ? iIMG_IO_BIT : iIMG_IO_BYTE);
            oNode.Tag = item;
            oNode.Key = key;
            
            return oNode;
        }

        /// <summary>
        /// In Analog mode the whole array is one selectable entry with no children. A search tests
        /// its path with the trailing dot, such as "Buf.". In other modes each supported element
        /// becomes a child keyed "Buf." plus the element name, and the array is dropped if no
        /// element survives filtering and search.
        /// </summary>
        private Node CreateArray(string prefix, OItemSymbol item, bool search, string find)
        {
            Node array = new Node(item.Name, _isGlobal ? iIMG_IO_BIT : iIMG_IO_BYTE);
            array.Tag = item;
            array.Key = prefix;
            prefix += '.';
            if (Datatype == DataTypeMode.Analog)
            {
                if (search && !SearchHelper.MatchString(find, prefix))
                    return null;
                return array;
            }
            for (int i = 0; i < item.Composite.Children.Count; ++i)
            {
                OItemSymbol arrayItem = item.Composite.Children[i];                
                if (!Supported(arrayItem))
                    continue;
                string key = prefix + arrayItem.Name;
                if (search && !SearchHelper.MatchString(find, key))
                    continue;

                Node oNode = new Node(arrayItem.Name, iIMG_IO_BIT_BASE + i);
                oNode.Tag = arrayItem;
                oNode.Key = key;
                array.Nodes.Add(oNode);

            }
            if (array.Nodes.Count <= 0)
                return null;
            return array;
        }
  
        private void btSearch_Click(object sender, EventArgs e)
        {
            using (new WaitCursor())
            {
                treeSearch.Nodes.Clear();
                // The text is upper-cased and wrapped in '*', so "speed" becomes "*SPEED*". This
                // pattern is passed to SearchHelper.MatchString for every key.
                string find = "*" + tbSearch.Text.ToUpper() + "*";
                CreateTree(treeSearch, true, find);
                treeSearch.ExpandAll();
            }
        }

        /// <summary>
        /// In multiselect mode the selection is added, the dialog stays open and selection moves to
        /// the next entry. Otherwise setting DialogResult closes the modal dialog.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            if (_multiselect)
            {
                Add(true);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Handles double-clicks on both trees. It acts only when OK is enabled, meaning
        /// SelectSymbol accepted the type, and the node under the cursor is the selected one. In
        /// multiselect mode it adds without moving the selection.
        /// </summary>
        private void OK_Click(Object sender, EventArgs e)
        {
            TreeControl tree = sender as TreeControl;
            if (this.btOK.Enabled && tree != null &&  (tree.SelectedNode != null))
            {
                //prevent from doubleclick on +
                if (tree.GetNodeAt(tree.PointToClient(Cursor.Position)) != tree.SelectedNode)
                    return;
				
                //OK
                if (_multiselect)
                {
                    Add(false);
                }
                else
                {
                    DialogResult = DialogResult.OK;
                }
            }
        }


        /// <summary>
        /// Works on whichever tab is active, in sorted selection order.
        /// </summary>
        private void Add(bool selectnext)
        {
            //use current tree
            TreeControl tree = this.tabSymbol.Selected ? this.treeSym : this.treeSearch;

            List<Node> l = tree.SortedSelectedNodes;
            foreach (Node node in l)
            {
                OItemSymbol item = node.Tag as OItemSymbol;
                string name = node.Key as string;

                // some safeties, I hope this will never happen!
                if (item == null || (item.IsStruct && !item.IsArray) || !item.Supported || name == null)
                    continue;

                // Stops at the first symbol the manager refuses, so the remaining selected nodes
                // are not added.
                if (!_manager.AddSymbol(item, name))
                {
                    //error occurred
                    break;
                }
            }

            //one node selected -> select next
            if (selectnext && l.Count == 1)
            {
                // Selection advances only when exactly one node was added. This lets the user add
                // neighbouring entries one click at a time.
                Node selnext = GetNextNode(l[0]);
                if (selnext != null)
                {
                    tree.ClearSelection();
                    tree.SelectedNode = selnext;
                }
            }
        }

        /// <summary>
        /// Walks forward through NextNode, expanding each candidate. It returns the first node that
        /// has a parent, no children and an OItemSymbol tag, or null if none follows.
        /// </summary>
        private Node GetNextNode(Node n)
        {
            for (Node next = n.NextNode; next != null; next = next.NextNode)
            {
                //hack needed for filling partial filled trees
                next.Expand();
                if (next.Parent != null && next.Nodes.Count == 0 && next.Tag is OItemSymbol)
                    return next;
            }
            return null;
        }
		
        /// <summary>
        /// In multiselect mode the form is only hidden, so the same instance and its built trees
        /// are reused the next time it is shown.
        /// </summary>
        private void Cancel_Click(Object sender, EventArgs e)
		{
            if (_multiselect)
                Hide();
            else
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Unsupported entries are removed only when the hide flag is set. Analog mode accepts
        /// everything else. Structs always pass so their members can be filtered one by one.
        /// Otherwise bool entries pass in Digital mode and only non-bool entries pass in the other
        /// non-analog mode.
        /// </summary>
        private bool Supported(OItemSymbol item)
        {
            if (!item.Supported && _hideUnsupported)
                return false;
            if (Datatype == DataTypeMode.Analog)
                return true;

            if (item.IsStruct)
                return true;
            return (Datatype == DataTypeMode.Digital) == item.IsBool;
        }

        /// <summary>
        /// Looks in the active tab's tree for the typed path, falling back to its nearest ancestor.
        /// </summary>
        private void tbSymbol_TextChanged(object sender, EventArgs e)
        {
            if (_ignoreEvents)
                return;
            string sym = tbSymbol.Text;

            _ignoreEvents = true;
            Node selNode = null;

            // Both trees are deselected, but the lookup and the final selection use only the
            // active one.
            TreeControl tree = this.tabSymbol.Selected ? this.treeSym : this.treeSearch;

            try
            {
                this.treeSym.DeselectAll();
                this.treeSearch.DeselectAll();
                //no symbol or no IoManager (Preview mode)
                if (sym.Length == 0 || _sigmatek == null)
                {
                    SelectSymbol(null, sym, false);
                    return;
                }

                // try to find the complete name in tree (ex. I.DIV.testbyte)
                Node n = tree.GetNodeFromKey(sym);
                if (n != null)
                {
                    selNode = n;
                    SelectSymbol(selNode.Tag, sym, false);
                    return;
                }

                //try to find subnodes in tree (ex. I.DIV)
                string parent = sym;
                // The text is trimmed one segment at a time. "A.B.C" tries "A.B", then "A", and
                // the loop stops when no dot is left or the only dot is at position 0. A found
                // ancestor is selected, but the full typed text is kept.
                int pos = parent.LastIndexOf('.');
                while (pos > 0)
                {
                    parent = parent.Substring(0, pos);
                    n = tree.GetNodeFromKey(parent);
                    if (n != null)
                    {
                        selNode = n;
                        SelectSymbol(selNode.Tag, sym, false);
                        return;
                    }
                    pos = parent.LastIndexOf('.');
                }
            }
            finally
            {
                // Runs on every path. A null selNode clears the tree selection, and because
                // _ignoreEvents is still true here, AfterSelect does not rewrite the text box.
                tree.SelectedNode = selNode;
                _ignoreEvents = false;
            }		
		}

        /// <summary>
        /// A node with no tag, such as a group folder, clears the current symbol but leaves the
        /// typed text. A tagged node writes its dotted key into the text box.
        /// </summary>
        private void treeControl_AfterSelect(TreeControl tc, NodeEventArgs e)
        {
            if (_ignoreEvents)
                return;
            if (e.Node == null || e.Node.Tag == null)
            {
                SelectSymbol(null, tbSymbol.Text, true);
                return;
            }
            SelectSymbol(e.Node.Tag, e.Node.Key as string, true);
        }

        /// <summary>
        /// Only nodes showing image 0 switch to image 1 on expand, so struct, variable and IO icons
        /// are not touched.
        /// </summary>
        private void tree_BeforeExpand(TreeControl tc, CancelNodeEventArgs e)
        {
            if (e.Node.ImageIndex == iIMG_FOLDER)
                e.Node.ImageIndex = e.Node.SelectedImageIndex = iIMG_SYMBOL;
        }

        private void tree_AfterCollapse(TreeControl tc, NodeEventArgs e)
        {
            if (e.Node.ImageIndex == iIMG_SYMBOL)
                e.Node.ImageIndex = e.Node.SelectedImageIndex = iIMG_FOLDER;
        }

        /// <summary>
        /// The OK button follows the type colour: it is disabled when no symbol is resolved or when
        /// GetRowColor returns red. With update set, the text box is written while events are
        /// suppressed, so the tree lookup does not run again.
        /// </summary>
        private void SelectSymbol(object symbolObj, string symbol, bool update)
        {
            OItemSymbol ois = symbolObj as OItemSymbol;
            
            _selectedSymbol = ois;
            if (_selectedSymbol == null)
            {
                tbDatatype.Text = "";
                btOK.Enabled = false;
                tbDatatype.BackColor = SystemColors.Control;
            }
            else
            {
                string dtype = ois.Type;
                tbDatatype.Text = dtype;
                Color c = GetRowColor(ois.Datatype, ois.IsBool);
                tbDatatype.BackColor = c;
                btOK.Enabled = c != Color.Red;
            }
            
            if (update)
            {
                _ignoreEvents = true;
                this.tbSymbol.Text = symbol;
                _ignoreEvents = false;
            }
        }

        /// <summary>
        /// An unknown datatype is always red. Analog mode accepts any known type. Otherwise IsBool
        /// must match Digital mode, so a non-bool symbol in Digital mode is red.
        /// </summary>
        private Color GetRowColor(DataType type, bool digital)
        {
            if (type == DataType.unknown)
                return Color.Red;
            if (_datatypeMode == DataTypeMode.Analog || digital == (_datatypeMode == DataTypeMode.Digital))
                return Color.Lime;
            return Color.Red;
        }

		/// <summary>
		/// While the search box has focus, Enter runs the search instead of confirming the dialog.
		/// </summary>
		private void HandleTbEnter(object sender, EventArgs e)
		{
			AcceptButton = btSearch;
		}

		private void HandleTbLeave(object sender, EventArgs e)
		{
			AcceptButton = btOK;
		}

        /// <summary>
        /// Only asks the manager to read the global variables again for this connection by name.
        /// The trees here are not rebuilt by this handler.
        /// </summary>
        private void btUpdateSymbols_Click(object sender, EventArgs e)
        {
            if (_sigmatek == null)
                return;
             _manager.SigReadGlobals(_sigmatek.ConnectionName);	            
        }

        /// <summary>
        /// Clears both trees but rebuilds only the active tab's one. An empty symbol tree is
        /// rebuilt again by OnVisibleChanged on the next show. The text is restored the same way as
        /// in GetSigmatekSymbols, and the new flag is saved to the profile.
        /// </summary>
        private void ckHideUnsupported_CheckedChanged(object sender, EventArgs e)
        {
            _hideUnsupported = ckHideUnsupported.Checked;

            string old = SelectedSymbol ?? "";

            treeSym.Nodes.Clear();
            treeSearch.Nodes.Clear();

            if (tabSearch.Selected)
                btSearch_Click(sender, e);
            else
                CreateTree();

            //force the update of this data
            tbSymbol.Text = "";
            tbSymbol.Text = old;

            qualelia.Utility.Profiler.WriteProfileBool("Sigmatek", "HideUnsupported", _hideUnsupported);
        }

        /// <summary>
        /// Same rebuild and persist sequence as for the unsupported flag, applied to the
        /// embedded-objects group.
        /// </summary>
        private void ckHideEmbedded_CheckedChanged(object sender, EventArgs e)
        {
            _hideEmbedded = ckHideEmbedded.Checked;

            string old = SelectedSymbol ?? "";

            treeSym.Nodes.Clear();
            treeSearch.Nodes.Clear();

            if (tabSearch.Selected)
                btSearch_Click(sender, e);
            else
                CreateTree();

            //force the update of this data
            tbSymbol.Text = "";
            tbSymbol.Text = old;

            qualelia.Utility.Profiler.WriteProfileBool("Sigmatek", "HideEmbedded", _hideEmbedded);
        }

        #region IsConnected

        /// <summary>
        /// Clears both trees after a connection state change and reloads at once only if the dialog
        /// is showing; otherwise loading waits for the next show.
        /// </summary>
        public void UpdateIsConnected()
        {
            treeSym.Nodes.Clear();
            treeSearch.Nodes.Clear();
            
            if (this.Visible)
                GetSigmatekSymbols();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated Code

        /// <summary>
        /// This method is required for Windows Form Designer support.
        /// Do not change the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigmatekSymbolBrowser));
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
		    this.ckHideEmbedded = new System.Windows.Forms.CheckBox();
		    this.tabControl1.SuspendLayout();
		    this.tabSymbol.SuspendLayout();
		    this.tabSearch.SuspendLayout();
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
		    this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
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
		    this.tabSymbol.SelectTextBackColor = System.Drawing.Color.Empty;
		    this.tabSymbol.SelectTextColor = System.Drawing.Color.Empty;
		    // 
		    // treeSym
		    // 
		    this.treeSym.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.DoubleClick;
		    resources.ApplyResources(this.treeSym, "treeSym");
		    this.treeSym.FocusNode = null;
		    this.treeSym.HotBackColor = System.Drawing.Color.Empty;
		    this.treeSym.HotForeColor = System.Drawing.Color.Empty;
		    this.treeSym.ImageList = this.imageList1;
		    this.treeSym.LabelEdit = false;
		    this.treeSym.Name = "treeSym";
		    this.treeSym.SelectedNode = null;
		    this.treeSym.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
		    this.treeSym.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Leaf;
		    this.treeSym.SelectOnGotFocus = true;
		    this.treeSym.SelectSameLevel = true;
		    this.treeSym.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.treeControl_AfterSelect);
		    this.treeSym.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.tree_BeforeExpand);
		    this.treeSym.AfterCollapse += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterCollapse);
		    this.treeSym.DoubleClick += new System.EventHandler(this.OK_Click);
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
		    this.tabSearch.Selected = false;
		    this.tabSearch.SelectTextBackColor = System.Drawing.Color.Empty;
		    this.tabSearch.SelectTextColor = System.Drawing.Color.Empty;
		    // 
		    // treeSearch
		    // 
		    resources.ApplyResources(this.treeSearch, "treeSearch");
		    this.treeSearch.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.DoubleClick;
		    this.treeSearch.FocusNode = null;
		    this.treeSearch.HotBackColor = System.Drawing.Color.Empty;
		    this.treeSearch.HotForeColor = System.Drawing.Color.Empty;
		    this.treeSearch.ImageList = this.imageList1;
		    this.treeSearch.LabelEdit = false;
		    this.treeSearch.Name = "treeSearch";
		    this.treeSearch.SelectedNode = null;
		    this.treeSearch.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
		    this.treeSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Leaf;
		    this.treeSearch.SelectOnGotFocus = true;
		    this.treeSearch.SelectSameLevel = true;
		    this.treeSearch.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.treeControl_AfterSelect);
		    this.treeSearch.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.tree_BeforeExpand);
		    this.treeSearch.AfterCollapse += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterCollapse);
		    this.treeSearch.DoubleClick += new System.EventHandler(this.OK_Click);
		    // 
		    // btSearch
		    // 
		    resources.ApplyResources(this.btSearch, "btSearch");
		    this.btSearch.Name = "btSearch";
		    this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
		    // 
		    // tbSearch
		    // 
		    resources.ApplyResources(this.tbSearch, "tbSearch");
		    this.tbSearch.AcceptsReturn = true;
		    this.tbSearch.Name = "tbSearch";
		    this.tbSearch.Enter += new System.EventHandler(this.HandleTbEnter);
		    this.tbSearch.Leave += new System.EventHandler(this.HandleTbLeave);
		    // 
		    // btCancel
		    // 
		    resources.ApplyResources(this.btCancel, "btCancel");
		    this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    this.btCancel.Name = "btCancel";
		    this.btCancel.Click += new System.EventHandler(this.Cancel_Click);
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
		    // ckHideEmbedded
		    // 
		    resources.ApplyResources(this.ckHideEmbedded, "ckHideEmbedded");
		    this.ckHideEmbedded.Checked = true;
		    this.ckHideEmbedded.CheckState = System.Windows.Forms.CheckState.Checked;
		    this.ckHideEmbedded.Name = "ckHideEmbedded";
		    this.ckHideEmbedded.UseVisualStyleBackColor = true;
		    this.ckHideEmbedded.CheckedChanged += new System.EventHandler(this.ckHideEmbedded_CheckedChanged);
		    // 
		    // SigmatekSymbolBrowser
		    // 
		    this.AcceptButton = this.btOK;
		    resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.CancelButton = this.btCancel;
		    this.Controls.Add(this.ckHideEmbedded);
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
		    this.Name = "SigmatekSymbolBrowser";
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
