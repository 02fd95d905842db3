/*
 * Implements a dialog for browsing a symbol table and picking data points from it, using two
 * trees: a full symbol tree and a tree of search results. SetProject loads the symbol file and
 * attaches it to both trees, and the trees are filled only while the form is visible. Typing in
 * the symbol box selects the matching tree node, and selecting a node in either tree goes through
 * ShowDataPoint, which shows the data type and access right, colors them lime or red, and enables
 * or disables OK. In add mode the chosen data points are passed to protocol.iorg and the form
 * stays open; otherwise the form closes with a DialogResult. The Updating flag stops the text box
 * and tree selection from re-triggering each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;

using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Utility;



/// <summary>
/// Cancel hides the form in add mode instead of closing it, so its trees and their expanded state
/// survive between uses.
/// </summary>
internal class iomadg : Form
    {
    /// <summary>
    /// Receives every batch of added data points through iorg; it is set once in the constructor.
    /// </summary>
    private iomadd protocol;
    private bool addMode;
    /// <summary>
    /// True while this class itself changes the symbol text or the tree selection, so the handlers
    /// ignore the events that result.
    /// </summary>
    private bool updating = false;
    /// <summary>
    /// Holds the data point last resolved by ShowDataPoint; it is null whenever the text matches no
    /// data point.
    /// </summary>
    private iocbdc selectedDataPoint;
    private DataTypeMode dataTypeMode;
    /// <summary>
    /// Null when there is no project or no file name; LoadSymbols then does nothing, and
    /// tbSymbol_TextChanged only clears the details.
    /// </summary>
    private iocbcz symbolFile;
    private bool hideUnsupported;

    private IContainer components;
    private TextBox tbAccess;
    private Label lbAddress;
    private CheckBox ckHideUnsupported;
    private Button btUpdateSymbols;
    private TextBox tbDatatype;
    private Label lbDatatype;
    private Button btOK;
    private TextBox tbSymbol;
    private Label label2;
    private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private Crownwood.DotNetMagic.Controls.TabPage tabSymbol;
    private SimotionSymbolTree treeSym;
    private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
    private SimotionSymbolTree treeSearch;
    private Button btSearch;
    private TextBox tbSearch;
    private Button btCancel;
    
    /// <summary>
    /// These are looked up once for the type and reused by ShowDataPoint each time it fills
    /// tbAccess.
    /// </summary>
    private static string accessRead = iomf.ioma("AccessRightRead"); 
    private static string accessWrite = iomf.ioma("AccessRightWrite");
    private static string accessReadWrite = iomf.ioma("AccessRightReadWrite");
    private static string accessUnknown = iomf.ioma("AccessRightUnknown");

    public iomadg(iomadd protocol)
        {
        InitializeComponent();

        this.Icon = iomf.dyf("sinamics.ico");

        this.protocol = protocol;

        cytaRio.Shared.Gui.Controls.TabControlStyle.Style(this.tabControl1);
        this.tabControl1.ImageList = SymbolTree.StateImages;

        // Indexes 6 and 7 refer to SymbolTree.StateImages, which was just assigned as the tab
        // image list.
        this.tabSymbol.ImageIndex = 6;
        this.tabSearch.ImageIndex = 7;
        this.tabSymbol.Selected = true;

        // Both trees report selections through the same handler, so the detail fields behave the
        // same on either tab.
        this.treeSym.SymbolSelected = new SymbolTree.SymbolSelectedHandler(this.ShowDataPoint);
        this.treeSearch.SymbolSelected = new SymbolTree.SymbolSelectedHandler(this.ShowDataPoint);

        // If the stored value is false, assigning Checked changes the box from its designer
        // default of true and runs ckHideUnsupported_CheckedChanged, which applies the filter to
        // both trees and writes the value back.
        hideUnsupported = qualelia.Utility.Profiler.ReadProfileBool("Simotion", "HideUnsupported", true);
        this.ckHideUnsupported.Checked = hideUnsupported;
        }

    /// <summary>
    /// The setter returns early when the value is unchanged. A real change also suppresses or
    /// restores select events, but only on the tree of the tab selected at that moment.
    /// </summary>
    private bool Updating
        {
        get { return this.updating; }
        set
            {
            if (updating == value) return;
            updating = value;
            (this.tabSearch.Selected ? this.treeSearch : this.treeSym).SuppressSelectEvent = value;
            }
        }

    /// <summary>
    /// Add mode allows multi-selection on the same level. OK is re-enabled here in both modes until
    /// the next ShowDataPoint call checks the selection.
    /// </summary>
    public bool AddMode
        {
        get { return this.addMode; }
        set
            {
            this.addMode = value;
            if (this.addMode)
                {
                this.btOK.Text = iomf.ioma("Add");
                this.btOK.Enabled = true;
                this.btCancel.Text = iomf.ioma("Close");
                this.treeSym.SelectMode = this.treeSearch.SelectMode = SelectMode.Multiple;
                this.treeSym.SelectSameLevel = this.treeSearch.SelectSameLevel = true;
                }
            else
                {
                this.btOK.Text = "OK";
                this.btOK.Enabled = true;
                this.btCancel.Text = iomf.ioma("Cancel");
                this.treeSym.SelectMode = this.treeSearch.SelectMode = SelectMode.Single;
                this.treeSym.SelectSameLevel = this.treeSearch.SelectSameLevel = true;
                }
            }
        }

    /// <summary>
    /// Node contents depend on this mode, so a change clears both trees. They refill on the next
    /// LoadSymbols call, for example when the form is shown with an empty tree or when ResetSymbols
    /// runs. Setting the same value keeps the trees as they are.
    /// </summary>
    public DataTypeMode DataTypeMode
        {
        get { return this.dataTypeMode; }
        set
            {
            if (this.dataTypeMode == value) return;
            this.dataTypeMode = value;
            this.treeSym.Nodes.Clear();
            this.treeSearch.Nodes.Clear();
            this.treeSym.DataTypeMode = value;
            this.treeSearch.DataTypeMode = value;
            }
        }
        
    /// <summary>
    /// Assigning a value raises tbSymbol_TextChanged, which selects the matching node and updates
    /// the details.
    /// </summary>
    public string Symbol
        {
        get { return this.tbSymbol.Text; }
        set { this.tbSymbol.Text = value; }
        }
        
    public iocbdc SelectedDataPoint { get { return this.selectedDataPoint; } }
    
    /// <summary>
    /// Reopening the project whose AdbName matches the loaded file does nothing. Otherwise the file
    /// is loaded through iomada.ioma.ioca and shared by both trees, and it is filled at once only
    /// if the form is visible; if not, OnVisibleChanged fills it later.
    /// </summary>
    public void SetProject(iocbdp project)
        {
        if (project == null)
            {
            symbolFile = null;
            this.treeSym.Nodes.Clear();
            return;
            }
        string csffile = project.AdbName;
        if (symbolFile != null && symbolFile.ioca == csffile) return;
        this.treeSym.Nodes.Clear();
        // With no file name the tree stays empty, and no symbolFile is kept.
        if (String.IsNullOrEmpty(csffile))
            {
            symbolFile = null;
            return;
            }
        symbolFile = iomada.ioma.ioca(csffile);
        this.treeSym.SymbolTable = symbolFile;
        this.treeSearch.SymbolTable = symbolFile;
        if (Visible)
            LoadSymbols();
        }

    protected override void OnClosing(CancelEventArgs e)
        {
        base.OnClosing(e);
        }

    /// <summary>
    /// The symbols load only when the form is shown with an empty tree, so hiding and reshowing the
    /// form in add mode keeps the current tree.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
        {
        base.OnVisibleChanged(e);

        if (this.Visible && this.treeSym.Nodes.Count == 0)
            this.LoadSymbols();
        }

    /// <summary>
    /// This method refreshes the file, refills the symbol tree, and reruns the search if the search
    /// tab is active. It then puts back the symbol text so the same node is selected in the new
    /// nodes.
    /// </summary>
    private void LoadSymbols()
        {
        if (symbolFile == null) return;
        
        symbolFile.Refresh();

        string symbol = this.Symbol;

        this.FillSymbolTree();

        if (this.tabSearch.Selected)
            this.btSearch_Click(this, EventArgs.Empty);

        // TextChanged fires only on a real change, so clearing the text first makes the second
        // assignment look the symbol up again.
        this.tbSymbol.Text="";
        this.tbSymbol.Text = symbol;
        }
    
    private void FillSymbolTree()
        {
        this.treeSym.Fill(false, "");
        }

    /// <summary>
    /// In add mode a single selected node is added and the selection moves to the next leaf, so
    /// repeated clicks walk down the tree.
    /// </summary>
    private void btOK_Click(object sender, EventArgs e)
        {
        if(addMode){
            AddSelected(true);
        }else{
            DialogResult = DialogResult.OK;
        }
        }

  
    private void tree_DoubleClick(object sender, EventArgs e)
        {
        TreeControl obj = sender as TreeControl;
        if (this.btOK.Enabled && obj != null && obj.SelectedNode != null)
            {
            // Only a double-click on the selected node itself counts, not a double-click on empty
            // space or on another node. btOK.Enabled carries the validity check that ShowDataPoint
            // applied to the selection.
            if (obj.GetNodeAt(obj.PointToClient(Cursor.Position)) != obj.SelectedNode)
                return;
            if(addMode){
                AddSelected(false);
            }else{
                DialogResult = DialogResult.OK;
            }
            }
        }

    /// <summary>
    /// Collects the selected nodes from the tree on the active tab and resolves NodeDim tags
    /// through GetVar. Only data points whose iocc is true are kept, and the list goes to
    /// protocol.iorg even when it is empty.
    /// </summary>
    private void AddSelected(bool selectNext)
        {
        TreeControl tree = this.tabSymbol.Selected ? this.treeSym : this.treeSearch;

        List<Node> nodes = tree.SortedSelectedNodes;
        List<iocbdc> list = new List<iocbdc>();
        foreach (Node node in nodes)
            {
            iocbdc datapoint = node.Tag as iocbdc;
            if (datapoint != null && datapoint.iocc)
                list.Add(datapoint);
            else if (node.Tag is NodeDim)
                {
                datapoint = (node.Tag as NodeDim).GetVar();
                if (datapoint.iocc)
                    list.Add(datapoint);
                }
            }

        protocol.iorg(list);

        // Advancing happens only for a single selection; with several nodes selected, the
        // selection stays as it is.
        if (selectNext && nodes.Count == 1)
            {
            Node node = FindNextLeaf(nodes[0]);

            if (node != null)
                {
                tree.ClearSelection();
                tree.SelectedNode = node;
                }
			}
        }

    /// <summary>
    /// Scans forward through NextNode from baseNode and expands each node before its child count is
    /// checked. It returns the first node that has a parent, has no children and carries an iocbdc
    /// or NodeDim tag, or null if there is none.
    /// </summary>
    private Node FindNextLeaf(Node baseNode)
        {
        Node node = baseNode.NextNode;
        while (node != null)
            {
            node.Expand();
            if (node.Parent != null && node.Nodes.Count == 0)
                {
                if (node.Tag is iocbdc || node.Tag is NodeDim)
                    return node;
                }
            node = node.NextNode;
            }
        return null;
        }

    private void btCancel_Click(object sender, EventArgs e)
        {
        if(addMode){
            this.Hide();
        }else{
            DialogResult = DialogResult.Cancel;
        }
        }
    /// <summary>
    /// Resolves the typed text in three stages, stopping at the first match: an exact key lookup, a
    /// walk down the dot-separated path by node text, and a fallback through
    /// symbolFile.TryGetDataPoint for elements inside an iocbdb. The finally block selects node,
    /// which is null if nothing matched, even after the early returns.
    /// </summary>
    private void tbSymbol_TextChanged(object sender, EventArgs e)
        {
        if (Updating) return;
        string text = this.tbSymbol.Text;

        Updating = true;

        Node node = null;
        SymbolTree tree = this.tabSearch.Selected ? this.treeSearch : this.treeSym;
        try
            {
            this.treeSym.DeselectAll();
            this.treeSearch.DeselectAll();

            // An empty text or a missing symbol file clears the details and the selection.
            if (text.Length == 0 || symbolFile == null)
                {
                ShowDataPoint(null, text, false);
                return;
                }

            Node foundNode = tree.GetNodeFromKey(text);

            if (foundNode != null)
                {
                node = foundNode;
                ShowDataPoint(node.Tag, text, false);
                return;
                }

            // find the deepest node under the value
            string[] subStrings = text.Split('.');
            Node current = null;
            for (int i = 0; i < subStrings.Length; i++)
                {
                string s = subStrings[i];

                if (current != null)
                    current.Expand();

                // A leading dot, as in ".X", starts the walk under the first root node instead of
                // matching an empty name.
                if (String.IsNullOrEmpty(s) && current == null)
                    {
                    if (tree.Nodes.Count == 0)
                        break;
                    current = tree.Nodes[0];
                    continue;
                    }
                Node newCurrent = FindNode(current == null ? tree.Nodes : current.Nodes, s);
                // in case index was entered, it should be cut off
                if (newCurrent == null && s.EndsWith("]"))
                    {
                    int ind = s.LastIndexOf('[');
                    // The index is cut off only when at least one character comes before '['.
                    if (ind > 0)
                        {
                        s = s.Substring(0, ind);
                        newCurrent = FindNode(current == null ? tree.Nodes : current.Nodes, s);
                        i--; // so repeat last step
                        }
                    }
                current = newCurrent;
                if (current == null) break;
                }

            // The node reached by the walk counts only if its Key equals the whole text; a partial
            // match has only expanded the nodes on the way.
            if (current != null && current.Key != null && current.Key.ToString() == text)
                {
                node = current;
                ShowDataPoint(node.Tag, text, false);
                return;
                }

            // Example: for "DB.arr[2]", the data point's parent db node is expanded, then the
            // array node "DB.arr" is expanded, and then "DB.arr[2]" is looked up. If the element
            // is still missing, node stays on the db node, so that node is selected while the
            // details are cleared.
            iocbdb db = null;
            iocbdc equal;
            if (symbolFile.TryGetDataPoint(text, out equal) && equal != null)
                db = equal.Parent as iocbdb;

            if (db != null)
                {
                Node dbNode = tree.GetNodeFromKey(db.GetFullSymbolName());
                if (dbNode != null)
                    {
                    node = dbNode;
                    dbNode.Expand();
                    if (equal != null && equal.Dimension > 0)
                        {
                        string arraySym = text;
                        int index = text.LastIndexOf('[');
                        if (index > 0)
                            {
                            arraySym = text.Substring(0, index);
                            }
                        Node arrayNode = tree.GetNodeFromKey(arraySym);
                        if (arrayNode != null)
                            {
                            arrayNode.Expand();
                            Node typeNode = tree.GetNodeFromKey(text);
                            if (typeNode != null)
                                {
                                node = typeNode;
                                ShowDataPoint(node.Tag, text, false);
                                return;
                                }
                            }
                        }
                    }
                }
            // Nothing matched, or the db node stays selected without its exact element: no data
            // point is shown.
            ShowDataPoint(null, text, false);
            }
        finally
            {
            tree.SelectedNode = node;
            Updating = false;
            }
        }

    /// <summary>
    /// Compares the displayed Text exactly with ==, so the match is case-sensitive. It returns the
    /// first match, or null for a null collection or no match.
    /// </summary>
    private Node FindNode(NodeCollection coll, string text)
        {
        if (coll != null)
            foreach (Node node in coll)
                {
                if (node.Text == text)
                    return node;
                }
        return null;
        }

    /// <summary>
    /// Wraps the uppercased text in wildcards, so "speed" becomes "*SPEED*" and an empty box gives
    /// "**". The results are then fully expanded.
    /// </summary>
    private void btSearch_Click(object sender, EventArgs e)
        {
        using (new WaitCursor())
            {
            this.treeSearch.Nodes.Clear();

            string search = "*" + this.tbSearch.Text.ToUpper() + "*";

            this.treeSearch.Fill(true, search);
            this.treeSearch.ExpandAllNodes();
            }
        }

    /// <summary>
    /// Always shows the detail fields. A null or unresolved tag clears the fields and disables OK.
    /// Otherwise the check in iomadh.ioma picks lime or red, and OK is enabled only for lime. An
    /// iocbdd also needs iocer within ioces..iocet: with iocer 5, ioces 0 and iocet 3, OK is
    /// disabled while the fields stay lime. When depends is true, s is written to tbSymbol under
    /// Updating so that its TextChanged event is ignored.
    /// </summary>
    private void ShowDataPoint(object tag, string s, bool depends)
        {
        this.lbAddress.Visible = this.tbAccess.Visible = true;
        this.lbDatatype.Visible = this.tbDatatype.Visible = true;

        iocbdc datapoint = tag as iocbdc;
        if (datapoint == null && tag is NodeDim)
            datapoint = (tag as NodeDim).GetVar();

        this.selectedDataPoint = datapoint;
        if (this.selectedDataPoint == null)
            {
            this.tbDatatype.Text = "";
            this.tbAccess.Text = "";
            this.btOK.Enabled = false;
            this.tbDatatype.BackColor = SystemColors.Control;
            this.tbAccess.BackColor = SystemColors.Control;
            }
        else
            {
            this.tbDatatype.Text = iocbcx.ioca[datapoint.iocep].ioce;
            string access;
            switch (datapoint.ioceq)
                {
                case iocbcw.Read: access = accessRead; break;
                case iocbcw.Write: access = accessWrite; break;
                case iocbcw.ReadWrite: access = accessReadWrite; break;
                default: access = accessUnknown; break;
                }
            this.tbAccess.Text = access;
            Color color = iomadh.ioma(datapoint, this.dataTypeMode) ? Color.Lime : Color.Red;
            this.btOK.Enabled = color != Color.Red;
            iocbdd dynarray = datapoint as iocbdd;
            if (dynarray != null)
                {
                if (dynarray.iocer < dynarray.ioces || dynarray.iocer > dynarray.iocet)
                    {
                    this.btOK.Enabled = false;
                    }
                }
            this.tbDatatype.BackColor = color;
            this.tbAccess.BackColor = color;
            }

        if (depends)
            {
            this.Updating = true;
            if (s != null) this.tbSymbol.Text = s;
            this.Updating = false;
            }
        }

    /// <summary>
    /// Pressing Enter in the search box runs the search; leaving the box makes OK the accept button
    /// again.
    /// </summary>
    private void tbSearch_Enter(object sender, EventArgs e)
        {
        this.AcceptButton = this.btSearch;
        }

    private void tbSearch_Leave(object sender, EventArgs e)
        {
        this.AcceptButton = this.btOK;
        }

    /// <summary>
    /// The button stays disabled while UpdateBooks runs, and the trees reload only when it returns
    /// true. The symbol text is kept across the update.
    /// </summary>
    private void btUpdateSymbols_Click(object sender, EventArgs e)
        {
        using (new WaitCursor())
            {
            this.btUpdateSymbols.Enabled = false;
            string symbol = this.tbSymbol.Text;
            if (iomada.ioma.UpdateBooks(symbolFile))
                {
                LoadSymbols();
                }
            this.tbSymbol.Text = symbol;
            this.btUpdateSymbols.Enabled = true;
            }
        }

    /// <summary>
    /// Applies the filter to both trees, clears both, and refills only the tree on the active tab.
    /// The symbol is then reset by clearing it and assigning it again so the node is reselected,
    /// and the choice is saved to the profile.
    /// </summary>
    private void ckHideUnsupported_CheckedChanged(object sender, EventArgs e)
        {
        hideUnsupported = this.ckHideUnsupported.Checked;

        string symbol = this.Symbol;  

        this.treeSym.FilterByType = hideUnsupported;
        this.treeSearch.FilterByType = hideUnsupported;
        this.treeSym.Nodes.Clear();
        this.treeSearch.Nodes.Clear();
        if (this.tabSearch.Selected)
            this.btSearch_Click(sender, e);
        else
            this.FillSymbolTree();
        this.tbSymbol.Text = "";
        this.tbSymbol.Text = symbol;

        qualelia.Utility.Profiler.WriteProfileBool("Simotion", "HideUnsupported", hideUnsupported);
        }

    /// <summary>
    /// Clears both trees and reloads now if the form is visible; otherwise the next
    /// OnVisibleChanged loads them.
    /// </summary>
    public void ResetSymbols()
        {
        this.treeSym.Nodes.Clear();
        this.treeSearch.Nodes.Clear();
        if (this.Visible)
            LoadSymbols();
        }

    protected override void Dispose(bool disposing)
        {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
        }

    /// <summary>
    /// Sets the designer defaults: single selection, the type filter on and the box checked. The
    /// constructor and AddMode then override these values.
    /// </summary>
    private void InitializeComponent()
        {
        this.components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(iomadg));
        this.tbAccess = new TextBox();
        this.lbAddress = new Label();
        this.ckHideUnsupported = new CheckBox();
        this.btUpdateSymbols = new Button();
        this.tbDatatype = new TextBox();
        this.lbDatatype = new Label();
        this.btOK = new Button();
        this.tbSymbol = new TextBox();
        this.label2 = new Label();
        this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
        this.tabSymbol = new Crownwood.DotNetMagic.Controls.TabPage();
        this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
        this.btSearch = new Button();
        this.tbSearch = new TextBox();
        this.btCancel = new Button();
        this.treeSym = new SimotionSymbolTree();
        this.treeSearch = new SimotionSymbolTree();
        this.tabControl1.SuspendLayout();
        this.tabSymbol.SuspendLayout();
        this.tabSearch.SuspendLayout();
        this.SuspendLayout();
        // 
        // tbAccess
        // 
        resources.ApplyResources(this.tbAccess, "tbAccess");
        this.tbAccess.Name = "tbAccess";
        this.tbAccess.ReadOnly = true;
        // 
        // lbAddress
        // 
        resources.ApplyResources(this.lbAddress, "lbAddress");
        this.lbAddress.Name = "lbAddress";
        // 
        // ckHideUnsupported
        // 
        resources.ApplyResources(this.ckHideUnsupported, "ckHideUnsupported");
        this.ckHideUnsupported.Checked = true;
        this.ckHideUnsupported.CheckState = System.Windows.Forms.CheckState.Checked;
        this.ckHideUnsupported.Name = "ckHideUnsupported";
        this.ckHideUnsupported.UseVisualStyleBackColor = true;
        this.ckHideUnsupported.CheckedChanged += new EventHandler(this.ckHideUnsupported_CheckedChanged);
        // 
        // btUpdateSymbols
        // 
        resources.ApplyResources(this.btUpdateSymbols, "btUpdateSymbols");
        this.btUpdateSymbols.Name = "btUpdateSymbols";
        this.btUpdateSymbols.UseVisualStyleBackColor = true;
        this.btUpdateSymbols.Click += new EventHandler(this.btUpdateSymbols_Click);
        // 
        // tbDatatype
        // 
        resources.ApplyResources(this.tbDatatype, "tbDatatype");
        this.tbDatatype.Name = "tbDatatype";
        this.tbDatatype.ReadOnly = true;
        // 
        // lbDatatype
        // 
        resources.ApplyResources(this.lbDatatype, "lbDatatype");
        this.lbDatatype.Name = "lbDatatype";
        // 
        // btOK
        // 
        resources.ApplyResources(this.btOK, "btOK");
        this.btOK.Name = "btOK";
        this.btOK.Click += new EventHandler(this.btOK_Click);
        // 
        // tbSymbol
        // 
        resources.ApplyResources(this.tbSymbol, "tbSymbol");
        this.tbSymbol.Name = "tbSymbol";
        this.tbSymbol.TextChanged += new EventHandler(this.tbSymbol_TextChanged);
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
        this.tabControl1.MediaPlayerDockSides = false;
        this.tabControl1.Name = "tabControl1";
        this.tabControl1.OfficeDockSides = false;
        this.tabControl1.PositionTop = true;
        this.tabControl1.SelectedIndex = 0;
        this.tabControl1.ShowDropSelect = false;
        this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
        this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] { this.tabSymbol, this.tabSearch });
        this.tabControl1.TextInactiveColor = SystemColors.ControlText;
        this.tabControl1.TextTips = true;
        // 
        // tabSymbol
        // 
        this.tabSymbol.Controls.Add(this.treeSym);
        this.tabSymbol.InactiveBackColor = Color.Empty;
        this.tabSymbol.InactiveTextBackColor = Color.Empty;
        this.tabSymbol.InactiveTextColor = Color.Empty;
        resources.ApplyResources(this.tabSymbol, "tabSymbol");
        this.tabSymbol.Name = "tabSymbol";
        this.tabSymbol.SelectBackColor = Color.Empty;
        this.tabSymbol.SelectTextBackColor = Color.Empty;
        this.tabSymbol.SelectTextColor = Color.Empty;
        // 
        // tabSearch
        // 
        this.tabSearch.Controls.Add(this.treeSearch);
        this.tabSearch.Controls.Add(this.btSearch);
        this.tabSearch.Controls.Add(this.tbSearch);
        this.tabSearch.InactiveBackColor = Color.Empty;
        this.tabSearch.InactiveTextBackColor = Color.Empty;
        this.tabSearch.InactiveTextColor = Color.Empty;
        resources.ApplyResources(this.tabSearch, "tabSearch");
        this.tabSearch.Name = "tabSearch";
        this.tabSearch.SelectBackColor = Color.Empty;
        this.tabSearch.Selected = false;
        this.tabSearch.SelectTextBackColor = Color.Empty;
        this.tabSearch.SelectTextColor = Color.Empty;
        // 
        // btSearch
        // 
        resources.ApplyResources(this.btSearch, "btSearch");
        this.btSearch.Name = "btSearch";
        this.btSearch.Click += new EventHandler(this.btSearch_Click);
        // 
        // tbSearch
        // 
        this.tbSearch.AcceptsReturn = true;
        resources.ApplyResources(this.tbSearch, "tbSearch");
        this.tbSearch.Name = "tbSearch";
        this.tbSearch.Enter += new EventHandler(this.tbSearch_Enter);
        this.tbSearch.Leave += new EventHandler(this.tbSearch_Leave);
        // 
        // btCancel
        // 
        resources.ApplyResources(this.btCancel, "btCancel");
        this.btCancel.DialogResult = DialogResult.Cancel;
        this.btCancel.Name = "btCancel";
        this.btCancel.Click += new EventHandler(this.btCancel_Click);
        // 
        // treeSym
        // 
        this.treeSym.ClickExpand = ClickExpandAction.Expand;
        resources.ApplyResources(this.treeSym, "treeSym");
        this.treeSym.FocusNode = null;
        this.treeSym.HideLineNodes = null;
        this.treeSym.FilterByType = true;
        this.treeSym.HotBackColor = Color.Empty;
        this.treeSym.HotForeColor = Color.Empty;
        this.treeSym.HotTrack = false;
        this.treeSym.SuppressSelectEvent = false;
        this.treeSym.LabelEdit = false;
        this.treeSym.DataTypeMode = DataTypeMode.Auto;
        this.treeSym.Name = "treeSym";
        this.treeSym.SelectedNode = null;
        this.treeSym.SelectedNoFocusBackColor = SystemColors.Highlight;
        this.treeSym.SelectMode = SelectMode.Single;
        this.treeSym.SelectOnGotFocus = true;
        this.treeSym.SelectSameLevel = true;
        this.treeSym.SymbolSelected = null;
        this.treeSym.SymbolTable = null;
        this.treeSym.DoubleClick += new EventHandler(this.tree_DoubleClick);
        // 
        // treeSearch
        // 
        resources.ApplyResources(this.treeSearch, "treeSearch");
        this.treeSearch.ClickExpand = ClickExpandAction.Expand;
        this.treeSearch.FocusNode = null;
        this.treeSearch.HideLineNodes = null;
        this.treeSearch.FilterByType = true;
        this.treeSearch.HotBackColor = Color.Empty;
        this.treeSearch.HotForeColor = Color.Empty;
        this.treeSearch.HotTrack = false;
        this.treeSearch.SuppressSelectEvent = false;
        this.treeSearch.LabelEdit = false;
        this.treeSearch.DataTypeMode = DataTypeMode.Auto;
        this.treeSearch.Name = "treeSearch";
        this.treeSearch.SelectedNode = null;
        this.treeSearch.SelectedNoFocusBackColor = SystemColors.Highlight;
        this.treeSearch.SelectMode = SelectMode.Single;
        this.treeSearch.SelectOnGotFocus = true;
        this.treeSearch.SelectSameLevel = true;
        this.treeSearch.SymbolSelected = null;
        this.treeSearch.SymbolTable = null;
        this.treeSearch.DoubleClick += new EventHandler(this.tree_DoubleClick);
        // 
        // SimotionSymbolBrowser
        // 
        this.AcceptButton = this.btOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.CancelButton = this.btCancel;
        this.Controls.Add(this.tbAccess);
        this.Controls.Add(this.lbAddress);
        this.Controls.Add(this.ckHideUnsupported);
        this.Controls.Add(this.btUpdateSymbols);
        this.Controls.Add(this.tbDatatype);
        this.Controls.Add(this.lbDatatype);
        this.Controls.Add(this.btOK);
        this.Controls.Add(this.tbSymbol);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.tabControl1);
        this.Controls.Add(this.btCancel);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "SimotionSymbolBrowser";
        this.ShowInTaskbar = false;
        this.SizeGripStyle = SizeGripStyle.Hide;
        this.tabControl1.ResumeLayout(false);
        this.tabSymbol.ResumeLayout(false);
        this.tabSearch.ResumeLayout(false);
        this.tabSearch.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
        }
        }
