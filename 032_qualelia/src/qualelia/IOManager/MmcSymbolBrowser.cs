/*
 * Runs a dialog for picking a symbol, or adding several, from the symbol tables of the VEs in the
 * owner's configuration. Each symbol table comes from MmcSymbolCache. In the Symbol tab a VE
 * node's symbols are loaded only when the node is first expanded, while the Search tab builds a
 * filtered tree that is filled all at once. The symbol text box, the two trees, the VE list and
 * the index spinner each update the others, so the flags updatingSymbol, updatingVeList and
 * updatingIndex mark changes made by code, and the matching handlers return early while a flag is
 * set. OnSymbolChanged walks the typed path down the active tree, and ShowSymbol fills the detail
 * labels. In add mode OnOk passes each selected symbol to the owner; otherwise the dialog closes
 * with OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Utility;
using System;
using System.ComponentModel;
using System.Drawing;
using cytaRio.Shared.Gui.Controls;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using SymbolImages = qualelia.Controls.MmcSymbolImages;

namespace qualelia.iomanager
{
    internal class MmcSymbolBrowser : Form
    {
        /// <summary>
        /// Supplies the configuration whose VEs are listed and, in add mode, receives each symbol
        /// through AddSymbol.
        /// </summary>
        readonly IMmcSymbolBrowser owner;
        bool addMode;
        /// <summary>
        /// Set while code writes tbSymbol or selects tree nodes, so OnSymbolChanged and
        /// OnTreeAfterSelect do not react to their own changes.
        /// </summary>
        bool updatingSymbol;
        CMmcsym selectedSymbol;
        /// <summary>
        /// Set while UpdateVeNames rebuilds veList, so OnVeSelectionChanged ignores the Clear/Add
        /// churn.
        /// </summary>
        bool updatingVeList;
        /// <summary>
        /// Set while ShowSymbol sets the spinner range and value, so OnIndexChanged does not write
        /// that value back into the symbol.
        /// </summary>
        bool updatingIndex;
        /// <summary>
        /// Sentinel tag for the placeholder child that makes an unloaded VE node expandable;
        /// OnTreeBeforeExpand compares against this exact reference.
        /// </summary>
        readonly object dummyTag = new object();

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
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown spIndex;
        private System.Windows.Forms.Label lbType;
        private System.Windows.Forms.Label lbAddress;
        private System.Windows.Forms.Label lbSize;
        private System.Windows.Forms.ListBox veList;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox ckShowEndMod;
        private System.Windows.Forms.CheckBox ckAddFullArray;

        public MmcSymbolBrowser( IMmcSymbolBrowser owner )
		{
            InitializeComponent();

            this.owner = owner;

            treeSym.ImageList = SymbolImages.Images;
            treeSearch.ImageList = SymbolImages.Images;
			tabControl1.ImageList = SymbolImages.Images;
            TabControlStyle.Style( tabControl1 );
            tabControl1.IDE2005PixelBorder = true;

            tabSymbol.ImageIndex = 6;
            tabSearch.ImageIndex = 5;
            tabSymbol.Selected = true;

            // The check boxes are restored from the "MMC" profile section that OnOk writes back.
            ckAddFullArray.Checked = Profiler.ReadProfileBool( "MMC",
                                                       "AddFullArray",
                                                       false );
            ckShowEndMod.Checked = Profiler.ReadProfileBool( "MMC",
                                                       "ShowEndModules",
                                                       false );
            // Subscribed only after Checked is restored, so loading the saved value does not
            // rebuild the tree while the dialog is still empty.
            ckShowEndMod.CheckedChanged += OnShowEndModulesChanged;
		}

        /// <summary>
        /// Switches between picking one symbol (OK/Cancel, single selection, dialog result) and
        /// adding many (Add/Close, multiple selection, OnOk calls owner.AddSymbol and the form
        /// stays open).
        /// </summary>
        public bool AddMode
        {
            get => addMode;
            set
            {
                addMode = value;

                if (!addMode)
                {
                    btOK.Text = "OK";
                    btCancel.Text = LocalText.Get( "Cancel" );
                    treeSym.SelectMode = SelectMode.Single;
                    treeSearch.SelectMode = SelectMode.Single;
                }
                else
                {
                    btOK.Text = LocalText.Get( "Add" );
                    btCancel.Text = LocalText.Get( "Close" );
                    treeSym.SelectMode = SelectMode.Multiple;
                    treeSearch.SelectMode = SelectMode.Multiple;
                }
            }
        }

        public string SymbolName
        {
            get => tbSymbol.Text;
            set
            {
                // The VE part of the path is upper-cased before it is compared with CMmcVe.Name.
                var veName = MmcSymbolPath.GetVeName( value ).ToUpper();
                // make sure veList is asked for items
                if (veList.Items.Count == 0)
                {
                    // The list is filled first, because on a fresh dialog it is empty and no VE
                    // could be selected.
                    UpdateVeNames();
                }

                // select Mmc
                foreach (CMmcVe vel in veList.Items)
                {
                    if (vel.Name == veName)
                    {
                        // Adds to the current selection rather than replacing it, and stops at the
                        // first VE whose name matches.
                        veList.SelectedItems.Add( vel );
                        break;
                    }
                }

                tabSymbol.Selected = true;

                // Assigning the text raises TextChanged, so OnSymbolChanged then walks this path
                // in the Symbol tree.
                tbSymbol.Text = value;
            }
        }

        public CMmcsym SelectedSymbol => selectedSymbol;


        /// <summary>
        /// On each show the tree is built the first time, and veList is refreshed whenever the
        /// configuration's VE list has changed since the last fill.
        /// </summary>
        protected override void OnVisibleChanged( EventArgs e )
        {
            base.OnVisibleChanged( e );

            if (Visible)
            {
                // if there is no root yet
                if (treeSym.Nodes.Count == 0)
                {
                    Reload();
                }

                // check if the item selected is not up to date
                bool notequal = false;
                var list = owner.GetConfiguration().VEs;

                // The lists count as equal only when each position holds the same object reference
                // in the same order; a renamed copy, or a reordered list, triggers UpdateVeNames.
                if (list.Count != veList.Items.Count)
                {
                    notequal = true;
                }
                else
                {
                    for (int a = 0; a < list.Count; a++)
                    {
                        if (veList.Items[a] != (object)list[a])
                        {
                            notequal = true;
                            break;
                        }
                    }
                }

                if (notequal)
                {
                    UpdateVeNames();
                }
            }
        }

        /// <summary>
        /// Rebuilds everything from a reset symbol cache and then selects the same path again.
        /// </summary>
        void Reload()
        {
            MmcSymbolCache.Instance.Reset( false );
            // The current path is saved first, because UpdateVeNames can change the text through
            // the selection handlers.
            string symbol = SymbolName;
            UpdateVeNames();
            UpdateTree();
            // Clearing the text before reassigning it forces TextChanged even when the value is
            // unchanged, so the path is walked again in the newly built tree.
            tbSymbol.Text = "";
            tbSymbol.Text = symbol;
        }

        void UpdateTree()
        {
            FillTree( treeSym, false, "" );
        }

        /// <summary>
        /// Rebuilds a tree with one node per selected VE, sorted by name. A VE node is kept only
        /// when it has children: in browse mode it always has the placeholder, while in search mode
        /// it needs at least one match.
        /// </summary>
        void FillTree(TreeControl tree, bool search, string text)
        {
            tree.Nodes.Clear();

            foreach (var vel in GetSelectedVes())
            {
                var veNode = CreateVeNode( vel, search, text );
                if (veNode.Nodes.Count > 0)
                {
                    tree.Nodes.Add( veNode );
                }
            }

            // Small search results (under 30 nodes at all depths) are expanded fully; otherwise
            // only tree.Expand is called.
            if (search && CountNodes(tree.Nodes) < 30)
            {
                tree.ExpandAll();
            }
            else
            {
                tree.Expand();
            }
        }

        /// <summary>
        /// Counts nodes recursively at all depths; for example, two VE nodes holding three and four
        /// symbols give 2 + 3 + 4 = 9.
        /// </summary>
        int CountNodes(NodeCollection a)
        {
            int count = a.Count;

            foreach (Node node in a)
            {
                if (node.Nodes.Count > 0)
                {
                    count += CountNodes( node.Nodes );
                }
            }

            return count;
        }

        /// <summary>
        /// Lazy loading for the Symbol tree: the first expand replaces the placeholder with the
        /// VE's real symbols. Only treeSym has this handler, because search trees are filled
        /// eagerly.
        /// </summary>
        void OnTreeBeforeExpand(TreeControl control, CancelNodeEventArgs e)
        {
            // check if node has 1 child and has the special tag
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == dummyTag)
            {
                var parent = e.Node;
                // The placeholder is removed before filling, so if FillVeNode finds no table the
                // node is simply left empty and is not filled again.
                parent.Nodes.Clear();

                using (new WaitCursor())
                {
                    if (parent.Tag is CMmcVe)
                    {
                        FillVeNode( parent, false, "" );
                    }
                }
            }
        }

        /// <summary>
        /// Builds the top-level node for a VE, tagged with the CMmcVe itself; GetRootText later
        /// reads its text as the VE name.
        /// </summary>
        Node CreateVeNode(CMmcVe vel, bool search, string text)
        {
            var veNode = new Node( vel.Name, 1 );

            veNode.Tag = vel;

            if (search)
            {
                FillVeNode( veNode, search, text );
            }
            else
            {
                // to make it expandible add a node which is removed by the expand event
                var tn = new Node( "dummy" );
                tn.Tag = dummyTag;
                veNode.Nodes.Add( tn );
            }

            return veNode;
        }

        /// <summary>
        /// Adds one node per symbol in the VE's cached table, first calling LazyUpdate on the
        /// table. End modules are skipped unless ckShowEndMod is checked.
        /// </summary>
        void FillVeNode(Node node, bool search, string text)
        {
            var vel = (CMmcVe)node.Tag;

            var table = MmcSymbolCache.Instance.GetTable( vel.Name );

            // With no table the node gets no children, and in search mode FillTree then leaves the
            // VE out.
            if (table == null)
                return;

            table.LazyUpdate();

            bool hideEndmodules = !ckShowEndMod.Checked;
            node.Nodes.Clear();

            foreach (CMmcsym symbol in table.Items)
            {
                if (hideEndmodules && IsEndModule( symbol, table ))
                    continue;
                AddSymbolNode( node, vel.Name, symbol, search, text );
            }
        }

        /// <summary>
        /// A symbol counts as an end module only when its name is "MEND" followed by text and the
        /// same table holds "M" plus that text. For example, "MENDABC" is hidden when "MABC"
        /// exists, while "MEND" alone never is.
        /// </summary>
        bool IsEndModule(CMmcsym symbol, CMmcsymTable table)
        {
            var name = symbol.Name;

            if (!name.StartsWith( "MEND" ))
            {
                return false;
            }

            name = name.Remove( 0, 4 ); // remove MEND

            if (name.Length == 0)
            {
                return false;
            }

            return table.FindSymbol( "M" + name ) != null;
        }

        /// <summary>
        /// Adds a symbol node and, for a symbol that has Items, recursively adds its members. In
        /// search mode a leaf is added only when its VE-qualified full name matches the pattern,
        /// and a group only when some descendant survived.
        /// </summary>
        void AddSymbolNode(Node node, string vename, CMmcsym symbol, bool search, string text)
        {
            // Image index 2 is used for symbols that have Items; leaves get 3, or 4 when VarTypeId
            // is 0.
            int mode = 2; // index
            string nameString;

            if (symbol.Items == null)
            {
                if (search)
                {
                    string compare = MmcSymbolPath.Combine( vename,
                                                          symbol.GetFullSymbolName() );

                    if (!SearchHelper.MatchString( text, compare ))
                    {
                        return;
                    }
                }

                mode = symbol.VarTypeId == 0 ? 4 : 3;
            }

            nameString = symbol.Name;

            if (symbol.Count > 1)
            {
                // Arrays show their element count, e.g. a symbol "TBL" with Count 8 appears as
                // "TBL[8]".
                nameString += "[" + symbol.Count + "]";
            }

            var symbolNode = new Node( nameString, mode );
            symbolNode.Tag = symbol;

            if (symbol.Items != null)
            {
                foreach (CMmcsym cmsym in symbol.Items)
                {
                    AddSymbolNode( symbolNode, vename, cmsym, search, text );
                }

                if (search == false || symbolNode.Nodes.Count > 0)
                {
                    node.Nodes.Add( symbolNode );
                }
            }
            else
            {
                node.Nodes.Add( symbolNode );
            }
        }

        /// <summary>
        /// Climbs to the top-level node, whose text is the VE name, so the VE-qualified path can be
        /// built from any depth.
        /// </summary>
        static string GetRootText(Node node)
        {
            while (node.Parent != null)
            {
                node = node.Parent;
            }

            return node.Text;
        }

        /// <summary>
        /// The check box states are saved in both modes, before anything else happens.
        /// </summary>
        void OnOk(object obj, EventArgs evt)
        {
            Profiler.WriteProfileBool( "MMC",
                                        "AddFullArray",
                                        ckAddFullArray.Checked );
            Profiler.WriteProfileBool( "MMC",
                                        "ShowEndModules",
                                        ckShowEndMod.Checked );
            if (addMode)
            {
                // Uses the selection of whichever tab is active; VE nodes are skipped below
                // because their tag is not a CMmcsym.
                var nodes = ( tabSymbol.Selected ? treeSym : treeSearch ).SortedSelectedNodes;

                bool AddFullArray = ckAddFullArray.Checked;
                foreach (var node in nodes)
                {
                    var symbol = node.Tag as CMmcsym;
                    if (symbol == null)
                        continue;

                    string first = GetRootText( node );

                    int oldIndex = symbol.Index;

                    // With ckAddFullArray checked, every element 0..Count-1 is added, e.g. five
                    // calls for Count 5. Otherwise the loop runs once, with index 0.
                    int max = AddFullArray ? symbol.Count : 1;
                    for (int index = 0; index < max; index++)
                    {
                        // Each call passes the same symbol object with its Index set to the
                        // element being added, so GetFullSymbolName gives that element's name.
                        symbol.Index = index;
                        if (!owner.AddSymbol( symbol,
                                       MmcSymbolPath.Combine( first,
                                                           symbol.GetFullSymbolName() ) ))
                        {
                            // When the owner refuses a symbol, the rest of the selection is
                            // dropped, and the symbol's Index is first restored to what the user
                            // had chosen.
                            symbol.Index = oldIndex;
                            return;
                        }
                    }
                    symbol.Index = oldIndex;
                }
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// In add mode the form is only hidden, so it can be shown again with its trees and
        /// selection intact.
        /// </summary>
        void OnCancel(object obj, EventArgs evt)
        {
            if (addMode)
            {
                Hide();
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Selects the node that matches the typed path in the active tree: first the VE part, then
        /// each dot-separated name beneath it. Expanding each step loads lazy VE nodes on the way
        /// down.
        /// </summary>
        void OnSymbolChanged(object obj, EventArgs evt)
        {
            if (updatingSymbol)
            {
                return;
            }

            string text = tbSymbol.Text;
            updatingSymbol = true;

            // clear selection
            // this makes sure "SortedSelectedNodes" only returns 1 node
            treeSym.DeselectAll();
            treeSearch.DeselectAll();

            Node workNode = null;

            TreeControl tree = tabSymbol.Selected ? treeSym : treeSearch;

            try
            {
                if (text.Length == 0)
                {
                    // An empty path clears the details; the text is not rewritten because it came
                    // from the user.
                    ShowSymbol( null, text, false );
                    return;
                }

                // get the VE and remove part from text
                string vename = null;
                MmcSymbolPath.Split( ref text, ref vename );

                if (vename.Length == 0)
                {
                    ShowSymbol( null, text, false );
                    return;
                }

                // find the ve node
                workNode = FindNode( tree.Nodes, vename );

                if (workNode == null)
                {
                    ShowSymbol( null, text, false );
                    return;
                }

                // always expand first node (the Virtual Environment node)
                workNode.Expand();

                // now we can split up all names separated by "." char
                string[] names = text.Split( '.' );

                for (int a = 0; a < names.Length; a++)
                {
                    Node node = FindNode( workNode.Nodes, names[a] );

                    if (node == null)
                    {
                        // An unknown name ends the walk, and the finally block then selects the
                        // deepest node that did match.
                        return;
                    }

                    workNode = node;
                    workNode.Expand();
                }
            }
            finally
            {
                // Runs on every exit path. Setting SelectedNode raises AfterSelect, which returns
                // early because updatingSymbol is still true, so the user's text is kept.
                tree.SelectedNode = workNode;

                if (workNode != null)
                {
                    if (workNode.Tag is CMmcsym)
                    {
                        ShowSymbol( (CMmcsym)workNode.Tag, "", false );
                    }
                    else
                    {
                        ShowSymbol( null, "", false );
                    }
                }

                updatingSymbol = false;
            }
        }

        /// <summary>
        /// Finds a child by its name, upper-cased. A trailing "[n]" matches the node by symbol name
        /// and, as a side effect, sets that symbol's Index to n; for example "tbl[3]" finds the
        /// node for "TBL" and sets Index 3. Without brackets the node text must equal the name
        /// exactly, so array nodes shown as "TBL[8]" need the bracket form.
        /// </summary>
        Node FindNode(NodeCollection a, string b)
        {
            string text = b.ToUpper();
            int type = -1;

            // get the [x]
            int loc = b.IndexOf( '[' );

            // A '[' in the first position is not treated as an index. "tbl[" with nothing after it
            // gives index 0, and a number that fails to parse also leaves 0, because TryParse
            // writes 0 on failure.
            if (loc > 0)
            {
                text = b.Substring( 0, loc ).ToUpper();
                type = 0;

                if (loc < b.Length - 2)
                {
                    int.TryParse( b.Substring( loc + 1, b.Length - loc - 2 ),
                                  out type );
                }
            }

            if (type != -1)
            {
                foreach (Node node in a)
                {
                    if (node.Text.StartsWith( text ))
                    {
                        var symbol = node.Tag as CMmcsym;
                        if (symbol != null && symbol.Name == text)
                        {
                            symbol.Index = type;
                            return node;
                        }
                    }
                }
            }
            else
            {
                foreach (Node node in a)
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
        /// Rebuilds the search tree from a pattern: the upper-cased input wrapped in '*', with each
        /// bracketed index replaced by "[*]". For example, "abc[2].x" becomes "*ABC[*].X*", so any
        /// element of an array matches.
        /// </summary>
        void OnSearch(object obj, EventArgs evt)
        {
            using (new WaitCursor())
            {
                treeSearch.Nodes.Clear();

                string search = "*" + tbSearch.Text.ToUpper() + "*";
                string[] texts = search.Split( '[' );
                search = texts[0];

                for (int a = 1; a < texts.Length; a++)
                {
                    int index = texts[a].IndexOf( ']' );

                    if (index > 0)
                    {
                        search += "[*]";
                        search += texts[a].Substring( index + 1 );
                    }
                    else
                    {
                        search += texts[a];
                    }
                }

                FillTree( treeSearch, true, search );
            }
        }

        /// <summary>
        /// Double-click acts as OK only when OK is enabled and the point under the cursor is the
        /// selected node, so double-clicks on another spot of the tree do nothing.
        /// </summary>
        void OnTreeDoubleClick(object obj, EventArgs evt)
        {
            var tree = obj as TreeControl;

            if (btOK.Enabled && tree != null
                && tree.SelectedNode != null)
            {
                if (tree.GetNodeAt( tree.PointToClient( Cursor.Position ) )
                     != tree.SelectedNode)
                {
                    return;
                }

                OnOk( obj, evt );
            }
        }

        /// <summary>
        /// When the user clicks a node, the details are updated and the textbox is filled with the
        /// node's VE-qualified path. Nodes tagged with a CMmcVe or with the placeholder are neither
        /// null nor symbols, so they change nothing.
        /// </summary>
        void OnTreeAfterSelect(TreeControl control, NodeEventArgs e)
        {
            if (updatingSymbol)
            {
                return;
            }

            // check if the tag is a CMmcsym
            // this means it is a Mmcsym variable tag and we can show it in the property
            // grid
            if (e.Node == null || e.Node.Tag == null)
            {
                // The existing text is written back unchanged; only the details are cleared.
                ShowSymbol( null, tbSymbol.Text, true );
            }
            else
            {
                var symbol = e.Node.Tag as CMmcsym;
                if (symbol != null)
                {
                    // also set the text in the Symbol Name
                    string vename = MmcSymbolPath.Combine( GetRootText( e.Node ),
                                                         symbol.GetFullSymbolName() );
                    ShowSymbol( symbol, vename, true );
                }
            }
        }

        /// <summary>
        /// Fills the detail labels and spinner for a symbol and enables OK only for selectable
        /// types. With setText it also writes text into the textbox without triggering
        /// OnSymbolChanged.
        /// </summary>
        void ShowSymbol(CMmcsym symbol, string text, bool setText)
        {
            selectedSymbol = symbol;

            if (selectedSymbol == null)
            {
                lbType.Text = "";
                lbAddress.Text = "";
                lbSize.Text = "";
                spIndex.Enabled = false;
                btOK.Enabled = false;
            }
            else
            {
                lbType.Text = GetTypeText( symbol );

                int address = symbol.GetAddress();
                // Shows the 32-bit address as two hexadecimal 16-bit halves, e.g. 0x12345678
                // becomes "1234:5678".
                lbAddress.Text = ( ( ( address >> 16 ) & 0xFFFF ).ToString( "X4" ) + ":"
                                    + ( address & 0xFFFF ).ToString( "X4" ) );

                lbSize.Text = symbol.Size.ToString();

                updatingIndex = true;

                // Maximum is set before Value because a NumericUpDown rejects a value outside its
                // range. For Count 1 the range is 0..0 and the spinner is disabled.
                spIndex.Maximum = symbol.Count - 1;
                spIndex.Value = symbol.Index;
                spIndex.Enabled = symbol.Count > 1;

                updatingIndex = false;

                // OK stays disabled for symbols whose VarTypeId is 0 or 7.
                btOK.Enabled = symbol.VarTypeId != 0
                                && symbol.VarTypeId != 7;
            }

            if (setText)
            {
                updatingSymbol = true;
                tbSymbol.Text = text;
                updatingSymbol = false;
            }
        }

        /// <summary>
        /// Looks up the type name by VarTypeId and appends the count for arrays, e.g. a type name
        /// with Count 4 gets "[4]" added.
        /// </summary>
        string GetTypeText(CMmcsym csym)
        {
            string suffix = MmcVarTypes.Types[csym.VarTypeId].Name;

            if (csym.Count > 1)
                suffix = suffix + "[" + csym.Count + "]";

            return suffix;
        }

        /// <summary>
        /// While the search box has focus, Enter runs the search instead of OK.
        /// </summary>
        void OnSearchEnter(object obj, EventArgs evt)
        {
            AcceptButton = btSearch;
        }

        void OnSearchLeave(object obj, EventArgs evt)
        {
            AcceptButton = btOK;
        }

        /// <summary>
        /// The path is applied again to the newly active tree, so its selection and details follow
        /// the tab.
        /// </summary>
        void OnTabSelectionChanged(TabControl tabControl, TabPage oldPage, TabPage newPage)
        {
            OnSymbolChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// Refills veList from the configuration while keeping the VEs that were already selected,
        /// or selecting the first VE when none was. The list is then handed to the symbol cache.
        /// </summary>
        void UpdateVeNames()
        {
            // The old selection is read before Items.Clear, which would discard it.
            var selected = GetSelectedVes();

            updatingVeList = true;

            veList.BeginUpdate();
            veList.Items.Clear();
            veList.DisplayMember = "Name";

            var list = owner.GetConfiguration().VEs;

            foreach (var vel in list)
            {
                int index = veList.Items.Add(vel);

                if (selected.Contains( vel ))
                {
                    veList.SelectedIndices.Add( index );
                }
            }

            // default select first
            if (selected.Count == 0 && veList.Items.Count > 0)
            {
                veList.SelectedIndex = 0;
            }

            veList.EndUpdate();

            updatingVeList = false;

            MmcSymbolCache.Instance.SetVes( list );
        }

        List<CMmcVe> GetSelectedVes()
        {
            List<CMmcVe> ves = new List<CMmcVe>();

            foreach (CMmcVe vel in veList.SelectedItems)
            {
                ves.Add( vel );
            }

            // Sorting by name makes tree order independent of the order in which VEs were
            // selected.
            ves.Sort( (a,b) => a.Name.CompareTo( b.Name ) );

            return ves;
        }

        /// <summary>
        /// Brings the Symbol tree in line with the selected VEs and drops stale search results.
        /// When exactly one VE is selected, the VE prefix in the path is replaced, e.g. "OLD\X.Y"
        /// becomes "NEW\X.Y" after selecting "NEW".
        /// </summary>
        void OnVeSelectionChanged(object obj, EventArgs evt)
        {
            if (updatingVeList)
            {
                return;
            }

            string text = tbSymbol.Text;

            var ves = GetSelectedVes();

            // update the tree
            UpdateTreeVes( treeSym, ves );
            treeSearch.Nodes.Clear();

            // change in symbol list because the one selected changed
            // so also change symbol textbox
            if (ves.Count == 1)
            {
                string oldVEName = MmcSymbolPath.GetVeName( text );

                if (!string.IsNullOrEmpty( oldVEName ))
                {
                    text = text.Replace( oldVEName + "\\", ves[0].Name + "\\" );
                }
            }

            // acutally this code is useless because changing the text will
            // call this onsymbolchanged anyway so the code there will be called
            // this code is needed if we just added a new VE and the selection
            // remains the same so the symbol textbox won't change
            // and the symbol edits must be updated
            if (tbSymbol.Text == text)
            {
                OnSymbolChanged( tbSymbol, EventArgs.Empty );
            }
            else
            {
                tbSymbol.Text = text;
            }
        }

        /// <summary>
        /// Updates the top-level nodes to match the given VEs in place, so nodes that are already
        /// loaded and expanded are kept. A node whose tag is the same VE is reused; otherwise a
        /// node whose VE has the same ProgramName is reused and takes the new tag and name;
        /// otherwise a new lazy node is created.
        /// </summary>
        void UpdateTreeVes(TreeControl tree, List<CMmcVe> ves)
        {
            var oldnodes = new List<Node>();

            foreach (Node node in tree.Nodes)
            {
                oldnodes.Add( node );
            }

            // insert nodes and change order
            for (int index = 0; index < ves.Count; index++)
            {
                var ve = ves[index];

                Node n = null;

                // Only the old nodes from the current position onward are searched.
                for (int a = index; a < oldnodes.Count; a++)
                {
                    if (oldnodes[a].Tag == ve)
                    {
                        n = oldnodes[a];
                        break;
                    }
                }

                // check if node for ve was found
                if (n == null)
                {
                    // check if node for a VE with the same program name was found
                    for (int a = index; a < oldnodes.Count; a++)
                    {
                        if (((CMmcVe)oldnodes[a].Tag).ProgramName
                             == ve.ProgramName)
                        {
                            n = oldnodes[a];
                            break;
                        }
                    }

                    if (n != null)
                    {
                        // just use the variables from the new node
                        n.Tag = ve;
                        n.Text = ve.Name;
                    }
                    else
                    {
                        n = CreateVeNode( ve, false, "" );
                    }
                }

                // extra checks because insert on same place will throw exception
                if (n.Index != index)
                {
                    if (tree.Nodes.Contains( n ))
                    {
                        tree.Nodes.Remove( n );
                    }

                    tree.Nodes.Insert( index, n );
                }
            }

            // remove extra nodes at the end
            for (int a = tree.Nodes.Count - 1; a >= ves.Count; a--)
            {
                tree.Nodes.RemoveAt( a );
            }
        }

        /// <summary>
        /// The spinner changes which array element the selected symbol refers to, and the path in
        /// the textbox is rebuilt with that element.
        /// </summary>
        void OnIndexChanged(object obj, EventArgs evt)
        {
            if (updatingIndex)
            {
                return;
            }

            // Without a selected symbol node there is nothing to update.
            var node = ( tabSymbol.Selected ? treeSym : treeSearch ).SelectedNode;

            if (node == null || !( node.Tag is CMmcsym ))
            {
                return;
            }

            var symbol = (CMmcsym)node.Tag;
            symbol.Index = Convert.ToInt32( spIndex.Value );

            string name = MmcSymbolPath.Combine( GetRootText( node ),
                                               symbol.GetFullSymbolName() );

            ShowSymbol( symbol, name, true );
        }

        /// <summary>
        /// Rebuilding the Symbol tree returns it to collapsed lazy nodes, and the Search tab reruns
        /// the search; the path is then walked again so the selection comes back.
        /// </summary>
        void OnShowEndModulesChanged(object sender, EventArgs evt)
        {
            if (tabSymbol.Selected)
            {
                FillTree( treeSym, false, "" );
            }
            else
            {
                OnSearch( btSearch, evt );
            }
            // clicking on this button should change the result
            OnSymbolChanged( sender, evt );
        }

        /// <summary>
        /// The designer container owns components such as imageList2, which are released here.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer-built layout. It also wires TextChanged to OnSymbolChanged, the tree events
        /// (BeforeExpand only on treeSym) and veList's multi-extended selection to
        /// OnVeSelectionChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( MmcSymbolBrowser ) );
            this.tbSymbol = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.imageList2 = new System.Windows.Forms.ImageList( this.components );
            this.tabSymbol = new Crownwood.DotNetMagic.Controls.TabPage();
            this.treeSym = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
            this.treeSearch = new Crownwood.DotNetMagic.Controls.TreeControl();
            this.btSearch = new System.Windows.Forms.Button();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.spIndex = new System.Windows.Forms.NumericUpDown();
            this.lbType = new System.Windows.Forms.Label();
            this.lbAddress = new System.Windows.Forms.Label();
            this.lbSize = new System.Windows.Forms.Label();
            this.veList = new System.Windows.Forms.ListBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ckShowEndMod = new System.Windows.Forms.CheckBox();
            this.ckAddFullArray = new System.Windows.Forms.CheckBox();
            this.tabSymbol.SuspendLayout();
            this.tabSearch.SuspendLayout();
            this.tabControl1.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.spIndex ) ).BeginInit();
            this.SuspendLayout();
            // 
            // tbSymbol
            // 
            resources.ApplyResources( this.tbSymbol, "tbSymbol" );
            this.tbSymbol.Name = "tbSymbol";
            this.tbSymbol.TextChanged += new System.EventHandler( this.OnSymbolChanged );
            // 
            // label2
            // 
            resources.ApplyResources( this.label2, "label2" );
            this.label2.Name = "label2";
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources( this.imageList2, "imageList2" );
            this.imageList2.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // tabSymbol
            // 
            this.tabSymbol.Controls.Add( this.treeSym );
            this.tabSymbol.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabSymbol.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabSymbol.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources( this.tabSymbol, "tabSymbol" );
            this.tabSymbol.Name = "tabSymbol";
            this.tabSymbol.SelectBackColor = System.Drawing.Color.Empty;
            this.tabSymbol.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabSymbol.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // treeSym
            // 
            this.treeSym.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
            resources.ApplyResources( this.treeSym, "treeSym" );
            this.treeSym.FocusNode = null;
            this.treeSym.HotBackColor = System.Drawing.Color.Empty;
            this.treeSym.HotForeColor = System.Drawing.Color.Empty;
            this.treeSym.LabelEdit = false;
            this.treeSym.Name = "treeSym";
            this.treeSym.SelectedNode = null;
            this.treeSym.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.treeSym.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.treeSym.SelectSameLevel = true;
            this.treeSym.DoubleClick += new System.EventHandler( this.OnTreeDoubleClick );
            this.treeSym.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler( this.OnTreeBeforeExpand );
            this.treeSym.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler( this.OnTreeAfterSelect );
            // 
            // tabSearch
            // 
            this.tabSearch.Controls.Add( this.treeSearch );
            this.tabSearch.Controls.Add( this.btSearch );
            this.tabSearch.Controls.Add( this.tbSearch );
            this.tabSearch.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabSearch.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabSearch.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources( this.tabSearch, "tabSearch" );
            this.tabSearch.Name = "tabSearch";
            this.tabSearch.SelectBackColor = System.Drawing.Color.Empty;
            this.tabSearch.Selected = false;
            this.tabSearch.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabSearch.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // treeSearch
            // 
            resources.ApplyResources( this.treeSearch, "treeSearch" );
            this.treeSearch.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Expand;
            this.treeSearch.FocusNode = null;
            this.treeSearch.HotBackColor = System.Drawing.Color.Empty;
            this.treeSearch.HotForeColor = System.Drawing.Color.Empty;
            this.treeSearch.LabelEdit = false;
            this.treeSearch.Name = "treeSearch";
            this.treeSearch.SelectedNode = null;
            this.treeSearch.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
            this.treeSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
            this.treeSearch.SelectSameLevel = true;
            this.treeSearch.DoubleClick += new System.EventHandler( this.OnTreeDoubleClick );
            this.treeSearch.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler( this.OnTreeAfterSelect );
            // 
            // btSearch
            // 
            resources.ApplyResources( this.btSearch, "btSearch" );
            this.btSearch.Name = "btSearch";
            this.btSearch.Click += new System.EventHandler( this.OnSearch );
            // 
            // tbSearch
            // 
            this.tbSearch.AcceptsReturn = true;
            resources.ApplyResources( this.tbSearch, "tbSearch" );
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Leave += new System.EventHandler( this.OnSearchLeave );
            this.tbSearch.Enter += new System.EventHandler( this.OnSearchEnter );
            // 
            // btCancel
            // 
            resources.ApplyResources( this.btCancel, "btCancel" );
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.Click += new System.EventHandler( this.OnCancel );
            // 
            // btOK
            // 
            resources.ApplyResources( this.btOK, "btOK" );
            this.btOK.Name = "btOK";
            this.btOK.Click += new System.EventHandler( this.OnOk );
            // 
            // tabControl1
            // 
            resources.ApplyResources( this.tabControl1, "tabControl1" );
            this.tabControl1.BoldSelectedPage = true;
            this.tabControl1.IDEPixelBorder = true;
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.PositionTop = true;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Office2003;
            this.tabControl1.TabPages.AddRange( new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabSymbol,
            this.tabSearch} );
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler( this.OnTabSelectionChanged );
            // 
            // label1
            // 
            resources.ApplyResources( this.label1, "label1" );
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources( this.label3, "label3" );
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources( this.label4, "label4" );
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources( this.label5, "label5" );
            this.label5.Name = "label5";
            // 
            // spIndex
            // 
            resources.ApplyResources( this.spIndex, "spIndex" );
            this.spIndex.Name = "spIndex";
            this.spIndex.ValueChanged += new System.EventHandler( this.OnIndexChanged );
            // 
            // lbType
            // 
            resources.ApplyResources( this.lbType, "lbType" );
            this.lbType.Name = "lbType";
            // 
            // lbAddress
            // 
            resources.ApplyResources( this.lbAddress, "lbAddress" );
            this.lbAddress.Name = "lbAddress";
            // 
            // lbSize
            // 
            resources.ApplyResources( this.lbSize, "lbSize" );
            this.lbSize.Name = "lbSize";
            // 
            // veList
            // 
            this.veList.FormattingEnabled = true;
            resources.ApplyResources( this.veList, "veList" );
            this.veList.Name = "veList";
            this.veList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.veList.SelectedIndexChanged += new System.EventHandler( this.OnVeSelectionChanged );
            // 
            // label6
            // 
            resources.ApplyResources( this.label6, "label6" );
            this.label6.Name = "label6";
            // 
            // ckShowEndMod
            // 
            resources.ApplyResources( this.ckShowEndMod, "ckShowEndMod" );
            this.ckShowEndMod.Name = "ckShowEndMod";
            this.ckShowEndMod.UseVisualStyleBackColor = true;
            // 
            // ckAddFullArray
            // 
            resources.ApplyResources( this.ckAddFullArray, "ckAddFullArray" );
            this.ckAddFullArray.Name = "ckAddFullArray";
            this.ckAddFullArray.UseVisualStyleBackColor = true;
            // 
            // MmcSymbolBrowser
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.ckAddFullArray );
            this.Controls.Add( this.ckShowEndMod );
            this.Controls.Add( this.label6 );
            this.Controls.Add( this.veList );
            this.Controls.Add( this.label1 );
            this.Controls.Add( this.lbSize );
            this.Controls.Add( this.lbAddress );
            this.Controls.Add( this.lbType );
            this.Controls.Add( this.spIndex );
            this.Controls.Add( this.label5 );
            this.Controls.Add( this.label4 );
            this.Controls.Add( this.label3 );
            this.Controls.Add( this.tbSymbol );
            this.Controls.Add( this.label2 );
            this.Controls.Add( this.tabControl1 );
            this.Controls.Add( this.btCancel );
            this.Controls.Add( this.btOK );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MmcSymbolBrowser";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tabSymbol.ResumeLayout( false );
            this.tabSearch.ResumeLayout( false );
            this.tabSearch.PerformLayout();
            this.tabControl1.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this.spIndex ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();
        }
    }
}
