/*
 * A dialog for picking one or more variables from the owner's current connection, shown as a
 * domain tree and as a wildcard search tree. UpdateConnection and ResetSymbols mark the symbols as
 * stale, and UpdateBrowser rebuilds them at once if the form is visible, or later from
 * OnVisibleChanged. Picking a node writes its key into the symbol box, and typing in that box
 * finds the matching node; the shared updating flag stops these two paths from triggering each
 * other. OK is enabled only for a variable whose data type suits the current mode.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using qualelia.Utility;
using qualelia.Logging;

namespace qualelia.Dialogs
{
	/// <summary>
	/// Summary description for SymbolBrowser.
	/// </summary>
	internal partial class MmsSymbolBrowser : Form
	{
    /// <summary>
    /// Receives the result of the owner's connection test. It derives from MarshalByRefObject, so
    /// it can be called by reference from another application domain. Each Report of type Error
    /// overwrites the message, so only the last error reaches the browser.
    /// </summary>
    private class UpdateCallback: MarshalByRefObject, IQualeliaCallback
    {
      MmsSymbolBrowser browser;
      string error = null;

      public UpdateCallback(MmsSymbolBrowser browser)
      {
        this.browser = browser;
      }

      public void Finished()
      {
        if(browser != null)
          browser.OnUpdateSymbolsFinished(error);
        // Clearing the reference makes any later Finished call do nothing, so the browser is
        // notified at most once.
        browser = null;
      }
      public void Report(qualeliaMessageType type,string message, bool flag)
      {
        if(type == qualeliaMessageType.Error)
          error = message;
      }
    }
    private MmsModuleControl owner;
    private bool multipleSelection = false;
    /// <summary>
    /// While set, text box and tree changes made by the code are not echoed back through
    /// OnSymbolTextChanged and OnTreeAfterSelect.
    /// </summary>
    private bool updating = false; // update recursion protection
    /// <summary>
    /// Set when a new symbol table was fetched while the form was hidden; OnVisibleChanged then
    /// rebuilds the tree.
    /// </summary>
    private bool needUpdate = false; // if the browser should be updated
    private ioclw selectedSymbol;

    private ioclt symbolTable;
    private CAbbMmsConnectionConfig connectionConfig;
    string baseTitle;
    DataTypeMode dataTypeMode = DataTypeMode.Analog;

    private bool hideUnsupported = true;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox tbSymbol;
    private System.Windows.Forms.Label label2;
    private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private Crownwood.DotNetMagic.Controls.TabPage tabSymbol;
    private Crownwood.DotNetMagic.Controls.TreeControl treeSym;
    private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
    private Button btSearch;
    private TextBox tbSearch;

    private Button btCancel;
		private Button btOK;
    private ImageList imageList1;
    private Label label4;
    private TextBox tbDatatype;
    private Button btUpdateSymbols;
    private CheckBox ckHideUnsupported;
    private TreeControl treeSymSearch;

    /// <summary>
    /// Indexes into the image strip that the constructor loads into imageList1.
    /// </summary>
    private readonly int imgSymbolSupported = 6;
    private readonly int imgSymbolUnsupported = 7;
    private readonly int imgTabSymbol = 10;
    private readonly int imgTabSearch = 11;
    private readonly int imgFolderClosed = 12;
    private readonly int imgFolderOpen = 13;
    private readonly int imgReserved14 = 14;
    private readonly int imgReserved15 = 15;
    private readonly int imgReserved16 = 16;

    public MmsSymbolBrowser(MmsModuleControl owner)
    {
      InitializeComponent();
      this.owner = owner;

      // AddStrip cuts the bitmap into images of the list's image size, so these indices depend on
      // the image order in the bitmap.
      Bitmap b = ResourceHelper.GetBitmap("MmsSymbols.bmp");
      this.imageList1.Images.AddStrip(b);


      cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
      this.tabSymbol.ImageIndex = imgTabSymbol;
      this.tabSearch.ImageIndex = imgTabSearch;
      this.tabSymbol.Selected = true;
      // If the stored value differs from the designer default, setting Checked fires
      // OnHideUnsupportedChanged. With no symbol table yet, this only clears the empty trees and
      // writes the value back to the profile.
      hideUnsupported = Profiler.ReadProfileBool("Mms", "HideUnsupported", true);
      this.ckHideUnsupported.Checked = hideUnsupported;

      this.baseTitle = this.Text + " ";
    }

    public DataTypeMode DatatypeMode
    {
      get { return dataTypeMode; }
      set { dataTypeMode = value;  }
    }

    /// <summary>
    /// Switches between a modal single pick, with OK and Cancel, and a modeless multi pick, with
    /// Add and Close, in which both trees allow multiple selection.
    /// </summary>
    public bool MultipleSelection
    {
      get
      {
        return multipleSelection;
      }
      set
      {
        multipleSelection = value;
        if(!multipleSelection)
        {
          btOK.Text = "OK";
          btCancel.Text = ResourceHelper.GetString("Cancel");
          treeSym.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
          treeSymSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
        }
        else
        {
          btOK.Text = ResourceHelper.GetString("Add");
          btCancel.Text = ResourceHelper.GetString("Close");
          treeSym.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Multiple;
          treeSymSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Multiple;
        }
      }
    }

    public string SymbolName
    {
      get
      {
        return this.tbSymbol.Text;
      }
      set
      {
        this.tbSymbol.Text = value;
      }
    }

    public string Datatype
    {
      get
      {
        return this.tbDatatype.Text;
      }
      set
      {
        this.tbDatatype.Text = value;
      }
    }

    public ioclv SelectedSymbol
    {
      get
      {
        return selectedSymbol;
      }
    }

    /// <summary>
    /// A null connection or config clears everything. Otherwise the table is fetched again only
    /// when the connection's AdbName differs from the current table's, so the tree is kept when the
    /// same connection is passed again.
    /// </summary>
    public void UpdateConnection(ioclo connection)
    {
      if (connection == null || connection.iocb == null)
      {
        symbolTable = null;
        this.treeSym.Nodes.Clear();
        connectionConfig = null;
      }
      else
      {
        needUpdate = false;
        string name = connection.iocb.AdbName;
        if (symbolTable == null || symbolTable.iocb != name)
        {
          this.treeSym.Nodes.Clear();
          symbolTable = iomanw.ioma.ioca(name);
          needUpdate = true;
        }
        this.connectionConfig = connection.iocb;

        // A hidden form defers the rebuild. needUpdate stays set until OnVisibleChanged runs
        // UpdateBrowser.
        if (Visible && needUpdate)
          this.UpdateBrowser();
      }
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged (e);
      qualeliaLogger.DebugFormat("In OnVisibleChanged: {0}", Visible);
      
      // A tree with no nodes also causes a rebuild, which is how ResetSymbols on a hidden form
      // takes effect.
      if (Visible)
        if( this.treeSym.Nodes.Count == 0 || needUpdate )
          this.UpdateBrowser();
    }
    /// <summary>
    /// Brings the symbol box and selection in line with the tree on the newly shown tab. If that
    /// tree has no selected node, the selection is cleared. If the node's tag is not an ioclw, the
    /// selection is left unchanged.
    /// </summary>
    private void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
    {
      TreeControl tree = null;
      if(newPage ==  this.tabSymbol)
        tree = this.treeSym;
      else if(newPage ==  this.tabSearch)
        tree = treeSymSearch;

      //  Highlight the symbol in the browser tree
      if(tree != null && tree.SelectedNode != null)
      {
        ioclw symbol = tree.SelectedNode.Tag as ioclw;
        if(symbol != null)
        {
          UpdateSelectedSymbol(symbol, tree.SelectedNode.Key as string, true);
          return;
        }
      }
      else
        UpdateSelectedSymbol(null, "", true);
    }

    private void UpdateBrowser()
    {
      needUpdate = false;
      if(symbolTable == null)
        return;
      // The table's own ioca call runs first, before the tree is filled from it.
      symbolTable.ioca();

      string s = SymbolName;
      FillSymbolTree();
      if(this.tabSearch.Selected)
        OnSearchClick(this, EventArgs.Empty);

      // update status
      tbSymbol.Text = "";
      tbSymbol.Text = s;
    }

    private int CompareByName(ioclz first, ioclz second)
    {
      return first.Name.CompareTo(second.Name);
    }

    private void FillSymbolTree()
    {
      this.treeSym.Visible = true;
        FillTree(this.treeSym, false, "");
    }

    /// <summary>
    /// Builds one node per domain, keyed by its full symbol name, which is the key
    /// OnSymbolTextChanged looks up. Domains that end up with no child nodes, for example because
    /// the filter matched nothing, are removed, so the tree shows only non-empty domains.
    /// </summary>
    private void FillTree(TreeControl tree, bool searchMode, string filter)
    {
      tree.Nodes.Clear();
      if(symbolTable == null)
        return;
      foreach(ioclu domain in symbolTable.iocc)
      {
        // The domain named "VMD" is shown under a localized display name; its key still uses the
        // full symbol name.
        Node domainNode = new Node(((CSymbolObject) domain).Name == "VMD" ? ResourceHelper.GetString("MmsVerboseVMDName") : domain.Name, imgFolderClosed);
        domainNode.Key = domain.GetFullSymbolName();
        domainNode.Tag = domain;
        tree.Nodes.Add(domainNode);
        AddDomainSymbols(domainNode, domain, searchMode, filter);
        if(domainNode.Nodes.Count == 0)
          tree.Nodes.Remove(domainNode);
        else
        {
          domainNode.Expand();
        }
      }
    }

    private void AddDomainSymbols(Node parent,ioclu domain, bool searchMode, string filter)
    {
      foreach(ioclw symbol in domain.iocat)
      {
        Node node = this.CreateSymbolNode(symbol, "", searchMode, filter);
        if(node != null)
          parent.Nodes.Add(node);
      }
    }

    /// <summary>
    /// Returns true as soon as a variable with iocb set is found at any depth. ioclx symbols are
    /// searched recursively through their iocav children.
    /// </summary>
    private bool HasSupportedSymbols(List<ioclw> symbols)
    {
      foreach(ioclw symbol in symbols)
      {
        ioclz variable = symbol as ioclz;
        if(variable != null && variable.iocb)
          return true;
        if((symbol as ioclx) != null && this.HasSupportedSymbols((symbol as ioclx).iocav))
          return true;
      }
      return false;
    }

    private void OnTreeAfterSelect(TreeControl sender, NodeEventArgs e)
    {
      if(updating) return;
      ioclw symbol = e.Node.Tag as ioclw;
      if(symbol != null)
        this.UpdateSelectedSymbol(symbol, e.Node.Key as string, true);
    }

    /// <summary>
    /// Chooses the supported or unsupported icon from the variable's iocb flag.
    /// </summary>
    private int GetSymbolImageIndex(ioclz variable)
    {
      if(variable.iocb)
        return this.imgSymbolSupported;
      else
        return this.imgSymbolUnsupported;
    }

    private void OnTreeDoubleClick(object sender, EventArgs e)
    {
      TreeControl tree = sender as TreeControl;
      if(this.btOK.Enabled && tree != null && tree.SelectedNode != null)
      {
        // hack for eliminate DotNetMagic2005 BUG WITH WM_NCLBUTTONDBLCLK MESSAGE
        if(tree.GetNodeAt(tree.PointToClient(Cursor.Position)) != tree.SelectedNode)
          return;

        if(multipleSelection)
          this.AddSelectedSymbols(false);
        else
          DialogResult = DialogResult.OK;
      }
    }

    /// <summary>
    /// Looks up the typed name as a node key, and if none exists, it strips the last dotted part
    /// until a parent node matches. Example: "D1.rec.field" tries "D1.rec" and then "D1". The loop
    /// stops when no dot remains after index 0. The found parent is highlighted, but the full typed
    /// text is kept as the name.
    /// </summary>
    private void OnSymbolTextChanged(object sender, EventArgs e)
    {
      if(updating) return;
      string text = this.tbSymbol.Text;
      updating = true;
      Node node = null;
      try
      {
        this.treeSym.ClearSelection();
        this.treeSym.DeselectAll();
        if(text.Length == 0 || symbolTable == null)
        {
          UpdateSelectedSymbol(null, text, false);
          return;
        }
        Node node2 = this.treeSym.GetNodeFromKey(text);
        if(node2 != null)
        {
          node = node2;
          UpdateSelectedSymbol(node.Tag, text, false);
        }
        else
        {
          string key = text;
          int startIndex;
          while((startIndex = key.LastIndexOf('.')) > 0)
          {
            key = key.Substring(0, startIndex);
            node2 = this.treeSym.GetNodeFromKey(key);
            if(node2 != null)
            {
              node = node2;
              UpdateSelectedSymbol(node.Tag, text, false);
              return; // symbol found
            }
          }
          UpdateSelectedSymbol(null, text, false);
        }
      }
      finally
      {
        // Runs on every exit path, so the tree selection always reflects the result and updating
        // is reset even after an early return.
        this.treeSym.SelectedNode = node;
        updating = false;
      }
    }

    /// <summary>
    /// Only ioclz variables count as a selection. Any other object, such as a domain or structure
    /// node, clears the data type box and disables OK.
    /// </summary>
    private void UpdateSelectedSymbol(object symbol, string name, bool updateText)
    {
      ioclz variable = symbol as ioclz;
      selectedSymbol = variable;
      if(selectedSymbol == null)
      {
        this.tbDatatype.Text = "";
        this.btOK.Enabled = false;
        this.tbDatatype.BackColor = SystemColors.Control;
      }
      else
      {
        ioclz variable2 = variable;
        if(variable2 != null)
        {
          this.tbDatatype.Text = variable2.iocy;
          Color color = this.GetDatatypeColor(variable2.iocz, variable2.ioca);
          this.tbDatatype.BackColor = color;
          // OK is enabled only for the Lime case from GetDatatypeColor.
          this.btOK.Enabled = color == Color.Lime;
        }
      }
      // The updating flag stops writing the name from running the text lookup again.
      if(updateText)
      {
        updating = true;
        this.tbSymbol.Text = name;
        updating = false;
      }
    }

    /// <summary>
    /// Red marks an unsupported type. Lime means the digital flag matches the dialog's mode, or any
    /// supported type in multiple selection. Example: in Analog mode with single selection, a
    /// digital variable gives Orange and OK stays disabled.
    /// </summary>
    private Color GetDatatypeColor(DataType dataType, bool digital)
    {
      if(dataType == DataType.Unsupported)
        return Color.Red;
      if(digital == (dataTypeMode == DataTypeMode.Digital) || this.multipleSelection)
        return Color.Lime;
      return Color.Orange;
    }

    /// <summary>
    /// While the search box has focus, Enter runs the search instead of pressing OK.
    /// </summary>
    private void OnSearchEnter(object sender, EventArgs e)
    {
      AcceptButton = this.btSearch;
    }

    private void OnSearchLeave(object sender, EventArgs e)
    {
      AcceptButton = this.btOK;
    }

    private void OnSearchClick(object sender, EventArgs e)
    {
      using(new WaitCursor())
      {
        // The input is upper-cased and wrapped in wildcards, so "temp" becomes "*TEMP*"; an empty
        // box gives "**".
        string text = '*' + this.tbSearch.Text.ToUpper() + '*';
        FillTree(this.treeSymSearch, true, text);
      }
    }

    /// <summary>
    /// Walks the symbols depth-first, building dotted names from the prefix. A matching symbol is
    /// added without looking at its children. Only a non-matching ioclx is searched further, with
    /// its name plus "." as the new prefix.
    /// </summary>
    private void CollectMatchingSymbols(List<ioclw> symbols, string prefix, string pattern, List<ioclw> result)
    {
      foreach(ioclw symbol in symbols)
      {
        string text = prefix.Length == 0 ? symbol.GetFullSymbolName() : prefix + symbol.Name;
        if(SearchHelper.MatchString(pattern, text))
          result.Add(symbol);
        else
        {
          if(symbol is ioclx)
            CollectMatchingSymbols((symbol as ioclx).iocav, text + '.', pattern, result);
        }
      }
    }

    private void OnOkClick(object sender, EventArgs e)
    {
      if(multipleSelection)
        this.AddSelectedSymbols(true);
      else
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Acts on whichever tree's tab is selected and passes each supported variable to the owner. It
    /// stops at the first variable the owner refuses. Only when exactly one node was selected does
    /// the selection move on, so Add can be pressed repeatedly to step through sibling symbols.
    /// </summary>
    private void AddSelectedSymbols(bool selectNext)
    {
      TreeControl treeControl = this.tabSymbol.Selected ? this.treeSym : this.treeSymSearch;
      List<Node> list = treeControl.SortedSelectedNodes;
      foreach(Node node in list)
      {
        ioclw symbol = node.Tag as ioclw;
        if(symbol != null)
        {
          ioclz variable = symbol as ioclz;
          if(variable != null && variable.iocb && !owner.AssignSymbol(variable, variable.ioca))
            break;
        }
      }
      if(selectNext && list.Count == 1)
        treeControl.SelectedNode = this.GetNextSymbolNode(list[0]);
    }

    /// <summary>
    /// Expands each later sibling it visits and returns the first child node without children whose
    /// tag is an ioclw, or null when the siblings run out.
    /// </summary>
    private Node GetNextSymbolNode(Node start)
    {
      for(Node node = start.NextNode; node != null; node = node.NextNode)
      {
        node.Expand();
        if(node.Parent != null && node.Nodes.Count == 0 && node.Tag is ioclw)
          return node;
      }
      return null;
    }

    /// <summary>
    /// In multiple mode the dialog is only hidden so it can be shown again. In single mode the
    /// modal result is set to Cancel.
    /// </summary>
    private void OnCancelClick(object sender, EventArgs e)
    {
      if(multipleSelection)
        Hide();
      else
        DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// The callback may arrive on another thread, so the call is re-posted to the UI thread with
    /// Invoke before any controls are touched.
    /// </summary>
    private void OnUpdateSymbolsFinished(string error)
    {
      if  (InvokeRequired)
      {
        Invoke(new Action<string>(OnUpdateSymbolsFinished), new object[] { error });
        return;
      }

      //  enable the gui
      Cursor = Cursors.Default;
      btUpdateSymbols.Enabled = true;

      //  display error
      if (!string.IsNullOrEmpty(error))
        MessageBox.Show(this, error, btUpdateSymbols.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      else
        iomanw.ioma.iogk(true);
    }

    /// <summary>
    /// The wait cursor and the disabled button stay in place until OnUpdateSymbolsFinished restores
    /// them.
    /// </summary>
    private void OnUpdateSymbolsClick(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      btUpdateSymbols.Enabled = false;
      owner.TestConnection(new UpdateCallback(this));
    }
    /// <summary>
    /// On a hidden form, the empty tree makes OnVisibleChanged rebuild it later.
    /// </summary>
    public void ResetSymbols()
    {
      this.treeSym.Nodes.Clear();
      this.treeSymSearch.Nodes.Clear();
      if (Visible)
        UpdateBrowser();
    }

    /// <summary>
    /// Saves the typed name, rebuilds both trees, restores the name in the same way as
    /// UpdateBrowser, and then stores the setting in the profile.
    /// </summary>
    private void OnHideUnsupportedChanged(object sender, EventArgs e)
    {
      hideUnsupported = this.ckHideUnsupported.Checked;

      string s = SymbolName;
      treeSym.Nodes.Clear();
      treeSymSearch.Nodes.Clear();
      FillSymbolTree();
      if (this.tabSearch.Selected)
        OnSearchClick(this, EventArgs.Empty);
      // update status
      tbSymbol.Text = "";
      tbSymbol.Text = s;

      Profiler.WriteProfileBool("Mms", "HideUnsupported", hideUnsupported);

    }

    //  GUI events
    private void OnTreeBeforeExpand(TreeControl sender, CancelNodeEventArgs e)
    {
      // Only nodes that show the closed folder icon are switched, so symbol nodes keep their own
      // icons.
      if (e.Node.ImageIndex == imgFolderClosed)
        e.Node.ImageIndex = e.Node.SelectedImageIndex = imgFolderOpen;
    }

 
    private void OnTreeAfterCollapse(TreeControl sender, NodeEventArgs e)
    {
      if (e.Node.ImageIndex == imgFolderOpen)
        e.Node.ImageIndex = e.Node.SelectedImageIndex = imgFolderClosed;

    }

    protected override void Dispose(bool disposing)
    {
      if(disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    #region Designer Code

    /// <summary>
    /// Both trees share the same select, expand, collapse and double-click handlers. btCancel also
    /// carries DialogResult.Cancel, and AcceptButton starts as btOK until the search box takes
    /// focus.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MmsSymbolBrowser));
      this.tbSymbol = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.tabSymbol = new Crownwood.DotNetMagic.Controls.TabPage();
      this.treeSym = new Crownwood.DotNetMagic.Controls.TreeControl();
      this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
      this.treeSymSearch = new Crownwood.DotNetMagic.Controls.TreeControl();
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
      this.tabControl1.SelectedIndex = 0;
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
      this.treeSym.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Toggle;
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
      this.treeSym.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterSelect);
      this.treeSym.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.OnTreeBeforeExpand);
      this.treeSym.AfterCollapse += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterCollapse);
      this.treeSym.DoubleClick += new System.EventHandler(this.OnTreeDoubleClick);
      // 
      // tabSearch
      // 
      this.tabSearch.Controls.Add(this.treeSymSearch);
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
      // treeSymSearch
      // 
      resources.ApplyResources(this.treeSymSearch, "treeSymSearch");
      this.treeSymSearch.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.Toggle;
      this.treeSymSearch.FocusNode = null;
      this.treeSymSearch.HideLineNodes = null;
      this.treeSymSearch.HotBackColor = System.Drawing.Color.Empty;
      this.treeSymSearch.HotForeColor = System.Drawing.Color.Empty;
      this.treeSymSearch.HotTrack = false;
      this.treeSymSearch.ImageList = this.imageList1;
      this.treeSymSearch.LabelEdit = false;
      this.treeSymSearch.Name = "treeSymSearch";
      this.treeSymSearch.SelectedNode = null;
      this.treeSymSearch.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
      this.treeSymSearch.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
      this.treeSymSearch.SelectOnGotFocus = true;
      this.treeSymSearch.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterSelect);
      this.treeSymSearch.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.OnTreeBeforeExpand);
      this.treeSymSearch.AfterCollapse += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterCollapse);
      this.treeSymSearch.DoubleClick += new System.EventHandler(this.OnTreeDoubleClick);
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
      this.btUpdateSymbols.Click += new System.EventHandler(this.OnUpdateSymbolsClick);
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
      // MmsSymbolBrowser
      // 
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
      this.Name = "MmsSymbolBrowser";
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
